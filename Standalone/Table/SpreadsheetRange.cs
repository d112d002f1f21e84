/*
 * Adapts SpreadsheetGear workbooks, worksheets, ranges and styles to the EvmeNex.Table interfaces
 * by wrapping each SpreadsheetGear object and forwarding calls to it. Callers use 1-based row and
 * column numbers, and the wrappers subtract or add one wherever SpreadsheetGear's 0-based indexes
 * are involved. A workbook's Worksheets collection caches sheet wrappers by name, and each sheet
 * wrapper caches its workbook, cells, range and names. Ranges cache their own Cells, Rows, Columns
 * and Worksheet wrappers on first use. Font, Interior, Style, UsedRange and enumerated items are
 * wrapped anew on every read, so reference identity between two reads is not guaranteed.
 */
namespace Standalone.Table
{
    using SpreadsheetGear;
    using EvmeNex.Table;
    using System.Collections.Generic;
    using System.Linq;
    using IRange = global::EvmeNex.Table.IRange;
    using IStyle = global::EvmeNex.Table.IStyle;
    using IStyles = global::EvmeNex.Table.IStyles;
    using IWorkbook = global::EvmeNex.Table.IWorkbook;
    using IWorksheets = global::EvmeNex.Table.IWorksheets;
    using IFont = global::EvmeNex.Table.IFont;
    using IInterior = global::EvmeNex.Table.IInterior;
    using IBorder = global::EvmeNex.Table.IBorder;
    using Direction = global::EvmeNex.Table.Direction;
    using IWorksheet = global::SpreadsheetGear.IWorksheet;

    /// <summary>
    /// Thin wrapper over one SpreadsheetGear range; every derived range it hands out is a new
    /// SpreadsheetRange around the corresponding SpreadsheetGear range.
    /// </summary>
    public class SpreadsheetRange : IRange, IEnumerable<IRange>
    {
        /// <summary>
        /// Passes the reference string straight to SpreadsheetGear and wraps the result; nothing is
        /// cached, so each call allocates a new wrapper.
        /// </summary>
        public IRange this[string reference]
        {
            get
            {
                return new SpreadsheetRange(Range[reference]);
            }
        }
        /// <summary>
        /// Converts 1-based arguments to SpreadsheetGear's 0-based indexes, so [1, 1] reads
        /// Range[0, 0] and [3, 2] reads Range[2, 1].
        /// </summary>
        IRange IRange.this[int row, int col]
        {
            get { return new SpreadsheetRange(Range[(row - 1), (col - 1)]); }
        }
        IRange IRange.this[int row, int col, int row2, int col2]
        {
            // Same 1-based to 0-based shift on both corners: [1, 1, 2, 3] becomes Range.Range[0,
            // 0, 1, 2].
            get { return new SpreadsheetRange(Range.Range[(row - 1), (col - 1), (row2 - 1), (col2 - 1)]); }
        }
        /// <summary>
        /// The wrapped SpreadsheetGear range, readable by other code that needs the native object.
        /// </summary>
        public readonly global::SpreadsheetGear.IRange Range;
        /// <summary>
        /// Lazily filled caches for Cells, Rows, Columns and Worksheet; each is built on first
        /// access and reused afterwards.
        /// </summary>
        private IRange _cells;
        private IRange _rows;
        private IRange _columns;
        private Worksheet _worksheet;

        public int Column
        {
            get
            {
                // SpreadsheetGear columns are 0-based, so column C (index 2) is reported as 3.
                return Range.Column + 1;
            }
        }

        public int Row
        {
            get
            {
                return Range.Row + 1;
            }
        }

        /// <summary>
        /// Maps each direction to the matching SpreadsheetGear End property and wraps the resulting
        /// range.
        /// </summary>
        public IRange End(Direction d)
        {
            switch (d)
            {
                case Direction.Down:
                    return new SpreadsheetRange(Range.EndDown);
                case Direction.ToLeft:
                    return new SpreadsheetRange(Range.EndLeft);
                case Direction.ToRight:
                    return new SpreadsheetRange(Range.EndRight);
                case Direction.Up:
                    return new SpreadsheetRange(Range.EndUp);
            }
            // Any Direction value not listed above yields null rather than a range.
            return null;
        }

