// ReSharper disable CheckNamespace
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    
    
    /// <summary>
    /// Delegate for the host's new-workbook event; the name matches the Excel interop name.
    /// </summary>
    public delegate void AppEvents_NewWorkbookEventHandler([InAttribute()] [MarshalAs(UnmanagedType.Interface)] Workbook Wb);
}
