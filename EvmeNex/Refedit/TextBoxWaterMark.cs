/*
 * A WinForms TextBox that paints placeholder text in its own color while empty. When read-only, it
 * treats its text as comma-separated references: clicks and arrow keys select one whole reference,
 * and Delete or Backspace raises OnReferenceTextChange with the text that would remain. Setting
 * Text on a read-only box re-wraps it at commas to fit the width left of PaddingRight.
 * ForceRepaint then resends a native font and sets the edit rectangle with EM_SETRECT. The
 * placeholder flag is re-evaluated on TextChanged, LostFocus, DoubleClick and control creation,
 * and OnPaint reads it to choose what to draw.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EvmeNex.Refedit
{
    public class TextBoxWaterMark : TextBox
    {
        string _waterMarkText = string.Empty;
        Color _waterMarkColor = SystemColors.GrayText;
        /// <summary>
        /// Set only by PlaceholderEnable; OnPaint draws the watermark when true and the text
        /// otherwise.
        /// </summary>
        bool _waterMarkTextEnabled = false;

        /// <summary>
        /// Win32 message that sets the formatting rectangle of a multiline edit control, used to
        /// keep text out of the right padding.
        /// </summary>
        private const int EM_SETRECT = 0xb3;
        /// <summary>
        /// Swallowed in WndProc while read-only, so the native edit control never sees the
        /// double-click.
        /// </summary>
        private const int WM_LBUTTONDBLCLK = 0x0203;

        /// <summary>
        /// Sequential layout with four ints in Left, Top, Right, Bottom order matches the Win32
        /// RECT that EM_SETRECT reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public readonly int Left;
            public readonly int Top;
            public readonly int Right;
            public readonly int Bottom;

            private RECT(int left, int top, int right, int bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }

            /// <summary>
            /// Takes edges, not size: Rectangle(0, 0, 100, 20) becomes Left 0, Top 0, Right 100,
            /// Bottom 20.
            /// </summary>
            public RECT(Rectangle r)
                : this(r.Left, r.Top, r.Right, r.Bottom)
            {
            }
        }

        [DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern int SendMessageRefRect(IntPtr hWnd, uint msg, int wParam, ref RECT rect);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        // The native font last given to the edit control. It is deleted once the control has been
        // given the next one, or when the box is disposed.
        IntPtr _hFont = IntPtr.Zero;

        /// <summary>
        /// Creates a new native font from Font on every call and deletes the previous one only
        /// after the control holds the new one. The inequality check keeps the handle just sent
        /// from being deleted.
        /// </summary>
        private void SendFont()
        {
            IntPtr old = _hFont;
            _hFont = this.Font.ToHfont();
            SendMessage(this.Handle, 0x0030 /*WM_SETFONT*/, _hFont, IntPtr.Zero);
            if (old != IntPtr.Zero && old != _hFont)
                DeleteObject(old);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Multiline is forced because EM_SETRECT is only processed by multiline edit controls;
            // UserPaint is turned on so OnPaint runs until ForceRepaint decides otherwise.
            this.Multiline = true;
            this.SetStyle(ControlStyles.UserPaint, true);
            Placeholder_CheckAndRepaint(null, null);
        }

        public override string Text
        {
            get => base.Text;
            set
            {
                // base.Text is set first so a non-read-only box keeps the value as given;
                // DoWordWrap overwrites it for read-only boxes.
                base.Text = value;

                if (this.ReadOnly)
                {
                    DoWordWrap(value);
                }

                ForceRepaint();
            }
        }

        /// <summary>
        /// Greedy wrap: each piece is measured together with the current line, and a line break is
        /// emitted before it once the line would exceed the width. A single piece wider than the
        /// box stays alone on its line because an empty line is never broken. Commas stay at line
        /// ends, so "A,B,C" may become "A,B," and "C". With one piece or fewer, the value is stored
        /// unchanged.
        /// </summary>
        private void DoWordWrap(string value)
        {
            // A 1x1 bitmap supplies a Graphics object for measuring only.
            var bitmap = new Bitmap(1, 1);
            var g = Graphics.FromImage(bitmap);
            int textboxWidth = this.Width - this._paddingRight - 2;

            var splitRefs = RangeStruct.SplitSheetRefs(value, ',', true, true);

            if (splitRefs.Count > 1)
            {
                var retContent = new System.Text.StringBuilder();
                var curLine = new System.Text.StringBuilder();
                base.Text = "";

                for (int i = 0; i < splitRefs.Count; i++)
                {
                    // The width measured excludes the comma appended after the piece.
                    var textMeasure = g.MeasureString(curLine.ToString() + splitRefs[i], this.Font);
                    int curLineWidth = (int)textMeasure.Width;
                    if (curLineWidth > textboxWidth && curLine.Length != 0)
                    {
                        retContent.Append(curLine).AppendLine();
                        curLine.Clear();
                    }
                    curLine.Append(splitRefs[i]);

                    if (i < splitRefs.Count - 1)
                    {
                        curLine.Append(',');
                    }
                }

                base.Text = retContent.ToString() + curLine.ToString();
            }
            else
            {
                base.Text = value;
            }
            g.Dispose();
            bitmap.Dispose();
        }

        public string WaterMarkText
        {
            get => _waterMarkText;
            set
            {
                _waterMarkText = value;
                Invalidate();
            }
        }

        int _paddingRight = 0;

        public int PaddingRight
        {
            get => _paddingRight;
            set
            {
                // The rectangle spans the full height and stops PaddingRight pixels short of the
                // right edge.
                _paddingRight = value;
                // Need to set Rectangle in parent width - padding
                var rect = new Rectangle(0, 0, this.Width - _paddingRight, this.Height);
                var r = new RECT(rect);
                SendMessageRefRect(this.Handle, EM_SETRECT, 0, ref r);
            }
        }

        /// <summary>
        /// Because of multiline textbox
        /// </summary>
        /// <returns></returns>
        public int GetRequiredHeight()
        {
            // An empty box measures a fixed sample string, so it keeps a one-line height. With a
            // measured height of 15 and a DPI scale of 1.5, the result is 8 + 15 + 4 = 27.
            var bitmap = new Bitmap(1, 1);
            var g = Graphics.FromImage(bitmap);
            string testString = string.IsNullOrEmpty(this.Text) ? "Select [variable]." : this.Text;
            int height = 8 + (int)g.MeasureString(testString, this.Font).Height;

            var scale = UIHelper.GetDpiScale(null);
            height += (int)(3 * scale);

            g.Dispose();
            bitmap.Dispose();
            return height;
        }

        public void ForceRepaint()
        {
            // UserPaint stays on only while the box is empty, so non-empty text is drawn by the
            // native edit control and the watermark by OnPaint.
            this.SetStyle(ControlStyles.UserPaint, string.IsNullOrEmpty(this.Text));
            try
            {
                SendFont();
            }
            catch { }
            this.Refresh();

            // Unlike PaddingRight, the rectangle height here comes from GetRequiredHeight rather
            // than the control height.
            var rect = new Rectangle(0, 0, this.Width - _paddingRight, GetRequiredHeight());
            var r = new RECT(rect);
            try
            {
                SendMessageRefRect(this.Handle, EM_SETRECT, 0, ref r);
            }
            catch { }
        }

        protected override void OnPaint(PaintEventArgs args)
        {
            // This override only runs while UserPaint is set, which ForceRepaint limits to an
            // empty Text.
            base.OnPaint(args);

            Graphics g = args.Graphics;
            if (_waterMarkTextEnabled)
                using (var brush = new SolidBrush(_waterMarkColor))
                    g.DrawString(this.WaterMarkText, this.Font, brush, new PointF(0, 0));
            else
            {
                // `Bottom` is also painted SystemColors.ControlText
                var bounds = new Rectangle(Point.Empty, this.Size);
                // Text is clipped to the same width the edit rectangle leaves, keeping it out of
                // the padding.
                bounds.Width -= this.PaddingRight;
                g.DrawString(this.Text, this.Font, SystemBrushes.ControlText, bounds);
            }

            g.Dispose();
            SendFont();
        }

        /// <summary>
        /// Event occurs when a change in this texbox is required.
        /// </summary>
        public event EventHandler<EventArgsString> OnReferenceTextChange;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDBLCLK && this.ReadOnly)
                return;

            base.WndProc(ref m);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Clicks only snap to a whole reference in read-only mode.
            if (this.ReadOnly == false) return;

            RefreshSelection();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (this.ReadOnly == false) return;

            try
            {
                if (e.KeyCode == Keys.Left)
                {
                    // Moving one character before the current selection makes RefreshSelection
                    // pick the preceding reference.
                    this.SelectionStart -= 1;
                    RefreshSelection();
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Right)
                {
                    // User selects next ref
                    this.SelectionStart = this.SelectionStart + this.SelectedText.Length + 1;
                    // Jumping past the selected text and its comma lands the caret inside the next
                    // reference.
                    RefreshSelection();
                    e.Handled = true;
                }

                // Vertical movement is suppressed so the caret cannot leave reference boundaries
                // by line.
                if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                {
                    e.Handled = true;
                }

                // User deletes
                if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                {
                    RemoveSelectedRef();
                }
            }
            catch { }
        }

        /// <summary>
        /// The box's Text is not changed here; the subscriber receives the proposed value. For
        /// "A,B,C" with B selected (start 2, length 1), "A," plus Substring(4) gives "A,C". With C
        /// selected, nothing follows, so "A,B," is trimmed to "A,B".
        /// </summary>
        private void RemoveSelectedRef()
        {
            if (this.SelectionLength <= 0)
                return;

            string val = this.Text.Substring(0, this.SelectionStart);
            if (this.SelectionStart + this.SelectionLength + 1 < this.Text.Length)
            {
                // The extra +1 skips the comma that follows the removed reference.
                val += this.Text.Substring(this.SelectionStart + this.SelectionLength + 1);
            }
            val = val.TrimEnd(new[] { ',' });

            this.OnReferenceTextChange?.Invoke(this, new EventArgsString(val));
        }

        /// <summary>
        /// When true, RefreshSelection does nothing, so clicks and arrows no longer snap to
        /// references.
        /// </summary>
        public bool IsCollapsedMode { get; set; } = false;

        /// <summary>
        /// Holds the caret index last handled by RefreshSelection, after 0 has been raised to 1.
        /// </summary>
        int _lastCaretIndex = 0;

        private void RefreshSelection()
        {
            try
            {
                if (IsCollapsedMode)
                    return;

                int caretIndex = this.SelectionStart;

                // Avoid calling this method twice when the selection doesn't change
                if (_lastCaretIndex == caretIndex)
                    return;
                if (caretIndex == 0)
                    caretIndex = 1;
                _lastCaretIndex = caretIndex;

                string val = this.Text;
                int start = 0;
                int end = val.Length;

                // Offsets assume each piece is followed by exactly one separator character in
                // Text.
                var splitRefs = RangeStruct.SplitSheetRefs(val, ',', true, false);
                int cur = 0;
                for (int i = 0; i < splitRefs.Count; i++)
                {
                    int length = splitRefs[i].Length;
                    // Found when Start+Length is bigger than the char index. 
                    // This has the least number of useless characters
                    if (cur + length >= caretIndex)
                    {
                        start = cur;
                        end = cur + length;
                        break;
                    }

                    cur += length + 1;
                }

                // An empty reference, or no pieces at all, leaves the selection unchanged.
                if (end - start > 0)
                {
                    this.Select(start, end - start);
                }
            }
            catch { }
        }

        void JoinEvents(bool join)
        {
            // Passing false detaches nothing; it simply returns.
            if (!join) return;

            this.TextChanged += new EventHandler(Placeholder_CheckAndRepaint);
            this.LostFocus += new EventHandler(Placeholder_CheckAndRepaint);
            this.DoubleClick += new EventHandler(Placeholder_CheckAndRepaint);
        }

        private void Placeholder_CheckAndRepaint(object sender, EventArgs args)
        {
            // Shared handler for all three events and for OnCreateControl, where the sender and
            // args are unused.
            PlaceholderEnable(string.IsNullOrEmpty(this.Text));
        }

        private void PlaceholderEnable(bool enable)
        {
            _waterMarkTextEnabled = enable;
            // Refresh repaints immediately, so OnPaint sees the new flag.
            this.Refresh();
        }

        public TextBoxWaterMark()
        {
            JoinEvents(true);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The edit control is gone with the base dispose, so its last native font can go too.
            if (_hFont != IntPtr.Zero)
            {
                try
                {
                    // Runs after base.Dispose, when no edit control still uses the font; zeroing
                    // the handle prevents a second deletion on repeated Dispose.
                    DeleteObject(_hFont);
                }
                catch { }
                _hFont = IntPtr.Zero;
            }
        }
    }
}
