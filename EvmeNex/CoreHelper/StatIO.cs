/*
 * Wraps the native spreadsheet converter in StatIODyn for callers that pass file names. One call
 * turns a spreadsheet into JSON text, and two others read a UTF-8 JSON file and write it out under
 * a timestamp-based .xlsx or .csv name. Every call builds fresh preferences from
 * StatIODyn._getPrefs.
 */
using System;
using System.Text;
using System.Runtime.ExceptionServices;

namespace EvmeNex.CoreHelper
{
    public class StatIO
    {
        [HandleProcessCorruptedStateExceptions]
        public static string getJson(string xlsName)
        {
            // Stays empty unless the native import reports success, so a failed import and a
            // caught exception both return "".
            string jsonContent = "";


            try
            {
                String msgCopy = "";
                String jsonCopy = "";

                bool valid = StatIODyn.importToJson(xlsName, StatIODyn._getPrefs(), ref jsonCopy, ref msgCopy);


                if (valid)
                {
                    jsonContent = jsonCopy;
                }

            }
            catch (System.Exception e)
            {
                BugsRadar.SendException(e, "sp_ImportExport.cs : getJson");
            }

            return jsonContent;
        }


        public static string getXls(string jsonName, ref string outFile)
        {
            String jsonContent = "";
            string msgOut = "";

            // A run at 09:03:07 gives "test_090307.xlsx", relative to the current directory; two
            // runs in the same second get the same name.
            outFile = "test_" + DateTime.Now.ToString("HHmmss") + ".xlsx";

            jsonContent = System.IO.File.ReadAllText(jsonName, Encoding.UTF8);

            bool valid = StatIODyn.exportJson(outFile, StatIODyn._getPrefs(), jsonContent, ref msgOut);

            // The reply is the native messages, a newline, "True" or "False", three newlines, then
            // "<br>" and the output file name.
            return msgOut + "\n" + valid.ToString() + "\n\n\n<br>" + outFile;
        }

        public static string getMultipleCSV(string jsonName, ref string outFile)
        {
            String jsonContent = "";
            string msgOut = "";

            outFile = "test_" + DateTime.Now.ToString("HHmmss") + ".csv";

            jsonContent = System.IO.File.ReadAllText(jsonName, Encoding.UTF8);

            bool valid = StatIODyn.exportJsonMultipleCSV(outFile, StatIODyn._getPrefs(), jsonContent, ref msgOut);

            return msgOut + "\n" + valid.ToString() + "\n\n\n<br>" + outFile;
        }
    }
}
