using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Borland.Vcl;
using EvmeNex;
using EvmeNex.Table;
using Microsoft.Office.Core;
using QuabeZo_Core;
using Excel = Microsoft.Office.Interop.Excel;

namespace SolsaVel.Table
{
    /// <summary>
    /// Wraps an embedded chart; axis, series and group wrappers are made once and reused.
    /// </summary>
    public class ExcelChart : IChart
    {
        private readonly Excel.ChartObject _object;
        /// <summary>
        /// Only axes that exist are cached, so a missing axis is asked of Excel again on each call.
        /// </summary>
        private readonly Dictionary<Tuple<AxisType, AxisGroup>, AbstractAxis> _axes = new Dictionary<Tuple<AxisType, AxisGroup>, AbstractAxis>();
        /// <summary>
        /// Made on first use and then reused. Count and Item still go to Excel each time, so series
        /// added later show up.
        /// </summary>
        private ISeriesCollection _seriesCollection;
        private IChartGroups _chartGroups;

        /// <summary>
        /// The chart also plots hidden cells: the helper data columns are hidden.
        /// </summary>
        public ExcelChart(Excel.ChartObject chartObject)
        {
            _object = chartObject;
            Chart.PlotVisibleOnly = false;
        }

        /// <summary>
        /// The chart is read from the chart object on every use rather than held.
        /// </summary>
        private Excel.Chart Chart
        {
            get { return _object.Chart; }
        }

        public override bool HasTitle
        {
            get { return Chart.HasTitle; }
            set { Chart.HasTitle = value; }
        }

        public override string Title
        {
            get { return Chart.ChartTitle.Text; }
            set { Chart.ChartTitle.Text = value; }
        }

        public override double FontSize
        {
            // Excel returns the size as an object; Convert accepts either an int or a double.
            get { return Convert.ToDouble(Chart.ChartTitle.Font.Size); }
            set { Chart.ChartTitle.Font.Size = value; }
        }

        public override bool HasLegend
        {
            get { return Chart.HasLegend; }
            set { Chart.HasLegend = value; }
        }

        /// <summary>
        /// Null, and nothing cached, when the chart has no such axis (Excel throws then).
        /// </summary>
        public override AbstractAxis Axis(AxisType type, AxisGroup group)
        {
            AbstractAxis axis;
            var key = Tuple.Create(type, group);
            if (_axes.TryGetValue(key, out axis))
                return axis;
            Excel.Axis excelAxis;
            try
            {
                // Category maps to xlCategory; any other type is taken as a value axis.
                excelAxis = Chart.Axes(type == AxisType.Category ? Excel.XlAxisType.xlCategory : Excel.XlAxisType.xlValue, ExcelSeries.ToExcel(group));
            }
            catch (COMException)
            {
                return null;
            }
            // A null result is treated the same way as the exception.
            if (excelAxis == null)
                return null;
            // The wrapper keeps the chart because axis visibility is set on the chart, not on the
            // axis.
            axis = new ExcelAxis(excelAxis, Chart);
            _axes.Add(key, axis);
            return axis;
        }

        public override ISeriesCollection SeriesCollection()
        {
            return _seriesCollection ?? (_seriesCollection = new ExcelSeriesCollection(Chart.SeriesCollection()));
        }

        public override void SetSeriesType(QuabeZoCoreSeriesClassExtended type)
        {
            // Throws InvalidOperationException for a kind missing from ExcelSeries' table.
            Chart.ChartType = ExcelSeries.ToExcel(type);
        }

        /// <summary>
        /// The range must be an ExcelRange; series are taken from its columns.
        /// </summary>
        public override void SetData(IRange data)
        {
            // xlColumns makes each column one series. Any other kind of IRange throws
            // InvalidCastException.
            Chart.SetSourceData(((ExcelRange)data).Range, Excel.XlRowCol.xlColumns);
        }

        public override QuabeZoCoreSeriesClassExtended ChartType
        {
            // A chart type outside the table reads back as _Unknown.
            get { return ExcelSeries.FromExcel(Chart.ChartType); }
            set { Chart.ChartType = ExcelSeries.ToExcel(value); }
        }

        public override IChartGroups ChartGroups()
        {
            return _chartGroups ?? (_chartGroups = new ExcelChartGroups(Chart.ChartGroups()));
        }

