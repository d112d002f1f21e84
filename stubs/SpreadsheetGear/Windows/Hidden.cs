// Stands in for the SpreadsheetGear component: the designer's non-public parts (UI manager, dialog manager,
// commands, prompt and the workbook window), under the one-letter names the component gives them.
// Names C# cannot spell are given after the build by ILNames ([ILName]).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

// Command base.
internal abstract class ᢏ
{
    internal abstract bool Run();
}

// Close-workbook command.
internal sealed class ᜂ : ᢏ
{
    private readonly IWorkbook workbook;
    internal ᜂ(IWorkbook workbook) { this.workbook = workbook; }
    internal override bool Run() { workbook.Close(); return true; }
}

// Prompt buttons: OK, YesNoCancel.
internal static class ᢷ
{
    public static readonly MessageBoxButtons ᜁ = MessageBoxButtons.OK, ᜂ = MessageBoxButtons.YesNoCancel;
}

// Prompt answers: OK, No, Yes.
internal static class ᢺ
{
    public static readonly DialogResult ᜁ = DialogResult.OK, ᜂ = DialogResult.No, ᜄ = DialogResult.Yes;
}

// The prompt window.
internal static class ᦻ
{
    internal static DialogResult ᜀ(string message, string title, MessageBoxButtons buttons)
    {
        var owner = Application.OpenForms.OfType<WorkbookDesigner>().FirstOrDefault();
        return MessageBox.Show(owner, message, title.Length > 0 ? title : owner?.Text, buttons, MessageBoxIcon.Warning);
    }
}

// Workbook window: one MDI child of the designer per workbook.
[ILName("\u19D1")]
internal sealed class WorkbookWindow : Form
{
    internal WorkbookUsers ᜀ;   // the designer's list of windows
    internal bool ᜃ;            // close without asking
    internal bool ᜄ;            // gone: left out of the window lists
    internal readonly WorkbookView View;
    internal bool Closing;
    private readonly IWorkbook workbook;
    private readonly UIManager ui;

    internal WorkbookWindow(WorkbookDesigner designer, IWorkbook workbook)
    {
        this.workbook = workbook;
        ui = designer.UIManager;
        ᜀ = designer.Users;
        Text = workbook.Name;
        View = new WorkbookView(workbook) { Dock = DockStyle.Fill };
        Controls.Add(View);
        FormClosing += (s, e) =>
        {
            if (e.CloseReason != CloseReason.MdiFormClosing && !ᜃ && ᜀ.GetWindows(workbook).Count == 1)
                e.Cancel = !ui.AskClose(workbook);
        };
        FormClosed += (s, e) => { ᜄ = true; ᜀ.Remove(this); };
        Activated += (s, e) => View.Focus();
    }

    internal UIManager ᜁ() { return ui; }
    internal IWorkbook ᜆ() { return workbook; }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        Closing = true;
        base.OnFormClosing(e);
        Closing = false;
    }
}

