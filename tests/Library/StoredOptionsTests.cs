using System;
using System.Collections.Generic;
using System.IO;
using EvmeNex;
using EvmeNex.UIReader.Model;
using Xunit;

namespace StatFi.Tests.Library
{
    public class StoredOptionsTests
    {
        static AdvancedOptionsMenu Options(int id, string name, string type, string value)
        {
            return new AdvancedOptionsMenu { Id = id, ItemList = new[] { new AdvancedOptionsItem { Name = name, Type = type, Value = value } } };
        }

        [Fact]
        public void AdvancedOptions_ComeBackNextSession_AndAreDroppedForAnotherMenuVersion()
        {
            // No file and a fresh instance, so nothing from earlier runs is read.
            File.Delete(Path.Combine(LibraryTestEnvironment.DataDir, "AdvancedOptions.json"));
            LibraryTestEnvironment.ResetSingleton(typeof(AdvancedOptionsData), "instance");
            // Options are stored against this version.
            AdvancedOptionsData.Instance.Version = "1";
            AdvancedOptionsData.Instance.SetMenuItem(Options(1001, "desc.opt.pctl", "NumberInt", "30"));
            AdvancedOptionsData.Instance.SetMenuItem(Options(1002, "anova.opt.barwidth", "Number", "45.5"));
            AdvancedOptionsData.Instance.Save();

            // A fresh instance reads from the file. The same version has to be set again for the
            // entries to stay.
            LibraryTestEnvironment.ResetSingleton(typeof(AdvancedOptionsData), "instance");
            var stored = AdvancedOptionsData.Instance;
            stored.Version = "1";
            Assert.Equal(new[] { "desc.opt.pctl", "NumberInt", "30" }, new[] { stored.GetMenuItem(1001).ItemList[0].Name, stored.GetMenuItem(1001).ItemList[0].Type, stored.GetMenuItem(1001).ItemList[0].Value });
            Assert.Equal("45.5", stored.GetMenuItem(1002).ItemList[0].Value);
            // An id that was never stored gives null, not an empty menu.
            Assert.Null(stored.GetMenuItem(1003));

            // Switching to another version empties the stored list.
            stored.Version = "2";
            Assert.Empty(stored.MenuList);
            // Later runs start from the menu's own defaults again.
            File.Delete(Path.Combine(LibraryTestEnvironment.DataDir, "AdvancedOptions.json"));
            LibraryTestEnvironment.ResetSingleton(typeof(AdvancedOptionsData), "instance");
        }

        [Fact]
        public void Preferences_RoundTrip_KeepsIntsAsInt()
        {
            string file = Path.Combine(LibraryTestEnvironment.DataDir, PreferencesHelper.FILENAME_JSON_PREFS);
            var start = new DateTime(2026, 1, 2, 3, 4, 5);
            try
            {
                // The preferences hold ints, a bool, a string, a value beyond int range and a
                // double.
                PreferencesHelper.Preferences.Data = new Dictionary<string, object>
                {
                    ["opts.out.decimals"] = 6, ["opts.fontsize"] = 12, ["opts.out.percent"] = true,
                    ["opts.font"] = "Courier New", ["opts.big"] = 5000000000L, ["opts.ratio"] = 0.25
                };
                PreferencesHelper.firstStartDate = start;
                // Data is emptied before parsing, so the checked values can only come from what
                // was stored.
                PreferencesHelper.Preferences.Data = new Dictionary<string, object>();

                Assert.True(PreferencesHelper.ParsePreferences());
                var data = PreferencesHelper.Preferences.Data;
                // JSON numbers come back as long unless converted, so these must be turned back
                // into int. 5000000000 is beyond int range and stays long.
                Assert.IsType<int>(data["opts.out.decimals"]);
                Assert.IsType<int>(data["opts.fontsize"]);
                Assert.Equal(new object[] { 6, 12, true, "Courier New", 5000000000L, 0.25 },
                    new[] { data["opts.out.decimals"], data["opts.fontsize"], data["opts.out.percent"], data["opts.font"], data["opts.big"], data["opts.ratio"] });
                Assert.Equal(6, PreferencesHelper.OutputDecimal);
                Assert.Equal(start, PreferencesHelper.firstStartDate);
            }
            finally
            {
                // Clears memory and the file so later tests start from defaults.
                PreferencesHelper.Preferences.Data = new Dictionary<string, object>();
                File.Delete(file);
            }
        }
    }
}
