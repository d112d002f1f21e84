/*
 * Handles FormClosing for a single MDI child window, working through its non-public members by
 * reflection. The close is cancelled when the window's UI manager says so. When the MDI parent is
 * closing, the window closes without a prompt. Otherwise the user is asked about saving only when
 * this is the last window on its workbook; when other windows remain, this one is flagged so it
 * closes without asking. Any exception cancels the close.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using SpreadsheetGear;

namespace Standalone.UIReader
{
    // Handles closing MdiChild forms.
    // There can be several child forms for the same workbook, but only one should
    // ask about saving changes before closing.   
    class MdiChildFormClosing
    {
        /// <summary>
        /// The child form, held as object. Every lookup is resolved against its runtime type.
        /// </summary>
        private Object form;

        public MdiChildFormClosing(Object form)
        {
            this.form = form;
        }

        /// <summary>
        /// Calls the form's non-public parameterless method whose one-character name has code 5889
        /// and returns the result, the UI manager used by CheckIfCancel and CheckIfWantToSave.
        /// </summary>
        private Object GetUIManager()
        {
            MethodInfo mi = ReflectionHelper.GetMethodInfo(form, form.GetType(), BindingFlags.NonPublic | BindingFlags.Instance,
                 mInfo => mInfo.Name.Length == 1 && 5889 == mInfo.Name[0] && mInfo.GetParameters().Length == 0);            
            return mi.Invoke(form, null);
        }

        private bool CheckIfCancel()
        {
            Object uiManager = GetUIManager();

            MethodInfo mi = ReflectionHelper.GetMethodInfo(uiManager, uiManager.GetType(), BindingFlags.NonPublic | BindingFlags.Instance,
                 mInfo => mInfo.Name.Length == 1 && 5921 == mInfo.Name[0] && mInfo.GetParameters().Length == 0);            
            return (bool)mi.Invoke(uiManager, null);
        }
        
        // This method returns a workbook
        private IWorkbook GetWorkBook()
        {
            MethodInfo mi = ReflectionHelper.GetMethodInfo(form, form.GetType(), BindingFlags.NonPublic | BindingFlags.Instance,
                                                           mInfo => mInfo.Name.Length == 1 && 5894 == mInfo.Name[0] && mInfo.GetParameters().Length == 0);
            return (IWorkbook)mi.Invoke(form, null);
        }

        /// <summary>
        /// Reads the form's non-public field whose one-character name has code 5888 and calls that
        /// object's GetWindows(IWorkbook). The result is cast to IList, and its Count decides the
        /// branch in FormClosing.
        /// </summary>
        private System.Collections.IList GetWindows(IWorkbook workbook)
        {
            Tuple<Object, Type> workbooksUsers = ReflectionHelper.GetField(form, form.GetType(), BindingFlags.NonPublic | BindingFlags.Instance,
                           info => info.Name.Length == 1 && info.Name[0] == 5888);
            MethodInfo mi = ReflectionHelper.GetMethodInfo(workbooksUsers.Item1, workbooksUsers.Item2, BindingFlags.NonPublic | BindingFlags.Instance,
                    methodInfo => methodInfo.GetParameters().Length == 1 && methodInfo.GetParameters()[0].ParameterType == typeof(IWorkbook) && methodInfo.Name.Equals("GetWindows"));

            Object result = mi.Invoke(workbooksUsers.Item1, new Object[] { workbook });
            return (System.Collections.IList)result;
        }

        /// <summary>
        /// Repeats the code 5889 lookup inline and wraps the result in UIManagerHelper, so this
        /// prompt uses the same helper as the designer-level close.
        /// </summary>
        private bool CheckIfWantToSave(IWorkbook wb)
        {
            Object uiManager = ReflectionHelper.GetMethodInfo(form, form.GetType(), BindingFlags.NonPublic | BindingFlags.Instance,
                 mInfo => mInfo.Name.Length == 1 && 5889 == mInfo.Name[0] && mInfo.GetParameters().Length == 0).Invoke(form, null);
            UIManagerHelper helper = new UIManagerHelper(new Tuple<object, Type>(uiManager, uiManager.GetType()));
            return helper.CheckIfWantSave(wb);
        }

        /// <summary>
        /// Returns the first non-public field whose one-character name has code 5891, or null when
        /// there is none. FormClosing sets it to true.
        /// </summary>
        private FieldInfo GetCloseWithoutAskingField()
        {
            return ReflectionHelper.GetFields(form, form.GetType(), BindingFlags.NonPublic | BindingFlags.Instance,
                           fieldInfo => fieldInfo.Name.Length == 1 && fieldInfo.Name[0] == 5891)
                                   .FirstOrDefault();
        }

        public void FormClosing(Object sender, FormClosingEventArgs e)
        {
            try
            {
                if (CheckIfCancel())
                {
                    e.Cancel = true;
                    return;
                }

                // When the parent window is closing, this returns without a save prompt and leaves
                // Cancel false.
                if (e.CloseReason == CloseReason.MdiFormClosing)
                {
                    return;
                }

                IWorkbook  workbook = GetWorkBook();
                var windows = GetWindows(workbook);
                // Example: two windows show the same workbook. Closing one gives a count of 2, so
                // it is flagged and closes silently. Closing the last one gives a count of 1, so
                // the user is prompted and refusing sets Cancel. A count of 0 leaves Cancel
                // unchanged.
                if (windows.Count == 1)
                {
                    e.Cancel = !CheckIfWantToSave(workbook);
                }
                else if (windows.Count > 1)
                {
                    var field = GetCloseWithoutAskingField();
                    field.SetValue(form, true);
                }
            }
            catch (Exception)
            {
                // Any reflection or prompt failure keeps the window open.
                e.Cancel = true;
            }
        }
    }
}
