/*
 * Builds the add-in's Excel ribbon tab and refills its Recent and Favorites menus.
 * InitializeComponent creates the tab. BuildExtraRibbonRecent then walks a parsed main menu and
 * passes each control to AddRibbonControl, which always puts it in the tab's last group and
 * records it in the static RibbonMainTab dictionaries. BuildRecentFavoritesMenu must run before
 * any refill, because Application_OnUpdateRecentNeeded writes to the two submenu fields it
 * creates. After that, every OnUpdateRecentNeeded event clears one menu and rebuilds it from
 * RecentDataStorage.
 */
using EvmeNex;
using EvmeNex.UIReader;
using EvmeNex.UIReader.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;
using Model = EvmeNex.UIReader.Model;

namespace SolsaVel
{
    public partial class Ribbon : RibbonBase
    {
        #region Private members

        private RibbonMenu _subMenuRecent;
        private RibbonMenu _subMenuFavorite;
        #endregion

        private void Application_OnUpdateRecentNeeded(object senderM, bool isFavorite)
        {
            // Does nothing while the static RibbonMainTab.mainTab is null, and Ribbon_Close resets
            // it to null.
            if (RibbonMainTab.mainTab == null)
                return;

            if (isFavorite)
            {
                _subMenuFavorite.Label = LocalizationHelper.__("ui.datainput.favs");
            }
            else
            {
                _subMenuRecent.Label = LocalizationHelper.__("ui.datainput.recent");
            }

            var menuInstance = isFavorite ? _subMenuFavorite : _subMenuRecent;

            if (menuInstance == null)
                return;

            // Works on a reversed copy, so storage keeps its own order and the menu lists the
            // recent entries back to front.
            var recentItems = new List<RecentData>(RecentDataStorage.Instance.RecentList);
            recentItems.Reverse();

            var items = isFavorite ? RecentDataStorage.Instance.FavoritesList : recentItems;

            // Counts only favorites rebuilds; recent rebuilds add zero.
            RibbonMainTab.RecentUpdateCounter += isFavorite ? 1 : 0;

            // Clearing first keeps repeated events from stacking duplicate buttons.
            menuInstance.Items.Clear();

            // Favorites always start with a manager button and a separator, even when the list is
            // empty.
            if (isFavorite)
            {
                var manageItem = Factory.CreateRibbonButton();
                manageItem.Label = LocalizationHelper.__("ui.datainput.favs.manager") + "...";
                manageItem.Click += (s, o) => OrganizeFavoritesListHelper.OrganizeFavorites();
                menuInstance.Items.Add(manageItem);

                menuInstance.Items.Add(Factory.CreateRibbonSeparator());
            }

            foreach (var item in items)
            {
                // Favorites pass their stored Name to the label and tooltip helpers; recent
                // entries pass an empty string.
                var fullName = RecentDataHelper.getMenuItemName(isFavorite ? item.Name : string.Empty, item);
                var btn = Factory.CreateRibbonButton();

                menuInstance.Items.Add(btn);

                btn.Label = fullName;
                btn.ScreenTip = item.GetMenuName();
                btn.SuperTip = RecentDataHelper.getMenuItemTooltip(isFavorite ? item.Name : string.Empty, item);

                // Each button's handler captures its own item, so a click opens the entry that
                // button shows.
                btn.Click += (sender, e) =>
                {
                    RecentDataHelper.Click(item, sender);
                };
            }

            // An empty list gets one disabled placeholder button. For favorites it comes after the
            // manager button and separator.
            if (items.Count == 0)
            {
                var emptyItem = Factory.CreateRibbonButton();
                emptyItem.Label = LocalizationHelper.__("ui.datainput.recent.empty");
                emptyItem.Enabled = false;

                menuInstance.Items.Add(emptyItem);
            }
        }


        #region Helpers
        private static RibbonControlEventHandler ribbonOpen;

        private static RibbonControlEventHandler ribbonClose;

