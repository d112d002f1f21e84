// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Open workbooks; the default member takes a name or a 1-based index.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("000208DB-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Workbooks
    {
        [global::System.Runtime.CompilerServices.IndexerName("_Default")]
        Workbook this[[In] object Index] { [DispIdAttribute(0)] get; }
        [DispIdAttribute(181)]
        Workbook Add([In, Optional] object Template);
        [DispIdAttribute(1923)]
        Workbook Open([In] string Filename);
    }
}
