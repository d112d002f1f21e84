/*
 * Holds a free-text option shown in a text box, with the XML value attribute as both initial text
 * and default. SaveLastValue and ResetToLastValue store and restore the text. SetValue and those
 * methods need GetControl to have created the box first.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;

namespace EvmeNex.UIReader.Model
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    public class StringOpt : NamedField
    {

        private string _valueField;

        protected System.Windows.Forms.TextBox Control;

        private string _prevValue;

        [XmlAttribute("value")]
        public string Value
        {
            get { return this._valueField; }
            set { this._valueField = value; }
        }

        public override Control GetControl()
        {
            Control = new TextBox()
            {
                Anchor = AnchorStyles.Left | AnchorStyles.Top,
                AutoSize = true,
                ReadOnly = false,
                Text = this.Value
            };
            Control.KeyPress += delegate(Object sender, KeyPressEventArgs e)
            {
            };
            return Control;
        }

        public override void SaveLastValue()
        {
            _prevValue = Control.Text;
        }

        public override void ResetToLastValue()
        {
            Control.Text = _prevValue;
        }
        
        /// <summary>
        /// Before GetControl has run, this returns the configured Value instead of the box text.
        /// </summary>
        public override object CurrentValue { get { return Control == null ? (object)Value : (object)Control.Text; } }

        public override object Clone()
        {
            // Copies only the name and configured text; the control and the saved text are not
            // copied.
            return new StringOpt()
            {
                Name = this.Name.Clone() as string,
                Value = this.Value
            };
        }

        public override void  SetValue(object value)
        {
            try
            {
                // A value that is not a string makes the cast throw. The exception is caught and
                // logged, so the text stays as it was.
                Control.Text = (string)value;
            }
            catch(Exception e)
            {
                Debug.WriteLine("StringOpt.SetValue failed to parse value:" + e.Message);
            }
        }

        public override object DefaultValue { get { return Value; } }
    }
}
