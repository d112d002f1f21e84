// Stands in for the SpreadsheetGear component: workbook set, workbooks, workbook, sheets collection, names and styles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace SpreadsheetGear.Model
{
    internal class WorkbookSet : IWorkbookSet
    {
        private readonly object _sync = new object();
        private bool _pending;
        private readonly Workbooks _workbooks;
        public event EventHandler Changed;
        public event EventHandler<WorkbookEventArgs> WorkbookOpened;
        public event EventHandler<WorkbookEventArgs> WorkbookClosed;

        public WorkbookSet() { _workbooks = new Workbooks(this); }
        public IWorkbooks Workbooks { get { return _workbooks; } }
        public bool HasLock { get { return Monitor.IsEntered(_sync); } }
        public void GetLock() { Monitor.Enter(_sync); }
        public bool TryGetLock() { return Monitor.TryEnter(_sync); }

        public void ReleaseLock()
        {
            if (!Monitor.IsEntered(_sync))
                return;
            Monitor.Exit(_sync);
            if (!Monitor.IsEntered(_sync) && _pending)
            {
                _pending = false;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        // Called after every change: raised now, or when the changing thread lets go of the lock.
        internal void Touch()
        {
            if (Monitor.IsEntered(_sync))
                _pending = true;
            else
                Changed?.Invoke(this, EventArgs.Empty);
        }

        internal void OnOpened(Workbook wb) { WorkbookOpened?.Invoke(this, new WorkbookEventArgs(wb)); Touch(); }
        internal void OnClosed(Workbook wb) { WorkbookClosed?.Invoke(this, new WorkbookEventArgs(wb)); Touch(); }
    }

    internal class Workbooks : IWorkbooks
    {
        private readonly WorkbookSet _set;
        private readonly List<IWorkbook> _list = new List<IWorkbook>();
        private int _counter;

        public Workbooks(WorkbookSet set) { _set = set; }
        public IWorkbook this[string name] { get { return _list.FirstOrDefault(w => string.Equals(w.Name, name, StringComparison.OrdinalIgnoreCase)); } }
        public IWorkbook this[int index] { get { return _list[index]; } }
        public int Count { get { return _list.Count; } }
        public bool Contains(IWorkbook workbook) { return _list.Contains(workbook); }
        public IEnumerator<IWorkbook> GetEnumerator() { return _list.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        private Workbook New()
        {
            var name = "Book" + (++_counter);
            return new Workbook(_set, name, name);
        }

        public IWorkbook Add()
        {
            var wb = New();
            wb.AddSheet();
            return Opened(wb);
        }

        public IWorkbook Open(string path)
        {
            var full = Path.GetFullPath(path);
            var wb = new Workbook(_set, Path.GetFileName(full), full);
            using (var s = File.OpenRead(full))
                Xlsx.Read(wb, s);
            return Opened(wb);
        }

        public IWorkbook OpenFromStream(Stream stream)
        {
            var wb = New();
            if (stream.CanSeek)
                stream.Position = 0;
            Xlsx.Read(wb, stream);
            return Opened(wb);
        }

        private IWorkbook Opened(Workbook wb)
        {
            if (wb.Sheets.Count == 0)
                wb.AddSheet();
            wb.ActiveWorksheet = wb.Sheets[0];
            wb.IsModified = false;
            _list.Add(wb);
            _set.OnOpened(wb);
            return wb;
        }

        internal void Remove(Workbook wb)
        {
            if (_list.Remove(wb))
                _set.OnClosed(wb);
        }
    }

    internal class Workbook : IWorkbook
    {
        internal readonly WorkbookSet Set;
        internal readonly List<Worksheet> Sheets = new List<Worksheet>();
        private readonly Worksheets _worksheets;
        private readonly Names _names;
        private readonly Styles _styles;
        private int _sheetCounter;

        public Workbook(WorkbookSet set, string name, string fullName)
        {
            Set = set;
            Name = name;
            FullName = fullName;
            _worksheets = new Worksheets(this);
            _names = new Names(this, null);
            _styles = new Styles(this);
        }

        public string Name { get; private set; }
        public string FullName { get; private set; }
        public bool IsModified { get; internal set; }
        public IWorkbookSet WorkbookSet { get { return Set; } }
        public IWorksheets Worksheets { get { return _worksheets; } }
        public IWorksheet ActiveWorksheet { get; internal set; }
        public INames Names { get { return _names; } }
        public IStyles Styles { get { return _styles; } }

        // Set while a file is read: no change events, no modified flag.
        internal bool Quiet;

        internal void Touch(bool modified)
        {
            if (Quiet)
                return;
            if (modified)
                IsModified = true;
            Set.Touch();
        }

        internal Worksheet AddSheet(string name = null)
        {
            if (name == null)
                do name = "Sheet" + (++_sheetCounter); while (FindSheet(name) != null);
            var ws = new Worksheet(this, name);
            Sheets.Add(ws);
            Touch(true);
            return ws;
        }

        internal Worksheet FindSheet(string name)
        {
            return Sheets.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        internal void RemoveSheet(Worksheet ws)
        {
            var i = Sheets.IndexOf(ws);
            if (i < 0)
                return;
            Sheets.RemoveAt(i);
            if (ActiveWorksheet == ws)
                ActiveWorksheet = Sheets.Count > 0 ? Sheets[Math.Min(i, Sheets.Count - 1)] : null;
            Touch(true);
        }

        // "Sheet!A1", "'Sheet x'!$A$1:$B$2", "[Book]Sheet!A1", "A1" (on the given sheet) or a defined name.
        internal CellRange Resolve(string reference, Worksheet sheet)
        {
            reference = reference.Trim().TrimStart('=');
            var i = reference.LastIndexOf('!');
            if (i >= 0)
            {
                var sheetName = reference.Substring(0, i);
                if (sheetName.Length > 1 && sheetName[0] == '\'' && sheetName[sheetName.Length - 1] == '\'')
                    sheetName = sheetName.Substring(1, sheetName.Length - 2).Replace("''", "'");
                var book = this;
                if (sheetName.StartsWith("["))
                {
                    var e = sheetName.IndexOf(']');
                    book = (Workbook)Set.Workbooks[sheetName.Substring(1, e - 1)];
                    sheetName = sheetName.Substring(e + 1);
                }
                sheet = book?.FindSheet(sheetName);
                if (sheet == null)
                    throw new ArgumentException("No sheet: " + reference);
                reference = reference.Substring(i + 1);
            }
            Area a;
            if (Area.TryParse(reference, out a))
                return new CellRange(sheet ?? (Worksheet)ActiveWorksheet, a);
            var n = (sheet?.NameList.Find(reference)) ?? _names.Find(reference);
            var r = n?.RefersToRange as CellRange;
            if (r == null)
                throw new ArgumentException("Invalid reference: " + reference);
            return r;
        }

        /// <summary>
        /// The format argument is ignored and xlsx is always written, whereas SpreadsheetGear
        /// writes the workbook in the file format that is passed.
        /// </summary>
        public Stream SaveToStream(FileFormat format)
        {
            var ms = new MemoryStream();
            Xlsx.Write(this, ms);
            ms.Position = 0;
            return ms;
        }

        public void Save()
        {
            if (!Path.IsPathRooted(FullName))
                throw new InvalidOperationException("The workbook has no file yet: " + FullName);
            SaveAs(FullName, FileFormat.XLSX);
        }

        /// <summary>
        /// The format argument is ignored here too, and the file is always written as xlsx whatever
        /// format or file extension is given, unlike SpreadsheetGear, which saves in the requested
        /// format.
        /// </summary>
        public void SaveAs(string path, FileFormat format)
        {
            var full = Path.GetFullPath(path);
            using (var s = File.Create(full))
                Xlsx.Write(this, s);
            FullName = full;
            Name = Path.GetFileName(full);
            IsModified = false;
            Set.Touch();
        }

        public void Close() { ((Workbooks)Set.Workbooks).Remove(this); }
    }

    internal class Worksheets : IWorksheets
    {
        private readonly Workbook _wb;
        public Worksheets(Workbook wb) { _wb = wb; }
        public IWorksheet this[string name] { get { return _wb.FindSheet(name); } }
        public IWorksheet this[int index] { get { return _wb.Sheets[index]; } }
        public int Count { get { return _wb.Sheets.Count; } }
        public IWorksheet Add() { return _wb.AddSheet(); }
        public IEnumerator GetEnumerator() { return _wb.Sheets.ToList().GetEnumerator(); }
    }

    internal class Names : INames
    {
        private readonly Workbook _wb;
        internal readonly Worksheet Sheet;
        private readonly List<DefinedName> _list = new List<DefinedName>();
        public Names(Workbook wb, Worksheet sheet) { _wb = wb; Sheet = sheet; }
        public int Count { get { return _list.Count; } }
        public IName this[string name] { get { return Find(name); } }
        public IEnumerator GetEnumerator() { return _list.ToList().GetEnumerator(); }
        internal DefinedName Find(string name) { return _list.Find(n => string.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase)); }

        public IName Add(string name, string refersTo)
        {
            var n = Find(name);
            if (n == null)
                _list.Add(n = new DefinedName(this, name));
            n.RefersTo = "=" + refersTo.TrimStart('=');
            _wb.Touch(true);
            return n;
        }

        internal IRange Resolve(string refersTo)
        {
            try { return _wb.Resolve(refersTo, Sheet); }
            catch (ArgumentException) { return null; }
        }
    }

    internal class DefinedName : IName
    {
        private readonly Names _owner;
        public DefinedName(Names owner, string name) { _owner = owner; Name = name; }
        public string Name { get; set; }
        public string RefersTo { get; internal set; }
        public IRange RefersToRange { get { return _owner.Resolve(RefersTo); } }
    }

    internal class Styles : IStyles
    {
        private readonly Workbook _wb;
        private readonly List<Style> _list = new List<Style>();

        public Styles(Workbook wb)
        {
            _wb = wb;
            foreach (var s in new[] { "Normal|General", "Comma|#,##0.00", "Comma [0]|#,##0", "Currency|$#,##0.00", "Currency [0]|$#,##0", "Percent|0%" })
                _list.Add(new Style(wb, s.Split('|')[0], s.Split('|')[1], true));
        }

        public int Count { get { return _list.Count; } }
        public IStyle this[int index] { get { return _list[index]; } }
        public IStyle this[string name] { get { return _list.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)); } }

        public IStyle Add(string name)
        {
            var s = new Style(_wb, name, "General", false);
            _list.Add(s);
            _wb.Touch(true);
            return s;
        }
    }

    internal class Style : IStyle
    {
        private readonly Workbook _wb;
        private string _numberFormat;
        private HAlign _align;

        public Style(Workbook wb, string name, string numberFormat, bool builtIn)
        {
            _wb = wb;
            Name = name;
            _numberFormat = numberFormat;
            BuiltIn = builtIn;
        }

        public string Name { get; private set; }
        public bool BuiltIn { get; private set; }
        public string NumberFormat { get { return _numberFormat; } set { _numberFormat = value; _wb.Touch(true); } }
        public HAlign HorizontalAlignment { get { return _align; } set { _align = value; _wb.Touch(true); } }
    }
}
