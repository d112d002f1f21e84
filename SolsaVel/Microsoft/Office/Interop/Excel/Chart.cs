// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Chart. Axes throws when the chart has no such axis; HasAxis appears as its accessors.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("000208D6-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Chart
    {
        bool HasTitle { [DispIdAttribute(54)] get; [DispIdAttribute(54)] set; }
        ChartTitle ChartTitle { [DispIdAttribute(81)] get; }
        bool HasLegend { [DispIdAttribute(53)] get; [DispIdAttribute(53)] set; }
        bool PlotVisibleOnly { [DispIdAttribute(92)] get; [DispIdAttribute(92)] set; }
        XlChartType ChartType { [DispIdAttribute(1400)] get; [DispIdAttribute(1400)] set; }
        /// <summary>
        /// Type is an object, so the axis type travels as a VARIANT, while AxisGroup is passed as
        /// the typed enum.
        /// </summary>
        [DispIdAttribute(23)]
        Axis Axes([In] object Type, [In] XlAxisGroup AxisGroup);
        /// <summary>
        /// HasAxis takes two index arguments, which a C# interface property cannot, so it is
        /// declared as a get/set method pair sharing DispId 52; in set_HasAxis the last argument,
        /// RHS, is the new value.
        /// </summary>
        [DispIdAttribute(52)]
        object get_HasAxis([In] object Index1, [In] object Index2);
        [DispIdAttribute(52)]
        void set_HasAxis([In] object Index1, [In] object Index2, [In] object RHS);
        /// <summary>
        /// Called as a method, SeriesCollection() with no index, to obtain the whole collection.
        /// </summary>
        [DispIdAttribute(68)]
        SeriesCollection SeriesCollection();
        [DispIdAttribute(8)]
        ChartGroups ChartGroups();
        /// <summary>
        /// PlotBy is an object, so its value travels as a VARIANT, unlike Source, which is a typed
        /// Range.
        /// </summary>
        [DispIdAttribute(1413)]
        void SetSourceData([In] Range Source, [In] object PlotBy);
    }
}
