/*
 * Wraps one SpreadsheetGear range as an item whose value is read and written directly and whose
 * position is reported in points.
 */
using SpreadsheetGear;


namespace Standalone.Table
{
    public class Item : EvmeNex.Table.IItem
    {
        private readonly IRange _range;

        public Item(IRange range)
        {
            _range = range;
        }

        #region IItem Members

        public object Value
        {
            get
            {
                return _range.Value;
            }
            set
            {
                _range.Value = value;
            }
        }

        public object Left
        {
            get
            {
                // Turns the range's first column index into a horizontal position in points using
                // the worksheet's window info; Top does the same for the row.
                return _range.Worksheet.WindowInfo.ColumnToPoints(_range.Column);
            }
        }

        public object Top
        {
            get
            {
                return _range.Worksheet.WindowInfo.RowToPoints(_range.Row);
            }
        }

        #endregion
    }               
}                   
