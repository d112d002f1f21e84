// Stands in for the VCL runtime of the Delphi statistics core (Borland.*, Core_Global_SheetTypes) and the core's
// namespaces that callers import but take nothing from.
namespace Borland.Delphi
{
    public struct AnsiString
    {
        private readonly string _s;
        public AnsiString(string s) { _s = s; }
        public static implicit operator AnsiString(string s) { return new AnsiString(s); }
        /// <summary>
        /// Keeps the .NET string exactly as given, with none of the conversion to single-byte
        /// characters that a Delphi AnsiString makes.
        /// </summary>
        public static implicit operator string(AnsiString a) { return a._s; }
        public override string ToString() { return _s; }
    }
}

namespace Borland.Vcl
{
    // Delphi colour layout 0x00BBGGRR.
    public enum TColor : int { clBlack = 0, clRed = 0x0000FF, clNavy = 0x800000, clWhite = 0xFFFFFF, clNone = 0x1FFFFFFF, clDefault = 0x20000000 }
}

namespace Borland.Vcl.Types
{
    public struct TPoint
    {
        public int X;
        public int Y;
        public TPoint(int x, int y) { X = x; Y = y; }
    }
}

namespace Borland.Vcl.Units
{
    public static class Math
    {
        /// <summary>
        /// Only the int overload is given here, while Delphi's Math unit also has Max for Int64 and
        /// floating-point values.
        /// </summary>
        public static int Max(int a, int b) { return a > b ? a : b; }
    }
}

namespace Borland.Vcl.Classes { public static class BorlandVclClassesAnchor { } }
namespace Borland.Vcl.Tokenizer { public static class BorlandVclTokenizerAnchor { } }
namespace Borland.Vcl.Units.Forms { public static class BorlandVclUnitsFormsAnchor { } }
namespace Borland.Vcl.Units.StatFactory { public static class BorlandVclUnitsStatFactoryAnchor { } }
namespace SchemeEditor { public static class SchemeEditorAnchor { } }
namespace StatPlus { public static class StatPlusAnchor { } }
namespace QuabeZoCore { public static class QuabeZoCoreAnchor { } }
namespace QuabeZo_Core.UIReader.Model { public static class QuabeZoCoreUIReaderModelAnchor { } }
namespace QuabeZo_Core.Units.Core_Global { public static class CoreGlobalAnchor { } }

namespace Core_Global_SheetTypes
{
    using Borland.Vcl;

    // Excel's XlBordersIndex values; the xlEdge* spellings are the same sides.
    public enum TXLSide { xlsLeft = 7, xlsTop = 8, xlsBottom = 9, xlsRight = 10,
        xlEdgeLeft = xlsLeft, xlEdgeTop = xlsTop, xlEdgeBottom = xlsBottom, xlEdgeRight = xlsRight }

    // Packed into bits 29-30 of a border value, so the values stay 0..3.
    public enum TXLSideLine : byte { xlsNone = 0, xlsSingle = 1, xlsDouble = 2, xlsThick = 3,
        bsNone = xlsNone, bsSingle = xlsSingle, bsDouble = xlsDouble, bsThick = xlsThick }

    public struct TXLSideBorder
    {
        public TColor Color;
        public TXLSideLine Line;
    }

    public enum TXLHorzAlign : byte { taLeftJustify = 0, taRightJustify = 1, taCenter = 2,
        haLeft = taLeftJustify, haRight = taRightJustify, haCenter = taCenter }

    public enum TXLVertAlign : byte { xlVAlignTop = 0, xlVAlignBottom = 1, xlVAlignCenter = 2 }
}
