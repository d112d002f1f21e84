// Stands in for the Delphi statistics core's analysis engine: runs the analyses of the menu XML on the dialog's data
// and writes tables, cell formats and charts into BufIO.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Borland.Vcl;
using Borland.Vcl.Types;
using Core_Global_SheetTypes;
using QuabeZo_Core.Units;

namespace QuabeZo_Core
{
    public class TStatPlusCore
    {
        // Menu action ids (mainmenu.xml).
        const int DescriptiveStatisticsId = 1001;
        const int CompareGroupsId = 1002;

        // Packed border values: line style in bits 29-30, colour (black) in the rest.
        const long ThinLine = (long)TXLSideLine.xlsSingle << 29;
        const long DoubleLine = (long)TXLSideLine.xlsDouble << 29;
        const long HeaderFill = 0xF2F2F2;
        const int Bold = 1, Italic = 2;

        public TChartsCombinedType IOChartCombined;
        public readonly TBufIO BufIO = new TBufIO();

        // Returns 1 on success; 0 with the reason in BufIO's messages when the input cannot be computed.
        public int RunAnalysisById(int id)
        {
            BufIO.Clear();
            int actionId = id - Core_Global_Main.AnalysisOffset;
            switch (actionId)
            {
                case DescriptiveStatisticsId: return DescriptiveStatistics();
                case CompareGroupsId: return CompareGroups();
            }
            return Fail("sta.err.unknown", actionId);
        }

        public void Free()
        {
            BufIO.Clear();
        }

        #region Analyses

        // Variables: [0] numeric variables (VarRange, multi), [1] hypothesized mean (Cell, optional).
        // Options: [0] skewness and kurtosis (checkbox), [1] percentile (numberint), [2] trim percent (number), [3] title (string).
        int DescriptiveStatistics()
        {
            string[] labels;
            double[][] columns = NumericColumns(0, out labels);
            double mu0 = Var(1).DataCell;
            bool extended = Convert.ToBoolean(Opt(0).ValueBool ?? true);
            int pctl = Convert.ToInt32(Opt(1).ValueInt ?? 25);
            double trim = Convert.ToDouble(Opt(2).ValueDouble ?? 5.0);
            string title = Convert.ToString(Opt(3).ValueString);
            if (columns.Length == 0)
                return Fail("sta.err.novars");
            for (int j = 0; j < columns.Length; j++)
                if (columns[j].Length < 2)
                    return Fail("sta.err.fewvalues", labels[j], columns[j].Length, 2);
            if (trim < 0 || trim >= 50)
                return Fail("sta.err.option", L("desc.opt.trim"), trim);

            double level = Core_Global_Main.CorePreferences.ConfidenceLevel;
            var rows = new List<KeyValuePair<string, Func<double[], double>>>
            {
                Row(L("sta.out.mean"), Mean),
                Row(L("sta.out.se"), x => StdDev(x) / Math.Sqrt(x.Length)),
                Row(L("sta.out.ci.low", Percent(level)), x => Mean(x) - TInv((1 + level) / 2, x.Length - 1) * StdDev(x) / Math.Sqrt(x.Length)),
                Row(L("sta.out.ci.high", Percent(level)), x => Mean(x) + TInv((1 + level) / 2, x.Length - 1) * StdDev(x) / Math.Sqrt(x.Length)),
                Row(L("sta.out.median"), x => Percentile(x, 50)),
                Row(L("sta.out.pctl", pctl), x => Percentile(x, pctl)),
                Row(L("sta.out.pctl", 100 - pctl), x => Percentile(x, 100 - pctl)),
                Row(L("sta.out.trim", trim.ToString(CultureInfo.InvariantCulture)), x => TrimmedMean(x, trim)),
                Row(L("sta.out.sd"), StdDev),
                Row(L("sta.out.var"), x => Math.Pow(StdDev(x), 2)),
                Row(L("sta.out.min"), x => x.Min()),
                Row(L("sta.out.max"), x => x.Max()),
                Row(L("sta.out.range"), x => x.Max() - x.Min()),
                Row(L("sta.out.sum"), x => x.Sum())
            };
            if (extended)
            {
                rows.Add(Row(L("sta.out.skew"), Skewness));
                rows.Add(Row(L("sta.out.kurt"), Kurtosis));
            }

            int width = columns.Length + 1;
            Title(0, string.IsNullOrEmpty(title) ? L("ui.menuitem.id.1001.label") : title, width);
            Header(1, new[] { L("sta.out.variable") }.Concat(labels).ToArray());
            BufIO.SetString(2, 0, L("sta.out.n"));
            for (int j = 0; j < columns.Length; j++)
                BufIO.SetInt(2, j + 1, columns[j].Length);
            for (int i = 0; i < rows.Count; i++)
            {
                BufIO.SetString(i + 3, 0, rows[i].Key);
                for (int j = 0; j < columns.Length; j++)
                    BufIO.SetFloat(i + 3, j + 1, rows[i].Value(columns[j]), TIONumStyle.nsFloat);
            }
            int last = rows.Count + 2;
            Borders(last, width, TOutCellParam.opBottomLine, ThinLine);
            BufIO.SetParam(2, 1, TOutCellParam.opFreeze, 0);

            if (!double.IsNaN(mu0))
            {
                int r = last + 2;
                Title(r, L("sta.out.ttest", mu0.ToString(CultureInfo.InvariantCulture)), 5);
                Header(r + 1, new[] { L("sta.out.variable"), L("sta.out.meandiff"), L("sta.out.t"), L("sta.out.df"), L("sta.out.p") });
                for (int j = 0; j < columns.Length; j++)
                {
                    double[] x = columns[j];
                    double t = (Mean(x) - mu0) / (StdDev(x) / Math.Sqrt(x.Length));
                    double p = 2 * (1 - TCdf(Math.Abs(t), x.Length - 1));
                    BufIO.SetString(r + 2 + j, 0, labels[j]);
                    BufIO.SetFloat(r + 2 + j, 1, Mean(x) - mu0, TIONumStyle.nsFloat);
                    BufIO.SetFloat(r + 2 + j, 2, t, TIONumStyle.nsFloat);
                    BufIO.SetInt(r + 2 + j, 3, x.Length - 1);
                    PValue(r + 2 + j, 4, p, level);
                }
                Borders(r + 1 + columns.Length, 5, TOutCellParam.opBottomLine, ThinLine);
                Note(r + 2 + columns.Length, L("sta.out.signote", Percent(1 - level)));
            }
            return 1;
        }

