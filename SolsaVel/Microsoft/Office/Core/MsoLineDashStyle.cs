// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Core
{
    /// <summary>
    /// Local copy of the Office core enum; names and values must match the primary interop
    /// assembly. It is not marked as an embedded type, so other assemblies can use it.
    /// </summary>
    public enum MsoLineDashStyle
    {
        
        /// <summary>
        /// Mixed is reported when a selection holds differing dash styles; it is a read result, not
        /// a style to assign.
        /// </summary>
        msoLineDashStyleMixed = -2,
        
        msoLineSolid = 1,
        
        msoLineSquareDot = 2,
        
        msoLineRoundDot = 3,
        
        msoLineDash = 4,
        
        msoLineDashDot = 5,
        
        msoLineDashDotDot = 6,
        
        msoLineLongDash = 7,
        
        msoLineLongDashDot = 8,
        
        msoLineLongDashDotDot = 9,
        
        msoLineSysDash = 10,
        
        msoLineSysDot = 11,
        
        msoLineSysDashDot = 12,
    }
}
