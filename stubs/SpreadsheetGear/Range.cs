// Stands in for the SpreadsheetGear component: ranges of cells with their values and formats.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WS = SpreadsheetGear.Model.Worksheet;

namespace SpreadsheetGear.Model
{
    internal enum Kind { Cells, Rows, Columns }

    internal class CellRange : IRange
    {
        internal readonly Worksheet Sheet;
        internal readonly Area A;
        private readonly Kind _kind;

        public CellRange(Worksheet sheet, Area a, Kind kind = Kind.Cells)
        {
            Sheet = sheet;
            A = a;
            _kind = kind;
        }

        private CellRange At(int r1, int c1, int r2, int c2) { return new CellRange(Sheet, new Area(A.R1 + r1, A.C1 + c1, A.R1 + r2, A.C1 + c2)); }
        private object Get(P p) { return Sheet.Get(A.R1, A.C1, p); }
        private void Set(P p, object v) { Sheet.Set(A, p, v); }

        // Relative to this range's top-left; sheet-qualified references and defined names resolve in the workbook.
        public IRange this[string address]
        {
            get
            {
                Area a;
                if (Area.TryParse(address, out a))
                    return a.AllRows || a.AllCols ? new CellRange(Sheet, a) : At(a.R1, a.C1, a.R2, a.C2);
                return Sheet.Book.Resolve(address, Sheet);
            }
        }

        public IRange this[int row, int column] { get { return At(row, column, row, column); } }
        public IRange this[int row1, int column1, int row2, int column2] { get { return At(row1, column1, row2, column2); } }
        public IRange Range { get { return new CellRange(Sheet, A); } }
        public IWorksheet Worksheet { get { return Sheet; } }
        public int Row { get { return A.R1; } }
        public int Column { get { return A.C1; } }
        public int RowCount { get { return A.R2 - A.R1 + 1; } }
        public int ColumnCount { get { return A.C2 - A.C1 + 1; } }
        public long CellCount { get { return (long)RowCount * ColumnCount; } }
        public IRange Cells { get { return new CellRange(Sheet, A); } }
        public IRange Rows { get { return new CellRange(Sheet, A, Kind.Rows); } }
        public IRange Columns { get { return new CellRange(Sheet, A, Kind.Columns); } }
        public IRange EntireColumn { get { return new CellRange(Sheet, new Area(0, A.C1, Area.MaxRows - 1, A.C2)); } }
        public IRange EndDown { get { return End(1, 0); } }
        public IRange EndUp { get { return End(-1, 0); } }
        public IRange EndLeft { get { return End(0, -1); } }
        public IRange EndRight { get { return End(0, 1); } }

        // Ctrl+Arrow from the top-left cell: to the edge of the current block, or to the next filled cell or the sheet's edge.
        private IRange End(int dr, int dc)
        {
            int r = A.R1, c = A.C1;
            Func<int, int, bool> inside = (rr, cc) => rr >= 0 && rr < Area.MaxRows && cc >= 0 && cc < Area.MaxCols;
            Func<int, int, bool> has = (rr, cc) => Sheet.ValueAt(rr, cc) != null;
            if (inside(r + dr, c + dc))
            {
                if (has(r, c) && has(r + dr, c + dc))
                    while (inside(r + dr, c + dc) && has(r + dr, c + dc)) { r += dr; c += dc; }
                else
                {
                    r += dr; c += dc;
                    while (inside(r + dr, c + dc) && !has(r, c)) { r += dr; c += dc; }
                }
            }
            return new CellRange(Sheet, new Area(r, c, r, c));
        }

