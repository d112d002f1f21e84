// Stands in for Excel: the application with its events and window, workbooks, sheets, names and styles, as thin
// adapters of the Excel interop interfaces over the SpreadsheetGear stand-in's workbook model.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SpreadsheetGear;
using X = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    /// <summary>
    /// Base of the adapters. Every call runs under the workbook set's lock, so calls from the add-in's worker
    /// task and the view's drawing on the UI thread take turns, as Excel serialises the calls it gets.
    /// </summary>
    public abstract class XlObject
    {
        private readonly XlApplication app;
        protected XlObject(XlApplication app) { this.app = app; }
        internal XlApplication App => app ?? (XlApplication)this;

        internal static T Lock<T>(XlApplication app, Func<T> f)
        {
            app.WorkbookSet.GetLock();
            try { return f(); }
            finally { app.WorkbookSet.ReleaseLock(); }
        }

        protected T L<T>(Func<T> f) { return Lock(App, f); }

        protected void L(Action a) { L(() => { a(); return 0; }); }

        // What Excel throws for an unknown name or index, a missing axis, a range without a name.
        internal static COMException NotFound() { return new COMException("Invalid index.", unchecked((int)0x8002000B)); }
        internal static int I(object o) { return Convert.ToInt32(o, CultureInfo.InvariantCulture); }
        internal static bool B(object o, bool omitted) { return o == null || o is Missing ? omitted : Convert.ToBoolean(o); }
        internal static int Rgb(Color c) { return c.R | c.G << 8 | c.B << 16; }
        internal static Color Rgb(object o) { var i = I(o); return Color.FromArgb(i & 255, i >> 8 & 255, i >> 16 & 255); }
    }

    /// <summary>
    /// Excel's application. Its events are raised on the host window's thread, as Excel raises them on its own.
    /// </summary>
    public sealed class XlApplication : XlObject, X.Application
    {
        private readonly XlWindow window;
        private IWorkbook active;
        internal double Width = 800;

        public XlApplication() : base(null) { window = new XlWindow(this); }

        public event X.AppEvents_NewWorkbookEventHandler NewWorkbook;
        public event X.AppEvents_WindowActivateEventHandler WindowActivate;
        public event X.AppEvents_WindowResizeEventHandler WindowResize;

        /// <summary>The host's window: owner of the add-in's forms (Hwnd) and the thread of the events.</summary>
        public Control Window { get; set; }

        public IWorkbookSet WorkbookSet { get; } = Factory.GetWorkbookSet();

        /// <summary>The model of the active workbook (the last one opened when the active one is gone).</summary>
        public IWorkbook ActiveBook => L(() => active != null && WorkbookSet.Workbooks.Contains(active) ? active : WorkbookSet.Workbooks.LastOrDefault());

        private void Raise(Action a)
        {
            if (Window != null && Window.InvokeRequired)
                Window.BeginInvoke(a);
            else
                a();
        }

        internal void Activate(IWorkbook wb, bool isNew)
        {
            if (wb == active && !isNew)
                return;
            active = wb;
            var book = new XlWorkbook(this, wb);
            Raise(() =>
            {
                if (isNew)
                    NewWorkbook?.Invoke(book);
                WindowActivate?.Invoke(book, window);
            });
        }

        /// <summary>The host's window was resized to this width in points.</summary>
        public void Resize(double width)
        {
            Width = width;
            var wb = ActiveBook;
            if (wb != null)
                Raise(() => WindowResize?.Invoke(new XlWorkbook(this, wb), window));
        }

        /// <summary>The host's window was activated: Excel activates the workbook window in it.</summary>
        public void OnActivated()
        {
            var wb = ActiveBook;
            if (wb != null)
                Raise(() => WindowActivate?.Invoke(new XlWorkbook(this, wb), window));
        }

        public X.Window ActiveWindow => ActiveBook != null ? window : null;
        public X.Workbook ActiveWorkbook { get { var wb = ActiveBook; return wb != null ? new XlWorkbook(this, wb) : null; } }
        public object ActiveSheet { get { var ws = ActiveBook?.ActiveWorksheet; return ws != null ? new XlWorksheet(this, ws) : null; } }
        public object Selection { get { var ws = ActiveBook?.ActiveWorksheet; return ws != null ? new XlRange(this, L(() => ws.WindowInfo.Selection)) : null; } }
        public X.Workbooks Workbooks => new XlWorkbooks(this);
        /// <summary>
        /// Only stored here: Excel stops redrawing while this is false, but nothing in this stub
        /// reads it.
        /// </summary>
        public bool ScreenUpdating { get; set; } = true;
        /// <summary>
        /// Only stored here; nothing moves the selection after Enter as Excel does.
        /// </summary>
        public bool MoveAfterReturn { get; set; } = true;
        public string DecimalSeparator => CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        public string ThousandsSeparator => CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
        /// <summary>
        /// Fixed at true in this stub, while Excel returns the user's setting. The separators above
        /// come from the current culture, not from Excel's own options.
        /// </summary>
        public bool UseSystemSeparators => true;
        public int Hwnd => Window != null ? Window.Handle.ToInt32() : 0;

        public X.Range Intersect(X.Range Arg1, X.Range Arg2)
        {
            IRange a = ((XlRange)Arg1).R, b = ((XlRange)Arg2).R;
            if (a.Worksheet != b.Worksheet)
                throw NotFound();
            var r = L(() => a.Intersect(b));
            return r != null ? new XlRange(this, r) : null;
        }
    }

    /// <summary>The one workbook window: the host's window, showing the active sheet.</summary>
    public sealed class XlWindow : XlObject, X.Window
    {
        public XlWindow(XlApplication app) : base(app) { }
        private IWorksheetWindowInfo Info => App.ActiveBook.ActiveWorksheet.WindowInfo;
        public double Width => App.Width;
        public int SplitColumn { get => L(() => Info.SplitColumns); set => L(() => Info.SplitColumns = value); }
        public int SplitRow { get => L(() => Info.SplitRows); set => L(() => Info.SplitRows = value); }
        public bool FreezePanes { get => L(() => Info.FreezePanes); set => L(() => Info.FreezePanes = value); }
    }

    public sealed class XlWorkbooks : XlObject, X.Workbooks
    {
        public XlWorkbooks(XlApplication app) : base(app) { }

        public X.Workbook this[object Index]
        {
            get
            {
                var wb = L(() => Index is string ? App.WorkbookSet.Workbooks[(string)Index] : App.WorkbookSet.Workbooks.ElementAtOrDefault(I(Index) - 1));
                if (wb == null)
                    throw NotFound();
                return new XlWorkbook(App, wb);
            }
        }

        /// <summary>A new workbook, or with a file name a new unsaved one based on that file; it becomes the active one.</summary>
        public X.Workbook Add(object Template)
        {
            var path = Template as string;
            var wb = L(() =>
            {
                if (path == null)
                    return App.WorkbookSet.Workbooks.Add();
                using (var s = File.OpenRead(path))
                    return App.WorkbookSet.Workbooks.OpenFromStream(s);
            });
            App.Activate(wb, true);
            return new XlWorkbook(App, wb);
        }

        public X.Workbook Open(string Filename)
        {
            var full = Path.GetFullPath(Filename);
            var wb = L(() => App.WorkbookSet.Workbooks.FirstOrDefault(w => w.FullName == full) ?? App.WorkbookSet.Workbooks.Open(full));
            App.Activate(wb, false);
            return new XlWorkbook(App, wb);
        }
    }

    public sealed class XlWorkbook : XlObject, X.Workbook
    {
        internal readonly IWorkbook B;
        public XlWorkbook(XlApplication app, IWorkbook wb) : base(app) { B = wb; }
        public string Name => L(() => B.Name);
        public string FullName => L(() => B.FullName);
        public X.Styles Styles => new XlStyles(App, B.Styles);
        public X.Sheets Worksheets => new XlSheets(App, B);
        public X.Names Names => new XlNames(App, B.Names);
        public void Activate() { App.Activate(B, false); }

        public void SaveCopyAs(object Filename)
        {
            L(() =>
            {
                // Always writes the XLSX format, whatever the file name's extension; Excel's
                // SaveCopyAs keeps the workbook's own format.
                using (var s = B.SaveToStream(FileFormat.XLSX))
                using (var f = File.Create((string)Filename))
                    s.CopyTo(f);
            });
        }
    }

    public sealed class XlSheets : XlObject, X.Sheets
    {
        private readonly IWorkbook b;
        public XlSheets(XlApplication app, IWorkbook wb) : base(app) { b = wb; }

        public object this[object Index]
        {
            get
            {
                var ws = L(() => Index is string ? b.Worksheets[(string)Index] : I(Index) >= 1 && I(Index) <= b.Worksheets.Count ? b.Worksheets[I(Index) - 1] : null);
                if (ws == null)
                    throw NotFound();
                return new XlWorksheet(App, ws);
            }
        }

        public int Count => L(() => b.Worksheets.Count);

        /// <summary>The new sheet becomes the active one.</summary>
        public object Add()
        {
            return new XlWorksheet(App, L(() =>
            {
                var ws = b.Worksheets.Add();
                ws.Select();
                return ws;
            }));
        }

        public IEnumerator GetEnumerator() { return L(() => b.Worksheets.Cast<IWorksheet>().Select(ws => new XlWorksheet(App, ws)).ToList()).GetEnumerator(); }
    }

    public sealed class XlWorksheet : XlObject, X.Worksheet
    {
        internal readonly IWorksheet S;
        public XlWorksheet(XlApplication app, IWorksheet ws) : base(app) { S = ws; }
        public string Name { get => L(() => S.Name); set => L(() => S.Name = value); }
        public object Parent => new XlWorkbook(App, S.Workbook);
        public X.Application Application => App;
        public X.Range UsedRange => new XlRange(App, L(() => S.UsedRange));
        public X.Range Cells => new XlRange(App, S.Cells);
        public X.Range get_Range(object Cell1, object Cell2) { return XlRange.Span(App, S.Cells, Cell1, Cell2); }
        public X.Names Names => new XlNames(App, S.Names);
        public X.XlSheetVisibility Visible { get => L(() => S.Visible) == SheetVisibility.Visible ? X.XlSheetVisibility.xlSheetVisible : X.XlSheetVisibility.xlSheetHidden; set => L(() => S.Visible = value == X.XlSheetVisibility.xlSheetVisible ? SheetVisibility.Visible : SheetVisibility.Hidden); }
        public void Unprotect(object Password) { L(() => S.Unprotect(Password as string)); }
        public X.ChartObjects ChartObjects() { return new XlChartObjects(App, S); }
        public void Delete() { L(() => S.Delete()); }

        public void Activate()
        {
            App.Activate(S.Workbook, false);
            L(() => S.Select());
        }
    }

    public sealed class XlNames : XlObject, X.Names
    {
        private readonly INames n;
        public XlNames(XlApplication app, INames names) : base(app) { n = names; }
        public IEnumerator GetEnumerator() { return L(() => n.Cast<IName>().Select(x => new XlName(App, x)).ToList()).GetEnumerator(); }
    }

    public sealed class XlName : XlObject, X.Name
    {
        private readonly IName n;
        public XlName(XlApplication app, IName name) : base(app) { n = name; }
        public string Name { get => L(() => n.Name); set => L(() => n.Name = value); }

        /// <summary>Throws for a name that does not refer to a range, as Excel does.</summary>
        public X.Range RefersToRange
        {
            get
            {
                var r = L(() => n.RefersToRange);
                if (r == null)
                    throw NotFound();
                return new XlRange(App, r);
            }
        }
    }

    public sealed class XlStyles : XlObject, X.Styles
    {
        private readonly IStyles s;
        public XlStyles(XlApplication app, IStyles styles) : base(app) { s = styles; }
        public int Count => L(() => s.Count);

        public X.Style this[object Index]
        {
            get
            {
                var st = L(() => Index is string ? s[(string)Index] : I(Index) >= 1 && I(Index) <= s.Count ? s[I(Index) - 1] : null);
                if (st == null)
                    throw NotFound();
                return new XlStyle(App, st);
            }
        }

        /// <summary>
        /// BasedOn is ignored in this stub; Excel starts the new style from the formatting of the
        /// range given in it.
        /// </summary>
        public X.Style Add(string Name, object BasedOn) { return new XlStyle(App, L(() => s.Add(Name))); }
    }

    public sealed class XlStyle : XlObject, X.Style
    {
        internal readonly IStyle S;
        public XlStyle(XlApplication app, IStyle style) : base(app) { S = style; }
        public bool BuiltIn => L(() => S.BuiltIn);
        public string Name => L(() => S.Name);
        public string NumberFormat { get => L(() => S.NumberFormat); set => L(() => S.NumberFormat = value); }
    }
}
