using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvmeNex.UIReader;
using Newtonsoft.Json;

namespace EvmeNex
{
    /// <summary>
    /// The preferences, kept in Preferences.Data and stored as JSON in preferences.json in
    /// StatPlusApp.AppDataDir. The settings elements set the font, workbook and language values;
    /// the output options are the values of the settings fields named below; the counters are
    /// saved whenever they change.
    /// </summary>
    public static class PreferencesHelper
    {
        public const string FILENAME_JSON_PREFS = "preferences.json";
        private static readonly string FileName = Path.Combine(StatPlusApp.AppDataDir, FILENAME_JSON_PREFS);

        public static PreferencesContainer Preferences = new PreferencesContainer { Data = new Dictionary<string, object>() };

        private static string localizationKey;

        public static string FontName { get; set; } = "Arial";
        public static int FontSize { get; set; } = 10;
        public static bool CreateNewWorkbook { get; set; }
        public static int CounterCommandThisSession { get; private set; }

        /// <summary>
        /// Setting another key loads that localization, which relabels the menu once it exists.
        /// </summary>
        public static string LocalizationKey
        {
            get { return localizationKey; }
            set
            {
                bool changed = localizationKey != value;
                localizationKey = value;
                if (changed)
                    LocalizationHelper.LoadLocalization(value);
            }
        }

        public static bool OutputHideTrail0 { get { return Get("opts.out.hidetrail0", false); } }
        public static bool OutputScientificFormat { get { return Get("opts.out.scientific", false); } }
        public static bool OutputShowPercent { get { return Get("opts.out.percent", false); } }
        public static int OutputDecimal { get { return Get("opts.out.decimals", 4); } }
        public static int CoreMissingValues { get { return Get("opts.missing", 0); } }

        /// <summary>
        /// The major version for which the nag window is not to be shown again.
        /// </summary>
        public static int UINagWindowNoShow
        {
            get { return Get("app.nag.noshow", 0); }
            set { Set("app.nag.noshow", value); }
        }

        public static int CounterCommand
        {
            get { return Get("app.commands", 0); }
            private set { Set("app.commands", value); }
        }

        public static int CounterLaunch
        {
            get { return Get("app.launches", 0); }
            set { Set("app.launches", value); }
        }

        public static DateTime firstStartDate
        {
            get { return Get("app.firststart", DateTime.MinValue); }
            set { Set("app.firststart", value); }
        }

        public static string IID
        {
            get { return Get("app.iid", ""); }
            set { Set("app.iid", value); }
        }

        /// <summary>
        /// Counts a successful command, in this session and in total.
        /// </summary>
        public static void statIncCmds(int actionId)
        {
            CounterCommandThisSession++;
            CounterCommand++;
        }

        /// <summary>
        /// Loads the stored preferences; false when they cannot be read. JSON integers come back
        /// as long and are turned into int, the type the settings fields and callers unbox.
        /// </summary>
        public static bool ParsePreferences()
        {
            string text = ReadTextFileOrNull(FileName);
            if (text == null)
                return false;
            try
            {
                var stored = JsonConvert.DeserializeObject<PreferencesContainer>(text);
                if (stored == null || stored.Data == null)
                    return false;
                foreach (string key in stored.Data.Keys.ToList())
                {
                    long? number = stored.Data[key] as long?;
                    if (number >= int.MinValue && number <= int.MaxValue)
                        stored.Data[key] = (int)number;
                }
                Preferences.Data = stored.Data;
                return true;
            }
            catch (JsonException)
            {
                return false;
            }
        }

        public static void SavePrefs()
        {
            File.WriteAllText(FileName, JsonConvert.SerializeObject(Preferences, Formatting.Indented));
        }

        /// <summary>
        /// The whole text of a file, or null when it cannot be read.
        /// </summary>
        public static string ReadTextFileOrNull(string path)
        {
            try
            {
                return File.ReadAllText(path);
            }
            catch
            {
                return null;
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Preferences.Data.TryGetValue(key, out value) && value != null ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue;
        }

        private static void Set(string key, object value)
        {
            Preferences.Data[key] = value;
            SavePrefs();
        }
    }
}
