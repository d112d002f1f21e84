/*
 * Three collapse modes, the first being None with value zero.
 */
namespace EvmeNex.Refedit
{
    public enum CollapseStyle
    {
        None, 
        CollapseFormAndFitCellSelector, 
        CollapseFormOnly
    }

}
