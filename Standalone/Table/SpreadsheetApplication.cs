/*
 * Implements the table-application interface on top of a SpreadsheetGear WorkbookDesigner control.
 * It resolves text references to ranges across the active and other open workbooks, opens, saves
 * and finds workbooks, and wraps library objects in the Standalone.Table adapters. The workbook
 * set's lock guards workbook access. GetRange takes the lock only when it is not already held, the
 * open, save and lookup helpers take and release it around their own work, and GetLock and
 * ReleaseLock let callers hold it across several calls.
 */
using System;
using System.Linq;
using EvmeNex.Table;
using EvmeNex;
using System.IO;
using EvmeNex.UIReader;


namespace Standalone.Table
{
    internal class SpreadsheetApplication : ITableApplication<SpreadsheetRange>
    {
        /// <summary>
        /// The designer control that owns the workbook set; every member works through it.
        /// </summary>
        private readonly SpreadsheetGear.Windows.Forms.WorkbookDesigner _application;
        
        public event EventHandler<EventArgsBool> OnUpdateRecentNeeded;

        public bool SupportsCombinedChart
        {
            get
            {
                return false;
            }
        }

        public int FirstTableCellIndex
        {
            get { return 0; }
        }

        public string SpreadsheetName
        {
            get { return "Built-in"; }
        }

        public string MessageNoData()
        {
            return "ui.standalone.no_workbook";
        }

        public Worksheet ActiveSheet
        {
            get
            {
                // Null when no worksheet is active; a new wrapper is created on each read.
                var activeSheet = _application.ActiveWorksheet;
                if (activeSheet != null)
                {
                    return new SpreadsheetWorksheet(activeSheet);
                }
                return null;
            }
        }

        /// <summary>
        /// Resolves a reference of the form [Book]Sheet!Cells, Sheet!Cells or plain Cells; plain
        /// cells refer to the active sheet. The workbook is the one named by Primary when given,
        /// otherwise the active workbook. Any failure, including a missing sheet or workbook, is
        /// rethrown as one exception that names the sheet, and the workbook when known, with the
        /// original exception as its inner exception.
        /// </summary>
        public SpreadsheetRange GetRange(string reference, IWorkbook Primary = null)
        {
            // Removes line breaks before parsing, so a reference pasted across lines still
            // resolves.
            reference = reference.Replace("\r", "").Replace("\n", "");

            SpreadsheetGear.IWorkbook workbook;
            string PrimaryWorkbookName = "";
            string sheetName = "";
            string externalWorkbookName = "";
            bool shouldReleaseLock = false;

            try
            {
                // Takes the lock only if it is not already held, and the finally block releases it
                // only in that case, so a caller that already holds the lock keeps it.
                shouldReleaseLock = !_application.ActiveWorkbookSet.HasLock;
                if (shouldReleaseLock)
                {
                    _application.ActiveWorkbookSet.GetLock();    
                }

                if (Primary != null)
                {
                    PrimaryWorkbookName = Primary.Name;
                    workbook = _application.ActiveWorkbookSet.Workbooks[PrimaryWorkbookName];
                }
                else
                {
                    workbook = _application.ActiveWorkbook;
                }

                // The last '!' splits the sheet from the cells, so "'A!B'!C1" gives sheet "'A!B'"
                // and cells "C1".
                var index = reference.LastIndexOf("!", StringComparison.InvariantCultureIgnoreCase);

                sheetName = (index < 0) ? ActiveSheet.Name : reference.Substring(0, index);
                // Computed from the raw sheet part before unquoting, so any quotes are counted
                // when cutting off the cells.
                var cellRange = (index < 0) ? reference : reference.Substring(sheetName.Length+1);

                if (RangeStruct.IsQuoted(sheetName))
                {
                    sheetName = RangeStruct.UnquoteWorksheetName(sheetName, true);
                }
                // A leading '[' marks a workbook-qualified sheet; any other sheet belongs to the
                // chosen workbook.
                if (!sheetName.StartsWith("["))
                {
                    return new SpreadsheetRange(workbook.Worksheets[sheetName].Range[cellRange]);
                }

                // For "[Book.xlsx]Data", the bracketed part "[Book.xlsx]" is split off, leaving
                // sheet "Data", and the brackets are then stripped to give "Book.xlsx".
                externalWorkbookName = sheetName.Substring(0, sheetName.IndexOf("]", StringComparison.InvariantCultureIgnoreCase) + 1);
                sheetName = sheetName.Substring(externalWorkbookName.Length);

                externalWorkbookName = externalWorkbookName.Substring(1, externalWorkbookName.Length - 2);

                // A reference naming the chosen workbook itself is served from that workbook; any
                // other name is looked up among the open workbooks.
                if (string.Equals(workbook.Name, externalWorkbookName))
                {
                    return new SpreadsheetRange(workbook.Worksheets[sheetName].Range[cellRange]);    
                }
                else
                {
                    var extWorkbook = _application.ActiveWorkbookSet.Workbooks[externalWorkbookName];
                    return new SpreadsheetRange(extWorkbook.Worksheets[sheetName].Range[cellRange]);
                }
            }
            catch (Exception e)
            {
                if (!string.IsNullOrEmpty(PrimaryWorkbookName))
                {
                    // When known, the primary workbook name is added to the message on its own
                    // line.
                    PrimaryWorkbookName = "\nActive Workbook: [" + PrimaryWorkbookName + "]";
                }
                throw new Exception(LocalizationHelper.__("sta.data.read_err.sheet") + ": " + ((string.IsNullOrEmpty(externalWorkbookName)) ? "" : "[" + externalWorkbookName + "]") + sheetName + PrimaryWorkbookName, e);
            }
            finally
            {
                if (shouldReleaseLock)
                {
                    _application.ActiveWorkbookSet.ReleaseLock();       
                }
            }
        }

