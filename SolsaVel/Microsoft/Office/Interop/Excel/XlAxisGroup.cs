// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Primary or secondary axis group.
    /// </summary>
    public enum XlAxisGroup
    {
        xlPrimary = 1,
        xlSecondary = 2,
    }
}
