using System;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvmeNex;
using EvmeNex.UIReader;
using EvmeNex.UIReader.Model;
using StatFi.Tests.Library;
using QuabeZo_Core.Units;
using SpreadsheetGear;
using Xunit;

namespace StatFi.Tests.Standalone
{
    public class AnalysisTests
    {
        /// <summary>
        /// Resolved from the test run directory, four levels up.
        /// </summary>
        internal static readonly string Sample = Path.GetFullPath("../../../../samples/sample.xlsx");

        // Past the first run's purchase prompt and away from the every-tenth-run nag window.
        internal static void SkipPrompts() { PreferencesHelper.Preferences.Data["app.commands"] = 100; }

        [Fact]
        public void CompareGroups_WritesValuesFormatsAndChartOnNewSheet()
        {
            using (var run = new ProgramRun(Sample))
            {
                SkipPrompts();
                var form = run.OpenDialog("Compare Group Means (ANOVA)");
                var refs = run.Refs(form);
                run.On(() =>
                {
                    refs[0].ReferenceText = "Data!A:A";
                    // Selecting the last variable in the list and pressing the third button moves
                    // it into the second field.
                    form.LeftVars.ClearSelected();
                    form.LeftVars.SelectedIndex = form.LeftVars.Items.Count - 1;
                    form.InputFields.Controls.OfType<Button>().ElementAt(2).PerformClick();
                });
                // A moved variable is written with a quoted sheet name.
                Assert.Equal("'Data'!D:D", run.On(() => refs[1].ReferenceText));
                run.RunOk(form);

                // The field texts reached the core's input of the run.
                Assert.Equal(new[] { "Data!A:A", "'Data'!D:D" }, Core_Global_Main.DataInput.Variables.Select(v => v.ValueReference));
                run.On(() =>
                {
                    var ws = run.Window.ActiveWorkbook.Worksheets["Results"];
                    // The results go to a sheet named "Results", which becomes the active sheet.
                    Assert.Same(ws, run.Window.ActiveWorksheet);
                    Assert.Equal(new object[] { "A", 4.0, 170.0 }, new[] { ws.Cells["A3"].Value, ws.Cells["B3"].Value, ws.Cells["C3"].Value });
                    Assert.Equal(new object[] { 168.0, 175.0 }, new[] { ws.Cells["C4"].Value, ws.Cells["C5"].Value });
                    // Four decimals: 170 shows as "170.0000".
                    Assert.Equal("0.0000", ws.Cells["C3"].NumberFormat);
                    Assert.Equal("170.0000", ws.Cells["C3"].Text);
                    Assert.True(ws.Cells["A1"].MergeCells);
                    Assert.True(ws.Cells["B2"].Font.Bold);
                    Assert.NotEqual(BorderWeight.None, ws.Cells["C5"].Borders[BordersIndex.EdgeBottom].Weight);
                    var chart = ws.Shapes[0].Chart;
                    Assert.Equal(new[] { "Mean", "Observations" }, Enumerable.Range(0, chart.SeriesCollection.Count).Select(i => chart.SeriesCollection[i].Name));
                    // The two series must differ in chart type, with circle markers on the second.
                    Assert.NotEqual(chart.SeriesCollection[0].ChartType, chart.SeriesCollection[1].ChartType);
                    Assert.Equal(SpreadsheetGear.Charts.MarkerStyle.Circle, chart.SeriesCollection[1].MarkerStyle);
                    Assert.Equal(170.0, ((IRange)chart.SeriesCollection[0].Values)[0, 0].Value);
                    // Placed beside the table, it stays there when the table's columns are fitted to their text.
                    Assert.True(ws.Shapes[0].Left >= ws.WindowInfo.ColumnToPoints(7));
                });
            }
        }

