namespace EvmeNex
{
    /// <summary>
    /// Column letters for one-based column numbers.
    /// </summary>
    public static class TableHelper
    {
        /// <summary>
        /// 1 gives A, 26 gives Z, 27 gives AA.
        /// </summary>
        public static string GetColumnName(int col)
        {
            var name = "";
            for (; col > 0; col = (col - 1) / 26)
                name = (char)('A' + (col - 1) % 26) + name;
            return name;
        }

        /// <summary>
        /// Relative whole-column range: 2 to 4 gives B:D, and a single column 7 gives G:G.
        /// </summary>
        public static string GetColumnsRange(int first, int last)
        {
            return GetColumnName(first) + ":" + GetColumnName(last);
        }
    }
}
