// Stands in for the SpreadsheetGear component: the WorkbookDesigner window, an MDI container with a menu,
// a standard toolbar, a formula bar, a status bar and one window per workbook.
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace SpreadsheetGear.Windows.Forms
{
    public class WorkbookDesigner : Form
    {
        private readonly IWorkbookSet set = Factory.GetWorkbookSet();
        private readonly ToolStripStatusLabel status = new ToolStripStatusLabel("Ready");
        private readonly TextBox nameBox = new TextBox { Dock = DockStyle.Left, Width = 90, ReadOnly = true };
        private readonly TextBox formulaBox = new TextBox { Dock = DockStyle.Fill };
        private volatile WorkbookWindow active;
        private int refreshPending;
        internal readonly WorkbookUsers Users = new WorkbookUsers();
        internal readonly bool OwnsSet = true;

        public WorkbookDesigner()
        {
            UIManager = new UIManager(this);
            DialogManager = new DialogManager(this);
            Name = "workbookDesigner";
            Text = "SpreadsheetGear Workbook Designer";
            Size = new Size(900, 650);
            IsMdiContainer = true;
            var windowsMenu = NewMenu("windowsMenu", "&Window",
                NewItem("windowsCascadeMenuItem", "&Cascade", Keys.None, (s, e) => LayoutMdi(MdiLayout.Cascade)),
                NewItem("windowsTileMenuItem", "&Tile", Keys.None, (s, e) => LayoutMdi(MdiLayout.TileHorizontal)),
                NewItem("windowsFreezePanesMenuItem", "&Freeze Panes", Keys.None, (s, e) => ActiveView?.FreezePanes()));
            var menu = new MenuStrip { Name = "menuStrip", MdiWindowListItem = windowsMenu };
            menu.Items.AddRange(new ToolStripItem[] {
                NewMenu("fileMenu", "&File",
                    NewItem("fileNewMenuItem", "&New", Keys.Control | Keys.N, (s, e) => NewWorkbook()),
                    NewItem("fileOpenMenuItem", "&Open...", Keys.Control | Keys.O, (s, e) => OpenWorkbook()),
                    NewItem("fileCloseMenuItem", "&Close", Keys.Control | Keys.W, (s, e) => ActiveMdiChild?.Close()),
                    new ToolStripSeparator(),
                    NewItem("fileSaveMenuItem", "&Save", Keys.Control | Keys.S, (s, e) => Save(false)),
                    NewItem("fileSaveAsMenuItem", "Save &As...", Keys.None, (s, e) => Save(true)),
                    new ToolStripSeparator(),
                    NewItem("fileExitMenuItem", "E&xit", Keys.None, (s, e) => Close())),
                NewMenu("editMenu", "&Edit",
                    NewItem("editCutMenuItem", "Cu&t", Keys.Control | Keys.X, (s, e) => Clip(0)),
                    NewItem("editCopyMenuItem", "&Copy", Keys.Control | Keys.C, (s, e) => Clip(1)),
                    NewItem("editPasteMenuItem", "&Paste", Keys.Control | Keys.V, (s, e) => Clip(2)),
                    NewItem("editClearMenuItem", "Cle&ar Contents", Keys.None, (s, e) => ActiveView?.Clear())),
                NewMenu("insertMenu", "&Insert",
                    NewItem("insertWorksheetMenuItem", "&Worksheet", Keys.None, (s, e) => ActiveView?.InsertWorksheet())),
                NewMenu("formatMenu", "F&ormat",
                    NewItem("formatBoldMenuItem", "&Bold", Keys.Control | Keys.B, (s, e) => ActiveView?.ToggleFont(0)),
                    NewItem("formatItalicMenuItem", "&Italic", Keys.Control | Keys.I, (s, e) => ActiveView?.ToggleFont(1)),
                    NewItem("formatUnderlineMenuItem", "&Underline", Keys.Control | Keys.U, (s, e) => ActiveView?.ToggleFont(2)),
                    NewItem("formatAutoFitMenuItem", "&AutoFit Column Width", Keys.None, (s, e) => ActiveView?.AutoFit())),
                NewMenu("dataMenu", "&Data"),
                windowsMenu });
            var toolStrip = new ToolStrip { Name = "toolStripStandard" };
            toolStrip.Items.AddRange(new ToolStripItem[] {
                NewButton("newButton", "New", (s, e) => NewWorkbook()),
                NewButton("openButton", "Open", (s, e) => OpenWorkbook()),
                NewButton("saveButton", "Save", (s, e) => Save(false)),
                new ToolStripSeparator(),
                NewButton("cutButton", "Cut", (s, e) => Clip(0)),
                NewButton("copyButton", "Copy", (s, e) => Clip(1)),
                NewButton("pasteButton", "Paste", (s, e) => Clip(2)),
                new ToolStripSeparator(),
                NewButton("boldButton", "B", (s, e) => ActiveView?.ToggleFont(0)),
                NewButton("italicButton", "I", (s, e) => ActiveView?.ToggleFont(1)),
                NewButton("underlineButton", "U", (s, e) => ActiveView?.ToggleFont(2)),
                new ToolStripSeparator(),
                NewButton("autoFitButton", "AutoFit", (s, e) => ActiveView?.AutoFit()),
                NewButton("insertWorksheetButton", "+Sheet", (s, e) => ActiveView?.InsertWorksheet()),
                new ToolStripSeparator(),
                NewButton("aboutButton", "?", (s, e) => WorkbookView.About()) });
            var formulaBar = new Panel { Name = "formulaBar", Height = nameBox.Height + 4, Dock = DockStyle.Top, Padding = new Padding(2) };
            formulaBar.Controls.Add(formulaBox);
            formulaBar.Controls.Add(nameBox);
            formulaBox.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter && ActiveView != null)
                {
                    e.SuppressKeyPress = true;
                    ActiveView.SetActiveFormula(formulaBox.Text);
                }
            };
            // Controls[0] MdiClient, [1] status bar, [2..4] the menu parts (docked from the last one).
            Controls.Add(new StatusStrip { Name = "statusStrip", Items = { status } });
            Controls.Add(formulaBar);
            Controls.Add(toolStrip);
            Controls.Add(menu);
            Controls.SetChildIndex(Controls.OfType<MdiClient>().First(), 0);
            MainMenuStrip = menu;
            set.WorkbookOpened += (s, e) => OnUI(() => AddWindow(e.Workbook));
            set.WorkbookClosed += (s, e) => OnUI(() => RemoveWindows(e.Workbook));
            set.Changed += (s, e) => RefreshLater();
            MdiChildActivate += (s, e) =>
            {
                active = ActiveMdiChild as WorkbookWindow;
                RefreshAll();
            };
            // Mono raises MdiChildActivate only for some of the ways a child becomes active (not from the Window list or a
            // click): a change it left out is raised once the window is idle.
            EventHandler follow = (s, e) =>
            {
                var w = ActiveMdiChild as WorkbookWindow;
                if (w != null && w != active)
                    OnMdiChildActivate(EventArgs.Empty);
            };
            Application.Idle += follow;
            FormClosed += (s, e) => Application.Idle -= follow;
            FormClosing += (s, e) => { e.Cancel = e.Cancel || set.Workbooks.Any(wb => !UIManager.AskClose(wb)); };
        }

        public IWorkbookSet ActiveWorkbookSet { get { return set; } }

        public IWorkbook ActiveWorkbook
        {
            get
            {
                var w = active;
                return w == null || w.ᜄ ? null : w.ᜆ();
            }
        }

        public IWorksheet ActiveWorksheet { get { return ActiveWorkbook?.ActiveWorksheet; } }

        public IRange RangeSelection { get { return ActiveWorksheet?.WindowInfo.Selection; } }

        internal UIManager UIManager { get; private set; }

        internal DialogManager DialogManager { get; private set; }

        internal WorkbookView ActiveView { get { return ActiveWorkbook == null ? null : active.View; } }

        private static ToolStripMenuItem NewMenu(string name, string text, params ToolStripItem[] items)
        {
            var m = new ToolStripMenuItem(text) { Name = name };
            m.DropDownItems.AddRange(items);
            return m;
        }

        private static ToolStripMenuItem NewItem(string name, string text, Keys keys, EventHandler click)
        {
            return new ToolStripMenuItem(text, null, click) { Name = name, ShortcutKeys = keys };
        }

        private static ToolStripButton NewButton(string name, string text, EventHandler click)
        {
            return new ToolStripButton(text, null, click) { Name = name, DisplayStyle = ToolStripItemDisplayStyle.Text };
        }

        private void OnUI(Action action)
        {
            if (InvokeRequired)
                Invoke(action);
            else
                action();
        }

        private void AddWindow(IWorkbook workbook)
        {
            var w = new WorkbookWindow(this, workbook) { MdiParent = this };
            Users.Add(w);
            w.View.SelectionChanged += (s, e) => RefreshAll();
            w.Show();
            w.WindowState = FormWindowState.Maximized;
            active = w;
        }

        private void RemoveWindows(IWorkbook workbook)
        {
            foreach (WorkbookWindow w in Users.GetWindows(workbook))
            {
                w.ᜄ = true;
                if (!w.Closing)
                    w.Close();
            }
        }

        // Model changes may come from any thread; the windows are redrawn once on the UI thread.
        private void RefreshLater()
        {
            if (IsHandleCreated && Interlocked.Exchange(ref refreshPending, 1) == 0)
                BeginInvoke(new Action(RefreshAll));
        }

        private void RefreshAll()
        {
            refreshPending = 0;
            foreach (var w in Users)
                w.View.Invalidate();
            UpdateCaptions();
            UpdateStatus();
            var v = ActiveView;
            nameBox.Text = v?.ActiveAddress ?? "";
            if (!formulaBox.Focused)
                formulaBox.Text = v?.ActiveFormula ?? "";
        }

        internal void UpdateCaptions()
        {
            foreach (var w in Users)
                w.Text = w.ᜆ().Name;
        }

        internal void UpdateStatus()
        {
            var wb = ActiveWorkbook;
            status.Text = wb == null ? "Ready" : wb.FullName + (wb.IsModified ? " *" : "");
        }

        internal bool EndEdits()
        {
            return Users.All(w => w.View.EndEdit(true));
        }

        internal void ReportError(string message)
        {
            if (ActiveView != null)
                ActiveView.ReportError(message);
            else
                MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void Locked(Action action)
        {
            set.GetLock();
            try { action(); }
            catch (Exception ex) { ReportError(ex.Message); }
            finally { set.ReleaseLock(); }
        }

        private void NewWorkbook()
        {
            Locked(() => set.Workbooks.Add());
        }

        private void OpenWorkbook()
        {
            using (var dlg = new OpenFileDialog { Filter = "Excel Workbooks (*.xlsx)|*.xlsx|All Files (*.*)|*.*" })
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    Locked(() => set.Workbooks.Open(dlg.FileName));
        }

        // Cut, copy or paste: text in the formula bar, otherwise cells of the active view.
        private void Clip(int op)
        {
            if (!formulaBox.Focused)
                ActiveView?.Clip(op);
            else if (op == 0)
                formulaBox.Cut();
            else if (op == 1)
                formulaBox.Copy();
            else
                formulaBox.Paste();
        }

        private void Save(bool saveAs)
        {
            var wb = ActiveWorkbook;
            if (wb != null && EndEdits())
                UIManager.ᜀ(wb, saveAs, true);
        }
    }
}
