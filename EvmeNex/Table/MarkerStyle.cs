/*
 * Marker style enum whose only member, None, has the value zero.
 */
namespace EvmeNex.Table
{
    public enum MarkerStyle
    {
        None
    }
}
