// ReSharper disable CheckNamespace
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    
    
    /// <summary>
    /// Wraps the host's axis-title COM object, found by this GUID and called late-bound through
    /// IDispatch by DispId.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("0002084A-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface AxisTitle
    {
        
            /// <summary>
            /// Text crosses as a BSTR in both directions. The getter and setter share DispId 138
            /// and differ only by the get or put flag, so a BStr marshaling change must be made on
            /// both.
            /// </summary>
            string Text
            {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(138)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(138)]
            [param: InAttribute()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
            }
    }
}
