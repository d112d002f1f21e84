// Stands in for the SpreadsheetGear component: WorkbookView, the active worksheet of a workbook drawn as a grid
// with headers and sheet tabs; charts are drawn as framed boxes with their title and series names.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Span = System.ValueTuple<int, float, float>;

namespace SpreadsheetGear.Windows.Forms
{
    public class ShowErrorEventArgs : EventArgs
    {
        public ShowErrorEventArgs(string message, string caption) { Message = message; Caption = caption; }
        public string Message { get; private set; }
        public string Caption { get; set; }
    }

    public delegate void ShowErrorEventHandler(object sender, ShowErrorEventArgs e);

    public class WorkbookView : Control
    {
        private const int HeaderWidth = 40, HeaderHeight = 20, TabHeight = 22, MaxRows = 1048576, MaxColumns = 16384;
        private readonly IWorkbook workbook;
        private readonly VScrollBar vScroll = new VScrollBar { Dock = DockStyle.Right };
        private readonly HScrollBar hScroll = new HScrollBar { Dock = DockStyle.Bottom };
        private readonly TextBox editor = new TextBox { Visible = false };
        private readonly List<KeyValuePair<Rectangle, IWorksheet>> tabs = new List<KeyValuePair<Rectangle, IWorksheet>>();
        private List<Span> rows = new List<Span>(), columns = new List<Span>();
        private IWorksheet shown;
        // First scrolled row and column, the active cell and the other corner of the selection.
        private int top, left, row, column, endRow, endColumn;
        private bool editing;
        private float zoom = 1;

        public event ShowErrorEventHandler ShowError;
        internal event EventHandler SelectionChanged;

        public WorkbookView(IWorkbook workbook)
        {
            this.workbook = workbook;
            DoubleBuffered = true;
            SetStyle(ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            Controls.Add(editor);
            Controls.Add(vScroll);
            Controls.Add(hScroll);
            vScroll.Scroll += (s, e) => { top = e.NewValue; Invalidate(); };
            hScroll.Scroll += (s, e) => { left = e.NewValue; Invalidate(); };
            editor.KeyDown += EditorKeyDown;
            editor.PreviewKeyDown += (s, e) => e.IsInputKey |= e.KeyCode == Keys.Tab;
            editor.LostFocus += (s, e) => EndEdit(true);
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                new ToolStripMenuItem("Cu&t", null, (s, e) => Clip(0)) { Name = "cutMenuItem" },
                new ToolStripMenuItem("&Copy", null, (s, e) => Clip(1)) { Name = "copyMenuItem" },
                new ToolStripMenuItem("&Paste", null, (s, e) => Clip(2)) { Name = "pasteMenuItem" },
                new ToolStripSeparator { Name = "contextSeparator" },
                new ToolStripMenuItem("Clear Co&ntents", null, (s, e) => Clear()) { Name = "clearContentsMenuItem" },
                new ToolStripMenuItem("&About...", null, (s, e) => About()) { Name = "aboutMenuItem" },
                new ToolStripMenuItem("&Buy Now...", null, (s, e) => About()) { Name = "buyNowMenuItem" } });
        }

        internal static void About()
        {
            MessageBox.Show("Workbook designer and view standing in for the SpreadsheetGear component.", "About SpreadsheetGear");
        }

        internal string ActiveAddress { get { return Sync() == null ? "" : Area(row, column, row, column); } }

        internal string ActiveFormula { get { return Sync()?.Cells[row, column].Formula; } }

        private IWorksheet Sheet { get { return workbook.ActiveWorksheet; } }

        private static string Area(int r1, int c1, int r2, int c2)
        {
            Func<int, string> name = null;
            name = c => c < 0 ? "" : name(c / 26 - 1) + (char)('A' + c % 26);
            var a = name(c1) + (r1 + 1);
            return r1 == r2 && c1 == c2 ? a : a + ":" + name(c2) + (r2 + 1);
        }