        public object Value
        {
            get
            {
                if (A.Single)
                    return Sheet.ValueAt(A.R1, A.C1);
                var arr = new object[RowCount, ColumnCount];
                if (CellCount > Sheet.CellMap.Count)
                {
                    foreach (var e in Sheet.CellMap)
                        if (A.Contains(WS.Row(e.Key), WS.Col(e.Key)))
                            arr[WS.Row(e.Key) - A.R1, WS.Col(e.Key) - A.C1] = e.Value.Value;
                }
                else
                    for (int r = 0; r < RowCount; r++)
                        for (int c = 0; c < ColumnCount; c++)
                            arr[r, c] = Sheet.ValueAt(A.R1 + r, A.C1 + c);
                return arr;
            }
            set
            {
                var arr = value as object[,];
                if (arr != null)
                {
                    int lr = arr.GetLowerBound(0), lc = arr.GetLowerBound(1);
                    for (int r = 0; r < Math.Min(RowCount, arr.GetLength(0)); r++)
                        for (int c = 0; c < Math.Min(ColumnCount, arr.GetLength(1)); c++)
                            Sheet.SetValue(A.R1 + r, A.C1 + c, arr[lr + r, lc + c]);
                }
                else if (value == null && CellCount > Sheet.CellMap.Count)
                {
                    foreach (var k in Sheet.CellMap.Keys.ToList())
                        if (A.Contains(WS.Row(k), WS.Col(k)))
                            Sheet.SetValue(WS.Row(k), WS.Col(k), null);
                }
                else
                    for (int r = A.R1; r <= A.R2; r++)
                        for (int c = A.C1; c <= A.C2; c++)
                            Sheet.SetValue(r, c, value);
                Sheet.Book.Touch(true);
            }
        }

        public string Formula
        {
            get
            {
                var v = Sheet.ValueAt(A.R1, A.C1);
                return v is double ? ((double)v).ToString("R", CultureInfo.InvariantCulture) : v is bool ? ((bool)v ? "TRUE" : "FALSE") : (string)v ?? "";
            }
            // Text that starts with = is stored as a plain string in this stub, whereas
            // SpreadsheetGear enters it as a formula and calculates it.
            set
            {
                double d;
                var s = value ?? "";
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out d) || double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    Value = d;
                else
                    Value = s;
            }
        }

        public string Text { get { return NumberFormatter.Format(Sheet.ValueAt(A.R1, A.C1), NumberFormat); } }
        public string NumberFormat { get { return (string)Get(P.NumberFormat); } set { Set(P.NumberFormat, value); } }
        public IFont Font { get { return new Font(this); } }
        public IInterior Interior { get { return new Interior(this); } }
        public IBorders Borders { get { return new Borders(this); } }
        public HAlign HorizontalAlignment { get { return (HAlign)Get(P.HAlign); } set { Set(P.HAlign, value); } }
        public VAlign VerticalAlignment { get { return (VAlign)Get(P.VAlign); } set { Set(P.VAlign, value); } }

        public IStyle Style
        {
            get { return (IStyle)Get(P.Style) ?? Sheet.Book.Styles["Normal"]; }
            set
            {
                Set(P.Style, value);
                Set(P.NumberFormat, value.NumberFormat);
                Set(P.HAlign, value.HorizontalAlignment);
            }
        }

        // The defined name (sheet or workbook) that refers to exactly this range, or null.
        public IName Name
        {
            get
            {
                foreach (var n in Sheet.NameList.Cast<IName>().Concat(Sheet.Book.Names.Cast<IName>()))
                {
                    var r = n.RefersToRange as CellRange;
                    if (r != null && r.Sheet == Sheet && r.A.Equals(A))
                        return n;
                }
                return null;
            }
        }

        // Qualified with the sheet, so that a workbook-level name made from it points at this sheet.
        public string Address { get { return Sheet.QuotedName + "!" + A.ToA1(true, true); } }

        public double ColumnWidth
        {
            get { return Sheet.ColumnWidth(A.C1); }
            set
            {
                for (int c = A.C1; c <= A.C2; c++)
                    Sheet.ColWidths[c] = value;
                Sheet.Book.Touch(true);
            }
        }

        /// <summary>
        /// Every row reads as the default height in this stub, whereas SpreadsheetGear returns the
        /// row's own height.
        /// </summary>
        public double RowHeight { get { return WS.DefaultRowHeight; } }

