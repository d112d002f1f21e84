// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Worksheet. Parameterized properties appear as their get_ accessor, as C# calls
    /// them on the interop assembly.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("000208D8-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Worksheet
    {
        string Name { [DispIdAttribute(110)] get; [DispIdAttribute(110)] set; }
        /// <summary>
        /// Parent comes back as a plain object, so callers must cast it before using it.
        /// </summary>
        object Parent { [DispIdAttribute(150)] get; }
        Application Application { [DispIdAttribute(148)] get; }
        Range UsedRange { [DispIdAttribute(412)] get; }
        Range Cells { [DispIdAttribute(238)] get; }
        /// <summary>
        /// When Cell2 is omitted, Cell1 alone names the range; when it is given, the range spans
        /// from Cell1 to Cell2.
        /// </summary>
        [DispIdAttribute(197)]
        Range get_Range([In] object Cell1, [In, Optional] object Cell2);
        Names Names { [DispIdAttribute(442)] get; }
        [DispIdAttribute(304)]
        void Activate();
        /// <summary>
        /// In XlSheetVisibility, -1 shows the sheet rather than 1. A value of 0 hides it and 2
        /// makes it very hidden.
        /// </summary>
        XlSheetVisibility Visible { [DispIdAttribute(558)] get; [DispIdAttribute(558)] set; }
        [DispIdAttribute(285)]
        void Unprotect([In, Optional] object Password);
        /// <summary>
        /// ChartObjects is declared as a method rather than a property, so it is called with
        /// parentheses.
        /// </summary>
        [DispIdAttribute(1060)]
        ChartObjects ChartObjects();
        [DispIdAttribute(117)]
        void Delete();
    }
}