namespace SpreadsheetGear.Windows.Forms
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Field)]
    internal sealed class ILNameAttribute : Attribute
    {
        public ILNameAttribute(string name) { }
    }

    // The designer's windows, by workbook.
    internal sealed class WorkbookUsers : List<WorkbookWindow>
    {
        internal IList GetWindows(IWorkbook workbook) { return this.Where(w => w.ᜆ() == workbook && !w.ᜄ).ToList(); }
    }

    internal sealed class CommandManager
    {
        private readonly IWorkbookSet set;
        internal CommandManager(IWorkbookSet set) { this.set = set; }

        public bool Execute(ᢏ command)
        {
            set.GetLock();
            try { return command.Run(); }
            finally { set.ReleaseLock(); }
        }
    }

    // The main window as the prompts see it: before and after each prompt.
    internal sealed class MainWindow
    {
        private readonly UIManager ui;
        internal MainWindow(UIManager ui) { this.ui = ui; }
        internal void ᜁ() { ui.Prompts++; }
        internal void ᜀ() { ui.Prompts--; ui.Designer.ActiveView?.Focus(); }
    }

    internal sealed class UIManager
    {
        internal readonly WorkbookDesigner Designer;
        internal int Prompts;
        private readonly CommandManager commands;
        private readonly MainWindow main;

        internal UIManager(WorkbookDesigner designer)
        {
            Designer = designer;
            commands = new CommandManager(designer.ActiveWorkbookSet);
            main = new MainWindow(this);
        }

        // Busy: a prompt is open, or a cell edit cannot be ended.
        internal bool ᜡ() { return Prompts > 0 || !Designer.EndEdits(); }
        // IsWorkbookFrozen: the workbook set is the designer's own and closes with it.
        internal bool ᜋ() { return Designer.OwnsSet; }
        // IsWorkbookSplit: each workbook is shown in windows of its own.
        internal bool ᜥ() { return Designer.IsMdiContainer; }
        // UpdatePageSetup: window captions follow the workbook names.
        internal void ᜰ() { Designer.UpdateCaptions(); }
        // UpdateStatusBar.
        internal void ᜱ() { Designer.UpdateStatus(); }
        internal IWorkbooks ᜪ() { return Designer.ActiveWorkbookSet.Workbooks; }
        [ILName("\u1718")]
        internal bool IsMainWindowOpen() { return Designer.Visible; }
        internal object ᜏ() { return main; }
        internal object ᜌ() { return commands; }

        // Save(workbook, isSaveAs, isFileMenu): asks for a file name when there is none yet.
        internal bool ᜀ(IWorkbook workbook, bool isSaveAs, bool isFileMenu)
        {
            var path = workbook.FullName;
            if (isSaveAs || !System.IO.Path.IsPathRooted(path) || !path.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
                using (var dlg = new SaveFileDialog { Filter = "Excel Workbook (*.xlsx)|*.xlsx", DefaultExt = "xlsx", FileName = System.IO.Path.GetFileNameWithoutExtension(workbook.Name) })
                {
                    dlg.Title = isFileMenu ? "Save As" : "Save " + workbook.Name;
                    if (dlg.ShowDialog(Designer) != DialogResult.OK)
                        return false;
                    path = dlg.FileName;
                }
            var set = Designer.ActiveWorkbookSet;
            set.GetLock();
            try { workbook.SaveAs(path, FileFormat.XLSX); return true; }
            catch (Exception ex) { Designer.ReportError(ex.Message); return false; }
            finally { set.ReleaseLock(); }
        }

        // The designer's own close question: Yes saves and closes, No closes, Cancel keeps the workbook.
        internal bool AskClose(IWorkbook workbook)
        {
            if (!ᜪ().Contains(workbook))
                return true;
            if (workbook.IsModified && IsMainWindowOpen())
            {
                DialogResult answer;
                main.ᜁ();
                try { answer = ᦻ.ᜀ("Do you want to save the changes to " + workbook.FullName + "?", "", ᢷ.ᜂ); }
                finally { main.ᜀ(); }
                if (answer == DialogResult.Cancel || answer == ᢺ.ᜄ && !ᜀ(workbook, false, false))
                    return false;
            }
            return commands.Execute(new ᜂ(workbook));
        }
    }

    internal sealed class DialogManager
    {
        private readonly Form designer;
        internal DialogManager(Form designer) { this.designer = designer; }

        // The designer and its open dialogs as "name:left,top,width,height".
        internal List<string> ᜅ()
        {
            return new[] { designer }.Concat(designer.OwnedForms)
                .Select(f => f.Name + ":" + f.Left + "," + f.Top + "," + f.Width + "," + f.Height).ToList();
        }
    }
}

namespace SpreadsheetGear.Windows.Forms.Properties
{
    internal sealed class Settings
    {
        public static Settings Default { get; } = new Settings();
        public System.Collections.Specialized.StringCollection WorkbookDesignerForms { get; set; }
    }
}
