/*
 * Offers the available localizations as a list setting whose stored value is each entry's Key
 * string. AddValues fills the control and selects the entry matching the stored Value.
 * CurrentValue and SetValue convert between Key strings and Localization items, and
 * UpdateHelperProperties copies a saved key into PreferencesHelper.
 */
#region Directives

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace EvmeNex.UIReader.Model
{
    /// <remarks />
    public class LocsList : AdvancedWindowList, ISettingsElement
    {
        #region Properties

        public override Object DefaultValue
        {
            // Sorting descending on Default puts the entry with the highest Default value first,
            // and its Key is returned; First throws if no localizations are loaded.
            get { return LocalizationHelper.LocalizationData.Loc.Values.OrderByDescending(x => x.Default).First().Key; }
        }

        #endregion

        #region Methods

        protected override void AddValues()
        {
            foreach (Localization value in LocalizationHelper.LocalizationData.Loc.Values)
            {
                Control.Items.Add(value);
                // Matching ignores case; if several entries match, the last one stays selected
                // because each match overwrites SelectedIndex.
                if (String.Equals(value.Key, Value, StringComparison.InvariantCultureIgnoreCase))
                {
                    Control.SelectedIndex = Control.Items.Count - 1;
                }
            }
        }

        public override Object CurrentValue
        {
            get { return ((Localization)Control.SelectedItem).Key; }
        }

        public override void SetValue(Object value)
        {
            var key = value as String;
            if (String.IsNullOrEmpty(key))
            {
                return;
            }
            foreach (Object item in Control.Items)
            {
                var localization = item as Localization;
                // Unlike AddValues, this comparison is case-sensitive, and the last matching item
                // ends up selected.
                if (localization != null && String.Equals(localization.Key, key))
                {
                    Control.SelectedItem = item;
                }
            }
        }

        public void UpdateHelperProperties(Dictionary<string, object> prefs)
        {
            if (prefs.ContainsKey(Name))
            {
                // A non-string saved value is stored through its ToString form.
                PreferencesHelper.LocalizationKey = prefs[Name] as string ?? prefs[Name].ToString();
            }
        }

        #endregion
    }
}
