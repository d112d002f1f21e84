// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Chart series. Values and XValues take a range or an array; colours are BGR.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("0002086B-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Series
    {
        /// <summary>
        /// Format has only a getter, so the ChartFormat object is read and then changed in place; a
        /// new one cannot be assigned.
        /// </summary>
        ChartFormat Format { [DispIdAttribute(116)] get; }
        XlChartType ChartType { [DispIdAttribute(1400)] get; [DispIdAttribute(1400)] set; }
        /// <summary>
        /// ChartType and AxisGroup only accept values from the enums declared in this namespace.
        /// </summary>
        XlAxisGroup AxisGroup { [DispIdAttribute(47)] get; [DispIdAttribute(47)] set; }
        XlMarkerStyle MarkerStyle { [DispIdAttribute(72)] get; [DispIdAttribute(72)] set; }
        int MarkerSize { [DispIdAttribute(231)] get; [DispIdAttribute(231)] set; }
        /// <summary>
        /// The marker colours are plain ints in BGR order, R + G * 256 + B * 65536; for example,
        /// red 255, green 0, blue 128 gives 255 + 0 + 8388608 = 8388863.
        /// </summary>
        int MarkerForegroundColor { [DispIdAttribute(75)] get; [DispIdAttribute(75)] set; }
        int MarkerBackgroundColor { [DispIdAttribute(73)] get; [DispIdAttribute(73)] set; }
        bool Smooth { [DispIdAttribute(163)] get; [DispIdAttribute(163)] set; }
        string Name { [DispIdAttribute(110)] get; [DispIdAttribute(110)] set; }
        /// <summary>
        /// Values and XValues are typed object so that either a Range or an array can be passed
        /// through the dispatch call.
        /// </summary>
        object Values { [DispIdAttribute(164)] get; [DispIdAttribute(164)] set; }
        object XValues { [DispIdAttribute(1111)] get; [DispIdAttribute(1111)] set; }
        [DispIdAttribute(117)]
        void Delete();
    }
}
