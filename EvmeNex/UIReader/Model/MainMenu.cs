/*
 * Root "mainmenu" XML element that builds the application's menu tree and loads the app settings.
 * GenerateMenuElement stores the target element and AdvancedWindowBase, and each child element
 * builds itself under it. LoadPreferences finds the SettingsMenuItem among MenuElements and loads
 * settings through its window, passing in AdvancedWindowBase. It then updates the launch counter,
 * first-start date and IID. SetLocalizableData does nothing until GenerateMenuElement has set
 * Element. SettingsWindow and OpenedForm are static, so they are shared by every instance.
 */
#region Directives

using System;
using System.Linq;
using EvmeNex.UIReader.Model.GenericModel;
using Form = System.Windows.Forms.Form;

#endregion

namespace EvmeNex.UIReader.Model
{
    /// <remarks />
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "mainmenu")]
    public class MainMenu
    {
        UIElement[] menuElementsField;

        decimal versionField;

        #region Properties

        /// <summary>
        /// Not serialized; null until GenerateMenuElement runs.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public IMenuElement<Object> Element { get; set; }

        /// <remarks />
        [System.Xml.Serialization.XmlElementAttribute("menu", typeof(Menu))]
        [System.Xml.Serialization.XmlElementAttribute("settingmenuitem", typeof(SettingsMenuItem))]
        public UIElement[] MenuElements
        {
            get
            {
                return menuElementsField;
            }
            set
            {
                menuElementsField = value;
            }
        }

        /// <remarks />
        [System.Xml.Serialization.XmlAttributeAttribute("version")]
        public decimal Version
        {
            get
            {
                return versionField;
            }
            set
            {
                versionField = value;
            }
        }

        /// <remarks />
        [System.Xml.Serialization.XmlAttribute("label")]
        public string Label { get; set; }

        /// <remarks />
        [System.Xml.Serialization.XmlElement("AdvancedWindowBase")]
        public AdvancedWindowBase AdvancedWindowBase { get; set; }

        /// <summary>
        /// Settingswindow
        /// </summary>
        public static SettingsWindowBase SettingsWindow { get; set; }

        /// <summary>
        /// While non-null, CanOpenForm refuses to open another form.
        /// </summary>
        public static Form OpenedForm { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true only when no form is recorded. Otherwise it brings the open form to the
        /// front and returns false, so only one such form is open at a time.
        /// </summary>
        public static bool CanOpenForm()
        {
            if (OpenedForm != null)
            {
                OpenedForm.BringToFront();
                return false;
            }
            return true;
        }

        public IMenuElement<Object> GenerateMenuElement(IMenuElement<Object> mainMenuElement, AdvancedWindowBase advancedWindowBase)
        {
            Element = mainMenuElement;
            AdvancedWindowBase = advancedWindowBase;
            Element.Label = Label;
            // The root element always gets this fixed name, whatever the label.
            Element.Name = "menuCommands";
            // Children that return null, such as a Menu hidden for the current SKU, are filtered
            // out. Select is lazy, so the children are generated as the foreach enumerates.
            var elements = MenuElements.Select(x => x.GenerateMenuElement(Element, AdvancedWindowBase)).Where(x => x != null);
            foreach (IMenuObject<Object> element in elements)
            {
                Element.AddItem(element.Element);
            }
            return Element;
        }

        public void LoadPreferences()
        {
            //Lisätään mainmenun piilotettua asetusvalikkoa varten
            SettingsMenuItem menuItem = (SettingsMenuItem)MenuElements.FirstOrDefault(x => x is SettingsMenuItem);

            // The message follows the step reached: a missing SettingsMenuItem gives the first
            // text, and any failure inside the try gives the second.
            string exceptionText = "Failed to load app settings.";
            if (menuItem == null)
            {
                throw new Exception(exceptionText);
            }
            try
            {
                exceptionText = "Cannot load app settings.";
                menuItem.SettingsWindow.LoadPreferences(AdvancedWindowBase);
                // The static SettingsWindow is published only after its preferences have loaded
                // without throwing.
                SettingsWindow = menuItem.SettingsWindow;

                // Incremented on each successful load, so it equals 1 only on the first launch.
                PreferencesHelper.CounterLaunch++;

                // open help at first start
                if (PreferencesHelper.CounterLaunch == 1)
                {
                    HelpLocReader.OpenHelpByID(10011);
                }

                // save install/first start date just one time
                if (PreferencesHelper.firstStartDate.Equals(DateTime.MinValue))
                {
                    PreferencesHelper.firstStartDate = DateTime.Now;
                }
                // An IID shorter than 10 characters is replaced by a new GUID written as 32 hex
                // digits without hyphens. If IID is null, reading Length throws and the catch
                // wraps the error.
                if (PreferencesHelper.IID.Length < 10)
                {
                    PreferencesHelper.IID = Guid.NewGuid().ToString().Replace("-", "");
                }

            }
            catch (Exception e)
            {
                // Any failure is rethrown with the message matching the step reached, wrapping the
                // original exception as the inner one.
                throw new Exception(exceptionText, e);
            }
            
        }

        public void SetLocalizableData()
        {
            if (Element == null)
            {
                return;
            }

            // The root label is localized first, then each child localizes itself and its own
            // items recursively.
            Element.Label = LocalizationHelper.GetLocalizedString(Label);
            foreach (UIElement element in MenuElements)
            {
                element.SetLocalizableData();
            }
        }

        #endregion
    }
}