        public bool MoveAfterReturn
        {
            get;
            set;
        }
        
        public SpreadsheetRange Selection
        {
            get { return new SpreadsheetRange(_application.RangeSelection); }
        }
        
        public string DecimalSeparator
        {
            get
            {
                return System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            }
        }

        public string ThousandsSeparator
        {
            get
            {
                return System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
            }
        }

        public IWorksheets Worksheets
        {
            get
            {
                if (_application.ActiveWorkbook == null)
                {
                    return null;
                }
                return new Worksheets(_application.ActiveWorkbook.Worksheets);

            }
        }

        /// <summary>
        /// Reading always gives false. Writing false does nothing. Writing true repaints the
        /// designer and moves the call onto the control's thread when it comes from another thread.
        /// </summary>
        public bool ScreenUpdating
        {
            get
            {
                return false;
            }
            set
            {
                if (!value)
                {
                    return;
                }

                if (_application.InvokeRequired)
                {
                    _application.Invoke(new Action(()=>_application.Update()));
                }
                else
                {
                    _application.Update();
                }
                
            }
        }

        /// <summary>
        /// Both arguments must be SpreadsheetRange instances; the result is null when they do not
        /// overlap.
        /// </summary>
        public SpreadsheetRange Intersect(IRange x, IRange y)
        {
            var rngX = x as SpreadsheetRange;
            var rngY = y as SpreadsheetRange;
            if (rngX == null || rngY == null)
            {
                throw new ArgumentException("x and y must be ranges");
            }
            var intr = rngX.Range.Intersect(rngY.Range);
            return (intr != null) ? new SpreadsheetRange(intr) : null;
        }


        public IWorkbook AddWorkbook()
        {
            var wb = _application.ActiveWorkbookSet.Workbooks.Add();
            return new Workbook(wb);
        }

        public IWorkbook ActiveWorkbook
        {
            get
            {
                var wb = _application.ActiveWorkbook;
                // When no workbook is reported as active, the lookup is retried once under the
                // workbook-set lock; errors in that retry are ignored and leave the result null.
                if (wb == null)
                {
                    try
                    {
                        _application.ActiveWorkbookSet.GetLock();
                        wb = _application.ActiveWorkbook;
                    }
                    catch { }
                    finally
                    {
                        _application.ActiveWorkbookSet.ReleaseLock();    
                    }
                }

                if (wb != null)
                {
                    return new Workbook(wb);
                }
                return null;
            }
        }

        /// <summary>
        /// Opens the file, saves it to an in-memory XLSX stream, closes the original and reopens
        /// the stream, so the open workbook is detached from the source path. Any error returns
        /// false.
        /// </summary>
        public bool OpenAsNew(string xlspath)
        {
            bool retVal = false;
            try
            {
                _application.ActiveWorkbookSet.GetLock();
                var wb = _application.ActiveWorkbookSet.Workbooks.Open(xlspath);
                retVal = (wb != null);
                if (retVal)
                {
                    var stream = wb.SaveToStream(SpreadsheetGear.FileFormat.XLSX);
                    wb.Close();
                    var reopened = _application.ActiveWorkbookSet.Workbooks.OpenFromStream(stream);
                    // This return still passes through finally, so the lock is released on success
                    // as well.
                    return (reopened != null);
                }
            }
            catch
            {
                retVal = false;
            }
            finally
            {
                _application.ActiveWorkbookSet.ReleaseLock();
            }
            return retVal;
        }

