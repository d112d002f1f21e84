/*
 * Fills an About dialog at load time with localized texts, the app and core versions, a license
 * line picked by license type and, for the WBS SKU, a different logo. The buttons open the support
 * page, the EULA PDF stored beside the executable, or the registration URL. Clicking the citation
 * label or its button copies the citation to the clipboard. Loading also starts an update check on
 * a separate thread, and closing clears the main menu's reference to this form.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace EvmeNex
{
    public partial class AboutForm : StatFiForm
    {
        private void supportCenterButton_Click(object sender, EventArgs e)
        {
            StatPlusApp.OpenSupportPage("", "", "");
        }

        private void AboutForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, so the main menu no longer points at this form after it goes
            // away.
            EvmeNex.UIReader.Model.MainMenu.OpenedForm = null;
        }

        public AboutForm()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the controls it adjusts exist only after
            // that call.
            UIReader.FormFontFixer.Fix(this);
        }

        private void viewLicense_Click(object sender, EventArgs e)
        {
            // Resolved from the application's base directory, so the PDF is found whatever the
            // current working directory is.
            string eulaPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "Localization\\eula.pdf");
            StatPlusApp.OpenURL(eulaPath);
        }

        private void copyToClipboard_Click(object sender, EventArgs e)
        {
            // Copies whatever text Load placed in the label, which is the localized citation
            // rather than the designer default.
            Clipboard.SetText(citationLabel.Text);
        }

        private void AboutForm_Load(object sender, EventArgs e)
        {
            this.Text = UIReader.LocalizationHelper.__("ui.about.title") + " v" + StatPlusApp.GetAppVersion();
            aboutVersion.Text = String.Format("Build {0} / Core {1}",
                StatPlusApp.GetAppVersion(),
                StatPlusApp.GetCoreVersion());
            citationHeaderLabel.Text = UIReader.LocalizationHelper.__("ui.about.citation");
            citationLabel.Text = UIReader.LocalizationHelper.__("about.citation");
            licenseLabel.Text = UIReader.LocalizationHelper.__("ui.about.license");
            registerButton.Text = UIReader.LocalizationHelper.__("ui.about.register");
            viewLicense.Text = UIReader.LocalizationHelper.__("ui.about.eula");
            supportCenterButton.Text = UIReader.LocalizationHelper.__("ui.menu.help.support");
            copyCitationButton.Text = UIReader.LocalizationHelper.__("ui.about.copy");

            // For WBS the logo image is centered at its own size instead of being stretched to
            // 128x128.
            if (StatPlusApp.appVerSKU == AppSKU.WBS)
            {
                imageLogo.BackgroundImage = EvmeNex.Properties.Resources.about_logo192wbs;
                imageLogo.Size = new System.Drawing.Size(128, 128);
                imageLogo.SizeMode = PictureBoxSizeMode.CenterImage;
            }

            aboutTitle.Text = StatPlusApp.GetAppName(false);

            // FULL and TRIAL have their own texts; every other license type gets the LE text.
            switch (StatPlusApp.LicenseType)
            {
                case AppLicenseType.FULL:
                     AboutUser.Text = UIReader.LocalizationHelper.__("ui.about.license.reg");
                    break;
                case AppLicenseType.TRIAL:
                    AboutUser.Text = UIReader.LocalizationHelper.__("ui.about.license.trial");
                    break;
                default:
                    AboutUser.Text = UIReader.LocalizationHelper.__("ui.about.license.le");
                    break;
            }

            // Registration is offered only for LE licenses.
            registerButton.Visible = (StatPlusApp.LicenseType == AppLicenseType.LE);

            // Load does not wait for this thread, so the form shows while the update check runs.
            Thread checkForUpdatesThread =
                        new Thread(new ThreadStart(() =>
                        {
                            StatPlusApp.CheckForUpdates(true);
                        })); //create a thread
            checkForUpdatesThread.Start(); //start the thread
        }

        private void registerButton_Click(object sender, EventArgs e)
        {
            StatPlusApp.OpenLocalizedURL("url.reg.le", "");
        }
    }
}
