// Stands in for Excel: embedded charts with their titles, axes, series, formats and chart groups, as thin adapters of
// the Excel interop interfaces over the SpreadsheetGear stand-in's charts.
using System;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Core;
using SpreadsheetGear;
using SpreadsheetGear.Charts;
using X = Microsoft.Office.Interop.Excel;
using SgChartType = SpreadsheetGear.Charts.ChartType;
using SgLabels = SpreadsheetGear.Charts.TickLabelPosition;
using SgMarker = SpreadsheetGear.Charts.MarkerStyle;

namespace ExcelHost
{
    public sealed class XlChartObjects : XlObject, X.ChartObjects
    {
        private readonly IWorksheet s;
        public XlChartObjects(XlApplication app, IWorksheet ws) : base(app) { s = ws; }
        public X.ChartObject Add(double Left, double Top, double Width, double Height) { return new XlChartObject(App, L(() => s.Shapes.AddChart(Left, Top, Width, Height))); }
        /// <summary>
        /// Takes only a number here, so a chart's name fails in the conversion; Excel also looks
        /// charts up by name.
        /// </summary>
        public X.ChartObject Item(object Index) { return new XlChartObject(App, L(() => s.Shapes[I(Index) - 1])); }
    }

    public sealed class XlChartObject : XlObject, X.ChartObject
    {
        private readonly SpreadsheetGear.Shapes.IShape s;
        public XlChartObject(XlApplication app, SpreadsheetGear.Shapes.IShape shape) : base(app) { s = shape; }
        public X.Chart Chart => new XlChart(App, s.Chart);
        public double Left { get => L(() => s.Left); set => L(() => s.Left = value); }
        public double Top { get => L(() => s.Top); set => L(() => s.Top = value); }
        public double Width { get => L(() => s.Width); set => L(() => s.Width = value); }
        public double Height { get => L(() => s.Height); set => L(() => s.Height = value); }
    }

    /// <summary>Chart types and marker styles are kept as Excel's numbers.</summary>
    public sealed class XlChart : XlObject, X.Chart, X.ChartTitle
    {
        private readonly IChart c;
        public XlChart(XlApplication app, IChart chart) : base(app) { c = chart; }
        internal static AxisType Type(object t) { return I(t) == (int)X.XlAxisType.xlCategory ? AxisType.Category : AxisType.Value; }
        internal static AxisGroup Group(object g) { return I(g) == (int)X.XlAxisGroup.xlSecondary ? AxisGroup.Secondary : AxisGroup.Primary; }
        public bool HasTitle { get => L(() => c.HasTitle); set => L(() => c.HasTitle = value); }
        public X.ChartTitle ChartTitle => this;
        string X.ChartTitle.Text { get => L(() => c.ChartTitle.Text); set => L(() => c.ChartTitle.Text = value); }
        X.Font X.ChartTitle.Font => new XlFont(App, c.ChartTitle.Font);
        public bool HasLegend { get => L(() => c.HasLegend); set => L(() => c.HasLegend = value); }
        public bool PlotVisibleOnly { get => L(() => c.PlotVisibleOnly); set => L(() => c.PlotVisibleOnly = value); }
        public X.XlChartType ChartType { get => (X.XlChartType)L(() => c.ChartType); set => L(() => c.ChartType = (SgChartType)value); }
        public object get_HasAxis(object Index1, object Index2) { return L(() => c.HasAxis[Type(Index1), Group(Index2)]); }
        public void set_HasAxis(object Index1, object Index2, object RHS) { L(() => c.HasAxis[Type(Index1), Group(Index2)] = Convert.ToBoolean(RHS)); }
        public X.SeriesCollection SeriesCollection() { return new XlSeriesCollection(App, c.SeriesCollection); }
        public X.ChartGroups ChartGroups() { return new XlChartGroups(App, c.ChartGroups); }
        /// <summary>
        /// With PlotBy omitted this stub always plots by columns; Excel picks rows or columns from
        /// the range's shape.
        /// </summary>
        public void SetSourceData(X.Range Source, object PlotBy) { L(() => c.SetSourceData(((XlRange)Source).R, B(PlotBy, false) && I(PlotBy) == (int)X.XlRowCol.xlRows ? RowCol.Rows : RowCol.Columns)); }

        /// <summary>Throws when the chart has no such axis, as Excel does.</summary>
        public X.Axis Axes(object Type, X.XlAxisGroup AxisGroup)
        {
            var a = L(() => c.Axes[XlChart.Type(Type), Group(AxisGroup)]);
            if (a == null)
                throw NotFound();
            return new XlAxis(App, a, c);
        }
    }

