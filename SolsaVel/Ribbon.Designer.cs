using System;
using System.Collections.Generic;
using EvmeNex;
using EvmeNex.UIReader;
using Microsoft.Office.Tools.Ribbon;

namespace SolsaVel
{
    partial class Ribbon
    {
        /// <summary>
        /// Builds the whole tab before the ribbon loads: the menu model from the menu XML, its
        /// ribbon controls, then the groups with the recent, favourites, help and feedback controls.
        /// </summary>
        public Ribbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
            RibbonMainTab.ctrlsMain = new Dictionary<RibbonControl, Tuple<string, EvmeNex.UIReader.Model.UIElement>>();
            RibbonMainTab.ctrlsExtra = new Dictionary<RibbonControl, Tuple<string, int>>();

            var mainMenu = UIHelper.GetMainMenu();
            LocalizationHelper.LocRoot = mainMenu;
            mainMenu.LoadPreferences();
            mainMenu.GenerateMenuElement(new UIReader.Model.RibbonMainMenuElement(Factory), mainMenu.AdvancedWindowBase);
            mainMenu.SetLocalizableData();
            BuildExtraRibbonRecent(mainMenu);
            RibbonMainTab.mainTab = mainTab;
        }
    }
}
