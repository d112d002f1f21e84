/*
 * Loads the native conversion library on each call, binds its exports to delegates, runs one
 * conversion and frees the library again, so no handle or delegate outlives a single public call.
 * loadLibProcs does the loading and binding shared by the conversion methods. Each method then
 * calls its own export inside try/finally, so FreeLibrary runs after the call whether it returns
 * or throws. Exceptions from the native side are reported to BugsRadar and turned into a false
 * result. Strings cross the boundary as BSTRs, and ref parameters carry JSON and messages back.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace EvmeNex.CoreHelper
{
    public class StatIODyn
    {
        /// <summary>
        /// Returns the current hour and minute followed by "{}", e.g. "1405{}" at 14:05; callers
        /// pass it unchanged to the native calls as the preferences argument.
        /// </summary>
        public static string _getPrefs()
        {
            return DateTime.Now.ToString("HHmm") + "{}";
        }

        #region Interface delegates

        /// <summary>
        /// All delegates use cdecl to match the library's exports; a bool return marshals by
        /// default as a 4-byte BOOL.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void funcClose();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int funcMessages([MarshalAs(UnmanagedType.BStr)] ref string Param);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate bool funcInit([MarshalAs(UnmanagedType.BStr)] string AExportJSON);

        /// <summary>
        /// The ref BSTR parameters let the native side replace outJSON and outMessages, and the new
        /// strings are marshaled back into the caller's variables.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate bool funcInit_ImportToJsonNS
        (
            [MarshalAs(UnmanagedType.BStr)] string pathImport,
            [MarshalAs(UnmanagedType.BStr)] string prefsExportJSON,
            [MarshalAs(UnmanagedType.BStr)] ref string outJSON,
            [MarshalAs(UnmanagedType.BStr)] ref string outMessages
        );

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate bool funcInit_ExportJsonNS
        (
            [MarshalAs(UnmanagedType.BStr)] string pathExport,
            [MarshalAs(UnmanagedType.BStr)] string jsonContent,
            [MarshalAs(UnmanagedType.BStr)] string prefsExportJSON,
            [MarshalAs(UnmanagedType.BStr)] ref string outMessages
        );

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate bool funcInit_ExportJsonText
        (
            [MarshalAs(UnmanagedType.BStr)] string pathExport,
            [MarshalAs(UnmanagedType.BStr)] string jsonContent,
            [MarshalAs(UnmanagedType.BStr)] string prefsExportJSON,
            [MarshalAs(UnmanagedType.BStr)] ref string outMessages
        );

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate bool funcInit_ConvertToXlsNS
        (
            [MarshalAs(UnmanagedType.BStr)] string pathExport,
            [MarshalAs(UnmanagedType.BStr)] string pathImport,
            [MarshalAs(UnmanagedType.BStr)] string prefsExportJSON,
            [MarshalAs(UnmanagedType.BStr)] ref string outMessages
        );
        #endregion

        #region Interface functions

        /// <summary>
        /// Loads the library into pDll and binds four exports; the caller owns pDll and must free
        /// it. Returns false only when LoadLibrary fails, and in that case no delegate is set.
        /// </summary>
        static bool loadLibProcs(ref IntPtr pDll,
                      ref funcMessages ptrMessages,
                      ref funcInit ptrInit,
                      ref funcInit_ImportToJsonNS ptrInitImport,
                      ref funcInit_ExportJsonNS ptrInitExport
            )
        {
            // IntPtr.Size is 8 in a 64-bit process, which selects the 64-bit build; a 32-bit
            // process gets the other file.
            string libPath = IntPtr.Size == 8 ? "libdorvenexio64.dll" : "libdorvenexio.dll";

            // AppDir and the file name are joined without a separator, so AppDir has to end with
            // one for the path to point inside that directory.
            pDll = NativeMethods.LoadLibrary
            (
                   StatPlusApp.AppDir + libPath
            );
            
            if (pDll == IntPtr.Zero)
            {
                 return false;
            }

            IntPtr pAddressOfFunctionToCall;
            pAddressOfFunctionToCall = NativeMethods.GetProcAddress(pDll, "StatTool_Messages");
            ptrMessages = (funcMessages)Marshal.GetDelegateForFunctionPointer(pAddressOfFunctionToCall, typeof(funcMessages));

            pAddressOfFunctionToCall = NativeMethods.GetProcAddress(pDll, "StatTool_Init");
            ptrInit = (funcInit)Marshal.GetDelegateForFunctionPointer(pAddressOfFunctionToCall, typeof(funcInit));

            pAddressOfFunctionToCall = NativeMethods.GetProcAddress(pDll, "StatTool_Init_ImportToJsonNS");
            ptrInitImport = (funcInit_ImportToJsonNS)Marshal.GetDelegateForFunctionPointer(pAddressOfFunctionToCall, typeof(funcInit_ImportToJsonNS));

            pAddressOfFunctionToCall = NativeMethods.GetProcAddress(pDll, "StatTool_Init_ExportJsonNS");
            ptrInitExport = (funcInit_ExportJsonNS)Marshal.GetDelegateForFunctionPointer(pAddressOfFunctionToCall, typeof(funcInit_ExportJsonNS));

            return true;
        }

        /// <summary>
        /// Returns the native result, or false when the library cannot be loaded or the call
        /// throws; JsonDocument and Msgs are filled by the native call through their ref
        /// parameters.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static bool importToJson(string ImportDocPath, string PrefsAsJson, ref string JsonDocument, ref string Msgs)
        {
            bool result = false;
            IntPtr pDll = IntPtr.Zero;
            funcMessages ptrMessages = null;
            funcInit ptrInit = null;
            funcInit_ImportToJsonNS ptrInitImport = null;
            funcInit_ExportJsonNS ptrInitExport = null;

            if (loadLibProcs(ref pDll, ref ptrMessages, ref ptrInit, ref ptrInitImport, ref ptrInitExport) == true)
            {
                // With the attribute on the method, this catch also receives corrupted-state
                // exceptions such as access violations raised inside native code, which .NET
                // Framework otherwise lets escape.
                try
                {
                    result = ptrInitImport(ImportDocPath, PrefsAsJson, ref JsonDocument, ref Msgs);
                }
                catch (Exception e)
                {
                    result = false;
                    BugsRadar.SendException(e, "sp_ImportExport.cs: importToJson");
                }
                finally
                {
                    // Runs after the call in every case; the delegates point into the library and
                    // must not be used once it is freed.
                    NativeMethods.FreeLibrary(pDll);
                }
            }

            return result;
        }

        [HandleProcessCorruptedStateExceptions]
        public static bool exportJson(string ExportDocPath, string PrefsAsJson, string JsonDocument, ref string Msgs)
        {
            bool result = false;
            IntPtr pDll = IntPtr.Zero;
            funcMessages ptrMessages = null;
            funcInit ptrInit = null;
            funcInit_ImportToJsonNS ptrInitImport = null;
            funcInit_ExportJsonNS ptrInitExport = null;

            if (loadLibProcs(ref pDll, ref ptrMessages, ref ptrInit, ref ptrInitImport, ref ptrInitExport) == true)
            {
                try
                {
                    // The native export takes the JSON before the preferences, the reverse of this
                    // method's parameters, so the arguments are reordered here.
                    result = ptrInitExport(ExportDocPath, JsonDocument, PrefsAsJson, ref Msgs);
                }
                catch (Exception e)
                {
                    result = false;
                    // Msgs is appended to the report, carrying whatever it holds at this point.
                    BugsRadar.SendException(e, "sp_ImportExport.cs: exportJson() " + Msgs);
                }
                finally
                {
                    NativeMethods.FreeLibrary(pDll);
                }
            }

            return result;
        }

        /// <summary>
        /// Converts the file at ImportDocPath to the format written at ExportDocPath through an
        /// export that loadLibProcs does not bind, so it is looked up here.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static bool exportAnySpreadsheetToXlsx(string ExportDocPath, string PrefsAsJson, string ImportDocPath, ref string Msgs)
        {
            bool result = false;
            IntPtr pDll = IntPtr.Zero;
            funcMessages ptrMessages = null;
            funcInit ptrInit = null;
            funcInit_ImportToJsonNS ptrInitImport = null;
            funcInit_ExportJsonNS ptrInitExport = null;
            funcInit_ConvertToXlsNS ptrInitConvert = null;

            if ((result = loadLibProcs(ref pDll, ref ptrMessages, ref ptrInit, ref ptrInitImport, ref ptrInitExport)) == true)
            {
                // A zero address means the library lacks this export; building a delegate from it
                // is then skipped and the method returns false.
                IntPtr pAddressOfFunctionToCall = NativeMethods.GetProcAddress(pDll, "StatTool_Init_ConvertToXlsNS");
                result = true;

                if ((result = result && (pAddressOfFunctionToCall != IntPtr.Zero)) == true)
                    ptrInitConvert = (funcInit_ConvertToXlsNS)Marshal.GetDelegateForFunctionPointer(pAddressOfFunctionToCall, typeof(funcInit_ConvertToXlsNS));

                // Any failed step leaves result false and frees the library here; the call and the
                // FreeLibrary in finally then both run only when this is true.
                result = result && (ptrInitConvert != null);
                if (result == false)
                    NativeMethods.FreeLibrary(pDll);
            }

            if (result == true)
            {
                try
                {
                    result = ptrInitConvert(ExportDocPath, ImportDocPath, PrefsAsJson, ref Msgs);
                }
                catch (Exception e)
                {
                    result = false;
                    BugsRadar.SendException(e, "sp_ImportExport.cs: exportAnySpreadsheetToXlsx");
                }
                finally
                {
                    NativeMethods.FreeLibrary(pDll);
                }
            }

            return result;
        }

        [HandleProcessCorruptedStateExceptions]
        public static bool exportJsonMultipleCSV(string ExportDocPath, string PrefsAsJson, string JsonDocument, ref string Msgs)
        {
            bool result = false;
            IntPtr pDll = IntPtr.Zero;
            funcMessages ptrMessages = null;
            funcInit ptrInit = null;
            funcInit_ImportToJsonNS ptrInitImport = null;
            funcInit_ExportJsonNS ptrInitExport = null;
            funcInit_ExportJsonText ptrInitExportText = null;

            if (loadLibProcs(ref pDll, ref ptrMessages, ref ptrInit, ref ptrInitImport, ref ptrInitExport) == true)
            {
                try
                {
                    // This export is looked up inside the try, so an entry point that cannot be
                    // bound reaches the catch, is reported and yields false, and the library is
                    // still freed.
                    IntPtr pAddressOfFunctionToCall = NativeMethods.GetProcAddress(pDll, "StatTool_Init_ExportJsonText");
                    ptrInitExportText = (funcInit_ExportJsonText)Marshal.GetDelegateForFunctionPointer(pAddressOfFunctionToCall, typeof(funcInit_ExportJsonText));
                    // Argument order matches exportJson: JSON before preferences.
                    result = ptrInitExportText(ExportDocPath, JsonDocument, PrefsAsJson, ref Msgs);
                }
                catch (Exception e)
                {
                    result = false;
                    BugsRadar.SendException(e, "sp_ImportExport.cs: exportJsonMultipleCSV");
                }
                finally
                {
                    NativeMethods.FreeLibrary(pDll);
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Builds a path in the system temp directory from a new GUID plus the extension, retrying
        /// until no file of that name exists; the file itself is not created. The extension is
        /// appended as given, so ".csv" yields "&lt;guid&gt;.csv" while "csv" yields no dot.
        /// </summary>
        public static string GetTempFileName(string extension)
        {
            string fileName;
            do
            {
                fileName = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString() + extension;
            } while (System.IO.File.Exists(fileName));
            return fileName;
        }
    }
}
