using System.Drawing;
using System.Windows.Forms;

namespace EvmeNex
{
    /// <summary>
    /// A small waiting dialog: a message and a Cancel button that closes it with
    /// DialogResult.Cancel.
    /// </summary>
    public class AlertForm : Form
    {
        /// <summary>
        /// Text wraps once it reaches 360 pixels wide, and even a short message gets a label at
        /// least 260 pixels wide.
        /// </summary>
        public Label labelMessage = new Label { AutoSize = true, Margin = new Padding(12), MinimumSize = new Size(260, 0), MaximumSize = new Size(360, 0) };
        public Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, AutoSize = true, Anchor = AnchorStyles.Right, Margin = new Padding(12) };

        public AlertForm()
        {
            var layout = new TableLayoutPanel { AutoSize = true, Dock = DockStyle.Fill, ColumnCount = 1 };
            layout.Controls.Add(labelMessage);
            layout.Controls.Add(buttonCancel);
            Controls.Add(layout);
            Text = StatPlusApp.GetAppName(true);
            // Esc acts as the Cancel button. With the control box gone, Esc and the button are the
            // only ways to close the form.
            CancelButton = buttonCancel;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
        }
    }
}
