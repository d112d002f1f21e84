/*
 * Wraps a SpreadsheetGear defined name, exposing its name for reading and renaming, and the range
 * it refers to, if any.
 */
namespace Standalone.Table
{
    public class SpreadsheetName : EvmeNex.Table.IName
    {
        private readonly SpreadsheetGear.IName _name;

        public EvmeNex.Table.IRange Range
        {
            get
            {
                // A null reference, or any exception while resolving it, gives null, so callers
                // only need to check for null instead of catching.
                try
                {
                    var rng = _name.RefersToRange;
                    if (rng != null)
                    {
                        return new SpreadsheetRange(rng);
                    }
                    return null;
                }
                catch
                {
                    return null;    
                }
                
            }
        }

        public string Name
        {
            get
            {
                return _name.Name;
            }
            set
            {
                _name.Name = value;
            }
        }

        /// <summary>
        /// A sheet-scoped name "Sheet1!Name" gives "Name".
        /// </summary>
        public string GetCleanName()
        {
            // A name without '!' is returned whole, because LastIndexOf gives -1 and the substring
            // then starts at 0.
            return Name.Substring(Name.LastIndexOf('!') + 1);
        }

        public SpreadsheetName(SpreadsheetGear.IName name)
        {
            _name = name;
        }
    }
}
