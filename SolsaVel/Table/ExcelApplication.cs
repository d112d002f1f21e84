using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using EvmeNex;
using EvmeNex.Table;
using EvmeNex.UIReader;
using Excel = Microsoft.Office.Interop.Excel;

namespace SolsaVel.Table
{
    /// <summary>
    /// Core-facing adapter over the Excel application. Results are written from a worker task,
    /// so the lock is a re-entrant monitor that tolerates an extra release.
    /// </summary>
    public class ExcelApplication : ITableApplication<ExcelRange>
    {
        private readonly Excel.Application _application;
        private readonly object _lock = new object();

        public event EventHandler<EventArgsBool> OnUpdateRecentNeeded;

        public ExcelApplication(Excel.Application application)
        {
            _application = application;
        }

        /// <summary>
        /// Excel mixes chart types per series, so bar and line series share one chart.
        /// </summary>
        public bool SupportsCombinedChart
        {
            get { return true; }
        }

        /// <summary>
        /// Excel's Value arrays start at 1 in both dimensions.
        /// </summary>
        public int FirstTableCellIndex
        {
            get { return 1; }
        }

        public string SpreadsheetName
        {
            get { return "Excel"; }
        }

        public string MessageNoData()
        {
            return "ui.standalone.no_workbook";
        }

        public Worksheet ActiveSheet
        {
            get
            {
                // A chart sheet is not a worksheet and gives null.
                var sheet = _application.ActiveSheet as Excel.Worksheet;
                return sheet != null ? new ExcelWorksheet(sheet) : null;
            }
        }

        /// <summary>
        /// Resolves "A1:B2", "Sheet1!A1" or "'[Book.xlsx]My Sheet'!A1" like the standalone, in the
        /// Primary workbook or else the active one. It takes no lock: it also runs on the UI thread
        /// while the worker task holds the lock and waits for that thread.
        /// </summary>
        public ExcelRange GetRange(string reference, IWorkbook Primary = null)
        {
            reference = reference.Replace("\r", "").Replace("\n", "");
            string PrimaryWorkbookName = "";
            string sheetName = "";
            string externalWorkbookName = "";
            try
            {
                Excel.Workbook workbook;
                if (Primary != null)
                {
                    PrimaryWorkbookName = Primary.Name;
                    workbook = _application.Workbooks[PrimaryWorkbookName];
                }
                else
                {
                    workbook = _application.ActiveWorkbook;
                }

                var index = reference.LastIndexOf("!", StringComparison.InvariantCultureIgnoreCase);
                sheetName = (index < 0) ? ActiveSheet.Name : reference.Substring(0, index);
                var cellRange = (index < 0) ? reference : reference.Substring(sheetName.Length + 1);
                if (RangeStruct.IsQuoted(sheetName))
                {
                    sheetName = RangeStruct.UnquoteWorksheetName(sheetName, true);
                }
                if (sheetName.StartsWith("["))
                {
                    externalWorkbookName = sheetName.Substring(1, sheetName.IndexOf("]", StringComparison.InvariantCultureIgnoreCase) - 1);
                    sheetName = sheetName.Substring(externalWorkbookName.Length + 2);
                    if (!string.Equals(workbook.Name, externalWorkbookName))
                    {
                        workbook = _application.Workbooks[externalWorkbookName];
                    }
                }
                return new ExcelRange(((Excel.Worksheet)workbook.Worksheets[sheetName]).get_Range(cellRange));
            }
            catch (Exception)
            {
                if (!string.IsNullOrEmpty(PrimaryWorkbookName))
                {
                    PrimaryWorkbookName = "\nActive Workbook: [" + PrimaryWorkbookName + "]";
                }
                throw new Exception(LocalizationHelper.__("sta.data.read_err.sheet") + ": " + ((string.IsNullOrEmpty(externalWorkbookName)) ? "" : "[" + externalWorkbookName + "]") + sheetName + PrimaryWorkbookName);
            }
        }

        public bool MoveAfterReturn
        {
            get { return _application.MoveAfterReturn; }
            set { _application.MoveAfterReturn = value; }
        }

        /// <summary>
        /// Null when the selection is not a range (a shape or a chart).
        /// </summary>
        public ExcelRange Selection
        {
            get
            {
                var range = _application.Selection as Excel.Range;
                return range != null ? new ExcelRange(range) : null;
            }
        }

