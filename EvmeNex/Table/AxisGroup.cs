namespace EvmeNex.Table
{
    /// <summary>
    /// Options for available axis groups
    /// </summary>
    
    public enum AxisGroup
    {
        /// <summary>
        /// Primary axis group
        /// </summary>
        Primary,
        /// <summary>
        /// Secondary axis group
        /// </summary>
        Secondary
    }


}
