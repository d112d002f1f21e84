/*
 * Text-variable input field for data-input forms. It takes no keyboard input and reads each
 * referenced worksheet range into a column of strings. GetData gets the ranges from the form's
 * primary workbook. For each range, the form's labels-in-first-row checkbox decides whether the
 * first cell is a label. The label and values go into DataLabels and DataValuesStr at the same
 * index as the range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using QuabeZo_Core;
using EvmeNex.Table;

namespace EvmeNex.UIReader.Model
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    public class VarRangeText : FieldRange
    {
        protected override string GetWaterMarkKey()
        {
            return "in.txtvar";
        }

        protected override bool AllowVariableListButton()
        {
            return true;
        }

        protected override bool AllowRefeditButton()
        {
            return true;
        }

        protected override bool AllowKeyboardInput()
        {
            return false;
        }

        /// <summary>
        /// Reads text variables: each range becomes one column of cell strings, using the same
        /// label rule as the numeric reader.
        /// </summary>
        public override TDataInputVariable GetData(DataInputForm form, ref int varIndex, bool writenan)
        {
            // DataCell is never set again in this method, so it stays NaN for text input.
            TDataInputVariable res = new TDataInputVariable()
            {
                ValueReference = DataField.ReferenceText,
                DataCell = double.NaN,
                FlagRequired = Required
            };

            res.InputType = TDataInputType.diDataValuesStr;

            bool rangeHasLabel = true;
            // Unlike the numeric reader, ranges with no value array leave null entries, and the
            // arrays are never shrunk.
            List<IRange> ranges = GetFieldRange(rangeHasLabel, form.PrimaryWorkbook);

            bool hasLabel = form.diLabelsInFirstRow.Checked;
            res.DataLabels = new string[ranges.Count];
            res.DataValuesStr = new string[ranges.Count][];
            for (int i = 0; i < ranges.Count; i++)
            {

                IRange r = ranges[i];
                bool multipleRows;
                var name = GetRangeName(hasLabel, r, out multipleRows);

                // A range that GetRangeName reports as spanning several rows keeps its first cell
                // as data; otherwise the labels checkbox decides. For example, a 10-cell column
                // with labels checked gives initialLength 9, and its first cell is skipped.
                bool skipFirstRow = multipleRows ? false : hasLabel;

                uint initialLength = (uint)r.CellsCount - (skipFirstRow ? (uint)1 : (uint)0);
                List<string> dataRow = new List<string>((int)initialLength);
                var rangeValues = (System.Collections.IEnumerable)(dynamic)r.Cells.Value;

                if (rangeValues != null)
                {
                    string dataValue = String.Empty;
                    int valueCount = 0;
                    foreach (var item in rangeValues)
                    {
                        // The flag is cleared after the first item, so only that one cell is
                        // dropped as the label.
                        if (skipFirstRow)
                        {
                            skipFirstRow = false;
                            continue;
                        }
                        dataValue = "";

                        // Non-null cells of any type, numbers included, are stored as their
                        // ToString text.
                        if (item != null)
                            dataValue = item.ToString();

                        // Empty and null cells are kept as "" only when writenan is set.
                        if (writenan || !String.IsNullOrEmpty(dataValue))
                        {
                            dataRow.Add(dataValue);
                            ++valueCount;
                        }
                    }
                    if (valueCount < initialLength)
                        dataRow.Take(valueCount);

                    // The label and array are written even when every cell was skipped, which
                    // gives an empty value array rather than a missing column.
                    res.DataLabels[i] = name;
                    string[] final = dataRow.ToArray();

                    res.DataValuesStr[i] = final;
                }
            }
            return res;
        }
    }
}
