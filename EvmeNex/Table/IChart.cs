using System;
using System.Linq;
using QuabeZo_Core;

namespace EvmeNex.Table
{
    /// <summary>
    /// A chart on a sheet. WriteAxes and FinalizeChart work only through the abstract members, so
    /// every host lays out the axes the same way.
    /// </summary>
    public abstract class IChart
    {
        public abstract bool HasTitle { get; set; }
        public abstract string Title { get; set; }
        public abstract double FontSize { get; set; }
        public abstract bool HasLegend { get; set; }
        /// <summary>
        /// Null when the chart has no such axis.
        /// </summary>
        public abstract AbstractAxis Axis(AxisType type, AxisGroup group);
        public abstract ISeriesCollection SeriesCollection();
        public abstract void SetSeriesType(QuabeZoCoreSeriesClassExtended type);
        public abstract void SetData(IRange data);
        public abstract QuabeZoCoreSeriesClassExtended ChartType { get; set; }
        public abstract IChartGroups ChartGroups();
        public abstract double Left { get; set; }
        public abstract double Top { get; set; }
        public abstract double Width { get; set; }
        public abstract double Height { get; set; }

        private bool _hasBars;
        private AxisGroup _barGroup;

        /// <summary>
        /// Runs after the series are placed. Bars get the category labels on their own category
        /// axis. Series that cannot share an axis with bars sit on the opposite group, so both value
        /// axes get one common scale from all Y values, and when those series have X values, the
        /// X axis of their group spans the bar positions (bar i centred on category i + 1, or on its
        /// own X value), which draws each point over its bar.
        /// </summary>
        public void WriteAxes(TBufChartRec rec, IRange categoryLabels)
        {
            var series = rec.ChartSeries;
            var barIndex = Array.FindIndex(series, s => s.SeriesClass == TSeriesClass.scBar);
            _hasBars = barIndex >= 0;
            if (!_hasBars) return;
            _barGroup = SeriesCollection().Item(barIndex).AxisGroup;
            var labels = Axis(AxisType.Category, _barGroup);
            if (categoryLabels != null && labels != null)
                labels.CategoryNames = categoryLabels;

            var valueAxis = Axis(AxisType.Value, AxisGroup.Primary);
            var secondaryValueAxis = Axis(AxisType.Value, AxisGroup.Secondary);
            var ys = series.SelectMany(s => s.ValuesY).Where(v => !double.IsNaN(v)).ToList();
            if (valueAxis == null || secondaryValueAxis == null || ys.Count == 0) return;
            double lo = Math.Min(0, ys.Min()), hi = Math.Max(0, ys.Max());
            var unit = NiceUnit(hi - lo);
            foreach (var axis in new[] { valueAxis, secondaryValueAxis })
            {
                axis.MinimumScale = Math.Floor(lo / unit) * unit;
                axis.MaximumScale = Math.Ceiling(hi / unit) * unit;
                axis.MajorUnit = unit;
            }

            var x = Axis(AxisType.Category, AxisGroupHelper.GetOpposite(_barGroup));
            var bar = series[barIndex];
            int n = bar.ValuesY.Length;
            if (x == null || n == 0 || !series.Any(s => s.SeriesClass != TSeriesClass.scBar && s.ValuesX.Length > 0)) return;
            double first = 1, step = 1;
            if (bar.ValuesX.Length == n && n > 1)
            {
                first = bar.ValuesX[0];
                step = (bar.ValuesX[n - 1] - first) / (n - 1);
            }
            x.MinimumScale = first - step / 2;
            x.MaximumScale = first + step * (n - 0.5);
        }

        /// <summary>
        /// Runs last. With bars, the axes that only repeat another one are hidden (keeping their
        /// scale): the secondary value axis and the X axis of the group without bars. Without bars,
        /// each axis crosses the other at its minimum, so the axes stay at the lower left edge when
        /// the data are negative.
        /// </summary>
        public void FinalizeChart()
        {
            if (_hasBars)
            {
                Axis(AxisType.Value, AxisGroup.Secondary)?.Hide();
                Axis(AxisType.Category, AxisGroupHelper.GetOpposite(_barGroup))?.Hide();
                return;
            }
            Axis(AxisType.Category, AxisGroup.Primary)?.CrossAtMinimum();
            Axis(AxisType.Value, AxisGroup.Primary)?.CrossAtMinimum();
        }

        /// <summary>
        /// About five steps of 1, 2 or 5 times a power of ten over the range.
        /// </summary>
        private static double NiceUnit(double range)
        {
            if (range <= 0) return 1;
            var p = Math.Pow(10, Math.Floor(Math.Log10(range / 5)));
            var f = range / 5 / p;
            return (f > 5 ? 10 : f > 2 ? 5 : f > 1 ? 2 : 1) * p;
        }
    }
}
