// ReSharper disable CheckNamespace
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    // Defines the event method for the WindowActivate event.

    public delegate void AppEvents_WindowActivateEventHandler([InAttribute()] [MarshalAs(UnmanagedType.Interface)] Workbook Wb, [InAttribute()] [MarshalAs(UnmanagedType.Interface)] Window Wn);
}
