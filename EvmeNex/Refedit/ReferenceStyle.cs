namespace EvmeNex.Refedit
{
    /// <summary>
    /// Defines the styles available to reference selections.
    /// </summary>
    public enum ReferenceStyle
    {
        /// <summary>
        /// Default, this parameter shows absolute cell references.
        /// </summary>
        Absolute, 
        /// <summary>
        /// This parameter shows relative row reference and absolute 
        /// column reference.
        /// </summary>
        RowRelative, 
        /// <summary>
        /// Fhis parameter shows relative column reference and absolute 
        /// row reference.
        /// </summary>
        ColumnRelative, 
        /// <summary>
        /// This parameter shows relative cell reference's
        /// both column and row reference.
        /// </summary>
        Relative
    }
}