        public string NumberFormat
        {
            get { return Range.NumberFormat; }
            set { Range.NumberFormat = value; }
        }

        public string Name
        {
            get
            {
                // Range.Name is null when no defined name refers to this range, and that null is
                // passed through.
                if (Range.Name != null)
                    return Range.Name.Name;
                return null;
            }
            set
            {
                // Each assignment adds a workbook-level name pointing at this range's address;
                // earlier names for the range are not removed.
                Range.Worksheet.Workbook.Names.Add(value, Range.Address);
            }
        }

        public IRange Cells
        {
            get
            {
                return _cells ?? (_cells = new SpreadsheetRange(Range.Cells));
            }
        }

        public IRange Rows
        {
            get
            {
                return _rows ?? (_rows = new SpreadsheetRange(Range.Rows));
            }
        }

        public IFont Font
        {
            get
            {
                // A new Font wrapper is created on every read, unlike Cells, Rows and Columns.
                return new Font(Range.Font);
            }
        }

        public IInterior Interior
        {
            get
            {
                return new Interior(Range.Interior);
            }
        }

        public IRange Columns
        {
            get
            {
                return _columns ?? (_columns = new SpreadsheetRange(Range.Columns));
            }
        }

        public IStyle Style
        {
            get { return new SpreadsheetStyle(Range.Style); }
            // The value must be a SpreadsheetStyle: any other IStyle implementation throws
            // InvalidCastException, and null throws NullReferenceException when .Style is read.
            set { Range.Style = ((SpreadsheetStyle)value).Style; }
        }

        public object Value
        {
            get { return Range.Value; }
            set { Range.Value = value; }
        }

        public Worksheet Worksheet
        {
            get
            {
                // Wraps the range's sheet once and reuses that wrapper; two different ranges on
                // the same sheet hold different wrappers, which compare equal through
                // SpreadsheetWorksheet.Equals.
                return _worksheet ?? (_worksheet = new SpreadsheetWorksheet(Range.Worksheet));
            }
        }

        public int RowsCount
        {
            get { return Range.RowCount; }
        }

        public int ColumnsCount
        {
            get { return Range.ColumnCount; }
        }

        /// <summary>
        /// Returned as long, unlike the row and column counts.
        /// </summary>
        public long CellsCount
        {
            get { return Range.CellCount; }
        }

        /// <summary>
        /// The result parser passes the column first and the row second, so the two are swapped
        /// here: GetItem(9, 2) is the cell I2.
        /// </summary>
        public IItem GetItem(int row, int col)
        {
            return new Item(Range.Cells[col - 1, row - 1]);
        }

        /// <summary>
        /// Remembers the current width so that auto-fitting can only widen the columns: if the
        /// width was 12 and AutoFit yields 8, it is put back to 12, while a fitted width of 20 is
        /// kept.
        /// </summary>
        public void AutoFit()
        {
            var w = Range.ColumnWidth;
            Range.AutoFit();
            if (Range.ColumnWidth < w)
                Range.ColumnWidth = w;
            Range.ColumnWidth = Range.ColumnWidth*1d;
        }

        public void Merge()
        {
            // Merges the range's whole merge area, which extends the range to include any merged
            // cells it overlaps.
            Range.EntireMergeArea.Merge();
        }

        public void Freeze()
        {
            // Selects the sheet first so the window settings below apply to it.
            Worksheet.Activate();
            // Uses the 0-based Range.Column and Range.Row, which equal the number of columns and
            // rows to the left of and above the range: freezing at B3 sets a split of 1 column and
            // 2 rows.
            Worksheet.SplitColumn = Range.Column;
            Worksheet.SplitRow = Range.Row;
            Worksheet.FreezePanes = true;
        }

