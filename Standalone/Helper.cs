/*
 * Converts between SpreadsheetGear chart axis groups, chart types and colours and their
 * EvmeNex.Table and QuabeZoCoreSeriesClassExtended counterparts. Two fixed pair lists hold the
 * correspondences. Each lookup direction builds its own dictionary from one list on its first call
 * and reuses it afterwards. Colours convert by packing and unpacking red, green and blue bytes in
 * a TColor integer.
 */
using EvmeNex;
using System;
using System.Collections.Generic;
using System.Linq;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;
using SpreadsheetGear.Charts;
using Borland.Vcl;

namespace Standalone
{
    public static class Helper
    {
        /// <summary>
        /// Each pair links a SpreadsheetGear axis group to its EvmeNex.Table group, and both
        /// GetGroup overloads build their dictionaries from this list.
        /// </summary>
        private static readonly List<Tuple<AxisGroup, EvmeNex.Table.AxisGroup>> Axes = new List<Tuple<AxisGroup, EvmeNex.Table.AxisGroup>>()
        {
            Tuple.Create(AxisGroup.Primary, EvmeNex.Table.AxisGroup.Primary),
            Tuple.Create(AxisGroup.Secondary, EvmeNex.Table.AxisGroup.Secondary),        
        };

        /// <summary>
        /// Values repeat on both sides, and each dictionary built from this list keeps only the
        /// first pair for a key, so GetChart(_Column3DStacked) yields (ChartType)71 and
        /// GetExtendedSeries((ChartType)70) yields _ColumnClustered.
        /// </summary>
        private static readonly List<Tuple<QuabeZoCoreSeriesClassExtended, ChartType>> ExtendedSeriesChart = new List<Tuple<QuabeZoCoreSeriesClassExtended, ChartType>>()
        {
            Tuple.Create(QuabeZoCoreSeriesClassExtended._ColumnStacked, (ChartType)16),
            Tuple.Create(QuabeZoCoreSeriesClassExtended._ColumnClustered, (ChartType)70),
            Tuple.Create(QuabeZoCoreSeriesClassExtended._Column3DClustered, (ChartType)69),
            Tuple.Create(QuabeZoCoreSeriesClassExtended._Column3DStacked, (ChartType)71),
            Tuple.Create(QuabeZoCoreSeriesClassExtended._Column3DStacked, (ChartType)72),
            Tuple.Create(QuabeZoCoreSeriesClassExtended._Column3DStacked, (ChartType)73),
            Tuple.Create(QuabeZoCoreSeriesClassExtended._ColumnStacked100, (ChartType)70),
            Tuple.Create(QuabeZoCoreSeriesClassExtended._BarOfPie, (ChartType)39),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.Bar, (ChartType)14),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.Line, (ChartType)26),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.XYScatterPointsWithoutLines, (ChartType)74),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.XYScatterLinesWithMarkers, (ChartType)75),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.XYScatterLinesNoMarkers, (ChartType)76),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.BarXYScatterLine, (ChartType)76),
        };

        /// <summary>
        /// These four caches stay null until the first lookup in their direction fills them.
        /// </summary>
        private static Dictionary<QuabeZoCoreSeriesClassExtended, ChartType> _extendedSeriesToChart;
        private static Dictionary<ChartType, QuabeZoCoreSeriesClassExtended> _chartToExtendedSeries;

        private static Dictionary<AxisGroup, EvmeNex.Table.AxisGroup> _ssGroupToCore;
        private static Dictionary<EvmeNex.Table.AxisGroup, AxisGroup> _coreToSSGroup;

        public static EvmeNex.Table.AxisGroup GetGroup(AxisGroup key)
        {
            if (_ssGroupToCore == null)
            {
                _ssGroupToCore = Axes.GroupBy(x => x.Item1).ToDictionary(x => x.Key, x => x.First().Item2);
            }

            // The dictionary indexer throws KeyNotFoundException for a group that is not in Axes.
            return _ssGroupToCore[key];
        }


        public static AxisGroup GetGroup(EvmeNex.Table.AxisGroup key)
        {
            if (_coreToSSGroup == null)
            {
                _coreToSSGroup = Axes.GroupBy(x => x.Item2).ToDictionary(x => x.Key, x => x.First().Item1);
            }

            return _coreToSSGroup[key];
        }

        /// <summary>
        /// Red goes in the low byte, green in the next and blue in the third, and alpha is not
        /// stored; R=1, G=2, B=3 gives 1 + 512 + 196608 = 197121.
        /// </summary>
        public static TColor ToTColor(this Color c)
        {
            return (TColor)(c.R + (c.G << 8) + (c.B << 16));
        }

        public static Color ToColor(this TColor c)
        {
            // Each mask keeps one byte and the shift moves it down, which reverses ToTColor; any
            // bits above the third byte are dropped.
            var r = (int)c & 255;
            var g = ((int)c & 65280) >> 8;
            var b = ((int)c & 16711680) >> 16;
            return Color.FromArgb(r, g, b);
        }

        public static QuabeZoCoreSeriesClassExtended GetExtendedSeries(ChartType key)
        {
            if (_chartToExtendedSeries == null)
            {
                _chartToExtendedSeries = ExtendedSeriesChart.GroupBy(x => x.Item2).ToDictionary(x => x.Key, x => x.First().Item1);
            }

            // A chart type that is not in the list maps to _Unknown and does not throw.
            if (!_chartToExtendedSeries.ContainsKey(key))
                return QuabeZoCoreSeriesClassExtended._Unknown;

            return _chartToExtendedSeries[key];
        }


        public static ChartType GetChart(QuabeZoCoreSeriesClassExtended key)
        {
            if (_extendedSeriesToChart == null)
            {
                _extendedSeriesToChart = ExtendedSeriesChart.GroupBy(x => x.Item1).ToDictionary(x => x.Key, x => x.First().Item2);
            }

            // Unlike GetExtendedSeries, this throws KeyNotFoundException for a series kind that is
            // not in the list.
            return _extendedSeriesToChart[key];
        }
    }
}
