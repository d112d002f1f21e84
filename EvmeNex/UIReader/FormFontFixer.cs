using System.Drawing;
using System.Windows.Forms;

namespace EvmeNex.UIReader
{
    /// <summary>
    /// Replaces the designer's old dialog fonts (Microsoft Sans Serif, Tahoma) by the system's
    /// dialog font, keeping size and style, on a control, its children and its tool strip items.
    /// </summary>
    public static class FormFontFixer
    {
        public static void Fix(Control c)
        {
            if (c == null)
                return;
            Font font = Fixed(c.Font);
            if (font != null)
                c.Font = font;
            foreach (Control child in c.Controls)
                Fix(child);
            var strip = c as ToolStrip;
            if (strip != null)
                foreach (ToolStripItem item in strip.Items)
                    Fix(item);
        }

        private static void Fix(ToolStripItem item)
        {
            Font font = Fixed(item.Font);
            if (font != null)
                item.Font = font;
            var dropDown = item as ToolStripDropDownItem;
            if (dropDown != null)
                foreach (ToolStripItem child in dropDown.DropDownItems)
                    Fix(child);
        }

        /// <summary>
        /// The replacement font, or null when the font is kept (an unchanged font is not set, so
        /// a control inheriting its parent's font goes on inheriting it).
        /// </summary>
        private static Font Fixed(Font font)
        {
            Font system = SystemFonts.MessageBoxFont;
            if ((font.Name == "Microsoft Sans Serif" || font.Name == "Tahoma") && font.Name != system.Name)
                return new Font(system.FontFamily, font.Size, font.Style);
            return null;
        }
    }
}
