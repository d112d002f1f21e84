/*
 * Shows an exception's message in a modal warning dialog with localized labels, lets the user
 * leave an email or open a support ticket, and then reports the exception. ShowException builds
 * the form, reads the email only on an OK result, disposes the form and its icon, appends trimmed
 * extras, and sends the report.
 */
using EvmeNex.UIReader;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvmeNex
{
    public partial class ErrorForm : Form
    {
        private ErrorForm(string text)
        {
            InitializeComponent();

            message.Text = text;

            FormFontFixer.Fix(this);

            image.Image = SystemIcons.Warning.ToBitmap();

            tryLoadLocalizedText(labelSupport, "ui.bug.ticket.label");
            tryLoadLocalizedText(labelHeader, "ui.bug.maycontact");
            tryLoadLocalizedText(buttonOpenTicket, "ui.bug.ticket.open");

            tryLoadLocalizedText(reportBug, "dlg_yes");
            tryLoadLocalizedText(cancel, "dlg_no");
        }

        /// <summary>
        /// The designer's English text stays whenever the lookup returns null or empty.
        /// </summary>
        private void tryLoadLocalizedText(Control ctrl, string LocalizedStringName)
        {
            var str = LocalizationHelper.__(LocalizedStringName);
            if (!string.IsNullOrEmpty(str))
            {
                ctrl.Text = str;
            }
        }

        public static void ShowException(Exception ex, string caption, string Extras)
        {
            var errorForm = new ErrorForm(ex.Message) { TopMost = true };

            // Both Yes and Open Ticket close the dialog with OK, so either keeps the typed email.
            var yes = (errorForm.ShowDialog() == DialogResult.OK);

            var comment = yes ? errorForm.textEmail.Text : string.Empty;
            // The picture box does not dispose its image, so the warning bitmap goes with the form.
            errorForm.image.Image.Dispose();
            errorForm.Dispose();

            if (!string.IsNullOrEmpty(Extras))
            {
                // For example, an empty comment with extras " x " becomes "\nx".
                comment = comment + "\n" + Extras.Trim();
            }


            // The report is sent whether or not the user agreed; only the comment differs.
            BugsRadar.SendException(
                ex, comment,
                StatPlusApp.Application != null ? StatPlusApp.Application.SpreadsheetName : "null",
                StatPlusApp.GetAppName(true) + "/" + StatPlusApp.appSKU
                );
        }

        private void buttonOpenTicket_Click(object sender, EventArgs e)
        {
            StatPlusApp.OpenSupportPage(message.Text, "Bug", textEmail.Text);
        }
    }
}
