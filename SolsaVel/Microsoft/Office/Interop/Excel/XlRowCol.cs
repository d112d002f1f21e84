// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Whether chart series come from rows or columns.
    /// </summary>
    public enum XlRowCol
    {
        xlRows = 1,
        xlColumns = 2,
    }
}
