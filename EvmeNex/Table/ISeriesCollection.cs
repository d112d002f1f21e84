namespace EvmeNex.Table
{
    /// <summary>
    /// The series of a chart; Item takes a zero-based index.
    /// </summary>
    public abstract class ISeriesCollection
    {
        public abstract int Count { get; }
        public abstract ISeries Item(int index);
        public abstract ISeries NewSeries();
    }
}
