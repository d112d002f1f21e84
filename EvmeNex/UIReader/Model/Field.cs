/*
 * Serves as the base for the form's data-input fields, which are configured from XML attributes.
 * CreateInputFieldControls appends rows to a TableLayoutPanel in this order: an optional bold
 * label, then the input row, then a hidden description. The input row holds a select-variable
 * button, a Refedit reference box and a clear button. Subclasses decide the watermark text and
 * which buttons and keyboard input are allowed. The select button copies variables chosen in the
 * form's left list into the reference box. DataField and _form are set only while the controls are
 * built, so RequestFocus and selectVarFromLeftList depend on that step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using QuabeZo_Core;
using System.Globalization;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using EvmeNex.CoreHelper;
using EvmeNex.Table;

namespace EvmeNex.UIReader.Model
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    public abstract class Field
    {

        protected abstract string GetWaterMarkKey();
        protected abstract bool AllowVariableListButton();
        protected abstract bool AllowRefeditButton();
        protected abstract bool AllowKeyboardInput();

        private string _descriptionField;

        private string _labelField;

        private bool _multiField;

        private bool _requiredField;

        private int _MinRows;

        private int _MinCols;

        private readonly Color ColorOptionalFieldName = Color.FromArgb(81, 81, 81);

        private DataInputForm _form;

        [XmlAttribute("ConstSubstitute")]
        public bool ConstSubstitute { get; set; }

        [XmlAttribute("label")]
        public string Label
        {
            get { return this._labelField; }
            set { this._labelField = value; }
        }

        [XmlAttribute("description")]
        public string Description
        {
            get { return this._descriptionField; }
            set { this._descriptionField = value; }
        }

        [XmlAttribute("required")]
        public bool Required
        {
            get { return this._requiredField; }
            set { this._requiredField = value; }
        }
        
        [XmlAttribute("MinRows")]
        [DefaultValue(2)]
        public int MinRows
        {
            get { return this._MinRows; }
            set { this._MinRows = value; }
        }
        [DefaultValue(1)]
        [XmlAttribute("MinCols")]
        public int MinCols
        {
            get { return this._MinCols; }
            set { this._MinCols = value; }
        }
        
        [XmlAttribute("multi")]
        public bool Multi
        {
            get { return this._multiField; }
            set { this._multiField = value; }
        }

        [XmlIgnore]
        public Refedit.Refedit DataField {get; set;}
        
        public void CreateInputFieldControls(DataInputForm form, System.Windows.Forms.TableLayoutPanel panel, ref int varIndex, int formWidthDelta)
        {
            // The label row is added only when the Label key has a localized string.
            if (LocalizationHelper.HasLocalizedString(this.Label))
            {
                panel.RowCount = panel.RowCount + 1;
                panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                // label on Row panel.RowCount
                Label label = new Label()
                {
                    AutoSize = true,
                    Margin = new System.Windows.Forms.Padding(0, 1, 0, 0), 
                    Text = string.Format("{0} {1}", LocalizationHelper.GetLocalizedString(this.Label), 
                        this.Required ? "[*]" : LocalizationHelper.__("in.opt"))
                };
                // varIndex is passed by ref and shared across fields, so each "%d" label takes the
                // next number. Starting at 1, two such fields read 1 and 2.
                if (label.Text.Contains("%d"))
                {
                    label.Text = label.Text.Replace("%d", varIndex.ToString(CultureInfo.InvariantCulture));
                    varIndex += 1;
                }
                label.Font = new Font(label.Font, FontStyle.Bold);
                // Optional fields get a dark grey name; required ones keep the default color and
                // show "[*]".
                if(!Required) label.ForeColor = ColorOptionalFieldName;
                panel.Controls.Add(label, 0, panel.RowCount - 1);
                // The label spans every column so it sits above the whole input row.
                panel.SetColumnSpan(label, panel.ColumnCount);
                form.toolTip.SetToolTip(label, LocalizationHelper.GetLocalizedString(this.Description));
            }
            {
                // Prepare description
                List<Control> description = CreateDescriptionPanel(panel);
                // Prepare input field
                CreateFieldButtonsAndDescr(form, description, panel, formWidthDelta);
                 // Add to panel
                AddControlsToPanel(panel, description);
            }
        }

        public void RequestFocus ()
        {
            DataField.RequestFocus();
        }
        /// <summary>
        /// Adds one row in which the first control goes in column 0 and an optional second one in
        /// column 1. The last control spans all columns, so a single description label fills the
        /// row. A null or empty list adds nothing.
        /// </summary>
        protected void AddControlsToPanel(System.Windows.Forms.TableLayoutPanel panel, List<Control> controls)
        {
            if (controls == null || !controls.Any())
            {
                return;
            }
            panel.RowCount = panel.RowCount + 1;
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            panel.Controls.Add(controls[0], 0, panel.RowCount - 1);
            if (controls.Count > 1)
            {
                panel.Controls.Add(controls[1], 1, panel.RowCount - 1);
            }
            panel.SetColumnSpan(controls[controls.Count - 1], panel.ColumnCount);
        }
        protected List<Control> CreateDescriptionPanel(System.Windows.Forms.TableLayoutPanel panel)
        {
            // Returns null when there is no localized description, which the focus handlers and
            // AddControlsToPanel treat as no description.
            if (!LocalizationHelper.HasLocalizedString(Description))
            {
                return null;
            }
            string descr = LocalizationHelper.GetLocalizedString(Description);
            // The label starts hidden; the reference box's Enter and Leave handlers show and hide
            // it.
            Label label = new Label()
            {
                AutoSize = true,
                Dock = System.Windows.Forms.DockStyle.Fill,
                Margin = new System.Windows.Forms.Padding(0),
                Text = descr,
                Visible = false
            };
            float dpiScale = UIHelper.GetDpiScale(null);
            // At 150% scaling or more the italic font is half a point smaller, for example 8.25
            // becomes 7.75.
            label.Font = new Font(label.Font.FontFamily, label.Font.Size - (dpiScale >= 1.5 ? 0.5f : 0f), FontStyle.Italic);
            return new List<Control>() { label };
        }
        /// <summary>
        /// Builds the input row: the select button in column 0, the reference panel in column 1 and
        /// the clear button in column 2.
        /// </summary>
        protected virtual void CreateFieldButtonsAndDescr(DataInputForm form, List<Control> description, System.Windows.Forms.TableLayoutPanel panel, int formWidthDelta)
        {
            float dpiScale = UIHelper.GetDpiScale(form);
            float wScale = UIHelper.GetDataInputWScale(form);
            int buttonExtraHeight = 5;
            panel.RowCount += 1;
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            Button selectButton = new Button()
            {
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Image = EvmeNex.Properties.Resources.datainput_btn_selectVar16,
                Enabled = AllowVariableListButton(),
                Margin = new Padding(0, 0, 7, 0),
                Size = new Size((int)(50 * wScale), buttonExtraHeight + (int)(21 * dpiScale))
            };
            panel.Controls.Add(selectButton, 0, panel.RowCount - 1);

            // This call assigns DataField, which the clear button and the tool tip calls below
            // depend on.
            Panel refeditCont = CreateRefeditPanel(form, description, this.Multi, form.PrimaryWorkbook, formWidthDelta);

            
            panel.Controls.Add(refeditCont, 1, panel.RowCount - 1);

            // Stored for selectVarFromLeftList, which reads the form's left variable list.
            _form = form;
            
            selectButton.Click += new EventHandler(selectVarFromLeftList);

            Button clearButton = new Button()
            {
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Image = EvmeNex.Properties.Resources.datainput_btn_Clear16,
                Visible = true,
                Margin = new Padding(7, 0, 0, 0),
                Size = new Size((int)(50 * wScale), buttonExtraHeight + (int)(21 * dpiScale))
            };

            // When scaled, both buttons take the height of the Refedit, which is the panel's first
            // child.
            if(dpiScale != 1 && refeditCont.HasChildren)
            {
                selectButton.Height = refeditCont.Controls[0].Height;
                clearButton.Height = refeditCont.Controls[0].Height;
            }
            
            clearButton.Click += delegate(Object sender, EventArgs args)
            {
                this.DataField.Text = "";
            };
            panel.Controls.Add(clearButton, 2, panel.RowCount - 1);
            form.toolTip.SetToolTip(DataField.TextRange, DataField.WaterMarkText);
            form.toolTip.SetToolTip(DataField._selectButton, LocalizationHelper.__("ui.datainput.btn_select"));
            form.toolTip.SetToolTip(selectButton, LocalizationHelper.__("ui.datainput.btn_selectvarlist"));
            form.toolTip.SetToolTip(clearButton, LocalizationHelper.__("ui.datainput.clear"));
        }

        /// <summary>
        /// In multi mode, new selections are appended to the existing references; otherwise the
        /// single selected variable replaces the text.
        /// </summary>
        public void selectVarFromLeftList(object sender, System.EventArgs e)
        {
            if (this.Multi)
            {
                // The comparison ignores case, so a selected address already present in the box in
                // any casing is skipped.
                HashSet<string> existRefs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                List<string> parts = RangeStruct.SplitSheetRefs(this.DataField.ReferenceText, ',', true, true);

                // Make sure variables are not included more than once
                foreach (string c in parts)
                {
                    existRefs.Add(c);
                }
                List<VariableRangeReference> colVars = new List<VariableRangeReference>();
                foreach (VariableRangeReference v in _form.LeftVars.SelectedItems)
                {
                    string refStr = v.GetAddress();
                    if (!existRefs.Contains(refStr))
                    {
                        // Column variables are held back so that runs of neighbouring columns can
                        // be merged below.
                        if (v.Source == VariableRangeSource.Column)
                        {
                            // Append series of column variables as a range instead of individual variables
                            // Individual columns could lead to unexpected results, since selecting multiple 
                            // columns with control key also changes the selection order
                            colVars.Add(v);
                        }
                        else
                        {
                            parts.Add(refStr);
                        }
                    }
                }
                if (colVars.Count > 0)
                {
                    // Merges adjacent columns in list order. Columns 1, 2 and 4 give one range for
                    // 1–2 and another for 4–4.
                    for (int i = 0; i < colVars.Count;)
                    {
                        var r = colVars[i];
                        // i is advanced before the inner loop, so that loop starts at the next
                        // variable and stops on the first one that is not adjacent. The outer loop
                        // has no increment of its own and resumes from there.
                        i++;
                        var cols = r.RangeColumns;
                        for (; i < colVars.Count; i++)
                        {
                            var next = colVars[i].RangeColumns;
                            if (next.X != cols.Y + 1) break;
                            cols.Y = colVars[i].RangeColumns.Y;
                        }
                        // Each merged run is written as a quoted sheet name, "!", and a column
                        // range.
                        parts.Add(RangeStruct.QuoteWorksheetName(r.RangeSheet, true) + "!" + TableHelper.GetColumnsRange(cols.X, cols.Y));
                    }
                }

                // The full list, including the references already in the box, is written back
                // comma-separated.
                this.DataField.ReferenceText = string.Join(",", parts);
            }
            else if (_form.LeftVars.SelectedItem != null)
            {
                // In single mode the first selected variable's address overwrites whatever was in
                // the box.
                VariableRangeReference v = ((VariableRangeReference)_form.LeftVars.SelectedItem);
                this.DataField.ReferenceText = v.GetAddress();
            }
            // The event fires after every click, even when nothing was added.
            if (this.VarSelectionClick != null)
            {
                this.VarSelectionClick(this, System.EventArgs.Empty);
            }
        }

        public event EventHandler VarSelectionClick;

        /// <summary>
        /// Creates the Refedit, assigns it to DataField and wraps it in a fixed-width panel. The
        /// panel's height tracks the text's required height.
        /// </summary>
        private Panel CreateRefeditPanel(DataInputForm form, IEnumerable<Control> description, bool Multi, IWorkbook Workbook, int formWidthDelta)
        {
            float dpiScale = UIHelper.GetDpiScale(form);
            int minPanelHeight = 23;
            if (dpiScale > 1)
            {
                // The minimum height grows with scaling: at dpiScale 1.5 it is 23 + 6 = 29 pixels.
                minPanelHeight += (int)(12 * (dpiScale - 1));
            }
            float wScale = UIHelper.GetDataInputWScale(form);
            // The width is 380 scaled plus formWidthDelta, and never below 310 scaled through
            // MinimumSize.
            int refCtrlWidth = (int)(380 * wScale) + formWidthDelta;

            Panel refeditCont = new Panel()
            {
                AutoSize = false,
                Margin = new Padding(0, 0, 0, 0),
                MaximumSize = new Size(refCtrlWidth, 0),
                MinimumSize = new Size((int)(310 * wScale), 0),
                Size = new Size(refCtrlWidth, minPanelHeight),
                AutoSizeMode = AutoSizeMode.GrowAndShrink
            };
            // The text box is read-only unless the subclass allows keyboard input. The watermark
            // joins the field's hint with the localized required or optional marker.
            this.DataField = new Refedit.Refedit(StatPlusApp.Application)
            {
                Dock = DockStyle.Fill,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                WaterMarkText = string.Format("{0} {1}", LocalizationHelper.GetLocalizedString(this.GetWaterMarkKey()),
                    LocalizationHelper.GetLocalizedString(Required ? "in.req" : "in.opt")),
                CollapseButtonEnabled = AllowRefeditButton(),
                TextRange = { ReadOnly = !AllowKeyboardInput() },
                MultiRange = Multi,
                PrimaryWorkbook = Workbook
            };
            
            // TextChanged event wont fire if text does not change
            refeditCont.Height = Math.Max(DataField.TextRange.GetRequiredHeight(), minPanelHeight);
            // Keeps the panel tall enough for multi-line text, but never below minPanelHeight.
            DataField.TextRange.TextChanged += (object sender, EventArgs args) =>
            {
                refeditCont.Height = Math.Max(DataField.TextRange.GetRequiredHeight(), minPanelHeight);
            };
            // Hides the description when focus leaves. The layout is suspended so the form re-lays
            // out once.
            DataField.TextRange.Leave += (object sender, EventArgs args) =>
            {
                if (description == null) return;
                form.SuspendLayout();
                foreach (var ctrl in description)
                {
                    ctrl.Visible = false;
                }
                form.ResumeLayout(true);
            };
            // Marks this field as the form's active field before showing its description, so this
            // happens even when there is no description.
            DataField.TextRange.Enter += (object sender, EventArgs e) =>
            {
                form.ActiveDataField = this;
                if (description == null) return;
                form.SuspendLayout();
                foreach (var ctrl in description)
                {
                    ctrl.Visible = true;
                }
                form.ResumeLayout(true);
            };
            refeditCont.Controls.Add(DataField);
            return refeditCont;
        }

        /// <summary>
        /// Subclasses build the variable from the user's input; varIndex is shared by ref like the
        /// label numbering.
        /// </summary>
        public abstract TDataInputVariable GetData(DataInputForm form, ref int varIndex, bool writenan);
    }
}