        /// <summary>
        /// This stub always hides or shows columns, even for a range of entire rows, which
        /// SpreadsheetGear hides as rows.
        /// </summary>
        public bool Hidden
        {
            get { return Sheet.HiddenCols.Contains(A.C1); }
            set
            {
                for (int c = A.C1; c <= A.C2; c++)
                    if (value) Sheet.HiddenCols.Add(c); else Sheet.HiddenCols.Remove(c);
                Sheet.Book.Touch(true);
            }
        }

        public bool MergeCells { get { return Sheet.MergeAt(A.R1, A.C1) != null; } }
        public IRange MergeArea { get { return new CellRange(Sheet, Sheet.MergeAt(A.R1, A.C1) ?? new Area(A.R1, A.C1, A.R1, A.C1)); } }

        public IRange EntireMergeArea
        {
            get
            {
                var a = A;
                for (bool grown = true; grown; )
                {
                    grown = false;
                    foreach (var m in Sheet.Merges)
                        if (a.Intersects(m) && !a.Union(m).Equals(a))
                        {
                            a = a.Union(m);
                            grown = true;
                        }
                }
                return new CellRange(Sheet, a);
            }
        }

        public void Merge()
        {
            Sheet.Merges.RemoveAll(m => m.Intersects(A));
            if (!A.Single)
                Sheet.Merges.Add(A);
            Sheet.Book.Touch(true);
        }

        // Widest display text per column, measured in the cell's own font, cells merged across columns left out; empty
        // columns keep their width.
        public void AutoFit()
        {
            var widths = new Dictionary<int, double>();
            var fonts = new Dictionary<string, System.Drawing.Font>();
            using (var bitmap = new System.Drawing.Bitmap(1, 1))
            using (var g = System.Drawing.Graphics.FromImage(bitmap))
                foreach (var e in Sheet.CellMap)
                {
                    int r = WS.Row(e.Key), c = WS.Col(e.Key);
                    var m = Sheet.MergeAt(r, c);
                    if (e.Value.Value == null || !A.Contains(r, c) || (m != null && m.Value.C1 != m.Value.C2))
                        continue;
                    var cell = (CellRange)this[r - A.R1, c - A.C1];
                    object name = Sheet.Get(r, c, P.FontName), size = Sheet.Get(r, c, P.FontSize), bold = Sheet.Get(r, c, P.Bold);
                    string key = name + "|" + size + "|" + bold;
                    System.Drawing.Font font;
                    if (!fonts.TryGetValue(key, out font))
                        fonts[key] = font = new System.Drawing.Font((string)name, Convert.ToSingle(size), (bool)bold ? System.Drawing.FontStyle.Bold : 0);
                    // Pixels at 96 dpi: a column of w characters is w * 7 + 5 pixels wide, the text is drawn 3 pixels in.
                    var w = (g.MeasureString(cell.Text, font).Width + 2) / 7;
                    double old;
                    widths[c] = widths.TryGetValue(c, out old) ? Math.Max(old, w) : w;
                }
            foreach (var f in fonts.Values)
                f.Dispose();
            foreach (var w in widths)
                Sheet.ColWidths[w.Key] = Math.Min(255, Math.Ceiling(w.Value * 100) / 100);
            Sheet.Book.Touch(true);
        }

        public void Select()
        {
            Sheet.Select();
            Sheet.Window.Selection = this;
        }

        public IRange Intersect(IRange other)
        {
            var o = (CellRange)other;
            return o.Sheet == Sheet && A.Intersects(o.A) ? new CellRange(Sheet, A.Intersect(o.A)) : null;
        }

