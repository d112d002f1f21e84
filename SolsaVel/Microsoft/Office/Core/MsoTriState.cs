// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Core
{
    /// <summary>
    /// Local copy of the Office core enum, not marked as an embedded type, so other assemblies
    /// can use it.
    /// </summary>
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