        private void BuildExtraRibbonRecent(Model.MainMenu mainMenu)
        {
            // A group is added before the loop so the first control has somewhere to go;
            // AddRibbonControl only ever targets the last group.
            mainTab.Groups.Add(this.Factory.CreateRibbonGroup());

            for (int i = 0; i < mainMenu.MenuElements.Length; i++)
            {
                if (mainMenu.MenuElements[i] is Model.Menu)
                {
                    Model.Menu menu = mainMenu.MenuElements[i] as Model.Menu;
                    
                    // The help menu is matched by its untranslated label key. Recent opens a new
                    // group and Favorites joins it, then Help opens a further group, so the layout
                    // becomes [Recent, Favorites] followed by [Help, ...].
                    if (menu.Label == "ui.menu.help")
                    {
                        this.BuildRecentFavoritesMenu();
                        menu.IconNameMenu = "cmd_help";
                        this.AddRibbonControl(menu, true);
                    }
                    else
                    {
                        // A top-level menu with its own icon is added whole. A menu without an
                        // icon is flattened instead: only its child menus are added, and its other
                        // children are dropped.
                        if (!string.IsNullOrEmpty(menu.IconNameMenu))
                        {
                            this.AddRibbonControl(menu, false);
                        }
                        else
                        {
                            foreach (var child in menu.Items)
                            {
                                if (child is Model.Menu)
                                {
                                    this.AddRibbonControl(child as Model.Menu, false);
                                }
                            }
                        }
                    }
                }
                else if (mainMenu.MenuElements[i] is SettingsMenuItem)
                {
                    var element = (SettingsMenuItem) mainMenu.MenuElements[i];
                    // The settings item always gets the cmd_settings icon, whatever it had before.
                    element.IconName = "cmd_settings";
                    this.AddRibbonControl((Microsoft.Office.Tools.Ribbon.RibbonControl) element.Element.Element, element.IconName, false,
                        element);
                }
            }

            {
                // The feedback button goes last, into whatever group is current when the loop
                // ends.
                var ribbonButton = this.Factory.CreateRibbonButton();
                ribbonButton.Enabled = true;
                ribbonButton.Visible = true;
                ribbonButton.Label = LocalizationHelper.__("ui.menu.app.feedback.short");
                ribbonButton.Click +=
                    (sender, e) => { StatPlusApp.OpenURLWithSuffix("url.feedback"); };

                AddRibbonControl(ribbonButton, "icon_feedback", false, null);
            }
        }

        private void BuildRecentFavoritesMenu()
        {
            _subMenuFavorite = Factory.CreateRibbonMenu();
            // Dynamic lets the menu's items be replaced after the ribbon has loaded, which the
            // refills rely on.
            _subMenuFavorite.Dynamic = true;
            _subMenuFavorite.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            _subMenuFavorite.Label = "";

            _subMenuRecent = Factory.CreateRibbonMenu();
            _subMenuRecent.Dynamic = true;

            _subMenuFavorite.Label = LocalizationHelper.__("ui.datainput.favs");
            _subMenuRecent.Label = LocalizationHelper.__("ui.datainput.recent");
            _subMenuRecent.ControlSize = RibbonControlSize.RibbonControlSizeLarge;

            // The true flag starts a new group for Recent; Favorites passes false and so shares
            // that group.
            AddRibbonControl(_subMenuRecent, "icon_menu_recent", true, null);
            AddRibbonControl(_subMenuFavorite, "icon_menu_fav", false, null);

            // Refill wiring waits for Load and is skipped when there is no application instance.
            // Once wired, both menus are filled immediately instead of waiting for the first
            // event.
            this.Load += (o, e) =>
            {
                if (StatPlusApp.Application != null)
                {
                    StatPlusApp.Application.OnUpdateRecentNeeded += (s, args) => Application_OnUpdateRecentNeeded(s, args.Value);
                    Application_OnUpdateRecentNeeded(this, true);
                    Application_OnUpdateRecentNeeded(this, false);
                }
            };
        }

        /// <summary>
        /// Skips a menu whose LicenseDisabled equals a lowercased SKU name. For example, "wbs"
        /// hides it when appVerSKU is AppSKU.WBS, so the value must be lowercase to match.
        /// </summary>
        private void AddRibbonControl(Model.Menu menu, bool isNewGroup = false)
        {
            // Both the app SKU and the version SKU are compared, so a match on either one hides
            // the menu.
            if (!string.IsNullOrEmpty(menu.LicenseDisabled) && menu.LicenseDisabled == StatPlusApp.appSKU.ToString().ToLower())
                return;
            if (!string.IsNullOrEmpty(menu.LicenseDisabled) && menu.LicenseDisabled == StatPlusApp.appVerSKU.ToString().ToLower())
                return;
            this.AddRibbonControl((Microsoft.Office.Tools.Ribbon.RibbonControl)menu.Element.Element, menu.IconName, isNewGroup, menu);
        }

