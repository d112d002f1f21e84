using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Borland.Vcl;
using Core_Global_SheetTypes;
using EvmeNex.Table;
using Excel = Microsoft.Office.Interop.Excel;

namespace SolsaVel.Table
{
    /// <summary>
    /// Wraps an Excel range. Rows and columns are 1-based in both IRange and Excel; Value keeps
    /// Excel's 1-based arrays (FirstTableCellIndex).
    /// </summary>
    public class ExcelRange : IRange
    {
        public readonly Excel.Range Range;
        private IRange _cells;
        private IRange _rows;
        private IRange _columns;
        private Worksheet _worksheet;

        public ExcelRange(Excel.Range range)
        {
            Range = range;
        }

        /// <summary>
        /// Relative to the top-left cell of this range, as in Excel.
        /// </summary>
        public IRange this[string reference]
        {
            get { return new ExcelRange(Range.get_Range(reference)); }
        }

        public IRange this[int row, int col]
        {
            get { return new ExcelRange(Range.Cells[row, col]); }
        }

        public IRange this[int row, int col, int row2, int col2]
        {
            get { return new ExcelRange(Range.Worksheet.get_Range(Range.Cells[row, col], Range.Cells[row2, col2])); }
        }

        public int Column
        {
            get { return Range.Column; }
        }

        public int Row
        {
            get { return Range.Row; }
        }

        /// <summary>
        /// Returns null for a Direction value not handled below.
        /// </summary>
        public IRange End(Direction d)
        {
            switch (d)
            {
                case Direction.Down:
                    return new ExcelRange(Range.get_End(Excel.XlDirection.xlDown));
                case Direction.ToLeft:
                    return new ExcelRange(Range.get_End(Excel.XlDirection.xlToLeft));
                case Direction.ToRight:
                    return new ExcelRange(Range.get_End(Excel.XlDirection.xlToRight));
                case Direction.Up:
                    return new ExcelRange(Range.get_End(Excel.XlDirection.xlUp));
            }
            return null;
        }

        /// <summary>
        /// Null for a range whose cells have different formats.
        /// </summary>
        public string NumberFormat
        {
            get { return Range.NumberFormat as string; }
            set { Range.NumberFormat = value; }
        }

        /// <summary>
        /// Null when no defined name covers exactly this range (Excel throws then). Setting adds a
        /// workbook-level name for the range.
        /// </summary>
        public string Name
        {
            get
            {
                try
                {
                    return (Range.Name as Excel.Name)?.Name;
                }
                catch (COMException)
                {
                    return null;
                }
            }
            set { Range.Name = value; }
        }

        public IRange Cells
        {
            get { return _cells ?? (_cells = new ExcelRange(Range.Cells)); }
        }

        public IRange Rows
        {
            get { return _rows ?? (_rows = new ExcelRange(Range.Rows)); }
        }

        public IRange Columns
        {
            get { return _columns ?? (_columns = new ExcelRange(Range.Columns)); }
        }

        public IFont Font
        {
            get { return new ExcelFont(Range.Font); }
        }

        public IInterior Interior
        {
            get { return new ExcelInterior(Range.Interior); }
        }

        public IStyle Style
        {
            get { return new ExcelStyle((Excel.Style)Range.Style); }
            set { Range.Style = ((ExcelStyle)value).Style; }
        }

        /// <summary>
        /// Value2, so dates read as serial numbers; a single cell gives a scalar.
        /// </summary>
        public object Value
        {
            get { return Range.Value2; }
            set { Range.Value2 = value; }
        }

        public Worksheet Worksheet
        {
            get { return _worksheet ?? (_worksheet = new ExcelWorksheet(Range.Worksheet)); }
        }

        public int RowsCount
        {
            get { return Range.Rows.Count; }
        }

        public int ColumnsCount
        {
            get { return Range.Columns.Count; }
        }

        /// <summary>
        /// Rows times columns, since Excel's int Count overflows on a whole sheet.
        /// </summary>
        public long CellsCount
        {
            get { return (long)RowsCount * ColumnsCount; }
        }

        public void Select()
        {
            Range.Select();
        }