        // external: [Book]Sheet!A1, quoted as '[Book]Sheet name'!A1 when a name needs it.
        public string GetAddress(bool rowAbsolute, bool columnAbsolute, ReferenceStyle referenceStyle, bool external, IRange relativeTo)
        {
            // referenceStyle and relativeTo are ignored here, so an R1C1 request still gets A1
            // text, unlike SpreadsheetGear, which honours them.
            var s = A.ToA1(rowAbsolute, columnAbsolute);
            if (!external)
                return s;
            var prefix = "[" + Sheet.Book.Name + "]" + Sheet.Name;
            var quote = WS.NeedsQuote(Sheet.Book.Name) || WS.NeedsQuote(Sheet.Name);
            return (quote ? "'" + prefix.Replace("'", "''") + "'" : prefix) + "!" + s;
        }

        // Cells row by row; for Rows or Columns one range per row or column.
        public IEnumerator GetEnumerator()
        {
            if (_kind == Kind.Columns)
                for (int c = A.C1; c <= A.C2; c++)
                    yield return new CellRange(Sheet, new Area(A.R1, c, A.R2, c));
            else if (_kind == Kind.Rows)
                for (int r = A.R1; r <= A.R2; r++)
                    yield return new CellRange(Sheet, new Area(r, A.C1, r, A.C2));
            else
                for (int r = A.R1; r <= A.R2; r++)
                    for (int c = A.C1; c <= A.C2; c++)
                        yield return new CellRange(Sheet, new Area(r, c, r, c));
        }

        internal object GetAt(P p) { return Get(p); }
        internal void SetAt(P p, object v) { Set(p, v); }
    }

    internal class Font : IFont
    {
        private readonly CellRange _r;
        public Font(CellRange r) { _r = r; }
        public bool Bold { get { return (bool)_r.GetAt(P.Bold); } set { _r.SetAt(P.Bold, value); } }
        public bool Italic { get { return (bool)_r.GetAt(P.Italic); } set { _r.SetAt(P.Italic, value); } }
        public bool Strikethrough { get { return (bool)_r.GetAt(P.Strike); } set { _r.SetAt(P.Strike, value); } }
        public bool UnderlineDefined { get { return Underline != UnderlineStyle.None; } }
        public UnderlineStyle Underline { get { return (UnderlineStyle)_r.GetAt(P.Underline); } set { _r.SetAt(P.Underline, value); } }
        public double Size { get { return (double)_r.GetAt(P.FontSize); } set { _r.SetAt(P.FontSize, value); } }
        public string Name { get { return (string)_r.GetAt(P.FontName); } set { _r.SetAt(P.FontName, value); } }
        public Color Color { get { return (Color)_r.GetAt(P.FontColor); } set { _r.SetAt(P.FontColor, value); } }
    }

    internal class Interior : IInterior
    {
        private readonly CellRange _r;
        public Interior(CellRange r) { _r = r; }
        // No fill reads as white.
        public Color Color { get { return (Color?)_r.GetAt(P.Fill) ?? Color.FromArgb(255, 255, 255); } set { _r.SetAt(P.Fill, value); } }
    }

    internal class Borders : IBorders
    {
        private readonly CellRange _r;
        public Borders(CellRange r) { _r = r; }
        public IBorder this[BordersIndex index] { get { return new Border(_r, index); } }
    }

    // The edge of a range: its left column, top row, bottom row or right column.
    internal class Border : IBorder
    {
        private readonly CellRange _edge;
        private readonly int _i;

        public Border(CellRange r, BordersIndex index)
        {
            var a = r.A;
            _i = (int)index;
            _edge = new CellRange(r.Sheet, index == BordersIndex.EdgeLeft ? new Area(a.R1, a.C1, a.R2, a.C1) : index == BordersIndex.EdgeTop ? new Area(a.R1, a.C1, a.R1, a.C2)
                : index == BordersIndex.EdgeBottom ? new Area(a.R2, a.C1, a.R2, a.C2) : new Area(a.R1, a.C2, a.R2, a.C2));
        }

        public Color Color { get { return (Color)_edge.GetAt(P.BorderColor + _i); } set { _edge.SetAt(P.BorderColor + _i, value); } }
        public BorderWeight Weight { get { return (BorderWeight)_edge.GetAt(P.Border + _i); } set { _edge.SetAt(P.Border + _i, value); } }
    }
}
