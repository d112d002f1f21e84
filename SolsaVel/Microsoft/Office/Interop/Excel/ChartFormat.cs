// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Wraps the host's chart-format object. It exposes two read-only sub-objects, reached through
    /// IDispatch by DispId.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("000244B2-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ChartFormat
    {
        
            /// <summary>
            /// Fill and Line are getters only, so changes are made on the returned FillFormat or
            /// LineFormat wrapper rather than by assigning a new one here.
            /// </summary>
            FillFormat Fill
            {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(1663)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            }
            
            
            LineFormat Line
            {
            // DispId 817 for Line and 1663 for Fill must match the host's type library, or the
            // call reaches another member.
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(817)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            }
    }
}
