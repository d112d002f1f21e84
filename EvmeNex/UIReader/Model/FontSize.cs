/*
 * Font-size setting list offering the sizes 6 through 18, with 10 preselected as the default.
 * SetValue selects a matching size, and UpdateHelperProperties copies a stored preference into
 * PreferencesHelper.
 */
using System.Collections.Generic;

namespace EvmeNex.UIReader.Model
{
	public class FontSize : AdvancedWindowList, ISettingsElement
	{
		public override dynamic DefaultValue
		{
			get { return 10; }
		}

		protected override void AddValues()
		{
			for (int i = 6; i <= 18; i++)
			{
				Control.Items.Add(i);
				// DefaultValue is dynamic, so this compares the numbers rather than boxed
				// references.
				if (i == DefaultValue)
				{
					Control.SelectedIndex = Control.Items.Count - 1;
				}
			}
		}

		public override object CurrentValue
		{
			get { return Control.SelectedItem; }
		}

		public override void SetValue(dynamic value)
		{
			// A value that cannot be cast to int falls back to 10. A number outside 6–18 matches
			// no item and leaves the selection unchanged.
			int valueToSet = DefaultValue;
			try
			{
				valueToSet = (int) value;
			}
			catch
			{
				
			}

			foreach (var item in Control.Items)
			{
				int itemAsInt = (int) item;
				if (itemAsInt == valueToSet)
				{
					Control.SelectedItem = item;
					return;
				}
			}
		}

		public void UpdateHelperProperties(Dictionary<string, dynamic> prefs)
		{
			if (prefs.ContainsKey(Name))
			{
				PreferencesHelper.FontSize = (int) prefs[Name];
			}
		}

	}
}