        public void Select()
        {
            Range.Select();
        }

        /// <summary>
        /// Only the three listed values change the alignment; any other value leaves the range's
        /// current horizontal alignment as it is.
        /// </summary>
        public void SetHorizontalAlignment(Core_Global_SheetTypes.TXLHorzAlign align)
        {
            switch (align)
            {
                case Core_Global_SheetTypes.TXLHorzAlign.taLeftJustify:
                    Range.HorizontalAlignment = HAlign.Left;
                    break;
                case Core_Global_SheetTypes.TXLHorzAlign.taRightJustify:
                    Range.HorizontalAlignment = HAlign.Right;
                    break;
                case Core_Global_SheetTypes.TXLHorzAlign.taCenter:
                    Range.HorizontalAlignment = HAlign.Center;
                    break;
            }
        }

        /// <summary>
        /// As with horizontal alignment, values other than top, bottom and center leave the range
        /// unchanged.
        /// </summary>
        public void SetVerticalAlignment(Core_Global_SheetTypes.TXLVertAlign align)
        {
            switch (align)
            {
                case Core_Global_SheetTypes.TXLVertAlign.xlVAlignTop:
                    Range.VerticalAlignment = VAlign.Top;
                    break;
                case Core_Global_SheetTypes.TXLVertAlign.xlVAlignBottom:
                    Range.VerticalAlignment = VAlign.Bottom;
                    break;
                case Core_Global_SheetTypes.TXLVertAlign.xlVAlignCenter:
                    Range.VerticalAlignment = VAlign.Center;
                    break;
            }
        }

        public SpreadsheetRange(global::SpreadsheetGear.IRange range)
        {
            Range = range;
        }

        public string GetAddress(bool rowAbs, bool colAbs, bool external)
        {
            // Always produces an A1-style address, with the null argument as SpreadsheetGear's
            // relative-to range.
            return Range.GetAddress(rowAbs, colAbs, ReferenceStyle.A1, external, null);
        }

        /// <summary>
        /// Maps the four outer edges to SpreadsheetGear's border indexes; any other side leaves
        /// border null and the method returns null.
        /// </summary>
        public IBorder GetBorder(Core_Global_SheetTypes.TXLSide side)
        {
            global::SpreadsheetGear.IBorder border=null;
            switch (side)
            {
                case Core_Global_SheetTypes.TXLSide.xlEdgeBottom:
                    border = Range.Borders[BordersIndex.EdgeBottom];
                    break;
                case Core_Global_SheetTypes.TXLSide.xlEdgeLeft:
                    border = Range.Borders[BordersIndex.EdgeLeft];
                    break;
                case Core_Global_SheetTypes.TXLSide.xlEdgeRight:
                    border = Range.Borders[BordersIndex.EdgeRight];
                    break;
                case Core_Global_SheetTypes.TXLSide.xlEdgeTop:
                    border = Range.Borders[BordersIndex.EdgeTop];
                    break;
            }
            return border!=null?new Border(border):null;
        }

        public IRange FirstCell()
        {
            // Cells[0, 0] is the top-left cell of the range, in 0-based SpreadsheetGear indexing.
            return new SpreadsheetRange(Range.Cells[0, 0]);
        }

        public IEnumerator<IRange> GetEnumerator()
        {
            // Walks the SpreadsheetGear range's items lazily, stops at the first null item, and
            // wraps each one in a new SpreadsheetRange.
            return Range.Cast<global::SpreadsheetGear.IRange>().TakeWhile(o => o != null).Select(o => new SpreadsheetRange(o)).Cast<IRange>().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void HideColumn(bool value)
        {
            // Hides or unhides every whole sheet column that the range touches, not just its
            // cells.
            Range.EntireColumn.Hidden = value;
        }

        public void ClearContents()
        {
            // Clears the range by assigning a null value.
            Range.Value = null;
        }
    }