        private void AddRibbonControl(Microsoft.Office.Tools.Ribbon.RibbonControl control, string iconName, bool isNewGroup, Model.UIElement menu)
        {
            // The icon is looked up at 32 pixels, matching the large control size set below.
            Image icon = UIHelper.getResourceImageForCmd(iconName, 32, true);

            if (isNewGroup)
                this.mainTab.Groups.Add(this.Factory.CreateRibbonGroup());

            // The target is always the last group, so the order of calls decides the layout.
            var groupIndex = this.mainTab.Groups.Count - 1;
            var currentGroup = this.mainTab.Groups[groupIndex];

            currentGroup.Items.Add(control);

            // Controls in group 0 are recorded with their model element, and all others with their
            // group index. Because Dictionary.Add rejects a duplicate key, adding the same control
            // twice throws.
            if (groupIndex == 0)
            {
                RibbonMainTab.ctrlsMain.Add(control, Tuple.Create(iconName, menu));
            }
            else
            {
                RibbonMainTab.ctrlsExtra.Add(control, Tuple.Create(iconName, groupIndex));
            }

            if (control is RibbonMenu)
            {
                var ribbonMenu = (RibbonMenu)control;

                // A failed icon lookup leaves any existing image in place, but ShowImage is still
                // switched on.
                if (icon != null)
                    ribbonMenu.Image = icon;
                ribbonMenu.ShowImage = true;
                ribbonMenu.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            }

            if (control is RibbonButton)
            {
                var btn = (RibbonButton)control;

                if (icon != null)
                    btn.Image = icon;
                btn.ShowImage = true;
                btn.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
                // Tips are cleared only on buttons routed through here; the Recent and Favorites
                // item buttons keep theirs.
                btn.ScreenTip = "";
                btn.SuperTip = "";
            }
        }

        private void Ribbon_Load(object sender, RibbonUIEventArgs e)
        {
            // Asks the application to raise the refresh for favorites (true) and then for recent
            // (false).
            StatPlusApp.Application.UpdateRecent(true);
            StatPlusApp.Application.UpdateRecent(false);
        }

        private void Ribbon_Close(object sender, EventArgs e)
        {
            // Clearing the shared tab reference makes later refresh events return early.
            RibbonMainTab.mainTab = null;
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary> 
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainTab = Factory.CreateRibbonTab();
            this.mainTab.SuspendLayout();

            this.mainTab.ControlId.ControlIdType = RibbonControlIdType.Office;
            if (StatPlusApp.appVerSKU != AppSKU.WBS) this.mainTab.Label = "StatFi";
            else this.mainTab.Label = "BioStat";
            this.mainTab.Name = "mainTab";
            //
            // Ribbon
            //
            this.Name = "Ribbon";
            this.RibbonType = "Microsoft.Excel.Workbook";
            this.Tabs.Add(this.mainTab);
            this.Close += new System.EventHandler(this.Ribbon_Close);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.Ribbon_Load);
            this.mainTab.ResumeLayout(false);
            this.mainTab.PerformLayout();
        }
        /// <summary>
        /// This instance tab is separate from the static RibbonMainTab.mainTab, which nothing in
        /// this class assigns.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonTab mainTab;
        #endregion

    }

    /// <summary>
    /// Static registry shared across the add-in that holds the controls placed on the tab.
    /// </summary>
    public static class RibbonMainTab
    {
        /// <summary>
        /// Maps each control in the first group to its icon name and its model element, which is
        /// null for controls built directly.
        /// </summary>
        public static Dictionary<Microsoft.Office.Tools.Ribbon.RibbonControl, Tuple<string, Model.UIElement>> ctrlsMain;

        /// <summary>
        /// Maps each control outside the first group to its icon name and the index of its group.
        /// </summary>
        public static Dictionary<Microsoft.Office.Tools.Ribbon.RibbonControl, Tuple<string, int>> ctrlsExtra;

        public static int RecentUpdateCounter = 0;

        public static Microsoft.Office.Tools.Ribbon.RibbonTab mainTab = null;
    }
    partial class ThisRibbonCollection
    {
        /// <summary>
        /// Typed accessor that returns this Ribbon instance from the ribbon collection.
        /// </summary>
        internal Ribbon Ribbon
        {
            get { return this.GetRibbon<Ribbon>(); }
        }
    }
}
