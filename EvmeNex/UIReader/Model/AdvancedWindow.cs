/*
 * Builds the advanced options dialog. After the base creates the form, it adds an OK/Cancel bar in
 * a new last row spanning two columns and fills the fields of this window and the given base from
 * stored preferences. OK saves the fields, and any closing resets them.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace EvmeNex.UIReader.Model
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
	public class AdvancedWindow : AdvancedWindowBase
    {
		public override void CreateAdvancedForm(AdvancedWindowBase advancedWindowBase)
		{
            base.CreateAdvancedForm(advancedWindowBase);

			// Create Advanced Options Bar 
			Form.mainDataPanel.RowCount++;
			var okCancelPanel = new FlowLayoutPanel
			{
				Dock = DockStyle.Right,
				FlowDirection = FlowDirection.RightToLeft,
				AutoSize = true,
				Margin = new Padding(0),
				Padding = new Padding(0)
			};

            Form.ok.UseMnemonic = true;

			// Because the flow is right-to-left, Cancel, added first, sits at the right edge with
			// OK to its left.
			okCancelPanel.Controls.Add(Form.cancel);
			okCancelPanel.Controls.Add(Form.ok);

			Form.mainDataPanel.Controls.Add(okCancelPanel, 0, Form.mainDataPanel.RowCount - 1);
			Form.mainDataPanel.SetColumnSpan(okCancelPanel, 2);

            dynamic value;
			//Fill out Form with the Values (from Preference)
			foreach (var field in Fields.Concat(advancedWindowBase.Fields))
			{
				// Only fields that have a stored preference value change.
				if (PreferencesHelper.Preferences.Data.TryGetValue(field.Name, out value))
				{
					field.SetValue(value);
				}
			}

			Form.ok.Click += (sender, args) =>
			{
                // Saving before Close means the reset run while closing brings back these
                // just-saved values.
                SaveFields();

                Form.Close();
			};
			// Runs on every close (OK, Cancel or the window box), so edits that were not saved are
			// discarded.
			Form.FormClosing += (sender, args) => 
			{
                ResetToLastValues();
			};


			Form.cancel.Click += (sender, args) => Form.Close();
		}

        public void ResetToLastValues()
        {
            // Restore fields to their last saved values.
            foreach (var field in Fields)
            {
                // Resets only this window's Fields, not the fields of the base that were filled
                // above.
                field.ResetToLastValue();
            }
        }

        public void SaveFields()
        {
            // Update fields with new values.
            foreach (var field in Fields)
            {
                field.SaveLastValue();
            }
        }
    }
}