    /// <summary>
    /// Wraps a SpreadsheetGear style; its Style field is what SpreadsheetRange.Style unwraps when a
    /// style is assigned.
    /// </summary>
    public class SpreadsheetStyle : IStyle
    {
        public readonly global::SpreadsheetGear.IStyle Style;

        public SpreadsheetStyle(global::SpreadsheetGear.IStyle style)
        {
            Style = style;
        }

        public bool BuiltIn
        {
            get
            {
                return Style.BuiltIn;
            }
        }

        public HAlign HorizontalAlignment
        {
            get { return Style.HorizontalAlignment; }
            set { Style.HorizontalAlignment = value; }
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
    /// Every indexer or Add call returns a new SpreadsheetStyle around the SpreadsheetGear style it
    /// reaches.
    /// </summary>
    public class SpreadsheetStyles : IStyles
    {
        public readonly global::SpreadsheetGear.IStyles Styles;

        public SpreadsheetStyles(global::SpreadsheetGear.IStyles styles)
        {
            Styles = styles;
        }

        public int Count
        {
            get { return Styles.Count; }
        }

        public IStyle this[int index]
        {
            get { return new SpreadsheetStyle(Styles[index]); }
        }

        public IStyle this[string index]
        {
            get { return new SpreadsheetStyle(Styles[index]); }
        }

        public IStyle Add(string name)
        {
            return new SpreadsheetStyle(Styles.Add(name));
        }
    }

    /// <summary>
    /// Adapts one SpreadsheetGear worksheet; equality and hash code follow the wrapped sheet, so
    /// separate wrappers of the same sheet compare equal.
    /// </summary>
    public class SpreadsheetWorksheet : Worksheet
    {
        /// <summary>
        /// Used only by Unprotect, so it must be set before that call.
        /// </summary>
        public string Password { get; set; }
        private readonly IWorksheet _sheet;
        private IWorkbook _parent;
        private IRange _cells;
        private IRange _range;
        private INamesCollection _names;

        public override string Name
        {
            get
            {
                return _sheet.Name;
            }
            set
            {
                _sheet.Name = value;
            }
        }

        public override IWorkbook Workbook
        {
            get { return _parent ?? (_parent = new Workbook(_sheet.Workbook)); }
        }

        public override IRange UsedRange
        {
            // Not cached, so each read reflects the sheet's current used area.
            get { return new SpreadsheetRange(_sheet.UsedRange); }
        }

        public override IRange Cells
        {
            get
            {
                // Cells and Range both wrap _sheet.Cells but are cached in separate fields, so
                // they return two distinct wrapper objects.
                return _cells ?? (_cells = new SpreadsheetRange(_sheet.Cells));
            }
        }

        public override IRange Range
        {
            get
            {
                return _range ?? (_range = new SpreadsheetRange(_sheet.Cells));
            }
        }

        public override INamesCollection Names
        {
            get
            {
                return _names ?? (_names = new NamesCollection(_sheet.Names));
            }
        }

        public override void Activate()
        {
            // Activation is done by selecting the sheet in SpreadsheetGear.
            _sheet.Select();
        }

        public override bool Visible
        {
            // Any visibility other than Visible reads as false, and setting false always chooses
            // Hidden.
            get { return _sheet.Visible == SheetVisibility.Visible; }
            set { _sheet.Visible = value ? SheetVisibility.Visible : SheetVisibility.Hidden; }
        }

        public override bool FreezePanes
        {
            get { return _sheet.WindowInfo.FreezePanes; }
            set { _sheet.WindowInfo.FreezePanes = value; }
        }

        public override int SplitColumn
        {
            get { return _sheet.WindowInfo.SplitColumns; }
            set { _sheet.WindowInfo.SplitColumns = value; }
        }

        public override int SplitRow
        {
            get { return _sheet.WindowInfo.SplitRows; }
            set { _sheet.WindowInfo.SplitRows = value; }
        }

        public override IRange GetRange(string reference)
        {
            return new SpreadsheetRange(_sheet.Range[reference]);
        }

        public override void Unprotect()
        {
            _sheet.Unprotect(Password);
        }

        public override IChart GetChart(int index)
        {
            // Chart indexes are 1-based: GetChart(1) wraps Shapes[0].
            return new Chart(_sheet.Shapes[index - 1]);
        }

        public override IChart CreateChart(double left, double top, double width, double height)
        {
            return new Chart(_sheet.Shapes.AddChart(left, top, width, height));
        }

        public override void Delete()
        {
            _sheet.Delete();
        }

        public SpreadsheetWorksheet(IWorksheet sheet)
        {
            _sheet = sheet;
        }

        public bool Equals(IWorksheet sheet)
        {
            return _sheet.Equals(sheet);
        }

        protected bool Equals(SpreadsheetWorksheet other)
        {
            return Equals(_sheet, other._sheet);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            var wp = obj as SpreadsheetWorksheet;
            return wp != null && Equals(wp);
        }

        public override int GetHashCode()
        {
            // Matches Equals by hashing the wrapped sheet, so equal wrappers give equal hash
            // codes.
            return _sheet != null ? _sheet.GetHashCode() : 0;
        }
    }

    /// <summary>
    /// Wraps a SpreadsheetGear workbook and caches its Worksheets and Names wrappers; Styles is
    /// wrapped anew on each read.
    /// </summary>
    public class Workbook : IWorkbook
    {
        private IWorksheets _worksheets;
        private readonly global::SpreadsheetGear.IWorkbook _wb;
        private INamesCollection _names;

        public string Name
        {
            get
            {
                return _wb.Name;
            }
        }

        public string FullName
        {
            get
            {
                return _wb.FullName;
            }
        }

        public IStyles Styles
        {
            get { return new SpreadsheetStyles(_wb.Styles); }
        }

        public IWorksheets Worksheets
        {
            get
            {

                return _worksheets ?? (_worksheets = new Worksheets(_wb.Worksheets));
            }
        }

        public INamesCollection Names
        {
            get
            {
                return _names ?? (_names = new NamesCollection(_wb.Names));
            }
        }
        public Workbook(global::SpreadsheetGear.IWorkbook wb)
        {
            _wb = wb;
        }

        public void Activate()
        {

        }
    }

    /// <summary>
    /// Wraps a sheet collection and caches sheet wrappers looked up by name.
    /// </summary>
    public class Worksheets : IWorksheets, IEnumerable<Worksheet>
    {
        private readonly global::SpreadsheetGear.IWorksheets _worksheets;
        private readonly Dictionary<string, Worksheet> _worksheetsDict;

        public Worksheet this[string name]
        {
            get
            {
                Worksheet w;
                // The cache is keyed by the exact name string, using the dictionary's default
                // comparer, so a name already looked up returns the same wrapper object.
                if (_worksheetsDict.TryGetValue(name, out w))
                    return w;
                w = new SpreadsheetWorksheet(_worksheets[name]);
                _worksheetsDict.Add(name, w);
                return w;
            }
        }

        public int Count => _worksheets.Count;

        public Worksheet Add()
        {
            // Sheets added here are not put into the name cache; a later lookup by name creates
            // its own wrapper.
            return new SpreadsheetWorksheet(_worksheets.Add());
        }

        public Worksheets(global::SpreadsheetGear.IWorksheets worksheets)
        {
            _worksheets = worksheets;
            _worksheetsDict = new Dictionary<string, Worksheet>();
        }

        public IEnumerator<Worksheet> GetEnumerator()
        {
            // Enumeration creates new wrappers each time, stopping at the first null sheet, and
            // does not use or fill the name cache.
            return _worksheets.Cast<IWorksheet>().TakeWhile(o => o != null).Select(o => new SpreadsheetWorksheet(o)).Cast<Worksheet>().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
