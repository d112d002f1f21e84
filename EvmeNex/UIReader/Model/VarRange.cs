/*
 * Defines a data-input field for numeric variables that turns the user's reference into a
 * TDataInputVariable. If constants are allowed and the reference parses as a number, that number
 * is returned directly. Otherwise every referenced range becomes one labelled array of doubles.
 * Non-numeric cells become NaN, which is kept or dropped according to writenan. Ranges that yield
 * no values are removed from the result.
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
    public class VarRange : FieldRange
    {
        protected override string GetWaterMarkKey()
        {
            return Multi ? "in.numvars" : "in.numvar";
        }

        protected override bool AllowVariableListButton()
        {
            return true;
        }

        protected override bool AllowRefeditButton()
        {
            return true;
        }

        /// <summary>
        /// Typing is allowed only when constant substitution is enabled, which matches the numeric
        /// shortcut in GetData.
        /// </summary>
        protected override bool AllowKeyboardInput()
        {
            return ConstSubstitute;
        }

        /// <summary>
        /// When no range is found and the field is optional, it returns a diDataValues result with
        /// an empty reference and no data arrays.
        /// </summary>
        public override TDataInputVariable GetData(DataInputForm form, ref int varIndex, bool writenan)
        {
            TDataInputVariable res = new TDataInputVariable()
            {
                ValueReference = DataField.ReferenceText,
                DataCell = double.NaN,
                FlagRequired = Required
            };

            double val;
            if (ConstSubstitute && double.TryParse(DataField.ReferenceText, out val))
            {
                res.InputType = TDataInputType.diData;
                res.DataCell = val;
                return res;
            }

            res.InputType = TDataInputType.diDataValues;
            bool rangeHasLabel = true;
            List<IRange> ranges = GetFieldRange(rangeHasLabel, form.PrimaryWorkbook);
            if (ranges.Count == 0)
            {
                if (!Required)
                {
                    res.ValueReference = string.Empty;
                    return res;
                }
            }

            bool hasLabel = form.diLabelsInFirstRow.Checked;
            res.DataLabels = new string[ranges.Count];
            res.DataValues = new double[ranges.Count][];
            int cnt = 0;

            for (int i = 0; i < ranges.Count; i++)
            {
                if (ranges[i] != null)
                {
                    IRange r = ranges[i];
                    bool multipleRows;
                    var name = GetRangeName(hasLabel, r, out multipleRows);

                    // The first cell is treated as a label only when the labels option is checked
                    // and GetRangeName does not report multiple rows.
                    bool skipFirstRow = multipleRows ? false : hasLabel;

                    // Cell count minus the label cell; it is used only as the list's starting
                    // capacity.
                    uint initialLength = (uint)r.CellsCount - (skipFirstRow ? (uint)1 : (uint)0);
                    List<double> dataRow = new List<double>((int)initialLength);
                    var rangeValues = (System.Collections.IEnumerable)(dynamic)r.Cells.Value;

                    if (rangeValues != null)
                    {
                        double dataValue = double.NaN;
                        int valueCount = 0;
                        foreach (var item in rangeValues)
                        {
                            if (skipFirstRow)
                            {
                                skipFirstRow = false;
                                continue;
                            }
                            dataValue = double.NaN;

                            // Doubles are used as they are, other values are parsed from their
                            // text, and null or unparsable cells become NaN.
                            if (item != null)
                            {
                                try
                                {
                                    if (item is double)
                                        dataValue = (double)item;
                                    else if (!double.TryParse(item.ToString(), out dataValue))
                                        dataValue = Double.NaN;
                                }
                                catch
                                {
                                    dataValue = double.NaN;
                                }
                            }

                            if (writenan || !Double.IsNaN(dataValue))
                            {
                                dataRow.Add(dataValue);
                                ++valueCount;
                            }
                        }
                        // Ranges that keep no values get no slot, so cnt counts only the filled
                        // slots in DataLabels and DataValues.
                        if (valueCount > 0)
                        {
                            if (valueCount < initialLength)
                                dataRow.Take(valueCount);

                            res.DataLabels[cnt] = name;
                            double[] final = dataRow.ToArray();

                            res.DataValues[cnt] = final;
                            ++cnt;
                        }
                    }
                }
            }

            // Example: three ranges where the second has no numbers and writenan is false give cnt
            // = 2, and both arrays are shrunk to two entries; if cnt is 0, an exception carries
            // the localized message and the reference.
            if (cnt == 0)
            {
                throw new Exception(LocalizationHelper.__("sta.data.read_err.range") + DataField.ReferenceText);
            }
            if(cnt < ranges.Count)
            {
                Array.Resize(ref res.DataValues, cnt);
                Array.Resize(ref res.DataLabels, cnt);
            }
            return res;
        }
    }
}
