// Stands in for the host's part (Excel's window and the VSTO runtime): starts Excel with a workbook, loads the add-in
// in VSTO's order, shows its ribbon tab as a tool strip above the active sheet, and unloads the add-in on close.
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using SpreadsheetGear.Windows.Forms;

namespace ExcelHost
{
    public sealed class Host
    {
        public readonly XlApplication Excel = new XlApplication();
        public readonly Form Window = new Form { Text = "Excel", Size = new Size(1100, 720), StartPosition = FormStartPosition.CenterScreen };
        public readonly TabControl Tabs = new TabControl { Dock = DockStyle.Top, Height = 96 };
        public IEntryPoint AddIn { get; private set; }
        public RibbonBase[] Ribbons { get; private set; }
        private readonly Panel sheet = new Panel { Dock = DockStyle.Fill };
        private readonly ToolStripMenuItem windows = new ToolStripMenuItem("&Window");
        /// <summary>
        /// Ribbon changes reach the tool strips only on this tick or on a resize, so they can show
        /// up to 300 ms late; Office redraws a VSTO ribbon control as soon as the add-in sets its
        /// properties.
        /// </summary>
        private readonly System.Windows.Forms.Timer sync = new System.Windows.Forms.Timer { Interval = 300 };
        private WorkbookView view;
        private int redraw;

        [STAThread]
        public static void Main(string[] args)
        {
            Application.Run(Start(args.FirstOrDefault()).Window);
        }

        /// <summary>Excel starts with the named workbook or a new one; then VSTO loads the add-in and shows its ribbon.</summary>
        public static Host Start(string file)
        {
            var host = new Host();
            if (file != null)
                host.Excel.Workbooks.Open(file);
            else
                host.Excel.Workbooks.Add(Missing.Value);
            host.ShowBook();
            host.Load();
            return host;
        }

        private Host()
        {
            var menu = new MenuStrip();
            menu.Items.Add(new ToolStripMenuItem("&File", null,
                new ToolStripMenuItem("&New", null, (s, e) => Excel.Workbooks.Add(Missing.Value)),
                new ToolStripMenuItem("&Open...", null, (s, e) => OpenFile()),
                new ToolStripMenuItem("E&xit", null, (s, e) => Window.Close())));
            menu.Items.Add(windows);
            windows.DropDownOpening += (s, e) => ListBooks();
            Window.Controls.AddRange(new Control[] { sheet, Tabs, menu });
            Window.MainMenuStrip = menu;
            Excel.Window = Window;
            Excel.WindowActivate += (wb, wn) => ShowBook();
            Excel.WorkbookSet.Changed += (s, e) => Redraw();
            Window.Resize += (s, e) =>
            {
                Excel.Resize(Window.ClientSize.Width * 0.75);
                SyncRibbon();
            };
            Window.Shown += (s, e) => Excel.OnActivated();
            Window.FormClosed += (s, e) => Unload();
            sync.Tick += (s, e) => SyncRibbon();
            _ = Window.Handle;
        }

        // VSTO's steps: construct the [StartupObject] class with the factory and the host's services, initialise it,
        // build its ribbons, raise Startup; Office then shows the ribbons' tabs and raises their Load.
        private void Load()
        {
            var type = Assembly.Load("SolsaVel").GetTypes().First(t => t.IsDefined(typeof(StartupObjectAttribute), false));
            var services = new ServiceContainer();
            services.AddService(typeof(Microsoft.Office.Interop.Excel.Application), Excel);
            AddIn = (IEntryPoint)Activator.CreateInstance(type, new ApplicationFactory(), services);
            AddIn.Initialize();
            AddIn.InitializeDataBindings();
            Ribbons = AddIn.CreateRibbonObjects().OfType<RibbonBase>().ToArray();
            AddIn.FinishInitialization();
            foreach (var tab in Ribbons.SelectMany(r => r.Tabs))
                ShowTab(tab);
            foreach (var ribbon in Ribbons)
                ribbon.OnLoad();
            sync.Start();
        }

        private void Unload()
        {
            sync.Stop();
            foreach (var ribbon in Ribbons)
                ribbon.OnClose();
            AddIn.OnShutdown();
        }

