/*
 * List setting that sets PreferencesHelper.CreateNewWorkbook to true only when the chosen value is
 * 0.
 */
#region Directives

using System;
using System.Collections.Generic;

#endregion

namespace EvmeNex.UIReader.Model
{
    /// <remarks />
    public class NewWorkBook : AdvancedWindowList, ISettingsElement
    {
        #region Properties

        #endregion

        #region Methods

        public void UpdateHelperProperties(Dictionary<string, object> prefs)
        {
            int value = Valueex;
            if (prefs.ContainsKey(Name))
            {
                // A Boolean saved value counts as 1 whatever its value, so the flag becomes false.
                // Other values are converted to int through a dynamic cast, and Valueex is used
                // when the key is missing.
                value = prefs[Name].GetType() == typeof(Boolean) ? 1 : (int)(dynamic)prefs[Name];
            }
            PreferencesHelper.CreateNewWorkbook = value == 0;

        }

        #endregion
    }
}
