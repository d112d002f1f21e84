using Borland.Vcl;
using QuabeZo_Core;

namespace EvmeNex.Table
{
    /// <summary>
    /// One chart series. Values and XValues take constants, the range setters live references.
    /// </summary>
    public abstract class ISeries
    {
        /// <summary>
        /// Stored apart from SeriesClass; an implementation may keep it without passing it to the
        /// chart.
        /// </summary>
        public abstract QuabeZoCoreSeriesClassBase BaseSeriesClass { get; set; }
        public abstract void Hide();
        public abstract QuabeZoCoreSeriesClassExtended SeriesClass { get; set; }
        public abstract TColor Color { get; set; }
        public abstract TColor MarkerColor { get; set; }
        public abstract bool Smooth { get; set; }
        public abstract bool IsDashed { get; set; }
        public abstract bool IsMarkerLarge { get; set; }
        public abstract string Name { get; set; }
        /// <summary>
        /// Write-only, like the range setters: nothing is read back from the chart.
        /// </summary>
        public abstract object[] Values { set; }
        public abstract void SetMarkerStyle(TChartMarkerStyle markerStyle);
        public abstract object[] XValues { set; }
        public abstract IRange YValuesRange { set; }
        public abstract IRange XValuesRange { set; }
        public abstract void SetSeriesType(QuabeZoCoreSeriesClassExtended type);
        public abstract void Delete();
        public abstract AxisGroup AxisGroup { get; set; }
        /// <summary>
        /// For settings the other members do not cover; an implementation may apply none of them.
        /// </summary>
        public abstract void ApplyCoreSeriesParams(TCoreChartSeries coreSeries);
    }
}
