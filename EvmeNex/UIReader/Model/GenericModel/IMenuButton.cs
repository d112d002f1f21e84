/*
 * Menu button over an element of type T. It adds text, an image, visibility, an enabled state, a
 * shortcut and click callbacks to the name from IMenuObject.
 */
using System;
using System.Drawing;

namespace EvmeNex.UIReader.Model.GenericModel
{

    public interface IMenuButton<out T> : IMenuObject<T>
    {
        string Label { get; set; }
        string Description { get; set; }
        Image Image { get; set; }
        bool Visible { get; set; }
        bool Enabled { get; set; }
        void AddClickAction(Action<object> action);
        bool ShowImage { get; set; }

        string Shortcut { get; set; }
    }
}
