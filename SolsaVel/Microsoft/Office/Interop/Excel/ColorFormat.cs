// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Colour of a fill or line; RGB is R + G * 256 + B * 65536.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("000C0312-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ColorFormat
    {
        int RGB { [DispIdAttribute(0)] get; [DispIdAttribute(0)] set; }
    }
}