        public override double Left
        {
            // Position and size are in points, the unit Excel uses for the embedded chart object.
            get { return _object.Left; }
            set { _object.Left = value; }
        }

        public override double Top
        {
            get { return _object.Top; }
            set { _object.Top = value; }
        }

        public override double Width
        {
            get { return _object.Width; }
            set { _object.Width = value; }
        }

        public override double Height
        {
            get { return _object.Height; }
            set { _object.Height = value; }
        }
    }

    /// <summary>
    /// One chart axis; its visibility is the chart's HasAxis for the axis's type and group.
    /// </summary>
    public class ExcelAxis : AbstractAxis
    {
        private readonly Excel.Axis _axis;
        private readonly Excel.Chart _chart;

        public ExcelAxis(Excel.Axis axis, Excel.Chart chart)
        {
            _axis = axis;
            _chart = chart;
        }

        public override bool HasTitle
        {
            get { return _axis.HasTitle; }
            set { _axis.HasTitle = value; }
        }

        public override string Title
        {
            get { return _axis.AxisTitle.Text; }
            set { _axis.AxisTitle.Text = value; }
        }

        public override double MinimumScale
        {
            get { return _axis.MinimumScale; }
            set { _axis.MinimumScale = value; }
        }

        public override double MaximumScale
        {
            get { return _axis.MaximumScale; }
            set { _axis.MaximumScale = value; }
        }

        public override double MajorUnit
        {
            get { return _axis.MajorUnit; }
            set { _axis.MajorUnit = value; }
        }

        public override bool IsVisible
        {
            // HasAxis comes back as an object. Equals is true only for a boxed true, so null reads
            // as hidden.
            get { return Equals(_chart.get_HasAxis(_axis.Type, _axis.AxisGroup), true); }
            set { _chart.set_HasAxis(_axis.Type, _axis.AxisGroup, value); }
        }

        public override bool ReverseOrder
        {
            get { return _axis.ReversePlotOrder; }
            set { _axis.ReversePlotOrder = value; }
        }

        public override void CrossAtMinimum()
        {
            // Places the crossing axis at this axis's minimum value.
            _axis.Crosses = Excel.XlAxisCrosses.xlAxisCrossesMinimum;
        }

        /// <summary>
        /// Removes tick marks and labels; the axis stays, so its scale still applies.
        /// </summary>
        public override void Hide()
        {
            _axis.MajorTickMark = Excel.XlTickMark.xlTickMarkNone;
            _axis.MinorTickMark = Excel.XlTickMark.xlTickMarkNone;
            _axis.TickLabelPosition = Excel.XlTickLabelPosition.xlTickLabelPositionNone;
        }

        public override IRange CategoryNames
        {
            // Write-only; the value must be an ExcelRange.
            set { _axis.CategoryNames = ((ExcelRange)value).Range; }
        }
    }

    /// <summary>
    /// Item takes a 0-based index, as the parser uses it; Excel's is 1-based.
    /// </summary>
    public class ExcelSeriesCollection : ISeriesCollection
    {
        private readonly Excel.SeriesCollection _collection;

        public ExcelSeriesCollection(Excel.SeriesCollection collection)
        {
            _collection = collection;
        }

        public override int Count
        {
            get { return _collection.Count; }
        }

        public override ISeries Item(int index)
        {
            // Index 0 is Excel's item 1, and Count - 1 is the last item.
            return new ExcelSeries(_collection.Item(index + 1));
        }

        public override ISeries NewSeries()
        {
            // The series is added to the chart immediately, then wrapped.
            return new ExcelSeries(_collection.NewSeries());
        }
    }

    /// <summary>
    /// One chart series. Colours are BGR in both TColor and Excel; the line and the fill (bars,
    /// marker fill) take the series colour.
    /// </summary>
    public class ExcelSeries : ISeries
    {
        /// <summary>
        /// Marker sizes are in points; IsMarkerLarge switches between these two.
        /// </summary>
        private const int DEFAULT_MARKER_SIZE = 5;
        private const int LARGE_MARKER_SIZE = 8;

