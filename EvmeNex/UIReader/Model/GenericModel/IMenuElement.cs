/*
 * A button that also creates child menus, buttons and separators and attaches them through
 * AddItem.
 */
namespace EvmeNex.UIReader.Model.GenericModel
{
    public interface IMenuElement<out T> : IMenuButton<T>
    {
        void AddItem(object childElement);
        IMenuElement<object> CreateChildMenu();
        IMenuButton<object> CreateChildButton();
        IMenuObject<object> CreateChildSeparator();
    }
}
