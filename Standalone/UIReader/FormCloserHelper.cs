/*
 * Handles the closing of a WorkbookDesigner window. It first closes the MDI child windows, then
 * reaches private members of the designer through reflection. Through these it decides whether to
 * cancel, copies the designer's list of dialog forms into the SpreadsheetGear settings and, when a
 * UI-manager check returns true, asks about saving each workbook while holding the workbook set's
 * lock. Each private helper finds one member, either by name or by a one-character name plus a
 * parameter count, and invokes it on the UIManager, the DialogManager or a child form. Any
 * exception cancels the close.
 */
using SpreadsheetGear.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows.Forms;

namespace Standalone.UIReader
{
    public class FormCloserHelper

    {
        /// <summary>
        /// Designer whose close is handled. Every reflection lookup starts from it, and so do its
        /// child list and its workbook set.
        /// </summary>
        private WorkbookDesigner wb;

        public FormCloserHelper(WorkbookDesigner wb)
        {
            this.wb = wb;
        }

        public void FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Close all child windows
                foreach (Form mdiChild in wb.MdiChildren)
                    mdiChild.Close();
                // Under Mono each child asks about its own workbook; one kept open (Cancel) keeps the designer open.
                if (wb.MdiChildren.Length > 0) { e.Cancel = true; return; }

                // The UI manager is fetched once and reused for the cancel check, the
                // IsWorkbookFrozen check and every UIManagerHelper below. If the property is
                // missing, GetUIManager throws, and the catch turns that into a cancelled close.
                Tuple<Object, Type> uiManager = GetUIManager();

                if (CheckIfCancel(uiManager))
                {
                    e.Cancel = true;
                    return;
                }

                Tuple<Object, Type> dialogManager = GetDialogManager();
                // The dialog list is written to the settings before any save prompt, so it is
                // stored even if a later prompt cancels the close.
                StringCollection col = GetWorkbookDesignerForms(dialogManager);
                setWorkbookDesignerForms(col);
                
                // When this check returns false, the method returns with Cancel untouched, so the
                // designer closes without any save prompts.
                if (!IsWorkbookFrozen(uiManager))
                    return;

