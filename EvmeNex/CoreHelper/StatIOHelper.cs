/*
 * Imports and exports spreadsheets by converting them through a temporary .xlsx file that the host
 * application opens or saves. ImportFile chooses a conversion from the lowercase extension. JSON
 * (.spjs) and .ods files go through StatIODyn, while .st, .stt and .sav files go to an external
 * converter process, and the result is opened with OpenAsNew. ExportFile first saves the current
 * workbook to a temporary .xlsx, then converts that copy to .spjs or .ods. DoImportUI and
 * DoExportUI are dialog-driven handlers that call these methods and report the outcome in message
 * boxes.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using EvmeNex.UIReader;

namespace EvmeNex.CoreHelper
{
    public class StatIOHelper
    {
        /// Helper method that reads a file into memory and converts it to saved memory
        /// Host program is responsible for clearing sheets
        public static bool ImportFile(string pathImport, ref string msg, ref bool Aborted)
        {
            Aborted = false;
            string extImport = Path.GetExtension(pathImport);
            bool success = false;
            // Path.GetExtension keeps the leading dot, so ".st" (length 3) becomes "st". A shorter
            // extension such as ".a" is treated as none and ends at the unknown-format message.
            if (!string.IsNullOrEmpty(extImport) && extImport.Length >= 3)
            {
                extImport = extImport.ToLower().Substring(1);
            }
            else
            {
                extImport = "";
            }
            // Allow Convert process
            string convertPath = Path.Combine(StatPlusApp.AppDir, "statistica.exe");
            bool hasStatistica = File.Exists(convertPath);

            msg = "";
            // The temporary .xlsx is the shared hand-off format: each branch fills it and
            // OpenAsNew reads it.
            String tempxls = StatIODyn.GetTempFileName(".xlsx");
            string preferencesJSON = StatIODyn._getPrefs();
            success = false;

            // The .spjs text is read as UTF-8 and written into the temporary workbook before
            // opening.
            if (!string.IsNullOrEmpty(extImport) && extImport.Equals("spjs"))
            {
                // Read in JSON
                string json = File.ReadAllText(pathImport, System.Text.Encoding.UTF8);
                success = StatIODyn.exportJson(tempxls, preferencesJSON, json, ref msg);
                if (success)
                {
                    success = StatPlusApp.Application.OpenAsNew(tempxls);
                }
            }
            else if (!string.IsNullOrEmpty(extImport) && extImport.Equals("ods"))
            {
                // Read in ODS
                success = StatIODyn.exportAnySpreadsheetToXlsx(tempxls, preferencesJSON, pathImport, ref msg);
                if (success)
                {
                    success = StatPlusApp.Application.OpenAsNew(tempxls);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(extImport) &&
                        (extImport.Equals("st") || extImport.Equals("stt") || extImport.Equals("sav")))
                {
                    // Statistica... requires full license... convert
                    if (StatPlusApp.LicenseType != AppLicenseType.FULL || !hasStatistica)
                    {
                        Aborted = true; 
                        MessageBox.Show(LocalizationHelper.__("LICENSE_PERM"));
                        return false;
                    }
                    // Both paths are quoted so that paths containing spaces reach the converter as
                    // single arguments after the -c switch.
                    System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(convertPath, "-c \"" + pathImport + "\" \"" + tempxls + "\"");
                    startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                    System.Diagnostics.Process process = new System.Diagnostics.Process();
                    process.StartInfo = startInfo;
                    process.Start();

                    // Polls without sleeping until the process exits or the elapsed-time check
                    // passes, so quick conversions finish without any dialog.
                    Thread.Sleep(100);
                    while (true)
                    {
                        if (process.HasExited)
                        {
                            break;
                        }
                        System.TimeSpan ts = System.DateTime.Now - process.StartTime;
                        if (ts.Seconds >= 5)
                        {
                            break;
                        }
                    }

                    int exitCode = 0;
                    // A converter that is still running gets a cancellable progress dialog on a
                    // background thread. This thread polls every 100 ms until the dialog closes or
                    // the process exits.
                    if (!process.HasExited)
                    {
                        // Start a Alertform... while waiting
                        Thread alertThread = new Thread(() => {
                            var alert = new AlertForm() {
                                labelMessage = {
                                    Text = LocalizationHelper.__("ui.io.converting")
                                },
                                buttonCancel = {
                                    Text = LocalizationHelper.__("ui.cancel")
                                }
                            };
                            alert.ShowDialog();
                        }) {
                            IsBackground = true
                        };
                        alertThread.Start();
                        while (alertThread.IsAlive && !process.HasExited)
                        {
                            Thread.Sleep(100);
                        }
                        // Whichever side finishes first, the other is ended. If the dialog closed
                        // while the converter still runs, for example after Cancel, the process is
                        // killed, the import is marked aborted and exitCode becomes -1.
                        if (alertThread.IsAlive)
                        {
                            alertThread.Abort();
                        }
                        if (!process.HasExited)
                        {
                            Aborted = true;
                            process.Kill();
                            exitCode = -1;
                        }
                    }
                    // exitCode stays 0 unless the process was killed, so ExitCode is read only
                    // from a process that has finished.
                    if (exitCode == 0) {
                        exitCode = process.ExitCode;
                    }
                    process.Dispose();
                    // An exit code of 0 is not enough: the converter must also have produced a
                    // non-empty output file.
                    success = exitCode == 0 && File.Exists(tempxls) && new FileInfo(tempxls).Length > 0;
                    if (success)
                    {
                        success = StatPlusApp.Application.OpenAsNew(tempxls);
                    }
                    return success;
                }
                // Reached for any other extension, or for none, and success is still false.
                msg = LocalizationHelper.__("core.io.unknownformat");
            }

            return success;
        }

        // Helper method that reads a memory saved spreadsheet and outputs it
        // Also changes the current SavedState / FilePath
        // Host program is responsible for clearing sheets
        public static bool ExportFile(string pathExport, ref string msg)
        {
            string extExport = Path.GetExtension(pathExport);
            bool success = false;
            msg = "";
            if (!string.IsNullOrEmpty(extExport) && extExport.Length >= 3)
            {
                extExport = extExport.ToLower().Substring(1);
            }
            else
            {
                extExport = "";
            }
            String tempxls = StatIODyn.GetTempFileName(".xlsx");
            string preferencesJSON = StatIODyn._getPrefs();

            // The saved temporary copy is the input for both conversions below.
            StatPlusApp.Application.SaveAs(tempxls);

            if (!string.IsNullOrEmpty(extExport) && extExport.Equals("spjs"))
            {
                // JSON
                string json = "";
                success = StatIODyn.importToJson(tempxls, preferencesJSON, ref json, ref msg);
                if (success)
                {
                    // A conversion that reports success but yields empty JSON counts as a failure,
                    // so no empty file is written.
                    success = !string.IsNullOrEmpty(json);
                }
                if (success)
                {
                    File.WriteAllText(pathExport, json, System.Text.Encoding.UTF8);
                }
            }
            else if (!string.IsNullOrEmpty(extExport) && extExport.Equals("ods"))
            {
                // Write out ODS
                success = StatIODyn.exportAnySpreadsheetToXlsx(pathExport, preferencesJSON, tempxls, ref msg);
            }

            // Both conversions have finished reading the temporary copy by now. A copy that cannot
            // be deleted does not change the export's result.
            try
            {
                File.Delete(tempxls);
            }
            catch { }

            return success;
        }

        /// <summary>
        /// Imports the file picked in an open dialog. An error box appears only when the import
        /// failed and was not aborted, because aborted paths were either cancelled or already
        /// explained to the user.
        /// </summary>
        public static void DoImportUI(object sender, EventArgs e)
        {

            OpenFileDialog dlgOpen = new OpenFileDialog();

            dlgOpen.Filter = "All Importable Files|*.spjs;*.st;*.stt;*.ods;*.sav" +
                             "|StatPlus:mac 6 Spreadsheet (*.spjs)|*.spjs" +
                             "|StatPlus 3-5 Spreadsheet (*.st,*.stt)|*.st;*.stt" +
                             "|SPSS Data Files (*.sav)|*.sav";
            // The .ods filter entry is added only when not running as an add-in.
            if (!StatPlusApp.AppIsAddin)
            {
                dlgOpen.Filter += "|OpenDocument Spreadsheet (.ods)|*.ods";
            }
            if (dlgOpen.ShowDialog() == DialogResult.OK)
            {
                string msg = "";
                bool aborted = false;
                bool success = StatIOHelper.ImportFile(dlgOpen.FileName, ref msg, ref aborted);
                if (!success && !aborted)
                {
                    MessageBox.Show(LocalizationHelper.__("IMPORT_ERR") + "\n" + msg);
                }
            }
        }
        
        /// <summary>
        /// Exports to a file picked in a save dialog that asks before overwriting. On failure the
        /// conversion message is shown alone; on success a confirmation names the file.
        /// </summary>
        public static void DoExportUI(object sender, EventArgs e)
        {
            SaveFileDialog dlgSave = new SaveFileDialog();
            dlgSave.OverwritePrompt = true;

            dlgSave.Filter = "StatPlus:mac 6 (*.spjs)|*.spjs";
            if (!StatPlusApp.AppIsAddin)
            {
                dlgSave.Filter += "|OpenDocument Spreadsheet (.ods)|*.ods";
            }
            if (dlgSave.ShowDialog() == DialogResult.OK)
            {
                string msg = "";
                bool success = ExportFile(dlgSave.FileName, ref msg);
                if (!success)
                {
                    MessageBox.Show(msg);
                }
                else
                {
                    // The localized text uses a %s placeholder, which is rewritten to {0} so that
                    // String.Format can insert the saved path.
                    MessageBox.Show(String.Format(LocalizationHelper.__("ui.io.writesuccess").Replace("%s", "{0}"), dlgSave.FileName));
                }
            }
        }
    }
}
