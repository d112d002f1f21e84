/*
 * Font-name setting list filled with the fonts installed on the machine. While it fills, it
 * preselects the entry equal to Value, ignoring case; the default is "Arial". SetValue selects an
 * entry by name, and UpdateHelperProperties copies the stored font name into PreferencesHelper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace EvmeNex.UIReader.Model
{
	public class FontsList : AdvancedWindowList, ISettingsElement
	{
		public override object CurrentValue
		{
			get
			{
				return Control.SelectedItem;
			}
		}

		public override object DefaultValue
		{
			get
			{
				return "Arial";
			}
		}

		protected override void AddValues()
		{
			InstalledFontCollection fontsCollection = new InstalledFontCollection();
			var families = fontsCollection.Families;
			foreach (var font in families)
			{
				Control.Items.Add(font.Name);
				if (String.Equals(font.Name, Value, StringComparison.InvariantCultureIgnoreCase))
				{
					Control.SelectedIndex = Control.Items.Count - 1;
				}
			}
			// The names are copied as strings before the collection is disposed, so the list keeps
			// no reference to it.
			fontsCollection.Dispose();
		}

		public override void SetValue(object value)
		{
			string valueAsString = value as string;
			// A null, empty or non-string value leaves the selection unchanged.
			if (String.IsNullOrEmpty(valueAsString))
			{
				return;
			}
			foreach (var item in Control.Items)
			{
				string itemAsString = item as string;
				// This goes through object equality, so the match is case-sensitive, unlike the
				// preselection in AddValues.
				if (itemAsString != null && String.Equals(itemAsString, value))
				{
					Control.SelectedItem = item;
				}
			}
		}

		public void UpdateHelperProperties(Dictionary<string, object> prefs)
		{
			if (prefs.ContainsKey(Name))
			{
				// A stored value that is not a string is converted with ToString.
				PreferencesHelper.FontName = prefs[Name] as string ?? prefs[Name].ToString();
			}

		}

		public override Control GetControl()
		{
			Control theControl = base.GetControl();
			// Clears any minimum size the base control sets.
			theControl.MinimumSize = new Size(0, 0);
			return theControl;
		}
	}
}
