// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Core
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Local copy keyed by the Office core type library scope so it unifies with the embedded
    /// interop type.
    /// </summary>
    [TypeIdentifierAttribute("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoTriState")]
    public enum MsoTriState
    {
        
        /// <summary>
        /// True is -1, matching the COM VARIANT_TRUE convention; CTrue is 1.
        /// </summary>
        msoTrue = -1,
        
        msoFalse = 0,
        
        msoCTrue = 1,
        
        /// <summary>
        /// Toggle and Mixed are negative sentinels, not boolean states.
        /// </summary>
        msoTriStateToggle = -3,
        
        msoTriStateMixed = -2,
    }
}
