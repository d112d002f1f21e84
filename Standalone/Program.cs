using SpreadsheetGear.Windows.Forms;
using EvmeNex;
using EvmeNex.CoreHelper;
using EvmeNex.Properties;
using EvmeNex.UIReader;
using EvmeNex.UIReader.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;


namespace Standalone
{
  internal static class Program
  {
    [STAThread]
    private static void Main(string[] Args)
    {
      Trace.Listeners.Add(new ErrorsWithDate("Errors.log", "myListener"));
      Application.VisualStyleState = System.Windows.Forms.VisualStyles.VisualStyleState.ClientAndNonClientAreasEnabled;
      Application.SetCompatibleTextRenderingDefault(false);
      Application.EnableVisualStyles();
      try
      {
        HotKeysWorkbookDesigner wb = new HotKeysWorkbookDesigner();
        wb.Text = StatPlusApp.GetAppName(true) + " ";
        if (StatPlusApp.appVerSKU == AppSKU.WBS)
          wb.Icon = Resources.wbs;
        else
          wb.Icon = Resources.statfi;
        // Enforces a minimum window width of 740 pixels.
        if (wb.Width < 740)
          wb.Width = 740;
        // The menu is pruned before CreateMainMenu runs, because CreateMainMenu translates and
        // inserts around the items that remain. GetToolsMenu also depends on "dataMenu" surviving
        // this step.
        wb.MainMenuStrip.CleanUp();
        wb.AddZoomButton();
        wb.GetToolStrip().CleanUpToolStrip();
        wb.CreateMainMenu();
        wb.recentMenu();
        wb.favoriteMenu();
        FormFontFixer.Fix(wb.MainMenuStrip);
        // Runs on every MDI activation: it resets the document icons, then hooks the workbook view
        // and swaps the closing handlers of the workbook windows.
        wb.MdiChildActivate += (sender, args) =>
        {
          if (wb.ActiveMdiChild != null)
            wb.ActiveMdiChild.Icon = Resources.doc_icon;
          foreach (Form mdiChild in wb.MdiChildren)
            mdiChild.Icon = Resources.doc_icon;
          Program.HandleWbViewChange(wb);
          Program.CleanUpWorkbookWindow(wb);
        };
        wb.CleanUpDialogWindows();
        // Attached only after CleanUpDialogWindows has cleared the form's own FormClosing
        // handlers, so FormCloserHelper is the only closing handler on the main form.
        wb.FormClosing += new FormClosingEventHandler(new Standalone.UIReader.FormCloserHelper(wb).FormClosing);
        StatPlusApp.Application = new Standalone.Table.SpreadsheetApplication(wb);
        StatPlusApp.Application.OnUpdateRecentNeeded += new EventHandler<EventArgsBool>(Program.Application_OnUpdateRecentNeeded);
        StatPlusApp.checkStatPlusCore();
        if (Args != null && Args.Length > 0)
        {
          try
          {
            // All files are opened under one workbook-set lock. The finally block releases it even
            // if Open throws, and that exception then reaches HandleError.
            wb.ActiveWorkbookSet.GetLock();
            foreach (string arg in Args)
            {
              string path = arg;
              // Trim removes quotes at both ends, so an argument like "\"C:\\a.xls\"" becomes a
              // plain path before File.Exists is checked.
              if (path.StartsWith("\""))
                path = path.Trim('"');
              if (File.Exists(path))
              {
                string lower = Path.GetExtension(path).ToLower();
                // Accepts any extension whose three letters after the dot are "xls", compared in
                // lower case. For example, ".xls" (length 4) and ".XLSX" both pass. ".xl" (length
                // 3) or a file with no extension is skipped.
                if (!string.IsNullOrWhiteSpace(lower) && lower.Length > 3 && lower.Substring(1, 3) == "xls")
                  wb.ActiveWorkbookSet.Workbooks.Open(path);
              }
            }
          }
          finally
          {
            wb.ActiveWorkbookSet.ReleaseLock();
          }
        }
        Application.Run(wb);
      }
      catch (Exception ex)
      {
        EvmeNex.UIReader.Model.Helper.HandleError(ex, "");
      }
    }

