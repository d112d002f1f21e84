using System;

namespace EvmeNex
{
    /// <summary>
    /// Simple chrt group types that are based on both Excel and LibreOffice groups
    /// </summary>
    public enum QuabeZoCoreSeriesClassBase
    {
        Bar,
        Line
    }

    /// <summary>
    /// Detailed chartgroup types that are based on Excel chart group types
    /// </summary>
    [Flags]
    public enum QuabeZoCoreSeriesClassExtended
    {
        /// <summary>
        /// No chart data
        /// </summary>
        None = 0,
        /// <summary>
        /// Line chart
        /// </summary>
        Line = 1,
        /// <summary>
        /// XY - Scatter - points without lines
        /// </summary>
        XYScatterPointsWithoutLines = 2,
        /// <summary>
        /// Bar chart
        /// </summary>
        Bar = 4,
        /// <summary>
        /// XY - Scatter - lines without points
        /// </summary>
        XYScatterLinesNoMarkers = 8,
        /// <summary>
        /// XY - Scatter - lines with points
        /// </summary>
        XYScatterLinesWithMarkers = 16,
        /// <summary>
        /// Bar  + XY-Scatter - lines without points
        /// </summary>
        BarXYScatterLine = 32,
        /// <summary>
        /// Column kinds of the standalone chart table, and a kind it cannot map
        /// </summary>
        _ColumnStacked = 64, _ColumnClustered = 128, _Column3DClustered = 256, _Column3DStacked = 512, _ColumnStacked100 = 1024, _BarOfPie = 2048, _Unknown = 4096
    }


}
