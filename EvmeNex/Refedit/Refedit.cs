using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvmeNex.Table;

namespace EvmeNex.Refedit
{
    /// <summary>
    /// A reference box with a select button. The button collapses the form around this control and
    /// enables the host, so cells can be selected there; the host's selection is written into the
    /// box until the button is clicked again or Enter is pressed, which restores the form and
    /// disables the host again.
    /// </summary>
    public class Refedit : UserControl
    {
        private readonly ITableApplication<IRange> _application;
        private readonly Timer _timer = new Timer { Interval = 200 };
        public readonly Button _selectButton;

        private Form _form;
        private Control _parent;
        private Control[] _hidden;
        private Size _formSize;
        private bool _formAutoSize;
        private bool _moveAfterReturn;
        private string _startText;
        private string _lastSelection;

        public Refedit(ITableApplication<IRange> application)
        {
            _application = application;
            TextRange = new TextBoxWaterMark { Dock = DockStyle.Fill };
            _selectButton = new Button { Dock = DockStyle.Right, Width = 26, Image = Properties.Resources.dropdown_triangle20 };
            // Fill is added first so that it is docked last, beside the button.
            Controls.Add(TextRange);
            Controls.Add(_selectButton);
            _selectButton.Click += (s, e) => Collapse(_form == null);
            // Read-only boxes report the list left after a reference is deleted.
            TextRange.OnReferenceTextChange += (s, e) => ReferenceText = e.Value;
            _timer.Tick += (s, e) => FollowSelection();
        }

        public TextBoxWaterMark TextRange { get; }

        public CollapseStyle CollapseStyle { get; set; } = CollapseStyle.CollapseFormAndFitCellSelector;

        public ReferenceStyle ReferenceStyle { get; set; }

        /// <summary>
        /// A new selection is appended after a comma instead of replacing the references.
        /// </summary>
        public bool MultiRange { get; set; }

        /// <summary>
        /// Selections in another workbook get the workbook name in their reference.
        /// </summary>
        public IWorkbook PrimaryWorkbook { get; set; }

        public string WaterMarkText
        {
            get => TextRange.WaterMarkText;
            set => TextRange.WaterMarkText = value;
        }

        public bool CollapseButtonEnabled
        {
            get => _selectButton.Enabled;
            set => _selectButton.Enabled = value;
        }

        /// <summary>
        /// The references without the line breaks that wrapping puts in a read-only box.
        /// </summary>
        public string ReferenceText
        {
            get => TextRange.Text.Replace("\r", "").Replace("\n", "");
            set => TextRange.Text = value;
        }

        /// <summary>
        /// The box text as shown, line breaks included.
        /// </summary>
        public override string Text
        {
            get => TextRange.Text;
            set => TextRange.Text = value;
        }

        public void RequestFocus()
        {
            TextRange.Focus();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (_form != null && keyData == Keys.Enter)
            {
                Collapse(false);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// CollapseFormOnly shrinks the form to this control, CollapseFormAndFitCellSelector keeps
        /// the form width and stretches this control over it, None leaves the form as it is.
        /// </summary>
        private void Collapse(bool collapse)
        {
            if (collapse)
            {
                _form = FindForm();
                _parent = Parent;
                if (CollapseStyle != CollapseStyle.None)
                {
                    _formAutoSize = _form.AutoSize;
                    _formSize = _form.ClientSize;
                    _hidden = _form.Controls.Cast<Control>().Where(c => c.Visible).ToArray();
                    var size = new Size(CollapseStyle == CollapseStyle.CollapseFormOnly ? Width : _formSize.Width, Height);
                    _form.AutoSize = false;
                    foreach (var c in _hidden)
                        c.Visible = false;
                    Parent = _form;
                    _form.ClientSize = size;
                }
                // Enter in the host must not move the selection away while selecting.
                _moveAfterReturn = _application.MoveAfterReturn;
                _application.MoveAfterReturn = false;
                _application.Enable();
                _startText = ReferenceText;
                _lastSelection = string.Join(",", SelectionAddresses());
                TextRange.IsCollapsedMode = true;
                _timer.Start();
                return;
            }
            _timer.Stop();
            TextRange.IsCollapsedMode = false;
            _application.MoveAfterReturn = _moveAfterReturn;
            _application.Disable();
            if (CollapseStyle != CollapseStyle.None)
            {
                Parent = _parent;
                foreach (var c in _hidden)
                    c.Visible = true;
                _form.ClientSize = _formSize;
                _form.AutoSize = _formAutoSize;
            }
            _form = null;
            TextRange.Focus();
        }

        /// <summary>
        /// Writes a changed host selection into the box: it replaces the references present when
        /// the form collapsed, or with MultiRange is added to them unless already listed.
        /// </summary>
        private void FollowSelection()
        {
            var addresses = SelectionAddresses();
            var joined = string.Join(",", addresses);
            if (addresses.Count == 0 || joined == _lastSelection) return;
            _lastSelection = joined;
            var parts = MultiRange ? RangeStruct.SplitSheetRefs(_startText, ',', true, true) : new List<string>();
            parts.AddRange(addresses.Where(a => !parts.Contains(a, StringComparer.OrdinalIgnoreCase)));
            ReferenceText = string.Join(",", parts);
        }

        /// <summary>
        /// One quoted sheet reference per area of the selection; none while the host has no
        /// selection to give.
        /// </summary>
        private List<string> SelectionAddresses()
        {
            try
            {
                var selection = _application.Selection;
                var sheet = selection.Worksheet;
                var book = sheet.Workbook.Name;
                var otherBook = PrimaryWorkbook != null && book != PrimaryWorkbook.Name;
                bool rowAbs = ReferenceStyle == ReferenceStyle.Absolute || ReferenceStyle == ReferenceStyle.ColumnRelative;
                bool colAbs = ReferenceStyle == ReferenceStyle.Absolute || ReferenceStyle == ReferenceStyle.RowRelative;
                return RangeStruct.SplitSheetRefs(selection.GetAddress(rowAbs, colAbs, false), ',', true, true)
                    .Select(a => new RangeStruct(a) { Worksheet = sheet.Name, Workbook = book }.ExternalAddress(true, otherBook)).ToList();
            }
            catch
            {
                return new List<string>();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