        /// <summary>
        /// The arguments are swapped as in the standalone: the first one is the column.
        /// </summary>
        public IItem GetItem(int row, int col)
        {
            return new ExcelItem(Range.Cells[col, row]);
        }

        /// <summary>
        /// Fits the columns, but never narrows them.
        /// </summary>
        public void AutoFit()
        {
            var w = Convert.ToDouble(Range.ColumnWidth);
            Range.Columns.AutoFit();
            if (Convert.ToDouble(Range.ColumnWidth) < w)
                Range.ColumnWidth = w;
        }

        public void Merge()
        {
            Range.Merge();
        }

        /// <summary>
        /// Freezing at B3 splits after 1 column and 2 rows, in the sheet's window.
        /// </summary>
        public void Freeze()
        {
            Worksheet.Activate();
            Worksheet.SplitColumn = Range.Column - 1;
            Worksheet.SplitRow = Range.Row - 1;
            Worksheet.FreezePanes = true;
        }

        public void SetHorizontalAlignment(TXLHorzAlign align)
        {
            switch (align)
            {
                case TXLHorzAlign.taLeftJustify:
                    Range.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
                    break;
                case TXLHorzAlign.taRightJustify:
                    Range.HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;
                    break;
                case TXLHorzAlign.taCenter:
                    Range.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                    break;
            }
        }

        public void SetVerticalAlignment(TXLVertAlign align)
        {
            switch (align)
            {
                case TXLVertAlign.xlVAlignTop:
                    Range.VerticalAlignment = Excel.XlVAlign.xlVAlignTop;
                    break;
                case TXLVertAlign.xlVAlignBottom:
                    Range.VerticalAlignment = Excel.XlVAlign.xlVAlignBottom;
                    break;
                case TXLVertAlign.xlVAlignCenter:
                    Range.VerticalAlignment = Excel.XlVAlign.xlVAlignCenter;
                    break;
            }
        }

        /// <summary>
        /// A1 style; external gives "'[Book 1.xlsx]Sheet 1'!A1".
        /// </summary>
        public string GetAddress(bool rowAbs, bool colAbs, bool external)
        {
            return Range.get_Address(rowAbs, colAbs, Excel.XlReferenceStyle.xlA1, external);
        }

        /// <summary>
        /// Only the four outer edges; the core's side values equal Excel's edge indexes.
        /// </summary>
        public IBorder GetBorder(TXLSide side)
        {
            switch (side)
            {
                case TXLSide.xlsLeft:
                case TXLSide.xlsTop:
                case TXLSide.xlsBottom:
                case TXLSide.xlsRight:
                    return new ExcelBorder(Range.Borders[(Excel.XlBordersIndex)side]);
            }
            return null;
        }

        public IRange FirstCell()
        {
            return new ExcelRange(Range.Cells[1, 1]);
        }

        /// <summary>
        /// The cells of the range; the rows or columns of a Rows or Columns range.
        /// </summary>
        public IEnumerator<IRange> GetEnumerator()
        {
            return Range.Cast<Excel.Range>().Select(o => (IRange)new ExcelRange(o)).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void HideColumn(bool value)
        {
            Range.EntireColumn.Hidden = value;
        }

        public void ClearContents()
        {
            Range.ClearContents();
        }
    }

    /// <summary>
    /// One cell; Left and Top are its position in points.
    /// </summary>
    public class ExcelItem : IItem
    {
        private readonly Excel.Range _range;

        public ExcelItem(Excel.Range range)
        {
            _range = range;
        }

        public object Value
        {
            get { return _range.Value2; }
            set { _range.Value2 = value; }
        }

        public dynamic Left
        {
            get { return Convert.ToDouble(_range.Left); }
        }

        public dynamic Top
        {
            get { return Convert.ToDouble(_range.Top); }
        }
    }

    /// <summary>
    /// TColor and Excel colours both put red in the low byte, so colours pass unchanged. Values
    /// with high bits (clNone, clDefault) are no colour and are not written.
    /// </summary>
    public class ExcelFont : IFont
    {
        private readonly Excel.Font _font;