        // Variables: [0] values (VarRange), [1] group of each value (VarRangeText), row by row.
        // Options: [0] chart (list: bars with data points, bars only, none), [1] bar width in percent (number).
        int CompareGroups()
        {
            string[] labels;
            double[][] valueColumns = RawColumns(0, out labels);
            string[][] groupColumns = Var(1).DataValuesStr;
            int chartKind = Convert.ToInt32(Opt(0).ValueInt ?? 0);
            double barWidth = Convert.ToDouble(Opt(1).ValueDouble ?? 60.0);
            if (valueColumns.Length == 0 || groupColumns == null || groupColumns.Length == 0 || groupColumns[0] == null)
                return Fail("sta.err.novars");
            double[] values = valueColumns[0];
            string[] groups = groupColumns[0];
            if (values.Length != groups.Length)
                return Fail("sta.err.rows", values.Length, groups.Length);

            // Groups in order of first appearance; rows without a group are left out.
            var names = new List<string>();
            var members = new List<List<double>>();
            for (int i = 0; i < values.Length; i++)
            {
                string g = (groups[i] ?? "").Trim();
                if (g.Length == 0)
                    continue;
                int k = names.IndexOf(g);
                if (k < 0)
                {
                    names.Add(g);
                    members.Add(new List<double>());
                    k = names.Count - 1;
                }
                members[k].Add(values[i]);
            }
            var data = new List<double[]>();
            for (int k = names.Count - 1; k >= 0; k--)
            {
                double[] x = HandleMissing(members[k].ToArray());
                if (x.Length == 0)
                    names.RemoveAt(k);
                else
                    data.Insert(0, x);
            }
            int n = data.Sum(x => x.Length);
            if (data.Count < 2)
                return Fail("sta.err.groups", data.Count);
            if (n <= data.Count)
                return Fail("sta.err.fewvalues", labels[0], n, data.Count + 1);

            double level = Core_Global_Main.CorePreferences.ConfidenceLevel;
            double grand = data.SelectMany(x => x).Average();
            double ssb = data.Sum(x => x.Length * Math.Pow(Mean(x) - grand, 2));
            double ssw = data.Sum(x => x.Sum(v => Math.Pow(v - Mean(x), 2)));
            int dfb = data.Count - 1, dfw = n - data.Count;
            double f = ssb / dfb / (ssw / dfw);
            double p = FSurvival(f, dfb, dfw);

            Title(0, L("ui.menuitem.id.1002.label") + ": " + labels[0], 7);
            Header(1, new[] { L("sta.out.group"), L("sta.out.n"), L("sta.out.mean"), L("sta.out.sd"), L("sta.out.se"),
                L("sta.out.ci.low", Percent(level)), L("sta.out.ci.high", Percent(level)) });
            for (int k = 0; k < data.Count; k++)
            {
                double[] x = data[k];
                double se = StdDev(x) / Math.Sqrt(x.Length);
                double half = x.Length < 2 ? double.NaN : TInv((1 + level) / 2, x.Length - 1) * se;
                BufIO.SetString(k + 2, 0, names[k]);
                BufIO.SetInt(k + 2, 1, x.Length);
                BufIO.SetFloat(k + 2, 2, Mean(x), TIONumStyle.nsFloat);
                BufIO.SetFloat(k + 2, 3, StdDev(x), TIONumStyle.nsFloat);
                BufIO.SetFloat(k + 2, 4, se, TIONumStyle.nsFloat);
                BufIO.SetFloat(k + 2, 5, Mean(x) - half, TIONumStyle.nsFloat);
                BufIO.SetFloat(k + 2, 6, Mean(x) + half, TIONumStyle.nsFloat);
            }
            Borders(data.Count + 1, 7, TOutCellParam.opBottomLine, ThinLine);

            int r = data.Count + 3;
            Title(r, L("sta.out.anova"), 6);
            Header(r + 1, new[] { L("sta.out.source"), L("sta.out.ss"), L("sta.out.df"), L("sta.out.ms"), L("sta.out.f"), L("sta.out.p") });
            BufIO.SetString(r + 2, 0, L("sta.out.between"));
            BufIO.SetFloat(r + 2, 1, ssb, TIONumStyle.nsFloat);
            BufIO.SetInt(r + 2, 2, dfb);
            BufIO.SetFloat(r + 2, 3, ssb / dfb, TIONumStyle.nsFloat);
            BufIO.SetFloat(r + 2, 4, f, TIONumStyle.nsFloat);
            PValue(r + 2, 5, p, level);
            BufIO.SetString(r + 3, 0, L("sta.out.within"));
            BufIO.SetFloat(r + 3, 1, ssw, TIONumStyle.nsFloat);
            BufIO.SetInt(r + 3, 2, dfw);
            BufIO.SetFloat(r + 3, 3, ssw / dfw, TIONumStyle.nsFloat);
            BufIO.SetString(r + 4, 0, L("sta.out.total"));
            BufIO.SetFloat(r + 4, 1, ssb + ssw, TIONumStyle.nsFloat);
            BufIO.SetInt(r + 4, 2, n - 1);
            Borders(r + 4, 6, TOutCellParam.opTopLine, ThinLine);
            Borders(r + 4, 6, TOutCellParam.opBottomLine, DoubleLine);
            Note(r + 5, L("sta.out.signote", Percent(1 - level)));
            BufIO.SetParam(2, 1, TOutCellParam.opFreeze, 0);

            if (chartKind == 0 || chartKind == 1)
            {
                var series = new List<TCoreChartSeries>
                {
                    new TCoreChartSeries
                    {
                        SeriesClass = TSeriesClass.scBar, Title = L("sta.out.mean"), Color = TColor.clNavy,
                        StyleSizeParam = (int)Math.Round(barWidth),
                        ValuesX = Enumerable.Range(1, data.Count).Select(i => (double)i).ToArray(),
                        ValuesY = data.Select(Mean).ToArray()
                    }
                };
                if (chartKind == 0)
                    series.Add(new TCoreChartSeries
                    {
                        SeriesClass = TSeriesClass.scScatter, StylesScatter = TScatterStyle.ssNoLines, StyleMarkers = TChartMarkerStyle.msCircle,
                        Title = L("sta.out.observations"), Color = TColor.clRed,
                        ValuesX = data.SelectMany((x, k) => x.Select(v => k + 1.0)).ToArray(),
                        ValuesY = data.SelectMany(x => x).ToArray()
                    });
                BufIO.AddChart(new TBufChartRec
                {
                    ChartSeries = series.ToArray(), Position = new TPoint(8, 1), Size = new TPoint(7, 16),
                    Title = L("sta.out.chart.title"), LegendVisible = true, CategoryLabels = names.ToArray()
                });
            }
            return 1;
        }

