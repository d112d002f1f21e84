namespace EvmeNex.Table
{
    /// <summary>
    /// Left and Top are object, so callers must convert them before doing numeric work.
    /// </summary>
    public interface IItem
    {
        object Value { get; set; }
        object Left { get; }
        object Top { get; }
    }
}
