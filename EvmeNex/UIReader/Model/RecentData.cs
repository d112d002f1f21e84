/*
 * Holds saved "recent" data-input setups and replays them through the menu system. RecentData
 * stores a menu id, label, version, workbook, per-variable references and advanced options, and
 * can build menu text and compare itself with another entry. RecentDataHelper.Click checks the
 * workbook, finds the matching ActionMenuItem by id in the localized root menu, rejects version
 * mismatches, clicks the item and then writes the saved references and advanced options into its
 * windows. getMenuItemName and getMenuItemTooltip turn an entry into short menu text and a longer
 * tooltip. PrevCommandMenu forwards clicks to a static ActionMenuItem.
 */
using EvmeNex.Table;
using System;
using System.Linq;

namespace EvmeNex.UIReader.Model
{
    public class RecentData
    {
        public int MenuId { get; set; }
        public string MenuLabel { get; set; }
        public string MenuItemVersion { get; set; }
        public string Output { get; set; }
        public string Name { get; set; }
        public string DateModified { get; set; }

        public RecentDataWorkbook DataInputWorkbook { get; set; }
        public RecentDataVarsList[] DataInputVariables { get; set; }
        public AdvOptions DataInputAdvOptions { get; set; }

        /// <summary>
        /// Uses MenuLabel as the localization key, or "ui.menuitem.id.{MenuId}.label" when the
        /// label is empty, and strips leading and trailing dots from the translation.
        /// </summary>
        public string GetMenuName()
        {
            var menuKey = MenuLabel;
            if (String.IsNullOrEmpty(MenuLabel))
                menuKey = string.Format("ui.menuitem.id.{0}.label", MenuId);

            return LocalizationHelper.__(menuKey).Trim(new char[]{'.'});
        }

        /// <summary>
        /// Builds one string from the non-empty references in order, with line breaks inside a
        /// reference turned into spaces. Single-line mode joins them with ";" (e.g. "A1:A5;B1:B5"),
        /// and multiline mode writes "localized name = ref" per line. A separator is added after
        /// every non-empty reference except the one in the last array slot.
        /// </summary>
        public string GetDataInputVariablesRefs(bool multiline)
        {
            string dataInputVariablesRefs = "";
            for (int i = 0; i < DataInputVariables.Length; ++i)
            {
                if (!String.IsNullOrEmpty(DataInputVariables[i].Ref))
                    dataInputVariablesRefs += (multiline ? LocalizationHelper.__(DataInputVariables[i].Name) + " = " : "") + 
                        DataInputVariables[i].Ref.Replace("\n"," ").Replace("\r","") + 
                        (i < DataInputVariables.Length - 1 ? (multiline ? "\n" : ";") : "");
            }
            return dataInputVariablesRefs;
        }

        /// <summary>
        /// Compares menu id, version, workbook name and path, each variable's name, ref and
        /// Required flag, and each advanced option's name, type and value, all position by
        /// position. Label, Output, Name and DateModified are not compared.
        /// </summary>
        public bool IsEquals(RecentData other)
        {
            if (MenuId != other.MenuId) return false;
            if (MenuItemVersion != other.MenuItemVersion) return false;
            if (DataInputWorkbook.Name != other.DataInputWorkbook.Name || DataInputWorkbook.Path != other.DataInputWorkbook.Path) return false;
            if (DataInputVariables.Length != other.DataInputVariables.Length) return false;
            for (int i = 0; i < DataInputVariables.Length; ++i)
            {
                if (DataInputVariables[i].Name != other.DataInputVariables[i].Name || DataInputVariables[i].Ref != other.DataInputVariables[i].Ref || DataInputVariables[i].Required != other.DataInputVariables[i].Required) return false;
            }
            if (DataInputAdvOptions.OptoinsMenuList.Id != other.DataInputAdvOptions.OptoinsMenuList.Id) return false;
            if (DataInputAdvOptions.OptoinsMenuList.ItemList.Length != other.DataInputAdvOptions.OptoinsMenuList.ItemList.Length) return false;
            for (int i = 0; i < DataInputAdvOptions.OptoinsMenuList.ItemList.Length; ++i)
            {
                if (DataInputAdvOptions.OptoinsMenuList.ItemList[i].Name != other.DataInputAdvOptions.OptoinsMenuList.ItemList[i].Name 
                    || DataInputAdvOptions.OptoinsMenuList.ItemList[i].Type != other.DataInputAdvOptions.OptoinsMenuList.ItemList[i].Type
                    || DataInputAdvOptions.OptoinsMenuList.ItemList[i].Value != other.DataInputAdvOptions.OptoinsMenuList.ItemList[i].Value) return false;
            }
            return true;
        }
    }

