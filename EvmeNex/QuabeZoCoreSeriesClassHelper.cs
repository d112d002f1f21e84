/*
 * Sorts extended series kinds into base groups so that two kinds can share an axis only when their
 * groups match. It also tests whether a kind is one of the scatter variants.
 */
using System.Collections.Generic;

namespace EvmeNex
{
    public static class QuabeZoCoreSeriesClassHelper
    {
        /// <summary>
        /// Any kind missing from this map makes a lookup throw KeyNotFoundException.
        /// BarXYScatterLine is grouped with Line, not Bar.
        /// </summary>
        static Dictionary<QuabeZoCoreSeriesClassExtended, QuabeZoCoreSeriesClassBase> groups = new Dictionary<QuabeZoCoreSeriesClassExtended, QuabeZoCoreSeriesClassBase> {
            {QuabeZoCoreSeriesClassExtended.Line,                        QuabeZoCoreSeriesClassBase.Line},
            {QuabeZoCoreSeriesClassExtended.XYScatterPointsWithoutLines, QuabeZoCoreSeriesClassBase.Line},
            {QuabeZoCoreSeriesClassExtended.Bar,                         QuabeZoCoreSeriesClassBase.Bar},
            {QuabeZoCoreSeriesClassExtended.BarXYScatterLine,            QuabeZoCoreSeriesClassBase.Line},
            {QuabeZoCoreSeriesClassExtended.XYScatterLinesNoMarkers, QuabeZoCoreSeriesClassBase.Line},
            {QuabeZoCoreSeriesClassExtended.XYScatterLinesWithMarkers, QuabeZoCoreSeriesClassBase.Line},
        };

        public static bool CanBeOnSameAxis(this QuabeZoCoreSeriesClassExtended a, QuabeZoCoreSeriesClassExtended b)
        {
            // For example, Line and XYScatterLinesNoMarkers both map to Line, so this returns
            // true. Bar and BarXYScatterLine map to Bar and Line, so it returns false.
            return groups[a] == groups[b];
        }

        /// <summary>
        /// Used mainly on axis grouping
        /// </summary>        
        public static bool IsScatterLine(this QuabeZoCoreSeriesClassExtended s)
        {
            return (s == QuabeZoCoreSeriesClassExtended.XYScatterLinesNoMarkers || s == QuabeZoCoreSeriesClassExtended.XYScatterLinesWithMarkers);
        }

        public static bool IsScatter(this QuabeZoCoreSeriesClassExtended s) {
            // The two scatter-line kinds plus points-without-lines count as scatter.
            // BarXYScatterLine does not.
            return s.IsScatterLine() || s == QuabeZoCoreSeriesClassExtended.XYScatterPointsWithoutLines;
        }
    }
}
