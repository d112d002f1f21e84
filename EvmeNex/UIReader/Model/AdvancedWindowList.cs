/*
 * Shows a drop-down list whose items come from the newline-separated Value attribute, with each
 * entry localized and possibly expanding into several items. Valueex is the default selected
 * index. The field's value is the selected index, not the item text. GetControl creates the combo
 * box and must run before SaveLastValue, ResetToLastValue, CurrentValue or SetValue, because all
 * of them read Control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Diagnostics;

namespace EvmeNex.UIReader.Model
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    public class AdvancedWindowList : NamedField
    {

        private string _valueField;
        private byte _valueexField;
        private int _prevValue;

        [XmlAttribute("value")]
        public string Value
        {
            get { return this._valueField; }
            set
            {
                // A literal backslash-n pair in the XML attribute becomes a real newline, so
                // "a\nb" later splits into two entries in AddValues.
                this._valueField = value.Replace("\\n", "\n");
            }
        }

        [XmlAttribute("valueex")]
        public byte Valueex
        {
            get { return this._valueexField; }
            set { this._valueexField = value; }
        }

        protected System.Windows.Forms.ComboBox Control { get; set; }

        public override Control GetControl()
        {
            Control = new ComboBox()
            {
                DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList,
                FormattingEnabled = true,
                AutoSize = true,
                Anchor = AnchorStyles.Left | AnchorStyles.Top
            };
            AddValues();
            // Clamps the default to the last item: with 3 items and Valueex 5 the index is 2.
            // Valueex is a byte, so it is never negative; with no items the index is -1, which
            // means no selection.
            Control.SelectedIndex = Math.Min(Control.Items.Count - 1, Valueex);
            // The width is measured only after AddValues, because GetOptWidth reads the items
            // already in the box.
            int w = GetOptWidth();

            // Both the drop-down and the closed box are at least as wide as the widest item, so no
            // item text is cut off.
            Control.DropDownWidth = w;
            Control.MinimumSize = new Size(w, 0);

            return Control;
        }
        protected virtual void AddValues()
        {
            string options = this.Value;
            // Empty entries are dropped, so consecutive newlines add no blank items.
            foreach(var key in options.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                // The localized text may itself hold newlines, so one key can add several items.
                string resStr = LocalizationHelper.GetLocalizedString(key);
                foreach(var s in resStr.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // s is never empty after RemoveEmptyEntries, so index 0 exists. Items that
                    // start with a lowercase letter get one leading space.
                    string item = char.IsLower(s, 0) ? " " + s : s;
                    Control.Items.Add(item);
                }
            }
        }

        private int GetOptWidth()
        {
            Graphics g = Control.CreateGraphics();
            Font f = Control.Font;
            // The scroll bar width is added only when the list has more items than
            // MaxDropDownItems.
            int scrollWidth = (Control.Items.Count > Control.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;
            int finalWidth = 0;
            foreach (var item in Control.Items)
            {
                string s = (item as string) ?? item.ToString();
                int w = (int)g.MeasureString(s, f).Width + scrollWidth;
                if (finalWidth < w)
                {
                    finalWidth = w;
                }
            }
            g.Dispose();
            // Adds 3 pixels of padding; with no items the result is 3.
            return finalWidth + 3;
        }

        public override void  SaveLastValue()
        {
            _prevValue = Control.SelectedIndex;
        }
        
        public override void  ResetToLastValue()
        {
            Control.SelectedIndex = _prevValue;
        }
        

        /// <summary>
        /// Returns the selected index as an int, which is -1 when nothing is selected.
        /// </summary>
        public override object CurrentValue { get { return Control.SelectedIndex; } }

        /// <summary>
        /// Copies only the XML-configured state; the control and the saved index are not carried
        /// over.
        /// </summary>
        public override object Clone()
        {
            return new AdvancedWindowList()
            {
                Name = this.Name.Clone() as string,
                Value = this.Value.Clone() as string,
                Valueex = this.Valueex
            };
        }

        public override void  SetValue(object value)
        {
            int index = -1;
            try
            {
                // The dynamic cast converts other boxed numeric types at runtime. Null or
                // non-numeric input throws and is caught, which leaves index at -1.
                index = (int)(dynamic)value;
            }
            catch
            {
                Debug.WriteLine("AdvancedWindowList.SetValue failed to parse value.");
            }
            // A negative index leaves the selection unchanged; an index that is too large is
            // clamped to the last item.
            if (index >= 0)
            {
                Control.SelectedIndex = Math.Min(Control.Items.Count - 1, index);
            }
        }

        public override object DefaultValue { get { return Valueex; } }
    }

}