        [Fact]
        public void MissingRequiredFieldTextColumnOrWorkbook_GivesItsMessage()
        {
            using (var run = new ProgramRun(Sample))
            {
                var form = run.OpenDialog("Descriptive Statistics");
                // BeginInvoke keeps the modal message from blocking the test, which reads it
                // through Answer.
                run.Window.BeginInvoke((Action)form.ok.PerformClick);
                Assert.Equal(LocalizationHelper.__("sta.data.read_err.required"), ProgramRun.Answer("OK"));
                // After the message, the dialog stays open so the input can be corrected.
                Assert.True(run.On(() => form.Visible));
                // A column of text: the message of the read itself.
                var refs = run.Refs(form);
                run.On(() => refs[0].ReferenceText = "Data!D:D");
                run.Window.BeginInvoke((Action)form.ok.PerformClick);
                // For a column of text, the message ends with the reference that failed.
                Assert.Equal(LocalizationHelper.__("sta.data.read_err.range") + "Data!D:D", ProgramRun.Answer("OK"));
                run.On(() => form.cancelButton.PerformClick());

                // The only workbook is closed under the workbook set's lock.
                run.On(() => { run.Window.ActiveWorkbookSet.GetLock(); run.Window.ActiveWorkbook.Close(); run.Window.ActiveWorkbookSet.ReleaseLock(); });
                run.Click(run.On(() => run.Window.ItemsInChild.First(i => i.Text == "Descriptive Statistics")));
                Assert.Equal(LocalizationHelper.__("ui.standalone.no_workbook"), ProgramRun.Answer("OK"));
                // With no workbook open, the command shows a message and no dialog.
                Assert.DoesNotContain(ProgramRun.OpenForms(), f => f is DataInputForm);
            }
        }

        /// <summary>
        /// Returns the i-th spin of the advanced options panel, in panel order.
        /// </summary>
        static NumericUpDown Spin(DataInputForm form, int i) { return form.advOptionsPanel.Controls.OfType<NumericUpDown>().ElementAt(i); }

        [Fact]
        public void AdvancedOptions_KeptPerCommand_RestoredNextSession_ResetRestoresDefaults()
        {
            using (new KeptSettings())
            {
                using (var run = new ProgramRun(Sample))
                {
                    SkipPrompts();
                    var form = run.OpenDialog("Descriptive Statistics");
                    var refs = run.Refs(form);
                    run.On(() => { Spin(form, 0).Value = 10; refs[0].ReferenceText = "Data!B:C"; });
                    run.RunOk(form);
                    // The percentile of 10 appears in the label written to A9.
                    Assert.Equal("Percentile 10", run.On(() => run.Window.ActiveWorksheet.Cells["A9"].Value));
                    form = run.OpenDialog("Compare Group Means (ANOVA)");
                    // Another command keeps its own value, so options are stored per command.
                    Assert.Equal(60m, run.On(() => Spin(form, 0).Value));
                    run.On(() => form.cancelButton.PerformClick());
                }
                // A fresh instance makes the second run read the options from the file.
                LibraryTestEnvironment.ResetSingleton(typeof(AdvancedOptionsData), "instance");
                using (var run = new ProgramRun(Sample))
                {
                    var form = run.OpenDialog("Descriptive Statistics");
                    Assert.Equal(10m, run.On(() => Spin(form, 0).Value));
                    // LinkLabel has no public click method, so its protected OnClick is called
                    // through reflection.
                    run.On(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.ResetLinkLabel, new object[] { EventArgs.Empty }));
                    // Reset goes back to the menu's default of 25.
                    Assert.Equal(25m, run.On(() => Spin(form, 0).Value));
                    run.On(() => form.cancelButton.PerformClick());
                }
            }
        }

