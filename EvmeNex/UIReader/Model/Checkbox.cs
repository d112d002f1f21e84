/*
 * Represents a boolean option shown as a check box. The XML value attribute gives both the initial
 * checked state and the default value. SaveLastValue and ResetToLastValue store and restore the
 * checked state. Those two methods and SetValue need GetControl to have run first.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;


namespace EvmeNex.UIReader.Model
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    public class Checkbox : NamedField
    {

        private bool _valueField;

        [XmlIgnore]
        protected CheckBox Control;

        private bool _prevValue;

        [XmlAttribute("value")]
        public bool Value
        {
            get { return this._valueField; }
            set { this._valueField = value; }
        }

        public override Control GetControl()
        {
            // Uses the nested subclass so that keyboard focus also triggers the check box's mouse
            // enter and leave handling.
            Control = new FocusableCheckBox()
            {
                Checked = this.Value,
                Anchor = AnchorStyles.Left | AnchorStyles.Top
            };
            return Control;
        }

        public override void  SaveLastValue()
        {
            _prevValue = Control.Checked;
        }
        
        public override void  ResetToLastValue()
        {
            Control.Checked = _prevValue;
        }
        
        /// <summary>
        /// Before GetControl has run, this falls back to the configured Value instead of the
        /// control's state.
        /// </summary>
        public override object CurrentValue { get { return Control == null ? (object)Value : (object)Control.Checked; } }

        public override object Clone()
        {
            return new Checkbox()
            {
                Name = this.Name.Clone() as string,
                Value = this.Value
            };
        }

        public override void  SetValue(object value)
        {
            // Any value that is not a boxed bool is ignored silently.
            if (value is bool)
            {
                Control.Checked = (bool)value;
            }
        }

        public override object DefaultValue { get { return Value; } }

        /// <summary>
        /// Raises the base mouse-enter and mouse-leave handlers when focus enters or leaves, so
        /// tabbing through the form gives the same appearance as hovering with the mouse.
        /// </summary>
        private class FocusableCheckBox : CheckBox
        {
            protected override void OnEnter(EventArgs e)
            {
                base.OnEnter(e);
                base.OnMouseEnter(e);
            }

            protected override void OnLeave(EventArgs e)
            {
                base.OnLeave(e);
                base.OnMouseLeave(e);
            }
        } 
    }

}
