using System.Drawing;
using System.Windows.Forms;
using EvmeNex.UIReader;

namespace EvmeNex
{
    /// <summary>
    /// Reminder shown to unregistered users: a message, a register button, and "do not show
    /// again", which silences it until the next major version.
    /// </summary>
    public class WindowNag : StatFiForm
    {
        public WindowNag()
        {
            var message = new Label { AutoSize = true, MaximumSize = new Size(400, 0), Margin = new Padding(12), Text = LocalizationHelper.__("ui.nag.text") };
            var noShow = new CheckBox { AutoSize = true, Margin = new Padding(12, 3, 12, 3), Text = LocalizationHelper.__("ui.nag.noshow") };
            var register = new Button { AutoSize = true, Text = LocalizationHelper.__("ui.about.register") };
            var close = new Button { AutoSize = true, DialogResult = DialogResult.OK, Text = LocalizationHelper.__("ui.nag.continue") };
            // Opens the registration page. The button has no DialogResult, so the reminder stays
            // open.
            register.Click += (sender, args) => StatPlusApp.OpenLocalizedURL("url.reg.le", "");
            // Runs on any close, title bar included, so the box counts however the form is
            // dismissed.
            FormClosed += (sender, args) =>
            {
                if (noShow.Checked)
                    PreferencesHelper.UINagWindowNoShow = StatPlusApp.GetAppVersion().Major;
            };

            // RightToLeft puts Continue, which is added first, at the right edge, with Register to
            // its left.
            var buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, Margin = new Padding(9) };
            buttons.Controls.Add(close);
            buttons.Controls.Add(register);
            var layout = new TableLayoutPanel { AutoSize = true, Dock = DockStyle.Fill, ColumnCount = 1 };
            layout.Controls.Add(message);
            layout.Controls.Add(noShow);
            layout.Controls.Add(buttons);
            Controls.Add(layout);

            Text = LocalizationHelper.__("ui.nag.title");
            // Enter closes the form with OK. No CancelButton is set, so Esc does not close it.
            AcceptButton = close;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            FormFontFixer.Fix(this);
        }
    }
}
