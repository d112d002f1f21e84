/*
 * Base for objects that re-apply localized text when asked.
 */
namespace EvmeNex.UIReader.Model
{
    public abstract class Localizable
    {
        public abstract void SetLocalizableData();
    }
}
