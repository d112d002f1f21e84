using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvmeNex;
using EvmeNex.UIReader;
using StatFi.Tests.Library;
using Xunit;

namespace StatFi.Tests.Standalone
{
    public class HelpAboutErrorTests
    {
        static string TextOf(ProgramRun run, Form form, string control)
        {
            return run.On(() => form.Controls.Find(control, true)[0].Text);
        }

        static void Press(ProgramRun run, Form form, string button)
        {
            run.On(() => ((Button)form.Controls.Find(button, true)[0]).PerformClick());
        }

        [Fact]
        public void Help_FirstLaunchPageOnce_MenuPages_CommandPage_Support_UpdateCheck()
        {
            // Removing the preferences file and clearing their loaded data makes the next start
            // count as the first launch.
            File.Delete(Path.Combine(LibraryTestEnvironment.DataDir, PreferencesHelper.FILENAME_JSON_PREFS));
            PreferencesHelper.Preferences.Data.Clear();
            // Opened collects the pages opened during the action; Single requires exactly one.
            Assert.EndsWith("/Help/English/first_launch.html", ProgramRun.Opened(() => new ProgramRun().Dispose()).Single());

            ProgramRun run = null;
            try
            {
                // The second start opens no first-launch page: the Help menu's page is the only one.
                Assert.EndsWith("/Help/English/index.html", ProgramRun.Opened(() => { run = new ProgramRun(); run.Click(run.Menu("Help", "StatFi Help")); }).Single());
                Assert.Equal(LocalizationHelper.__("url.support"), ProgramRun.Opened(() => run.Click(run.Menu("Help", "Support Center"))).Single());

                ToolStripMenuItem descriptive = run.Menu("Statistics", "Descriptive Statistics"), update = run.Menu("Help", "Check for updates");
                // The command needs an open workbook. One is added under the set's lock.
                run.On(() => { var set = run.Window.ActiveWorkbookSet; set.GetLock(); set.Workbooks.Add(); set.ReleaseLock(); });
                run.Click(descriptive);
                var dialog = ProgramRun.WaitForForm<DataInputForm>();
                Assert.EndsWith("/Help/English/descriptive_statistics.html", ProgramRun.Opened(() => run.On(() => dialog.helpButton.PerformClick())).Single());
                run.On(() => dialog.cancelButton.PerformClick());

                // The update URL is a file URI; its local path is the file that holds the latest
                // version.
                string latest = new Uri(Environment.GetEnvironmentVariable(StatPlusApp.UpdateUrlVariable)).LocalPath;
                run.Click(update);
                // The file's version is no newer than the program's, so the check reports no
                // update.
                Assert.Equal(LocalizationHelper.__("ui.update.none"), ProgramRun.Answer("OK"));
                // A newer version makes the check offer it, naming the version; "No" declines.
                File.WriteAllText(latest, "99.1");
                run.Click(update);
                Assert.Contains("(99.1)", ProgramRun.Answer("No"));
            }
            finally
            {
                // Restores the version the other tests expect, even when an assertion above
                // failed.
                File.WriteAllText(new Uri(Environment.GetEnvironmentVariable(StatPlusApp.UpdateUrlVariable)).LocalPath, "6.0");
                run?.Dispose();
            }
        }