        #endregion

        #region Input

        static TDataInputVariable Var(int i)
        {
            var vars = Core_Global_Main.DataInput.Variables;
            return i < vars.Length ? vars[i] : new TDataInputVariable { DataCell = double.NaN };
        }

        static AdvOptValue Opt(int i)
        {
            var opts = Core_Global_Main.DataInput.AdvOpts;
            return i < opts.Length ? opts[i] : new AdvOptValue();
        }

        // The columns of a numeric variable as read (NaN for missing cells), with a name for each.
        static double[][] RawColumns(int i, out string[] labels)
        {
            var v = Var(i);
            double[][] columns = v.DataValues ?? (double.IsNaN(v.DataCell) ? new double[0][] : new[] { new[] { v.DataCell } });
            labels = columns.Select((c, j) => v.DataLabels != null && j < v.DataLabels.Length && !string.IsNullOrEmpty(v.DataLabels[j])
                ? v.DataLabels[j] : L("sta.out.var.n", j + 1)).ToArray();
            return columns;
        }

        static double[][] NumericColumns(int i, out string[] labels)
        {
            return RawColumns(i, out labels).Select(HandleMissing).ToArray();
        }

        // Missing values (NaN) are left out, or replaced by the mean of the others, as the preferences say.
        static double[] HandleMissing(double[] x)
        {
            double[] present = x.Where(v => !double.IsNaN(v)).ToArray();
            if (Core_Global_Main.CorePreferences.Rec.MissingValuesHandling != 1 || present.Length == 0)
                return present;
            double mean = present.Average();
            return x.Select(v => double.IsNaN(v) ? mean : v).ToArray();
        }

