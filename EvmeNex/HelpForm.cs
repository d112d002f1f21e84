/*
 * Shows help pages either in an embedded browser window or through StatPlusApp.OpenURL. ShowForm
 * keeps one shared HelpForm in a static field, which OnClosed clears, and RefreshView navigates it
 * to the requested path. While the user browses, WebBrowser_Navigating blocks file URLs that have
 * no extension. Links whose path contains ".xls" are downloaded into the folder from
 * GetPathDownloads and opened as a workbook.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Runtime.InteropServices;
using System.Linq;
using EvmeNex.UIReader;

namespace EvmeNex
{
    public partial class HelpForm : Form
    {
        [DllImport("Shell32.dll")]
        static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint dwFlags, IntPtr hToken, out IntPtr ppszPath);

        private string filePath;
        /// <summary>
        /// The single open help window that ShowForm uses. It is null until ShowForm first creates
        /// it, and null again after the window closes.
        /// </summary>
        private static HelpForm instance;
        /// <summary>
        /// Major version of the embedded browser control, read once in the constructor. RefreshView
        /// compares it with 8 to choose between in-place navigation and OpenURL.
        /// </summary>
        public int Version { get; set; }


        public HelpForm()
        {
            this.InitializeComponent();
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.Dock = DockStyle.Fill;
            this.webBrowser.AllowNavigation = true;
            this.Version = this.webBrowser.Version.Major;
            this.Visible = true;
            this.webBrowser.Navigating += WebBrowser_Navigating;
            // The form starts on the home page, and the Home button resolves this same path again.
            this.filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HelpLocReader.GetHelpLoc(10000));

        }

        private static bool BuiltInEnabled()
        {
            using (var browser = new System.Windows.Forms.WebBrowser())
            {
                var v = browser.Version;
            }
            return false;
        }

        public static void ShowForm(string filePath)
        {
            if (BuiltInEnabled())
            {
                // The window is created and shown only here, so later calls just refresh and focus
                // the existing window.
                if (instance == null)
                {
                    instance = new HelpForm();
                    instance.Show();
                }
                instance.RefreshView(filePath);
                instance.Focus();
            }
            else
            {
                StatPlusApp.OpenURL(filePath);
            }
        }

        private void WebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            var link = e.Url;
            string path = e.Url.AbsolutePath;
            if (e.Url.IsFile == true && Path.HasExtension(e.Url.AbsolutePath) == false)
            {
                e.Cancel = true;
            }
            else
            {
                var fileName = path.Split('/').Last<string>();
                // Contains matches anywhere in the path, so .xls and .xlsx links both land here.
                // For example, /files/sample.xlsx gives fileName sample.xlsx.
                if (path.Contains(".xls"))
                {
                    // Navigation is cancelled only when the download and open succeeded. On false,
                    // the browser loads the link itself.
                    e.Cancel = TryOpenFileInApplication(link, fileName);
                }
            }
        }

        private bool TryOpenFileInApplication(Uri loadFileUrl, string loadFileName)
        {
            WebClient client = new WebClient();
            client.Credentials = CredentialCache.DefaultNetworkCredentials;
            bool result = false;

            // Any exception from the download or from opening the workbook is swallowed, and the
            // method returns false.
            try
            {
                string downloadsDirectory = GetPathDownloads();
                // An empty folder path, which GetPathDownloads returns on failure, skips the
                // download and leaves the result false.
                if (!String.IsNullOrEmpty(downloadsDirectory))
                {
                    string saveFilePath = Path.Combine(downloadsDirectory, loadFileName);

                    if (!Directory.Exists(downloadsDirectory))
                        Directory.CreateDirectory(downloadsDirectory);

                    client.DownloadFile(loadFileUrl, saveFilePath);
                    StatPlusApp.Application.TryGetWorkbook(loadFileName, saveFilePath);
                    result = true;
                }

            }
            catch (Exception)
            {
            }
            client.Dispose();

            return result;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Clearing the field makes the next ShowForm call build a new window instead of
            // reusing this closed one.
            instance = null;
        }

        public void RefreshView(string filePath)
        {
            this.filePath = filePath;
            if (this.Version >= 8) webBrowser.Navigate(this.filePath);
            else StatPlusApp.OpenURL(this.filePath);
        }

        private void toolStripButtonForward_Click(object sender, EventArgs e)
        {
            this.webBrowser.GoForward();
        }

        private void toolStripButtonBack_Click(object sender, EventArgs e)
        {
            this.webBrowser.GoBack();
        }

        private void toolStripButtonHome_Click(object sender, EventArgs e)
        {
            this.filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HelpLocReader.GetHelpLoc(10000));
            webBrowser.Navigate(this.filePath);
        }

        private void toolStripButtonDefaultBrowser_Click(object sender, EventArgs e)
        {
            StatPlusApp.OpenURL(this.webBrowser.Url.ToString());
        }

        private static string GetPathDownloads()
        {
            IntPtr pathPtr;
            int hr = SHGetKnownFolderPath(new Guid("{374DE290-123F-4565-9164-39C4925E467B}"), 0x00004000, IntPtr.Zero,
                out pathPtr);

            // A negative HRESULT means the lookup failed and yields an empty string.
            string path = hr >= 0 ? Marshal.PtrToStringUni(pathPtr) : String.Empty;
            // The shell's buffer is freed with the COM allocator, whether or not the call succeeded.
            Marshal.FreeCoTaskMem(pathPtr);
            return path;
        }
    }
}
