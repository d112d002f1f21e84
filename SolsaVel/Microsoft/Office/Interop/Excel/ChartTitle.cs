// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Title of a chart.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("00020849-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ChartTitle
    {
        string Text { [DispIdAttribute(138)] get; [DispIdAttribute(138)] set; }
        Font Font { [DispIdAttribute(146)] get; }
    }
}
