/*
 * XML "menu" element that becomes a submenu in the generated menu tree. GenerateMenuElement
 * creates a child menu under the parent and may collapse a lone nested submenu into this one. It
 * returns null for a disabled SKU, and otherwise generates each item recursively, turning items
 * that are not UIElements into separators. SetLocalizableData then labels the generated element
 * and recurses into its items. It does nothing until generation has set Element.
 */
#region Directives

using System;
using System.Linq;
using EvmeNex.UIReader.Model.GenericModel;

#endregion

namespace EvmeNex.UIReader.Model
{
    /// <remarks />
    [Serializable]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class Menu : UIElement
    {
        /// <summary>
        /// Holds Menu, ActionMenuItem and HelpMenuItem instances, or a plain object for each
        /// "separator" element.
        /// </summary>
        object[] itemsField;

        string labelField;

        string labelShortField;

        string textField;


        private bool _single;

        #region Properties

        /// <remarks />
        [System.Xml.Serialization.XmlElementAttribute("menu", typeof(Menu))]
        [System.Xml.Serialization.XmlElementAttribute("menuitem", typeof(ActionMenuItem))]
        [System.Xml.Serialization.XmlElementAttribute("helpmenuitem", typeof(HelpMenuItem))]
        [System.Xml.Serialization.XmlElementAttribute("separator", typeof(Object))]
        public Object[] Items
        {
            get
            {
                return itemsField;
            }
            set
            {
                itemsField = value;
            }
        }

        /// <remarks />
        [System.Xml.Serialization.XmlAttribute("single")]
        public bool SingleSubmenu
        {
            get { return _single; }
            set { _single = value; }
        }

        /// <summary>
        /// Exposes the inherited IconName so it can be read from the "icon" attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("icon")]
        public String IconNameMenu
        {
            get { return IconName; }
            set
            {
                IconName = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public IMenuElement<Object> Element { get; set; }

        /// <remarks />
        [System.Xml.Serialization.XmlAttributeAttribute("label")]
        public string Label
        {
            get
            {
                return labelField;
            }
            set
            {
                labelField = value;
            }
        }

        /// <remarks />
        [System.Xml.Serialization.XmlAttributeAttribute("text")]
        public string Text
        {
            get
            {
                return textField;
            }
            set
            {
                textField = value;
            }
        }

        /// <remarks />
        [System.Xml.Serialization.XmlAttributeAttribute("short")]
        public string LabelShort
        {
            // Without a "short" attribute, the full label is returned.
            get
            {
                if (labelShortField == null)
                {
                    return labelField;
                }

                return labelShortField;
            }
            set
            {
                labelShortField = value;
            }
        }

        /// <remarks />
        [System.Xml.Serialization.XmlAttribute("LicenseDisabled")]
        public string LicenseDisabled { get; set; }

        #endregion

        #region Methods

        public override IMenuObject<Object> GenerateMenuElement(IMenuElement<Object> parent, AdvancedWindowBase advancedWindowBase)
        {
            // The child menu is created before the SKU check, so a disabled menu still creates an
            // element but returns null.
            Element = parent.CreateChildMenu();

            // Collapsing overwrites this menu's Items, icon and Label with the nested menu's own.
            // For example, a single menu holding one submenu of 3 items becomes one menu of 3
            // items. The lone item must be a Menu; otherwise subMenu is null and reading its Items
            // throws.
            if (SingleSubmenu && Items.Length == 1)
            {
                var subMenu = Items[0] as Menu;
                Items = subMenu.Items;
                IconNameMenu = subMenu.IconNameMenu;
                Label = subMenu.Label;
            }

            // The attribute is compared with the lower-cased SKU name, so it only matches when
            // written in lower case. Returning null makes the parent drop this menu.
            if (LicenseDisabled == StatPlusApp.appSKU.ToString().ToLower())
            {
                return null;
            }

            foreach (object item in Items)
            {
                IMenuObject<Object> element = null;
                if (item is UIElement)
                {
                    var subItem = item as UIElement;

                    // Submenus whose label contains either key are left out of the generated tree.
                    if (subItem is Menu && (((Menu)subItem).Label.Contains("stat.doe") || ((Menu)subItem).Label.Contains("ui.menu.stat.pass")))
                        continue;

                    element = subItem.GenerateMenuElement(Element, advancedWindowBase);
                }
                else
                {
                    // A separator is created through the parent but added to this menu's own
                    // Element.
                    element = parent.CreateChildSeparator();
                }

                // Children that return null, such as a menu disabled for the SKU, are skipped.
                if(element!=null)
                    Element.AddItem(element.Element);
            }
            // The name is set after any collapse, so it takes the adopted label.
            Element.Name = Label;
            return Element;
        }

        public override void SetLocalizableData()
        {
            if (Element == null)
            {
                return;
            }
            if (!String.IsNullOrEmpty(Label))
            {
                // When the current localization sets NeedAmp, the label gets a leading "&".
                Element.Label = (LocalizationHelper.CurrentLocalization.NeedAmp ? "&" : String.Empty) + LocalizationHelper.GetLocalizedString(Label);
            }
            if (!String.IsNullOrEmpty(Text))
            {
                Element.Description = LocalizationHelper.GetLocalizedString(Text);
            }
            // Items that are not Localizable, such as separator objects, are skipped.
            var elements = Items.Select(
                                        item => item as Localizable
                                        ).Where(item => item != null);
            foreach (Localizable item in elements)
            {
                item.SetLocalizableData();
            }
        }

        #endregion
    }
}
