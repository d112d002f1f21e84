using System.Collections.Generic;

namespace EvmeNex
{
    /// <summary>
    /// The stored preferences: settings field names and the application's counters, with their
    /// values.
    /// </summary>
    public class PreferencesContainer
    {
        public Dictionary<string, object> Data { get; set; }
    }
}
