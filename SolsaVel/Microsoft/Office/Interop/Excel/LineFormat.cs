// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;
    using Microsoft.Office.Core;

    /// <summary>
    /// Line of a chart element (Office drawing interface, declared in the Excel library).
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("000C0317-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface LineFormat
    {
        MsoTriState Visible { [DispIdAttribute(112)] get; [DispIdAttribute(112)] set; }
        MsoLineDashStyle DashStyle { [DispIdAttribute(104)] get; [DispIdAttribute(104)] set; }
        ColorFormat ForeColor { [DispIdAttribute(108)] get; }
    }
}
