// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Workbook; Worksheets holds its sheets.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("000208DA-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Workbook
    {
        /// <summary>
        /// This is the file name only; FullName adds the folder.
        /// </summary>
        string Name { [DispIdAttribute(110)] get; }
        string FullName { [DispIdAttribute(289)] get; }
        Styles Styles { [DispIdAttribute(493)] get; }
        Sheets Worksheets { [DispIdAttribute(494)] get; }
        Names Names { [DispIdAttribute(442)] get; }
        [DispIdAttribute(304)]
        void Activate();
        /// <summary>
        /// Writes a copy to Filename; the open workbook keeps its own name and path.
        /// </summary>
        [DispIdAttribute(175)]
        void SaveCopyAs([In] object Filename);
    }
}
