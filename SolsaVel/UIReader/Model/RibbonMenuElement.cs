/*
 * Wraps a ribbon menu behind the generic menu-element interface and forwards its properties to the
 * menu. Description maps to the menu's own Description, while buttons map it to SuperTip. Child
 * menus, buttons and separators are created from the stored root main-menu element, so nesting at
 * any depth uses the same factory. If the constructor gets anything but that root, Element and
 * MainMenu stay null and every forwarded property then throws NullReferenceException.
 */
using System;
using System.Drawing;
using Microsoft.Office.Tools.Ribbon;
using EvmeNex.UIReader.Model.GenericModel;

namespace SolsaVel.UIReader.Model
{
    public class RibbonMenuElement : IMenuElement<RibbonMenu>
    {
        public virtual string Name
        {
            get { return this.Element.Name; }
            set { this.Element.Name = value; }
        }

        public bool ShowImage
        {
            get { return Element.ShowImage; }
            set
            {  Element.ShowImage = value; }
        }

        public virtual string Label
        {
            get { return this.Element.Label; }
            set { this.Element.Label = value; }
        }

        public Image Image
        {
            get { return this.Element.Image; }
            set { this.Element.Image = value; }
        }

        public virtual string Description
        {
            get { return this.Element.Description; }
            set { this.Element.Description = value; }
        }

        public virtual bool Visible
        {
            get { return this.Element.Visible; }
            set { this.Element.Visible = value; }
        }

        public virtual bool Enabled
        {
            get { return this.Element.Enabled; }
            set { this.Element.Enabled = value; }
        }

        /// <summary>
        /// Click actions are ignored for a menu.
        /// </summary>
        public void AddClickAction(Action<Object> action) { }
        public RibbonMenu Element { get; private set; }

        protected RibbonMainMenuElement MainMenu { get; set; }


        /// <summary>
        /// Accepts only ribbon controls, and null throws.
        /// </summary>
        public void AddItem(object childElement)
        {
            if (childElement is RibbonControl)
            {
                this.Element.Items.Add(childElement as RibbonControl);
            }
            else
            {
                throw new ArgumentException("Invalid type");
            }
        }

        /// <summary>
        /// Passes on the root rather than this menu, so nested wrappers can reach the factory.
        /// </summary>
        public IMenuElement<object> CreateChildMenu()
        {
            return new RibbonMenuElement(MainMenu);
        }
        /// <summary>
        /// With a null MainMenu, the button constructor throws ArgumentException.
        /// </summary>
        public IMenuButton<object> CreateChildButton()
        {
            return new RibbonMenuButton(MainMenu);
        }

        public IMenuObject<object> CreateChildSeparator()
        {
            return new RibbonMenuSeparator(MainMenu);
        }

        public RibbonMenuElement(IMenuElement<object> mainMenuCand)
        {
            MainMenu = mainMenuCand as RibbonMainMenuElement;
            // Unlike buttons and separators, a wrong argument does not throw here; Element just
            // stays null.
            if (MainMenu != null)
            {
                Element = this.MainMenu.Factory.CreateRibbonMenu();
            }
        }

        /// <summary>
        /// Always returns null, and the value set is thrown away.
        /// </summary>
        public string Shortcut
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
    }

}
