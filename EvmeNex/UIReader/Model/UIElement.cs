/*
 * Base for XML menu elements that build a menu object under a given parent.
 */
using EvmeNex.UIReader.Model.GenericModel;

namespace EvmeNex.UIReader.Model
{
    public abstract class UIElement : Localizable
    {
        public string IconName;

        public abstract IMenuObject<object> GenerateMenuElement(IMenuElement<object> parent, AdvancedWindowBase advancedWindowBase);
    }
}
