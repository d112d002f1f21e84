// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Series of a chart; Item is 1-based.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("0002086C-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface SeriesCollection
    {
        int Count { [DispIdAttribute(118)] get; }
        [DispIdAttribute(170)]
        Series Item([In] object Index);
        [DispIdAttribute(1117)]
        Series NewSeries();
    }
}
