/*
 * A base form that, once shown, walks its control tree and raises the minimum size of every button
 * without an image to at least UIHelper.MinButtonSize.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EvmeNex
{
    public class StatFiForm : Form
    {
        /// <summary>
        /// Deferring the walk to Shown lets it include controls that a derived form's constructor
        /// adds after this constructor runs.
        /// </summary>
        public StatFiForm()
        {
            // Automatically set button size and margin properties
            Shown += (sender, args) => SetStatFiButtonProps(this);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private static void SetFont(Control c)
        {
            if (c == null)
            {
                return;
            }

            foreach (var control in c.Controls)
            {
                SetFont(control as Control);
            }
        }
        
        /// <summary>
        /// Recurses depth-first, and children that are not Controls arrive as null and return at
        /// once. Each dimension keeps the larger value, so a 50x0 minimum against a shared size of
        /// 75x23 would become 75x23.
        /// </summary>
        private static void SetStatFiButtonProps(Control c)
        {
            if (c == null)
            {
                return;
            }

            Button b = c as Button;
            if (b != null) {
                if (b.Image == null)
                {
                    b.MinimumSize = new Size(Borland.Vcl.Units.Math.Max(b.MinimumSize.Width, UIHelper.MinButtonSize.Width),
                                                 Borland.Vcl.Units.Math.Max(b.MinimumSize.Height, UIHelper.MinButtonSize.Height));
                }
            }

            foreach (var control in c.Controls)
            {
                SetStatFiButtonProps(control as Control);
            }
        }
    }
}