    /// <summary>An axis, also its own title. Category names become the X values of the series on its group.</summary>
    public sealed class XlAxis : XlObject, X.Axis, X.AxisTitle
    {
        private static readonly int[] Crossings = { (int)X.XlAxisCrosses.xlAxisCrossesAutomatic, (int)X.XlAxisCrosses.xlAxisCrossesMinimum, (int)X.XlAxisCrosses.xlAxisCrossesMaximum };
        private static readonly int[] Ticks = { (int)X.XlTickMark.xlTickMarkNone, (int)X.XlTickMark.xlTickMarkInside, (int)X.XlTickMark.xlTickMarkOutside, (int)X.XlTickMark.xlTickMarkCross };
        private static readonly int[] Labels = { (int)X.XlTickLabelPosition.xlTickLabelPositionNone, (int)X.XlTickLabelPosition.xlTickLabelPositionLow, (int)X.XlTickLabelPosition.xlTickLabelPositionHigh, (int)X.XlTickLabelPosition.xlTickLabelPositionNextToAxis };
        private readonly IAxis a;
        private readonly IChart c;
        public XlAxis(XlApplication app, IAxis axis, IChart chart) : base(app) { a = axis; c = chart; }
        public X.XlAxisGroup AxisGroup => L(() => a.AxisGroup) == SpreadsheetGear.Charts.AxisGroup.Primary ? X.XlAxisGroup.xlPrimary : X.XlAxisGroup.xlSecondary;
        public X.AxisTitle AxisTitle => this;
        string X.AxisTitle.Text { get => L(() => a.AxisTitle.Text); set => L(() => a.AxisTitle.Text = value); }
        public bool HasTitle { get => L(() => a.HasTitle); set => L(() => a.HasTitle = value); }
        public double MajorUnit { get => L(() => a.MajorUnit); set => L(() => a.MajorUnit = value); }
        public double MaximumScale { get => L(() => a.MaximumScale); set => L(() => a.MaximumScale = value); }
        public double MinimumScale { get => L(() => a.MinimumScale); set => L(() => a.MinimumScale = value); }
        public bool ReversePlotOrder { get => L(() => a.ReversePlotOrder); set => L(() => a.ReversePlotOrder = value); }
        /// <summary>
        /// An Excel value outside the list, such as xlAxisCrossesCustom, is stored as automatic
        /// here; Excel keeps it and crosses at CrossesAt.
        /// </summary>
        public X.XlAxisCrosses Crosses { get => (X.XlAxisCrosses)Crossings[(int)L(() => a.Crosses)]; set => L(() => a.Crosses = (AxisCrosses)Math.Max(0, Array.IndexOf(Crossings, (int)value))); }
        public X.XlTickMark MajorTickMark { get => (X.XlTickMark)Ticks[(int)L(() => a.MajorTickMark)]; set => L(() => a.MajorTickMark = (TickMark)Array.IndexOf(Ticks, (int)value)); }
        public X.XlTickMark MinorTickMark { get => (X.XlTickMark)Ticks[(int)L(() => a.MinorTickMark)]; set => L(() => a.MinorTickMark = (TickMark)Array.IndexOf(Ticks, (int)value)); }
        public X.XlTickLabelPosition TickLabelPosition { get => (X.XlTickLabelPosition)Labels[(int)L(() => a.TickLabelPosition)]; set => L(() => a.TickLabelPosition = (SgLabels)Array.IndexOf(Labels, (int)value)); }
        /// <summary>
        /// Setting the axis type throws in this stub; in Excel the property can be set.
        /// </summary>
        public X.XlAxisType Type { get => L(() => a.Type) == AxisType.Category ? X.XlAxisType.xlCategory : X.XlAxisType.xlValue; set => throw new NotSupportedException(); }

        public object CategoryNames
        {
            get => L(() => c.SeriesCollection.Count > 0 ? XlSeries.FromModel(App, c.SeriesCollection[0].XValues) : null);
            set => L(() =>
            {
                for (int i = 0; i < c.SeriesCollection.Count; i++)
                    if (c.SeriesCollection[i].AxisGroup == a.AxisGroup)
                        c.SeriesCollection[i].XValues = XlSeries.ToModel(value);
            });
        }
    }

    public sealed class XlSeriesCollection : XlObject, X.SeriesCollection
    {
        private readonly ISeriesCollection s;
        public XlSeriesCollection(XlApplication app, ISeriesCollection series) : base(app) { s = series; }
        public int Count => L(() => s.Count);
        public X.Series Item(object Index) { return new XlSeries(App, L(() => s[I(Index) - 1])); }
        public X.Series NewSeries() { return new XlSeries(App, L(() => s.Add())); }
    }

