using System.Linq;
using StatFi.Tests.Standalone;
using Xunit;

namespace StatFi.Tests.Library
{
    // The range selector of a data-input field, collapsed while cells are selected in the program's sheet.
    public class RefeditTests
    {
        [Fact]
        public void Selection_AppendsInMultiField_ReplacesInSingleField_NamesOtherWorkbookOnly()
        {
            using (var run = new ProgramRun(AnalysisTests.Sample))
            {
                var form = run.OpenDialog("Compare Group Means (ANOVA)");
                var refs = run.Refs(form);
                // Opens the selector, selects the cells, waits for the field text to change, then
                // closes the selector and returns the new text.
                string Select(int field, string cells, bool newBook = false)
                {
                    var before = run.On(() =>
                    {
                        refs[field]._selectButton.PerformClick();
                        var set = run.Window.ActiveWorkbookSet;
                        // The workbook set is locked while a selection is made in it, and released
                        // afterwards.
                        set.GetLock();
                        (newBook ? set.Workbooks.Add().Worksheets[0] : run.Window.ActiveWorksheet).Cells[cells].Select();
                        set.ReleaseLock();
                        return refs[field].ReferenceText;
                    });
                    // The field follows the selection only after a delay, so this polls for up to
                    // 5 (the WaitFor limit) until the text changes.
                    var text = ProgramRun.WaitFor(() => run.On(() => refs[field].ReferenceText) is string t && t != before ? t : null, "followed selection", 5);
                    run.On(() => refs[field]._selectButton.PerformClick());
                    return text;
                }
                run.On(() => refs[0].ReferenceText = "'Data'!A:A");
                // The ANOVA first field holds one range, so a selection replaces its text with an
                // absolute address.
                Assert.Equal("'Data'!$B$2:$B$13", Select(0, "B2:B13"));
                run.On(() => form.cancelButton.PerformClick());

                form = run.OpenDialog("Descriptive Statistics");
                refs = run.Refs(form);
                run.On(() => refs[0].ReferenceText = "'Data'!A:A");
                // The descriptive field takes several ranges, so a selection is appended after a
                // comma.
                Assert.Equal("'Data'!A:A,'Data'!$B$2:$C$13", Select(0, "B2:C13"));
                var other = Select(0, "A1:A3", true).Split(',');
                Assert.Equal(3, other.Length);
                // Only a range from another workbook carries the workbook name, inside the sheet
                // quotes.
                Assert.Matches(@"^'\[Book\d+\][^']+'!\$A\$1:\$A\$3$", other.Last());
                run.On(() => form.cancelButton.PerformClick());
            }
        }
    }
}
