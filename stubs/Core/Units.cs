// Stands in for the Delphi statistics core's units: global state, core initialisation and the language string table.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace QuabeZo_Core.Units
{
    public static class Core_Global_Main
    {
        public static TCorePreferences CorePreferences = new TCorePreferences();
        public static TDataInput DataInput = new TDataInput();
        // Set by StatTool_Init: the amount the UI added to the action id of the next run.
        internal static int AnalysisOffset;
    }

    public static class QuabeZo_Core
    {
        // The seed is the square of the offset (1..60) that the UI added to the action id.
        public static bool StatTool_Init(TCorePreferencesRec prefs, int flags, string seed)
        {
            int s;
            if (!int.TryParse(seed, NumberStyles.None, CultureInfo.InvariantCulture, out s))
                return false;
            int root = (int)Math.Round(Math.Sqrt(s));
            if (root < 1 || root > 60 || root * root != s)
                return false;
            Core_Global_Main.CorePreferences.Rec = prefs;
            Core_Global_Main.AnalysisOffset = root;
            return true;
        }
    }

    public static class Core_UI_Win6_ModelGLM
    {
        public static bool PrepareGLMInteractions() { return true; }
    }

    // Table of localized strings: Localization/<language>.txt under the application folder, UTF-8, one key=value a line,
    // "\n" in a value standing for a line break. The table is replaced whole, so readers on other threads never see it half built.
    public static class Core_Str_Lingua
    {
        const string DefaultLanguage = "English";
        static volatile Dictionary<string, string> table;
        static readonly object loadLock = new object();

        public static bool LinguaOpen(string languageName)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Localization", languageName + ".txt");
            if (!File.Exists(path))
                return false;
            var strings = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && !strings.ContainsKey(line.Substring(0, eq)))
                    strings.Add(line.Substring(0, eq), line.Substring(eq + 1).Replace("\\n", "\n"));
            }
            table = strings;
            return true;
        }

        public static string __(string key, bool onlyIfExists, string defValue)
        {
            var strings = table;
            if (strings == null)
            {
                lock (loadLock)
                {
                    if (table == null && !LinguaOpen(DefaultLanguage))
                        table = new Dictionary<string, string>();
                    strings = table;
                }
            }
            string text;
            if (key != null && strings.TryGetValue(key, out text))
                return text;
            return onlyIfExists ? defValue : key;
        }
    }
}
