/*
 * Maps a numeric action id to a help file path and opens that file. The id-to-path table is read
 * once from the "help.dat" localization resource into a shared, case-insensitive dictionary keyed
 * by the id's invariant-culture text. Each path gets a prefix for the current localization's help
 * folder, or the English folder when that folder is missing under the application base directory.
 * OpenHelpByID resolves the result against the base directory and shows the file only if it
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace EvmeNex.UIReader
{
    internal class HelpLocReader
    {
        private static readonly char[] Spliter = new char[]{'='};
        public static Dictionary<string, string> CurrentHelpLocData { get; set; }
        /// <summary>
        /// Returns a relative folder ending in a backslash. For example, StatFiName "de" gives
        /// "Help\\de\\" only when that directory exists under the base directory; otherwise it
        /// gives "Help\\English\\".
        /// </summary>
        public static string activeHelpDir
        {
            get
            {
                string firstGuess = "Help\\English\\";

                // Needs CurrentLocalization to be set by LoadLocalization first; an empty
                // StatFiName skips the directory check.
                if (LocalizationHelper.CurrentLocalization.StatFiName.Length > 0)
                {
                    string secondGuess = $"Help\\{LocalizationHelper.CurrentLocalization.StatFiName}\\";

                    DirectoryInfo dir = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, secondGuess));

                    if (dir.Exists)
                    {
                        firstGuess = secondGuess;
                    }
                }

                return firstGuess;
            }
        }

        public static bool OpenHelpByID(int actionId)
        {
            // An unknown id returns an empty string here, so the combined path is the base
            // directory itself, File.Exists is false and the method returns false.
            string helpFile = GetHelpLoc(actionId);
            helpFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, helpFile);

            if (File.Exists(helpFile))
            {
                HelpForm.ShowForm(helpFile);
                return true;
            }

            return false;
        }

        public static string GetHelpLoc(int actionId)
        {
            string helpDir = activeHelpDir;

            // The table is loaded on the first call and reused afterwards; setting
            // CurrentHelpLocData back to null forces a reload.
            if (CurrentHelpLocData == null)
            {
                var helpData = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                using (Stream stream = UIHelper.ReadLocalizationResource("help.dat"))
                using (StreamReader reader = new StreamReader(stream))
                {
                    string line = reader.ReadLine();

                    while (line != null)
                    {
                        if (line.Contains("="))
                        {
                            // Splitting at the first '=' only lets values contain '=';
                            // "12=a=b.htm" gives key "12" and value "a=b.htm". Lines without '='
                            // are skipped.
                            string[] kv = line.Split(Spliter, 2);
                            // The first line for a key wins, and later duplicates are ignored.
                            if (!helpData.ContainsKey(kv[0]))
                            {
                                helpData.Add(kv[0], kv[1]);
                            }
                        }

                        line = reader.ReadLine();
                    }
                }
                CurrentHelpLocData = helpData;
            }

            if (CurrentHelpLocData.TryGetValue(actionId.ToString(CultureInfo.InvariantCulture), out string loc))
            {
                // This is plain concatenation and relies on helpDir ending in a backslash.
                return $"{helpDir}{loc}";
            }

            return string.Empty;
        }
    }
}
