/*
 * Parses Excel-style references of the form [Book]Sheet!Address into workbook, worksheet and
 * address strings, and rebuilds them as quoted external addresses. Sheet-name helpers add or
 * remove enclosing apostrophes and double or undouble apostrophes inside the name. SplitSheetRefs
 * breaks a delimited list of references apart without splitting inside quoted sheet names.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace EvmeNex
{ 
    public class RangeStruct
    {
        #region Variables

        public string Address;
        public string Worksheet;
        public string Workbook;

        #endregion

        #region Constructors

        public static readonly string QuoteCharSheet = "'";
        public static readonly string DoubleQuoteCharSheet = QuoteCharSheet+QuoteCharSheet;
        #endregion

        /// <summary>
        /// Inner apostrophes are always doubled; external adds the enclosing ones. For example,
        /// Bob's gives 'Bob''s' when external and Bob''s when not.
        /// </summary>
        public static string QuoteWorksheetName(string name, bool external = false)
        {
            string extSepChar = external ? QuoteCharSheet : "";

            return extSepChar + name.Replace(QuoteCharSheet, DoubleQuoteCharSheet) + extSepChar;
        }

        public static string UnquoteWorksheetName(string name, bool removeDoubles=true)
        {
            // With doubles removed, 'Bob''s' gives Bob's; with removeDoubles false it gives
            // Bob''s. An unquoted name is returned as is.
            if (IsQuoted(name))
            {
                string retval = name.Substring(1, name.Length - 2);
                if (!removeDoubles)
                    return retval;
                return retval.Replace(DoubleQuoteCharSheet, QuoteCharSheet);
            }
            else return name;
        }

        public static bool IsQuoted(string name)
        {
            return (name.StartsWith(QuoteCharSheet) && name.EndsWith(QuoteCharSheet));
        }
        
        public RangeStruct(string Reference)
        {
            // Line breaks are removed first so a reference pasted across lines still parses.
            Reference = Reference.Replace("\r", "").Replace("\n", "");
            // The last "!" separates the address, so a "!" inside the sheet part stays there. For
            // example, '[B.xlsx]My Sheet'!A1:B2 gives the sheet part '[B.xlsx]My Sheet' and the
            // address A1:B2. Without any "!", the whole text is the address.
            int pos = Reference.LastIndexOf("!", StringComparison.InvariantCultureIgnoreCase);
            Workbook = string.Empty;
            Worksheet = pos < 0 ? string.Empty : Reference.Substring(0, pos);
            Address = pos < 0 ? Reference : Reference.Substring(Worksheet.Length + 1);

            if (pos > -1)
            {
                if (IsQuoted(Worksheet))
                {
                    Worksheet = UnquoteWorksheetName(Worksheet, true);
                }

                // For the example above, the unquoted [B.xlsx]My Sheet splits into Workbook B.xlsx
                // and Worksheet My Sheet.
                if (Worksheet.StartsWith("["))
                {
                    int endpos = Worksheet.IndexOf("]", StringComparison.InvariantCultureIgnoreCase);
                    // endpos must exceed 1, so "[]Sheet" with an empty book name is left unsplit.
                    if (endpos > 1)
                    {
                        Workbook = Worksheet.Substring(1, endpos - 1);
                        Worksheet = Worksheet.Substring(endpos + 1);
                    }
                }
            }
        }

        #region Methods
        
        /// <summary>
        /// With IncludeSheet the sheet is always wrapped in apostrophes with inner ones doubled,
        /// and the book goes inside the quotes. For example, book B.xlsx, sheet S and address A1
        /// with both flags give '[B.xlsx]S'!A1.
        /// </summary>
        public string ExternalAddress(bool IncludeSheet, bool IncludeBook)
        {
            string address = Address;
            string worksheet = Worksheet;
            if (IncludeBook && (Workbook.Length > 0))
                worksheet = "[" + Workbook + "]" + worksheet;
            if (IncludeSheet)
                address = "'" + EvmeNex.RangeStruct.QuoteWorksheetName(worksheet, false) + "'!" + address;
            return address;
        }

        /// <summary>
        /// A delimiter splits only outside quotes; for example "'a,b'!A1,C2" with ',' gives
        /// 'a,b'!A1 and C2. Two adjacent apostrophes are an escaped apostrophe: they do not toggle
        /// quoting and are kept as two when PreserveDoubleQuotes, otherwise as one. With
        /// RemoveEmpty, line breaks are stripped and blank pieces are dropped.
        /// </summary>
        public static List<string> SplitSheetRefs(string input, char Delimiter, bool PreserveDoubleQuotes = true, bool RemoveEmpty = true)
        {
            char SingleQuote = '\'';
            bool InQuotes = false;
            StringBuilder sb = new StringBuilder();
            List<string> ret = new List<string>();
            char[] chs = input.ToCharArray();
            for (int i = 0; i < chs.Length; i++)
            {
                char ch = chs[i];
                bool flush = false;
                if ((ch == Delimiter) && (!InQuotes))
                    flush = true;
                else
                {
                    sb.Append(ch);
                    if (ch == SingleQuote)
                        if ((i != chs.Length - 1) && (chs[i + 1] == SingleQuote))
                        {
                            if (PreserveDoubleQuotes) sb.Append(chs[i + 1]);
                            i++;
                        }
                        else
                            InQuotes = !InQuotes;
                }
                if (flush)
                {
                    if ((sb.Length > 0) || !RemoveEmpty)
                        ret.Add(sb.ToString());
                    sb = new StringBuilder();
                    InQuotes = false;
                }
            }
            // The trailing piece is always added, even when empty; it is removed below only if
            // RemoveEmpty.
            ret.Add(sb.ToString());
            if (RemoveEmpty)
            {
                for (int j = 0; j < ret.Count; j++)
                    ret[j] = ret[j].Replace("\r", "").Replace("\n", "");
                ret.RemoveAll(string.IsNullOrWhiteSpace);
            }
            return ret;
        }
        #endregion
    }
}
