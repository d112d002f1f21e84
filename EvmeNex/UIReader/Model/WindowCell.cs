/*
 * Form field model, read from XML, for a single number typed straight into the field. The
 * variable-list and refedit buttons are turned off and keyboard input is allowed. The defvalue
 * attribute is the field's starting text, and GetData later parses whatever text is there as a
 * double.
 */
using QuabeZo_Core;
using System;
using System.Windows.Forms;
using Borland.Delphi;

namespace EvmeNex.UIReader.Model
{
    /// <summary>
    /// Model for windowcell element of XML
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    [System.ComponentModel.DesignerCategory("code")]
    public class WindowCell : Field
    {
        [System.Xml.Serialization.XmlAttribute("defvalue")]
        public string DefValue { get; set; }

        protected override string GetWaterMarkKey()
        {
            return "in.num";
        }

        protected override bool AllowVariableListButton()
        {
            return false;
        }

        protected override bool AllowRefeditButton()
        {
            return false;
        }

        protected override bool AllowKeyboardInput()
        {
            return true;
        }

        protected override void CreateFieldButtonsAndDescr(DataInputForm form, System.Collections.Generic.List<Control> description, TableLayoutPanel panel, int formWidthDelta)
        {
            base.CreateFieldButtonsAndDescr(form, description, panel, formWidthDelta);
            // This overwrites any reference text the base call left with the defvalue attribute.
            DataField.ReferenceText = this.DefValue;
        }

        public override TDataInputVariable GetData(DataInputForm form, ref int varIndex, bool writenan)
        {
            TDataInputVariable result = new TDataInputVariable();
            result.ValueReference = (AnsiString)DataField.ReferenceText;
            result.DataLabels = new[] { "" };
            double cell;
            // TryParse uses the current culture, so "2.5" fails where the decimal separator is a
            // comma and leads to NaN.
            if (double.TryParse(DataField.ReferenceText, out cell))
                result.DataCell = cell;
            else
            {
                // NaN marks text that could not be parsed, including empty text. Only a Required
                // field turns it into an exception, and that message uses the localized label.
                result.DataCell = double.NaN;
                if (this.Required)
                    throw new Exception(LocalizationHelper.__(this.Label) + " cannot equal " + DataField.ReferenceText);
            }
            return result;
        }
    }
}
