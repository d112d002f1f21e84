// Stands in for the SpreadsheetGear component: shapes and charts kept as objects on the sheet (nothing is drawn here).
using System.Collections.Generic;
using System.Linq;
using SpreadsheetGear.Charts;
using SpreadsheetGear.Shapes;

namespace SpreadsheetGear.Model
{
    internal class ShapeList : IShapes
    {
        private readonly Worksheet _ws;
        private readonly List<Shape> _list = new List<Shape>();
        private int _counter;
        public ShapeList(Worksheet ws) { _ws = ws; }
        public int Count { get { return _list.Count; } }
        public IShape this[int index] { get { return _list[index]; } }

        public IShape AddChart(double left, double top, double width, double height)
        {
            var s = new Shape(_ws, "Chart " + (++_counter)) { Left = left, Top = top, Width = width, Height = height };
            _list.Add(s);
            return s;
        }
    }

    // Moves and sizes with the cells under it: its left and right edges are kept as a column and the part of it they
    // cross (row heights are fixed here).
    internal class Shape : IShape
    {
        private readonly Worksheet _ws;
        private double _leftColumn, _rightColumn, _top, _height;
        public Shape(Worksheet ws, string name) { _ws = ws; Name = name; Chart = new Chart(); }
        public string Name { get; private set; }
        public IChart Chart { get; private set; }
        public double Left { get { return ToPoints(_leftColumn); } set { var w = Width; _leftColumn = ToColumn(value); _rightColumn = ToColumn(value + w); _ws.Book.Touch(true); } }
        public double Top { get { return _top; } set { _top = value; _ws.Book.Touch(true); } }
        public double Width { get { return ToPoints(_rightColumn) - Left; } set { _rightColumn = ToColumn(Left + value); _ws.Book.Touch(true); } }
        public double Height { get { return _height; } set { _height = value; _ws.Book.Touch(true); } }

        private double ToColumn(double points)
        {
            int c = 0;
            while (c < 16383 && _ws.Window.ColumnToPoints(c + 1) <= points)
                c++;
            var width = _ws.ColumnPoints(c);
            return c + (width > 0 ? (points - _ws.Window.ColumnToPoints(c)) / width : 0);
        }

        private double ToPoints(double column)
        {
            int c = (int)column;
            return _ws.Window.ColumnToPoints(c) + (column - c) * _ws.ColumnPoints(c);
        }
    }

    internal class Chart : IChart, IAxes, IHasAxis, ISeriesCollection, IChartGroups
    {
        internal readonly List<Series> Series = new List<Series>();
        private readonly Dictionary<AxisGroup, ChartGroup> _groups = new Dictionary<AxisGroup, ChartGroup> { { AxisGroup.Primary, new ChartGroup() }, { AxisGroup.Secondary, new ChartGroup() } };
        private readonly Dictionary<KeyValuePair<AxisType, AxisGroup>, Axis> _axes = new Dictionary<KeyValuePair<AxisType, AxisGroup>, Axis>();
        private readonly Dictionary<KeyValuePair<AxisType, AxisGroup>, bool> _hasAxis = new Dictionary<KeyValuePair<AxisType, AxisGroup>, bool>();

        public Chart()
        {
            PlotVisibleOnly = true;
            HasLegend = true;
            ChartTitle = new ChartTitle();
        }

        public bool PlotVisibleOnly { get; set; }
        public bool HasTitle { get; set; }
        public IChartTitle ChartTitle { get; private set; }
        public bool HasLegend { get; set; }
        /// <summary>
        /// Setting this leaves the existing series as they are, and only series added later copy
        /// it. In Excel's object model, setting a chart's type changes every series.
        /// </summary>
        public ChartType ChartType { get; set; }
        public IAxes Axes { get { return this; } }
        public IHasAxis HasAxis { get { return this; } }
        public ISeriesCollection SeriesCollection { get { return this; } }
        public IChartGroups ChartGroups { get { return this; } }

