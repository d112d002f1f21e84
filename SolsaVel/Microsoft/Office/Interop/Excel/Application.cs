// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Excel application; members are called late-bound by DispId.
    /// Its events come from AppEvents_Event.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("000208D5-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Application : AppEvents_Event
    {
        /// <summary>
        /// Each id must match Excel's own; a wrong one calls a different member or fails.
        /// </summary>
        Window ActiveWindow { [DispIdAttribute(759)] get; }
        Workbook ActiveWorkbook { [DispIdAttribute(308)] get; }
        object ActiveSheet { [DispIdAttribute(307)] get; }
        object Selection { [DispIdAttribute(147)] get; }
        Workbooks Workbooks { [DispIdAttribute(572)] get; }
        bool ScreenUpdating { [DispIdAttribute(382)] get; [DispIdAttribute(382)] set; }
        bool MoveAfterReturn { [DispIdAttribute(374)] get; [DispIdAttribute(374)] set; }
        /// <summary>
        /// These are Excel's own separators; they apply only while UseSystemSeparators is false.
        /// </summary>
        string DecimalSeparator { [DispIdAttribute(1809)] get; }
        string ThousandsSeparator { [DispIdAttribute(1810)] get; }
        bool UseSystemSeparators { [DispIdAttribute(1961)] get; }
        int Hwnd { [DispIdAttribute(1950)] get; }
        /// <summary>
        /// Returns null when the two ranges share no cells.
        /// </summary>
        [DispIdAttribute(766)]
        Range Intersect([In] Range Arg1, [In] Range Arg2);
    }
}
