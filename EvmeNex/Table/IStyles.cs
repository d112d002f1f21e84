/*
 * Workbook style collection looked up by position or by name, where Add creates a new style.
 */
namespace EvmeNex.Table
{
    public interface IStyles
    {
        int Count { get; }
        IStyle this[int index] { get; }
        IStyle this[string index] { get; }
        IStyle Add(string name);

    }
}
