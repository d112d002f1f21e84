// Stands in for the SpreadsheetGear component: worksheet storage (cells, layered formats, merges, widths) and window settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SpreadsheetGear.Model
{
    // Cell attributes; a value missing at cell level comes from the row, then the column, then the sheet, then Defaults.
    internal enum P { NumberFormat, FontName, FontSize, Bold, Italic, Strike, Underline, FontColor, Fill, HAlign, VAlign, Border, BorderColor = Border + 4, Style = BorderColor + 4 }

    internal class Cell
    {
        public object Value;
        public Dictionary<P, object> Fmt;
    }

    internal struct Area
    {
        public const int MaxRows = 1048576, MaxCols = 16384;
        public readonly int R1, C1, R2, C2;

        public Area(int r1, int c1, int r2, int c2)
        {
            if (r1 < 0 || c1 < 0 || r2 >= MaxRows || c2 >= MaxCols)
                throw new ArgumentOutOfRangeException();
            R1 = Math.Min(r1, r2); R2 = Math.Max(r1, r2); C1 = Math.Min(c1, c2); C2 = Math.Max(c1, c2);
        }

        public static readonly Area All = new Area(0, 0, MaxRows - 1, MaxCols - 1);
        public bool AllRows { get { return R1 == 0 && R2 == MaxRows - 1; } }
        public bool AllCols { get { return C1 == 0 && C2 == MaxCols - 1; } }
        public bool Contains(int r, int c) { return r >= R1 && r <= R2 && c >= C1 && c <= C2; }
        public bool Intersects(Area b) { return b.R1 <= R2 && b.R2 >= R1 && b.C1 <= C2 && b.C2 >= C1; }
        public Area Intersect(Area b) { return new Area(Math.Max(R1, b.R1), Math.Max(C1, b.C1), Math.Min(R2, b.R2), Math.Min(C2, b.C2)); }
        public Area Union(Area b) { return new Area(Math.Min(R1, b.R1), Math.Min(C1, b.C1), Math.Max(R2, b.R2), Math.Max(C2, b.C2)); }
        public bool Single { get { return R1 == R2 && C1 == C2; } }

        public static string ColumnName(int c)
        {
            var s = "";
            for (c++; c > 0; c = (c - 1) / 26)
                s = (char)('A' + (c - 1) % 26) + s;
            return s;
        }

        public string ToA1(bool rowAbs, bool colAbs)
        {
            string rp = rowAbs ? "$" : "", cp = colAbs ? "$" : "";
            if (AllRows && !AllCols)
                return cp + ColumnName(C1) + ":" + cp + ColumnName(C2);
            if (AllCols && !AllRows)
                return rp + (R1 + 1) + ":" + rp + (R2 + 1);
            var s = cp + ColumnName(C1) + rp + (R1 + 1);
            return Single ? s : s + ":" + cp + ColumnName(C2) + rp + (R2 + 1);
        }

        // A1, $A$1:$B$5, C:C, 3:5; row -1 or column -1 in a part means the whole column or row.
        public static bool TryParse(string s, out Area a)
        {
            a = default(Area);
            var parts = s.Trim().Split(':');
            if (parts.Length > 2)
                return false;
            var rc = new int[4];
            for (int i = 0; i < parts.Length; i++)
                if (!ParsePart(parts[i], out rc[2 * i], out rc[2 * i + 1]))
                    return false;
            if (parts.Length == 1)
            {
                if (rc[0] < 0 || rc[1] < 0)
                    return false;
                rc[2] = rc[0]; rc[3] = rc[1];
            }
            if ((rc[0] < 0) != (rc[2] < 0) || (rc[1] < 0) != (rc[3] < 0))
                return false;
            if (rc[0] < 0) { rc[0] = 0; rc[2] = MaxRows - 1; }
            if (rc[1] < 0) { rc[1] = 0; rc[3] = MaxCols - 1; }
            if (rc[2] >= MaxRows || rc[3] >= MaxCols)
                return false;
            a = new Area(rc[0], rc[1], rc[2], rc[3]);
            return true;
        }

        private static bool ParsePart(string p, out int row, out int col)
        {
            row = col = -1;
            int i = 0, c = 0, r = 0;
            if (i < p.Length && p[i] == '$') i++;
            int start = i;
            for (; i < p.Length && char.IsLetter(p[i]) && p[i] < 128; i++)
                c = c * 26 + (char.ToUpperInvariant(p[i]) - 'A' + 1);
            if (i - start > 3)
                return false;
            bool hasCol = i > start;
            if (i < p.Length && p[i] == '$') i++;
            start = i;
            for (; i < p.Length && char.IsDigit(p[i]) && i - start < 8; i++)
                r = r * 10 + (p[i] - '0');
            bool hasRow = i > start && r > 0;
            if (i != p.Length || (!hasCol && !hasRow) || (i > start && r == 0))
                return false;
            if (hasCol) col = c - 1;
            if (hasRow) row = r - 1;
            return true;
        }
    }

    internal class Worksheet : IWorksheet
    {
        public const double DefaultWidth = 8.43, DefaultRowHeight = 15;
        private static readonly object[] Defaults = BuildDefaults();
        internal readonly Workbook Book;
        internal readonly Dictionary<long, Cell> CellMap = new Dictionary<long, Cell>();
        internal readonly Dictionary<P, object> SheetFmt = new Dictionary<P, object>();
        internal readonly Dictionary<int, Dictionary<P, object>> ColFmt = new Dictionary<int, Dictionary<P, object>>();
        internal readonly Dictionary<int, Dictionary<P, object>> RowFmt = new Dictionary<int, Dictionary<P, object>>();
        internal readonly Dictionary<int, double> ColWidths = new Dictionary<int, double>();
        internal readonly HashSet<int> HiddenCols = new HashSet<int>();
        internal readonly List<Area> Merges = new List<Area>();
        internal readonly Names NameList;
        internal readonly ShapeList ShapeList;
        internal readonly WindowInfo Window;
        private string _name;
        private SheetVisibility _visible;

        public Worksheet(Workbook book, string name)
        {
            Book = book;
            _name = name;
            NameList = new Names(book, this);
            ShapeList = new ShapeList(this);
            Window = new WindowInfo(this);
        }

        private static object[] BuildDefaults()
        {
            var d = new object[(int)P.Style + 1];
            d[(int)P.NumberFormat] = "General"; d[(int)P.FontName] = "Calibri"; d[(int)P.FontSize] = 11d;
            d[(int)P.Bold] = d[(int)P.Italic] = d[(int)P.Strike] = false; d[(int)P.Underline] = UnderlineStyle.None;
            d[(int)P.FontColor] = Color.FromArgb(0, 0, 0); d[(int)P.HAlign] = HAlign.General; d[(int)P.VAlign] = VAlign.Bottom;
            for (int i = 0; i < 4; i++) { d[(int)P.Border + i] = BorderWeight.None; d[(int)P.BorderColor + i] = Color.FromArgb(0, 0, 0); }
            return d;
        }

        public string Name
        {
            get { return _name; }
            set
            {
                var other = Book.FindSheet(value);
                if (other != null && other != this)
                    throw new ArgumentException("A sheet with this name already exists: " + value);
                _name = value;
                Book.Touch(true);
            }
        }

        public IWorkbook Workbook { get { return Book; } }
        public IRange Cells { get { return new CellRange(this, Area.All); } }
        public IRange Range { get { return new CellRange(this, Area.All); } }
        public INames Names { get { return NameList; } }
        public IWorksheetWindowInfo WindowInfo { get { return Window; } }
        public Shapes.IShapes Shapes { get { return ShapeList; } }
        public SheetVisibility Visible { get { return _visible; } set { _visible = value; Book.Touch(true); } }
        public void Select() { Book.ActiveWorksheet = this; Book.Touch(false); }
        /// <summary>
        /// Empty body: this stub keeps no protection state. SpreadsheetGear's Unprotect removes the
        /// sheet's protection.
        /// </summary>
        public void Unprotect(string password) { }
        public void Delete() { Book.RemoveSheet(this); }

        public IRange UsedRange
        {
            get
            {
                if (CellMap.Count == 0)
                    return new CellRange(this, new Area(0, 0, 0, 0));
                int r1 = int.MaxValue, c1 = int.MaxValue, r2 = 0, c2 = 0;
                foreach (var k in CellMap.Keys)
                {
                    int r = Row(k), c = Col(k);
                    r1 = Math.Min(r1, r); r2 = Math.Max(r2, r); c1 = Math.Min(c1, c); c2 = Math.Max(c2, c);
                }
                return new CellRange(this, new Area(r1, c1, r2, c2));
            }
        }

        internal static long Key(int r, int c) { return ((long)r << 14) | (long)c; }
        internal static int Row(long k) { return (int)(k >> 14); }
        internal static int Col(long k) { return (int)(k & 16383); }

        internal object ValueAt(int r, int c)
        {
            Cell cell;
            return CellMap.TryGetValue(Key(r, c), out cell) ? cell.Value : null;
        }

        internal void SetValue(int r, int c, object v)
        {
            v = Normalize(v);
            var k = Key(r, c);
            Cell cell;
            if (CellMap.TryGetValue(k, out cell))
            {
                cell.Value = v;
                if (v == null && cell.Fmt == null)
                    CellMap.Remove(k);
            }
            else if (v != null)
                CellMap[k] = new Cell { Value = v };
        }

        // Numbers are kept as double, dates as serial numbers, empty text as an empty cell.
        internal static object Normalize(object v)
        {
            if (v == null || v is string || v is double || v is bool)
                return (v as string) == "" ? null : v;
            if (v is DateTime)
                return ((DateTime)v).ToOADate();
            var tc = Type.GetTypeCode(v.GetType());
            if (tc >= TypeCode.SByte && tc <= TypeCode.Decimal)
                return Convert.ToDouble(v);
            return v.ToString();
        }

        internal object Get(int r, int c, P p)
        {
            Cell cell;
            object v;
            Dictionary<P, object> f;
            if (CellMap.TryGetValue(Key(r, c), out cell) && cell.Fmt != null && cell.Fmt.TryGetValue(p, out v))
                return v;
            if (RowFmt.TryGetValue(r, out f) && f.TryGetValue(p, out v))
                return v;
            if (ColFmt.TryGetValue(c, out f) && f.TryGetValue(p, out v))
                return v;
            if (SheetFmt.TryGetValue(p, out v))
                return v;
            return Defaults[(int)p];
        }

        // Whole sheet, whole columns and whole rows are set at that level (and cleared below it), other areas per cell.
        internal void Set(Area a, P p, object v)
        {
            if (a.AllRows && a.AllCols)
            {
                SheetFmt[p] = v;
                foreach (var f in ColFmt.Values.Concat(RowFmt.Values))
                    f.Remove(p);
                ClearCells(a, p);
            }
            else if (a.AllRows)
            {
                for (int c = a.C1; c <= a.C2; c++)
                    Level(ColFmt, c)[p] = v;
                ClearCells(a, p);
            }
            else if (a.AllCols)
            {
                for (int r = a.R1; r <= a.R2; r++)
                    Level(RowFmt, r)[p] = v;
                ClearCells(a, p);
            }
            else
                for (int r = a.R1; r <= a.R2; r++)
                    for (int c = a.C1; c <= a.C2; c++)
                    {
                        var k = Key(r, c);
                        Cell cell;
                        if (!CellMap.TryGetValue(k, out cell))
                            CellMap[k] = cell = new Cell();
                        (cell.Fmt ?? (cell.Fmt = new Dictionary<P, object>()))[p] = v;
                    }
            Book.Touch(true);
        }

        private static Dictionary<P, object> Level(Dictionary<int, Dictionary<P, object>> map, int i)
        {
            Dictionary<P, object> f;
            if (!map.TryGetValue(i, out f))
                map[i] = f = new Dictionary<P, object>();
            return f;
        }

        private void ClearCells(Area a, P p)
        {
            foreach (var e in CellMap.ToList())
                if (e.Value.Fmt != null && a.Contains(Row(e.Key), Col(e.Key)))
                    e.Value.Fmt.Remove(p);
        }

        internal Area? MergeAt(int r, int c)
        {
            foreach (var m in Merges)
                if (m.Contains(r, c))
                    return m;
            return null;
        }

        /// <summary>
        /// A width of 8.43 characters gives trunc(8.43 × 7 + 5) = 64 pixels, times 0.75, which is
        /// 48 points.
        /// </summary>
        internal static double WidthToPoints(double chars) { return chars <= 0 ? 0 : Math.Truncate(chars * 7 + 5) * 0.75; }

        internal double ColumnWidth(int c)
        {
            double w;
            return ColWidths.TryGetValue(c, out w) ? w : DefaultWidth;
        }

        internal double ColumnPoints(int c) { return HiddenCols.Contains(c) ? 0 : WidthToPoints(ColumnWidth(c)); }

        internal static bool NeedsQuote(string name)
        {
            return name.Length == 0 || char.IsDigit(name[0]) || name.Any(ch => !char.IsLetterOrDigit(ch) && ch != '_' && ch != '.');
        }

        internal string QuotedName { get { return NeedsQuote(_name) ? "'" + _name.Replace("'", "''") + "'" : _name; } }
    }

    internal class WindowInfo : IWorksheetWindowInfo
    {
        private readonly Worksheet _ws;
        private int _zoom = 100, _splitColumns, _splitRows;
        private bool _freeze;
        private IRange _selection;

        public WindowInfo(Worksheet ws) { _ws = ws; }
        public int Zoom { get { return _zoom; } set { _zoom = value; _ws.Book.Touch(false); } }
        public bool FreezePanes { get { return _freeze; } set { _freeze = value; _ws.Book.Touch(false); } }
        public int SplitColumns { get { return _splitColumns; } set { _splitColumns = value; _ws.Book.Touch(false); } }
        public int SplitRows { get { return _splitRows; } set { _splitRows = value; _ws.Book.Touch(false); } }
        public IRange Selection { get { return _selection ?? _ws.Cells[0, 0]; } set { _selection = value; _ws.Book.Touch(false); } }

        // Offset in points of the left edge of a zero-based column, from the current widths.
        public double ColumnToPoints(int column)
        {
            var pts = column * Worksheet.WidthToPoints(Worksheet.DefaultWidth);
            foreach (var c in _ws.ColWidths.Keys.Union(_ws.HiddenCols))
                if (c < column)
                    pts += _ws.ColumnPoints(c) - Worksheet.WidthToPoints(Worksheet.DefaultWidth);
            return pts;
        }

        /// <summary>
        /// Every row counts as the default 15 points here. SpreadsheetGear sums each row's actual
        /// height, so rows of other heights give other offsets there.
        /// </summary>
        public double RowToPoints(int row) { return row * Worksheet.DefaultRowHeight; }
    }
}
