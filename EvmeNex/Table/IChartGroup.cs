/*
 * Chart group settings for bar overlap and gap width, as doubles.
 */
namespace EvmeNex.Table
{
    public interface IChartGroup
    {
        double Overlap { get; set; }
        double GapWidth { get; set; }
    }
}
