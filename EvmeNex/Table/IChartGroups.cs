/*
 * Counted collection of IChartGroup items, read by index through Item.
 */
namespace EvmeNex.Table
{
    public interface IChartGroups
    {
        IChartGroup Item(int index);
        int Count { get; }
    }
}
