using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvmeNex;
using EvmeNex.UIReader;
using EvmeNex.UIReader.Model;
using StatFi.Tests.Library;
using Xunit;

namespace StatFi.Tests.Standalone
{
    public class RecentFavouritesTests
    {
        // A program started with empty recent and favourites lists and a workbook of data open.
        static ProgramRun Start()
        {
            // The list files are deleted and the singleton reset together. Otherwise the storage
            // would keep lists loaded by an earlier test.
            File.Delete(Path.Combine(LibraryTestEnvironment.DataDir, "recent.json"));
            File.Delete(Path.Combine(LibraryTestEnvironment.DataDir, "favorites.json"));
            LibraryTestEnvironment.ResetSingleton(typeof(RecentDataStorage), "_instance");
            var run = new ProgramRun();
            run.On(() =>
            {
                // Far from the first run and from the reminder's turn, so no prompt follows a run.
                PreferencesHelper.Preferences.Data["app.commands"] = 100;
                var set = run.Window.ActiveWorkbookSet;
                set.GetLock();
                var data = set.Workbooks.Add().Worksheets[0];
                data.Name = "Data";
                // A header row, then four rows: numbers in A and B, and group labels in C.
                object[,] rows = { { "A", "B", "G" }, { 1.0, 2.0, "x" }, { 3.0, 5.0, "y" }, { 4.0, 4.0, "x" }, { 6.0, 9.0, "y" } };
                for (int r = 0; r < 5; r++)
                    for (int c = 0; c < 3; c++)
                        data.Cells[r, c].Value = rows[r, c];
                set.ReleaseLock();
            });
            return run;
        }

        static ActionMenuItem Command(int id)
        {
            // Finds the action item with this id in any menu of the loaded localization; First
            // throws if there is none.
            return LocalizationHelper.LocRoot.MenuElements.OfType<EvmeNex.UIReader.Model.Menu>().SelectMany(m => m.Items).OfType<ActionMenuItem>().First(i => i.Id == id);
        }

        static string[] Refs(ProgramRun run, int id)
        {
            // The current reference text of each field in the command's input window.
            return run.On(() => Command(id).VarWindow.Fields.Select(f => f.DataField.ReferenceText).ToArray());
        }

        // Opens the command's dialog from its menu item and fills in its fields.
        static DataInputForm Dialog(ProgramRun run, int id, params string[] refs)
        {
            // The menu item is matched by its localized label.
            run.Click(run.On(() => run.Window.ItemsInChild.First(i => i.Text == LocalizationHelper.__(Command(id).Label))));
            var dialog = ProgramRun.WaitForForm<DataInputForm>();
            // Only the first refs.Length fields are set; the rest keep what the dialog shows.
            run.On(() => { for (int i = 0; i < refs.Length; i++) Command(id).VarWindow.Fields[i].DataField.ReferenceText = refs[i]; });
            return dialog;
        }

        static string[] Entries(ProgramRun run, ToolStripDropDownButton button)
        {
            // The button is clicked before its items are read, as when a user opens it.
            return run.On(() => { button.PerformClick(); return button.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray(); });
        }

        static void Press(ProgramRun run, Form form, string button)
        {
            run.On(() => ((Button)form.Controls.Find(button, true)[0]).PerformClick());
        }

        [Fact]
        public void Recent_RunsListedNewestFirst_EntryReplaysDialogFilledIn()
        {
            using (var run = Start())
            {
                var descriptive = Dialog(run, 1001, "'Data'!A:A");
                run.On(() => descriptive.ok.PerformClick());
                var anova = Dialog(run, 1002, "'Data'!B:B", "'Data'!C:C");
                run.On(() => anova.ok.PerformClick());
                var recent = run.On(() => ((global::Standalone.HotKeysWorkbookDesigner)run.Window).RecentButton);
                // Newest run first. Each entry shows the label, the workbook in brackets and the
                // field references joined by ";". The "0" is the second field that Descriptive
                // Statistics kept.
                Assert.Equal(new[] { "Compare Group Means (ANOVA): [Book1]'Data'!B:B;'Data'!C:C", "Descriptive Statistics: [Book1]'Data'!A:A;0" }, Entries(run, recent));

                // Index 1 is the older run, Descriptive Statistics.
                run.Click(run.On(() => recent.DropDownItems[1]));
                var replay = ProgramRun.WaitForForm<DataInputForm>();
                Assert.StartsWith("Descriptive Statistics", run.On(() => replay.Text));
                // The replay restores every field, including the untouched "0".
                Assert.Equal(new[] { "'Data'!A:A", "0" }, Refs(run, 1001));
                run.On(() => replay.cancelButton.PerformClick());
            }
        }

