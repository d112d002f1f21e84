using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using EvmeNex;
using EvmeNex.UIReader.Model;
using EvmeNex.UIReader.Model.GenericModel;
using Xunit;

namespace StatFi.Tests.Library
{
    public class MenuTests
    {
        // Records what the menu model builds, in the way a host's menu element would.
        sealed class Rec : IMenuElement<object>
        {
            public string Name { get; set; }
            public object Element => this;
            public string Label { get; set; }
            public string Description { get; set; }
            public Image Image { get; set; }
            public bool Visible { get; set; } = true;
            public bool Enabled { get; set; } = true;
            public bool ShowImage { get; set; }
            public string Shortcut { get; set; }
            public bool Separator;
            public readonly List<Rec> Items = new List<Rec>();
            public void AddClickAction(Action<object> action) { }
            /// <summary>
            /// Every child comes from the CreateChild methods below, which always return a Rec, so
            /// this cast holds for anything the model builds.
            /// </summary>
            public void AddItem(object childElement) { Items.Add((Rec)childElement); }
            public IMenuElement<object> CreateChildMenu() => new Rec();
            public IMenuButton<object> CreateChildButton() => new Rec();
            /// <summary>
            /// The flag is the only thing that marks a separator, and Labels shows a separator as
            /// "-".
            /// </summary>
            public IMenuObject<object> CreateChildSeparator() => new Rec { Separator = true };
            /// <summary>
            /// Gives null when no child has the name, so a chained lookup reads a missing level as
            /// "not built".
            /// </summary>
            public Rec Find(string name) => Items.FirstOrDefault(i => i.Name == name);
            public string Labels => string.Join(" | ", Items.Select(i => i.Separator ? "-" : i.Label));
        }

        /// <summary>
        /// A null entry prints as "null" so a gap shows up in the compared text instead of
        /// throwing.
        /// </summary>
        static string Kinds(IEnumerable<object> items) => string.Join(" ", items.Select(i => i == null ? "null" : i.GetType().Name));

        [Fact]
        public void MenuXml_ReadsMenusItemsFieldsAndHelpActions()
        {
            var menu = UIHelper.GetMainMenu();
            Assert.Equal(6.0m, menu.Version);
            Assert.Equal("NumberInt Checkbox Checkbox Checkbox AdvancedWindowList AdvancedWindowList", Kinds(menu.AdvancedWindowBase.Fields));
            Assert.Equal("Menu Menu SettingsMenuItem", Kinds(menu.MenuElements));
            var stat = (Menu)menu.MenuElements[0];
            var help = (Menu)menu.MenuElements[1];
            var prefs = (SettingsMenuItem)menu.MenuElements[2];
            Assert.Equal("ActionMenuItem Object ActionMenuItem", Kinds(stat.Items));
            var desc = (ActionMenuItem)stat.Items[0];
            // The values are compared boxed, so the id must stay an int and the version a string.
            Assert.Equal(new object[] { 1001, "1", "Ctrl+Shift+D", "toolbar_icon_1000" }, new object[] { desc.Id, desc.Version, desc.ShortcutWin, stat.IconNameMenu });
            Assert.Equal("VarRange WindowCell", Kinds(desc.VarWindow.Fields));
            Assert.True(desc.VarWindow.Fields[0].Required && desc.VarWindow.Fields[0].Multi && !desc.VarWindow.Fields[1].Required);
            Assert.Equal("Checkbox NumberInt Number StringOpt", Kinds(desc.AdvancedWindow.Fields));
            Assert.Equal(25, ((NumberInt)desc.AdvancedWindow.Fields[1]).Value);
            Assert.Equal("VarRange VarRangeText", Kinds(((ActionMenuItem)stat.Items[2]).VarWindow.Fields));
            // Entries that are not help items, such as the separator, print as "-".
            Assert.Equal("OpenHelp Url Update - About", string.Join(" ", help.Items.Select(i => (i as HelpMenuItem)?.ActionName.ToString() ?? "-")));
            Assert.Equal("url.support", ((HelpMenuItem)help.Items[1]).Url);
            Assert.Equal(100, prefs.Id);
            Assert.Equal("LocsList FontsList FontSize NewWorkBook", Kinds(prefs.SettingsWindow.FieldsCustom));
        }

