/*
 * Base for menu entries read from XML attributes. GenerateMenuElement creates a button under a
 * parent, sets its visibility, enabled state and icon from license, platform and id rules, and
 * wires it to Click, which subclasses implement. SetLocalizableData later sets the button's label
 * and description from the current localization. The numeric Id is recomputed each time IdText is
 * set.
 */
using System;
using System.Xml.Serialization;
using EvmeNex.UIReader.Model.GenericModel;

namespace EvmeNex.UIReader.Model
{
    public abstract class MenuItem : UIElement
    {
        /// <summary>
        /// Compared with the PlatformDisabled attribute in IsPlatformDisabled.
        /// </summary>
        protected const string WindowsMenuDisabledExcelSKU = "wxl";
        protected const string WindowsMenuDisabledStandaloneSKU = "wsp";

        private string _version = "1";
        private int? _idField;
        private string _idText;

        /// <summary>
        /// Set in GenerateMenuElement; subclasses read it when clicked.
        /// </summary>
        [XmlIgnore]
        public bool LicenseDisabledFlag = false;

        [XmlIgnore]
        public IMenuButton<object> Element {get;set;}

        [XmlAttribute("visibility")]
        public bool Visibility {get;set;}

        [XmlAttribute("isenabled")]
        public bool IsEnabled { get; set; }

        [XmlAttribute("version")]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        [XmlIgnore]
        public int? Id
        {
            get { return _idField; }
        }

        [XmlAttribute("id")]
        public string IdText
        {
            get
            {
                return _idText;
            }
            set
            {
                _idText = value;
                // "12" gives 12, while "" or "abc" gives null, which leaves the item disabled in
                // GenerateMenuElement.
                _idField = int.TryParse(_idText, out int tmp) ? new int?(tmp) : new int?();
            }
        }

        [XmlAttribute("label")]
        public string Label { get; set; }

        [XmlAttribute("description")]
        public string Description { get; set; }

        [XmlAttribute("ShortcutWin")]
        public string ShortcutWin { get; set; }

        [XmlAttribute("PlatformDisabled")]
        public string PlatformDisabled { get; set; }

        [XmlAttribute("LicenseDisabled")]
        public string LicenseDisabled { get; set; }

        [XmlAttribute("NoWorkbook")]
        public bool NoWorkbook { get; set; }

        public override void SetLocalizableData()
        {
            if (Element == null)
                return;

            string labelLoc = this.Label;
            // Label is used as the key only when it has a translation; otherwise the key comes
            // from the id, so id 12 gives "ui.menuitem.id.12.label".
            if (string.IsNullOrEmpty(labelLoc) || !LocalizationHelper.HasLocalizedString(labelLoc))
            {
                labelLoc = string.Format("ui.menuitem.id.{0}.label", this.Id);
            }

			if (!string.IsNullOrEmpty(labelLoc))
			{
			    // Note: For Csharp, the Windows localized menu captions in the localization.txt file 
                // have the Windows accelerator '&' in them..
                Element.Label = (LocalizationHelper.CurrentLocalization.NeedAmp?"&":string.Empty) + LocalizationHelper.GetLocalizedString(labelLoc);
			}

			if (!string.IsNullOrEmpty(Description))
			{
				Element.Description = LocalizationHelper.GetLocalizedString(Description);
			}
        }

        public bool IsPlatformDisabled()
        {
            // Menu item is disabled if we are on Windows and the platform says excel and we are NOT an Excel Addin, or the platform
            // says standalone and we are an Excel Addin.

            return 
                (Environment.OSVersion.VersionString.Contains("Windows")) 
                 && (string.Equals(this.PlatformDisabled, WindowsMenuDisabledStandaloneSKU) && !StatPlusApp.AppIsAddin
                   || string.Equals(this.PlatformDisabled, WindowsMenuDisabledExcelSKU) && StatPlusApp.AppIsAddin);
        }

        public override IMenuObject<object> GenerateMenuElement(IMenuElement<object> parent, AdvancedWindowBase advancedWindowBase)
        {
            // The button is created before any check, so it exists under the parent even when null
            // is returned below.
            Element = parent.CreateChildButton();

            Element.Name = Label;

            LicenseDisabledFlag = false;

            // The attribute matches the lower-cased SKU name, so "wxl"-style values and license
            // codes share one attribute.
            if (LicenseDisabled == StatPlusApp.appSKU.ToString().ToLower())
            {
                return null;
            }

            // "pro" hides the item for licenses that are not full.
            if (LicenseDisabled == "pro" && StatPlusApp.LicenseType != AppLicenseType.FULL)
            {
                Visibility = false;
            }

            // "le" under a full license adds the PRO icon and sets the flag that makes Click show
            // the nag window.
            if (LicenseDisabled == "le" && StatPlusApp.LicenseType == AppLicenseType.FULL)
            {
                Element.Image = Properties.Resources.menuIconPRO;
                LicenseDisabledFlag = true;
            }

            Element.Visible = Visibility;
            // Enabled only when XML enables it, the platform allows it and the id is numeric.
            Element.Enabled = IsEnabled && !IsPlatformDisabled() && Id.HasValue;

            try
            {
                // Shortcut text the element rejects is ignored.
                Element.Shortcut = ShortcutWin;
            }
            catch  {}

            Element.AddClickAction(Click);

            return Element;
        }

        public abstract void Click(object sender);
    }
}