        [Fact]
        public void Favourites_SavedFromDialog_Organised_RunFromToolbarAndOrganiser()
        {
            using (var run = Start())
            {
                foreach (var fav in new[] { Tuple.Create("Heights", "'Data'!A:A"), Tuple.Create("Weights", "'Data'!B:B") })
                {
                    var dialog = Dialog(run, 1001, fav.Item2);
                    run.On(() => dialog.FavoritesButton.PerformClick());
                    // The favourites menu is a private field of the input window, so it is read by
                    // reflection. Item 0 saves the current fields under a name.
                    var menu = (ContextMenuStrip)typeof(XmlDataInputWindow).GetField("contextMenuStrip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Command(1001).VarWindow);
                    run.Click(run.On(() => menu.Items[0]));
                    var name = ProgramRun.WaitForForm<Form>(f => f.Text == LocalizationHelper.__("ui.datainput.favs.saveas"));
                    name.Invoke((Action)(() => { name.Controls.OfType<TextBox>().Single().Text = fav.Item1; name.AcceptButton.PerformClick(); }));
                    // Waiting here keeps the next round from finding this name box again.
                    ProgramRun.WaitFor(() => name.IsDisposed || !name.Visible ? name : null, "closed name box");
                    run.On(() => dialog.cancelButton.PerformClick());
                }

                var favourites = run.On(() => ((global::Standalone.HotKeysWorkbookDesigner)run.Window).FavoritesButton);
                // Item 0 opens the organiser; the favourites themselves start at index 2.
                run.Click(run.On(() => { favourites.PerformClick(); return favourites.DropDownItems[0]; }));
                var organiser = ProgramRun.WaitForForm<OrganizeFavoritesList>();
                var list = (ListView)run.On(() => organiser.Controls.Find("listViewFavs", true)[0]);
                Func<string[]> rows = () => run.On(() => list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
                Action<int> select = row => run.On(() => { list.SelectedItems.Clear(); list.Items[row].Selected = true; });
                Assert.Equal(new[] { "Heights", "Weights" }, rows());

                // Moving row 1 up swaps the two favourites.
                select(1);
                Press(run, organiser, "upButton");
                Assert.Equal(new[] { "Weights", "Heights" }, rows());
                select(0);
                Press(run, organiser, "renameButton");
                run.On(() =>
                {
                    // The label editor Mono's list view opens: the name is typed and Enter ends the edit.
                    var items = typeof(ListView).GetField("item_control", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
                    var edit = (TextBox)items.GetType().GetField("edit_text_box", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(items);
                    edit.Text = "Weights (kg)";
                    // OnKeyDown is protected, so it is called by reflection.
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(edit, new object[] { new KeyEventArgs(Keys.Return) });
                });
                select(1);
                // Posted, because deleting asks for confirmation and blocks until answered.
                run.Window.BeginInvoke((Action)(() => Press(run, organiser, "deleteButton")));
                Assert.Equal(LocalizationHelper.__("ui.menu.favorites.msg.confirmremoval"), ProgramRun.Answer("Yes"));
                // The list updates only after the answer, so the test waits for one row.
                Assert.Equal(new[] { "Weights (kg)" }, ProgramRun.WaitFor(() => { var r = rows(); return r.Length == 1 ? r : null; }, "row deleted"));
                Press(run, organiser, "closeButton");
                // Closing the organiser leaves the renamed favourite in favorites.json.
                Assert.Contains("\"Name\":\"Weights (kg)\"", File.ReadAllText(Path.Combine(LibraryTestEnvironment.DataDir, "favorites.json")));

                // Each favourite entry shows the quoted name, then the same text as a recent
                // entry.
                Assert.Equal("\"Weights (kg)\" / Descriptive Statistics: [Book1]'Data'!B:B;0", Entries(run, favourites)[2]);
                run.Click(run.On(() => favourites.DropDownItems[2]));
                var replay = ProgramRun.WaitForForm<DataInputForm>();
                Assert.Equal(new[] { "'Data'!B:B", "0" }, Refs(run, 1001));
                run.On(() => replay.cancelButton.PerformClick());

                run.Click(run.On(() => favourites.DropDownItems[0]));
                // The first organiser was closed; the wait skips it and takes the new one.
                organiser = ProgramRun.WaitForForm<OrganizeFavoritesList>(f => !f.IsDisposed);
                list = (ListView)run.On(() => organiser.Controls.Find("listViewFavs", true)[0]);
                select(0);
                Press(run, organiser, "recallButton");
                replay = ProgramRun.WaitForForm<DataInputForm>();
                Assert.Equal(new[] { "'Data'!B:B", "0" }, Refs(run, 1001));
                run.On(() => replay.cancelButton.PerformClick());
            }
        }
    }
}