        /// <summary>
        /// Excel chart type of each series kind; for the reverse lookup the first entry wins.
        /// </summary>
        private static readonly Tuple<QuabeZoCoreSeriesClassExtended, Excel.XlChartType>[] ChartTypes =
        {
            Tuple.Create(QuabeZoCoreSeriesClassExtended.Line, Excel.XlChartType.xlLine),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.Bar, Excel.XlChartType.xlColumnClustered),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.XYScatterPointsWithoutLines, Excel.XlChartType.xlXYScatter),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.XYScatterLinesWithMarkers, Excel.XlChartType.xlXYScatterLines),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.XYScatterLinesNoMarkers, Excel.XlChartType.xlXYScatterLinesNoMarkers),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.BarXYScatterLine, Excel.XlChartType.xlXYScatterLinesNoMarkers),
        };

        private readonly Excel.Series _series;

        public ExcelSeries(Excel.Series series)
        {
            _series = series;
        }

        /// <summary>
        /// Throws InvalidOperationException for a kind without an Excel chart type.
        /// </summary>
        internal static Excel.XlChartType ToExcel(QuabeZoCoreSeriesClassExtended type)
        {
            return ChartTypes.First(x => x.Item1 == type).Item2;
        }

        internal static QuabeZoCoreSeriesClassExtended FromExcel(Excel.XlChartType type)
        {
            var entry = ChartTypes.FirstOrDefault(x => x.Item2 == type);
            // XYScatterLinesNoMarkers and BarXYScatterLine both map to xlXYScatterLinesNoMarkers,
            // which reads back as XYScatterLinesNoMarkers.
            return entry != null ? entry.Item1 : QuabeZoCoreSeriesClassExtended._Unknown;
        }

        internal static Excel.XlAxisGroup ToExcel(AxisGroup group)
        {
            // Anything other than Primary becomes xlSecondary.
            return group == AxisGroup.Primary ? Excel.XlAxisGroup.xlPrimary : Excel.XlAxisGroup.xlSecondary;
        }

        /// <summary>
        /// Kept in this wrapper only and never sent to Excel. A wrapper made by Item starts with
        /// the enum's default.
        /// </summary>
        public override QuabeZoCoreSeriesClassBase BaseSeriesClass { get; set; }

        public override void Hide()
        {
            // Both fill and line are hidden, so bars and lines vanish alike; setting IsDashed
            // shows the line again.
            _series.Format.Fill.Visible = MsoTriState.msoFalse;
            _series.Format.Line.Visible = MsoTriState.msoFalse;
        }

        public override QuabeZoCoreSeriesClassExtended SeriesClass
        {
            get { return FromExcel(_series.ChartType); }
            set { _series.ChartType = ToExcel(value); }
        }

        /// <summary>
        /// Markers follow the colour only when the series already has a marker style, so
        /// SetMarkerStyle runs first.
        /// </summary>
        public override TColor Color
        {
            // Read from the line only; the fill is not checked.
            get { return (TColor)_series.Format.Line.ForeColor.RGB; }
            set
            {
                _series.Format.Line.ForeColor.RGB = (int)value;
                _series.Format.Fill.ForeColor.RGB = (int)value;
                // With no marker style, the marker colours are left as they were.
                if (_series.MarkerStyle != Excel.XlMarkerStyle.xlMarkerStyleNone)
                {
                    MarkerColor = value;
                }
            }
        }

        public override TColor MarkerColor
        {
            get { return (TColor)_series.MarkerForegroundColor; }
            set
            {
                // The marker's border and inside both take the colour.
                _series.MarkerForegroundColor = (int)value;
                _series.MarkerBackgroundColor = (int)value;
            }
        }

        public override bool Smooth
        {
            get { return _series.Smooth; }
            set { _series.Smooth = value; }
        }

        /// <summary>
        /// Setting any dash style also shows the line again.
        /// </summary>
        public override bool IsDashed
        {
            get { return _series.Format.Line.DashStyle == MsoLineDashStyle.msoLineDash; }
            set
            {
                _series.Format.Line.DashStyle = value ? MsoLineDashStyle.msoLineDash : MsoLineDashStyle.msoLineSolid;
                _series.Format.Line.Visible = MsoTriState.msoTrue;
            }
        }

        public override bool IsMarkerLarge
        {
            // Size 8 or more counts as large. A size of 6 reads as false, and writing false sets
            // it to 5.
            get { return _series.MarkerSize >= LARGE_MARKER_SIZE; }
            set { _series.MarkerSize = value ? LARGE_MARKER_SIZE : DEFAULT_MARKER_SIZE; }
        }

        public override string Name
        {
            get { return _series.Name; }
            set { _series.Name = value; }
        }

        /// <summary>
        /// Non-null items as an array; an empty array becomes { 1 } so the series keeps a value.
        /// </summary>
        public override object[] Values
        {
            set { _series.Values = ToArray(value); }
        }

        public override object[] XValues
        {
            set { _series.XValues = ToArray(value); }
        }

        private static object[] ToArray(object[] value)
        {
            // Example: { null, 3, null, 5 } gives { 3, 5 }, and { null } gives { 1 }. A null array
            // throws ArgumentNullException.
            var items = value.Where(x => x != null).ToArray();
            return items.Length > 0 ? items : new object[] { 1 };
        }

        public override IRange YValuesRange
        {
            // Any other kind of IRange throws InvalidCastException.
            set { _series.Values = ((ExcelRange)value).Range; }
        }

        public override IRange XValuesRange
        {
            set { _series.XValues = ((ExcelRange)value).Range; }
        }

        public override void SetMarkerStyle(TChartMarkerStyle markerStyle)
        {
            switch (markerStyle)
            {
                case TChartMarkerStyle.msCircle:
                    _series.MarkerStyle = Excel.XlMarkerStyle.xlMarkerStyleCircle;
                    break;
                case TChartMarkerStyle.msDiamond:
                    _series.MarkerStyle = Excel.XlMarkerStyle.xlMarkerStyleDiamond;
                    break;
                case TChartMarkerStyle.msSquare:
                    _series.MarkerStyle = Excel.XlMarkerStyle.xlMarkerStyleSquare;
                    break;
                case TChartMarkerStyle.msTriangle:
                    _series.MarkerStyle = Excel.XlMarkerStyle.xlMarkerStyleTriangle;
                    break;
                // Any other style gives no markers, which also stops Color from setting the marker
                // colour.
                default:
                    _series.MarkerStyle = Excel.XlMarkerStyle.xlMarkerStyleNone;
                    break;
            }
        }

        public override void SetSeriesType(QuabeZoCoreSeriesClassExtended type)
        {
            // Uses the same mapping as SeriesClass, so an unmapped kind throws.
            _series.ChartType = ToExcel(type);
        }

        public override void Delete()
        {
            _series.Delete();
        }

        public override AxisGroup AxisGroup
        {
            // Anything other than xlPrimary reads as Secondary.
            get { return _series.AxisGroup == Excel.XlAxisGroup.xlPrimary ? AxisGroup.Primary : AxisGroup.Secondary; }
            set { _series.AxisGroup = ToExcel(value); }
        }

        /// <summary>
        /// Nothing beyond the members above is applied.
        /// </summary>
        public override void ApplyCoreSeriesParams(TCoreChartSeries coreSeries)
        {
        }
    }

    /// <summary>
    /// Item takes Excel's 1-based index, as the parser uses it.
    /// </summary>
    public class ExcelChartGroups : IChartGroups
    {
        private readonly Excel.ChartGroups _chartGroups;

        public ExcelChartGroups(Excel.ChartGroups chartGroups)
        {
            _chartGroups = chartGroups;
        }

        public int Count
        {
            get { return _chartGroups.Count; }
        }

        public IChartGroup Item(int index)
        {
            // The index goes to Excel unchanged, so 0 is out of range here, unlike in
            // ExcelSeriesCollection.
            return new ExcelChartGroup(_chartGroups.Item(index));
        }
    }

    /// <summary>
    /// Bar overlap and gap width, whole percent in Excel.
    /// </summary>
    public class ExcelChartGroup : IChartGroup
    {
        private readonly Excel.ChartGroup _group;

        public ExcelChartGroup(Excel.ChartGroup group)
        {
            _group = group;
        }

        public double Overlap
        {
            get { return _group.Overlap; }
            // The cast truncates toward zero, so 12.9 is stored as 12. Excel accepts -100 to 100.
            set { _group.Overlap = (int)value; }
        }

        public double GapWidth
        {
            get { return _group.GapWidth; }
            // Truncated the same way as Overlap; Excel accepts 0 to 500.
            set { _group.GapWidth = (int)value; }
        }
    }
}
