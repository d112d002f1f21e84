using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EvmeNex;
using EvmeNex.UIReader;
using SpreadsheetGear;
using Standalone;
using Xunit;

namespace StatFi.Tests.Standalone
{
    public class ShortcutCloseTests
    {
        // A key as the message loop passes it on: to the window first, then to the menu shortcuts; a dialog it opens is not awaited.
        static void Key(ProgramRun run, Keys keys)
        {
            // Both handlers are non-public, so they are called by reflection.
            var window = typeof(HotKeysWorkbookDesigner).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance);
            var strips = typeof(ToolStripManager).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Static);
            run.Window.BeginInvoke((Action)(() =>
            {
                // 0x100 is WM_KEYDOWN, carrying the key code as wParam.
                var args = new object[] { Message.Create(run.Window.Handle, 0x100, (IntPtr)keys, IntPtr.Zero), keys };
                // True means the window handled the key; only otherwise do the menu shortcuts see
                // it.
                if (!(bool)window.Invoke(run.Window, args))
                    strips.Invoke(null, args);
            }));
        }

        /// <summary>
        /// A closed window may be disposed or only hidden.
        /// </summary>
        static bool Gone(Form form) { return form.IsDisposed || !form.Visible; }

        static IWorkbook AddWorkbook(ProgramRun run)
        {
            return run.On(() =>
            {
                var set = run.Window.ActiveWorkbookSet;
                set.GetLock();
                try { return set.Workbooks.Add(); } finally { set.ReleaseLock(); }
            });
        }

        static string OpenDialogTitle(ProgramRun run, Keys keys)
        {
            Key(run, keys);
            var dialog = ProgramRun.WaitForForm<DataInputForm>();
            string title = run.On(() => dialog.Text);
            run.On(() => dialog.cancelButton.PerformClick());
            ProgramRun.WaitFor(() => Gone(dialog) ? dialog : null, "closed dialog");
            return title;
        }

        [Fact]
        public void Shortcuts_RunMenuXmlCommands_CtrlWClosesWorkbookThenDesigner()
        {
            using (var run = new ProgramRun())
            {
                Key(run, Keys.Control | Keys.Shift | Keys.D);
                // With no workbook open, the shortcut reports that instead of opening a dialog.
                Assert.Equal(LocalizationHelper.__("ui.standalone.no_workbook"), ProgramRun.Answer("OK"));
                AddWorkbook(run);
                Assert.StartsWith("Compare Group Means (ANOVA) [Book1]", OpenDialogTitle(run, Keys.Control | Keys.Shift | Keys.G));
                Assert.StartsWith("Descriptive Statistics [Book1]", OpenDialogTitle(run, Keys.Control | Keys.Shift | Keys.D));
                Assert.EndsWith("/Help/English/index.html", ProgramRun.Opened(() => Key(run, Keys.F1)).Single());

                // The first Ctrl+W closes the only workbook and leaves the designer open; the
                // second, with nothing left to close, closes the designer.
                Key(run, Keys.Control | Keys.W);
                ProgramRun.WaitFor(() => run.On(() => run.Window.MdiChildren.Length == 0) ? run : null, "closed workbook");
                Assert.True(run.On(() => run.Window.Visible));
                Key(run, Keys.Control | Keys.W);
                ProgramRun.WaitFor(() => Gone(run.Window) ? run : null, "closed designer");
            }
        }

        [Theory]
        [InlineData(true, "Yes")]
        [InlineData(true, "No")]
        [InlineData(true, "Cancel")]
        [InlineData(true, null)]
        [InlineData(false, "Yes")]
        [InlineData(false, "No")]
        [InlineData(false, "Cancel")]
        [InlineData(false, null)]
        public void Close_AsksOnceAboutModifiedWorkbook_YesSavesNoDropsCancelKeeps(bool mainWindow, string answer)
        {
            string path = Path.Combine(Path.GetTempPath(), "statfi-close-" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                using (var run = new ProgramRun())
                {
                    var closeItem = run.Menu("fileMenu", "fileCloseMenuItem");
                    IWorkbook wb = AddWorkbook(run);
                    run.On(() =>
                    {
                        wb.WorkbookSet.GetLock();
                        wb.Worksheets[0].Cells["A1"].Value = 1.0;
                        wb.SaveAs(path, FileFormat.XLSX);
                        // With no answer expected, the workbook stays as saved and is unmodified,
                        // so no prompt appears.
                        if (answer != null)
                            wb.Worksheets[0].Cells["A1"].Value = 2.0;
                        wb.WorkbookSet.ReleaseLock();
                    });
                    // Taken before closing, since the active child is gone afterwards.
                    Form window = mainWindow ? run.Window : run.On(() => run.Window.ActiveMdiChild);
                    if (mainWindow)
                        run.Window.BeginInvoke((Action)run.Window.Close);
                    else
                        run.Click(closeItem);

                    if (answer != null)
                        Assert.Equal("Do you want to save the changes to " + path + "?", ProgramRun.Answer(answer));
                    if (answer != "Cancel")
                        ProgramRun.WaitFor(() => Gone(window) ? window : null, "closed window");
                    // Leaves time for a second prompt to appear, so that "asks once" is checked.
                    Thread.Sleep(1000);
                    Assert.DoesNotContain(ProgramRun.OpenForms(), f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                    Assert.Equal(answer != "Cancel", Gone(window));
                    if (answer == "Cancel")
                        Assert.True(run.On(() => wb.WorkbookSet.Workbooks.Contains(wb) && wb.IsModified));
                }
                // A separate workbook set reads the file from disk. Only "Yes" saved 2.0; every
                // other case leaves 1.0.
                var saved = Factory.GetWorkbookSet();
                saved.GetLock();
                Assert.Equal(answer == "Yes" ? 2.0 : 1.0, saved.Workbooks.Open(path).Worksheets[0].Cells["A1"].Value);
                saved.ReleaseLock();
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
