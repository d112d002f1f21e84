/*
 * Abstract base for an option field read from XML, with name, indent and platform attributes,
 * while subclasses supply the control, values and save or reset logic. AdvancedWindow fills fields
 * from preferences by Name, saves them on OK and resets them on every close.
 */
using System;
using System.Xml.Serialization;

namespace EvmeNex.UIReader.Model
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public abstract class NamedField : ICloneable
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Stored as a byte, so the indent attribute must be between 0 and 255.
        /// </summary>
        [XmlAttribute("indent")]
        public byte Indent { get; set; }

        public static readonly string INDENT_SYMBOL = " * ";

        public string _PlatformDisabled;

        [XmlAttribute("PlatformDisabled")]
        public string PlatformDisabled
        {
            get
            {
                return _PlatformDisabled;
            }
            set
            {
                _PlatformDisabled = value;
            }
        }

        public abstract System.Windows.Forms.Control GetControl();
        /// <summary>
        /// Since OK saves before the close that follows, a saved value survives the reset that
        /// ResetToLastValue then performs.
        /// </summary>
        public abstract void SaveLastValue();
        public abstract void ResetToLastValue();
        public abstract dynamic CurrentValue { get; }
        public abstract dynamic DefaultValue { get; }

        public abstract object Clone();

        public abstract void SetValue(object value);
    }
}
