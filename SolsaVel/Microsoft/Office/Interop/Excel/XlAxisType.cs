// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Axis type.
    /// </summary>
    public enum XlAxisType
    {
        xlCategory = 1,
        xlValue = 2,
        xlSeriesAxis = 3,
    }
}