        private void OpenFile()
        {
            using (var dialog = new OpenFileDialog { Filter = "Excel workbooks (*.xlsx)|*.xlsx" })
            {
                try
                {
                    if (dialog.ShowDialog(Window) == DialogResult.OK)
                        Excel.Workbooks.Open(dialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Window, ex.Message, Window.Text);
                }
            }
        }

        private void ListBooks()
        {
            windows.DropDownItems.Clear();
            foreach (var wb in Excel.WorkbookSet.Workbooks)
                windows.DropDownItems.Add(new ToolStripMenuItem(wb.Name, null, (s, e) => new XlWorkbook(Excel, wb).Activate()) { Checked = wb == Excel.ActiveBook });
        }

        // The active workbook in the view; the view follows its active sheet.
        private void ShowBook()
        {
            var wb = Excel.ActiveBook;
            if (view != null && view.Tag == wb)
                return;
            view?.Dispose();
            view = new WorkbookView(wb) { Dock = DockStyle.Fill, Tag = wb };
            sheet.Controls.Add(view);
            Window.Text = wb.Name + " - Excel";
            ListBooks();
        }

        // Changes come from any thread, many at a time: one redraw on the window's thread.
        private void Redraw()
        {
            if (Window.IsHandleCreated && Interlocked.Exchange(ref redraw, 1) == 0)
                Window.BeginInvoke(new Action(() =>
                {
                    redraw = 0;
                    view?.Invalidate();
                }));
        }

        // A tab: its groups one after another, parted by separators.
        private void ShowTab(RibbonTab tab)
        {
            var strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden };
            foreach (var group in tab.Groups)
            {
                if (strip.Items.Count > 0)
                    strip.Items.Add(new ToolStripSeparator());
                strip.Items.AddRange(group.Items.Select(c => Item(c, true)).ToArray());
            }
            var page = new TabPage(tab.Label);
            page.Controls.Add(strip);
            Tabs.TabPages.Add(page);
        }

        private ToolStripItem Item(RibbonControl control, bool top)
        {
            if (control is RibbonSeparator)
                return new ToolStripSeparator();
            var menu = control as RibbonMenu;
            ToolStripItem item;
            if (menu != null)
            {
                var drop = top ? (ToolStripDropDownItem)new ToolStripDropDownButton() : new ToolStripMenuItem();
                drop.DropDownOpening += (s, e) => Fill(drop, menu);
                Fill(drop, menu);
                item = drop;
            }
            else
            {
                // Only separators, menus and buttons are handled here: any other ribbon control is
                // taken as a button, so Sync fails on it at once. Office shows every ribbon
                // control type.
                item = top ? (ToolStripItem)new ToolStripButton() : new ToolStripMenuItem();
                item.Click += (s, e) => ((RibbonButton)control).PerformClick();
            }
            item.Tag = control;
            if (top)
                control.Disposed += (s, e) => item.Dispose();
            Sync(item);
            return item;
        }

        // A menu reads its items again each time it opens: the add-in rebuilds its dynamic menus from other threads.
        private void Fill(ToolStripDropDownItem drop, RibbonMenu menu)
        {
            drop.DropDownItems.Clear();
            drop.DropDownItems.AddRange(menu.Items.ToArray().Select(c => Item(c, false)).ToArray());
        }

        // The control's label, image and size (large: image above the label), tip, enabled and visible state.
        private static void Sync(ToolStripItem item)
        {
            var control = (RibbonControl)item.Tag;
            var menu = control as RibbonMenu;
            var button = control as RibbonButton;
            var size = menu != null ? menu.ControlSize : button.ControlSize;
            var image = (menu != null ? menu.ShowImage : button.ShowImage) ? menu != null ? menu.Image : button.Image : null;
            item.Text = control.Label;
            if (item.Image != image)
                item.Image = image;
            item.ImageScaling = ToolStripItemImageScaling.None;
            item.TextImageRelation = size == RibbonControlSize.RibbonControlSizeLarge && !(item is ToolStripMenuItem) ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            item.ToolTipText = menu != null ? menu.Description : button.SuperTip;
            item.Enabled = control.Enabled;
            item.Available = control.Visible;
        }

        private void SyncRibbon()
        {
            foreach (TabPage page in Tabs.TabPages)
                foreach (ToolStripItem item in ((ToolStrip)page.Controls[0]).Items)
                    if (item.Tag != null)
                        Sync(item);
        }
    }
}
