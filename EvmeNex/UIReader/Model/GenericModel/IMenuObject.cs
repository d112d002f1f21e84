/*
 * Base menu contract: a settable name and the wrapped element of covariant type T.
 */
namespace EvmeNex.UIReader.Model.GenericModel
{
    public interface IMenuObject<out T>
    {
        string Name { get; set; }
        T Element { get; }
    }
}
