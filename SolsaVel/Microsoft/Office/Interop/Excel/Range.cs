// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Cell range; the default member takes 1-based row and column relative to the range.
    /// Parameterized properties appear as their get_ accessor.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("00020846-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Range : IEnumerable
    {
        /// <summary>
        /// IndexerName keeps the COM default member callable as range[row, col]. Row 1, column 1 is
        /// this range's top-left cell.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("_Default")]
        Range this[[In] object RowIndex, [In] object ColumnIndex] { [DispIdAttribute(0)] get; }
        Range Cells { [DispIdAttribute(238)] get; }
        Range Rows { [DispIdAttribute(258)] get; }
        Range Columns { [DispIdAttribute(241)] get; }
        Range EntireColumn { [DispIdAttribute(246)] get; }
        /// <summary>
        /// Gives the 1-based sheet row and column of the range's first cell.
        /// </summary>
        int Row { [DispIdAttribute(257)] get; }
        int Column { [DispIdAttribute(240)] get; }
        int Count { [DispIdAttribute(118)] get; }
        Worksheet Worksheet { [DispIdAttribute(348)] get; }
        /// <summary>
        /// Cell2 may be left out; Cell1 alone then names the whole range, e.g. "A1:B3".
        /// </summary>
        [DispIdAttribute(197)]
        Range get_Range([In] object Cell1, [In, Optional] object Cell2);
        [DispIdAttribute(500)]
        Range get_End([In] XlDirection Direction);
        /// <summary>
        /// These arguments are not optional here. Pass Type.Missing for any argument that should
        /// keep Excel's default.
        /// </summary>
        [DispIdAttribute(236)]
        string get_Address([In] object RowAbsolute, [In] object ColumnAbsolute, [In] XlReferenceStyle ReferenceStyle, [In] object External);
        object NumberFormat { [DispIdAttribute(193)] get; [DispIdAttribute(193)] set; }
        object Name { [DispIdAttribute(110)] get; [DispIdAttribute(110)] set; }
        Font Font { [DispIdAttribute(146)] get; }
        Interior Interior { [DispIdAttribute(129)] get; }
        object Style { [DispIdAttribute(260)] get; [DispIdAttribute(260)] set; }
        /// <summary>
        /// Returns raw values: dates come back as serial numbers, and a multi-cell range gives a
        /// 1-based object[,].
        /// </summary>
        object Value2 { [DispIdAttribute(1388)] get; [DispIdAttribute(1388)] set; }
        object ColumnWidth { [DispIdAttribute(242)] get; [DispIdAttribute(242)] set; }
        object Hidden { [DispIdAttribute(268)] get; [DispIdAttribute(268)] set; }
        object HorizontalAlignment { [DispIdAttribute(136)] get; [DispIdAttribute(136)] set; }
        object VerticalAlignment { [DispIdAttribute(137)] get; [DispIdAttribute(137)] set; }
        Borders Borders { [DispIdAttribute(435)] get; }
        object Left { [DispIdAttribute(127)] get; }
        object Top { [DispIdAttribute(126)] get; }
        [DispIdAttribute(235)]
        void Select();
        [DispIdAttribute(237)]
        void AutoFit();
        [DispIdAttribute(564)]
        void Merge([In, Optional] object Across);
        [DispIdAttribute(113)]
        void ClearContents();
    }
}
