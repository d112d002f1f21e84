using System;
using System.Diagnostics;

namespace EvmeNex
{
    /// <summary>
    /// Error reports. They go to the trace log (the standalone program writes it to Errors.log);
    /// reporting never throws.
    /// </summary>
    public static class BugsRadar
    {
        public static void SendException(Exception e, string context)
        {
            SendException(e, context, null, null);
        }

        public static void SendException(Exception e, string comment, string spreadsheetName, string appAndSku)
        {
            try
            {
                Trace.WriteLine(string.Format("Error report [{0}] [{1}] {2}\n{3}", appAndSku, spreadsheetName, comment, e));
                Trace.Flush();
            }
            catch
            {
            }
        }
    }
}
