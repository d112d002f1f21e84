// Stands in for the SpreadsheetGear component: shapes and charts interfaces (charts are kept as objects, not drawn).
namespace SpreadsheetGear.Shapes
{
    public interface IShapes
    {
        int Count { get; }
        IShape this[int index] { get; }
        IShape AddChart(double left, double top, double width, double height);
    }

    public interface IShape
    {
        string Name { get; }
        Charts.IChart Chart { get; }
        double Left { get; set; }
        double Top { get; set; }
        double Width { get; set; }
        double Height { get; set; }
    }
}

namespace SpreadsheetGear.Charts
{
    using SpreadsheetGear;

    public enum AxisType { Category, Value }
    public enum AxisGroup { Primary, Secondary }
    public enum AxisCrosses { Automatic, Minimum, Maximum }
    public enum TickMark { None, Inside, Outside, Cross }
    public enum TickLabelPosition { None, Low, High, NextToAxis }
    // Kept as the integer written; the program maps its own numbers.
    public enum ChartType { }
    public enum MarkerStyle { None, Square, Circle, Star, Plus, Diamond, Triangle }
    public enum LineDashStyle { Solid, Dash }
    public enum RowCol { Rows, Columns }

    public interface IChart
    {
        bool PlotVisibleOnly { get; set; }
        bool HasTitle { get; set; }
        IChartTitle ChartTitle { get; }
        bool HasLegend { get; set; }
        IAxes Axes { get; }
        IHasAxis HasAxis { get; }
        ISeriesCollection SeriesCollection { get; }
        ChartType ChartType { get; set; }
        IChartGroups ChartGroups { get; }
        void SetSourceData(IRange source, RowCol rowCol);
    }

    public interface IChartTitle
    {
        string Text { get; set; }
        IFont Font { get; }
    }

    public interface IAxisTitle
    {
        string Text { get; set; }
    }

    public interface IAxes
    {
        // Null when the chart has no such axis.
        IAxis this[AxisType type, AxisGroup group] { get; }
    }

    public interface IHasAxis
    {
        bool this[AxisType type, AxisGroup group] { get; set; }
    }

    public interface IAxis
    {
        AxisType Type { get; }
        AxisGroup AxisGroup { get; }
        bool HasTitle { get; set; }
        IAxisTitle AxisTitle { get; }
        double MinimumScale { get; set; }
        double MaximumScale { get; set; }
        double MajorUnit { get; set; }
        bool ReversePlotOrder { get; set; }
        AxisCrosses Crosses { get; set; }
        TickMark MajorTickMark { get; set; }
        TickMark MinorTickMark { get; set; }
        TickLabelPosition TickLabelPosition { get; set; }
        IChartFormat Format { get; }
    }

    public interface IChartFormat
    {
        ILineFormat Line { get; }
        IFillFormat Fill { get; }
    }

    public interface ILineFormat
    {
        bool Visible { get; set; }
        LineDashStyle DashStyle { get; set; }
        IColorFormat ForeColor { get; }
    }

    public interface IFillFormat
    {
        bool Visible { get; set; }
    }

    public interface IColorFormat
    {
        Color RGB { get; set; }
    }

    public interface ISeriesCollection
    {
        int Count { get; }
        ISeries this[int index] { get; }
        ISeries Add();
    }

    public interface ISeries
    {
        string Name { get; set; }
        // An IRange or an array formula such as "={1,2,3}".
        object Values { get; set; }
        object XValues { get; set; }
        ChartType ChartType { get; set; }
        AxisGroup AxisGroup { get; set; }
        MarkerStyle MarkerStyle { get; set; }
        int MarkerSize { get; set; }
        Color MarkerForegroundColor { get; set; }
        bool Smooth { get; set; }
        IChartFormat Format { get; }
        void Delete();
    }

    public interface IChartGroups
    {
        int Count { get; }
        IChartGroup this[int index] { get; }
    }

    public interface IChartGroup
    {
        double Overlap { get; set; }
        double GapWidth { get; set; }
    }
}
