/*
 * Maps a SpreadsheetGear font onto the program's font interface. Style flags and the name pass
 * straight through, and Helper converts between the library color and the VCL TColor. Underline
 * and size are narrowed on the way: underline becomes a yes/no flag and size becomes a whole
 * number.
 */
using SpreadsheetGear;
using Borland.Vcl;


namespace Standalone.Table
{
    public class Font : EvmeNex.Table.IFont
    {
        private readonly IFont _font;

        public bool Bold
        {
            get
            {
                return _font.Bold;
            }
            set
            {
                _font.Bold = value;
            }
        }

        public bool Italic
        {
            get
            {
                return _font.Italic;
            }
            set
            {
                _font.Italic = value;
            }
        }

        public bool Strikethrough
        {
            get
            {
                return _font.Strikethrough;
            }
            set
            {
                _font.Strikethrough = value;
            }
        }

        public bool Underline
        {
            get
            {
                // Any underline style other than None reads as underlined; the setter writes
                // only Single or None.
                return _font.Underline != UnderlineStyle.None;
            }
            set
            {
                _font.Underline = value ? UnderlineStyle.Single : UnderlineStyle.None;
            }
        }

        public int Size
        {
            get
            {
                // The cast truncates, so a 10.5-point font reads as 10, and writing that value
                // back changes the font.
                return (int)_font.Size;
            }
            set
            {
                _font.Size = value;
            }
        }

        public string FontName
        {
            get
            {
                return _font.Name;
            }
            set
            {
                _font.Name = value;
            }
        }

        public TColor Color
        {
            get
            {
                // Uses the same Helper conversion pair as Interior and Series, one direction for
                // reading and one for writing.
                return Helper.ToTColor(_font.Color);
            }
            set
            {
                _font.Color = Helper.ToColor(value);
            }
        }

        public Font(IFont font)
        {
            _font = font;
        }
    }
}
