using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace EvmeNex
{
    /// <summary>
    /// Screen scaling, command images and the files that ship beside the library.
    /// </summary>
    public static class UIHelper
    {
        /// <summary>
        /// Pixel sizes of the toolbar_icon_* bitmaps: 16 and 32 at the scales 1 to 2.
        /// </summary>
        private static readonly int[] ImageSizes = { 16, 20, 24, 28, 32, 40, 48, 56, 64 };

        /// <summary>
        /// 1 at 96 dpi. Without a control, or before its window exists, the screen's dpi is used.
        /// </summary>
        public static float GetDpiScale(Control c)
        {
            using (Graphics g = c != null && c.IsHandleCreated ? c.CreateGraphics() : Graphics.FromHwnd(IntPtr.Zero))
                return g.DpiX / 96f;
        }

        /// <summary>
        /// How much wider the form's font is than the one its layout was drawn for (8.25 pt
        /// Microsoft Sans Serif at 96 dpi, 6 pixels per average character); the dpi scale for
        /// controls that do not scale by font.
        /// </summary>
        public static float GetDataInputWScale(Control c)
        {
            var container = c as ContainerControl;
            if (container == null || container.AutoScaleMode != AutoScaleMode.Font)
                return GetDpiScale(c);
            return container.CurrentAutoScaleDimensions.Width / 6f;
        }

        /// <summary>
        /// The designer's 75x23 button, scaled to the screen.
        /// </summary>
        public static Size MinButtonSize
        {
            get
            {
                float scale = GetDpiScale(null);
                return new Size((int)(75 * scale), (int)(23 * scale));
            }
        }

        /// <summary>
        /// The image of a command at a logical size: an icon resource of that name, or the bitmap
        /// "name_px" whose pixel size is nearest to size times the dpi scale. When none exists,
        /// null is returned with friendlyFail, otherwise an exception is thrown.
        /// </summary>
        public static Image getResourceImageForCmd(string cmd, int size, bool friendlyFail = false)
        {
            int px = (int)(size * GetDpiScale(null));
            var resources = Properties.Resources.ResourceManager;
            object res = string.IsNullOrEmpty(cmd) ? null : resources.GetObject(cmd, Properties.Resources.Culture)
                ?? ImageSizes.OrderBy(s => Math.Abs(s - px)).Select(s => resources.GetObject(cmd + "_" + s, Properties.Resources.Culture)).FirstOrDefault(o => o != null);
            if (res is Icon)
                return new Icon((Icon)res, px, px).ToBitmap();
            if (res == null && !friendlyFail)
                throw new ArgumentException("No image resource for " + cmd);
            return res as Image;
        }

        /// <summary>
        /// Opens a file shipped beside the library, e.g. "Localization.txt" or "help.dat".
        /// </summary>
        public static Stream ReadLocalizationResource(string fileName)
        {
            return File.OpenRead(StatPlusApp.AppDir + fileName);
        }

        /// <summary>
        /// Reads the menu definition mainmenu.xml shipped beside the library.
        /// </summary>
        public static UIReader.Model.MainMenu GetMainMenu()
        {
            using (Stream stream = ReadLocalizationResource("mainmenu.xml"))
                return (UIReader.Model.MainMenu)new XmlSerializer(typeof(UIReader.Model.MainMenu)).Deserialize(stream);
        }
    }
}
