/*
 * Wraps a chart's group collection and creates a fresh ChartGroup wrapper on each Item call.
 */
using EvmeNex.Table;

namespace Standalone.Table
{
    public class ChartGroups : EvmeNex.Table.IChartGroups
    {
        private readonly SpreadsheetGear.Charts.IChartGroups _chartGroups;


        public ChartGroups(SpreadsheetGear.Charts.IChartGroups chartGroups)
        {
            _chartGroups = chartGroups;
        }

        public int Count
        {
            get
            {
                return _chartGroups.Count;
            }
        }

        /// <summary>
        /// The index is one-based: Item(1) returns the library's group 0.
        /// </summary>
        public IChartGroup Item(int index)
        {
            return new ChartGroup(_chartGroups[index-1]);
        }
    }
}
