// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Chart type of a chart or series (the kinds the add-in draws).
    /// </summary>
    public enum XlChartType
    {
        xlLine = 4,
        xlColumnClustered = 51,
        xlXYScatter = -4169,
        xlXYScatterLines = 74,
        xlXYScatterLinesNoMarkers = 75,
    }
}