    public class PrevCommandMenu : MenuItem
    {
        /// <summary>
        /// Click target shared by every instance; clicking does nothing while it is null.
        /// </summary>
        public static ActionMenuItem Prev;

        public override GenericModel.IMenuObject<object> GenerateMenuElement(GenericModel.IMenuElement<object> parent, AdvancedWindowBase advancedWindowBase)
        {
            return null;
        }

        /// <summary>
        /// Returns a task that completes once after the given number of milliseconds; AutoReset
        /// false makes the timer fire a single time, and the handler completes the task and
        /// disposes the timer.
        /// </summary>
        public static System.Threading.Tasks.Task Delay(double milliseconds)
        {
            var tcs = new System.Threading.Tasks.TaskCompletionSource<bool>();
            var timer = new System.Timers.Timer();
            timer.Elapsed += (obj, args) =>
            {
                tcs.TrySetResult(true);
                timer.Dispose();
            };
            timer.Interval = milliseconds;
            timer.AutoReset = false;
            timer.Start();
            return tcs.Task;
        }

        public override void Click(object sender)
        {
            if (Prev == null)
                return;
            Prev.Click(this);
        }

    }

    public class RecentDataWorkbook
    {
        public string Name { get; set; }
        public string Path { get; set; }
    }

    public class RecentDataVarsList
    {
        public string Name { get; set; }
        public string Ref { get; set; }
        public string Required { get; set; }
    }

    public class AdvOptions
    {
        public AdvancedOptionsMenu OptoinsMenuList { get; set; }
    }

    

    public class RecentDataHelper
    {
        /// <summary>
        /// Longest menu text before getMenuItemName cuts it and appends "...".
        /// </summary>
        private static int RecentMenuMaxTextLength = 60;

        /// <summary>
        /// Replays a saved entry: the workbook must be found unless its path is "*", and the menu
        /// item must exist and have the same version, otherwise it shows a message or silently
        /// stops. The item is clicked first, and saved values are written only afterwards, and only
        /// when its license flag is not set.
        /// </summary>
        public static void Click(RecentData recentData, object sender)
        {
            IWorkbook wb;
            
            if (recentData.DataInputWorkbook.Path != "*")
            {
                wb = StatPlusApp.Application.TryGetWorkbook(recentData.DataInputWorkbook.Name, recentData.DataInputWorkbook.Path);
                if (wb == null)
                {
                    System.Windows.Forms.MessageBox.Show(LocalizationHelper.__("IMPORT_ERR") + "\n" + recentData.DataInputWorkbook.Path, "");
                    return;
                }
            }

            var menuId = recentData.MenuId;
            MainMenu rootMenu = LocalizationHelper.LocRoot;

            ActionMenuItem menuItem = null;

            foreach (var item in rootMenu.MenuElements)
            {
                menuItem = FindActionItem(item, menuId);
                if (menuItem != null)
                    break;
            }
            if (menuItem == null)
                return;

            if (recentData.MenuItemVersion != menuItem.Version)
            {
                System.Windows.Forms.MessageBox.Show(LocalizationHelper.__("ui.datainput.saved.oldversion"));
                return;
            }

            var xmlDataInputWindow = menuItem.VarWindow;
            var advancedWindow = menuItem.AdvancedWindow;

            var aw = menuItem.AdvancedWindow;
            menuItem.Click(sender);

            if (menuItem.LicenseDisabledFlag)
                return;

            // Fields are matched to saved variables by index; reaching a field without a DataField
            // ends the whole method, so the advanced panel is not loaded in that case.
            for (int i = 0; i < xmlDataInputWindow.Fields.Length; ++i)
            {
                if (xmlDataInputWindow.Fields[i].DataField == null)
                   return;
                xmlDataInputWindow.Fields[i].DataField.ReferenceText = recentData.DataInputVariables[i].Ref;
            }
            if (menuItem.AdvancedWindow.Fields.Length > 0)
                aw.LoadAdvancedPanel(xmlDataInputWindow.Form.advOptionsPanel, recentData.DataInputAdvOptions.OptoinsMenuList);

        }

