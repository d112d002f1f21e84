/*
 * Adapts a ribbon group to the generic menu-element interface so a menu reader can build ribbon
 * controls. It owns the RibbonFactory, and the child wrappers for menus, buttons and separators
 * borrow it to create their controls. CreateChild methods only build a wrapper; they never insert
 * it into this group, so the caller must pass the child's control to AddItem.
 */
using System;
using System.Drawing;
using Microsoft.Office.Tools.Ribbon;
using EvmeNex.UIReader.Model.GenericModel;

namespace SolsaVel.UIReader.Model
{
    public class RibbonMainMenuElement : IMenuElement<RibbonGroup>
    {
        /// <summary>
        /// Public so child wrappers can create their controls with it.
        /// </summary>
        public readonly RibbonFactory Factory;
        public string Name { get; set; }
        public RibbonGroup Element { get; private set; }

        /// <summary>
        /// Chosen at compile time when the argument's static type is RibbonControl, which skips the
        /// runtime check below.
        /// </summary>
        public void AddItem(RibbonControl childElement)
        {
            this.Element.Items.Add(childElement);
        }

        public RibbonMainMenuElement(RibbonFactory factory)
        {
            this.Factory = factory;
            Element = this.Factory.CreateRibbonGroup();
        }

        /// <summary>
        /// Rejects anything that is not a ribbon control, including null, because an is-check on
        /// null is false.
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

        public IMenuElement<object> CreateChildMenu()
        {
            return new RibbonMenuElement(this);
        }

        public IMenuButton<object> CreateChildButton()
        {
            return new RibbonMenuButton(this);
        }

        public IMenuObject<object> CreateChildSeparator()
        {
            return new RibbonMenuSeparator(this);
        }

        public string Label
        {
            get { return this.Element.Label; }
            set { this.Element.Label = value; }
        }

        /// <summary>
        /// These properties are stored here only and are never passed on to the group; only Label
        /// reaches it.
        /// </summary>
        public string Description { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
        public Image Image { get; set; }
        /// <summary>
        /// Click actions are ignored for a group.
        /// </summary>
        public void AddClickAction(Action<Object> action) { }
        public bool ShowImage { get; set; }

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
                return;
            }
        }
    }
}