                // The lock is taken before the workbooks are read and released in the finally
                // block, so a prompt that throws still releases it before the outer catch cancels.
                GetLock();
                try
                {
                    // ok, now check if all workbooks are saved
                    List<SpreadsheetGear.IWorkbook> workBooks = GetWorkbooks();

                    // The loop stops at the first workbook whose prompt returns false, so any
                    // later workbooks are never asked about.
                    for (int i = 0; i < workBooks.Count; i++)
                    {
                        SpreadsheetGear.IWorkbook workbook = workBooks[i];

                        // A modified workbook's first window, if it has one, is activated before
                        // the prompt, so the user can see which workbook is being asked about.
                        if (workbook.IsModified)
                        {
                            var window = GetFirstWindow(workbook);
                            if (window != null)
                                InvokeMdiChildMethodActivate(new Tuple<object, Type>(window, window.GetType()));
                        }

                        // A new helper is built for each workbook, and all of them wrap the same
                        // UI manager.
                        UIManagerHelper uiHelper = new UIManagerHelper(uiManager);          
                        if (false == uiHelper.CheckIfWantSave(workbook))
                        {
                            e.Cancel = true;
                            break;
                        }
                    }
                }
                finally
                {
                    ReleaseLock();
                }
            }
            catch (Exception)
            {
                // Any exception from the steps above cancels the close, so the window stays open.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Finds the public, parameterless Activate method on the child's runtime type and calls it
        /// with no arguments.
        /// </summary>
        private void InvokeMdiChildMethodActivate(Tuple<Object, Type> mdiChild)
        {
            MethodInfo mi = ReflectionHelper.GetMethodInfo(mdiChild.Item1, mdiChild.Item2, BindingFlags.Instance | BindingFlags.Public,
                               mInfo => "Activate".Equals(mInfo.Name) && mInfo.GetParameters().Length == 0);
            mi.Invoke(mdiChild.Item1, null);
        }

        /// <summary>
        /// Returns the first match in the designer's MdiChildren order, or null when no child
        /// window shows the workbook.
        /// </summary>
        private object GetFirstWindow(SpreadsheetGear.IWorkbook workbook)
        {
            List<object> windows = GetWindows(workbook);
            if (windows.Count > 0)
                return windows[0];
            return null;
        }

        /// <summary>
        /// Returns an empty list for a null workbook. Otherwise it keeps each child that is not
        /// skipped and whose workbook is the same reference (==) as the argument.
        /// </summary>
        private List<object> GetWindows(SpreadsheetGear.IWorkbook workbook)
        {
            List<object> wins = new List<object>();
            if (workbook != null)
            {
                foreach (Form fr in wb.MdiChildren)
                {
                    Tuple<Object, Type> frA = new Tuple<object, Type>(fr, fr.GetType());
                    if (!IsMdiChildSkipped(frA))
                    {
                        if (GetMdiChildWorkbook(frA) == workbook)
                            wins.Add(fr);
                    }
                }
            }
            return wins;
        }

        /// <summary>
        /// Reads the child's non-public bool field whose one-character name has code 5892. A true
        /// value excludes that child from GetWindows.
        /// </summary>
        private bool IsMdiChildSkipped(Tuple<Object, Type> mdiChild)
        {
            Tuple<Object, Type> field = ReflectionHelper.GetField(mdiChild.Item1, mdiChild.Item2, BindingFlags.NonPublic | BindingFlags.Instance,
                              fieldInfo => fieldInfo.FieldType == typeof(bool) && fieldInfo.Name.Length == 1 && fieldInfo.Name[0] == 5892);
            return (bool)field.Item1;
        }

        /// <summary>
        /// Calls the child's non-public parameterless method whose one-character name has code 5894
        /// and casts its result to IWorkbook. MdiChildFormClosing.GetWorkBook uses the same lookup.
        /// </summary>
        private SpreadsheetGear.IWorkbook GetMdiChildWorkbook(Tuple<Object, Type> mdiChild)
        {
            MethodInfo mi = ReflectionHelper.GetMethodInfo(mdiChild.Item1, mdiChild.Item2, BindingFlags.NonPublic | BindingFlags.Instance,
                                                           mInfo => mInfo.Name.Length == 1 && 5894 == mInfo.Name[0] && mInfo.GetParameters().Length == 0);
            return (SpreadsheetGear.IWorkbook)mi.Invoke(mdiChild.Item1, null);
        }

        /// <summary>
        /// Copies the workbook set into a new list, so the prompt loop indexes a fixed set of
        /// references even if the set changes while it runs.
        /// </summary>
        private List<SpreadsheetGear.IWorkbook> GetWorkbooks()
        {
            List<SpreadsheetGear.IWorkbook> workBooks = new List<SpreadsheetGear.IWorkbook>();
            for (int i = 0; i < wb.ActiveWorkbookSet.Workbooks.Count; i++)
                workBooks.Add(wb.ActiveWorkbookSet.Workbooks[i]);
            return workBooks;
        }

        /// <summary>
        /// Pairs with GetLock. FormClosing calls it only from the finally block that follows
        /// GetLock.
        /// </summary>
        private void ReleaseLock()
        {
           wb.ActiveWorkbookSet.ReleaseLock(); 
        }

        private void GetLock()
        {
            wb.ActiveWorkbookSet.GetLock();
        }

        private bool InvokeMethod5891(Tuple<Object, Type> uiManager, SpreadsheetGear.IWorkbook workBook)
        {
            MethodInfo mi = ReflectionHelper.GetMethodInfo(uiManager.Item1, uiManager.Item2, BindingFlags.NonPublic | BindingFlags.Instance,
                  mInfo =>
                  {
                      ParameterInfo[] args = mInfo.GetParameters();
                      return mInfo.Name.Length == 1 && 5891 == mInfo.Name[0] && args.Length == 1;                          
                  });
            return (bool)mi.Invoke(uiManager.Item1, new Object[] { workBook });
        }

        /// <summary>
        /// Calls the UI manager's non-public parameterless method whose one-character name has code
        /// 5899 and casts its result to bool.
        /// </summary>
        private bool IsWorkbookFrozen(Tuple<Object, Type> uiManager)
        {
            MethodInfo methodInfo = ReflectionHelper.GetMethodInfo(uiManager.Item1, uiManager.Item2, BindingFlags.NonPublic | BindingFlags.Instance,
                                                                   mInfo => mInfo.Name.Length == 1 && 5899 == mInfo.Name[0] && mInfo.GetParameters().Length == 0);
            return (bool)methodInfo.Invoke(uiManager.Item1, null);
        }

        /// <summary>
        /// Loads the Settings type from the WorkbookDesigner assembly and reads its static Default
        /// instance. It then looks up WorkbookDesignerForms on the declared type of Default and
        /// assigns the collection to it.
        /// </summary>
        private void setWorkbookDesignerForms(StringCollection workbookDesignerForms)
        {
            Type settingsType = ReflectionHelper.GetType(typeof(WorkbookDesigner), "SpreadsheetGear.Windows.Forms.Properties.Settings");
            PropertyInfo pi = settingsType.GetProperty("Default", BindingFlags.Static | BindingFlags.Public);
            Object settings = pi.GetValue(null, null);
            PropertyInfo property = pi.PropertyType.GetProperty("WorkbookDesignerForms", BindingFlags.Instance | BindingFlags.Public);
            property.SetValue(settings, workbookDesignerForms, null);
        }

        private bool CheckIfCancel(Tuple<Object, Type> uiManager)
        {
            MethodInfo mi = GetCheckIfCancelMethod(uiManager);
            return (bool)mi.Invoke(uiManager.Item1, null);
        }

        /// <summary>
        /// Finds the UI manager's non-public parameterless method whose one-character name has code
        /// 5921. MdiChildFormClosing runs the same check against a child window's own UI manager.
        /// </summary>
        private MethodInfo GetCheckIfCancelMethod(Tuple<Object, Type> uiManager)
        {
            return ReflectionHelper.GetMethodInfo(uiManager.Item1, uiManager.Item2, BindingFlags.NonPublic | BindingFlags.Instance,
                 mInfo => mInfo.Name.Length == 1 && 5921 == mInfo.Name[0] && mInfo.GetParameters().Length == 0);
        }

        /// <summary>
        /// Calls the dialog manager's method with code 5893, which returns a List&lt;string&gt;.
        /// The items are copied in order into a StringCollection, the type the settings property
        /// takes. An empty list gives an empty collection.
        /// </summary>
        private StringCollection GetWorkbookDesignerForms(Tuple<Object, Type> dialogManager)
        {
            MethodInfo mi = ReflectionHelper.GetMethodInfo(dialogManager.Item1, dialogManager.Item2, BindingFlags.NonPublic | BindingFlags.Instance,
                                                           mInfo => mInfo.Name.Length == 1 && 5893 == mInfo.Name[0] && mInfo.GetParameters().Length == 0);
            var dialogs = (List<string>)mi.Invoke(dialogManager.Item1, null);
            StringCollection col = new StringCollection();
            for (int i = 0; i < dialogs.Count; i++)
                col.Add(dialogs[i]);
            return col;
        }

        /// <summary>
        /// Throws ArgumentException when the designer has no non-public DialogManager property, and
        /// FormClosing then cancels.
        /// </summary>
        private Tuple<Object, Type> GetDialogManager()
        {
            Tuple<object, Type> result = ReflectionHelper.GetProperty(wb, typeof(WorkbookDesigner), BindingFlags.NonPublic | BindingFlags.Instance,
                                                                      pInfo => "DialogManager".Equals(pInfo.Name));
            if (result == null)
                throw new ArgumentException("Failed to find DialogManager in WorkbookDesigner");
            return result;
        }

        private Tuple<Object, Type> GetUIManager()
        {
            Tuple<object, Type> result = ReflectionHelper.GetProperty(wb, typeof(WorkbookDesigner), BindingFlags.NonPublic | BindingFlags.Instance,
                                                                      pInfo => "UIManager".Equals(pInfo.Name));
            if (result == null)
                throw new ArgumentException("Failed to find uiManager in WorkbookDesigner");
            return result;
        }
    }
}
