using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EvmeNex;
using EvmeNex.UIReader;
using EvmeNex.UIReader.Model;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;
using SolsaVel;
using SpreadsheetGear;
using Xunit;
using Menu = EvmeNex.UIReader.Model.Menu;

namespace StatFi.Tests.AddIn
{
    // The add-in's tests, each through the host example's start path and its window.
    [TestCaseOrderer("StatFi.Tests.AddIn.InDeclarationOrder", "StatFi.Tests")]
    public class AddInTests : IClassFixture<AddInHost>
    {
        private readonly AddInHost x;
        public AddInTests(AddInHost host) { x = host; }

        [Fact]
        public void Load_ShowsTheStatFiTabWithMenusSettingsRecentFavouritesHelpFeedback()
        {
            Assert.Equal("StatFi", x.Ui(() => x.Host.Tabs.TabPages[0].Text));
            Assert.Equal("Statistics | - | Recent | Favorites | - | Help | Preferences | Feedback", x.Ui(() => AddInHost.Text(x.TopItems)));
            Assert.Equal("Descriptive Statistics | - | Compare Group Means (ANOVA)", AddInHost.Text(x.Open("Statistics")));
            Assert.Equal("StatFi Help | Support Center | Check for updates | - | About StatFi", AddInHost.Text(x.Open("Help")));
            Assert.StartsWith("Organize favorites... | -", AddInHost.Text(x.Open("Favorites")));
            Assert.NotEmpty(x.Open("Recent"));
            // Large controls, image above the label, as the add-in built them.
            Assert.All(x.TopItems.Where(i => !(i is ToolStripSeparator)), i => Assert.Equal(TextImageRelation.ImageAboveText, x.Ui(() => i.TextImageRelation)));
        }

        [Fact]
        public void Analysis_WritesValuesFormatsAndChartFromTheWorkerTask()
        {
            int offUi = 0;
            // Counts only change events raised while InvokeRequired is true, that is, off the
            // window's thread. The assertion below needs at least one, which shows the results are
            // written from the worker task.
            System.EventHandler count = (s, e) => { if (x.Host.Window.InvokeRequired) Interlocked.Increment(ref offUi); };
            x.Host.Excel.WorkbookSet.Changed += count;
            x.Activate("data.xlsx");
            var anova = x.Open("Statistics").First(i => i.Text.StartsWith("Compare Group Means"));
            x.Ui(() => anova.PerformClick());
            var sheet = x.Ok(1002, "Sheet1!A1:A13", "Sheet1!B1:B13");
            // Unsubscribed before the asserts, so later tests on the shared fixture never run this
            // counter.
            x.Host.Excel.WorkbookSet.Changed -= count;
            Assert.True(offUi > 0);
            x.Ui(() =>
            {
                Assert.StartsWith("Results", sheet.Name);
                Assert.Same(sheet, x.Host.Excel.ActiveBook.ActiveWorksheet);
                var used = sheet.UsedRange;
                // Lists every cell of the used range, row by row, so the asserts can search all of
                // them.
                var cells = Enumerable.Range(0, used.RowCount).SelectMany(r => Enumerable.Range(0, used.ColumnCount).Select(c => used[r, c])).ToList();
                Assert.Contains(cells, c => c.Value is string);
                Assert.Contains(cells, c => c.Value is double && c.NumberFormat != "General");
                Assert.Contains(cells, c => c.Value != null && c.Font.Bold);
                var chart = sheet.Shapes[0].Chart;
                var types = Enumerable.Range(0, chart.SeriesCollection.Count).Select(i => (int)chart.SeriesCollection[i].ChartType).ToList();
                // The chart must mix clustered-column series with at least one series of another
                // type.
                Assert.Contains((int)Microsoft.Office.Interop.Excel.XlChartType.xlColumnClustered, types);
                Assert.Contains(types, t => t != (int)Microsoft.Office.Interop.Excel.XlChartType.xlColumnClustered);
            });
        }

