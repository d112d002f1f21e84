// Stands in for the spreadsheet work of the native import/export library: run by libdorvenexio64.dll as
// "DorveNexIO.exe tojson|fromjson|csv <file>" (.spjs JSON on stdout/stdin) or "convert <from> <to>" (through soffice).
// The .spjs JSON: {"sheets":[{"name":"Sheet1","rows":[[1.5,"text",true,null],...]},...]}, rows and cells from A1.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ClosedXML.Excel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DorveNexIO
{
    static class Program
    {
        static readonly Encoding Utf8 = new UTF8Encoding(false);

        static int Main(string[] args)
        {
            var stdout = new StreamWriter(Console.OpenStandardOutput(), Utf8);
            try
            {
                switch (args[0])
                {
                    case "tojson": stdout.Write(ToJson(args[1]).ToString(Formatting.None)); break;
                    case "fromjson": FromJson(ReadIn(), args[1]); break;
                    case "csv": ToCsv(ReadIn(), args[1]); break;
                    case "convert": Convert(args[1], args[2]); break;
                }
                return 0;
            }
            catch (Exception e)
            {
                stdout.Write(e.Message);
                return 1;
            }
            finally
            {
                stdout.Flush();
            }
        }

        static JObject ReadIn()
        {
            return JObject.Parse(new StreamReader(Console.OpenStandardInput(), Utf8).ReadToEnd());
        }

        static JObject ToJson(string path)
        {
            var sheets = new JArray();
            using (var wb = new XLWorkbook(path))
                foreach (var ws in wb.Worksheets)
                {
                    var rows = new JArray();
                    int lastRow = ws.LastRowUsed()?.RowNumber() ?? 0;
                    for (int r = 1; r <= lastRow; r++)
                    {
                        int lastCol = ws.Row(r).LastCellUsed()?.Address.ColumnNumber ?? 0;
                        rows.Add(new JArray(Enumerable.Range(1, lastCol).Select(c => ToToken(ws.Cell(r, c).Value))));
                    }
                    sheets.Add(new JObject { ["name"] = ws.Name, ["rows"] = rows });
                }
            return new JObject { ["sheets"] = sheets };
        }

        static JToken ToToken(XLCellValue v)
        {
            if (v.IsBlank) return JValue.CreateNull();
            if (v.IsBoolean) return v.GetBoolean();
            if (v.IsText || v.IsError) return v.ToString();
            return v.GetUnifiedNumber();
        }

        static void FromJson(JObject json, string path)
        {
            using (var wb = new XLWorkbook())
            {
                foreach (var sheet in json["sheets"])
                {
                    var ws = wb.Worksheets.Add((string)sheet["name"]);
                    int r = 0;
                    foreach (var row in sheet["rows"])
                    {
                        r++;
                        int c = 0;
                        foreach (var v in row)
                        {
                            var cell = ws.Cell(r, ++c);
                            if (v.Type == JTokenType.Boolean) cell.Value = (bool)v;
                            else if (v.Type == JTokenType.String) cell.Value = (string)v;
                            else if (v.Type != JTokenType.Null) cell.Value = (double)v;
                        }
                    }
                }
                wb.SaveAs(path);
            }
        }

        // The first sheet goes to the given name, each further one to "<name>_<sheet>.csv" beside it.
        static void ToCsv(JObject json, string path)
        {
            var sheets = json["sheets"].ToArray();
            for (int i = 0; i < sheets.Length; i++)
            {
                string file = i == 0 ? path : Path.ChangeExtension(path, null) + "_" + sheets[i]["name"] + ".csv";
                File.WriteAllLines(file, sheets[i]["rows"].Select(row => string.Join(",", row.Select(ToCsv))), Utf8);
            }
        }

        static string ToCsv(JToken v)
        {
            string s = v.Type == JTokenType.Null ? ""
                : v.Type == JTokenType.Boolean ? ((bool)v ? "TRUE" : "FALSE")
                : v.Type == JTokenType.String ? (string)v
                : ((double)v).ToString("R", CultureInfo.InvariantCulture);
            return s.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0 ? s : "\"" + s.Replace("\"", "\"\"") + "\"";
        }

        // soffice writes <its own temp dir>/<source name>.<target extension>, with a profile of its own there.
        static void Convert(string from, string to)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string ext = Path.GetExtension(to).Substring(1).ToLower();
            try
            {
                var p = Process.Start(new ProcessStartInfo("soffice", "-env:UserInstallation=" + new Uri(dir + "/profile").AbsoluteUri
                    + " --headless --convert-to " + ext + " --outdir \"" + dir + "\" \"" + from + "\"") { UseShellExecute = false });
                p.WaitForExit();
                string result = Path.Combine(dir, Path.GetFileNameWithoutExtension(from) + "." + ext);
                if (!File.Exists(result))
                    throw new Exception("soffice could not convert " + from + " to " + ext);
                File.Copy(result, to, true);
            }
            finally
            {
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
        }
    }
}
