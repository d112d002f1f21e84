// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Marker of a series point.
    /// </summary>
    public enum XlMarkerStyle
    {
        xlMarkerStyleNone = -4142,
        xlMarkerStyleSquare = 1,
        xlMarkerStyleDiamond = 2,
        xlMarkerStyleTriangle = 3,
        xlMarkerStyleCircle = 8,
    }
}
