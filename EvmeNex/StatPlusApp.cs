using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using EvmeNex.Table;
using EvmeNex.UIReader;

namespace EvmeNex
{
    /// <summary>
    /// Application globals: the host adapter, folders, version and licence state, and the links
    /// the menus open.
    /// </summary>
    public static class StatPlusApp
    {
        /// <summary>
        /// Names the environment variable that can replace the update check's address (the
        /// localized "url.update" key), e.g. with a file:// or loopback URL.
        /// </summary>
        public const string UpdateUrlVariable = "STATFI_UPDATE_URL";

        /// <summary>
        /// The host adapter; null until the host has started.
        /// </summary>
        public static ITableApplication<IRange> Application { get; set; }

        public static bool AppIsAddin { get; set; }

        /// <summary>
        /// The edition. Nothing changes it, so the program runs as the standard edition.
        /// </summary>
        public static AppSKU appVerSKU = AppSKU.WSP;

        /// <summary>
        /// There is no licence key: the program always runs unlicensed.
        /// </summary>
        public static readonly AppLicenseType LicenseType = AppLicenseType.LE;

        /// <summary>
        /// Ends with a path separator, since callers append file names directly.
        /// </summary>
        public static readonly string AppDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

        /// <summary>
        /// Per-user folder for preferences, advanced options, recent and favourites; created on
        /// first use of this class.
        /// </summary>
        public static readonly string AppDataDir = Directory.CreateDirectory(
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "StatFi")).FullName;

        /// <summary>
        /// The platform: WXL inside Excel, WSP for the standalone program.
        /// </summary>
        public static AppSKU appSKU
        {
            get { return AppIsAddin ? AppSKU.WXL : AppSKU.WSP; }
        }

        /// <summary>
        /// A version expires one year after its build. The build number of the version counts
        /// days from 1 January 2000 (the compiler's "*" version).
        /// </summary>
        public static DateTime AppExpirationDate
        {
            get { return new DateTime(2000, 1, 1).AddDays(GetAppVersion().Build + 365); }
        }

        public static string GetAppName(bool full)
        {
            return full ? "StatFi " + GetAppVersion().ToString(2) : "StatFi";
        }

        public static Version GetAppVersion()
        {
            return typeof(StatPlusApp).Assembly.GetName().Version;
        }

        public static string GetCoreVersion()
        {
            return typeof(QuabeZo_Core.Units.Core_Global_Main).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// Loads the statistics core, so that a missing core fails at start-up with the loader's
        /// exception rather than at the first analysis.
        /// </summary>
        public static void checkStatPlusCore()
        {
            GetCoreVersion();
        }

        /// <summary>
        /// Reads the latest version number from the update address and compares it with this
        /// version. A silent check speaks only when a newer version exists and never reports
        /// failures; it never throws.
        /// </summary>
        public static void CheckForUpdates(bool silent)
        {
            string message;
            bool newer = false;
            try
            {
                string url = Environment.GetEnvironmentVariable(UpdateUrlVariable);
                if (string.IsNullOrEmpty(url))
                    url = LocalizationHelper.__("url.update");
                string versionText;
                using (var client = new WebClient())
                    versionText = client.DownloadString(url).Trim();
                Version latest = Version.Parse(versionText);
                newer = latest > GetAppVersion();
                message = newer ? LocalizationHelper.__("ui.update.available").Replace("%s", versionText) : LocalizationHelper.__("ui.update.none");
            }
            catch (Exception e)
            {
                Trace.WriteLine("CheckForUpdates: " + e.Message);
                message = LocalizationHelper.__("ui.update.failed");
            }
            if (newer)
            {
                if (MessageBox.Show(message, GetAppName(true), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    OpenURLWithSuffix("url.download");
            }
            else if (!silent)
                MessageBox.Show(message, GetAppName(true));
        }

        /// <summary>
        /// Opens the support page; a message, category or e-mail given is passed to it.
        /// </summary>
        public static void OpenSupportPage(string message, string category, string email)
        {
            string query = string.IsNullOrEmpty(message + category + email) ? ""
                : "?category=" + Uri.EscapeDataString(category) + "&email=" + Uri.EscapeDataString(email) + "&message=" + Uri.EscapeDataString(message);
            OpenURL(LocalizationHelper.__("url.support") + query);
        }

        public static void OpenLocalizedURL(string key, string suffix)
        {
            OpenURL(LocalizationHelper.__(key) + suffix);
        }

        /// <summary>
        /// Opens the localized URL of key with the platform and version appended.
        /// </summary>
        public static void OpenURLWithSuffix(string key)
        {
            string url = LocalizationHelper.__(key);
            OpenURL(url + (url.Contains("?") ? "&" : "?") + "app=" + appSKU.ToString().ToLower() + "&ver=" + GetAppVersion());
        }

        /// <summary>
        /// Hands the link or document to the system's browser (through xdg-open on Unix, where
        /// Process.Start cannot open documents and paths take slashes); a failure is only logged.
        /// </summary>
        public static void OpenURL(string url)
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    Process.Start("xdg-open", "\"" + url.Replace('\\', '/') + "\"");
                else
                    Process.Start(url);
            }
            catch (Exception e)
            {
                BugsRadar.SendException(e, "OpenURL: " + url);
            }
        }
    }
}
