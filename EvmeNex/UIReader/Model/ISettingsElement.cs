using System.Collections.Generic;

namespace EvmeNex.UIReader.Model
{
    /// <summary>
    /// Marks that given Model object has SettingsId attribute and it can 
    /// dynamically update its HelperProperties by using key-value data.
    /// </summary>
    public interface ISettingsElement 
    {
        /// <summary>
        /// Called with preference key-value pairs. Keys the element does not use can be ignored.
        /// </summary>
        void UpdateHelperProperties(Dictionary<string,object> prefs);
    }
}