        #endregion

        #region Output

        int Fail(string key, params object[] args)
        {
            BufIO.AddMessage(L(key, args));
            return 0;
        }

        // Localized text with %s / %d replaced by the arguments in turn.
        static string L(string key, params object[] args)
        {
            string text = Core_Str_Lingua.__(key, false, "");
            foreach (object a in args)
            {
                int at = text.IndexOf("%s", StringComparison.Ordinal);
                int d = text.IndexOf("%d", StringComparison.Ordinal);
                if (at < 0 || (d >= 0 && d < at)) at = d;
                if (at < 0) break;
                text = text.Substring(0, at) + Convert.ToString(a, CultureInfo.InvariantCulture) + text.Substring(at + 2);
            }
            return text;
        }

        static string Percent(double fraction)
        {
            return (fraction * 100).ToString("0.##", CultureInfo.InvariantCulture) + "%";
        }

        static KeyValuePair<string, Func<double[], double>> Row(string label, Func<double[], double> statistic)
        {
            return new KeyValuePair<string, Func<double[], double>>(label, statistic);
        }

        void Title(int row, string text, int width)
        {
            BufIO.SetString(row, 0, text);
            BufIO.SetParam(row, 0, TOutCellParam.opMergeRow, width);
            BufIO.SetParam(row, 0, TOutCellParam.opFontStyle, Bold);
            BufIO.SetParam(row, 0, TOutCellParam.opFontSize, 2);
        }

        void Header(int row, string[] texts)
        {
            for (int c = 0; c < texts.Length; c++)
            {
                BufIO.SetString(row, c, texts[c]);
                BufIO.SetParam(row, c, TOutCellParam.opFontStyle, Bold);
                BufIO.SetParam(row, c, TOutCellParam.opFillColor, HeaderFill);
                BufIO.SetParam(row, c, TOutCellParam.opAlignHorz, (long)(c == 0 ? TXLHorzAlign.taLeftJustify : TXLHorzAlign.taCenter));
                BufIO.SetParam(row, c, TOutCellParam.opAlignVert, (long)TXLVertAlign.xlVAlignCenter);
                BufIO.SetParam(row, c, TOutCellParam.opTopLine, ThinLine);
                BufIO.SetParam(row, c, TOutCellParam.opBottomLine, ThinLine);
            }
        }

        void Borders(int row, int width, TOutCellParam side, long line)
        {
            for (int c = 0; c < width; c++)
                BufIO.SetParam(row, c, side, line);
        }

        // Probabilities below the significance level are shown in red.
        void PValue(int row, int col, double p, double level)
        {
            BufIO.SetFloat(row, col, p, TIONumStyle.nsProb);
            if (p < 1 - level)
                BufIO.SetParam(row, col, TOutCellParam.opFontColor, (long)TColor.clRed);
        }

        void Note(int row, string text)
        {
            BufIO.SetString(row, 0, text);
            BufIO.SetParam(row, 0, TOutCellParam.opFontStyle, Italic);
            BufIO.SetParam(row, 0, TOutCellParam.opFontSize, -1);
        }

        #endregion

        #region Statistics

        static double Mean(double[] x) { return x.Average(); }