        public string DecimalSeparator
        {
            get { return _application.UseSystemSeparators ? CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator : _application.DecimalSeparator; }
        }

        public string ThousandsSeparator
        {
            get { return _application.UseSystemSeparators ? CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator : _application.ThousandsSeparator; }
        }

        public IWorksheets Worksheets
        {
            get
            {
                var workbook = _application.ActiveWorkbook;
                return workbook != null ? new ExcelWorksheets(workbook.Worksheets) : null;
            }
        }

        public bool ScreenUpdating
        {
            get { return _application.ScreenUpdating; }
            set { _application.ScreenUpdating = value; }
        }

        /// <summary>
        /// Null when the ranges do not meet; Excel throws for ranges on different sheets.
        /// </summary>
        public ExcelRange Intersect(IRange x, IRange y)
        {
            var rngX = x as ExcelRange;
            var rngY = y as ExcelRange;
            if (rngX == null || rngY == null)
            {
                throw new ArgumentException("x and y must be ranges");
            }
            try
            {
                var intr = _application.Intersect(rngX.Range, rngY.Range);
                return (intr != null) ? new ExcelRange(intr) : null;
            }
            catch (COMException)
            {
                return null;
            }
        }

        public IWorkbook AddWorkbook()
        {
            return new ExcelWorkbook(_application.Workbooks.Add());
        }

        public IWorkbook ActiveWorkbook
        {
            get
            {
                var workbook = _application.ActiveWorkbook;
                return workbook != null ? new ExcelWorkbook(workbook) : null;
            }
        }

        /// <summary>
        /// Opens a new unsaved workbook based on the file, so it is detached from the path.
        /// </summary>
        public bool OpenAsNew(string xlspath)
        {
            try
            {
                return _application.Workbooks.Add(xlspath) != null;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes a copy of the active workbook to the path; the workbook keeps its own path.
        /// True means only that a workbook was found.
        /// </summary>
        public bool SaveAs(string xlspath)
        {
            bool retVal = false;
            try
            {
                var workbook = _application.ActiveWorkbook;
                retVal = (workbook != null);
                if (retVal)
                {
                    workbook.SaveCopyAs(xlspath);
                }
            }
            catch
            {
            }
            return retVal;
        }

        /// <summary>
        /// Tries the open workbook of that name, then the active workbook's name, then opens the
        /// path; null if all three fail.
        /// </summary>
        public IWorkbook TryGetWorkbook(string WbName, string WbPath)
        {
            Excel.Workbook wb;
            try
            {
                wb = _application.Workbooks[WbName];
            }
            catch
            {
                wb = null;
            }
            if (wb == null)
            {
                try
                {
                    if (_application.ActiveWorkbook.Name == WbName)
                        wb = _application.ActiveWorkbook;
                }
                catch
                {
                    wb = null;
                }
            }
            if (wb == null)
            {
                try
                {
                    wb = _application.Workbooks.Open(WbPath);
                }
                catch
                {
                    wb = null;
                }
            }
            return wb != null ? new ExcelWorkbook(wb) : null;
        }

        public void UpdateRecent(bool isFavorite)
        {
            if (OnUpdateRecentNeeded != null)
            {
                OnUpdateRecentNeeded.Invoke(this, new EventArgsBool(isFavorite));
            }
        }

        public ArbitraryWindow MainWindow
        {
            get { return new ArbitraryWindow(new IntPtr(_application.Hwnd)); }
        }

        /// <summary>
        /// Excel's sheets stay usable while the input form is open, so ranges can be picked there.
        /// </summary>
        public void Disable()
        {
        }

        public void Enable()
        {
        }

        /// <summary>
        /// The ribbon controls of the tab are disabled while the input form is open.
        /// </summary>
        public void DisableMenu()
        {
            SetMenuEnabled(false);
        }

        public void EnableMenu()
        {
            SetMenuEnabled(true);
        }

        private static void SetMenuEnabled(bool enabled)
        {
            if (RibbonMainTab.mainTab == null)
                return;
            foreach (var control in RibbonMainTab.ctrlsMain.Keys.Concat(RibbonMainTab.ctrlsExtra.Keys))
            {
                control.Enabled = enabled;
            }
        }

        public void GetLock()
        {
            Monitor.Enter(_lock);
        }

        public void ReleaseLock()
        {
            if (Monitor.IsEntered(_lock))
            {
                Monitor.Exit(_lock);
            }
        }
    }
}
