// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    
    
    /// <summary>
    /// Binds by this GUID to the host's existing chart-axis COM object instead of defining a new
    /// type. Calls go through IDispatch, so each member is found by its DispId at call time, and
    /// the order of members here need not match any vtable.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("00020848-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Axis
    {
        
            /// <summary>
            /// Only a getter is declared, so the axis group can be read but not reassigned through
            /// this interface.
            /// </summary>
            XlAxisGroup AxisGroup
            {
            // DispId 47 is what the host uses to find this property. Renaming the C# property
            // changes nothing at runtime, but changing the number makes the call reach a different
            // member or fail.
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(47)]
            get;
            }

            
            
            /// <summary>
            /// Returns the title as a separate COM object, so reading its Text takes a second
            /// IDispatch call on that object.
            /// </summary>
            AxisTitle AxisTitle
            {
            // Marshaled as a COM interface pointer, which the runtime wraps so the AxisTitle
            // interface in this document can be called on it.
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(82)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            }
            
            
            /// <summary>
            /// Typed object because the value crosses as a VARIANT, which can hold an array or a
            /// single value. Code that reads it must cast the boxed result.
            /// </summary>
            object CategoryNames
            {
            // The getter and setter share DispId 156. IDispatch tells them apart by the get or put
            // flag of the call, so the two numbers must always change together.
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(156)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(156)]
            [param: InAttribute()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
            }
            
            
            /// <summary>
            /// The value crosses as the enum's integer, and the getter and setter share DispId 42.
            /// </summary>
            XlAxisCrosses Crosses
            {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(42)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(42)]
            [param: InAttribute()]
            set;
            }
            
            
            /// <summary>
            /// Sent to the host as a COM boolean through IDispatch. The getter and setter share
            /// DispId 54.
            /// </summary>
            bool HasTitle
            {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(54)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(54)]
            [param: InAttribute()]
            set;
            }
            
            
            /// <summary>
            /// MajorTickMark and MinorTickMark have the same type but DispIds 26 and 27. Swapping
            /// the numbers still compiles but sets the other tick mark.
            /// </summary>
            XlTickMark MajorTickMark
            {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(26)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(26)]
            [param: InAttribute()]
            set;
            }
            
            
            /// <summary>
            /// A double step between major ticks, read and written through DispId 37.
            /// </summary>
            double MajorUnit
            {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(37)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(37)]
            [param: InAttribute()]
            set;
            }
            
            
            /// <summary>
            /// MaximumScale uses DispId 35 and MinimumScale uses 33. Because both are doubles, a
            /// swap would compile and silently change the other bound.
            /// </summary>
            double MaximumScale
            {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(35)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(35)]
            [param: InAttribute()]
            set;
            }
            
            
            /// <summary>
            /// The lower bound, paired with MaximumScale. The two are sent as separate IDispatch
            /// calls, one per property.
            /// </summary>
            double MinimumScale
            {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(33)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(33)]
            [param: InAttribute()]
            set;
            }
            
            
            XlTickMark MinorTickMark
            {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(27)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(27)]
            [param: InAttribute()]
            set;
            }
            
            
            /// <summary>
            /// A boolean read and written through DispId 44, with the getter and setter told apart
            /// only by the call's get or put flag.
            /// </summary>
            bool ReversePlotOrder
            {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(44)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(44)]
            [param: InAttribute()]
            set;
            }
            
            
            /// <summary>
            /// XlTickLabelPosition goes over as its integer value through DispId 28.
            /// </summary>
            XlTickLabelPosition TickLabelPosition
            {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(28)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(28)]
            [param: InAttribute()]
            set;
            }
            
            
            /// <summary>
            /// Type is only a C# property name reached through DispId 108. It is separate from
            /// object.GetType(), so axis.Type reads the host value.
            /// </summary>
            XlAxisType Type
            {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(108)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [DispIdAttribute(108)]
            [param: InAttribute()]
            set;
            }
    }
}
