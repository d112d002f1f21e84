using System.IO;
using System.Linq;
using EvmeNex.UIReader.Model;
using Xunit;

namespace StatFi.Tests.Library
{
    public class RecentListTests
    {
        /// <summary>
        /// Baseline record that each test alters in one place. The newline inside the variable Ref
        /// is shown as ", " in the names and tooltips below.
        /// </summary>
        static RecentData Record(int id, string label = "ui.menuitem.id.1001.label", string book = "Book1.xlsx", string date = "")
        {
            return new RecentData
            {
                MenuId = id, MenuLabel = label, MenuItemVersion = "1", Name = "", DateModified = date,
                DataInputWorkbook = new RecentDataWorkbook { Name = book, Path = "/data/Book1.xlsx" },
                DataInputVariables = new[]
                {
                    new RecentDataVarsList { Name = "in.desc.vars", Ref = "Data!A:A,\nData!C:C", Required = "True" },
                    new RecentDataVarsList { Name = "in.desc.mu0", Ref = "0", Required = "False" }
                },
                DataInputAdvOptions = new AdvOptions { OptoinsMenuList = new AdvancedOptionsMenu { Id = id, ItemList = new[]
                    { new AdvancedOptionsItem { Name = "desc.opt.extended", Type = "Checkbox", Value = "True" } } } }
            };
        }

        /// <summary>
        /// Only the favourite name and the date may differ between two records of the same run.
        /// </summary>
        [Theory]
        [InlineData("name", true)]
        [InlineData("date", true)]
        [InlineData("id", false)]
        [InlineData("version", false)]
        [InlineData("book", false)]
        [InlineData("path", false)]
        [InlineData("ref", false)]
        [InlineData("required", false)]
        [InlineData("vars", false)]
        [InlineData("option", false)]
        [InlineData("options", false)]
        public void RecentRecords_SameRunUnlessCommandWorkbookVariablesOrOptionsDiffer(string change, bool same)
        {
            // The two records are built separately, so equality cannot rest on reference identity.
            RecentData a = Record(1001), b = Record(1001);
            switch (change)
            {
                case "name": b.Name = "My favourite"; break;
                case "date": b.DateModified = "yesterday"; break;
                case "id": b.MenuId = 1002; break;
                case "version": b.MenuItemVersion = "2"; break;
                case "book": b.DataInputWorkbook.Name = "Book2.xlsx"; break;
                case "path": b.DataInputWorkbook.Path = "/other/Book1.xlsx"; break;
                case "ref": b.DataInputVariables[1].Ref = "1"; break;
                case "required": b.DataInputVariables[0].Required = "False"; break;
                case "vars": b.DataInputVariables = b.DataInputVariables.Take(1).ToArray(); break;
                case "option": b.DataInputAdvOptions.OptoinsMenuList.ItemList[0].Value = "False"; break;
                case "options": b.DataInputAdvOptions.OptoinsMenuList.ItemList = new AdvancedOptionsItem[0]; break;
            }
            // Checking both directions keeps IsEquals symmetric, including when one side has fewer
            // variables or options.
            Assert.Equal(same, a.IsEquals(b));
            Assert.Equal(same, b.IsEquals(a));
        }

        /// <summary>
        /// Row 1 is 56 characters and is not cut. Row 3 is cut after 60 characters: 6 for the
        /// quoted favourite and " / ", plus 54 for the rest, then "..." is added. The label's own
        /// trailing "..." is dropped.
        /// </summary>
        [Theory]
        [InlineData("", 1001, "ui.menuitem.id.1001.label", "Book1.xlsx", "Descriptive Statistics: [Book1.xlsx]Data!A:A, Data!C:C;0")]
        [InlineData("", 1002, "", "", "Compare Group Means (ANOVA): Data!A:A, Data!C:C;0")]
        [InlineData("F", 1001, "Descriptive Statistics...", "Book1.xlsx", "\"F\" / Descriptive Statistics: [Book1.xlsx]Data!A:A, Data!C:C...")]
        public void RecentMenuName_LabelBookAndRefs_CutAt60(string fav, int id, string label, string book, string expected)
        {
            Assert.Equal(expected, RecentDataHelper.getMenuItemName(fav, Record(id, label, book)));
        }

