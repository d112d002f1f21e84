// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defined names of a workbook or sheet, enumerable.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("000208B8-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Names : IEnumerable
    {

    }
}
