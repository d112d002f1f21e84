using System;

namespace EvmeNex
{
    /// <summary>
    /// Simple chrt group types that are based on both Excel and LibreOffice groups
    /// </summary>
    public enum StatFiCoreSeriesClassBase
    {
        Bar,
        Line
    }

    /// <summary>
    /// Detailed chartgroup types that are based on Excel chart group types
    /// </summary>
    [Flags]
    public enum StatFiCoreSeriesClassExtended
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
        BarXYScatterLine = 32
    }


}
