namespace EvmeNex.Table
{
    /// <summary>
    /// Options for available axis  types
    /// </summary>
    public enum AxisType
    {
        /// <summary>
        /// This axis sets the category scale for charts where the data to be plotted contains categorical data. This is the scale type usually used for plotting text data on a horizontal axis. Value axis 
        /// </summary>
        Category,
        /// <summary>
        /// This axis sets the values scale for charts where the axis scale points are numbers
        /// </summary>
        Value
    }
}
