using System;
using System.Globalization;
using System.IO;
using System.Linq;
using EvmeNex.CoreHelper;
using EvmeNex.UIReader;
using SpreadsheetGear;
using Xunit;

namespace StatFi.Tests.Standalone
{
    public class ImportExportTests
    {
        /// <summary>
        /// Each sheet becomes its name followed by A1:C4 row by row. Values are converted with the
        /// invariant culture, so 172.5 compares as "172.5" on any locale.
        /// </summary>
        static string[] Contents(IWorkbook wb)
        {
            return wb.Worksheets.Cast<IWorksheet>().SelectMany(s => new[] { s.Name }.Concat(Enumerable.Range(0, 4)
                .SelectMany(r => Enumerable.Range(0, 3).Select(c => Convert.ToString(s.Cells[r, c].Value, CultureInfo.InvariantCulture))))).ToArray();
        }

        /// <summary>
        /// Runs on the UI thread with the set locked. The lock is released even when the action
        /// throws.
        /// </summary>
        static T Locked<T>(ProgramRun run, Func<IWorkbookSet, T> action)
        {
            return run.On(() =>
            {
                var set = run.Window.ActiveWorkbookSet;
                set.GetLock();
                try { return action(set); } finally { set.ReleaseLock(); }
            });
        }

        [Theory]
        [InlineData(".spjs")]
        [InlineData(".ods")]
        public void ExportThenImport_NewWorkbookWithSameSheetsAndValues(string extension)
        {
            string path = Path.Combine(Path.GetTempPath(), "statfi-io-" + Guid.NewGuid().ToString("N") + extension);
            try
            {
                using (var run = new ProgramRun())
                {
                    string[] exported = Locked(run, set =>
                    {
                        IWorkbook wb = set.Workbooks.Add();
                        wb.Worksheets[0].Name = "Data";
                        wb.Worksheets.Add().Name = "Notes";
                        var data = wb.Worksheets["Data"].Cells;
                        data["A1"].Value = "Height"; data["B1"].Value = "Group";
                        data["A2"].Value = 172.5; data["B2"].Value = "A";
                        data["A3"].Value = 165; data["B3"].Value = "B";
                        // C4 fills the far corner of the block that Contents compares.
                        data["C4"].Value = -3.25;
                        wb.Worksheets["Notes"].Cells["A1"].Value = "Measured in cm";
                        return Contents(wb);
                    });
                    string msg = "";
                    bool aborted = false;
                    Assert.True(run.On(() => StatIOHelper.ExportFile(path, ref msg)), msg);
                    Assert.True(new FileInfo(path).Length > 0);
                    Assert.True(run.On(() => StatIOHelper.ImportFile(path, ref msg, ref aborted)), msg);
                    // Import opens a new workbook beside the exported one, so the copy is at index
                    // 1.
                    Assert.Equal(2, Locked(run, set => set.Workbooks.Count));
                    Assert.Equal(exported, Locked(run, set => Contents(set.Workbooks[1])));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Import_SavNeedsLicence_UnknownExtensionIsNamed()
        {
            string sav = Path.GetTempFileName() + ".sav";
            File.WriteAllText(sav, "not read");
            try
            {
                using (var run = new ProgramRun())
                {
                    string msg = "";
                    bool aborted = false;
                    // Posted, because the licence message box blocks the call until answered;
                    // EndInvoke then collects the result.
                    var import = run.Window.BeginInvoke((Func<bool>)(() => StatIOHelper.ImportFile(sav, ref msg, ref aborted)));
                    Assert.Equal(LocalizationHelper.__("LICENSE_PERM"), ProgramRun.Answer("OK"));
                    Assert.False((bool)run.Window.EndInvoke(import));
                    Assert.True(aborted);

                    // The .xyz path does not exist; the message is still the unknown-format one,
                    // and nothing is aborted.
                    Assert.False(run.On(() => StatIOHelper.ImportFile(Path.ChangeExtension(sav, ".xyz"), ref msg, ref aborted)));
                    Assert.False(aborted);
                    Assert.Equal(LocalizationHelper.__("core.io.unknownformat"), msg);
                    // Neither import may leave a workbook open.
                    Assert.Equal(0, Locked(run, set => set.Workbooks.Count));
                }
            }
            finally
            {
                File.Delete(sav);
            }
        }
    }
}