        // The program runs standalone (platform "wsp") and unlicensed (LE).
        [Theory]
        [InlineData("item", "wxl", true, true, false)]
        [InlineData("item", "pro", true, false, false)]
        [InlineData("menu", "wxl", true, true, false)]
        [InlineData("menu", "wsp", false, false, false)]
        public void Menu_LicenseRules_ForUnlicensedStandalone(string target, string rule, bool built, bool visible, bool nag)
        {
            // AppIsAddin is static and carries from one test to the next, so each test sets it
            // before building.
            StatPlusApp.AppIsAddin = false;
            var menu = UIHelper.GetMainMenu();
            var stat = (Menu)menu.MenuElements[0];
            var item = (ActionMenuItem)stat.Items[0];
            // The rule goes either on the whole menu or only on its first item.
            if (target == "menu")
                stat.LicenseDisabled = rule;
            else
                item.LicenseDisabled = rule;
            var root = new Rec();
            menu.GenerateMenuElement(root, menu.AdvancedWindowBase);

            // The item is looked up by its label key under the menu's name. A null at either level
            // means it was left out of the build.
            var element = root.Find("ui.menu.stat.basic")?.Find("ui.menuitem.id.1001.label");
            Assert.Equal(built, element != null);
            // Nothing more can be checked on an element that was never built.
            if (!built)
                return;
            Assert.Equal(visible, element.Visible);
            Assert.Equal(nag, item.LicenseDisabledFlag);
            // The nag is carried by the element's image, so the image must be present exactly when
            // the flag is set.
            Assert.Equal(nag, element.Image != null);
        }

        [Fact]
        public void Menu_EnglishLabels_HelpMenu_AndSingleSubmenuTakesChildPlace()
        {
            StatPlusApp.AppIsAddin = false;
            var menu = UIHelper.GetMainMenu();
            var stat = (Menu)menu.MenuElements[0];
            ((ActionMenuItem)stat.Items[2]).Label = "no.such.key";
            // Because of SingleSubmenu, the wrapper adds no level: the statistics menu itself must
            // end up as the root's first child.
            menu.MenuElements[0] = new Menu { SingleSubmenu = true, Label = "wrapper.label", Items = new object[] { stat } };
            var root = new Rec();
            menu.GenerateMenuElement(root, menu.AdvancedWindowBase);
            // The labels are read only after localizable data has been set.
            menu.SetLocalizableData();

            Assert.Equal("Statistics", root.Label);
            Assert.Equal("Statistics | Help | Preferences", root.Labels);
            Assert.Equal("ui.menu.stat.basic", root.Items[0].Name);
            Assert.Equal("Descriptive Statistics | - | Compare Group Means (ANOVA)", root.Items[0].Labels);
            Assert.Equal("Summary statistics of each variable, with an optional one-sample t test.", root.Items[0].Items[0].Description);
            Assert.Equal("StatFi Help | Support Center | Check for updates | - | About StatFi", root.Items[1].Labels);
        }

        // Number fields a menu defines without a value start within their limits, copy, and show what they hold.
        [Fact]
        public void OptionNumbersWithoutValue_BuildWithinLimits_ShowTheirFractions()
        {
            // "a" has limits 2 to 9 and no value. "b" has neither limits nor a value.
            var window = (AdvancedWindowBase)new XmlSerializer(typeof(AdvancedWindowBase)).Deserialize(new StringReader(
                "<AdvancedWindowBase><numberint name=\"a\" minvalue=\"2\" maxvalue=\"9\"/><number name=\"b\"/></AdvancedWindowBase>"));
            var panel = new System.Windows.Forms.TableLayoutPanel();
            // An empty stored list means no saved value replaces the defaults.
            window.LoadAdvancedPanel(panel, new AdvancedOptionsMenu { ItemList = new AdvancedOptionsItem[0] });
            var spins = panel.Controls.OfType<System.Windows.Forms.NumericUpDown>().ToArray();
            // A spin with no value starts at its minimum: 2 for "a", 0 for "b".
            Assert.Equal(new[] { 2m, 0m }, spins.Select(s => s.Value));
            spins[1].UpButton();
            // One step up from 0 must show 0.1. A spin with no decimals would show "0".
            Assert.Equal(0.1m, decimal.Parse(spins[1].Text));
        }
    }
}