        internal void ReportError(string message)
        {
            var e = new ShowErrorEventArgs(message, "SpreadsheetGear");
            ShowError?.Invoke(this, e);
            MessageBox.Show(FindForm(), e.Message, e.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // Writes under the workbook set's lock; the set's Changed event brings the redraw.
        private bool Write(Action<IWorksheet> action)
        {
            var set = workbook.WorkbookSet;
            set.GetLock();
            try { action(Sheet); return true; }
            catch (Exception ex) { ReportError(ex.Message); return false; }
            finally { set.ReleaseLock(); }
        }

        private IRange Selection(IWorksheet ws)
        {
            return ws.Cells[Math.Min(row, endRow), Math.Min(column, endColumn), Math.Max(row, endRow), Math.Max(column, endColumn)];
        }

        // Follows the sheet's selection when it was set elsewhere (another sheet shown, IRange.Select).
        private IWorksheet Sync()
        {
            var ws = Sheet;
            if (ws == null)
                return null;
            if (ws != shown)
            {
                shown = ws;
                top = left = 0;
            }
            var sel = ws.WindowInfo.Selection;
            var mine = Selection(ws);
            if (sel.Row != mine.Row || sel.Column != mine.Column || sel.RowCount != mine.RowCount || sel.ColumnCount != mine.ColumnCount)
            {
                row = sel.Row;
                column = sel.Column;
                endRow = row + sel.RowCount - 1;
                endColumn = column + sel.ColumnCount - 1;
                top = ScrollTo(top, row, Frozen(ws, true), rows);
                left = ScrollTo(left, column, Frozen(ws, false), columns);
            }
            return ws;
        }

        private void Select(int r, int c, bool extend)
        {
            var ws = Sync();
            if (ws == null || !EndEdit(true))
                return;
            r = Math.Max(0, Math.Min(MaxRows - 1, r));
            c = Math.Max(0, Math.Min(MaxColumns - 1, c));
            endRow = r;
            endColumn = c;
            if (!extend)
            {
                row = r;
                column = c;
            }
            ws.WindowInfo.Selection = Selection(ws);
            top = ScrollTo(top, r, Frozen(ws, true), rows);
            left = ScrollTo(left, c, Frozen(ws, false), columns);
            Invalidate();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private static int Frozen(IWorksheet ws, bool isRows)
        {
            var info = ws.WindowInfo;
            return !info.FreezePanes ? 0 : isRows ? info.SplitRows : info.SplitColumns;
        }

        // New first scrolled row (or column) so that the target is fully visible.
        private static int ScrollTo(int first, int target, int frozen, List<Span> spans)
        {
            if (spans.Count == 0 || target < frozen || spans.Take(spans.Count - 1).Any(s => s.Item1 == target))
                return first;
            return target < first ? target : Math.Max(frozen, target - Math.Max(0, spans.Count - Math.Min(frozen, spans.Count) - 2));
        }

        // Visible rows or columns as (index, start, size) in pixels at 100 %: the frozen ones, then the scrolled ones.
        private static List<Span> Spans(Func<int, double> points, int frozen, int first, float start, float limit, int max)
        {
            var spans = new List<Span>();
            for (int i = frozen > 0 ? 0 : first; start < limit && i < max; i = i + 1 == frozen ? Math.Max(first, frozen) : i + 1)
            {
                var size = (float)(points(i + 1) - points(i)) * 4 / 3;
                spans.Add(new Span(i, start, size));
                start += size;
            }
            return spans;
        }

        private Rectangle Grid { get { return new Rectangle(0, 0, ClientSize.Width - vScroll.Width, ClientSize.Height - hScroll.Height - TabHeight); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A thread that changes the workbooks holds the lock; the Changed event after it brings the redraw.
            var set = workbook.WorkbookSet;
            if (!set.TryGetLock())
                return;
            try { Draw(e.Graphics); }
            finally { set.ReleaseLock(); }
        }

        private void Draw(Graphics g)
        {
            var ws = Sync();
            if (ws == null)
                return;
            var info = ws.WindowInfo;
            var grid = Grid;
            zoom = info.Zoom / 100f;
            g.SetClip(grid);
            g.ScaleTransform(zoom, zoom);
            float width = grid.Width / zoom, height = grid.Height / zoom;
            int frozenRows = Frozen(ws, true), frozenColumns = Frozen(ws, false);
            top = Math.Max(top, frozenRows);
            left = Math.Max(left, frozenColumns);
            columns = Spans(info.ColumnToPoints, frozenColumns, left, HeaderWidth, width, MaxColumns);
            rows = Spans(info.RowToPoints, frozenRows, top, HeaderHeight, height, MaxRows);
            foreach (var c in columns)
                g.DrawLine(Pens.Gainsboro, c.Item2 + c.Item3, HeaderHeight, c.Item2 + c.Item3, height);
            foreach (var r in rows)
                g.DrawLine(Pens.Gainsboro, HeaderWidth, r.Item2 + r.Item3, width, r.Item2 + r.Item3);
            var fonts = new Dictionary<string, System.Drawing.Font>();
            foreach (var r in rows)
                foreach (var c in columns)
                    DrawCell(g, ws, r, c, width, fonts);
            foreach (var f in fonts.Values)
                f.Dispose();
            DrawSelection(g, ws);
            // The edges of the frozen panes.
            float fx = HeaderWidth + (float)info.ColumnToPoints(frozenColumns) * 4 / 3, fy = HeaderHeight + (float)info.RowToPoints(frozenRows) * 4 / 3;
            if (frozenRows > 0)
                g.DrawLine(Pens.DimGray, HeaderWidth, fy, width, fy);
            if (frozenColumns > 0)
                g.DrawLine(Pens.DimGray, fx, HeaderHeight, fx, height);
            DrawHeaders(g, width, height);
            DrawCharts(g, ws, frozenRows, frozenColumns);
            g.ResetTransform();
            g.ResetClip();
            DrawTabs(g, ws);
            var used = ws.UsedRange;
            vScroll.Maximum = Math.Max(used.Row + used.RowCount, top) + 100;
            hScroll.Maximum = Math.Max(used.Column + used.ColumnCount, left) + 30;
            vScroll.Value = Math.Min(top, vScroll.Maximum);
            hScroll.Value = Math.Min(left, hScroll.Maximum);
            if (editing)
                PlaceEditor();
        }

        private RectangleF CellRect(int r1, int c1, int r2, int c2)
        {
            var rs = rows.Where(s => s.Item1 >= r1 && s.Item1 <= r2).ToList();
            var cs = columns.Where(s => s.Item1 >= c1 && s.Item1 <= c2).ToList();
            if (rs.Count == 0 || cs.Count == 0)
                return RectangleF.Empty;
            return RectangleF.FromLTRB(cs.Min(s => s.Item2), rs.Min(s => s.Item2), cs.Max(s => s.Item2 + s.Item3), rs.Max(s => s.Item2 + s.Item3));
        }

        private static System.Drawing.Color ToColor(Color c) { return System.Drawing.Color.FromArgb(c.R, c.G, c.B); }

        private void DrawCell(Graphics g, IWorksheet ws, Span r, Span c, float width, Dictionary<string, System.Drawing.Font> fonts)
        {
            if (c.Item3 <= 0 || r.Item3 <= 0)
                return;
            var cell = ws.Cells[r.Item1, c.Item1];
            var rect = new RectangleF(c.Item2, r.Item2, c.Item3, r.Item3);
            var merged = cell.MergeCells;
            if (merged)
            {
                var m = cell.MergeArea;
                if (m.Row != r.Item1 || m.Column != c.Item1)
                    return;
                rect = CellRect(m.Row, m.Column, m.Row + m.RowCount - 1, m.Column + m.ColumnCount - 1);
                g.FillRectangle(Brushes.White, rect);
            }
            var fill = cell.Interior.Color;
            if (fill.R != 255 || fill.G != 255 || fill.B != 255)
                using (var b = new SolidBrush(ToColor(fill)))
                    g.FillRectangle(b, rect);
            foreach (BordersIndex i in Enum.GetValues(typeof(BordersIndex)))
            {
                var border = cell.Borders[i];
                if (border.Weight == BorderWeight.None)
                    continue;
                bool vertical = i == BordersIndex.EdgeLeft || i == BordersIndex.EdgeRight;
                float x = i == BordersIndex.EdgeRight ? rect.Right : rect.Left, y = i == BordersIndex.EdgeBottom ? rect.Bottom : rect.Top;
                using (var pen = new Pen(ToColor(border.Color), border.Weight == BorderWeight.Medium ? 2 : 1))
                    g.DrawLine(pen, x, y, vertical ? x : rect.Right, vertical ? rect.Bottom : y);
            }
            var text = cell.Text;
            if (string.IsNullOrEmpty(text))
                return;
            var font = cell.Font;
            var style = (font.Bold ? FontStyle.Bold : 0) | (font.Italic ? FontStyle.Italic : 0) | (font.UnderlineDefined ? FontStyle.Underline : 0) | (font.Strikethrough ? FontStyle.Strikeout : 0);
            var key = font.Name + "|" + font.Size + "|" + style;
            System.Drawing.Font f;
            if (!fonts.TryGetValue(key, out f))
                fonts[key] = f = new System.Drawing.Font(font.Name, (float)font.Size, style);
            var align = cell.HorizontalAlignment;
            if (align == HAlign.General)
                align = cell.Value is double ? HAlign.Right : HAlign.Left;
            // Left-aligned text runs on over empty cells to its right.
            if (align == HAlign.Left && !merged)
                for (int next = c.Item1 + 1; rect.Right < width && ws.Cells[r.Item1, next].Value == null; next++)
                    rect.Width += (float)(ws.WindowInfo.ColumnToPoints(next + 1) - ws.WindowInfo.ColumnToPoints(next)) * 4 / 3;
            var va = cell.VerticalAlignment;
            // Text never wraps in this stub, whereas SpreadsheetGear wraps cells whose WrapText is
            // set.
            using (var format = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip)
            {
                Alignment = align == HAlign.Right ? StringAlignment.Far : align == HAlign.Center ? StringAlignment.Center : StringAlignment.Near,
                LineAlignment = va == VAlign.Top ? StringAlignment.Near : va == VAlign.Center ? StringAlignment.Center : StringAlignment.Far
            })
            using (var brush = new SolidBrush(ToColor(font.Color)))
            {
                var state = g.Save();
                g.IntersectClip(rect);
                g.DrawString(text, f, brush, RectangleF.Inflate(rect, -3, -1), format);
                g.Restore(state);
            }
        }

        private void DrawSelection(Graphics g, IWorksheet ws)
        {
            var sel = Selection(ws);
            var all = CellRect(sel.Row, sel.Column, sel.Row + sel.RowCount - 1, sel.Column + sel.ColumnCount - 1);
            if (all.IsEmpty)
                return;
            using (var b = new SolidBrush(System.Drawing.Color.FromArgb(40, SystemColors.Highlight)))
                g.FillRectangle(b, all);
            using (var pen = new Pen(SystemColors.Highlight, 2))
            {
                g.DrawRectangle(pen, all.X, all.Y, all.Width, all.Height);
                var active = CellRect(row, column, row, column);
                if (!active.IsEmpty)
                    g.DrawRectangle(Pens.Black, active.X + 1, active.Y + 1, active.Width - 2, active.Height - 2);
            }
        }

        private void DrawHeaders(Graphics g, float width, float height)
        {
            g.FillRectangle(SystemBrushes.Control, 0, 0, width, HeaderHeight);
            g.FillRectangle(SystemBrushes.Control, 0, 0, HeaderWidth, height);
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                foreach (var c in columns)
                {
                    g.DrawRectangle(SystemPens.ControlDark, c.Item2, 0, c.Item3, HeaderHeight);
                    if (c.Item3 > 0)
                        g.DrawString(Area(0, c.Item1, 0, c.Item1).TrimEnd('1'), Font, SystemBrushes.ControlText, new RectangleF(c.Item2, 0, c.Item3, HeaderHeight), format);
                }
                foreach (var r in rows)
                {
                    g.DrawRectangle(SystemPens.ControlDark, 0, r.Item2, HeaderWidth, r.Item3);
                    g.DrawString((r.Item1 + 1).ToString(), Font, SystemBrushes.ControlText, new RectangleF(0, r.Item2, HeaderWidth, r.Item3), format);
                }
            }
        }

        private void DrawCharts(Graphics g, IWorksheet ws, int frozenRows, int frozenColumns)
        {
            var info = ws.WindowInfo;
            float x0 = HeaderWidth + (float)(info.ColumnToPoints(frozenColumns) - info.ColumnToPoints(left)) * 4 / 3;
            float y0 = HeaderHeight + (float)(info.RowToPoints(frozenRows) - info.RowToPoints(top)) * 4 / 3;
            for (int i = 0; i < ws.Shapes.Count; i++)
            {
                var shape = ws.Shapes[i];
                var chart = shape.Chart;
                var rect = new RectangleF(x0 + (float)shape.Left * 4 / 3, y0 + (float)shape.Top * 4 / 3, (float)shape.Width * 4 / 3, (float)shape.Height * 4 / 3);
                g.FillRectangle(Brushes.White, rect);
                g.DrawRectangle(Pens.DimGray, rect.X, rect.Y, rect.Width, rect.Height);
                var lines = new StringBuilder(chart.HasTitle ? chart.ChartTitle.Text + "\n\n" : "\n");
                for (int s = 0; s < chart.SeriesCollection.Count; s++)
                    lines.AppendLine("\u25A0 " + chart.SeriesCollection[s].Name);
                using (var format = new StringFormat { Alignment = StringAlignment.Center })
                    g.DrawString(lines.ToString(), Font, Brushes.Black, RectangleF.Inflate(rect, -4, -4), format);
            }
        }

        private void DrawTabs(Graphics g, IWorksheet active)
        {
            tabs.Clear();
            int x = 2, y = ClientSize.Height - hScroll.Height - TabHeight;
            g.FillRectangle(SystemBrushes.Control, 0, y, ClientSize.Width, TabHeight);
            foreach (IWorksheet ws in workbook.Worksheets)
            {
                if (ws.Visible != SheetVisibility.Visible)
                    continue;
                var size = TextRenderer.MeasureText(ws.Name, Font);
                var rect = new Rectangle(x, y, size.Width + 12, TabHeight - 2);
                g.FillRectangle(ws == active ? SystemBrushes.Window : SystemBrushes.ControlLight, rect);
                g.DrawRectangle(SystemPens.ControlDark, rect);
                TextRenderer.DrawText(g, ws.Name, Font, rect, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                tabs.Add(new KeyValuePair<Rectangle, IWorksheet>(rect, ws));
                x = rect.Right + 2;
            }
        }

        // Row or column under a point of the grid, or -1.
        private static int Hit(List<Span> spans, float at)
        {
            foreach (var s in spans)
                if (at >= s.Item2 && at < s.Item2 + s.Item3)
                    return s.Item1;
            return -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            foreach (var t in tabs)
                if (t.Key.Contains(e.Location) && EndEdit(true))
                    Write(ws => t.Value.Select());
            int r = Hit(rows, e.Y / zoom), c = Hit(columns, e.X / zoom);
            if (r < 0 || c < 0 || !Grid.Contains(e.Location))
                return;
            var sel = Selection(Sheet);
            if (e.Button == MouseButtons.Left || r < sel.Row || r >= sel.Row + sel.RowCount || c < sel.Column || c >= sel.Column + sel.ColumnCount)
                Select(r, c, e.Button == MouseButtons.Left && ModifierKeys == Keys.Shift);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int r = Hit(rows, e.Y / zoom), c = Hit(columns, e.X / zoom);
            if (e.Button == MouseButtons.Left && r >= 0 && c >= 0 && (r != endRow || c != endColumn))
                Select(r, c, true);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (Grid.Contains(e.Location) && Hit(rows, e.Y / zoom) >= 0)
                BeginEdit(null);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            top = Math.Max(0, top - e.Delta / 40);
            Invalidate();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return (keyData & ~Keys.Shift) >= Keys.PageUp && (keyData & ~Keys.Shift) <= Keys.Down || keyData == Keys.Tab || keyData == Keys.Enter || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            int r = e.Shift ? endRow : row, c = e.Shift ? endColumn : column, page = Math.Max(1, rows.Count - 2);
            // Ctrl with an arrow key moves one cell like the plain key in this stub, whereas
            // SpreadsheetGear jumps to the edge of the data block as Excel does.
            switch (e.KeyCode)
            {
                case Keys.Up: r--; break;
                case Keys.Down: case Keys.Enter: r++; break;
                case Keys.Left: c--; break;
                case Keys.Right: case Keys.Tab: c++; break;
                case Keys.PageUp: r -= page; break;
                case Keys.PageDown: r += page; break;
                case Keys.Home: c = 0; if (e.Control) r = 0; break;
                case Keys.F2: BeginEdit(null); return;
                case Keys.Delete: Clear(); return;
                default: return;
            }
            e.Handled = true;
            Select(r, c, e.Shift && e.KeyCode != Keys.Enter && e.KeyCode != Keys.Tab);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!char.IsControl(e.KeyChar))
            {
                BeginEdit(e.KeyChar.ToString());
                e.Handled = true;
            }
        }

        private void BeginEdit(string text)
        {
            var ws = Sync();
            if (ws == null)
                return;
            editing = true;
            editor.Text = text ?? ws.Cells[row, column].Formula;
            PlaceEditor();
            editor.Visible = true;
            editor.Focus();
            editor.SelectionStart = editor.Text.Length;
        }

        private void PlaceEditor()
        {
            var rect = CellRect(row, column, row, column);
            editor.Bounds = Rectangle.Round(new RectangleF(rect.X * zoom, rect.Y * zoom, Math.Max(rect.Width, 60) * zoom, rect.Height * zoom));
        }

        private void EditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                EndEdit(false);
            else if ((e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab) && EndEdit(true))
                Select(row + (e.KeyCode == Keys.Enter ? 1 : 0), column + (e.KeyCode == Keys.Tab ? 1 : 0), false);
            else
                return;
            e.SuppressKeyPress = true;
        }

        // Ends a cell edit, writing the text when commit is set; false when the text could not be written.
        internal bool EndEdit(bool commit)
        {
            if (!editing)
                return true;
            editing = false;
            if (commit && !Write(ws => ws.Cells[row, column].Formula = editor.Text))
                return !(editing = true);
            editor.Visible = false;
            Focus();
            return true;
        }

        internal void SetActiveFormula(string text)
        {
            Write(ws => ws.Cells[row, column].Formula = text);
        }

        // Cut (0), copy (1) or paste (2): text in the cell editor, otherwise the selected cells as tab-separated text.
        internal void Clip(int op)
        {
            var ws = Sync();
            if (editing)
            {
                if (op == 0) editor.Cut(); else if (op == 1) editor.Copy(); else editor.Paste();
                return;
            }
            if (ws == null)
                return;
            var sel = Selection(ws);
            if (op < 2)
            {
                var text = new StringBuilder();
                for (int r = 0; r < sel.RowCount; r++)
                    text.Append(string.Join("\t", Enumerable.Range(0, sel.ColumnCount).Select(c => sel[r, c].Text))).Append("\r\n");
                Clipboard.SetText(text.ToString());
                if (op == 0)
                    Clear();
                return;
            }
            var lines = (Clipboard.GetText() ?? "").TrimEnd('\r', '\n').Split('\n');
            Write(w =>
            {
                for (int r = 0; r < lines.Length; r++)
                {
                    var cells = lines[r].TrimEnd('\r').Split('\t');
                    for (int c = 0; c < cells.Length; c++)
                        w.Cells[row + r, column + c].Formula = cells[c];
                }
            });
        }

        internal void Clear()
        {
            Write(ws => Selection(ws).Value = null);
        }

        // Bold (0), italic (1) or underline (2), switched from the active cell's state.
        internal void ToggleFont(int which)
        {
            Write(ws =>
            {
                IFont font = Selection(ws).Font, active = ws.Cells[row, column].Font;
                var on = which == 0 ? active.Bold : which == 1 ? active.Italic : active.UnderlineDefined;
                if (which == 0) font.Bold = !on;
                else if (which == 1) font.Italic = !on;
                else font.Underline = on ? UnderlineStyle.None : UnderlineStyle.Single;
            });
        }

        internal void AutoFit()
        {
            Write(ws => { foreach (IRange c in Selection(ws).Columns) c.AutoFit(); });
        }

        internal void InsertWorksheet()
        {
            Write(ws => workbook.Worksheets.Add().Select());
        }

        // Freezes the rows above and the columns left of the active cell, or unfreezes.
        internal void FreezePanes()
        {
            Write(ws =>
            {
                var info = ws.WindowInfo;
                if (!info.FreezePanes)
                {
                    info.SplitRows = row;
                    info.SplitColumns = column;
                }
                info.FreezePanes = !info.FreezePanes;
            });
        }
    }
}
