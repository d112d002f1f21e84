/*
 * Named decimal field read from the XML "value" attribute and edited in a NumericUpDown. Setting
 * ValueText parses it into the nullable Value. GetControl creates the control, and it must run
 * before SaveLastValue, ResetToLastValue, CurrentValue or SetValue, all of which read _control.
 * Values are held as decimal but CurrentValue returns a Double.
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
    public class Number : NamedField
    {
        decimal? valueField;

        string valueText;

        NumericUpDown _control;

        double _prevValue;


        #region Properties

        /// <remarks />
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public decimal? Value
        {
            get
            {
                return valueField;
            }
        }

        /// <remarks />
        [System.Xml.Serialization.XmlAttributeAttribute("value")]
        public string ValueText
        {
            get
            {
                return valueText;
            }
            set
            {
                valueText = value;
                decimal decimalResult;
                // Parsing uses the current culture; null or unparsable text leaves Value null
                // rather than failing.
                valueField = Decimal.TryParse(valueText, out decimalResult) ? decimalResult : (decimal?)null;
            }
        }

        #endregion
        #region Members
        public override Control GetControl()
        {
            // One decimal place, matching the 0.1 Increment, so the arrows' steps are shown.
            _control = new NumericUpDown
            {
                Increment = 0.1m,
                Anchor = AnchorStyles.Top | AnchorStyles.Left,
                DecimalPlaces = 1,
                ReadOnly = false,
                Maximum = decimal.MaxValue,
                Minimum = Decimal.MinValue,
                AutoSize = true
            };
            // A missing or unparsable value starts the control at 0.
            _control.Value = (decimal)(Value != null ? Value : 0);
            return _control;
        }

        public override void SaveLastValue()
        {
            // The snapshot goes through double, and ResetToLastValue restores it by converting
            // back to decimal.
            _prevValue = (double)_control.Value;
        }

        public override void ResetToLastValue()
        {
            _control.Value = (decimal)_prevValue;
        }


        #endregion

        #region Methods

        public override Object CurrentValue
        {
            get
            {
                // Returned as a boxed Double, while DefaultValue returns a decimal.
                return (Double)_control.Value;
            }
        }

        public override Object Clone()
        {
            // Throws when Name is null, since Clone is called on it.
            return new Number { Name = Name.Clone() as String, ValueText = ValueText };
        }

        public override void SetValue(Object value)
        {
            try
            {
                // Any failure of the dynamic conversion, for example a null or a string, is
                // swallowed and leaves the control unchanged.
                _control.Value = (decimal)(dynamic)value;
            }
            catch
            {
            }
        }

        public override Object DefaultValue
        {
            // Falls back to 0 when the XML value was missing or unparsable.
            get { return Value.HasValue ? Value : 0; }
        }

        #endregion
    }
}
