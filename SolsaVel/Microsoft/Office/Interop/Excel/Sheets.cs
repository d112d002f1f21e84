// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sheets of a workbook; the default member takes a name or a 1-based index.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("000208D7-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Sheets : IEnumerable
    {
        [global::System.Runtime.CompilerServices.IndexerName("_Default")]
        object this[[In] object Index] { [DispIdAttribute(0)] get; }
        int Count { [DispIdAttribute(118)] get; }
        [DispIdAttribute(181)]
        object Add();
    }
}
