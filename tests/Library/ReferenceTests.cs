using System.Drawing;
using EvmeNex;
using EvmeNex.CoreHelper;
using EvmeNex.Table;
using Xunit;

namespace StatFi.Tests.Library
{
    public class ReferenceTests
    {
        /// <summary>
        /// A "!" or doubled quote inside quotes belongs to the sheet name. Empty brackets are kept
        /// as part of the sheet name. Line breaks anywhere are removed.
        /// </summary>
        [Theory]
        [InlineData("A1:B5", "", "", "A1:B5")]
        [InlineData("Data!A1", "", "Data", "A1")]
        [InlineData("'My Data'!A1:A9", "", "My Data", "A1:A9")]
        [InlineData("'Bob''s'!C3", "", "Bob's", "C3")]
        [InlineData("'a!b'!C3", "", "a!b", "C3")]
        [InlineData("'[Book 1.xlsx]Sheet 1'!A1:B2", "Book 1.xlsx", "Sheet 1", "A1:B2")]
        [InlineData("[Book1]Data!A1", "Book1", "Data", "A1")]
        [InlineData("[]Data!A1", "", "[]Data", "A1")]
        [InlineData("Da\r\nta!A1:\nA5", "", "Data", "A1:A5")]
        public void Reference_SplitsIntoWorkbookSheetAndAddress(string reference, string book, string sheet, string address)
        {
            var r = new RangeStruct(reference);
            Assert.Equal(new[] { book, sheet, address }, new[] { r.Workbook, r.Worksheet, r.Address });
        }

        /// <summary>
        /// Each quote is doubled and the whole name is wrapped in quotes. For example, "''" becomes
        /// four quotes inside an outer pair.
        /// </summary>
        [Theory]
        [InlineData("Data", "'Data'")]
        [InlineData("Bob's", "'Bob''s'")]
        [InlineData("''", "''''''")]
        public void SheetName_QuotedWithDoubledQuotes_AndUnquotedBack(string name, string quoted)
        {
            Assert.Equal(quoted, RangeStruct.QuoteWorksheetName(name, true));
            // Without the second argument, the name is doubled but not wrapped.
            Assert.Equal(quoted.Substring(1, quoted.Length - 2), RangeStruct.QuoteWorksheetName(name));
            Assert.Equal(name, RangeStruct.UnquoteWorksheetName(quoted));
            // Passing false strips the outer quotes but keeps the doubled ones.
            Assert.Equal(quoted.Substring(1, quoted.Length - 2), RangeStruct.UnquoteWorksheetName(quoted, false));
        }

        /// <summary>
        /// The workbook goes inside the sheet quotes. A workbook without a sheet gives the bare
        /// address.
        /// </summary>
        [Theory]
        [InlineData("'[Book1]Bob''s'!A1", true, true, "'[Book1]Bob''s'!A1")]
        [InlineData("'[Book1]Bob''s'!A1", true, false, "'Bob''s'!A1")]
        [InlineData("'[Book1]Bob''s'!A1", false, true, "A1")]
        [InlineData("Data!A1:B2", true, true, "'Data'!A1:B2")]
        public void ExternalAddress_QuotesSheetAndPutsWorkbookInside(string reference, bool sheet, bool book, string expected)
        {
            Assert.Equal(expected, new RangeStruct(reference).ExternalAddress(sheet, book));
        }

        /// <summary>
        /// Commas inside quoted sheet names never split. removeEmpty also drops entries that are
        /// only spaces or line breaks. Without it, those entries are kept, including the empty one
        /// after a trailing comma.
        /// </summary>
        [Theory]
        [InlineData("A1,C1", true, "A1|C1")]
        [InlineData("'a,b'!A1,C1", true, "'a,b'!A1|C1")]
        [InlineData("'Bob''s,x'!A1,'y'!B2", true, "'Bob''s,x'!A1|'y'!B2")]
        [InlineData("A1,, ,\r\nB2", true, "A1|B2")]
        [InlineData("A1,, ,B2,", false, "A1|| |B2|")]
        public void SplitSheetRefs_SplitsOnlyOutsideQuotes(string input, bool removeEmpty, string expected)
        {
            Assert.Equal(expected, string.Join("|", RangeStruct.SplitSheetRefs(input, ',', true, removeEmpty)));
        }

        /// <summary>
        /// The book is dropped and the sheet is always quoted. Setting columns rebuilds a
        /// whole-column range: columns 2..4 give B:D. An empty sheet gives no sheet prefix.
        /// </summary>
        [Theory]
        [InlineData("'[Book1]My Data'!A1:A5", "'My Data'!A1:A5", "My Data", 2, 4, "'My Data'!B:D")]
        [InlineData("Bob's!C1", "'Bob''s'!C1", "Bob's", 27, 28, "'Bob''s'!AA:AB")]
        [InlineData("Data!C1", "'Data'!C1", "", 7, 7, "G:G")]
        public void VariableReference_KeepsQuotedSheetWithoutBook_AndRebuildsFromColumns(string reference, string address, string sheet, int first, int last, string columns)
        {
            var v = new VariableRangeReference(false, reference);
            Assert.Equal(address, v.GetAddress());
            v.RangeSheet = sheet;
            v.RangeColumns = new Point(first, last);
            Assert.Equal(columns, v.GetAddress());
        }

        /// <summary>
        /// Letters count from 1 with no zero digit: 26 is Z, 27 is AA, 702 is ZZ, 703 is AAA, and
        /// 16384 is XFD.
        /// </summary>
        [Theory]
        [InlineData(1, 1, "A:A")]
        [InlineData(26, 27, "Z:AA")]
        [InlineData(52, 53, "AZ:BA")]
        [InlineData(702, 703, "ZZ:AAA")]
        [InlineData(16384, 16384, "XFD:XFD")]
        public void ColumnRange_UsesSpreadsheetLetters(int first, int last, string expected)
        {
            Assert.Equal(expected, TableHelper.GetColumnsRange(first, last));
        }

        /// <summary>
        /// Forbidden characters become "_". Outer spaces and apostrophes are trimmed. An empty or
        /// null name gives "Sheet". An index above 1 adds " (n)". The whole name is cut to 31
        /// characters: 26 letters plus " (12)" make 31. Row 9 is cut to 27 characters, then its
        /// trailing space is trimmed before " (3)" is added.
        /// </summary>
        [Theory]
        [InlineData("Descriptive Statistics", 1, "Descriptive Statistics")]
        [InlineData("a:b\\c/d?e*f[g]h", 1, "a_b_c_d_e_f_g_h")]
        [InlineData(" 'Bob's' ", 1, "Bob's")]
        [InlineData("", 1, "Sheet")]
        [InlineData(null, 1, "Sheet")]
        [InlineData("Results", 2, "Results (2)")]
        [InlineData("abcdefghijklmnopqrstuvwxyz0123456789", 1, "abcdefghijklmnopqrstuvwxyz01234")]
        [InlineData("abcdefghijklmnopqrstuvwxyz0123456789", 12, "abcdefghijklmnopqrstuvwxyz (12)")]
        [InlineData("abcdefghijklmnopqrstuvwxyz 0123456789", 3, "abcdefghijklmnopqrstuvwxyz (3)")]
        public void SheetName_MadeLegal(string raw, int index, string expected)
        {
            Assert.Equal(expected, Worksheet.GetValidName(raw, index));
        }
    }
}