        [Fact]
        public void Preferences_SavedAndAppliedToNextRun_LanguageChangeRelabelsMenus()
        {
            using (new KeptSettings())
            using (var run = new ProgramRun(Sample))
            {
                SkipPrompts();
                run.Click(run.On(() => run.Window.ItemsInChild.First(i => i.Text == "Preferences")));
                var prefs = ProgramRun.WaitForForm<AdvancedForm>();
                // The generic sans-serif family exists on any machine that runs the test.
                var font = FontFamily.GenericSansSerif.Name;
                run.On(() =>
                {
                    Assert.Contains("English", prefs.mainDataPanel.Controls.OfType<ComboBox>().First().Items.Cast<object>().Select(i => i.ToString()));
                    // Font and size share one row.
                    Assert.Single(prefs.mainDataPanel.Controls.OfType<TableLayoutPanel>().Select(p => prefs.mainDataPanel.GetRow(p)).Distinct());
                    var settings = EvmeNex.UIReader.Model.MainMenu.SettingsWindow;
                    // Both field lists are keyed by name. ToDictionary throws if the same name
                    // appears in both.
                    var fields = settings.Fields.Concat(settings.WindowBase.Fields).ToDictionary(f => f.Name);
                    fields["opts.font"].SetValue(font);
                    fields["opts.fontsize"].SetValue(12);
                    // With this value, the results go to a new workbook, books[1], and the data
                    // book keeps only its "Data" sheet.
                    fields["opts.newbook"].SetValue(0);
                    fields["opts.out.decimals"].SetValue(2);
                    fields["opts.out.percent"].SetValue(true);
                    prefs.ok.PerformClick();
                });
                // The main window is enabled again only after the preferences dialog has closed
                // and saved.
                ProgramRun.WaitFor(() => run.On(() => run.Window.Enabled) ? "" : null, "main window enabled again", 5);
                var saved = File.ReadAllText(Path.Combine(LibraryTestEnvironment.DataDir, PreferencesHelper.FILENAME_JSON_PREFS));
                // These checks rely on the file being written with ": " between a key and its
                // value.
                Assert.Contains("\"opts.out.decimals\": 2", saved);
                Assert.Contains("\"opts.newbook\": 0", saved);

                var form = run.OpenDialog("Descriptive Statistics");
                var refs = run.Refs(form);
                run.On(() => refs[0].ReferenceText = "Data!B:C");
                run.RunOk(form);
                run.On(() =>
                {
                    var books = run.Window.ActiveWorkbookSet.Workbooks;
                    Assert.Equal(new[] { "Data" }, books[0].Worksheets.Cast<IWorksheet>().Select(w => w.Name));
                    var mean = books[1].Worksheets["Results"].Cells["B4"];
                    // Two decimals give the format "0.00", so the mean shows as "68.75".
                    Assert.Equal(new object[] { "0.00", "68.75", 12.0, font }, new object[] { mean.NumberFormat, mean.Text, mean.Font.Size, mean.Font.Name });
                    // Probabilities as percent: two decimals of a probability are whole percents.
                    var cells = books[1].Worksheets["Results"].Cells;
                    // The p-value sits one row below its label in column index 4. First throws if
                    // no label is found in the first 60 rows.
                    var p = cells[Enumerable.Range(0, 60).First(r => cells[r, 4].Text == LocalizationHelper.__("sta.out.p")) + 1, 4];
                    Assert.Equal("0%", p.NumberFormat);

                    var item = run.Window.ItemsInChild.First(i => i.Text == "Descriptive Statistics");
                    // "?" shows that the next language change rewrites the item's text.
                    item.Text = "?";
                    PreferencesHelper.LocalizationKey = "xx-XX"; // only English ships: an unknown language falls back to it
                    Assert.Equal("Descriptive Statistics", item.Text);
                    PreferencesHelper.LocalizationKey = "en-US";
                });
            }
        }

        // Puts the stored preferences and advanced options back as they were, for the tests after this one.
        sealed class KeptSettings : IDisposable
        {
            /// <summary>
            /// A null text marks a file that did not exist, and Dispose deletes it again.
            /// </summary>
            readonly string[] files = { PreferencesHelper.FILENAME_JSON_PREFS, "AdvancedOptions.json" };
            readonly string[] texts;
            public KeptSettings() { texts = files.Select(f => PreferencesHelper.ReadTextFileOrNull(Path.Combine(LibraryTestEnvironment.DataDir, f))).ToArray(); }
            public void Dispose()
            {
                for (int i = 0; i < files.Length; i++)
                    if (texts[i] == null) File.Delete(Path.Combine(LibraryTestEnvironment.DataDir, files[i]));
                    else File.WriteAllText(Path.Combine(LibraryTestEnvironment.DataDir, files[i]), texts[i]);
                // A fresh instance makes the in-memory options match the restored file.
                LibraryTestEnvironment.ResetSingleton(typeof(AdvancedOptionsData), "instance");
            }
        }
    }
}
