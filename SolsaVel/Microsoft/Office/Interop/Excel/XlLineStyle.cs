// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Border line style.
    /// </summary>
    public enum XlLineStyle
    {
        xlContinuous = 1,
        xlLineStyleNone = -4142,
    }
}
