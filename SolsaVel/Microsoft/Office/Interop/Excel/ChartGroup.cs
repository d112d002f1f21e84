// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Group of series of one chart type; bar spacing in percent.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("00020859-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ChartGroup
    {
        int Overlap { [DispIdAttribute(56)] get; [DispIdAttribute(56)] set; }
        int GapWidth { [DispIdAttribute(51)] get; [DispIdAttribute(51)] set; }
    }
}