    private static void CleanUpDialogWindows(this Form form)
    {
      // Reads the form's private Events list by reflection; the only effect of this method is that
      // every FormClosing handler on the form is removed.
      EventHandlerList events = (EventHandlerList) typeof (Form).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form, null);
      // Clears the form's built-in closing handlers first, so that the handler attached right
      // after it in Main or CleanUpWorkbookWindow is the only one left to run.
      Program.RemoveEventHandlers(form, "EVENT_FORMCLOSING");
    }

    private static void CleanUpWorkbookWindow(Form form)
    {
      // Recurses first, so nested MDI children are handled before the form itself.
      foreach (Form mdiChild in form.MdiChildren)
        Program.CleanUpWorkbookWindow(mdiChild);
      // Only child windows whose runtime type name equals this literal get their closing handlers
      // replaced. All other forms are only walked for their own children.
      if (!form.GetType().ToString().Equals("᧑"))
        return;
      // The existing handlers are removed before MdiChildFormClosing is added. This runs again on
      // every MDI activation, so without the removal the handlers would pile up.
      Program.CleanUpDialogWindows(form);
      form.FormClosing += new FormClosingEventHandler(new Standalone.UIReader.MdiChildFormClosing(form).FormClosing);
    }

    private static void printForms(Form f, string padding = "")
    {
      foreach (Form mdiChild in f.MdiChildren)
        Program.printForms(mdiChild, padding + "   ");
    }

