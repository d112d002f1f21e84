// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Core
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Specifies the size of a Ribbon control.
    /// </summary>
    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.RibbonControlSize")]
    public enum RibbonControlSize
    {
        
        /// <summary>
        /// Values must stay 0 and 1 to match the host ribbon enum.
        /// </summary>
        RibbonControlSizeRegular = 0,
        
        RibbonControlSizeLarge = 1,
    }
}
