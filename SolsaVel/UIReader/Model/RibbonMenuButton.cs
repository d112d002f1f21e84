/*
 * Wraps a ribbon button behind the generic menu-button interface and forwards each property to the
 * button. Description maps to the button's SuperTip. The button can only be built from the root
 * main-menu element's factory.
 */
using System;
using Microsoft.Office.Tools.Ribbon;
using EvmeNex.UIReader.Model.GenericModel;

namespace SolsaVel.UIReader.Model
{
    public class RibbonMenuButton : IMenuButton<RibbonButton>
    {
        public string Name
        {
            get { return this.Element.Name; }
            set { this.Element.Name = value; }
        }

        public string Label
        {
            get { return this.Element.Label; }
            set { this.Element.Label = value; }
        }

        public string Description
        {
            get { return this.Element.SuperTip; }
            set { this.Element.SuperTip = value; }
        }

        public System.Drawing.Image Image
        {
            get { return this.Element.Image; }
            set { this.Element.Image = value; }
        }

        public bool Visible
        {
            get { return this.Element.Visible; }
            set { this.Element.Visible = value; }
        }

        public bool Enabled
        {
            get { return this.Element.Enabled; }
            set { this.Element.Enabled = value; }
        }

        /// <summary>
        /// Every call adds another handler, so all registered actions run on a click, each
        /// receiving the ribbon sender.
        /// </summary>
        public void AddClickAction(Action<Object> action)
        {
            this.Element.Click += (sender, args) => action.Invoke(sender);
        }

        public bool ShowImage
        {
            get { return this.Element.ShowImage; }
            set { this.Element.ShowImage = value; }
        }
        public RibbonButton Element { get; private set; }

        /// <summary>
        /// Any wrapper other than the root main-menu element throws here, so nested menus must pass
        /// on their stored root.
        /// </summary>
        public RibbonMenuButton(IMenuElement<object> mainMenuCand)
        {
            RibbonMainMenuElement mainMenu = mainMenuCand as RibbonMainMenuElement;
            if (mainMenu == null)
            {
                throw new ArgumentException("Argument is not " + typeof(RibbonMainMenuElement));
            }
            Element = mainMenu.Factory.CreateRibbonButton();
        }

        /// <summary>
        /// Shortcuts have no ribbon equivalent: the getter returns null and the setter does
        /// nothing.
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