        /// <summary>
        /// Writes the active workbook as XLSX. True means that a workbook was found and written;
        /// errors are swallowed and give false.
        /// </summary>
        public bool SaveAs(string xlspath)
        {
            bool retVal = false;
            try
            {
                _application.ActiveWorkbookSet.GetLock();
                var wb = _application.ActiveWorkbook;
                retVal = (wb != null);
                if (retVal)
                {
                    var stream = wb.SaveToStream(SpreadsheetGear.FileFormat.XLSX);
                    // FileMode.Create overwrites any existing file at that path.
                    using (var fileStream = new FileStream(xlspath, FileMode.Create, FileAccess.Write))
                    {
                        // Rewinding makes the copy start at the beginning of the saved data,
                        // whatever position the stream was left at.
                        stream.Seek(0, SeekOrigin.Begin);
                        stream.CopyTo(fileStream);
                    }
                }
            }
            catch
            {
                retVal = false;
            }
            finally
            {
                _application.ActiveWorkbookSet.ReleaseLock();
            }
            return retVal;
        }

        /// <summary>
        /// Tries three sources in turn, treating each failure as not found: the workbook set by
        /// name, then the active workbook if its name matches, then opening the file at WbPath
        /// under the lock. Returns a new wrapper, or null if all three fail.
        /// </summary>
        public EvmeNex.Table.IWorkbook TryGetWorkbook(string WbName, string WbPath)
        {
            SpreadsheetGear.IWorkbook wb;

            try
            {
                wb = _application.ActiveWorkbookSet.Workbooks[WbName];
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
                    _application.ActiveWorkbookSet.GetLock();
                    wb = _application.ActiveWorkbookSet.Workbooks.Open(WbPath);
                }
                catch (Exception)
                {
                    wb = null;
                }
                finally
                {
                    _application.ActiveWorkbookSet.ReleaseLock();       
                }
            }

            if (wb != null)
            {
                return new Workbook(wb);
            }
            return null;
        }

        public void UpdateRecent(bool isFavorite)
        {
            // Raises OnUpdateRecentNeeded with the favorite flag; with no subscribers, nothing
            // happens.
            if (OnUpdateRecentNeeded != null)
            {
                OnUpdateRecentNeeded.Invoke(this, new EventArgsBool(isFavorite));    
            }
        }

        public SpreadsheetGear.Windows.Forms.WorkbookDesigner WorkbookDesigner
        {
            get
            {
                return _application;
            }
        }

        public SpreadsheetApplication(SpreadsheetGear.Windows.Forms.WorkbookDesigner application)
        {
            _application = application;
        }

        public EvmeNex.Table.ArbitraryWindow MainWindow
        {
            get
            {
                // Wraps the designer control's window handle.
                return new EvmeNex.Table.ArbitraryWindow(_application.Handle);
            }
        }

        /// <summary>
        /// Disable and Enable switch the whole designer control, not only its menus.
        /// </summary>
        public void Disable()
        {
            _application.Enabled = false;
        }

        public void Enable()
        {
            _application.Enabled = true;
        }

        /// <summary>
        /// EnableMenu and DisableMenu switch the same three child controls, chosen by position in
        /// the designer's control list, so both must change together if that order changes.
        /// </summary>
        public void EnableMenu()
        {
            _application.Controls[2].Enabled = true;
            _application.Controls[3].Enabled = true;
            _application.Controls[4].Enabled = true;
        }

        public void DisableMenu()
        {
            _application.Controls[2].Enabled = false;
            _application.Controls[3].Enabled = false;
            _application.Controls[4].Enabled = false;
        }

        /// <summary>
        /// Lets a caller hold the workbook-set lock across several calls, and GetRange then leaves
        /// the held lock in place. Each GetLock should be paired with a ReleaseLock.
        /// </summary>
        public void GetLock()
        {
            _application.ActiveWorkbookSet.GetLock();
        }

        public void ReleaseLock()
        {
            _application.ActiveWorkbookSet.ReleaseLock();
        }


        /// <summary>
        /// Takes SpreadsheetRange arguments directly, so no type check is done, unlike the IRange
        /// overload.
        /// </summary>
        public SpreadsheetRange Intersect(SpreadsheetRange x, SpreadsheetRange y)
        {
            return new SpreadsheetRange(x.Range.Intersect(y.Range));
        }
    }
   
}
