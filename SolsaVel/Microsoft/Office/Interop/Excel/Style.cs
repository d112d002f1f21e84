// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Named cell style.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("00020852-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Style
    {
        /// <summary>
        /// BuiltIn and Name are read-only here. NumberFormat is the only style attribute this
        /// interface can set, so other formatting cannot be reached through it.
        /// </summary>
        bool BuiltIn { [DispIdAttribute(553)] get; }
        string Name { [DispIdAttribute(110)] get; }
        string NumberFormat { [DispIdAttribute(193)] get; [DispIdAttribute(193)] set; }
    }
}
