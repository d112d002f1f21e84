// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Fill of a range; Color is R + G * 256 + B * 65536.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("00020870-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Interior
    {
        object Color { [DispIdAttribute(99)] get; [DispIdAttribute(99)] set; }
    }
}
