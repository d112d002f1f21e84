/*
 * Wraps a chart's series collection and returns a fresh Series wrapper for each Item or NewSeries
 * call.
 */
using SpreadsheetGear.Charts;

namespace Standalone.Table
{
    public class SeriesCollection : EvmeNex.Table.ISeriesCollection
    {
        private readonly ISeriesCollection _collection;

        public SeriesCollection(ISeriesCollection collection)
        {
            _collection = collection;
        }

        public override int Count
        {
            get
            {
                return _collection.Count;
            }
        }

        public override EvmeNex.Table.ISeries Item(int index)
        {
            // The index goes to the library unchanged, unlike ChartGroups.Item, which subtracts
            // one.
            return new Series(_collection[index]);
        }

        public override EvmeNex.Table.ISeries NewSeries()
        {
            return new Series(_collection.Add());
        }
    }
}
