// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Workbook window: its width and the split and freeze of the active sheet.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("00020893-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Window
    {
        double Width { [DispIdAttribute(122)] get; }
        int SplitColumn { [DispIdAttribute(658)] get; [DispIdAttribute(658)] set; }
        int SplitRow { [DispIdAttribute(660)] get; [DispIdAttribute(660)] set; }
        bool FreezePanes { [DispIdAttribute(650)] get; [DispIdAttribute(650)] set; }
    }
}