        // Primary axes always exist; secondary ones once a series is plotted on the secondary group.
        IAxis IAxes.this[AxisType type, AxisGroup group]
        {
            get
            {
                if (group == AxisGroup.Secondary && Series.All(s => s.AxisGroup != AxisGroup.Secondary))
                    return null;
                var key = new KeyValuePair<AxisType, AxisGroup>(type, group);
                Axis a;
                if (!_axes.TryGetValue(key, out a))
                    _axes[key] = a = new Axis(type, group);
                return a;
            }
        }

        bool IHasAxis.this[AxisType type, AxisGroup group]
        {
            get { bool v; return _hasAxis.TryGetValue(new KeyValuePair<AxisType, AxisGroup>(type, group), out v) ? v : group == AxisGroup.Primary; }
            set { _hasAxis[new KeyValuePair<AxisType, AxisGroup>(type, group)] = value; }
        }

        int ISeriesCollection.Count { get { return Series.Count; } }
        ISeries ISeriesCollection.this[int index] { get { return Series[index]; } }

        ISeries ISeriesCollection.Add()
        {
            var s = new Series(this) { ChartType = ChartType };
            Series.Add(s);
            return s;
        }

        // One group per axis group in use, primary first.
        private List<ChartGroup> Groups { get { return _groups.Where(g => g.Key == AxisGroup.Primary || Series.Any(s => s.AxisGroup == g.Key)).Select(g => g.Value).ToList(); } }
        int IChartGroups.Count { get { return Groups.Count; } }
        IChartGroup IChartGroups.this[int index] { get { return Groups[index]; } }

        public void SetSourceData(IRange source, RowCol rowCol)
        {
            Series.Clear();
            foreach (IRange part in rowCol == RowCol.Columns ? source.Columns : source.Rows)
                ((ISeriesCollection)this).Add().Values = part;
        }
    }

    internal class ChartTitle : IChartTitle
    {
        public string Text { get; set; }
        public IFont Font { get; } = new ChartFont();
    }

    internal class ChartFont : IFont
    {
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Strikethrough { get; set; }
        public bool UnderlineDefined { get { return Underline != UnderlineStyle.None; } }
        public UnderlineStyle Underline { get; set; }
        public double Size { get; set; } = 14;
        public string Name { get; set; } = "Calibri";
        public Color Color { get; set; }
    }

    internal class Axis : IAxis, IAxisTitle
    {
        public Axis(AxisType type, AxisGroup group) { Type = type; AxisGroup = group; }
        public AxisType Type { get; private set; }
        public AxisGroup AxisGroup { get; private set; }
        public bool HasTitle { get; set; }
        public IAxisTitle AxisTitle { get { return this; } }
        string IAxisTitle.Text { get; set; }
        public double MinimumScale { get; set; }
        public double MaximumScale { get; set; }
        public double MajorUnit { get; set; }
        public bool ReversePlotOrder { get; set; }
        public AxisCrosses Crosses { get; set; }
        public TickMark MajorTickMark { get; set; } = TickMark.Outside;
        public TickMark MinorTickMark { get; set; }
        public TickLabelPosition TickLabelPosition { get; set; } = TickLabelPosition.NextToAxis;
        public IChartFormat Format { get; } = new ChartFormat();
    }

    internal class ChartFormat : IChartFormat, ILineFormat, IFillFormat, IColorFormat
    {
        public ILineFormat Line { get { return this; } }
        public IFillFormat Fill { get { return this; } }
        bool ILineFormat.Visible { get; set; } = true;
        bool IFillFormat.Visible { get; set; } = true;
        public LineDashStyle DashStyle { get; set; }
        public IColorFormat ForeColor { get { return this; } }
        public Color RGB { get; set; }
    }

    internal class Series : ISeries
    {
        private readonly Chart _chart;
        public Series(Chart chart) { _chart = chart; MarkerSize = 5; }
        public string Name { get; set; }
        public object Values { get; set; }
        public object XValues { get; set; }
        public ChartType ChartType { get; set; }
        public AxisGroup AxisGroup { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public int MarkerSize { get; set; }
        public Color MarkerForegroundColor { get; set; }
        public bool Smooth { get; set; }
        public IChartFormat Format { get; } = new ChartFormat();
        public void Delete() { _chart.Series.Remove(this); }
    }

    internal class ChartGroup : IChartGroup
    {
        public double Overlap { get; set; }
        public double GapWidth { get; set; } = 150;
    }
}
