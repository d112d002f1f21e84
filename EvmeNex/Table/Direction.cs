namespace EvmeNex.Table
{
    /// <summary>
    /// Represents the direction in which to move the cursor
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// Down
        /// </summary>
        Down,
        /// <summary>
        /// To left
        /// </summary>
        ToLeft,
        /// <summary>
        /// To right
        /// </summary>
        ToRight,
        /// <summary>
        /// Up
        /// </summary>
        Up
    }
}
