/*
 * Read-write font settings of a range: style flags, a VCL TColor colour, integer size and face
 * name.
 */
using Borland.Vcl;

namespace EvmeNex.Table
{
    public interface IFont
    {
        bool Bold { get; set; }
        bool Italic { get; set; }
        bool Strikethrough { get; set; }
        bool Underline { get; set; }
        TColor Color { get; set; }
        int Size { get; set; }
        string FontName { get; set; }
    }
}