        [Fact]
        public void RecentAndFavourites_RefreshAfterRunsNewWorkbookAndActivation_AndReplayARun()
        {
            x.Activate("data.xlsx");
            var desc = x.Open("Statistics").First(i => i.Text == "Descriptive Statistics");
            x.Ui(() => desc.PerformClick());
            x.Ok(1001, "Sheet1!A1:A13");
            var run = AddInHost.Text(x.Open("Recent").Take(1));
            // The recent entry's text carries the menu label, the workbook in brackets and the
            // input reference.
            Assert.Equal("Descriptive Statistics: [data.xlsx]Sheet1!A1:A13;0", run);

            // A favourite saved elsewhere shows after File > New (new workbook, window activation).
            x.Ui(() =>
            {
                // The favourite copies every field of the latest recent run and adds only the name
                // "Scores".
                var r = RecentDataStorage.Instance.RecentList.Last();
                RecentDataStorage.Instance.FavoritesList.Add(new RecentData { MenuId = r.MenuId, MenuLabel = r.MenuLabel, MenuItemVersion = r.MenuItemVersion, Name = "Scores", DataInputWorkbook = r.DataInputWorkbook, DataInputVariables = r.DataInputVariables, DataInputAdvOptions = r.DataInputAdvOptions });
                x.Host.Window.MainMenuStrip.Items.Cast<ToolStripMenuItem>().First().DropDownItems[0].PerformClick();
            });
            Assert.True(AddInHost.WaitFor(() => AddInHost.Text(x.Open("Favorites")).Contains("\"Scores\" / Descriptive Statistics")));

            // Back to the data's window, then the recent entry replays the run: dialog filled in, OK, new results.
            x.Activate("data.xlsx");
            Assert.Equal("data.xlsx", x.Ui(() => x.Host.Excel.ActiveBook.Name));
            var replay = x.Open("Recent").First(i => i.Text == run);
            x.Ui(() => replay.PerformClick());
            // Replaying reopens the dialog with the recorded reference already in its first field,
            // before OK is pressed.
            Assert.Equal("Sheet1!A1:A13", x.Ui(() => AddInHost.Action(1001).VarWindow.Fields[0].DataField.ReferenceText));
            Assert.StartsWith("Results", x.Ok(1001).Name);
        }

        /// <summary>
        /// Runs last under the declaration-order orderer. Closing the window unloads the add-in,
        /// and any test after it on the shared host would find no ribbon.
        /// </summary>
        [Fact]
        public void ResizeSwitchesSizesAndShortLabels_ShutdownStopsUpdates()
        {
            var stat = RibbonMainTab.ctrlsMain.Keys.OfType<RibbonMenu>().Single();
            var model = (Menu)RibbonMainTab.ctrlsMain[stat].Item2;
            var item = x.Top(stat.Label);
            // At this width the main menu drops to regular size with its short label, and the
            // image moves beside the text. The width of 1200 below restores the large layout.
            x.Ui(() => x.Host.Window.Width = 560);
            Assert.True(AddInHost.WaitFor(() => stat.ControlSize == RibbonControlSize.RibbonControlSizeRegular));
            Assert.Equal(LocalizationHelper.__(model.LabelShort), stat.Label);
            Assert.All(RibbonMainTab.ctrlsExtra.Keys.OfType<RibbonMenu>(), m => Assert.Equal(RibbonControlSize.RibbonControlSizeRegular, m.ControlSize));
            Assert.Equal(TextImageRelation.ImageBeforeText, x.Ui(() => item.TextImageRelation));
            Assert.Equal(stat.Label, x.Ui(() => item.Text));
            // The resized controls stay on the ribbon and keep working.
            Assert.Equal(stat.Label + " | - | Recent | Favorites | - | Help | Preferences | Feedback", x.Ui(() => AddInHost.Text(x.TopItems)));
            x.Ui(() => x.Host.Window.Width = 1200);
            Assert.True(AddInHost.WaitFor(() => stat.ControlSize == RibbonControlSize.RibbonControlSizeLarge));
            Assert.Equal(TextImageRelation.ImageAboveText, x.Ui(() => item.TextImageRelation));

            // Closing the window unloads the add-in: later update requests leave the menus as they are.
            var recent = RibbonMainTab.ctrlsExtra.Keys.OfType<RibbonMenu>().First();
            // Copied before the window closes. After shutdown, an update request must leave the
            // very same items in place.
            var items = recent.Items.ToList();
            x.Ui(() => x.Host.Window.Close());
            Assert.Null(RibbonMainTab.mainTab);
            StatPlusApp.Application.UpdateRecent(false);
            Assert.Equal(items, recent.Items);
        }
    }
}
