using System.Collections.Generic;
using System.Linq;
using EvmeNex.Table;
using Excel = Microsoft.Office.Interop.Excel;

namespace SolsaVel.Table
{
    /// <summary>
    /// Wraps an Excel worksheet. Two wrappers are equal when they name the same sheet of the same
    /// workbook, since COM wrappers of one sheet need not be the same object.
    /// </summary>
    public class ExcelWorksheet : Worksheet
    {
        /// <summary>
        /// Used by Unprotect; set it beforehand for a sheet protected with a password.
        /// </summary>
        public string Password { get; set; }
        private readonly Excel.Worksheet _sheet;
        private IWorkbook _parent;
        private IRange _cells;
        private INamesCollection _names;

        public ExcelWorksheet(Excel.Worksheet sheet)
        {
            _sheet = sheet;
        }

        public override string Name
        {
            get { return _sheet.Name; }
            set { _sheet.Name = value; }
        }

        public override IWorkbook Workbook
        {
            get { return _parent ?? (_parent = new ExcelWorkbook((Excel.Workbook)_sheet.Parent)); }
        }

        public override IRange UsedRange
        {
            get { return new ExcelRange(_sheet.UsedRange); }
        }

        public override IRange Cells
        {
            get { return _cells ?? (_cells = new ExcelRange(_sheet.Cells)); }
        }

        public override IRange Range
        {
            get { return Cells; }
        }

        public override INamesCollection Names
        {
            get { return _names ?? (_names = new ExcelNamesCollection(_sheet.Names)); }
        }

        public override void Activate()
        {
            _sheet.Activate();
        }

        /// <summary>
        /// False hides the sheet, never makes it very hidden; very hidden reads as false.
        /// </summary>
        public override bool Visible
        {
            get { return _sheet.Visible == Excel.XlSheetVisibility.xlSheetVisible; }
            set { _sheet.Visible = value ? Excel.XlSheetVisibility.xlSheetVisible : Excel.XlSheetVisibility.xlSheetHidden; }
        }

        /// <summary>
        /// Freeze and split belong to Excel's window, which shows the active sheet; activate the
        /// sheet first.
        /// </summary>
        public override bool FreezePanes
        {
            get { return _sheet.Application.ActiveWindow.FreezePanes; }
            set { _sheet.Application.ActiveWindow.FreezePanes = value; }
        }

        public override int SplitColumn
        {
            get { return _sheet.Application.ActiveWindow.SplitColumn; }
            set { _sheet.Application.ActiveWindow.SplitColumn = value; }
        }

        public override int SplitRow
        {
            get { return _sheet.Application.ActiveWindow.SplitRow; }
            set { _sheet.Application.ActiveWindow.SplitRow = value; }
        }

        public override IRange GetRange(string reference)
        {
            return new ExcelRange(_sheet.get_Range(reference));
        }

        public override void Unprotect()
        {
            _sheet.Unprotect(Password);
        }

        /// <summary>
        /// Index is 1-based, as in Excel.
        /// </summary>
        public override IChart GetChart(int index)
        {
            return new ExcelChart(_sheet.ChartObjects().Item(index));
        }

        public override IChart CreateChart(double left, double top, double width, double height)
        {
            return new ExcelChart(_sheet.ChartObjects().Add(left, top, width, height));
        }

        public override void Delete()
        {
            _sheet.Delete();
        }

        public override bool Equals(object obj)
        {
            var other = obj as ExcelWorksheet;
            return other != null && (ReferenceEquals(_sheet, other._sheet) || (Name == other.Name && Workbook.FullName == other.Workbook.FullName));
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }

    public class ExcelWorkbook : IWorkbook
    {
        private readonly Excel.Workbook _wb;
        private IWorksheets _worksheets;
        private INamesCollection _names;

        public ExcelWorkbook(Excel.Workbook wb)
        {
            _wb = wb;
        }

        public string Name
        {
            get { return _wb.Name; }
        }

        public string FullName
        {
            get { return _wb.FullName; }
        }

        public IStyles Styles
        {
            get { return new ExcelStyles(_wb.Styles); }
        }

        public IWorksheets Worksheets
        {
            get { return _worksheets ?? (_worksheets = new ExcelWorksheets(_wb.Worksheets)); }
        }

        public INamesCollection Names
        {
            get { return _names ?? (_names = new ExcelNamesCollection(_wb.Names)); }
        }

        /// <summary>
        /// Makes the workbook the active one, e.g. the results book after a run.
        /// </summary>
        public void Activate()
        {
            _wb.Activate();
        }
    }

    /// <summary>
    /// The worksheets of a workbook (chart sheets are skipped). Enumeration takes a snapshot, so
    /// sheets can be deleted while it runs.
    /// </summary>
    public class ExcelWorksheets : IWorksheets
    {
        private readonly Excel.Sheets _sheets;

        public ExcelWorksheets(Excel.Sheets sheets)
        {
            _sheets = sheets;
        }

        public Worksheet this[string name]
        {
            get { return new ExcelWorksheet((Excel.Worksheet)_sheets[name]); }
        }

        public int Count
        {
            get { return _sheets.Count; }
        }

        /// <summary>
        /// The new sheet becomes the active one.
        /// </summary>
        public Worksheet Add()
        {
            return new ExcelWorksheet((Excel.Worksheet)_sheets.Add());
        }

        public IEnumerator<Worksheet> GetEnumerator()
        {
            return _sheets.OfType<Excel.Worksheet>().Select(o => (Worksheet)new ExcelWorksheet(o)).ToList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ExcelNamesCollection : INamesCollection
    {
        private readonly Excel.Names _names;

        public ExcelNamesCollection(Excel.Names names)
        {
            _names = names;
        }

        public IEnumerator<IName> GetEnumerator()
        {
            return _names.Cast<Excel.Name>().Select(o => (IName)new ExcelName(o)).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ExcelName : IName
    {
        private readonly Excel.Name _name;

        public ExcelName(Excel.Name name)
        {
            _name = name;
        }

        /// <summary>
        /// Null for a name that does not refer to a range (Excel throws then).
        /// </summary>
        public IRange Range
        {
            get
            {
                try
                {
                    var rng = _name.RefersToRange;
                    return rng != null ? new ExcelRange(rng) : null;
                }
                catch
                {
                    return null;
                }
            }
        }

        public string Name
        {
            get { return _name.Name; }
            set { _name.Name = value; }
        }

        /// <summary>
        /// A sheet-level name reads "Sheet1!Total"; this gives "Total".
        /// </summary>
        public string GetCleanName()
        {
            var name = Name;
            return name.Substring(name.LastIndexOf('!') + 1);
        }
    }
}
