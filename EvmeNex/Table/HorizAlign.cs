namespace EvmeNex.Table
{
    /// <summary>
    /// Optinos for alignments of texts in cell
    /// </summary>
    public enum HorizAlign
    {
        /// <summary>
        /// Displays text aligned to the right side of the cell when the text is left-to-right, and aligned to the left side of the cell when right-to-left. Defaults to Left for versions of Excel prior to Excel97. This member cannot be used in Excel4 macros.
        /// </summary>
        General,
        /// <summary>
        /// Text is left aligned in the cell
        /// </summary>
        Left,
        /// <summary>
        /// Text is center aligned in the cell
        /// </summary>
        Center,
        /// <summary>
        /// Text is right aligned in the cell
        /// </summary>
        Right,
        /// <summary>
        /// Text is repeated to fill the cell
        /// </summary>
        Fill,
        /// <summary>
        ///  Text is justified in the cell
        /// </summary>
        Justify,
        /// <summary>
        /// Text is center-justified across a series of cells
        /// </summary>
        CenterAcrossSelection,
        /// <summary>
        /// Text is distributed to fill the width of the cell
        /// </summary>
        Distributed
    }
}
