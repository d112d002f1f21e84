/*
 * Two enums with fixed numeric values: a license kind and a product code.
 */
namespace EvmeNex
{
    public enum AppLicenseType
    {

        LE = 0,
        FULL = 1,
        TRIAL = 2
    }
    public enum AppSKU
    {
        WSP = 0,
        WBS = 1,
        WXL = 2
    }
}
