// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Container of an embedded chart, placed in points.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("000208CF-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ChartObject
    {
        Chart Chart { [DispIdAttribute(7)] get; }
        double Left { [DispIdAttribute(127)] get; [DispIdAttribute(127)] set; }
        double Top { [DispIdAttribute(126)] get; [DispIdAttribute(126)] set; }
        double Width { [DispIdAttribute(122)] get; [DispIdAttribute(122)] set; }
        double Height { [DispIdAttribute(123)] get; [DispIdAttribute(123)] set; }
    }
}
