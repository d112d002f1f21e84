// ReSharper disable CheckNamespace
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    
    
    /// <summary>
    /// Signature of the host's WindowResize event: the workbook and the resized window, each passed
    /// as a COM interface.
    /// </summary>
    public delegate void AppEvents_WindowResizeEventHandler([InAttribute()] [MarshalAs(UnmanagedType.Interface)] Workbook Wb, [InAttribute()] [MarshalAs(UnmanagedType.Interface)] Window Wn);
}
