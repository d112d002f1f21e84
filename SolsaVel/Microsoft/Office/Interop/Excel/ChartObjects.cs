// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Embedded charts of a sheet; Item is 1-based.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("000208D0-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ChartObjects
    {
        [DispIdAttribute(181)]
        ChartObject Add([In] double Left, [In] double Top, [In] double Width, [In] double Height);
        [DispIdAttribute(170)]
        ChartObject Item([In] object Index);
    }
}
