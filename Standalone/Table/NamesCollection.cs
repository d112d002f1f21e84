/*
 * Enumerates a workbook's defined names as SpreadsheetName wrappers, building new wrappers on
 * every enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using SpreadsheetGear;

namespace Standalone.Table
{
    public class NamesCollection : EvmeNex.Table.INamesCollection
    {
        private readonly INames _names;

        public NamesCollection(INames names)
        {
            _names = names;
        }

        public IEnumerator<EvmeNex.Table.IName> GetEnumerator()
        {
            // Enumeration stops at the first null entry, so no names after a null are returned.
            return _names.Cast<IName>().TakeWhile(o => o != null).Select(o => new SpreadsheetName(o)).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

    }
}