        /// <summary>
        /// Example: label "Descriptive" with workbook "Book1" and refs "A1:A5;B1:B5" gives
        /// "Descriptive: [Book1]A1:A5;B1:B5"; a non-empty favName is prefixed as "\"fav\" / ". Text
        /// over 60 characters is cut to 60 and "..." is appended, giving 63.
        /// </summary>
        public static string getMenuItemName(string favName, RecentData item)
        {
            string optionsRefWithNewlines = item.DataInputVariables.Count() > 0 ? item.GetDataInputVariablesRefs(false) : string.Empty; 
            string menuKey = item.MenuLabel;
            if (String.IsNullOrEmpty(menuKey))
                menuKey = string.Format("ui.menuitem.id.{0}.label", item.MenuId);
            var label = LocalizationHelper.GetLocalizedString(menuKey).Trim(new char[]{'.'});
            string menuItemName = label + ": ";
            if (!string.IsNullOrWhiteSpace(item.DataInputWorkbook.Name))
                menuItemName += "[" + item.DataInputWorkbook.Name + "]";
            menuItemName += optionsRefWithNewlines;
            menuItemName = (favName == string.Empty ? string.Empty : "\"" + favName + "\" / ") + menuItemName;
            if (menuItemName.Length > RecentMenuMaxTextLength)
                menuItemName = menuItemName.Substring(0, 
                    RecentMenuMaxTextLength) + "...";
            return menuItemName ;
        }

        /// <summary>
        /// Builds the tooltip from the modified date, the bracketed workbook name and the multiline
        /// "name = ref" list, each on its own line, with no length limit; a non-empty favName goes
        /// in quotes on the first line.
        /// </summary>
        public static string getMenuItemTooltip(string favName, RecentData item)
        {
            string optionsRefWithNewlines = item.DataInputVariables.Count() > 0 ? item.GetDataInputVariablesRefs(true) : string.Empty;
            string menuItemName =
                          (!string.IsNullOrEmpty(item.DateModified) ? item.DateModified + "\n" : "");
            if (!string.IsNullOrWhiteSpace(item.DataInputWorkbook.Name))
                menuItemName += "[" + item.DataInputWorkbook.Name + "]\n";
            menuItemName += optionsRefWithNewlines;
            menuItemName = (favName == string.Empty ? string.Empty : "\"" + favName + "\" \n ") + menuItemName;
            return menuItemName;
        }


        /// <summary>
        /// Depth-first search through nested Menu items in their order, returning the first
        /// ActionMenuItem whose Id matches; elements that are not a Menu yield null.
        /// </summary>
        private static ActionMenuItem FindActionItem(UIElement element, int id)
        {
            var menuItem = element as Menu;
            if (menuItem == null)
                return null;

            foreach (var item in menuItem.Items)
            {
                if (item is ActionMenuItem)
                {
                    if (((ActionMenuItem)item).Id == id )
                        return ((ActionMenuItem)item);
                    continue;
                }

                if (item is Menu)
                {
                    var actionItem = FindActionItem((Menu)item, id);
                    if (actionItem != null)
                        return actionItem;
                    continue;
                }
            }
            return null;
        }
    }
}