        public ExcelFont(Excel.Font font)
        {
            _font = font;
        }

        internal static bool IsRgb(TColor color)
        {
            return ((int)color & ~0xFFFFFF) == 0;
        }

        public bool Bold
        {
            get { return Equals(_font.Bold, true); }
            set { _font.Bold = value; }
        }

        public bool Italic
        {
            get { return Equals(_font.Italic, true); }
            set { _font.Italic = value; }
        }

        public bool Strikethrough
        {
            get { return Equals(_font.Strikethrough, true); }
            set { _font.Strikethrough = value; }
        }

        public bool Underline
        {
            get { return Convert.ToInt32(_font.Underline) != (int)Excel.XlUnderlineStyle.xlUnderlineStyleNone; }
            set { _font.Underline = value ? Excel.XlUnderlineStyle.xlUnderlineStyleSingle : Excel.XlUnderlineStyle.xlUnderlineStyleNone; }
        }

        /// <summary>
        /// Fractional sizes are truncated, so 10.5 points reads back as 10.
        /// </summary>
        public int Size
        {
            get { return (int)Convert.ToDouble(_font.Size); }
            set { _font.Size = value; }
        }

        public string FontName
        {
            get { return _font.Name as string; }
            set { _font.Name = value; }
        }

        public TColor Color
        {
            get { return (TColor)Convert.ToInt32(_font.Color); }
            set
            {
                if (IsRgb(value))
                    _font.Color = (int)value;
            }
        }
    }

    public class ExcelInterior : IInterior
    {
        private readonly Excel.Interior _interior;

        public ExcelInterior(Excel.Interior interior)
        {
            _interior = interior;
        }

        public TColor Color
        {
            get { return (TColor)Convert.ToInt32(_interior.Color); }
            set
            {
                if (ExcelFont.IsRgb(value))
                    _interior.Color = (int)value;
            }
        }
    }

    /// <summary>
    /// Write-only: lines map one step lighter as in the standalone (single is a hairline, double
    /// thin, thick medium); no line removes the border.
    /// </summary>
    public class ExcelBorder : IBorder
    {
        private readonly Excel.Border _border;

        public ExcelBorder(Excel.Border border)
        {
            _border = border;
        }

        public TXLSideBorder Style
        {
            set
            {
                if (ExcelFont.IsRgb(value.Color))
                    _border.Color = (int)value.Color;
                switch (value.Line)
                {
                    case TXLSideLine.bsSingle:
                        _border.Weight = Excel.XlBorderWeight.xlHairline;
                        break;
                    case TXLSideLine.bsDouble:
                        _border.Weight = Excel.XlBorderWeight.xlThin;
                        break;
                    case TXLSideLine.bsThick:
                        _border.Weight = Excel.XlBorderWeight.xlMedium;
                        break;
                    case TXLSideLine.bsNone:
                        _border.LineStyle = Excel.XlLineStyle.xlLineStyleNone;
                        break;
                }
            }
        }
    }

    public class ExcelStyle : IStyle
    {
        public readonly Excel.Style Style;

        public ExcelStyle(Excel.Style style)
        {
            Style = style;
        }

        public bool BuiltIn
        {
            get { return Style.BuiltIn; }
        }

        public string Name
        {
            get { return Style.Name; }
        }

        public string NumberFormat
        {
            get { return Style.NumberFormat; }
            set { Style.NumberFormat = value; }
        }
    }

    /// <summary>
    /// The integer index is 0-based as in the standalone; Excel's is 1-based.
    /// </summary>
    public class ExcelStyles : IStyles
    {
        private readonly Excel.Styles _styles;

        public ExcelStyles(Excel.Styles styles)
        {
            _styles = styles;
        }

        public int Count
        {
            get { return _styles.Count; }
        }

        public IStyle this[int index]
        {
            get { return new ExcelStyle(_styles[index + 1]); }
        }

        public IStyle this[string index]
        {
            get { return new ExcelStyle(_styles[index]); }
        }

        public IStyle Add(string name)
        {
            return new ExcelStyle(_styles.Add(name));
        }
    }
}
