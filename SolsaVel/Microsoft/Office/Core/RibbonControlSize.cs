// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Core
{
    /// <summary>
    /// Specifies the size of a Ribbon control.
    /// </summary>
    public enum RibbonControlSize
    {
        
        /// <summary>
        /// Values must stay 0 and 1 to match the host ribbon enum.
        /// </summary>
        RibbonControlSizeRegular = 0,
        
        RibbonControlSizeLarge = 1,
    }
}
