// ReSharper disable CheckNamespace
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    
    
    /// <summary>
    /// Wraps the host's border object, which the Borders indexer returns, and calls it through
    /// IDispatch by DispId.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("00020854-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Border
    {
        
            /// <summary>
            /// Color and Weight are typed object because both cross as VARIANTs. Readers must
            /// convert the boxed value, and writers may pass any type, which the host checks only
            /// at call time.
            /// </summary>
            object Color
            {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(99)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            // The setter sends the boxed value unchanged, so a wrong type shows up as a failure
            // from the host rather than a compile error.
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(99)]
            [param: InAttribute()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
            }
            
            
            /// <summary>
            /// Weight uses DispId 120, next to LineStyle's 119. Because both are object-typed, a
            /// swapped number would still compile.
            /// </summary>
            object Weight
            {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(120)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(120)]
            [param: InAttribute()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
            }

            /// <summary>
            /// XlLineStyle as a VARIANT; xlLineStyleNone removes the border.
            /// </summary>
            object LineStyle { [DispIdAttribute(119)] get; [DispIdAttribute(119)] set; }
    }
}
