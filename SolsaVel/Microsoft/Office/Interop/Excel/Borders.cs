// ReSharper disable CheckNamespace
namespace Microsoft.Office.Interop.Excel
{
    using System.Collections;
    using System.Runtime.InteropServices;

    
    
    /// <summary>
    /// Enumerating with foreach relies on the IEnumerable base, which COM interop maps onto the
    /// object's own enumerator.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("00020855-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Borders : IEnumerable
    {
        
        /// <summary>
        /// IndexerName gives the CLR indexer the name _Default. DispId 0 is the COM default member,
        /// so borders[index] calls the host's default property.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("_Default")]
        Border this[[In()] XlBordersIndex Index]
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
