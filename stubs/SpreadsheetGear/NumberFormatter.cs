// Stands in for the SpreadsheetGear component: display text of a cell value under an Excel number format.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SpreadsheetGear.Model
{
    internal static class NumberFormatter
    {
        private static readonly Dictionary<string, ExcelNumberFormat.NumberFormat> Cache = new Dictionary<string, ExcelNumberFormat.NumberFormat>();

        public static string Format(object value, string format)
        {
            if (value == null)
                return "";
            if (value is bool)
                return (bool)value ? "TRUE" : "FALSE";
            if (!(value is double))
                return value.ToString();
            var d = (double)value;
            if (double.IsNaN(d) || double.IsInfinity(d))
                return "#NUM!";
            ExcelNumberFormat.NumberFormat nf;
            lock (Cache)
                if (!Cache.TryGetValue(format ?? "General", out nf))
                    Cache[format ?? "General"] = nf = new ExcelNumberFormat.NumberFormat(format ?? "General");
            if (!nf.IsValid || format == "@" || string.Equals(format, "General", StringComparison.OrdinalIgnoreCase))
                return General(d);
            return nf.Format(d, CultureInfo.CurrentCulture);
        }

        // Excel's General: up to 11 significant characters, scientific for very large or small numbers.
        private static string General(double d)
        {
            var a = Math.Abs(d);
            if (a != 0 && (a >= 1e11 || a < 1e-9))
                return d.ToString("0.#####E+00", CultureInfo.CurrentCulture);
            var s = d.ToString("G10", CultureInfo.CurrentCulture);
            return s.Contains("E") ? d.ToString("0.##########", CultureInfo.CurrentCulture) : s;
        }
    }
}
