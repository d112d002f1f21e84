/*
 * Intercepts command keys in a workbook designer before normal handling. Ctrl+W closes the
 * designer when it has no MDI children. Otherwise, a key that matches a registered menu item's
 * shortcut clicks that item.
 */
using System.Collections.Generic;
using System.Linq;
using SpreadsheetGear.Windows.Forms;
using System.Windows.Forms;

namespace Standalone
{
    public class HotKeysWorkbookDesigner : WorkbookDesigner
    {
        /// <summary>
        /// This may stay null, and then no shortcut is forwarded.
        /// </summary>
        private List<ToolStripMenuItem> itemsInChild;

        public List<ToolStripMenuItem> ItemsInChild
        {
            get { return itemsInChild; }
            set { itemsInChild = value; }
        }

        protected override bool ProcessCmdKey(ref Message msg, System.Windows.Forms.Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.W) && this.MdiChildren.Length == 0)
            {
                this.Close();
                return true;
            }

            var pressed = keyData;
            // The whole key combination, modifiers included, must match exactly, and the first
            // matching item in list order wins.
            var menuItem = itemsInChild == null ? null : itemsInChild.Where(x => x.ShortcutKeys == pressed).FirstOrDefault();
            if (menuItem != null)
            {
                menuItem.PerformClick();
                // Returning true marks the key as handled, so the base class does not process it
                // as well.
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        public ToolStripDropDownButton RecentButton { get; set; }
        public ToolStripDropDownButton FavoritesButton { get; set; }
    }
}
