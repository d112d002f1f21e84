// Stands in for the Delphi statistics core: its records, enums, preferences and the output buffer (BufIO)
// that the result parser reads.
using System;
using System.Collections.Generic;
using System.Text;
using Borland.Vcl;
using Borland.Vcl.Types;

namespace QuabeZo_Core
{
    public enum TIONumStyle { nsFloat, nsProb }
    public enum TOutCellType { otFloat, otInt, otString }
    public enum TOutCellParam { opClearCell, opFreeze, opLeftLine, opTopLine, opBottomLine, opRightLine,
        opMergeRow, opMergeCol, opFillColor, opFontColor, opFontSize, opFontStyle, opAlignHorz, opAlignVert, opUsePercentStyle }
    public enum TSeriesClass { scScatter, scBar }
    [Flags] public enum TScatterStyle { ssNone = 0, ssNoLines = 1, ssNoPoints = 2, ssSmooth = 4, ssDashed = 8, ssLargeMarker = 16 }
    public enum TChartMarkerStyle { msNone, msCircle, msDiamond, msSquare, msTriangle }
    public enum TChartsCombinedType { ctNone, ctAll }
    public enum TDataInputType { diData = 0, diDataValues, diDataValuesStr }
    public enum TDataInputAdvOptions { aoBoolean, aoInteger, aoDouble, aoStringSelector, aoAnsiString }

    // Values arrive boxed from the dialog's fields (bool, int, double, string).
    public struct AdvOptValue
    {
        public TDataInputAdvOptions AdvOptType;
        public object ValueBool;
        public object ValueInt;
        public object ValueDouble;
        public object ValueString;
    }

    public struct TDataInputVariable
    {
        public TDataInputType InputType;
        public string ValueReference;
        public bool FlagRequired;
        public double DataCell;
        public string[] DataLabels;
        public double[][] DataValues;
        public string[][] DataValuesStr;
    }

    public class TDataInput
    {
        public TDataInputVariable[] Variables = new TDataInputVariable[0];
        public AdvOptValue[] AdvOpts = new AdvOptValue[0];
    }

    public struct TCorePreferencesRec
    {
        public string SheetDefFontName;
        public int SheetDefFontSize;
        // 1-based index into the confidence levels of the sta.ci_level list.
        public int Alpha_Idx;
        public bool HideTrailZeros;
        public bool ScientificNotation;
        public bool ShowProbsAsPercent;
        public int DecimalPlaces;
        // Index of the opts.missing list: 0 leaves out missing values, 1 replaces them by the mean.
        public int MissingValuesHandling;
        public string LangUI;
    }

    public class TCorePreferences
    {
        static readonly double[] ConfidenceLevels = { 0.90, 0.95, 0.99 };

        public TCorePreferencesRec Rec = new TCorePreferencesRec
        {
            SheetDefFontName = "Arial", SheetDefFontSize = 10, Alpha_Idx = 2, DecimalPlaces = 4, LangUI = "English"
        };

        public TCorePreferencesRec GetPreferencesAsRec() { return Rec; }

        internal double ConfidenceLevel
        {
            get { return ConfidenceLevels[Math.Min(Math.Max(Rec.Alpha_Idx, 1), ConfidenceLevels.Length) - 1]; }
        }

        public string GetStyleJSONStr(TIONumStyle style) { return "{\"style\":\"" + style + "\"}"; }

        // Probabilities shown as percent keep a fixed format; the parser appends the "%".
        public string GetStyleFormatter(TIONumStyle style)
        {
            int d = Math.Min(Math.Max(Rec.DecimalPlaces, 0), 15);
            string f = d == 0 ? "0" : "0." + new string(Rec.HideTrailZeros ? '#' : '0', d);
            if (style == TIONumStyle.nsProb && Rec.ShowProbsAsPercent)
                return d <= 2 ? "0" : "0." + new string(Rec.HideTrailZeros ? '#' : '0', d - 2);
            return Rec.ScientificNotation ? f + "E+00" : f;
        }
    }

    public struct TOutCellValueRec
    {
        public int Row;
        public int Col;
        public TOutCellType CellType;
        public double ValueFloat;
        public int ValueInt;
        public string ValueString;
    }

    public struct TOutCellParamRec
    {
        public int Row;
        public int Col;
        public TOutCellParam WParam;
        public long Value;
    }

    public class TCoreChartSeries
    {
        public TSeriesClass SeriesClass;
        public TScatterStyle StylesScatter;
        public TChartMarkerStyle StyleMarkers;
        public string Title = "";
        public TColor Color;
        public int StyleSizeParam;
        public double[] ValuesX = new double[0];
        public double[] ValuesY = new double[0];
    }

    public class TBufChartRec
    {
        public TCoreChartSeries[] ChartSeries = new TCoreChartSeries[0];
        // X is the column and Y the row, in cells.
        public TPoint Position;
        public TPoint Size;
        public string Title = "";
        public bool LegendVisible;
        public string[] CategoryLabels = new string[0];
    }

    public class TBufIO
    {
        readonly List<TOutCellValueRec> values = new List<TOutCellValueRec>();
        readonly List<TOutCellParamRec> cellParams = new List<TOutCellParamRec>();
        readonly List<TBufChartRec> charts = new List<TBufChartRec>();
        readonly StringBuilder messages = new StringBuilder();

        public int GetValuesCount() { return values.Count; }
        public TOutCellValueRec GetValue(int i) { return values[i]; }
        public int GetParamsCount() { return cellParams.Count; }
        public TOutCellParamRec GetParam(int i) { return cellParams[i]; }
        public int GetChartsCount() { return charts.Count; }
        public TBufChartRec GetChart(int i) { return charts[i]; }
        public string GetMessages() { return messages.ToString(); }

        internal void AddMessage(string text)
        {
            if (messages.Length > 0) messages.Append(Environment.NewLine);
            messages.Append(text);
        }

        internal void SetString(int row, int col, string text)
        {
            values.Add(new TOutCellValueRec { Row = row, Col = col, CellType = TOutCellType.otString, ValueString = text });
        }

        internal void SetInt(int row, int col, int value)
        {
            values.Add(new TOutCellValueRec { Row = row, Col = col, CellType = TOutCellType.otInt, ValueInt = value, ValueString = "" });
        }

        internal void SetFloat(int row, int col, double value, TIONumStyle style)
        {
            values.Add(new TOutCellValueRec { Row = row, Col = col, CellType = TOutCellType.otFloat, ValueFloat = value,
                ValueString = Units.Core_Global_Main.CorePreferences.GetStyleJSONStr(style) });
            if (style == TIONumStyle.nsProb && !double.IsNaN(value))
                SetParam(row, col, TOutCellParam.opUsePercentStyle, 0);
        }

        internal void SetParam(int row, int col, TOutCellParam param, long value)
        {
            cellParams.Add(new TOutCellParamRec { Row = row, Col = col, WParam = param, Value = value });
        }

        internal void AddChart(TBufChartRec chart) { charts.Add(chart); }

        internal void Clear()
        {
            values.Clear();
            cellParams.Clear();
            charts.Clear();
            messages.Clear();
        }
    }
}
