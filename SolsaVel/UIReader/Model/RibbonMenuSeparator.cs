/*
 * Wraps a ribbon separator behind the generic menu-object interface and forwards only Name. The
 * separator is created from the root main-menu element's factory.
 */
using System;
using Microsoft.Office.Tools.Ribbon;
using EvmeNex.UIReader.Model.GenericModel;

namespace SolsaVel.UIReader.Model
{
    public class RibbonMenuSeparator : IMenuObject<RibbonSeparator>
    {
        public string Name
        {
            get { return this.Element.Name; }
            set { this.Element.Name = value; }
        }

        public RibbonSeparator Element { get; private set; }

        public RibbonMenuSeparator(IMenuElement<object> mainMenuCand)
        {
            // Any other wrapper throws, so callers must pass the root main-menu element.
            RibbonMainMenuElement mainMenu = mainMenuCand as RibbonMainMenuElement;
            if (mainMenu == null)
            {
                throw new ArgumentException("Argument is not " + typeof(RibbonMainMenuElement));
            }
            Element = mainMenu.Factory.CreateRibbonSeparator();
        }
    }
}
