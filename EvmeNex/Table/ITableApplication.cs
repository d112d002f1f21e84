/*
 * Abstraction of the host spreadsheet application, which the rest of the program drives through
 * this one interface. TRange is covariant, so an implementation that returns a concrete range type
 * can be used wherever ITableApplication<IRange> is expected. It reaches workbooks and worksheets,
 * returns ranges from references, the selection and intersections, and reports the locale
 * separators.
 */
using System;

namespace EvmeNex.Table
{
    public interface ITableApplication<out TRange> where TRange : IRange
    {
        string SpreadsheetName { get; }

        string MessageNoData();

        int FirstTableCellIndex { get; }
        bool SupportsCombinedChart { get; }
        Worksheet ActiveSheet { get; }
        bool MoveAfterReturn { get; set; }
        /// <summary>
        /// Primary defaults to null, so a reference can be resolved without naming a workbook.
        /// </summary>
        TRange GetRange(string reference, IWorkbook Primary = null);
        TRange Selection { get; }
        string DecimalSeparator { get; }
        string ThousandsSeparator { get; }
        IWorksheets Worksheets { get; }

        bool ScreenUpdating { get; set; }
        TRange Intersect(IRange x, IRange y);
        IWorkbook AddWorkbook();
        IWorkbook ActiveWorkbook { get; }
        IWorkbook TryGetWorkbook(string WbName, string WbPath);
        bool OpenAsNew(string xlspath);
        bool SaveAs(string xlspath);

        ArbitraryWindow MainWindow { get; }
        void Disable();
        void Enable();
        void DisableMenu();
        void EnableMenu();
        void GetLock();
        void ReleaseLock();
        void UpdateRecent(bool isFavorite);
        event EventHandler<EventArgsBool> OnUpdateRecentNeeded;
    }
}