    private static void RemoveEventHandlers(Form control, string eventName)
    {
      // Windows Forms keeps each event's key in a private static field of Form, here named by
      // eventName on .NET Framework; Mono keeps the closing key in a field named FormClosingEvent.
      FieldInfo field = typeof (Form).GetField(eventName, BindingFlags.Static | BindingFlags.NonPublic) ?? typeof (Form).GetField("FormClosingEvent", BindingFlags.Static | BindingFlags.NonPublic);
      object key = field.GetValue(control);
      EventHandlerList events = (EventHandlerList) control.GetType().GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control, null);
      // events[key] is the combined delegate for that event, so this one call removes every
      // handler registered under the key, not just one.
      events.RemoveHandler(key, events[key]);
    }

    private static string OutputParams(MethodInfo method)
    {
      string str = "( ";
      bool isFirst = true;
      foreach (ParameterInfo param in method.GetParameters())
      {
        string parameter = param.ParameterType?.ToString() + " " + param.Name;
        string divider = isFirst ? "" : ", ";
        if (isFirst)
          isFirst = false;
        str = str + divider + parameter;
      }
      return (str + ")").Trim();
    }

    private static void HandleWbViewChange(WorkbookDesigner wb)
    {
      WorkbookView workbookView = Program.GetWorkbookView(wb);
      workbookView.ShowError += (sender, args) =>
      {
        if (args.Caption == null)
          return;
        // Strips the library name from error captions. A null caption is left unchanged.
        args.Caption = args.Caption.Replace("SpreadsheetGear", "").Trim();
      };
      workbookView.LostFocus += (sender, args) =>
      {
        foreach (Form openForm in Application.OpenForms)
        {
          if (openForm.Visible && openForm.Text != null)
            openForm.Text = openForm.Text.Replace("SpreadsheetGear", "").Trim();
        }
      };
      HashSet<string> hiddenItems = new HashSet<string>()
      {
        "aboutMenuItem",
        "buyNowMenuItem"
      };
      ToolStripItemCollection items = workbookView.ContextMenuStrip.Items;
      // The index only advances when the item is kept. RemoveAt shifts the next item into the same
      // slot, so advancing after a removal would skip an item.
      for (int index = 0; index < items.Count;)
      {
        ToolStripItem toolStripItem = items[index];
        if (toolStripItem.Name != null && hiddenItems.Contains(toolStripItem.Name))
        {
          items.RemoveAt(index);
        }
        else
        {
          if (toolStripItem is ToolStripMenuItem)
            Program.translateMenu((ToolStripMenuItem) toolStripItem, true);
          ++index;
        }
      }
    }

    private static void translateMenu(ToolStripMenuItem menuItem, bool IsContext)
    {
      string name = menuItem.Name;
      string prefix = "ui.win6.";
      if (IsContext)
        prefix += "context.";
      if (!string.IsNullOrEmpty(name) && !name.Contains("Separator"))
      {
        string key = prefix + name;
        // When a translation is missing, the lookup result equals the key (or is empty), and the
        // item keeps its existing text. For example, name "fileMenu" with IsContext false gives
        // the key "ui.win6.fileMenu".
        string text = LocalizationHelper.__(key);
        if (!key.Equals(text) && !string.IsNullOrEmpty(text))
          menuItem.Text = text;
      }
      for (int index = 0; index < menuItem.DropDownItems.Count; ++index)
      {
        ToolStripItem dropDownItem = menuItem.DropDownItems[index];
        string itemName = dropDownItem.Name;
        // Unnamed items and separators are neither translated nor descended into.
        if (!string.IsNullOrEmpty(itemName) && !itemName.Contains("Separator"))
        {
          string key = prefix + itemName;
          string text = LocalizationHelper.__(key);
          if (!key.Equals(text) && !string.IsNullOrEmpty(text))
            dropDownItem.Text = text;
          if (dropDownItem is ToolStripMenuItem)
            Program.translateMenu((ToolStripMenuItem) dropDownItem, IsContext);
        }
      }
    }

    private static void CreateMainMenu(this HotKeysWorkbookDesigner wb)
    {
      EvmeNex.UIReader.Model.MainMenu mainMenu = UIHelper.GetMainMenu();
      LocalizationHelper.LocRoot = mainMenu;
      mainMenu.LoadPreferences();
      MenuStrip mainMenuStrip = wb.MainMenuStrip;
      for (int index = 0; index < mainMenuStrip.Items.Count; ++index)
      {
        ToolStripMenuItem toolMenu = (ToolStripMenuItem) mainMenuStrip.Items[index];
        // Only menus with sub-items are translated, and only when the current localization is not
        // "en-US".
        if (toolMenu.DropDownItems.Count > 0 && LocalizationHelper.CurrentLocalization.Key != "en-US")
          Program.translateMenu(toolMenu, false);
        if (toolMenu.Name == "fileMenu")
        {
          int openIndex = -1;
          for (int itemIndex = 0; itemIndex < toolMenu.DropDownItems.Count; ++itemIndex)
          {
            if (toolMenu.DropDownItems[itemIndex].Name == "fileOpenMenuItem")
            {
              openIndex = itemIndex;
              break;
            }
          }
          // Import and Export are placed directly below the Open item. If there is no item named
          // "fileOpenMenuItem", neither is added.
          if (openIndex >= 0)
          {
            ToolStripMenuItem importMenuItem = new ToolStripMenuItem(LocalizationHelper.__("ui.menu.import"));
            importMenuItem.Click += new EventHandler(StatIOHelper.DoImportUI);
            ToolStripMenuItem exportMenuItem = new ToolStripMenuItem(LocalizationHelper.__("ui.menu.export"));
            exportMenuItem.Click += new EventHandler(StatIOHelper.DoExportUI);
            toolMenu.DropDownItems.Insert(openIndex + 1, importMenuItem);
            toolMenu.DropDownItems.Insert(openIndex + 2, exportMenuItem);
          }
        }
      }
      Standalone.UIReader.Model.WfMainMenuElement mainMenuElement = new Standalone.UIReader.Model.WfMainMenuElement();
      mainMenu.GenerateMenuElement(mainMenuElement, mainMenu.AdvancedWindowBase);
      mainMenu.SetLocalizableData();
      List<ToolStripMenuItem> items = new List<ToolStripMenuItem>();
      foreach (UIElement menuElement in mainMenu.MenuElements)
      {
        ToolStripMenuItem toolMenu = null;
        if (menuElement is EvmeNex.UIReader.Model.Menu)
        {
          toolMenu = (ToolStripMenuItem) ((EvmeNex.UIReader.Model.Menu) menuElement).Element.Element;
          // The help menu goes to the end. Every other menu is inserted before whatever item is
          // last at that moment. The result therefore depends on the order of MenuElements: menus
          // that follow help end up before it.
          if (((EvmeNex.UIReader.Model.Menu) menuElement).Label == "ui.menu.help")
            wb.MainMenuStrip.Items.Add(toolMenu);
          else
            wb.MainMenuStrip.Items.Insert(wb.MainMenuStrip.Items.Count - 1, toolMenu);
        }
        else if (menuElement is EvmeNex.UIReader.Model.MenuItem)
        {
          toolMenu = (ToolStripMenuItem) ((EvmeNex.UIReader.Model.MenuItem) menuElement).Element.Element;
          // The preferences item goes into the Tools ("dataMenu") dropdown. Any other top-level
          // item is appended to the strip.
          if (((EvmeNex.UIReader.Model.MenuItem) menuElement).Label == "ui.menu.app.pref")
            wb.MainMenuStrip.GetToolsMenu().DropDownItems.Add(toolMenu);
          else
            wb.MainMenuStrip.Items.Add(toolMenu);
        }
        if (toolMenu != null)
          items.Add(toolMenu);
      }
      Program.HandleHotKeys(wb, items);
    }

    private static void HandleHotKeys(HotKeysWorkbookDesigner wb, List<ToolStripMenuItem> menuItems)
    {
      // The flattened list includes every nested menu item, so HotKeysWorkbookDesigner can see all
      // of them. KeyPreview lets the form receive keys before the focused child control does.
      wb.ItemsInChild = Program.getContextMenuItems(menuItems);
      wb.KeyPreview = true;
    }

    private static List<ToolStripMenuItem> getContextMenuItems(IEnumerable<ToolStripMenuItem> items)
    {
      List<ToolStripMenuItem> toolStripMenuItems = new List<ToolStripMenuItem>();
      foreach (ToolStripMenuItem toolStripMenuItem in items)
      {
        toolStripMenuItems.Add(toolStripMenuItem);
        if (toolStripMenuItem.HasDropDownItems)
        {
          // Only ToolStripMenuItem entries are followed down. Separators and other item kinds are
          // dropped from the list.
          List<ToolStripMenuItem> collection = Program.CopyCollection(toolStripMenuItem.DropDownItems);
          toolStripMenuItems.AddRange(Program.getContextMenuItems(collection));
        }
      }
      return toolStripMenuItems;
    }

    private static List<ToolStripMenuItem> CopyCollection(
      ToolStripItemCollection collection)
    {
      List<ToolStripMenuItem> toolStripMenuItemList = new List<ToolStripMenuItem>();
      foreach (ToolStripItem toolStripItem in collection)
      {
        if (toolStripItem is ToolStripMenuItem)
          toolStripMenuItemList.Add((ToolStripMenuItem) toolStripItem);
      }
      return toolStripMenuItemList;
    }

    private static void CleanUpToolStrip(this ToolStrip ts)
    {
      // Removes the items at index 15, then 14, walking down so the first removal does not shift
      // the second. The strip must have at least 16 items here, or RemoveAt throws. This has to
      // run before the zoom and recent/favourite buttons are appended, because those change the
      // item count.
      for (int index = 15; index > 13; --index)
        ts.Items.RemoveAt(index);
    }

    private static ToolStrip GetToolStrip(this WorkbookDesigner wb)
    {
      foreach (System.Windows.Forms.Control control in wb.Controls)
      {
        if ("toolStripStandard".Equals(control.Name))
          return (ToolStrip) control;
      }
      // Every toolbar extension in this file depends on this toolbar existing, so its absence
      // stops startup through the catch in Main.
      throw new ArgumentException("WorkbookDesigner does not have toolStripStandard!");
    }

    private static void AddZoomButton(this WorkbookDesigner wb)
    {
      ToolStrip toolStrip = wb.GetToolStrip();
      toolStrip.Items.Add(new ToolStripSeparator());
      ToolStripButton zoomOutButton = new ToolStripButton();
      zoomOutButton.Name = "buttonZoomMinus";
      zoomOutButton.Image = Resources.toolbar_minus;
      zoomOutButton.Click += (sender, evArgs) =>
      {
        // The zoom steps by 10 and stops at the limits. At 50 it drops to 40, and at 40 or below,
        // or without an active sheet, the click does nothing. Zoom is only changed while the
        // workbook-set lock is held.
        if (wb.ActiveWorksheet == null || wb.ActiveWorksheet.WindowInfo.Zoom <= 40)
          return;
        wb.ActiveWorkbookSet.GetLock();
        wb.ActiveWorksheet.WindowInfo.Zoom -= 10;
        wb.ActiveWorkbookSet.ReleaseLock();
      };
      toolStrip.Items.Add(zoomOutButton);
      ToolStripButton zoomResetButton = new ToolStripButton();
      zoomResetButton.Name = "buttonZoomReset100";
      zoomResetButton.ToolTipText = "100%";
      zoomResetButton.Image = Resources.toolbar_zoom;
      zoomResetButton.Click += (sender, evArgs) =>
      {
        if (wb.ActiveWorksheet == null)
          return;
        wb.ActiveWorkbookSet.GetLock();
        wb.ActiveWorksheet.WindowInfo.Zoom = 100;
        wb.ActiveWorkbookSet.ReleaseLock();
      };
      toolStrip.Items.Add(zoomResetButton);
      ToolStripButton zoomInButton = new ToolStripButton();
      zoomInButton.Name = "buttonZoomPlus";
      zoomInButton.Image = Resources.toolbar_plus;
      zoomInButton.Click += (sender, evArgs) =>
      {
        // The upper limit is symmetrical: at 390 it goes to 400, and at 400 or above the click
        // does nothing.
        if (wb.ActiveWorksheet == null || wb.ActiveWorksheet.WindowInfo.Zoom >= 400)
          return;
        wb.ActiveWorkbookSet.GetLock();
        wb.ActiveWorksheet.WindowInfo.Zoom += 10;
        wb.ActiveWorkbookSet.ReleaseLock();
      };
      toolStrip.Items.Add(zoomInButton);
    }

    private static ContextMenu GetContextMenu(System.Windows.Forms.Control control)
    {
      if (control.ContextMenu != null)
        return control.ContextMenu;
      foreach (System.Windows.Forms.Control child in control.Controls)
      {
        if (child.ContextMenu != null)
          return child.ContextMenu;
        ContextMenu contextMenu = Program.GetContextMenu(child);
        if (contextMenu != null)
          return contextMenu;
      }
      return null;
    }

    private static bool IsToolsMenu(ToolStripMenuItem menuItem)
    {
      return "dataMenu".Equals(menuItem.Name);
    }

    private static ToolStripMenuItem GetToolsMenu(this MenuStrip mainMenu)
    {
      foreach (ToolStripMenuItem toolStripMenuItem in mainMenu.Items)
      {
        if (Program.IsToolsMenu(toolStripMenuItem))
          return toolStripMenuItem;
      }
      throw new ArgumentException("Menu strip does not contain tools menu");
    }

    private static void CleanUp(this MenuStrip mainMenu)
    {
      HashSet<string> keptMenus = new HashSet<string>()
      {
        "fileMenu",
        "editMenu",
        "windowsMenu",
        "formatMenu",
        "insertMenu",
        "dataMenu"
      };
      int index = 0;
      // The index only advances when an item is kept. Any top-level menu whose name is not in the
      // set is removed.
      while (index < mainMenu.Items.Count)
      {
        ToolStripMenuItem menuItem = (ToolStripMenuItem) mainMenu.Items[index];
        if (!keptMenus.Contains(menuItem.Name))
        {
          mainMenu.Items.RemoveAt(index);
        }
        else
        {
          if (Program.IsToolsMenu(menuItem))
          {
            // "dataMenu" is renamed "Tools" and given a trailing separator. Items added to it
            // later, such as preferences, appear below that separator.
            menuItem.Text = "Tools";
            menuItem.DropDownItems.Add(new ToolStripSeparator());
          }
          else if (menuItem.Name == "insertMenu")
          {
            HashSet<string> removedItems = new HashSet<string>()
            {
              "insertFormControlMenu",
              "insertShapeMenu"
            };
            int itemIndex = 0;
            while (itemIndex < menuItem.DropDownItems.Count)
            {
              if (removedItems.Contains(menuItem.DropDownItems[itemIndex].Name))
                menuItem.DropDownItems.RemoveAt(itemIndex);
              else
                ++itemIndex;
            }
          }
          ++index;
        }
      }
    }

    private static WorkbookView GetWorkbookView(System.Windows.Forms.Control control)
    {
      if (control is WorkbookView)
        return (WorkbookView) control;
      foreach (System.Windows.Forms.Control child in control.Controls)
      {
        if (child is WorkbookView)
          return (WorkbookView) child;
        WorkbookView workbookView = Program.GetWorkbookView(child);
        if (workbookView != null)
          return workbookView;
      }
      return null;
    }

    private static void recentMenu(this WorkbookDesigner wb)
    {
      ToolStrip toolStrip = wb.GetToolStrip();
      toolStrip.Items.Add(new ToolStripSeparator());
      ToolStripDropDownButton toolStripDropDownButton = new ToolStripDropDownButton(LocalizationHelper.__("ui.datainput.recent"));
      ((HotKeysWorkbookDesigner) wb).RecentButton = toolStripDropDownButton;
      toolStripDropDownButton.Name = "toolStripDropDownButtonRecent";
      toolStripDropDownButton.Image = new Icon(Resources.icon_menu_recent, 16, 16).ToBitmap();
      if (object.ReferenceEquals(null, toolStripDropDownButton.DropDown))
        toolStripDropDownButton.DropDown = new ToolStripDropDownMenu();
      toolStrip.Items.Add(toolStripDropDownButton);
      List<RecentData> recentList = RecentDataStorage.Instance.RecentList;
      Program.PopulateRecentFavsMenuItems(recentList, toolStripDropDownButton, false, true);
      // The captured list is the same instance read at startup, so later changes made to it in
      // place appear on the next click.
      toolStripDropDownButton.Click += (s, a) => Program.PopulateRecentFavsMenuItems(recentList, toolStripDropDownButton, false, true);
    }

    private static void favoriteMenu(this WorkbookDesigner wb)
    {
      ToolStrip toolStrip = wb.GetToolStrip();
      ToolStripDropDownButton toolStripDropDownButton = new ToolStripDropDownButton(LocalizationHelper.__("ui.datainput.favs"));
      ((HotKeysWorkbookDesigner) wb).FavoritesButton = toolStripDropDownButton;
      toolStripDropDownButton.Name = "toolStripDropDownButtonFavorite";
      toolStripDropDownButton.Image = new Icon(Resources.icon_menu_fav, 16, 16).ToBitmap();
      if (object.ReferenceEquals(null, toolStripDropDownButton.DropDown))
        toolStripDropDownButton.DropDown = new ToolStripDropDownMenu();
      toolStrip.Items.Add(toolStripDropDownButton);
      List<RecentData> favoriteData = RecentDataStorage.Instance.FavoritesList;
      Program.PopulateRecentFavsMenuItems(favoriteData, toolStripDropDownButton, true, false);
      toolStripDropDownButton.Click += (s, a) => Program.PopulateRecentFavsMenuItems(favoriteData, toolStripDropDownButton, true, false);
    }

    private static void PopulateRecentFavsMenuItems(
      List<RecentData> items,
      ToolStripDropDownButton toolStripDropDownButton,
      bool isName = false,
      bool isRecent = false)
    {
      // With no list at all, the button is disabled instead of showing an empty dropdown.
      if (items == null)
      {
        toolStripDropDownButton.Enabled = false;
      }
      else
      {
        // Works on a copy so that Reverse does not reorder the list held by RecentDataStorage.
        // Reversing puts the last entry of the stored list at the top.
        List<RecentData> list = new List<RecentData>(items);
        if (isRecent)
          list.Reverse();
        List<ToolStripItem> collection = new List<ToolStripItem>();
        // Favourites always start with the manager entry and a separator, even when the list is
        // empty. Only the recent list gets the "empty" placeholder.
        if (!isRecent)
        {
          ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
          toolStripMenuItem.Text = LocalizationHelper.__("ui.datainput.favs.manager") + "...";
          toolStripMenuItem.Click += (s, o) => OrganizeFavoritesListHelper.OrganizeFavorites();
          collection.Add(toolStripMenuItem);
          collection.Add(new ToolStripSeparator());
        }
        foreach (RecentData item in list)
        {
          string name = RecentDataHelper.getMenuItemName(isName ? item.Name : string.Empty, item);
          ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(name);
          toolStripMenuItem.ToolTipText = "> " + item.GetMenuName() + "\n" + RecentDataHelper.getMenuItemTooltip(isName ? item.Name : string.Empty, item);
          collection.Add(toolStripMenuItem);
          // Each closure captures its own foreach variable, so every menu entry opens its own
          // item.
          toolStripMenuItem.Click += (sender, args) => RecentDataHelper.Click(item, sender);
        }
        if (list.Count == 0 && isRecent)
        {
          ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
          toolStripMenuItem.Text = LocalizationHelper.__("ui.datainput.recent.empty");
          toolStripMenuItem.Enabled = false;
          collection.Add(toolStripMenuItem);
        }
        toolStripDropDownButton.DropDown.SuspendLayout();
        // The dropdown is rebuilt from scratch on every call. Both Click handlers call this again,
        // so the entries reflect the current contents of the stored list.
        toolStripDropDownButton.DropDown.Items.Clear();
        toolStripDropDownButton.DropDown.Items.AddRange(collection.ToArray());
        toolStripDropDownButton.DropDown.ResumeLayout();
        toolStripDropDownButton.DropDown.AutoSize = true;
        toolStripDropDownButton.DropDown.PerformLayout();
      }
    }

    private static void Application_OnUpdateRecentNeeded(object sender, EventArgsBool isFavorite)
    {
      // The cast assumes that Application is the SpreadsheetApplication created in Main; any other
      // type would cause a null dereference here. Only the button label is reset. The items are
      // refreshed when the button is clicked.
      HotKeysWorkbookDesigner designer = ((EvmeNex.StatPlusApp.Application as Standalone.Table.SpreadsheetApplication).WorkbookDesigner as HotKeysWorkbookDesigner);
      if (isFavorite.Value)
        designer.FavoritesButton.Text =  LocalizationHelper.__("ui.datainput.favs");
      else
        designer.RecentButton.Text = LocalizationHelper.__("ui.datainput.recent");
    }
  }
}