    /// <summary>Values and X values take a range or an array (kept as an array formula "={1,2}").</summary>
    public sealed class XlSeries : XlObject, X.Series
    {
        private readonly ISeries s;
        public XlSeries(XlApplication app, ISeries series) : base(app) { s = series; }

        internal static object ToModel(object v)
        {
            var r = v as XlRange;
            var a = v as object[];
            return r != null ? r.R : a != null ? "={" + string.Join(",", a.Select(x => x is string ? "\"" + ((string)x).Replace("\"", "\"\"") + "\"" : Convert.ToString(x, CultureInfo.InvariantCulture))) + "}" : v;
        }

        internal static object FromModel(XlApplication app, object v) { return v is IRange ? new XlRange(app, (IRange)v) : v; }

        public X.ChartFormat Format => new XlFormat(App, s.Format);
        public X.XlChartType ChartType { get => (X.XlChartType)L(() => s.ChartType); set => L(() => s.ChartType = (SgChartType)value); }
        public X.XlAxisGroup AxisGroup { get => L(() => s.AxisGroup) == SpreadsheetGear.Charts.AxisGroup.Primary ? X.XlAxisGroup.xlPrimary : X.XlAxisGroup.xlSecondary; set => L(() => s.AxisGroup = XlChart.Group(value)); }
        public X.XlMarkerStyle MarkerStyle { get => (X.XlMarkerStyle)L(() => s.MarkerStyle); set => L(() => s.MarkerStyle = (SgMarker)value); }
        public int MarkerSize { get => L(() => s.MarkerSize); set => L(() => s.MarkerSize = value); }
        public int MarkerForegroundColor { get => Rgb(L(() => s.MarkerForegroundColor)); set => L(() => s.MarkerForegroundColor = Rgb(value)); }
        // The model keeps one marker colour.
        public int MarkerBackgroundColor { get => MarkerForegroundColor; set => MarkerForegroundColor = value; }
        public bool Smooth { get => L(() => s.Smooth); set => L(() => s.Smooth = value); }
        public string Name { get => L(() => s.Name); set => L(() => s.Name = value); }
        public object Values { get => FromModel(App, L(() => s.Values)); set => L(() => s.Values = ToModel(value)); }
        public object XValues { get => FromModel(App, L(() => s.XValues)); set => L(() => s.XValues = ToModel(value)); }
        public void Delete() { L(() => s.Delete()); }
    }

    /// <summary>Fill and line of a series; the model keeps one colour for both.</summary>
    public sealed class XlFormat : XlObject, X.ChartFormat, X.FillFormat, X.LineFormat, X.ColorFormat
    {
        private readonly IChartFormat f;
        public XlFormat(XlApplication app, IChartFormat format) : base(app) { f = format; }
        private static MsoTriState Tri(bool b) { return b ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
        public X.FillFormat Fill => this;
        public X.LineFormat Line => this;
        MsoTriState X.FillFormat.Visible { get => Tri(L(() => f.Fill.Visible)); set => L(() => f.Fill.Visible = value != MsoTriState.msoFalse); }
        MsoTriState X.LineFormat.Visible { get => Tri(L(() => f.Line.Visible)); set => L(() => f.Line.Visible = value != MsoTriState.msoFalse); }
        X.ColorFormat X.FillFormat.ForeColor => this;
        X.ColorFormat X.LineFormat.ForeColor => this;
        public MsoLineDashStyle DashStyle { get => L(() => f.Line.DashStyle) == LineDashStyle.Dash ? MsoLineDashStyle.msoLineDash : MsoLineDashStyle.msoLineSolid; set => L(() => f.Line.DashStyle = value == MsoLineDashStyle.msoLineSolid ? LineDashStyle.Solid : LineDashStyle.Dash); }
        public int RGB { get => Rgb(L(() => f.Line.ForeColor.RGB)); set => L(() => f.Line.ForeColor.RGB = Rgb(value)); }
    }

    public sealed class XlChartGroups : XlObject, X.ChartGroups
    {
        private readonly IChartGroups g;
        public XlChartGroups(XlApplication app, IChartGroups groups) : base(app) { g = groups; }
        public int Count => L(() => g.Count);
        public X.ChartGroup Item(object Index) { return new XlChartGroup(App, L(() => g[I(Index) - 1])); }
    }

    public sealed class XlChartGroup : XlObject, X.ChartGroup
    {
        private readonly IChartGroup g;
        public XlChartGroup(XlApplication app, IChartGroup group) : base(app) { g = group; }
        public int Overlap { get => (int)L(() => g.Overlap); set => L(() => g.Overlap = value); }
        public int GapWidth { get => (int)L(() => g.GapWidth); set => L(() => g.GapWidth = value); }
    }
}