        [Fact]
        public void About_ShowsVersionsAndLicence_OpensEulaAndRegisterPage()
        {
            // The About box checks for updates on a thread of its own; here it reads the latest version from a pipe, so the
            // test knows the check has read it (and, the version being no newer, shows nothing) before it goes on.
            string url = Environment.GetEnvironmentVariable(StatPlusApp.UpdateUrlVariable), pipe = Path.Combine(LibraryTestEnvironment.DataDir, Guid.NewGuid().ToString("N"));
            // Opening a named pipe for reading blocks until a writer opens it, and the other way
            // round.
            System.Diagnostics.Process.Start("mkfifo", pipe).WaitForExit();
            Environment.SetEnvironmentVariable(StatPlusApp.UpdateUrlVariable, new Uri(pipe).AbsoluteUri);
            // Another process writes it: Mono's own file-share check refuses a writer in this process once the check reads.
            var writer = System.Diagnostics.Process.Start("sh", "-c 'printf 6.0 > \"$0\"' " + pipe);
            // The try is the body of the using, so the finally below runs before the program is
            // disposed.
            using (var run = new ProgramRun())
            try
            {
                run.Click(run.Menu("Help", "About StatFi"));
                var about = ProgramRun.WaitForForm<AboutForm>();
                // If the writer has not exited within 30 seconds, the check never read the pipe.
                Assert.True(writer.WaitForExit(30000), "no update check");
                Assert.Equal(LocalizationHelper.__("ui.about.title") + " v" + StatPlusApp.GetAppVersion(), run.On(() => about.Text));
                Assert.Equal("Build " + StatPlusApp.GetAppVersion() + " / Core " + StatPlusApp.GetCoreVersion(), TextOf(run, about, "aboutVersion"));
                Assert.Equal(LocalizationHelper.__("ui.about.license.le"), TextOf(run, about, "AboutUser"));

                string eula = ProgramRun.Opened(() => Press(run, about, "viewLicense")).Single();
                Assert.EndsWith("/Localization/eula.pdf", eula);
                Assert.StartsWith("%PDF-", File.ReadAllText(eula));
                Assert.Contains("placeholder", File.ReadAllText(eula));
                Assert.Equal(LocalizationHelper.__("url.reg.le"), ProgramRun.Opened(() => Press(run, about, "registerButton")).Single());
                Press(run, about, "OkButton");
                // A closed form counts whether it was disposed or only hidden.
                ProgramRun.WaitFor(() => about.IsDisposed || !about.Visible ? about : null, "closed About");
            }
            finally
            {
                // Gone first, so that a check not yet started finds no pipe instead of waiting for a writer.
                File.Delete(pipe);
                if (!writer.HasExited)
                    writer.Kill();
                Environment.SetEnvironmentVariable(StatPlusApp.UpdateUrlVariable, url);
            }
        }

        [Fact]
        public void UnexpectedError_ErrorFormThenReportInErrorsLog()
        {
            using (var run = new ProgramRun())
            {
                // A unique id picks out this report in an Errors.log that other runs also write.
                string id = Guid.NewGuid().ToString("N");
                // Posted, not awaited, so the test thread is free to find the error form the call
                // shows.
                run.Window.BeginInvoke((Action)(() => EvmeNex.UIReader.Model.Helper.HandleError(new InvalidOperationException("Broken " + id), "while testing")));
                var form = ProgramRun.WaitForForm<ErrorForm>();
                Assert.Equal("Broken " + id, TextOf(run, form, "message"));

                // Opening a ticket sends the report with the e-mail given, and opens the support page with the message.
                string page = ProgramRun.Opened(() => run.On(() => { form.Controls.Find("textEmail", true)[0].Text = "me@example.org"; Press(run, form, "buttonOpenTicket"); })).Single();
                // The query is URL-encoded: "@" becomes %40 and a space becomes %20.
                Assert.Equal(LocalizationHelper.__("url.support") + "?category=Bug&email=me%40example.org&message=Broken%20" + id, page);
                string log = ProgramRun.WaitFor(() =>
                {
                    // FileShare.ReadWrite lets the log be read while the program still holds it
                    // open for writing.
                    using (var reader = new StreamReader(new FileStream("Errors.log", FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        string text = reader.ReadToEnd();
                        return text.Contains(id) ? text : null;
                    }
                }, "report in Errors.log");
                // The report line starts with the program name and version, then a bracketed field
                // and the e-mail. The context text and the exception follow on separate lines.
                Assert.Matches(@"\d: Error report \[StatFi [\d.]+/WSP\] \[[^\]]*\] me@example.org\nwhile testing\nSystem.InvalidOperationException: Broken " + id, log);
            }
        }
    }
}
