/*
 * Builds the settings dialog from the fields described in XML and links it to the stored
 * preferences. CreateAdvancedForm is the entry point. It replaces Fields with FieldsCustom, lays
 * out the rows through CreateFormFromXML, then fills the preference dictionary with defaults,
 * pushes the stored values into every field and adds the OK, Cancel and hidden help buttons. Every
 * preference pass walks FieldsCustom followed by the base window's fields, keyed by field name, so
 * both sets share one dictionary in PreferencesHelper.Preferences. LoadPreferences runs the same
 * default-filling pass without a form and then hands the data to the fields that act as settings
 * elements.
 */
using EvmeNex.UIReader;
using EvmeNex.UIReader.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace EvmeNex
{
    #pragma warning disable 1591
    [Serializable]
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    public class SettingsWindowBase : AdvancedWindowBase
    {
        /// <summary>
        /// Each XML element name maps to its own field type, so the deserializer creates the
        /// matching subclass in document order; the layout code depends on that order by index.
        /// </summary>
        [XmlElement("locslist", typeof(LocsList))]
        [XmlElement("fontslist", typeof(FontsList))]
        [XmlElement("newbook", typeof(NewWorkBook))]
        [XmlElement("fontsize", typeof(FontSize))]
        public NamedField[] FieldsCustom { get; set; }

        /// <summary>
        /// Lays out the dialog rows in a fixed order. The own fields come first: entry 0, a
        /// separator and the data heading, then entries 1 and 2 side by side as the font row, then
        /// entries 3 onward, so a non-empty list needs at least three entries. The base window's
        /// fields follow, with their last two placed under the statistics heading between
        /// separators.
        /// </summary>
        private void CreateFormFromXML(AdvancedWindowBase advancedWindowBase)
        {
            WindowBase = advancedWindowBase;
            Form = new AdvancedForm();
            Form.mainDataPanel.Padding = new Padding(5);
            // The two columns split the table width 60/40; the font row uses both columns and the
            // headings span both.
            Form.mainDataPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            Form.mainDataPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));

            if (this.Fields != null && this.Fields.Any())
            {
                AddControl(Fields[0], Form.mainDataPanel);
                AddSeparator(Form.mainDataPanel);
                AddGroupTitle((LocalizationHelper.GetLocalizedString("opts.category.datainout")), Form.mainDataPanel);
                AddFontRow();
                // Starts at 3 because AddFontRow has already placed entries 1 and 2.
                for (int i = 3; i < Fields.Length; i++)
                {
                    AddControl(this.Fields[i], Form.mainDataPanel);
                }
            }
            // Covers all base fields except the last two; for example, with 7 base fields, indices
            // 0 to 4 go here and indices 5 and 6 go below the statistics heading.
            for (int i = 0; i < this.WindowBase.Fields.Length - 2; i++)
            {
                AddControl(this.WindowBase.Fields[i], Form.mainDataPanel);
            }
            AddSeparator(Form.mainDataPanel);
            AddGroupTitle(LocalizationHelper.GetLocalizedString("opts.stat"), Form.mainDataPanel);
            for (int i = WindowBase.Fields.Length - 2; i < WindowBase.Fields.Length; i++)
            {
                AddControl(this.WindowBase.Fields[i], Form.mainDataPanel);
            }
            AddSeparator(Form.mainDataPanel);

            // The title key comes from this window's label, falling back to the base window's
            // label when there are no own fields.
            Form.Text = LocalizationHelper.GetLocalizedString((this.Fields == null || this.Fields.Length == 0) ? WindowBase.Label : this.Label);
            
        }

        private void AddFontRow()
        {
            // Builds the font row: index 1 in column 1 filling its cell, index 2 in column 2
            // anchored right at width 80. Both go in one row because the table's RowCount is
            // raised on the first pass only.
            for (int i = 1; i < 3; i++)
            {
                // Each pass wraps a label and its control in a two-column inner table, which is
                // placed in column i of the main table.
                TableLayoutPanel pnl = new TableLayoutPanel();
                pnl.Height = 25;
                pnl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                pnl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

                string translated = LocalizationHelper.GetLocalizedString(Fields[i].Name);
                if (i == 1)
                    Form.mainDataPanel.RowCount++;
                Label label = new Label()
                {
                    AutoSize = true,
                    Anchor = AnchorStyles.Left,
                    Text = translated,
                    Margin = new Padding(0)
                };
                pnl.Controls.Add(label, 0, Form.mainDataPanel.RowCount - 1);
                // Freezing the measured size as the minimum keeps the label from shrinking below
                // its text width during later layout.
                label.MinimumSize = label.Size;

                Control control = Fields[i].GetControl();
                control.AutoSize = true;
                control.Anchor = AnchorStyles.Left;
                if (i == 1)
                {
                    control.Dock = DockStyle.Fill;
                    pnl.Dock = DockStyle.Fill;
                    // The control column takes all the remaining width, so the first field
                    // stretches across its cell.
                    pnl.ColumnStyles[1] = new ColumnStyle(SizeType.Percent, 100);
                }
                if (i == 2)
                {
                    control.Width = 80;
                    pnl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                    // The width is the sum of both parts plus their horizontal margins; for
                    // example, an 80-wide control beside a 40-wide label, each with 3+3 margins,
                    // gives 132.
                    pnl.Width = control.Width + label.Width + control.Margin.Horizontal + label.Margin.Horizontal;
                    pnl.Height = control.Height + control.Margin.Vertical * 2;
                }
                pnl.Controls.Add(control, 1, Form.mainDataPanel.RowCount - 1);
                Form.mainDataPanel.Controls.Add(pnl, i, Form.mainDataPanel.RowCount - 1);

                // RowStyles can lag behind RowCount, so placeholder styles are appended until
                // index RowCount - 1 exists for the assignment below.
                while (Form.mainDataPanel.RowCount != Form.mainDataPanel.RowStyles.Count)
                {
                    Form.mainDataPanel.RowStyles.Add(new RowStyle());
                }
                // The row gets an absolute height, and the second pass overwrites the first; for
                // example, a 23-high control with 3+3 margins makes the panel 23 + 12 = 35 and the
                // row 35 + 6 + 2 = 43.
                Form.mainDataPanel.RowStyles[Form.mainDataPanel.RowCount - 1] = new RowStyle(SizeType.Absolute, pnl.Height + control.Margin.Vertical + 2);
            }
        }

        /// <summary>
        /// Adds a bold heading row that spans both columns of the main table.
        /// </summary>
        private void AddGroupTitle(string title, TableLayoutPanel mainTable)
        {
            UIHelper.GetDpiScale(Form);
            // Raising RowCount first makes RowCount - 1 the new row that receives the header.
            Form.mainDataPanel.RowCount++;
            Label header = new Label()
            {
                Dock = DockStyle.Top,
                Anchor = AnchorStyles.Left,
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                Text = title
            };
            header.Font = new System.Drawing.Font(header.Font, System.Drawing.FontStyle.Bold);
            mainTable.Controls.Add(header, 0, Form.mainDataPanel.RowCount - 1);
            mainTable.SetColumnSpan(header, 2);
            header.Top = 1;
            header.MinimumSize = header.Size;
            // Turning AutoSize on and then off sizes the label to its text once and then fixes it,
            // so the width set next is kept.
            header.AutoSize = true;
            header.AutoSize = false;
            // The header takes 80% of the table's current width; for example, a 400-pixel table
            // gives 320.
            header.Width = mainTable.Width * 8 / 10;
            mainTable.RowStyles.Add(new RowStyle());
        }

        public override void CreateAdvancedForm(AdvancedWindowBase advancedWindowBase)
        {
            // FieldsCustom replaces the inherited Fields, so the layout in CreateFormFromXML works
            // on the custom field list.
            this.Fields = this.FieldsCustom;
            this.CreateFormFromXML(advancedWindowBase);

            // The help button is square, sized to the OK button's height.
            int buttonSize = Form.ok.Height;
            Button help = new Button()
            {
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left,
                AutoSize = true,
                Size = new System.Drawing.Size(buttonSize, buttonSize),
                Text = "    "
            };
            help.Image = UIHelper.getResourceImageForCmd("cmd_help", 16);
            help.Click += (sender, args) =>
            {
                HelpLocReader.OpenHelpByID(10101);
            };
            help.Hide();

            // If parsing the stored preferences fails, force is true and every field's default
            // overwrites the dictionary; otherwise only missing names are filled. The preferences
            // are saved only when at least one entry was written.
            bool force = !PreferencesHelper.ParsePreferences();
            if (GetDefaultsFromWindowBase(WindowBase, ref PreferencesHelper.Preferences, force) > 0)
        {
                PreferencesHelper.SavePrefs ();
            }

            foreach (NamedField field in FieldsCustom.Concat(WindowBase.Fields))
        {
                object currentValue;
                if (PreferencesHelper.Preferences.Data.TryGetValue (field.Name, out currentValue))
            {
                    // The dynamic cast makes the SetValue overload be chosen at run time from the
                    // stored value's actual type.
                    field.SetValue((dynamic)currentValue);
            }
            }

            Form.Closing += (sender, args) =>
            {
                UIReader.Model.MainMenu.OpenedForm = null;
            };

            // Order matters here: field values are copied into the dictionary before saving, and
            // settings elements are refreshed from it only after the save.
            Form.ok.Click += (sender, args) =>
            {
                this.ApplyNewSettingsToPreferences();
                PreferencesHelper.SavePrefs();
                UpdatePreferencesHelper(WindowBase, ref PreferencesHelper.Preferences);
                StatPlusApp.Application.UpdateRecent(true);
                StatPlusApp.Application.UpdateRecent(false);
                Form.Close();
            };
            Form.cancel.Click += (sender, args) =>
            {
                Form.Close();
            };
            Form.mainDataPanel.RowCount++;
            // Right-to-left flow puts Cancel, added first, at the far right with OK to its left,
            // in column 1 of a new last row.
            FlowLayoutPanel rightAligned = new FlowLayoutPanel() { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Margin = new Padding(0), Padding = new Padding(0) };
            Form.ok.UseMnemonic = true;
            
            rightAligned.Controls.Add(Form.cancel); 
            rightAligned.Controls.Add(Form.ok);
            Form.mainDataPanel.Controls.Add(rightAligned, 1, Form.mainDataPanel.RowCount - 1);

            // The help button sits in column 0 of the same row.
            FlowLayoutPanel leftAligned = new FlowLayoutPanel() { Dock = DockStyle.Fill, FlowDirection = FlowDirection.LeftToRight, AutoSize = true, Margin = new Padding(0), Padding = new Padding(0) };
            leftAligned.Controls.Add(help);
            Form.mainDataPanel.Controls.Add(leftAligned, 0, Form.mainDataPanel.RowCount - 1);
        }

        /// <summary>
        /// load preferences from persistent storage
        /// </summary>
        public void LoadPreferences(AdvancedWindowBase baseSettingsWindow)
        {
            // Runs the same default-filling pass that the form uses, but afterwards the data goes
            // only to the settings elements, not to the field controls.
            bool force = !PreferencesHelper.ParsePreferences ();
            if (GetDefaultsFromWindowBase (baseSettingsWindow, ref PreferencesHelper.Preferences, force) > 0)
        {
                PreferencesHelper.SavePrefs ();
            }
            UpdatePreferencesHelper(baseSettingsWindow, ref PreferencesHelper.Preferences);
        }

        /// <summary>
        /// pass the preference values to the settings elements
        /// </summary>
        private void UpdatePreferencesHelper(AdvancedWindowBase baseSettingsWindow, ref PreferencesContainer prefs)
        {
            // Only fields that implement ISettingsElement receive the dictionary; an exception
            // from one element is caught, so the remaining fields are still processed.
            foreach (NamedField field in FieldsCustom.Concat(baseSettingsWindow.Fields))
            {
                try
                {
                    ISettingsElement element = field as ISettingsElement;
                    if (element != null)
                    {
                        element.UpdateHelperProperties(prefs.Data);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// copy the current field values into the preferences
        /// </summary>
        private void ApplyNewSettingsToPreferences()
        {
            foreach (NamedField field in FieldsCustom.Concat(WindowBase.Fields))
            {
                // Adds or overwrites one entry per field name; with duplicate names the later
                // field's value wins, and base fields come after the custom ones.
                PreferencesHelper.Preferences.Data[field.Name] = field.CurrentValue;
            }
        }

        /// <summary>
        /// Returns how many entries were written. For example, with force false and 3 of 5 field
        /// names already stored, the 2 missing defaults are added and 2 is returned. With force
        /// true every field is written and counted, including duplicates.
        /// </summary>
        private int GetDefaultsFromWindowBase(AdvancedWindowBase baseSettingsWindow, ref PreferencesContainer prefs, bool force)
        {
            int found = 0;
            // A null dictionary is replaced with an empty one so the lookups below can run when
            // nothing is stored yet.
            if (prefs.Data == null)
            {
                prefs.Data = new Dictionary<string, object>();
            }
            foreach (NamedField field in FieldsCustom.Concat(baseSettingsWindow.Fields))
            {
                if (force || !prefs.Data.ContainsKey(field.Name))
                {
                    prefs.Data[field.Name] = field.DefaultValue;
                    found++;
                }
            }
            return found;
        }
    }

    #pragma warning restore 1591
}
