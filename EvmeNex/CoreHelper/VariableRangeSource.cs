namespace EvmeNex.CoreHelper
{
    /// <summary>
    /// Values of the dropdown box in SolsaVelOct2018 (STAT FI>Data>Variable properties->Variable given in the right hand side)
    /// </summary>
    public enum VariableRangeSource
    {
        Range = 0,
        Column = 1,
        NamedRange = 2,
        Manual = 3
    }


}
