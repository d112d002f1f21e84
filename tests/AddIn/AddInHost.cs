using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EvmeNex;
using EvmeNex.UIReader;
using EvmeNex.UIReader.Model;
using ExcelHost;
using SpreadsheetGear;
using StatFi.Tests.Library;
using Xunit.Abstractions;
using Xunit.Sdk;
using Menu = EvmeNex.UIReader.Model.Menu;

namespace StatFi.Tests.AddIn
{
    // The host example started once, as a user starts it ("ExcelHost.exe data.xlsx"), with its window's message loop
    // on its own thread. The add-in loads once per process (its globals are set once), as VSTO loads it once per Excel.
    public sealed class AddInHost : IDisposable
    {
        public Host Host { get; private set; }
        private readonly Thread ui;

        public AddInHost()
        {
            var dir = Path.Combine(LibraryTestEnvironment.DataDir, "addin");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "latest.txt"), "1.0");
            Environment.SetEnvironmentVariable(StatPlusApp.UpdateUrlVariable, new Uri(Path.Combine(dir, "latest.txt")).AbsoluteUri);
            Environment.SetEnvironmentVariable("BROWSER", "/bin/true");

            // Score and group of twelve cases, labels in the first row.
            var data = Path.Combine(dir, "data.xlsx");
            var wb = Factory.GetWorkbookSet().Workbooks.Add();
            var cells = wb.Worksheets[0].Cells;
            cells[0, 0].Value = "Score";
            cells[0, 1].Value = "Group";
            var scores = new[] { 5.1, 4.8, 6.0, 5.5, 7.2, 6.8, 7.9, 7.1, 4.0, 4.4, 3.9, 4.6 };
            for (int i = 0; i < scores.Length; i++)
            {
                cells[i + 1, 0].Value = scores[i];
                cells[i + 1, 1].Value = "ABC".Substring(i / 4, 1);
            }
            wb.SaveAs(data, FileFormat.XLSX);

            Exception error = null;
            var ready = new ManualResetEventSlim();
            ui = new Thread(() =>
            {
                try { Host = ExcelHost.Host.Start(data); }
                catch (Exception e) { error = e; }
                ready.Set();
                if (Host != null)
                    Application.Run(Host.Window);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            ready.Wait();
            if (error != null)
                throw error;
            WaitFor(() => StatFi.Tests.Standalone.ProgramRun.Ready(Host.Window));
        }

        public T Ui<T>(Func<T> f) { return (T)Host.Window.Invoke(f); }
        public void Ui(Action a) { Host.Window.Invoke(a); }

        public static bool WaitFor(Func<bool> condition, int ms = 30000)
        {
            for (var end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(100))
                if (condition())
                    return true;
            return condition();
        }

        // The ribbon tab's items (from the tool strip the host shows), and a dropdown's items as they read when it opens.
        public List<ToolStripItem> TopItems => Ui(() => ((ToolStrip)Host.Tabs.TabPages[0].Controls[0]).Items.Cast<ToolStripItem>().ToList());
        public ToolStripDropDownItem Top(string label) { return TopItems.OfType<ToolStripDropDownItem>().Single(i => Ui(() => i.Text) == label); }

        public List<ToolStripItem> Open(string label)
        {
            var menu = Top(label);
            return Ui(() =>
            {
                menu.ShowDropDown();
                var items = menu.DropDownItems.Cast<ToolStripItem>().ToList();
                menu.HideDropDown();
                return items;
            });
        }

        // The host's Window menu: activates the workbook's window.
        public void Activate(string book)
        {
            Ui(() =>
            {
                var window = (ToolStripMenuItem)Host.Window.MainMenuStrip.Items[1];
                window.ShowDropDown();
                window.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == book).PerformClick();
            });
        }

        public static string Text(IEnumerable<ToolStripItem> items) { return string.Join(" | ", items.Select(i => i is ToolStripSeparator ? "-" : i.Text)); }

        public static ActionMenuItem Action(int id)
        {
            return LocalizationHelper.LocRoot.MenuElements.OfType<Menu>().SelectMany(m => m.Items.OfType<ActionMenuItem>()).Single(a => a.Id == id);
        }

        private List<IWorksheet> Sheets => Ui(() => Host.Excel.WorkbookSet.Workbooks.SelectMany(b => b.Worksheets.Cast<IWorksheet>()).ToList());

        // Enters the references in the dialog's fields and presses its OK button; the add-in's worker task writes the
        // results to a new sheet, or a new workbook as the preference says. Returns that sheet.
        public IWorksheet Ok(int id, params string[] refs)
        {
            var action = Action(id);
            var before = Sheets;
            Ui(() =>
            {
                for (int i = 0; i < refs.Length; i++)
                    action.VarWindow.Fields[i].DataField.ReferenceText = refs[i];
                action.Form.ok.PerformClick();
            });
            IWorksheet sheet = null;
            Xunit.Assert.True(WaitFor(() => Ui(() => action.Form.IsDisposed) && (sheet = Sheets.Except(before).FirstOrDefault()) != null), "no results sheet");
            // The first run's thank-you prompt comes from a worker task: it is answered No.
            Func<Form, bool> prompt = f => f.Text == "" && f.Modal && f.InvokeRequired;
            WaitFor(() => Application.OpenForms.Cast<Form>().Any(prompt), 1500);
            foreach (var f in Application.OpenForms.Cast<Form>().Where(prompt).ToList())
                f.Invoke(new Action(() => f.DialogResult = DialogResult.No));
            return sheet;
        }

        public void Dispose()
        {
            if (!Host.Window.IsDisposed)
            {
                StatFi.Tests.Standalone.ProgramRun.CloseDialogs(Host.Window);
                Ui(() => Host.Window.Close());
            }
            ui.Join(60000);
            // The add-in's global, which outlives it in this process as it would not outlive Excel's.
            StatPlusApp.AppIsAddin = false;
        }
    }

    // Runs a class's tests in the order they are declared: the last one shuts the add-in down.
    public sealed class InDeclarationOrder : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(t => ((IReflectionMethodInfo)t.TestMethod.Method).MethodInfo.MetadataToken);
        }
    }
}
