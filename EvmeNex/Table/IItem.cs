namespace EvmeNex.Table
{
    /// <summary>
    /// Left and Top are dynamic, so callers do numeric work on whatever number the host gives.
    /// </summary>
    public interface IItem
    {
        object Value { get; set; }
        dynamic Left { get; }
        dynamic Top { get; }
    }
}
