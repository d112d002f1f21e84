using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace StatFi.Tests.Standalone
{
    public class StartTests
    {
        [Fact]
        public void Start_BuildsMenusAndToolbarAsMainDoes()
        {
            using (var run = new ProgramRun())
            {
                // Ampersands mark access-key letters in menu text, so they are stripped before
                // comparing.
                var top = run.On(() => run.Window.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")).ToArray());
                Assert.Equal(new[] { "File", "Edit", "Insert", "Format", "Tools", "Statistics", "Window", "Help" }, top);
                // The open item is matched by name, so its displayed text is not checked.
                var file = run.On(() => run.Menu("fileMenu").DropDownItems.Cast<ToolStripItem>().Select(i => i.Name == "fileOpenMenuItem" ? "Open" : i.Text.Replace("&", "")).ToArray());
                // Requires only that these three are adjacent and in this order; items before or
                // after them may change freely.
                Assert.Equal(new[] { "Open", "Import...", "Export..." }, file.SkipWhile(t => t != "Open").Take(3));
                Assert.Contains("Preferences", run.On(() => run.Menu("Tools").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")).ToArray()));
                var buttons = run.On(() => run.Window.Controls.OfType<ToolStrip>().First(t => t.Name == "toolStripStandard").Items.Cast<ToolStripItem>().Select(i => i.Name).ToArray());
                Assert.Equal(new[] { "buttonZoomMinus", "buttonZoomReset100", "buttonZoomPlus" }, buttons.SkipWhile(n => n != "buttonZoomMinus").Take(3));
                Assert.Contains("toolStripDropDownButtonRecent", buttons);
                Assert.Contains("toolStripDropDownButtonFavorite", buttons);
            }
        }
    }
}
