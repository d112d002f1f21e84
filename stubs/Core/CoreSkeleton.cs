using System;
namespace Borland.Delphi {
    public struct AnsiString {
        private readonly string _s;
        public AnsiString(string s) { _s = s; }
        public static implicit operator AnsiString(string s) { return new AnsiString(s); }
        public static implicit operator string(AnsiString a) { return a._s; }
        public override string ToString() { return _s; }
    }
}
namespace Borland.Vcl { public enum TColor : int { clBlack = 0, clWhite = 0xFFFFFF, clNone = 0x1FFFFFFF, clDefault = 0x20000000 } }
namespace Borland.Vcl.Classes { public static class BorlandVclClassesAnchor { } }
namespace Borland.Vcl.Tokenizer { public static class BorlandVclTokenizerAnchor { } }
namespace Borland.Vcl.Types { public struct TPoint { public int X; public int Y; public TPoint(int x, int y) { X = x; Y = y; } } }
namespace Borland.Vcl.Units { public static class Math { public static int Max(int a, int b) { return a > b ? a : b; } } }
namespace Borland.Vcl.Units.Forms { public static class BorlandVclUnitsFormsAnchor { } }
namespace Borland.Vcl.Units.StatFactory { public static class BorlandVclUnitsStatFactoryAnchor { } }
namespace SchemeEditor { public static class SchemeEditorAnchor { } }
namespace StatPlus { public static class StatPlusAnchor { } }
namespace QuabeZoCore { public static class QuabeZoCoreAnchor { } }
namespace QuabeZo_Core.UIReader.Model { public static class QuabeZoCoreUIReaderModelAnchor { } }
namespace QuabeZo_Core.Units.Core_Global { public static class CoreGlobalAnchor { } }
namespace StatFi_Core { public static class StatFiCoreAnchor { } }
namespace StatFi_Core.Units {
    public static class Core_Str_Lingua {
        public static string __(string key, bool onlyIfExists, string defValue) { return onlyIfExists ? defValue : key; }
        public static bool LinguaOpen(string languageName) { return true; }
    }
}
namespace Core_Global_SheetTypes {
    using Borland.Vcl;
    public enum TXLSide { xlsLeft = 7, xlsTop = 8, xlsBottom = 9, xlsRight = 10,
        xlEdgeLeft = xlsLeft, xlEdgeTop = xlsTop, xlEdgeBottom = xlsBottom, xlEdgeRight = xlsRight }
    public enum TXLSideLine : byte { xlsNone = 0, xlsSingle = 1, xlsDouble = 2, xlsThick = 3,
        bsNone = xlsNone, bsSingle = xlsSingle, bsDouble = xlsDouble, bsThick = xlsThick }
    public struct TXLSideBorder { public TColor Color; public TXLSideLine Line; }
    public enum TXLHorzAlign : byte { taLeftJustify = 0, taRightJustify = 1, taCenter = 2,
        haLeft = taLeftJustify, haRight = taRightJustify, haCenter = taCenter }
    public enum TXLVertAlign : byte { xlVAlignTop = 0, xlVAlignBottom = 1, xlVAlignCenter = 2 }
}
namespace QuabeZo_Core {
    using Borland.Vcl;
    using Borland.Vcl.Types;
    public enum TIONumStyle { nsGeneral, nsFloat, nsProb }                       // placeholder members
    public enum TOutCellType { otFloat, otInt, otString }
    public enum TOutCellParam { opClearCell, opFreeze, opLeftLine, opTopLine, opBottomLine, opRightLine,
        opMergeRow, opMergeCol, opFillColor, opFontColor, opFontSize, opFontStyle, opAlignHorz, opAlignVert, opUsePercentStyle }
    public enum TSeriesClass { scScatter, scBar }
    [Flags] public enum TScatterStyle { ssNone = 0, ssNoLines = 1, ssNoPoints = 2, ssSmooth = 4, ssDashed = 8, ssLargeMarker = 16 }
    public enum TChartMarkerStyle { msNone, msCircle, msDiamond, msSquare, msTriangle }
    public enum TChartsCombinedType { ctNone, ctAll }
    public enum TDataInputType { diData = 0, diDataValues, diDataValuesStr }
    public enum TDataInputAdvOptions { aoBoolean, aoInteger, aoDouble, aoStringSelector, aoAnsiString }
    public struct AdvOptValue { public TDataInputAdvOptions AdvOptType; public object ValueBool; public object ValueInt; public object ValueDouble; public object ValueString; }
    public struct TDataInputVariable {
        public TDataInputType InputType; public string ValueReference; public bool FlagRequired; public double DataCell;
        public string[] DataLabels; public double[][] DataValues; public string[][] DataValuesStr; }
    public class TDataInput { public TDataInputVariable[] Variables = new TDataInputVariable[0]; public AdvOptValue[] AdvOpts = new AdvOptValue[0]; }
    public struct TCorePreferencesRec {
        public string SheetDefFontName; public int SheetDefFontSize; public int Alpha_Idx; public bool HideTrailZeros; public bool ScientificNotation;
        public bool ShowProbsAsPercent; public int DecimalPlaces; public int MissingValuesHandling; public string LangUI; }
    public class TCorePreferences {
        public TCorePreferencesRec Rec;
        public TCorePreferencesRec GetPreferencesAsRec() { return Rec; }
        public string GetStyleJSONStr(TIONumStyle s) { return "{\"style\":\"" + s + "\"}"; }
        public string GetStyleFormatter(TIONumStyle s) { return ""; }
    }
    public struct TOutCellValueRec { public int Row; public int Col; public TOutCellType CellType; public double ValueFloat; public int ValueInt; public string ValueString; }
    public struct TOutCellParamRec { public int Row; public int Col; public TOutCellParam WParam; public long Value; }
    public class TCoreChartSeries { public TSeriesClass SeriesClass; public TScatterStyle StylesScatter; public TChartMarkerStyle StyleMarkers;
        public string Title = ""; public TColor Color; public int StyleSizeParam; public double[] ValuesX = new double[0]; public double[] ValuesY = new double[0]; }
    public class TBufChartRec { public TCoreChartSeries[] ChartSeries = new TCoreChartSeries[0]; public TPoint Position; public TPoint Size;
        public string Title = ""; public bool LegendVisible; public string[] CategoryLabels = new string[0]; }
    public class TBufIO {
        public int GetValuesCount() { return 0; } public TOutCellValueRec GetValue(int i) { return default(TOutCellValueRec); }
        public int GetParamsCount() { return 0; } public TOutCellParamRec GetParam(int i) { return default(TOutCellParamRec); }
        public int GetChartsCount() { return 0; } public TBufChartRec GetChart(int i) { return null; }
        public string GetMessages() { return ""; } }
    public class TStatPlusCore {
        public TChartsCombinedType IOChartCombined; public readonly TBufIO BufIO = new TBufIO();
        public int RunAnalysisById(int id) { return 1; } public void Free() { } }
}
namespace QuabeZo_Core.Units {
    public static class Core_Global_Main { public static TCorePreferences CorePreferences = new TCorePreferences(); public static TDataInput DataInput = new TDataInput(); }
    public static class QuabeZo_Core { public static bool StatTool_Init(TCorePreferencesRec prefs, int flags, string seed) { return true; } }
    public static class Core_UI_Win6_ModelGLM { public static bool PrepareGLMInteractions() { return true; } }
}
