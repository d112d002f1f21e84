/*
 * Menu entry that opens a modal settings window. The advanced-window base passed in while the menu
 * is generated is stored here, and a click later hands it to the settings window so it can build
 * its form.
 */
namespace EvmeNex.UIReader.Model
{
    [System.Serializable]
    public class SettingsMenuItem : MenuItem
    {
        [System.Xml.Serialization.XmlElement("settings")]
        public SettingsWindowBase SettingsWindow { get; set; }
        /// <summary>
        /// XmlIgnore keeps this out of the serialized menu. It is filled only at run time by
        /// GenerateMenuElement, so it stays null until the menu has been generated.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public AdvancedWindowBase AdvancedWindowBase { get; set; }

        public override GenericModel.IMenuObject<object> GenerateMenuElement(GenericModel.IMenuElement<object> parent, AdvancedWindowBase advancedWindowBase)
        {
            this.AdvancedWindowBase = advancedWindowBase;
            return base.GenerateMenuElement(parent, advancedWindowBase);
        }

        /// <summary>
        /// Only one form may be open at a time; MainMenu.OpenedForm is set before the modal dialog
        /// is shown.
        /// </summary>
        public override void Click(object sender)
        {
            if(MainMenu.OpenedForm != null)
                return;
            SettingsWindow.CreateAdvancedForm(AdvancedWindowBase);
            MainMenu.OpenedForm = SettingsWindow.Form;
            SettingsWindow.Form.ShowDialog();
        }
    }
}
