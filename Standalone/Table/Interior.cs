/*
 * Exposes the fill color of a SpreadsheetGear interior as a VCL TColor, converting through Helper
 * on every read and write.
 */
using SpreadsheetGear;
using Borland.Vcl;

namespace Standalone.Table
{
    public class Interior : EvmeNex.Table.IInterior
    {
        private readonly IInterior _int;

        public TColor Color
        {
            get
            {
                return Helper.ToTColor(_int.Color);
            }
            set
            {
                _int.Color = Helper.ToColor(value);
            }
        }

        public Interior(IInterior i)
        {
            _int = i;
        }
    }
}
