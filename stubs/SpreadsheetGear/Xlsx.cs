// Stands in for the SpreadsheetGear component: reads and writes .xlsx files through ClosedXML
// (values, number formats, sheet names, fonts, fills, alignment, borders, merges, widths, names, panes; no charts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace SpreadsheetGear.Model
{
    internal static class Xlsx
    {
        private static readonly Dictionary<int, string> BuiltInFormats = new Dictionary<int, string>
        {
            { 1, "0" }, { 2, "0.00" }, { 3, "#,##0" }, { 4, "#,##0.00" }, { 9, "0%" }, { 10, "0.00%" }, { 11, "0.00E+00" }, { 12, "# ?/?" },
            { 13, "# ??/??" }, { 14, "m/d/yyyy" }, { 15, "d-mmm-yy" }, { 16, "d-mmm" }, { 17, "mmm-yy" }, { 18, "h:mm AM/PM" }, { 19, "h:mm:ss AM/PM" },
            { 20, "h:mm" }, { 21, "h:mm:ss" }, { 22, "m/d/yyyy h:mm" }, { 37, "#,##0 ;(#,##0)" }, { 38, "#,##0 ;[Red](#,##0)" }, { 39, "#,##0.00;(#,##0.00)" },
            { 40, "#,##0.00;[Red](#,##0.00)" }, { 45, "mm:ss" }, { 46, "[h]:mm:ss" }, { 47, "mmss.0" }, { 48, "##0.0E+0" }, { 49, "@" },
        };
        private static readonly XLBorderStyleValues[] Weights = { XLBorderStyleValues.None, XLBorderStyleValues.Hair, XLBorderStyleValues.Thin, XLBorderStyleValues.Medium };

        public static void Read(Workbook wb, Stream stream)
        {
            wb.Quiet = true;
            using (var xw = new XLWorkbook(stream))
            {
                foreach (var xs in xw.Worksheets)
                {
                    var ws = wb.AddSheet(xs.Name);
                    if (xs.Visibility != XLWorksheetVisibility.Visible)
                        ws.Visible = SheetVisibility.Hidden;
                    foreach (var xc in xs.CellsUsed(XLCellsUsedOptions.All))
                        ReadCell(ws, xc, xc.Address.RowNumber - 1, xc.Address.ColumnNumber - 1);
                    foreach (var m in xs.MergedRanges)
                        ws.Merges.Add(new Area(m.RangeAddress.FirstAddress.RowNumber - 1, m.RangeAddress.FirstAddress.ColumnNumber - 1, m.RangeAddress.LastAddress.RowNumber - 1, m.RangeAddress.LastAddress.ColumnNumber - 1));
                    foreach (var col in xs.ColumnsUsed(XLCellsUsedOptions.All))
                    {
                        if (Math.Abs(col.Width - xs.ColumnWidth) > 0.01)
                            ws.ColWidths[col.ColumnNumber() - 1] = col.Width;
                        if (col.IsHidden)
                            ws.HiddenCols.Add(col.ColumnNumber() - 1);
                    }
                    if (xs.SheetView.ZoomScale > 0)
                        ws.Window.Zoom = xs.SheetView.ZoomScale;
                    if (xs.SheetView.SplitRow > 0 || xs.SheetView.SplitColumn > 0)
                    {
                        ws.Window.SplitRows = xs.SheetView.SplitRow;
                        ws.Window.SplitColumns = xs.SheetView.SplitColumn;
                        ws.Window.FreezePanes = true;
                    }
                    foreach (var n in xs.DefinedNames)
                        ws.NameList.Add(n.Name, n.RefersTo);
                }
                foreach (var n in xw.DefinedNames)
                    wb.Names.Add(n.Name, n.RefersTo);
                var active = xw.Worksheets.FirstOrDefault(s => s.TabActive);
                if (active != null)
                    wb.ActiveWorksheet = wb.FindSheet(active.Name);
            }
            wb.Quiet = false;
        }

        private static void ReadCell(Worksheet ws, IXLCell xc, int r, int c)
        {
            // Only the cached result of a formula is kept. SpreadsheetGear would load the formula
            // itself, so recalculation and formula text are lost here.
            var v = xc.CachedValue;
            ws.SetValue(r, c, v.IsNumber || v.IsDateTime || v.IsTimeSpan ? v.GetUnifiedNumber() : v.IsBoolean ? (object)v.GetBoolean()
                : v.IsText ? v.GetText() : v.IsError ? (object)ErrorText(v.GetError()) : null);
            var a = new Area(r, c, r, c);
            var st = xc.Style;
            var nf = st.NumberFormat.Format;
            if (string.IsNullOrEmpty(nf))
                BuiltInFormats.TryGetValue(st.NumberFormat.NumberFormatId, out nf);
            if (!string.IsNullOrEmpty(nf) && nf != "General")
                ws.Set(a, P.NumberFormat, nf);
            if (st.Font.Bold) ws.Set(a, P.Bold, true);
            if (st.Font.Italic) ws.Set(a, P.Italic, true);
            if (st.Font.Strikethrough) ws.Set(a, P.Strike, true);
            if (st.Font.Underline != XLFontUnderlineValues.None) ws.Set(a, P.Underline, UnderlineStyle.Single);
            if (st.Font.FontSize != 11) ws.Set(a, P.FontSize, st.Font.FontSize);
            if (st.Font.FontName != "Calibri") ws.Set(a, P.FontName, st.Font.FontName);
            Color color;
            if (ToColor(st.Font.FontColor, out color) && (color.R | color.G | color.B) != 0) ws.Set(a, P.FontColor, color);
            if (st.Fill.PatternType == XLFillPatternValues.Solid && ToColor(st.Fill.BackgroundColor, out color)) ws.Set(a, P.Fill, color);
            var h = st.Alignment.Horizontal;
            if (h == XLAlignmentHorizontalValues.Left || h == XLAlignmentHorizontalValues.Center || h == XLAlignmentHorizontalValues.Right)
                ws.Set(a, P.HAlign, h == XLAlignmentHorizontalValues.Left ? HAlign.Left : h == XLAlignmentHorizontalValues.Center ? HAlign.Center : HAlign.Right);
            var vt = st.Alignment.Vertical;
            if (vt == XLAlignmentVerticalValues.Top || vt == XLAlignmentVerticalValues.Center)
                ws.Set(a, P.VAlign, vt == XLAlignmentVerticalValues.Top ? VAlign.Top : VAlign.Center);
            var sides = new[] { st.Border.LeftBorder, st.Border.TopBorder, st.Border.BottomBorder, st.Border.RightBorder };
            var colors = new[] { st.Border.LeftBorderColor, st.Border.TopBorderColor, st.Border.BottomBorderColor, st.Border.RightBorderColor };
            for (int i = 0; i < 4; i++)
                if (sides[i] != XLBorderStyleValues.None)
                {
                    ws.Set(a, P.Border + i, sides[i] == XLBorderStyleValues.Hair ? BorderWeight.Hairline : sides[i] == XLBorderStyleValues.Thin ? BorderWeight.Thin : BorderWeight.Medium);
                    if (ToColor(colors[i], out color)) ws.Set(a, P.BorderColor + i, color);
                }
        }

        private static string ErrorText(XLError e)
        {
            switch (e)
            {
                case XLError.DivisionByZero: return "#DIV/0!";
                case XLError.NoValueAvailable: return "#N/A";
                case XLError.NumberInvalid: return "#NUM!";
                case XLError.CellReference: return "#REF!";
                case XLError.IncompatibleValue: return "#VALUE!";
                case XLError.NameNotRecognized: return "#NAME?";
                case XLError.NullValue: return "#NULL!";
                default: return "#N/A";
            }
        }

        private static bool ToColor(XLColor x, out Color color)
        {
            color = default(Color);
            if (x == null || !x.HasValue || x.ColorType != XLColorType.Color)
                return false;
            color = Color.FromArgb(x.Color.R, x.Color.G, x.Color.B);
            return true;
        }

        public static void Write(Workbook wb, Stream stream)
        {
            using (var xw = new XLWorkbook())
            {
                foreach (var ws in wb.Sheets)
                {
                    var xs = xw.Worksheets.Add(ws.Name);
                    if (ws.Visible != SheetVisibility.Visible)
                        xs.Visibility = XLWorksheetVisibility.Hidden;
                    if (ws == wb.ActiveWorksheet)
                        xs.SetTabActive();
                    foreach (var e in ws.CellMap)
                        WriteCell(ws, xs.Cell(Worksheet.Row(e.Key) + 1, Worksheet.Col(e.Key) + 1), Worksheet.Row(e.Key), Worksheet.Col(e.Key), e.Value.Value);
                    foreach (var m in ws.Merges)
                        xs.Range(m.R1 + 1, m.C1 + 1, m.R2 + 1, m.C2 + 1).Merge();
                    foreach (var w in ws.ColWidths)
                        xs.Column(w.Key + 1).Width = w.Value;
                    foreach (var c in ws.HiddenCols)
                        xs.Column(c + 1).Hide();
                    xs.SheetView.ZoomScale = Math.Max(10, Math.Min(400, ws.Window.Zoom));
                    if (ws.Window.FreezePanes)
                        xs.SheetView.Freeze(ws.Window.SplitRows, ws.Window.SplitColumns);
                    foreach (IName n in ws.NameList)
                        xs.DefinedNames.Add(n.Name, n.RefersTo.TrimStart('='));
                }
                foreach (IName n in wb.Names)
                    xw.DefinedNames.Add(n.Name, n.RefersTo.TrimStart('='));
                xw.SaveAs(stream);
            }
        }

        private static void WriteCell(Worksheet ws, IXLCell xc, int r, int c, object v)
        {
            // Cells are written as plain values only. No formulas are saved, unlike
            // SpreadsheetGear.
            if (v is double) xc.Value = (double)v;
            else if (v is bool) xc.Value = (bool)v;
            else if (v != null) xc.Value = v.ToString();
            var st = xc.Style;
            var nf = (string)ws.Get(r, c, P.NumberFormat);
            if (nf != "General") st.NumberFormat.Format = nf;
            if ((bool)ws.Get(r, c, P.Bold)) st.Font.Bold = true;
            if ((bool)ws.Get(r, c, P.Italic)) st.Font.Italic = true;
            if ((bool)ws.Get(r, c, P.Strike)) st.Font.Strikethrough = true;
            if ((UnderlineStyle)ws.Get(r, c, P.Underline) != UnderlineStyle.None) st.Font.Underline = XLFontUnderlineValues.Single;
            st.Font.FontSize = (double)ws.Get(r, c, P.FontSize);
            st.Font.FontName = (string)ws.Get(r, c, P.FontName);
            st.Font.FontColor = ToXL((Color)ws.Get(r, c, P.FontColor));
            var fill = ws.Get(r, c, P.Fill);
            if (fill != null) st.Fill.BackgroundColor = ToXL((Color)fill);
            var h = (HAlign)ws.Get(r, c, P.HAlign);
            if (h != HAlign.General)
                st.Alignment.Horizontal = h == HAlign.Left ? XLAlignmentHorizontalValues.Left : h == HAlign.Center ? XLAlignmentHorizontalValues.Center : XLAlignmentHorizontalValues.Right;
            var vt = (VAlign)ws.Get(r, c, P.VAlign);
            if (vt != VAlign.Bottom)
                st.Alignment.Vertical = vt == VAlign.Top ? XLAlignmentVerticalValues.Top : XLAlignmentVerticalValues.Center;
            for (int i = 0; i < 4; i++)
            {
                var w = (BorderWeight)ws.Get(r, c, P.Border + i);
                if (w == BorderWeight.None)
                    continue;
                var color = ToXL((Color)ws.Get(r, c, P.BorderColor + i));
                switch ((BordersIndex)i)
                {
                    case BordersIndex.EdgeLeft: st.Border.LeftBorder = Weights[(int)w]; st.Border.LeftBorderColor = color; break;
                    case BordersIndex.EdgeTop: st.Border.TopBorder = Weights[(int)w]; st.Border.TopBorderColor = color; break;
                    case BordersIndex.EdgeBottom: st.Border.BottomBorder = Weights[(int)w]; st.Border.BottomBorderColor = color; break;
                    default: st.Border.RightBorder = Weights[(int)w]; st.Border.RightBorderColor = color; break;
                }
            }
        }

        private static XLColor ToXL(Color c) { return XLColor.FromArgb(c.R, c.G, c.B); }
    }
}
