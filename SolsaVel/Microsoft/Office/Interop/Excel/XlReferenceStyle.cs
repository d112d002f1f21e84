// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Address style.
    /// </summary>
    public enum XlReferenceStyle
    {
        xlA1 = 1,
        xlR1C1 = -4150,
    }
}
