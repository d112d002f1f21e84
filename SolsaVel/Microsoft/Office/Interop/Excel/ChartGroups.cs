// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Chart groups of a chart; Item is 1-based.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("0002085A-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ChartGroups
    {
        int Count { [DispIdAttribute(118)] get; }
        [DispIdAttribute(170)]
        ChartGroup Item([In] object Index);
    }
}
