using System.Collections.Generic;

namespace EvmeNex.Table
{
    /// <summary>
    /// The defined names of a workbook or sheet; only enumeration is needed.
    /// </summary>
    public interface INamesCollection : IEnumerable<IName>
    {
    }
}