        static double StdDev(double[] x)
        {
            if (x.Length < 2) return double.NaN;
            double m = Mean(x);
            return Math.Sqrt(x.Sum(v => (v - m) * (v - m)) / (x.Length - 1));
        }

        // Linear interpolation between the order statistics, as Excel's PERCENTILE.INC.
        static double Percentile(double[] x, double percent)
        {
            double[] s = x.OrderBy(v => v).ToArray();
            double h = (s.Length - 1) * percent / 100;
            int lo = (int)Math.Floor(h);
            return lo + 1 < s.Length ? s[lo] + (h - lo) * (s[lo + 1] - s[lo]) : s[lo];
        }

        // Mean after cutting the given percentage of the values (rounded down) from each end.
        static double TrimmedMean(double[] x, double percent)
        {
            int cut = (int)Math.Floor(x.Length * percent / 100);
            return x.OrderBy(v => v).Skip(cut).Take(x.Length - 2 * cut).Average();
        }

        static double Skewness(double[] x)
        {
            int n = x.Length;
            double m = Mean(x), s = StdDev(x);
            if (n < 3 || s == 0) return double.NaN;
            return n / ((n - 1.0) * (n - 2.0)) * x.Sum(v => Math.Pow((v - m) / s, 3));
        }

        // Excess kurtosis, as Excel's KURT.
        static double Kurtosis(double[] x)
        {
            double n = x.Length, m = Mean(x), s = StdDev(x);
            if (n < 4 || s == 0) return double.NaN;
            return n * (n + 1) / ((n - 1) * (n - 2) * (n - 3)) * x.Sum(v => Math.Pow((v - m) / s, 4))
                - 3 * (n - 1) * (n - 1) / ((n - 2) * (n - 3));
        }

        static double LogGamma(double z)
        {
            double[] c = { 676.5203681218851, -1259.1392167224028, 771.32342877765313, -176.61502916214059,
                12.507343278686905, -0.13857109526572012, 9.9843695780195716e-6, 1.5056327351493116e-7 };
            z -= 1;
            double a = 0.99999999999980993, t = z + 7.5;
            for (int i = 0; i < c.Length; i++)
                a += c[i] / (z + i + 1);
            return 0.5 * Math.Log(2 * Math.PI) + (z + 0.5) * Math.Log(t) - t + Math.Log(a);
        }

        // Regularized incomplete beta function I_x(a, b), by its continued fraction.
        static double BetaI(double a, double b, double x)
        {
            if (x <= 0) return 0;
            if (x >= 1) return 1;
            if (x > (a + 1) / (a + b + 2))
                return 1 - BetaI(b, a, 1 - x);
            double front = Math.Exp(LogGamma(a + b) - LogGamma(a) - LogGamma(b) + a * Math.Log(x) + b * Math.Log(1 - x)) / a;
            double f = 1, c = 1, d = 0;
            for (int i = 0; i <= 300; i++)
            {
                int m = i / 2;
                double num = i == 0 ? 1 : i % 2 == 0
                    ? m * (b - m) * x / ((a + 2 * m - 1) * (a + 2 * m))
                    : -(a + m) * (a + b + m) * x / ((a + 2 * m) * (a + 2 * m + 1));
                d = 1 + num * d;
                d = 1 / (Math.Abs(d) < 1e-300 ? 1e-300 : d);
                c = 1 + num / c;
                if (Math.Abs(c) < 1e-300) c = 1e-300;
                f *= c * d;
                if (Math.Abs(1 - c * d) < 1e-15) break;
            }
            return front * (f - 1);
        }

        // Student's t distribution function.
        static double TCdf(double t, double df)
        {
            if (double.IsNaN(t)) return double.NaN;
            double tail = 0.5 * BetaI(df / 2, 0.5, df / (df + t * t));
            return t >= 0 ? 1 - tail : tail;
        }

        // Quantile of Student's t for p above 0.5, by bisection.
        static double TInv(double p, double df)
        {
            if (df < 1) return double.NaN;
            double lo = 0, hi = 1e4;
            for (int i = 0; i < 100; i++)
            {
                double mid = (lo + hi) / 2;
                if (TCdf(mid, df) < p) lo = mid; else hi = mid;
            }
            return (lo + hi) / 2;
        }

        // Upper tail probability of the F distribution.
        static double FSurvival(double f, double df1, double df2)
        {
            if (double.IsNaN(f) || double.IsInfinity(f)) return double.IsNaN(f) ? double.NaN : 0;
            return BetaI(df2 / 2, df1 / 2, df2 / (df2 + df1 * f));
        }

        #endregion
    }
}
