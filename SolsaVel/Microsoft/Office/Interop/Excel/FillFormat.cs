// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;
    using Microsoft.Office.Core;

    /// <summary>
    /// Fill of a chart element (Office drawing interface, declared in the Excel library).
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("000C0314-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface FillFormat
    {
        MsoTriState Visible { [DispIdAttribute(113)] get; [DispIdAttribute(113)] set; }
        ColorFormat ForeColor { [DispIdAttribute(101)] get; }
    }
}
