/*
 * Describes an options window deserialized from XML and turns its fields into rows of a two-column
 * TableLayoutPanel. Three entry points build the rows: CreateAdvancedPanel and LoadAdvancedPanel
 * fill a given table, optionally restoring saved values matched by field name, while
 * CreateAdvancedForm builds a whole AdvancedForm from this window's fields followed by those of a
 * base window. The panel builders take a snapshot of the fields first, and Reset later restores
 * defaults from that snapshot by index. AddControl does the per-field work: it creates the label
 * and control, parses a saved string into the field's value type and decides whether the row is
 * visible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Linq;
using System.Globalization;

namespace EvmeNex.UIReader.Model
{
    /// <summary>
    /// base class for options windows
    /// </summary>
    [global::System.Serializable]
    public class AdvancedWindowBase : ICloneable
    {
        /// <summary>
        /// Holds clones taken by the panel builders; Reset reads defaults from here, so one of
        /// those builders must have run on the same field list first.
        /// </summary>
        private NamedField[] defaultFields;
        private string _labelField;
        /// <summary>
        /// Base window for child windows
        /// </summary>
        [XmlIgnoreAttribute()]
        public AdvancedWindowBase WindowBase;


        /// <summary>
        /// The element names select which field subclass the deserializer creates.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("numberint", typeof(NumberInt))]
        [System.Xml.Serialization.XmlElementAttribute("checkbox", typeof(Checkbox))]
        [System.Xml.Serialization.XmlElementAttribute("list", typeof(AdvancedWindowList))]
        [System.Xml.Serialization.XmlElementAttribute("number", typeof(Number))]
        [System.Xml.Serialization.XmlElementAttribute("string", typeof(StringOpt))]
        public NamedField[] Fields { get; set; }

        /// <summary>
        /// Create copy of window
        /// </summary>
        public object Clone()
        {
            // Only the fields are cloned; the label, base window, form and version are left unset
            // in the copy.
            return new AdvancedWindowBase()
            {
                Fields = Fields.Select(x => (NamedField)x.Clone()).ToArray()
            };
        }
      
        /// <summary>
        /// Label of window
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute("label")]
        public string Label
        {
            get
            {
                return _labelField;
            }
            set
            {
                _labelField = value;
            }
        }
      
        /// <summary>
        /// Main form of window
        /// </summary>
        [XmlIgnoreAttribute()]
        public AdvancedForm Form { get; set; }

        /// <summary>
        /// Require version
        /// </summary>
        [XmlIgnoreAttribute()]
        public string Version { get; set; }

        /// <summary>
        /// Create panel with selected items
        /// </summary>
        public virtual void CreateAdvancedPanel(TableLayoutPanel mainTable, int actionId)
        {
            mainTable.Controls.Clear();
            if (this.Fields != null && this.Fields.Any())
            {
                // The snapshot is taken before any saved value is applied to the fields.
                this.defaultFields = Fields.Select(x => (NamedField)x.Clone()).ToArray();
                AdvancedOptionsMenu options = AdvancedOptionsData.Instance.GetMenuItem(actionId);
                AdvancedOptionsItem savedItem = null;
                string userVersion = AdvancedOptionsData.Instance.Version;
                // WindowBase must be set at this point. Saved values are applied only when the
                // stored options version equals the current one; a version mismatch, or no menu
                // for actionId, falls back to plain controls.
                string curVersion = this.WindowBase.Version.ToString(new CultureInfo("en-US"));
                for (int i = 0; i < this.Fields.Length; i++)
                {
                    savedItem = null;
                    if (options != null && userVersion == curVersion)
                    {
                        // The first saved item with the field's name wins; if none matches,
                        // savedItem stays null and the control keeps its own value.
                        for (int j = 0; j < options.ItemList.Length; j++)
                        {
                            if (options.ItemList[j].Name == Fields[i].Name)
                            {
                                savedItem = options.ItemList[j];
                                break;
                            }
                        }
                        AddControl(this.Fields[i], mainTable, savedItem);
                    }
                    else AddControl(this.Fields[i], mainTable);
                }
            }
        }

        /// <summary>
        /// Load main window of advanced window
        /// </summary>
        public void LoadAdvancedPanel(TableLayoutPanel mainTable, AdvancedOptionsMenu optionsMenu)
        {
            // Layout is suspended while all the rows are rebuilt and resumed once at the end.
            mainTable.SuspendLayout();
            mainTable.Controls.Clear();
            AdvancedOptionsItem savedItem = null;
            if (this.Fields != null && this.Fields.Any())
            {
                this.defaultFields = Fields.Select(x => (NamedField)x.Clone()).ToArray();
                for (int i = 0; i < this.Fields.Length; i++)
                {
                    savedItem = null;
                    // optionsMenu is used without a null check, so it must not be null; the first
                    // item whose name matches is used.
                    for (int k = 0; k < optionsMenu.ItemList.Length; k++)
                    {
                        if (optionsMenu.ItemList[k].Name == Fields[i].Name)
                        {
                            savedItem = optionsMenu.ItemList[k];
                            break;
                        }
                    }
                    AddControl(this.Fields[i], mainTable, savedItem);
                }
            }
            mainTable.ResumeLayout(true);
        }
      
        /// <summary>
        /// Reset values parameters of window
        /// </summary>
        public void Reset(TableLayoutPanel mainTable)
        {
            if (this.Fields != null && this.Fields.Any())
            {
                for (int i = 0; i < this.Fields.Length; i++)
                {
                    // List fields get their default unboxed as int, so their DefaultValue must
                    // hold an int; other fields take the object as it is.
                    if (Fields[i] is AdvancedWindowList)
                        Fields[i].SetValue((int)defaultFields[i].DefaultValue);
                    else
                        Fields[i].SetValue(defaultFields[i].DefaultValue);
                }
            }
        }

        protected void AddSeparator(TableLayoutPanel panel)
        {
            // A maximum height of 3 with width 0, meaning no width limit, reduces the group box to
            // a thin horizontal line.
            GroupBox separator = new GroupBox()
                {
                    Dock = DockStyle.Top,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    MaximumSize = new Size(0, 3)
                };
            // The row count grows before the add so the separator lands in the new last row, in
            // column 0, spanning both columns.
            panel.RowCount++;
            panel.Controls.Add(separator, 0, panel.RowCount - 1);
            panel.SetColumnSpan(separator, 2);
            panel.RowStyles.Add(new RowStyle());
        }

        /// <summary>
        /// Create advanced form
        /// </summary>
        /// <param name="advancedWindowBase">window structure used to create the form</param>
        public virtual void CreateAdvancedForm(AdvancedWindowBase advancedWindowBase)
        {
            WindowBase = advancedWindowBase;
            Form = new AdvancedForm();
            // The column widths match AddControl: labels size themselves and controls are given
            // 185 pixels.
            Form.mainDataPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            Form.mainDataPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 185));
            if (this.Fields != null && this.Fields.Any())
            {
                for (int i = 0; i < this.Fields.Length; i++)
                {
                    AddControl(this.Fields[i], Form.mainDataPanel);
                }
                // The separator appears only when the window has its own fields, dividing them
                // from the base window's fields.
                AddSeparator(Form.mainDataPanel);
                
            }
            // WindowBase.Fields is read without a null check, so the base window must have fields.
            for (int i = 0; i < this.WindowBase.Fields.Length; i++)
            {
                AddControl(this.WindowBase.Fields[i], Form.mainDataPanel);
            }

            Form.Text = LocalizationHelper.GetLocalizedString((Fields == null || Fields.Length == 0) ? WindowBase.Label : Label);
        }

        /// <summary>
        /// Add option items to GUI
        /// </summary>
        protected void AddControl(NamedField field, TableLayoutPanel mainTable, AdvancedOptionsItem latestValue = null)
        {
            string translated = LocalizationHelper.GetLocalizedString(field.Name);
            // Each call raises RowCount by one and fills that new last row.
            mainTable.RowCount++;
            
            // Fields with Indent 1 get NamedField.INDENT_SYMBOL prefixed to their label text.
            Label label = new Label()
            {
                AutoSize = true,
                Anchor = AnchorStyles.Left,
                Text = field.Indent == 1 ? string.Format("{0}{1}", NamedField.INDENT_SYMBOL, translated) : translated
            };
            Control control = field.GetControl();
            control.Width = 185;
            label.Margin = control.Margin;
            // The field's type decides both the layout and how a saved string is parsed: bool for
            // checkboxes, double for numbers, raw text for strings and int for everything else. A
            // value that fails to parse is ignored.
            if (field is Checkbox)
            {
                label.Margin = new Padding(control.Margin.Left, 4, control.Margin.Right, 0);
                control.Margin = new Padding(control.Margin.Left, 0, control.Margin.Right, 0);
                // When DPI scaling is above 100%, checkboxes get 4 extra pixels of height.
                if (UIHelper.GetDpiScale(mainTable) > 1)
                    control.Height += 4;
                control.Anchor = AnchorStyles.Left;
                bool tmp;
                if(latestValue!=null && bool.TryParse(latestValue.Value,out tmp))
                {
                    field.SetValue(tmp);
                }
            }
            else if (field is Number)
            {
                control.Dock = DockStyle.Fill;
                double tmp;
                if(latestValue!=null && double.TryParse(latestValue.Value,out tmp))
                {
                    field.SetValue(tmp);
                }
                
            }
            else if (field is StringOpt)
            {
                control.Dock = DockStyle.Fill;
                if (latestValue != null)
                {
                    field.SetValue(latestValue.Value);
                }
            }
            else
            {
                control.Dock = DockStyle.Top;
                int tmp;
                if (latestValue != null && int.TryParse(latestValue.Value, out tmp))
                {
                    field.SetValue(tmp);
                }
            }
            RowStyle rowStyle = new RowStyle();
            // A field whose PlatformDisabled contains "numbers" is hidden in a zero-height row
            // when the application lacks combined-chart support.
            if (!String.IsNullOrWhiteSpace(field.PlatformDisabled) && field.PlatformDisabled.Contains("numbers") && !StatPlusApp.Application.SupportsCombinedChart)
            {
                rowStyle.SizeType = SizeType.Absolute;
                rowStyle.Height = 0;
                control.Visible = false;
            }
            control.AutoSize = false;
            // The width was set to 185 above, so the wide branch runs only if the control kept a
            // larger width. In that case the label and control share one panel spanning both
            // columns, with the control right-aligned.
            if (control.Width <= 185)
            {
                mainTable.Controls.Add(label, 0, mainTable.RowCount - 1);
                mainTable.Controls.Add(control, 1, mainTable.RowCount - 1);
            }
            else 
            { 
                Panel pnl = new Panel(); 
                pnl.Dock = DockStyle.Top; 
                // A hidden control leaves a zero-height panel.
                pnl.Height = control.Visible ? control.Height + control.Margin.Vertical : 0;  
                control.Dock = DockStyle.None; 
                control.Anchor = AnchorStyles.Right; 
                control.Left = pnl.Width - control.Width; 
                pnl.Controls.Add(label);
                pnl.Controls.Add(control); 
                mainTable.Controls.Add(pnl, 0, mainTable.RowCount - 1);
                mainTable.SetColumnSpan(pnl, 2);
            }
            // One RowStyle is added per row so the styles keep in step with RowCount.
            mainTable.RowStyles.Add(rowStyle);
        }

        protected static void SetText(Control control)
        {
            // The text is replaced only when a localized string exists for the control's name;
            // otherwise the control keeps its current text.
            if (LocalizationHelper.HasLocalizedString(control.Name))
            {
                control.Text = LocalizationHelper.GetLocalizedString(control.Name);
            }
        }

        
    }
}
