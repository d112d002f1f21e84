// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Font of a range or title; each property is a VARIANT, null for a mixed range.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("0002084D-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Font
    {
        object Bold { [DispIdAttribute(96)] get; [DispIdAttribute(96)] set; }
        object Italic { [DispIdAttribute(101)] get; [DispIdAttribute(101)] set; }
        object Strikethrough { [DispIdAttribute(105)] get; [DispIdAttribute(105)] set; }
        object Underline { [DispIdAttribute(106)] get; [DispIdAttribute(106)] set; }
        object Size { [DispIdAttribute(104)] get; [DispIdAttribute(104)] set; }
        object Name { [DispIdAttribute(110)] get; [DispIdAttribute(110)] set; }
        object Color { [DispIdAttribute(99)] get; [DispIdAttribute(99)] set; }
    }
}
