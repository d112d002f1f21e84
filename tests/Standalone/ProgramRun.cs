using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Standalone;

namespace StatFi.Tests.Standalone
{
    // Starts the standalone program through its own Program.Main, on a UI thread of its own, and lets a
    // test act on its windows through Invoke, as a user would through the message loop.
    internal sealed class ProgramRun : IDisposable
    {
        public readonly HotKeysWorkbookDesigner Window;
        readonly Thread thread;

        public ProgramRun(params string[] args)
        {
            var earlier = OpenForms();
            var main = typeof(HotKeysWorkbookDesigner).Assembly.GetType("Standalone.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            thread = new Thread(() => main.Invoke(null, new object[] { args })) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Window = WaitFor(() => OpenForms().OfType<HotKeysWorkbookDesigner>().FirstOrDefault(f => Ready(f) && !earlier.Contains(f)), "main window");
        }

        // Shown, and done being created: Mono reports the handle before it records the window's thread, and until then
        // Invoke runs the call on the caller's thread.
        public static bool Ready(Control c) { return c.IsHandleCreated && c.Visible && c.InvokeRequired; }

        public static Form[] OpenForms()
        {
            try { return Application.OpenForms.Cast<Form>().ToArray(); } catch (InvalidOperationException) { return new Form[0]; }
        }

        public static T WaitFor<T>(Func<T> probe, string what, int seconds = 30) where T : class
        {
            for (var end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(50))
            {
                var found = probe();
                if (found != null)
                    return found;
            }
            throw new TimeoutException("No " + what);
        }

        // A form the program opened (data-input dialog, message box...), once it shows.
        public static T WaitForForm<T>(Func<T, bool> match = null) where T : Form
        {
            return WaitFor(() => OpenForms().OfType<T>().FirstOrDefault(f => Ready(f) && (match == null || match(f))), typeof(T).Name);
        }

        public T On<T>(Func<T> action) { return (T)Window.Invoke(action); }
        public void On(Action action) { Window.Invoke(action); }

        // Starts a click that may open a modal dialog, without waiting for the dialog to close.
        public void Click(ToolStripItem item) { Window.BeginInvoke((Action)item.PerformClick); }

        public ToolStripMenuItem Menu(params string[] path)
        {
            return On(() =>
            {
                ToolStripItemCollection items = Window.MainMenuStrip.Items;
                ToolStripMenuItem found = null;
                foreach (string text in path)
                {
                    found = items.OfType<ToolStripMenuItem>().First(i => (i.Text ?? "").Replace("&", "") == text || i.Name == text);
                    items = found.DropDownItems;
                }
                return found;
            });
        }

        public void Dispose()
        {
            try
            {
                CloseDialogs(Window);
                // Unsaved work is dropped: the workbooks close before the window, so no save prompt is left.
                On(() =>
                {
                    var set = Window.ActiveWorkbookSet;
                    set.GetLock();
                    try { while (set.Workbooks.Count > 0) set.Workbooks[0].Close(); } finally { set.ReleaseLock(); }
                    Window.Close();
                });
            }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
            // Mono's X11 driver shares one display among UI threads: the next run starts only once this one has ended.
            if (thread.Join(60000))
                return;
            // The aborted program shows its error form: closed as well, so that no window outlives the run.
            thread.Abort();
            for (var end = DateTime.Now.AddSeconds(30); !thread.Join(200) && DateTime.Now < end; )
                foreach (Form f in OpenForms().Where(f => f.InvokeRequired))
                    try { f.BeginInvoke((Action)f.Close); } catch (InvalidOperationException) { }
            throw new TimeoutException("The program did not end");
        }

        // Closes the dialogs left open on the main window's thread, a pass at a time: a modal one ends its loop only once the
        // call that closed it has returned, and only then can the main window close.
        public static void CloseDialogs(Form main)
        {
            for (int pass = 0; pass < 5 && (bool)main.Invoke((Func<bool>)(() =>
            {
                var dialogs = OpenForms().Where(f => f != main && !f.IsMdiChild && !f.InvokeRequired).ToList();
                dialogs.ForEach(f => f.Close());
                return dialogs.Count > 0;
            })); pass++)
                Thread.Sleep(100);
        }

        // The message box the program shows next: answers it with the button given and returns its text.
        public static string Answer(string button)
        {
            var box = WaitForForm<Form>(f => f.GetType().Name == "MessageBoxForm");
            var text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            box.Invoke((Action)(() => box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick()));
            // Its handle goes once its modal loop has ended: a call made before then would run inside that loop.
            WaitFor(() => box.IsDisposed || !box.IsHandleCreated ? box : null, "closed message box");
            return text;
        }

        // The documents and links the program hands to the browser (xdg-open, then $BROWSER) while action runs.
        public static string[] Opened(Action action)
        {
            string log = System.IO.Path.GetTempFileName(), script = log + ".sh";
            System.IO.File.WriteAllText(script, "#!/bin/sh\necho \"$1\" >> '" + log + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            Environment.SetEnvironmentVariable("BROWSER", script);
            try
            {
                action();
                return WaitFor(() => { var l = System.IO.File.ReadAllLines(log); return l.Length > 0 ? l : null; }, "document opened", 15);
            }
            finally
            {
                Environment.SetEnvironmentVariable("BROWSER", "/bin/true");
                System.IO.File.Delete(script);
                System.IO.File.Delete(log);
            }
        }

        // Opens the data-input dialog of a statistics menu command, as its menu item does.
        public EvmeNex.DataInputForm OpenDialog(string command)
        {
            Click(On(() => Window.ItemsInChild.First(i => i.Text == command)));
            return WaitForForm<EvmeNex.DataInputForm>();
        }

        // The reference boxes of a data-input dialog, in field order.
        public EvmeNex.Refedit.Refedit[] Refs(EvmeNex.DataInputForm form)
        {
            return On(() => form.InputFields.Controls.OfType<Panel>().Select(p => (EvmeNex.Refedit.Refedit)p.Controls[0]).ToArray());
        }

        // Presses OK and waits until the run has closed the dialog.
        public void RunOk(EvmeNex.DataInputForm form)
        {
            Window.BeginInvoke((Action)form.ok.PerformClick);
            WaitFor(() => form.IsDisposed || !form.Visible ? form : null, "finished run");
        }
    }
}
