// ReSharper disable CheckNamespace
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    
    
    /// <summary>
    /// Delegate for the host's new-workbook event; the type identifier must match the Excel interop
    /// name exactly for embedding.
    /// </summary>
    [TypeIdentifierAttribute("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_NewWorkbookEventHandler")]
    public delegate void AppEvents_NewWorkbookEventHandler([InAttribute()] [MarshalAs(UnmanagedType.Interface)] Workbook Wb);
}
