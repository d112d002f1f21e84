// Stands in for Excel: ranges with their values and formats (font, fill, borders), as thin adapters of the
// Excel interop interfaces over the SpreadsheetGear stand-in's ranges.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using SpreadsheetGear;
using X = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    /// <summary>
    /// Excel's range: row and column numbers from 1, relative to the range where Excel takes them so.
    /// Count counts rows or columns for the Rows and Columns collections, cells otherwise.
    /// </summary>
    public sealed class XlRange : XlObject, X.Range
    {
        private enum Kind { Cells, Rows, Columns }

        internal readonly IRange R;
        private readonly Kind kind;

        public XlRange(XlApplication app, IRange range) : this(app, range, Kind.Cells) { }
        private XlRange(XlApplication app, IRange range, Kind kind) : base(app) { R = range; this.kind = kind; }

        // Cell1 an address relative to the range (or a defined name), or two corner ranges.
        internal static XlRange Span(XlApplication app, IRange within, object Cell1, object Cell2)
        {
            var a = Cell1 as XlRange;
            var b = Cell2 as XlRange ?? a;
            if (a == null)
                return new XlRange(app, Lock(app, () => within[(string)Cell1]));
            return new XlRange(app, Lock(app, () => a.R.Worksheet.Cells[Math.Min(a.R.Row, b.R.Row), Math.Min(a.R.Column, b.R.Column),
                Math.Max(a.R.Row + a.R.RowCount, b.R.Row + b.R.RowCount) - 1, Math.Max(a.R.Column + a.R.ColumnCount, b.R.Column + b.R.ColumnCount) - 1]));
        }

        private XlRange New(IRange r) { return new XlRange(App, r); }

        public X.Range this[object RowIndex, object ColumnIndex] => New(L(() => R[I(RowIndex) - 1, I(ColumnIndex) - 1]));
        public X.Range Cells => New(R.Cells);
        public X.Range Rows => new XlRange(App, R, Kind.Rows);
        public X.Range Columns => new XlRange(App, R, Kind.Columns);
        public X.Range EntireColumn => New(L(() => R.EntireColumn));
        public int Row => L(() => R.Row) + 1;
        public int Column => L(() => R.Column) + 1;
        public int Count => L(() => kind == Kind.Rows ? R.RowCount : kind == Kind.Columns ? R.ColumnCount : (int)R.CellCount);
        public X.Worksheet Worksheet => new XlWorksheet(App, R.Worksheet);
        public X.Range get_Range(object Cell1, object Cell2) { return Span(App, R, Cell1, Cell2); }

        public X.Range get_End(X.XlDirection Direction)
        {
            return New(L(() => Direction == X.XlDirection.xlDown ? R.EndDown : Direction == X.XlDirection.xlUp ? R.EndUp : Direction == X.XlDirection.xlToLeft ? R.EndLeft : R.EndRight));
        }

        public string get_Address(object RowAbsolute, object ColumnAbsolute, X.XlReferenceStyle ReferenceStyle, object External)
        {
            // ReferenceStyle is ignored, so the address is always in A1 style; Excel gives an R1C1
            // address for xlR1C1.
            return L(() => R.GetAddress(B(RowAbsolute, true), B(ColumnAbsolute, true), SpreadsheetGear.ReferenceStyle.A1, B(External, false), null));
        }

        public object NumberFormat { get => L(() => R.NumberFormat); set => L(() => R.NumberFormat = (string)value); }

        /// <summary>Reading it throws when no defined name refers to exactly this range; setting it adds a workbook name.</summary>
        public object Name
        {
            get
            {
                var n = L(() => R.Name);
                if (n == null)
                    throw NotFound();
                return new XlName(App, n);
            }
            set => L(() => R.Worksheet.Workbook.Names.Add((string)value, R.Address));
        }

        public X.Font Font => new XlFont(App, L(() => R.Font));
        public X.Interior Interior => new XlInterior(App, L(() => R.Interior));
        public X.Borders Borders => new XlBorders(App, L(() => R.Borders));

        public object Style
        {
            get => new XlStyle(App, L(() => R.Style));
            set => L(() => R.Style = value is XlStyle ? ((XlStyle)value).S : R.Worksheet.Workbook.Styles[(string)value]);
        }

        /// <summary>A single cell gives its value; a larger range an array whose bounds start at 1. Arrays of any base are written.</summary>
        public object Value2
        {
            get
            {
                var value = L(() => R.Value);
                var v = value as object[,];
                if (v == null)
                    return value;
                var a = (object[,])Array.CreateInstance(typeof(object), new[] { v.GetLength(0), v.GetLength(1) }, new[] { 1, 1 });
                for (int r = 0; r < v.GetLength(0); r++)
                    for (int c = 0; c < v.GetLength(1); c++)
                        a[r + 1, c + 1] = v[r, c];
                return a;
            }
            set => L(() => R.Value = value);
        }

        public object ColumnWidth { get => L(() => R.ColumnWidth); set => L(() => R.ColumnWidth = Convert.ToDouble(value)); }
        public object Hidden { get => L(() => R.Hidden); set => L(() => R.Hidden = Convert.ToBoolean(value)); }

        public object HorizontalAlignment
        {
            get => new[] { 1, (int)X.XlHAlign.xlHAlignLeft, (int)X.XlHAlign.xlHAlignCenter, (int)X.XlHAlign.xlHAlignRight }[(int)L(() => R.HorizontalAlignment)];
            // Justify, fill and Excel's other horizontal alignments become General here, where
            // Excel keeps them.
            set => L(() => R.HorizontalAlignment = I(value) == (int)X.XlHAlign.xlHAlignLeft ? HAlign.Left : I(value) == (int)X.XlHAlign.xlHAlignCenter ? HAlign.Center : I(value) == (int)X.XlHAlign.xlHAlignRight ? HAlign.Right : HAlign.General);
        }

        public object VerticalAlignment
        {
            get => new[] { (int)X.XlVAlign.xlVAlignBottom, (int)X.XlVAlign.xlVAlignCenter, (int)X.XlVAlign.xlVAlignTop }[(int)L(() => R.VerticalAlignment)];
            // Justify and distributed become Bottom here, where Excel keeps them.
            set => L(() => R.VerticalAlignment = I(value) == (int)X.XlVAlign.xlVAlignTop ? VAlign.Top : I(value) == (int)X.XlVAlign.xlVAlignCenter ? VAlign.Center : VAlign.Bottom);
        }

        // Points from the sheet's top-left corner.
        public object Left => L(() => R.Worksheet.WindowInfo.ColumnToPoints(R.Column));
        public object Top => L(() => R.Worksheet.WindowInfo.RowToPoints(R.Row));
        public void Select() { L(() => R.Select()); }
        public void AutoFit() { L(() => R.AutoFit()); }
        /// <summary>
        /// Across is ignored and the whole range becomes one cell; when it is true, Excel merges
        /// each row on its own.
        /// </summary>
        public void Merge(object Across) { L(() => R.Merge()); }
        public void ClearContents() { L(() => R.Value = null); }

        // Cells row by row; the rows or the columns for Rows and Columns.
        public IEnumerator GetEnumerator()
        {
            return L(() => (kind == Kind.Rows ? R.Rows : kind == Kind.Columns ? R.Columns : R).Cast<IRange>().Select(New).ToList()).GetEnumerator();
        }
    }

    /// <summary>Font of a range or a chart title; Color is R + G * 256 + B * 65536.</summary>
    public sealed class XlFont : XlObject, X.Font
    {
        private readonly IFont f;
        public XlFont(XlApplication app, IFont font) : base(app) { f = font; }
        public object Bold { get => L(() => f.Bold); set => L(() => f.Bold = Convert.ToBoolean(value)); }
        public object Italic { get => L(() => f.Italic); set => L(() => f.Italic = Convert.ToBoolean(value)); }
        public object Strikethrough { get => L(() => f.Strikethrough); set => L(() => f.Strikethrough = Convert.ToBoolean(value)); }
        public object Underline { get => L(() => f.Underline) == UnderlineStyle.None ? X.XlUnderlineStyle.xlUnderlineStyleNone : X.XlUnderlineStyle.xlUnderlineStyleSingle; set => L(() => f.Underline = I(value) == (int)X.XlUnderlineStyle.xlUnderlineStyleNone ? UnderlineStyle.None : UnderlineStyle.Single); }
        public object Size { get => L(() => f.Size); set => L(() => f.Size = Convert.ToDouble(value)); }
        public object Name { get => L(() => f.Name); set => L(() => f.Name = (string)value); }
        public object Color { get => Rgb(L(() => f.Color)); set => L(() => f.Color = Rgb(value)); }
    }

    public sealed class XlInterior : XlObject, X.Interior
    {
        private readonly IInterior i;
        public XlInterior(XlApplication app, IInterior interior) : base(app) { i = interior; }
        public object Color { get => Rgb(L(() => i.Color)); set => L(() => i.Color = Rgb(value)); }
    }

    /// <summary>The four outer edges of a range.</summary>
    public sealed class XlBorders : XlObject, X.Borders
    {
        private static readonly X.XlBordersIndex[] Edges = { X.XlBordersIndex.xlEdgeLeft, X.XlBordersIndex.xlEdgeTop, X.XlBordersIndex.xlEdgeBottom, X.XlBordersIndex.xlEdgeRight };
        private readonly IBorders b;
        public XlBorders(XlApplication app, IBorders borders) : base(app) { b = borders; }

        /// <summary>
        /// Inside and diagonal edges throw here; Excel returns them.
        /// </summary>
        public X.Border this[X.XlBordersIndex Index]
        {
            get
            {
                var i = Array.IndexOf(Edges, Index);
                if (i < 0)
                    throw NotFound();
                return new XlBorder(App, L(() => b[(BordersIndex)i]));
            }
        }

        public IEnumerator GetEnumerator() { return Edges.Select(e => this[e]).GetEnumerator(); }
    }

    /// <summary>Weights: hairline, thin, medium (thick is drawn as medium); line style none removes the edge.</summary>
    public sealed class XlBorder : XlObject, X.Border
    {
        private static readonly int[] Weights = { (int)X.XlLineStyle.xlLineStyleNone, (int)X.XlBorderWeight.xlHairline, (int)X.XlBorderWeight.xlThin, (int)X.XlBorderWeight.xlMedium };
        private readonly IBorder b;
        public XlBorder(XlApplication app, IBorder border) : base(app) { b = border; }
        public object Color { get => Rgb(L(() => b.Color)); set => L(() => b.Color = Rgb(value)); }
        public object Weight { get => Weights[(int)L(() => b.Weight)]; set => L(() => b.Weight = I(value) == (int)X.XlBorderWeight.xlThick ? BorderWeight.Medium : (BorderWeight)Math.Max(0, Array.IndexOf(Weights, I(value)))); }

        public object LineStyle
        {
            get => L(() => b.Weight) == BorderWeight.None ? X.XlLineStyle.xlLineStyleNone : X.XlLineStyle.xlContinuous;
            set => L(() => b.Weight = I(value) == (int)X.XlLineStyle.xlLineStyleNone ? BorderWeight.None : b.Weight == BorderWeight.None ? BorderWeight.Thin : b.Weight);
        }
    }
}
