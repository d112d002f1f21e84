/*
 * Named cell style with a read-only built-in flag and an editable number format.
 */
namespace EvmeNex.Table
{
    public interface IStyle
    {
        bool BuiltIn { get; }
        string Name { get; }
        string NumberFormat { get; set; }
    }
}
