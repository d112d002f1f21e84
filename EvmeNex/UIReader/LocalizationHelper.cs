/*
 * Holds the application's localization state. The static constructor deserializes the available
 * localizations from the XML resource "Localization.txt" and makes sure a preferred locale key
 * exists. LoadLocalization picks a locale, opens its string table through Core_Str_Lingua and
 * re-labels the menu tree. The string helpers look keys up in that open table, and
 * SetLocalizableData applies those lookups to a form's title and all nested controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using EvmeNex.UIReader.Model;
using QuabeZo_Core.Units;

namespace EvmeNex.UIReader
{
    public class LocalizationHelper
    {
        private const string defLocale = "en-US";
        private static readonly char[] Spliter = new char[] { '=' };

        public static LocalizationData LocalizationData { get; set; }

        public static EvmeNex.UIReader.Model.MainMenu LocRoot { get; set; }

		static LocalizationHelper()
		{
			var ser = new XmlSerializer(typeof(LocalizationData));

			using (var stream = UIHelper.ReadLocalizationResource("Localization.txt"))
			using (var textReader = new System.IO.StreamReader(stream))
			{
                LocalizationData = (LocalizationData)ser.Deserialize(textReader);
			}

			// This only stores the default preference; no string table is opened until
			// LoadLocalization runs.
			if (String.IsNullOrEmpty(PreferencesHelper.LocalizationKey))
				PreferencesHelper.LocalizationKey = defLocale;
		}

		public static Localization CurrentLocalization { get; set; }

		public static bool HasLocalizedString(string key)
		{
            // A key counts as localized only when it is non-empty and the lookup returns non-empty
            // text.
            return !string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(Core_Str_Lingua.__(key, true, string.Empty));
		}

        public static string __(string key)
        {
            return GetLocalizedString(key);
        }

		public static string GetLocalizedString(string key)
		{
			if (string.IsNullOrEmpty(key))
                return string.Empty;

            // Tabs in translated text are widened to five spaces.
            return Core_Str_Lingua.__(key, false, string.Empty).Replace("\t", "     ");
		}

		public static void LoadLocalization(string locale = "en-US")
		{
			try
			{
				Localization localization;

				// Tries the requested locale, then en-US, and throws only when neither is present.
				if (!LocalizationData.Loc.TryGetValue(locale, out localization))
				{
					if (!LocalizationData.Loc.TryGetValue(defLocale, out localization))
						throw new InvalidOperationException("Cannot load localization for " + locale);
				}

                Core_Str_Lingua.LinguaOpen(localization.StatFiName);
                CurrentLocalization = localization;

				// Switching locale re-labels the existing menu tree, if one has been assigned.
				if (LocRoot != null)
				    LocRoot.SetLocalizableData();
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public static void SetLocalizableData(Form form)
		{
			// set form title
			form.Text = GetLocalizedString(form.Name);

			// set form controls
			foreach (var control in GetAll(form))
			{
				// The control's current text is tried as a key first, then its name; a control
				// matching neither keeps its text.
				if (HasLocalizedString(control.Text))
				{
					control.Text = GetLocalizedString(control.Text);
				}
				else if (HasLocalizedString(control.Name))
				{
					control.Text = GetLocalizedString(control.Name);
				}
			}
		}

		private static IEnumerable<Control> GetAll(Control control)
		{
			// Recurses depth-first and yields descendants before direct children; the form itself
			// is not included.
			var controls = control.Controls.Cast<Control>().ToList();
			return controls
				.SelectMany(GetAll)
				.Concat(controls);
		}
    }
}