        /// <summary>
        /// An empty date or book gives no line at all. Each variable gets its own line under its
        /// display name.
        /// </summary>
        [Theory]
        [InlineData("", "2026-01-02 10:00", "Book1.xlsx", "2026-01-02 10:00\n[Book1.xlsx]\nVariables = Data!A:A, Data!C:C\nHypothesized mean = 0")]
        [InlineData("", "", "", "Variables = Data!A:A, Data!C:C\nHypothesized mean = 0")]
        [InlineData("F", "", "Book1.xlsx", "\"F\" \n [Book1.xlsx]\nVariables = Data!A:A, Data!C:C\nHypothesized mean = 0")]
        public void RecentTooltip_DateBookAndOneLinePerVariable(string fav, string date, string book, string expected)
        {
            Assert.Equal(expected, RecentDataHelper.getMenuItemTooltip(fav, Record(1001, book: book, date: date)));
        }

        [Fact]
        public void RecentList_KeepsNewest20InRunOrder_FavouritesUncapped()
        {
            string dir = LibraryTestEnvironment.DataDir;
            var storage = RecentDataStorage.Instance;
            storage.RecentList.Clear();
            storage.FavoritesList.Clear();
            // 23 runs, then run 5 again. The repeat moves 5 to the end instead of adding a second
            // copy, giving 22 entries. The oldest are then dropped to leave 20: 4, 6..23, 5.
            for (int id = 1; id <= 23; id++)
                storage.AddToRecentList(Record(id));
            storage.AddToRecentList(Record(5));
            // 21 favourites, one more than the recent cap.
            for (int id = 1; id <= 21; id++)
                storage.FavoritesList.Add(Record(id));
            storage.Save(false);
            // The assertion below expects both files to exist, so both saves are needed.
            storage.Save(true);

            Assert.True(File.Exists(Path.Combine(dir, "recent.json")) && File.Exists(Path.Combine(dir, "favorites.json")));
            // A fresh instance makes the lists come from the files, not from memory.
            LibraryTestEnvironment.ResetSingleton(typeof(RecentDataStorage), "_instance");
            var expected = new[] { 4 }.Concat(Enumerable.Range(6, 18)).Concat(new[] { 5 });
            Assert.Equal(expected, RecentDataStorage.Instance.RecentList.Select(r => r.MenuId));
            // Favourites have no cap: all 21 come back.
            Assert.Equal(21, RecentDataStorage.Instance.FavoritesList.Count);
        }

        [Fact]
        public void Favourites_SavedBeforeFirstRead_AreKept_UnreadableFileGivesEmptyLists()
        {
            string dir = LibraryTestEnvironment.DataDir;
            File.WriteAllText(Path.Combine(dir, "favorites.json"), Newtonsoft.Json.JsonConvert.SerializeObject(new[] { Record(1001) }));
            LibraryTestEnvironment.ResetSingleton(typeof(RecentDataStorage), "_instance");
            // Saving from an instance that has not read the file yet must not wipe the favourites
            // already on disk.
            RecentDataStorage.Instance.Save(true);
            LibraryTestEnvironment.ResetSingleton(typeof(RecentDataStorage), "_instance");
            Assert.Single(RecentDataStorage.Instance.FavoritesList);

            // A JSON "null" and a cut-off array must both give empty lists, not null lists or an
            // exception.
            File.WriteAllText(Path.Combine(dir, "favorites.json"), "null");
            File.WriteAllText(Path.Combine(dir, "recent.json"), "[{\"MenuId\": 10");
            LibraryTestEnvironment.ResetSingleton(typeof(RecentDataStorage), "_instance");
            Assert.Empty(RecentDataStorage.Instance.FavoritesList);
            Assert.Empty(RecentDataStorage.Instance.RecentList);
            // Removing the files and the instance lets later tests start with no stored lists.
            File.Delete(Path.Combine(dir, "favorites.json"));
            File.Delete(Path.Combine(dir, "recent.json"));
            LibraryTestEnvironment.ResetSingleton(typeof(RecentDataStorage), "_instance");
        }
    }
}
