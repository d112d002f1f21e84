// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Styles of a workbook; the default member takes a name or a 1-based index.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("00020853-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Styles
    {
        int Count { [DispIdAttribute(118)] get; }
        [global::System.Runtime.CompilerServices.IndexerName("_Default")]
        Style this[[In] object Index] { [DispIdAttribute(0)] get; }
        [DispIdAttribute(181)]
        Style Add([In] string Name, [In, Optional] object BasedOn);
    }
}
