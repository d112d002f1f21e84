/*
 * Maps a side-border description from the core sheet types onto a SpreadsheetGear border. The
 * color is converted through Helper and the line kind is turned into a border weight.
 */
using SpreadsheetGear;

namespace Standalone.Table
{
    public class Border : EvmeNex.Table.IBorder
    {
        private readonly IBorder _border;

        /// <summary>
        /// Write-only. The color is applied first, then the line kind picks the weight: single
        /// gives hairline, double gives thin, thick gives medium and none gives no border. A line
        /// kind not listed leaves the current weight unchanged.
        /// </summary>
        public Core_Global_SheetTypes.TXLSideBorder Style
        {
            set
            {
                _border.Color = Helper.ToColor(value.Color);
                switch (value.Line)
                {
                    case Core_Global_SheetTypes.TXLSideLine.bsSingle:
                        _border.Weight = BorderWeight.Hairline;
                        break;
                    case Core_Global_SheetTypes.TXLSideLine.bsDouble:
                        _border.Weight = BorderWeight.Thin;
                        break;
                    case Core_Global_SheetTypes.TXLSideLine.bsThick:
                        _border.Weight = BorderWeight.Medium;
                        break;
                    case Core_Global_SheetTypes.TXLSideLine.bsNone:
                        _border.Weight = BorderWeight.None;
                        break;
                }
            }
        }

        public Border(IBorder border)
        {
            _border = border;
        }
    }
}
