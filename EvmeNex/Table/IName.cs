namespace EvmeNex.Table
{
    /// <summary>
    /// A workbook-level name together with the range it refers to.
    /// </summary>
    public interface IName
    {
        IRange Range { get; }
        string Name { get; set; }
        /// <summary>
        /// The name without a sheet scope prefix.
        /// </summary>
        string GetCleanName();
    }
}
