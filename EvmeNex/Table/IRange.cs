/*
 * Spreadsheet-independent contract for a cell range that navigates, formats and edits cells. A
 * range is itself an enumerable of ranges. Its indexers, Cells, Rows, Columns, End and FirstCell
 * all return further IRange values, so callers can chain them to narrow down to the cells they
 * need. Formatting goes through the companion interfaces IFont, IInterior, IStyle and IBorder, and
 * addresses come back as text in the absolute or relative form the caller asks for.
 */
using System.Collections.Generic;
using Core_Global_SheetTypes;

namespace EvmeNex.Table
{
    public interface IRange : IEnumerable<IRange>
    {
        IRange this[string reference] { get; }
        IRange this[int row, int col] { get; }
        IRange this[int row, int col, int row2, int col2] { get; }
        int Column { get; }
        int Row { get; }
        IRange End(Direction d);
        string NumberFormat { get; set; }
        string Name { get; set; }
        IRange Cells { get; }
        IRange Rows { get; }
        IFont Font { get; }
        IInterior Interior { get; }
        IRange Columns { get; }
        IStyle Style { get; set; }
        object Value { get; set; }
        Worksheet Worksheet { get; }
        int RowsCount { get; }
        int ColumnsCount { get; }
        long CellsCount { get; }
        void Select();
        IItem GetItem(int row, int col);
        void AutoFit();
        void Merge();
        void Freeze();
        void SetHorizontalAlignment(TXLHorzAlign align);
        void SetVerticalAlignment(TXLVertAlign align);
        string GetAddress(bool rowAbs, bool colAbs, bool external);
        IBorder GetBorder(TXLSide side);
        IRange FirstCell();
        void HideColumn(bool value);
        void ClearContents();
    }
}
