using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace StatFi.Tests.Standalone
{
    public class FileZoomTests
    {
        [Fact]
        public void CommandLine_OpensXlsFilesQuotedOrNot_SkipsOthers_WindowMenuSwitchesWorkbook()
        {
            // A fresh random folder, so the copied workbook and the text file never collide with
            // earlier runs.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var spaced = Path.Combine(dir, "my data.xlsx");
            File.Copy(AnalysisTests.Sample, spaced);
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "1");
            try
            {
                // Arguments are the sample, a quoted path with a space, a text file and a workbook
                // that does not exist. Only the two workbooks open, in argument order, and the
                // quotes are not part of the name.
                using (var run = new ProgramRun(AnalysisTests.Sample, "\"" + spaced + "\"", Path.Combine(dir, "notes.txt"), Path.Combine(dir, "none.xlsx")))
                {
                    var names = run.On(() => run.Window.ActiveWorkbookSet.Workbooks.Select(b => b.Name).ToArray());
                    Assert.Equal(new[] { "sample.xlsx", "my data.xlsx" }, names);
                    // The second workbook is the copy under the spaced name, so it holds the
                    // sample's data.
                    Assert.Equal(172.0, run.On(() => run.Window.ActiveWorkbookSet.Workbooks[1].Worksheets["Data"].Cells["A2"].Value));

                    // Shown again from the Window menu, the first one is what the program acts on.
                    var windows = run.Menu("windowsMenu");
                    run.On(() =>
                    {
                        windows.ShowDropDown();
                        // Window menu items carry text before the workbook name, so the match is
                        // on the name's end.
                        windows.DropDownItems.Cast<ToolStripItem>().First(i => i.Text.EndsWith(" sample.xlsx")).PerformClick();
                    });
                    // WaitFor stops on a non-null result, so an empty string means "switched".
                    ProgramRun.WaitFor(() => run.On(() => run.Window.ActiveWorkbook.Name) == "sample.xlsx" ? "" : null, "switched workbook");
                    var dialog = run.OpenDialog("Descriptive Statistics");
                    Assert.StartsWith("Descriptive Statistics [sample.xlsx]", run.On(() => dialog.Text));
                    run.On(() => dialog.cancelButton.PerformClick());
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ZoomButtons_StepBy10Between40And400_ResetTo100()
        {
            using (var run = new ProgramRun(AnalysisTests.Sample))
            {
                var items = run.On(() => run.Window.Controls.OfType<ToolStrip>().First(t => t.Name == "toolStripStandard").Items);
                int Press(string name, int times)
                {
                    return run.On(() =>
                    {
                        for (int i = 0; i < times; i++)
                            items[name].PerformClick();
                        return run.Window.ActiveWorksheet.WindowInfo.Zoom;
                    });
                }
                Assert.Equal(110, Press("buttonZoomPlus", 1));
                // 40 presses from 110 would reach 510; the zoom stops at the 400 limit.
                Assert.Equal(400, Press("buttonZoomPlus", 40));
                Assert.Equal(100, Press("buttonZoomReset100", 1));
                Assert.Equal(90, Press("buttonZoomMinus", 1));
                // 20 presses from 90 would go below zero; the zoom stops at 40.
                Assert.Equal(40, Press("buttonZoomMinus", 20));

                // Without a workbook the buttons do nothing, and the workbook set stays free.
                run.On(() => { run.Window.ActiveWorkbookSet.GetLock(); run.Window.ActiveWorkbook.Close(); run.Window.ActiveWorkbookSet.ReleaseLock(); });
                // With no workbook open, all three buttons are pressed once.
                run.On(() => { foreach (var name in new[] { "buttonZoomMinus", "buttonZoomReset100", "buttonZoomPlus" }) items[name].PerformClick(); });
                // The buttons must take no lock, or must release any they take.
                Assert.False(run.On(() => run.Window.ActiveWorkbookSet.HasLock));
            }
        }
    }
}
