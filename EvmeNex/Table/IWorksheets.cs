/*
 * Enumerable worksheet collection with a count, lookup by name and Add for a new sheet.
 */
using System.Collections.Generic;

namespace EvmeNex.Table
{
    public interface IWorksheets : IEnumerable<Worksheet>
    {
        Worksheet Add();
        Worksheet this[string name] { get; }
        int Count { get; }


    }
}
