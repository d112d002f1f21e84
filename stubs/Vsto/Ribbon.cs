// Stands in for the VSTO runtime: the ribbon base class, its factory and the ribbon controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools.Ribbon
{
    public enum RibbonControlIdType
    {
        Custom = 0,
        Office = 1
    }

    public sealed class RibbonControlId
    {
        public RibbonControlIdType ControlIdType { get; set; }
    }

    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public class RibbonControlEventArgs : EventArgs
    {
        public RibbonControlEventArgs(RibbonControl control) { Control = control; }
        public RibbonControl Control { get; }
    }

    public class RibbonUIEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Layout calls do nothing; Dispose tells the host, which takes the control off the ribbon.
    /// A control may sit in several Items lists.
    /// </summary>
    public abstract class RibbonComponent : IDisposable
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
        public event EventHandler Disposed;
        public void Dispose() { Disposed?.Invoke(this, EventArgs.Empty); }
    }

    public abstract class RibbonControl : RibbonComponent
    {
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
    }

    public sealed class RibbonTab : RibbonComponent
    {
        public RibbonControlId ControlId { get; } = new RibbonControlId();
        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public sealed class RibbonGroup : RibbonComponent
    {
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    /// <summary>Dynamic menus are rebuilt by the add-in after load; a host reads Items when it opens one.</summary>
    public sealed class RibbonMenu : RibbonControl
    {
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
        public bool Dynamic { get; set; }
        public RibbonControlSize ControlSize { get; set; }
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public string Description { get; set; }
    }

    public sealed class RibbonButton : RibbonControl
    {
        public RibbonControlSize ControlSize { get; set; }
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }
        public event RibbonControlEventHandler Click;

        /// <summary>What the host calls when the user clicks the button.</summary>
        public void PerformClick() { Click?.Invoke(this, new RibbonControlEventArgs(this)); }
    }

    public sealed class RibbonSeparator : RibbonControl
    {
    }

    /// <summary>Creates the controls and keeps the ribbons built on it, for RibbonCollectionBase.</summary>
    public class RibbonFactory
    {
        internal readonly List<RibbonBase> Ribbons = new List<RibbonBase>();

        public RibbonTab CreateRibbonTab() { return new RibbonTab(); }
        public RibbonGroup CreateRibbonGroup() { return new RibbonGroup(); }
        public RibbonMenu CreateRibbonMenu() { return new RibbonMenu(); }
        public RibbonButton CreateRibbonButton() { return new RibbonButton(); }
        public RibbonSeparator CreateRibbonSeparator() { return new RibbonSeparator(); }
    }

    public interface IRibbonExtension
    {
    }

    /// <summary>A host shows Tabs, then calls OnLoad; OnClose when it unloads the add-in.</summary>
    public abstract class RibbonBase : Component, IRibbonExtension
    {
        protected RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            factory.Ribbons.Add(this);
        }

        public RibbonFactory Factory { get; }
        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public event RibbonUIEventHandler Load;
        public event EventHandler Close;

        public void OnLoad() { Load?.Invoke(this, new RibbonUIEventArgs()); }
        public void OnClose() { Close?.Invoke(this, EventArgs.Empty); }
    }

    public abstract class RibbonCollectionBase
    {
        private readonly RibbonFactory factory;

        protected RibbonCollectionBase(RibbonFactory factory) { this.factory = factory; }

        public T GetRibbon<T>() where T : RibbonBase
        {
            return factory.Ribbons.OfType<T>().FirstOrDefault();
        }
    }
}
