/*
 * Named integer field with optional bounds taken from the XML "minvalue" and "maxvalue"
 * attributes. The text setters parse the bounds into nullable ints, and GetControl builds a
 * NumericUpDown limited by them. Value itself is never changed to fit the bounds, only the
 * control's starting value. CurrentValue falls back to Value before GetControl runs, while
 * SaveLastValue, ResetToLastValue and SetValue need the control to exist.
 */
#region Directives

using System;
using System.Windows.Forms;

#endregion

namespace EvmeNex.UIReader.Model
{
    /// <remarks />
    [Serializable]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class NumberInt : NamedField
    {
        int valueField;

        /// <summary>
        /// Null when the attribute is absent or unparsable; the control then uses Int32.MaxValue as
        /// its maximum.
        /// </summary>
        int? _maxValue;

        string _maxValueText;

        /// <summary>
        /// Null when the attribute is absent or unparsable; the control then uses Int32.MinValue as
        /// its minimum.
        /// </summary>
        int? _minValue;

        string _minValueText;

        #region Properties

        /// <remarks />
        [System.Xml.Serialization.XmlAttributeAttribute("value")]
        public int Value
        {
            get
            {
                return valueField;
            }
            set
            {
                valueField = value;
            }
        }

        /// <remarks />
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int? MaxValue
        {
            get
            {
                return _maxValue;
            }
        }

        /// <remarks />
        [System.Xml.Serialization.XmlAttributeAttribute("maxvalue")]
        public string MaxValueText
        {
            get { return _maxValueText; }
            set
            {
                _maxValueText = value;
                int intResult;
                // For example, "100" gives 100, while "abc" or a missing attribute gives null.
                _maxValue = Int32.TryParse(_maxValueText, out intResult) ? intResult : (int?)null;
            }
        }

        /// <remarks />
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int? MinValue
        {
            get
            {
                return _minValue;
            }
        }

        /// <remarks />
        [System.Xml.Serialization.XmlAttributeAttribute("minvalue")]
        public string MinValueText
        {
            get { return _minValueText; }
            set
            {
                _minValueText = value;
                int intResult;
                _minValue = Int32.TryParse(_minValueText, out intResult) ? intResult : (int?)null;
            }
        }

        /// <summary>
        /// Null until GetControl runs.
        /// </summary>
        protected NumericUpDown Control;

        int _prevValue;

        #endregion

        #region Members

        public override Control GetControl()
        {
            // For example, with maxvalue "100" and Value 150, the control opens at 100 while Value
            // stays 150.
            Control = new NumericUpDown
            {
                Increment = 1,
                Anchor = AnchorStyles.Top | AnchorStyles.Left,
                AutoSize = true,
                ReadOnly = false,
                Maximum = MaxValue.HasValue ? MaxValue.Value : Int32.MaxValue,
                Minimum = MinValue.HasValue ? MinValue.Value : Int32.MinValue
            };
            // Assigning a value outside Minimum..Maximum throws in NumericUpDown, so the stored
            // value is brought within the bounds.
            Control.Value = Math.Min(Math.Max(Value, Control.Minimum), Control.Maximum);
            Control.KeyPress += (sender, e) =>
            {
            };
            return Control;
        }

        public override void SaveLastValue()
        {
            _prevValue = (int)Control.Value;
        }

        public override void ResetToLastValue()
        {
            Control.Value = _prevValue;
        }


        #endregion

        #region Methods

        public override Object CurrentValue
        {
            get
            {
                // Before a control exists, the XML value is returned as is, without clamping.
                if (Control == null)
                {
                    return Value;
                }
                return (Int32)Control.Value;
            }
        }

        public override Object Clone()
        {
            // Bounds are copied as text, so the setters parse them again. The control and saved
            // value are not copied.
            return new NumberInt
            {
                Name = Name.Clone() as String,
                MaxValueText = MaxValueText,
                MinValueText = MinValueText,
                Value = Value,
            };
        }


        public override void SetValue(Object value)
        {
            try
            {
                // The dynamic cast truncates fractions, so 2.7 becomes 2. A value outside the
                // control's bounds or one that cannot be converted throws, and the catch leaves
                // the control unchanged.
                Control.Value = (int)(dynamic)value;
            }
            catch
            {
                //Ei tartte, jos arvo ei muutu, mielenkiintoisempaa devaamisen kannalta, että jotakin ei näy
            }
        }

        public override Object DefaultValue
        {
            // Returns the XML value unclamped, even if it lies outside the bounds.
            get { return Value; }
        }
        #endregion
    }
}
