/*
 * Write-only border style for one side, obtained through IRange.GetBorder.
 */
using Core_Global_SheetTypes;

namespace EvmeNex.Table
{
    public interface IBorder
    {
        TXLSideBorder Style { set; }
    }
}
