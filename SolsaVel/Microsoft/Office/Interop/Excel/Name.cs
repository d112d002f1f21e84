// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defined name; RefersToRange throws for a name that is not a range.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("000208B9-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Name
    {
        string Name { [DispIdAttribute(110)] get; [DispIdAttribute(110)] set; }
        Range RefersToRange { [DispIdAttribute(1160)] get; }
    }
}
