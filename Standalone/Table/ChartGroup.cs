/*
 * Exposes the overlap and gap width of one SpreadsheetGear chart group, reading and writing the
 * library group directly so that changes reach the chart at once.
 */
using SpreadsheetGear.Charts;

namespace Standalone.Table
{
    public class ChartGroup : EvmeNex.Table.IChartGroup
    {
        private readonly IChartGroup _group;

        public double Overlap
        {
            get
            {
                return _group.Overlap;
            }
            set
            {
                _group.Overlap = value;
            }
        }

        public double GapWidth
        {
            get
            {
                return _group.GapWidth;
            }
            set
            {
                _group.GapWidth = value;
            }
        }

        public ChartGroup(IChartGroup group)
        {
            _group = group;
        }
    }
}
