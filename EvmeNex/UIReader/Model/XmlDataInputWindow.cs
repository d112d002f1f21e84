/*
 * Builds a data input dialog from an XML-deserialized list of input fields, then runs a
 * statistical analysis on the chosen spreadsheet ranges and writes the results to a new sheet.
 * CreateForm captures the active workbook and its worksheets, fills the sheet and source
 * selectors, lays out rows for every field and wires the button and selector events. The OK path
 * checks required fields and records the choices as a recent entry. RunCommand then initialises
 * the core with user preferences and field data, runs the analysis and parses its output, either
 * on the calling UI thread or, when running as an add-in, on a background task. These steps share
 * the Form, the captured workbook, the seed offset set on each OK click and the last entered
 * references kept for restoring.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.VisualBasic;
using System.Xml.Serialization;
using System.Threading.Tasks;
using System.Threading;
using EvmeNex.Table;
using QuabeZo_Core;
using QuabeZo_Core.Units;
using EvmeNex.CoreHelper;

namespace EvmeNex.UIReader.Model
{
    /// <summary>
    /// Data input window model class based on xml config file.
    /// </summary>
    [Serializable()]
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    public class XmlDataInputWindow
    {
        /// <summary>
        /// A single menu reused by the Favorites button; AddFavoritesMenu clears and rebuilds its
        /// items on every click, so it always reflects the current favorites list.
        /// </summary>
        private ContextMenuStrip contextMenuStrip = new ContextMenuStrip();

        /// <summary>
        /// Seed offset, 1 until the first OK click. OkClick then sets it from the clock second, so
        /// it lies in 1..60. InitStatToolCore turns it into the seed string and RunCmdAndParse adds
        /// it to the analysis id.
        /// </summary>
        [XmlIgnore]
        private int OffSeed = 1;

        private string _descriptionField;

        /// <remarks/>
        [XmlElement(Type = typeof(VarRangeText), ElementName = "VarRangeText")]
        [XmlElement(Type = typeof(WindowCell), ElementName = "Cell")]
        [XmlElement(Type = typeof(VarRange), ElementName = "VarRange")]
        public Field[] Fields { get; set; }

        /// <remarks/>
        [XmlAttribute("label")]
        public string Label
        {
            get
            {
                return this._labelField;
            }
            set
            {
                this._labelField = value;
            }
        }
        private string _labelField;

        /// <remarks/>
        [XmlAttribute("handler")]
        public string windowHandler
        {
            get
            {
                return this._windowHandler;
            }
            set
            {
                this._windowHandler = value;
            }
        }
        /// <summary>
        /// Backing value for windowHandler; when it equals "glm", RunCommand calls the GLM
        /// interaction preparation before running, and a false result from that call stops the run.
        /// </summary>
        private string _windowHandler;

        /// <remarks/>
        [XmlAttribute("writenan")]
        public bool writenan
        {
            get
            {
                return this._writenan;
            }
            set
            {
                this._writenan = value;
            }
        }
        /// <summary>
        /// Backing value for writenan, which InitStatToolVariables passes unchanged to every
        /// field's GetData call.
        /// </summary>
        private bool _writenan;

        /// <remarks/>
        [XmlAttribute("description")]
        public string Description
        {
            get
            {
                return this._descriptionField;
            }
            set
            {
                this._descriptionField = value;
            }
        }

        /// <summary>
        /// References typed into the fields, stored in Fields order by SavePrevValues once the
        /// variables have been read. PerformVariablesLayout copies them back by index when last
        /// values are restored, so the list must have one entry per field in the same order.
        /// </summary>
        [XmlIgnore]
        private List<string> PrevValues { get; set; }

        /// <summary>
        /// Worksheet collection captured in CreateForm; the sheet named in sheetSelector is looked
        /// up here when the variable lists are rebuilt.
        /// </summary>
        [XmlIgnore]
        private IWorksheets Worksheets { get; set; }

        /// <summary>
        /// Workbook that was active when the form was created. Named ranges are read from it, and
        /// OkClick falls back to the current active workbook only when this is null.
        /// </summary>
        private IWorkbook PrimaryWorkbook { get; set; }

        [XmlIgnore]
        public DataInputForm Form { get; set; }

        /// <summary>
        /// Create and show data input window form (and set event callbacks). 
        /// </summary>
        /// <param name="actionId">Main menu action id.</param>
        /// <param name="advanced">Optional advanced window model object.</param>
        public DataInputForm CreateForm(AdvancedWindow advanced, int actionId, AdvancedWindowBase WindowBase, ActionMenuItem menuItem, bool restoreLastValues)
        {
            // Without an active workbook and a worksheet collection no form is built, and the
            // caller receives null.
            if (StatPlusApp.Application.ActiveWorkbook == null || StatPlusApp.Application.Worksheets == null)
            {
                return null;
            }
            Worksheets = StatPlusApp.Application.Worksheets;
            PrimaryWorkbook = StatPlusApp.Application.ActiveWorkbook;

            // The advanced window's form, when one exists, is handed to the new form together with
            // the fields and the captured workbook.
            Form = new DataInputForm(advanced == null ? null : advanced.Form, Fields, PrimaryWorkbook);
            // The working area of the screen holding the form caps the form's maximum size, so
            // later growth cannot push it past the visible desktop.
            Rectangle formScreen = Screen.FromControl(Form).WorkingArea;
            // Width before the variable list is filled; it is compared after UpdateVarsColumnsList
            // to see how much the form grew.
            var startWidth = Form.Width;

            Form.MaximumSize = new Size(formScreen.Width, formScreen.Height);

            // Create labes, titles...
            if (!String.IsNullOrEmpty(Label))
                Form.Text = LocalizationHelper.__(Label); // must localize it!
            // The title ends up as the localized label, then the workbook name in brackets, then "
            // / " and the spreadsheet name.
            if (StatPlusApp.Application.ActiveWorkbook != null)
                Form.Text += " [" + StatPlusApp.Application.ActiveWorkbook.Name + "]";
            Form.Text += " / " + StatPlusApp.Application.SpreadsheetName;
            Form.description.Text = "";
            // The description is only shown, with a "[?]" prefix and the info icon, when
            // localization yields non-empty text; otherwise the label stays blank.
            if (!String.IsNullOrEmpty(Description))
            {
                var descrLabel = LocalizationHelper.GetLocalizedString(Description);
                if (!String.IsNullOrEmpty(descrLabel))
                {
                    Form.description.Text = "[?] " + descrLabel;
                    Form.infoIcon.Visible = true;
                }
            }
            SetText();

            // The advanced panel is built only when an advanced window exists and has at least one
            // field.
            bool isAdvOptions = advanced != null && advanced.Fields.Length > 0;
            if (isAdvOptions)
            {
                advanced.CreateAdvancedPanel(Form.advOptionsPanel, actionId);
                Form.advGroupBox.Text = LocalizationHelper.GetLocalizedString("dlg.advopts");
            }
            else
            {
                // Without advanced options the group box is collapsed to zero height and the Reset
                // link is hidden.
                Form.advGroupBox.Text = "";

                Form.advGroupBox.AutoSize = false;
                Form.advGroupBox.Size = new Size(544, 0);

                Form.ResetLinkLabel.Visible = isAdvOptions;
            }

            // Add worksheet names to sheetSelector
            foreach (Worksheet sheet in StatPlusApp.Application.Worksheets)
            {
                Form.sheetSelector.Items.Add(sheet.Name);
                // The entry matching the active sheet becomes the selection, so the selector opens
                // on the sheet the user is working in.
                if (sheet.Equals(StatPlusApp.Application.ActiveSheet))
                {
                    Form.sheetSelector.SelectedIndex = Form.sheetSelector.Items.Count - 1;
                }
            }

            // Columns and Named Ranges
            Form.variableSourceSelector.Items.Add(new VariableSourceContainer(VariableRangeSource.Column,
                LocalizationHelper.__("sta.data.src.columns")));
            // The columns source is selected before the named-ranges entry is appended, so columns
            // is the default.
            Form.variableSourceSelector.SelectedIndex = Form.variableSourceSelector.Items.Count - 1;
            Form.variableSourceSelector.Items.Add(new VariableSourceContainer(VariableRangeSource.NamedRange,
                LocalizationHelper.__("sta.data.src.namedranges")));

            // Update variables
            UpdateVarsColumnsList();

            // Adjust size
            var formWidthDelta = (Form.Width - startWidth) / 2;
            // formWidthDelta is half the width gained while the variable list was filled, never
            // negative. For example, a form going from 600 to 640 gives 20, and a form that shrank
            // gives 0. Field layout uses it to widen the input area.
            if (formWidthDelta < 0)
                formWidthDelta = 0;

            // Width before field layout. Any growth during layout is added to the description
            // label's maximum width so its text can use the extra room; for example, 640 to 700
            // raises the limit by 60.
            int formCurDelta = Form.Width;
            PerformVariablesLayout(restoreLastValues, formWidthDelta);
            formCurDelta = Form.Width > formCurDelta ? Form.Width - formCurDelta : 0;

            if (formCurDelta > 0)
                Form.description.MaximumSize = new Size(Form.description.MaximumSize.Width + formCurDelta,
                    Form.description.MaximumSize.Height);

            // Last advanced values are restored only after the advanced panel exists.
            if (restoreLastValues && advanced != null)
            {
                advanced.ResetToLastValues();
            }

            // Event for closing the form
            Form.Closed += (sender, args) =>
            {
                // However the form closes, the host menu and application are re-enabled, the token
                // shared with a running command is cancelled, and the opened-form slot is cleared.
                StatPlusApp.Application.EnableMenu();
                StatPlusApp.Application.Enable();
                Form.Cancel.Cancel();
                MainMenu.OpenedForm = null;
            };

            // Event for cancel button click
            Form.cancelButton.Click += (sender, args) =>
            {
                // Re-enables the host before closing; the Closed handler then repeats this and
                // also cancels any running command.
                StatPlusApp.Application.EnableMenu();
                StatPlusApp.Application.Enable();
                Form.Close();
            };

            // Event for help button
            Form.helpButton.Click += (sender, args) =>
            {
                HelpLocReader.OpenHelpByID(actionId);
            };

            // Event for Reset link
            Form.ResetLinkLabel.Click += (sender, args) =>
            {
                // Reset only affects the advanced panel; when there are no advanced options the
                // link is hidden in the branch above.
                advanced.Reset(Form.advOptionsPanel);
            };

            // Enable extra controls
            Form.FavoritesButton.Enabled = true;
            // Each click rebuilds and shows the favorites menu from the current stored list.
            Form.FavoritesButton.Click += (sender, args) =>
            {
                AddFavoritesMenu(advanced, actionId, WindowBase, menuItem);
            };

            // Event for Ok button
            Form.ok.Enabled = true;
            Form.indicator.Visible = false;
            Form.ok.Click += (sender, args) =>
            {
                // Advanced field values are saved first; OkClick then validates the inputs and
                // starts the run.
                if (advanced != null)
                    advanced.SaveFields();
                OkClick(advanced, actionId, menuItem, Form.Cancel, WindowBase);
            };

            // Event for Excel sheet selector dropdown
            Form.sheetSelector.SelectedIndexChanged += (sender, args) => SelectVariablesWithLock();

            // Event for variable source dropdown
            Form.variableSourceSelector.SelectedIndexChanged += (sender, args) => SelectVariablesWithLock();

            // Event for labels in first row checkbox
            Form.diLabelsInFirstRow.CheckedChanged += (sender, args) => SelectVariablesWithLock();

            // Assigning CancelButton makes the Escape key trigger the cancel button's click.
            Form.CancelButton = Form.cancelButton;
            
            return Form;

        }

        /// <summary>
        /// Fills the shared context menu with a "save as" entry, a manager entry, a separator and
        /// then one entry per stored favorite, and opens it next to the Favorites button.
        /// </summary>
        private void AddFavoritesMenu(AdvancedWindow advanced, int actionId, AdvancedWindowBase WindowBase, ActionMenuItem menuItem)
        {
            contextMenuStrip.Items.Clear();

            ToolStripButtonWithIndex tool;

            // The favorites list is read once; each entry button stores its position in this list
            // rather than the entry itself.
            List<RecentData> favorites = RecentDataStorage.Instance.FavoritesList;

            tool = new ToolStripButtonWithIndex();
            tool.Text = LocalizationHelper.__("ui.datainput.favs.saveas") + "...";
            tool.Click += (s, o) =>
            {
                string title = LocalizationHelper.__("ui.datainput.favs.saveas");
                // InputBox returns an empty string when it is cancelled. An empty name or "0"
                // skips saving; any other name stores the current choices as a favorite and
                // refreshes the recent and favorites menus.
                String name = Interaction.InputBox(LocalizationHelper.__("ui.name"), title, "", 100, 100);
                if (name != "" && name != "0")
                {
                    SaveOptionsParameter(advanced, actionId, menuItem, WindowBase, true, StatPlusApp.Application.ActiveWorkbook, name);
                    StatPlusApp.Application.UpdateRecent(true);
                }

            };
            contextMenuStrip.Items.Add(tool);


            // Opens the favorites manager as a modal dialog, so the menu handler returns only
            // after it closes.
            tool = new ToolStripButtonWithIndex();
            tool.Text = LocalizationHelper.__("ui.datainput.favs.manager") + "...";
            tool.Click += (s, o) =>
            {
                OrganizeFavoritesList organize = new OrganizeFavoritesList();
                organize.SetDataListView();
                organize.ShowDialog();
            };
            contextMenuStrip.Items.Add(tool);
            contextMenuStrip.Items.Add(new ToolStripSeparator());


            for (int i = 0; i < favorites.Count; i++)
            {
                // Each favorite gets a display name and tooltip from the helper. ItemIndex records
                // its position so OnClickFavoriteToolStripButton can find the entry.
                string name = RecentDataHelper.getMenuItemName(favorites[i].Name, favorites[i]);

                tool = new ToolStripButtonWithIndex();
                tool.Text = name;
                tool.ToolTipText = RecentDataHelper.getMenuItemTooltip(favorites[i].Name, favorites[i]);
                tool.ItemIndex = i;
                tool.Click += OnClickFavoriteToolStripButton;
                tool.AutoSize = true;

                contextMenuStrip.Items.Add(tool);

            }



            contextMenuStrip.AutoSize = true;
            contextMenuStrip.PerformLayout();

            // The menu is anchored at the button's top-left corner and opens upward and to the
            // right.
            contextMenuStrip.Show(Form.FavoritesButton, new Point(0,0), ToolStripDropDownDirection.AboveRight);
        }

        /// <summary>
        /// Event handler for a click of the context menu for the favourites button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickFavoriteToolStripButton(object sender, EventArgs e)
        {
            // The form is closed before the favorite runs. The entry is looked up by stored
            // position in the current list, which assumes the list keeps the order it had when the
            // menu was built.
            Form.Close();
            

            ToolStripButtonWithIndex tool = (ToolStripButtonWithIndex)sender;
            int index = tool.ItemIndex;
            RecentData itemData = RecentDataStorage.Instance.FavoritesList[index];
            RecentDataHelper.Click(itemData, sender);
        }

        /// <summary>
        /// Builds a RecentData record of this run and stores it as a favorite or as a recent entry.
        /// The record holds the menu id, label and version, the workbook, each field's reference
        /// text and the advanced option values. Nothing is stored when wb is null.
        /// </summary>
        private void SaveOptionsParameter(AdvancedWindow advanced, int actionId, ActionMenuItem menuItem, AdvancedWindowBase WindowBase, bool isFavorite, IWorkbook wb, string name = "")
        {
            if (wb == null)
                return;

            AdvancedOptionsData options = AdvancedOptionsData.Instance;
            AdvancedOptionsMenu optionsMenu = new AdvancedOptionsMenu();
            RecentData rd = new RecentData();

            rd.MenuId = actionId;
            rd.MenuLabel = menuItem.Label;

            // Commands with ids 3100 to 3199 get the localized "ui.menu.data.rnd" label, " - " and
            // their own localized label, so the stored label names both menus.
            if(actionId >= 3100 && actionId < 3200)
            {
                rd.MenuLabel = LocalizationHelper.__("ui.menu.data.rnd") + " - " + LocalizationHelper.__(menuItem.Label);
            }

            rd.MenuItemVersion = menuItem.Version;
            rd.Output = string.Empty;

            // Recent entries get an empty name; only favorites carry the name typed in the input
            // box.
            if (name != "")
                rd.Name = name;
            else
                rd.Name = string.Empty;


            RecentDataWorkbook rdw = new RecentDataWorkbook();
            StatPlusApp.Application.Enable();

            // Commands flagged NoWorkbook store "*" as the path and an empty name instead of the
            // workbook's name and full path.
            if (!menuItem.NoWorkbook)
            {
                rdw.Name = wb.Name;
                rdw.Path = wb.FullName;
            }
            else
            {
                rdw.Name = "";
                rdw.Path = "*";
            }




            // The timestamp is the long date and long time strings of the current culture joined
            // by a space.
            rd.DateModified = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString();

            rd.DataInputWorkbook = rdw;


            // Stores one entry per field in Fields order, holding the label, the raw text of the
            // data field and the Required flag as "True" or "False".
            rd.DataInputVariables = new RecentDataVarsList[Fields.Length];
            for (int j = 0; j < Fields.Length; j++)
            {
                rd.DataInputVariables[j] = new RecentDataVarsList();
                rd.DataInputVariables[j].Name = Fields[j].Label;
                rd.DataInputVariables[j].Ref = Fields[j].DataField.Text;
                rd.DataInputVariables[j].Required = Fields[j].Required.ToString();
            }


            options.Version = menuItem.Version;
            // With no advanced window the item list is empty. Otherwise each item stores the field
            // name, the runtime type name and CurrentValue converted to text.
            optionsMenu.ItemList = new AdvancedOptionsItem[advanced?.Fields.Length ?? 0];
            optionsMenu.Id = actionId;

            for (int i = 0; i < optionsMenu.ItemList.Length; i++)
            {
                AdvancedOptionsItem item = new AdvancedOptionsItem();
                item.Name = advanced.Fields[i].Name;
                item.Type = advanced.Fields[i].GetType().Name;
                item.Value = advanced.Fields[i].CurrentValue.ToString();
                optionsMenu.ItemList[i] = item;
            }


            // The options menu is registered with the shared AdvancedOptionsData for favorites
            // too, but that store is written to disk only on the recent path below.
            options.SetMenuItem(optionsMenu);

            AdvOptions advoptions = new AdvOptions();
            advoptions.OptoinsMenuList = optionsMenu;
            rd.DataInputAdvOptions = advoptions;


     


            
            // Favorites are appended directly to the favorites list, while recents go through
            // AddToRecentList. Save is then told which of the two lists changed.
            if (isFavorite)
            {
                RecentDataStorage.Instance.FavoritesList.Add(rd);
            }
            else
            {
                RecentDataStorage.Instance.AddToRecentList(rd);
            }

            RecentDataStorage.Instance.Save(isFavorite);


            if (!isFavorite)
            {
                AdvancedOptionsData.Instance.Save();
            }
        }






        /// <summary>
        /// Call SelectVariables using locking mechanism. Central point from which SelectVariables is
        /// executed.
        /// </summary>
        private void SelectVariablesWithLock()
        {
            // The application lock is held while the variable lists are rebuilt; finally releases
            // it even if the rebuild throws.
            StatPlusApp.Application.GetLock();
            try
            {
                UpdateVarsColumnsList();
            }
            finally
            {
                StatPlusApp.Application.ReleaseLock();
            }
        }

        /// <summary>
        /// Set all text labels in the form to match the selected interface language. 
        /// </summary>
        private void SetText()
        {
            // Only static captions are set here. The help button's text is cleared, so it shows
            // without a caption.
            Form.sheetSelectorLabel.Text = LocalizationHelper.__("ui.datainput.sheet");
            Form.varsLabel.Text = LocalizationHelper.__("ui.datainput.cols");
            Form.diLabelsInFirstRow.Text = LocalizationHelper.__("ui.datainput.labels");
            Form.helpButton.Text = "";
            Form.PrefsButton.Text = LocalizationHelper.__("ui.datainput.prefs");
            Form.cancelButton.Text = LocalizationHelper.__("ui.cancel");
        }

        /// <summary>
        /// Create all input fields by iterating over variables specified in the XML
        /// config file.
        /// </summary>
        private void PerformVariablesLayout(bool useLastValues, int formWidthDelta)
        {
            var origWidth = Form.Width;
            float dpiScale = UIHelper.GetDpiScale(Form);
            var dataInputWScale = UIHelper.GetDataInputWScale(Form);

            // Layout is suspended while rows are added and resumed with a full layout pass at the
            // end, after the size limits are set.
            Form.InputFields.SuspendLayout();

            // A three-column grid: the side columns are fixed at 50 pixels times the DPI width
            // factor, and the middle column takes the rest. For example, a factor of 1.5 gives
            // 75-pixel side columns.
            Form.InputFields.ColumnCount = 3;
            Form.InputFields.ColumnStyles.Clear();
            Form.InputFields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50 * dataInputWScale));
            Form.InputFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Form.InputFields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50 * dataInputWScale));

            // Each field adds its controls starting at rowIndex and advances it through the ref
            // parameter, so the fields stack in Fields order.
            int rowIndex = 1; // Start from rowIndex instead of zero because first row is used by refs
            for (var i = 0; i < Fields.Length; ++i)
            {
                var field = Fields[i];
                field.CreateInputFieldControls(Form, Form.InputFields, ref rowIndex, formWidthDelta);

                // Restores the previous references by position, relying on PrevValues having been
                // saved from the same field list.
                if (useLastValues && PrevValues != null)
                {
                    field.DataField.ReferenceText = PrevValues[i];
                }

                // Every field's selection button reports back here so focus can move on to the
                // following field.
                field.VarSelectionClick += OnFieldVarSelectionClick;
            }



            // Set minimum sizes
            float minFieldInputWidth = 380f;
            // The minimum width is 380 at scale factors of 1 or less, and 380 times the factor
            // above that. For example, 1.25 gives 380 + 95 = 475.
            float minFieldInputWidthCompensated = dataInputWScale > 1f ? (dataInputWScale - 1f) * minFieldInputWidth : 0f;
            float formMinWidth = minFieldInputWidth + minFieldInputWidthCompensated;
            // extraH is the current grid height plus 2 pixels per field. It becomes the minimum
            // height, except when the DPI scale exceeds 1.5, where no minimum height is set.
            var extraH = (Form.InputFields.Height + Fields.Length * 2);
            // The maximum width is at least the minimum width, widened further by formWidthDelta.
            Form.InputFields.MaximumSize = new Size(Math.Max(Form.InputFields.Width, (int)formMinWidth) + formWidthDelta, Form.InputFields.MaximumSize.Height);
            Form.InputFields.MinimumSize = new Size((int)formMinWidth, dpiScale > 1.5 ? 0 : extraH);

            // Focus first field when form opens.
            Form.Shown += (sender, args) =>
            {
                // Once the form is visible, focus goes to the first field, if there is one.
                if (Fields.Length > 0)
                    Fields[0].RequestFocus();
            };

            Form.InputFields.ResumeLayout(true);

            // Compute form deltas

            origWidth = Form.Width > origWidth ? Form.Width - origWidth : 0;
        }

        /// <summary>
        /// Move focus to the "next" field if a Multi field is focused and the Select
        /// Variable button is pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFieldVarSelectionClick(object sender, EventArgs e)
        {
            // Events from senders that are not fields are ignored.
            var field = sender as Field;
            if (field == null)
                return;

            Field nextField = null;

            // find currently selected field from Fields and set next one as a target
            for (var i = 0; i < Fields.Length; ++i)
            {
                if (field == Fields[i])
                {
                    // Focus does not move from the last field or from a Multi field, so a Multi
                    // field keeps focus for further selections.
                    if (i + 1 >= Fields.Length || field.Multi)
                        break;
                    nextField = Fields[i + 1];
                    break;
                }
            }

            if (nextField != null)
                nextField.RequestFocus();
        }

        /// <summary>
        /// Event callback for OK button click.
        ///
        /// 1) Check that the required variables are present
        /// 2) If the above is true, retrieve variables from the selected input fields.
        /// 3) If no exceptions, create new worksheet.
        /// 4) Run analysis.
        ///
        /// </summary>
        /// <param name="advanced">Optional advanced window object</param>
        /// <param name="actionId">Stat command id</param>
        /// <param name="cancel">Token used to signal cancelation of calculation.</param>
        private void OkClick(AdvancedWindow advanced, int actionId, ActionMenuItem menuItem, CancellationTokenSource cancel, AdvancedWindowBase WindowBase)
        {
            // The offset is the clock second plus one; for example, second 0 gives 1 and second 59
            // gives 60.
            OffSeed = (DateTime.Now.Second + 1);

            StatPlusApp.Application.Enable();

            // The workbook captured at form creation is preferred over whatever is active now.
            var primaryWorkbook = PrimaryWorkbook != null ? PrimaryWorkbook : StatPlusApp.Application.ActiveWorkbook;

            // The first required field with an empty reference stops the click with a message and
            // gets focus. Nothing has been disabled or saved at that point.
            foreach (var field in Fields.Where(x => x.Required))
            {
                if (String.IsNullOrEmpty(field.DataField.ReferenceText))
                {
                    MessageBox.Show(LocalizationHelper.__("sta.data.read_err.required"));
                    field.DataField.TextRange.Focus();
                    return;
                }
            }

            try
            {
                // OK is disabled and the busy indicator shown for the run; RunCommand's finally
                // block restores both.
                Form.ok.Enabled = false;
                Form.indicator.Visible = true;

                try
                {
                    // The lock is taken and released straight away. If taking it throws, OK is
                    // re-enabled, the indicator hidden and the error shown; finally releases the
                    // lock in both outcomes.
                    try
                    {
                        StatPlusApp.Application.GetLock();
                    }
                    catch (Exception e)
                    {
                        Form.ok.Enabled = true;
                        Form.indicator.Visible = false;
                        MessageBox.Show(e.Message);
                        return;
                    }
                }
                finally
                {
                    StatPlusApp.Application.ReleaseLock();
                }

                // The main panel stays disabled until RunCommand's cleanup re-enables it.
                Form.panelMain.Enabled = false;

                // The run is recorded as a recent entry before the analysis starts, so it is
                // stored even if the analysis fails.
                SaveOptionsParameter(advanced, actionId, menuItem, WindowBase, false, primaryWorkbook);
                StatPlusApp.Application.UpdateRecent(false);

                // Standalone runs execute synchronously on this thread. As an add-in the command
                // runs on a thread-pool task and this method returns at once; cancellation then
                // relies on the form's token source.
                if (!StatPlusApp.AppIsAddin)
                {
                    RunCommand(advanced, actionId, menuItem, cancel);
                }
                else
                {
                    Task.Factory.StartNew(() => RunCommand(advanced, actionId, menuItem, cancel),
                        CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
                }
            }
            catch (Exception e)
            {
                // Errors from saving or from a synchronous run go to the shared error handler;
                // errors inside a background run are handled by RunCommand itself.
                Helper.HandleError(e, "");
            }
        }

        /// <summary>
        /// Runs the whole analysis with screen updating off and the application lock held until
        /// finally. In order, it initialises the core, reads the field data on the UI thread, saves
        /// the references, optionally prepares GLM interactions, and runs and parses the analysis.
        /// On success it closes the form.
        /// </summary>
        private void RunCommand(AdvancedWindow advanced, int actionId, ActionMenuItem menuItem, CancellationTokenSource cancel)
        {
            bool success = false;
            // Base name for the output sheet; RunCmdAndParse adds a number when a sheet with that
            // name already exists.
            string rawName = "Results";
            bool alreadyClosed = false;
            IWorkbook wbOut = null;
            bool showMessage = true;
            EvmeNex.ResultParser.Parser parser;

            try
            {
                StatPlusApp.Application.ScreenUpdating = false;
                StatPlusApp.Application.GetLock();

                // Init QuabeZo_Core
                parser = InitStatToolCore(cancel.Token);

                // Init variables dataInput.variables, dataInput.advOpts fields
                Form.Invoke(new Action(() => InitStatToolVariables(advanced, cancel.Token)));
                // Variable reading went through Form.Invoke because it touches field controls,
                // which may belong to another thread when running as a task. Errors before this
                // point, such as a field's format error naming its label, are shown as a plain
                // message box; later ones go through the error handler.
                showMessage = false;

                // References are saved only after they were read successfully, so restoring
                // repeats a set of inputs that passed reading.
                SavePrevValues(menuItem);

                // If GLM call to fetch interaction variables from R
                if (windowHandler != null && windowHandler.Equals("glm"))
                {
                    // A false result from GLM preparation ends the run quietly. Finally still
                    // re-enables the controls, and the form stays open.
                    if( Core_UI_Win6_ModelGLM.PrepareGLMInteractions() == false)
                    {
                        return;
                    }
                }
                
                // Run command and parse output
                success = RunCmdAndParse(actionId, rawName, cancel.Token, parser, out wbOut);
                // A failure was already reported inside RunCmdAndParse, so this just returns and
                // leaves the form open.
                if (!success)
                    return;

                // The command counter is raised only on success; the follow-up task below reads
                // it.
                PreferencesHelper.statIncCmds(actionId);
                alreadyClosed = true;
            }
            catch (Exception e)
            {
                // Mono's Invoke wraps the error of the call it made, which Windows' rethrows as it is.
                e = (e as System.Reflection.TargetInvocationException)?.InnerException ?? e;
                if (showMessage)
                    MessageBox.Show(e.Message);
                else
                    Helper.HandleError(e, "");
                success = false;
            }
            finally
            {
                // Clean up
                StatPlusApp.Application.ReleaseLock();
                StatPlusApp.Application.ScreenUpdating = true;
                // Each control update is marshalled with Invoke when this runs on the background
                // task, and set directly otherwise.
                if (Form.ok.InvokeRequired)
                {
                    Form.ok.Invoke(new Action(() => Form.ok.Enabled = true));
                }
                else
                {
                    Form.ok.Enabled = true;
                }
                if (Form.indicator.InvokeRequired)
                {
                    Form.indicator.Invoke(new Action(() => Form.indicator.Visible = false));

                }
                else
                {
                    Form.indicator.Visible = false;
                }

                if (Form.panelMain.InvokeRequired)
                {
                    Form.panelMain.Invoke(new Action(() => Form.panelMain.Enabled = true));
                }
                else
                {
                    Form.panelMain.Enabled = true;
                }



                // Only after a successful run: the form is closed on the UI thread unless it is
                // already being disposed. A separate task then waits 300 ms, activates the output
                // workbook if a new one was created, and, when the counter equals 1 and the
                // license is not FULL, asks about the discount page.
                if (alreadyClosed)
                {
                    // Do not use IsDisposed() - always false
                    if (!Form.Disposing && !Form.IsDisposed)
                    {
                        Form.Invoke(new Action(() => { StatPlusApp.Application.EnableMenu(); Form.Close(); }));
                    }

                    Task.Factory.StartNew(() => {
                        Thread.Sleep(300);
                        if(wbOut != null)
                            wbOut.Activate();

                        if (PreferencesHelper.CounterCommand == 1 && StatPlusApp.LicenseType != AppLicenseType.FULL)
                        {
                            if (MessageBox.Show(LocalizationHelper.__("first_report_discount"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                StatPlusApp.OpenLocalizedURL("url_site_purchase_firstdiscount", "");
                            }
                        }

                    });
                   

                    
                }
            }
        }



        /// <summary>
        /// Replaces the saved references with a fresh list on every run, one entry per field in
        /// Fields order.
        /// </summary>
        private void SavePrevValues(ActionMenuItem menuItem)
        {
            PrevValues = new List<String>();
            foreach (Field f in Fields)
            {
                PrevValues.Add(f.DataField.ReferenceText);
            }
        }

        /// <summary>
        /// Initialize core global data singletons
        /// </summary>
        /// <param name="cancel"></param>
        /// <returns></returns>
        EvmeNex.ResultParser.Parser InitStatToolCore(CancellationToken cancel)
        {
            // Create stat tool core instance
            var preferences = QuabeZo_Core.Units.Core_Global_Main.CorePreferences.GetPreferencesAsRec();

            preferences.SheetDefFontName = PreferencesHelper.FontName;
            preferences.SheetDefFontSize = PreferencesHelper.FontSize;

            // The seed string is the offset squared; for example, an offset of 10 gives "100".
            string seedString = (OffSeed * OffSeed).ToString();
            // The confidence-level setting is stored as an index one lower than the core expects.
            // A missing key leaves the core default, and any failure, including a value that is
            // not an int, is ignored.
            try
            {
                object o;
                if (PreferencesHelper.Preferences.Data.TryGetValue("sta.ci_level", out o))
                    preferences.Alpha_Idx = ((int)o) + 1;
            }
            catch
            {
            }
            preferences.HideTrailZeros = PreferencesHelper.OutputHideTrail0;
            preferences.ScientificNotation = PreferencesHelper.OutputScientificFormat;
            preferences.ShowProbsAsPercent = PreferencesHelper.OutputShowPercent;
            preferences.DecimalPlaces = PreferencesHelper.OutputDecimal;
            preferences.MissingValuesHandling = PreferencesHelper.CoreMissingValues;
            preferences.SheetDefFontSize = PreferencesHelper.FontSize;
            preferences.SheetDefFontName = PreferencesHelper.FontName;
            preferences.LangUI = LocalizationHelper.CurrentLocalization.StatFiName;
            // A false result from core initialisation becomes an exception. RunCommand shows it as
            // a plain message, because showMessage is still true at that point.
            var success = QuabeZo_Core.Units.QuabeZo_Core.StatTool_Init(preferences, 0, seedString);

            if (!success)
                throw new ArgumentException("Cannot init core.");

            // The parser receives the same number formatting options the core was given.
            return new EvmeNex.ResultParser.Parser() {
                DecimalPlaces = preferences.DecimalPlaces,
                HideTailZeros = preferences.HideTrailZeros,
                ScientificNotation = preferences.ScientificNotation,
                PercentStyle = preferences.ShowProbsAsPercent
            };
        }
        
        /// <summary>
        /// Writes the run's inputs into the shared Core_Global_Main.DataInput: first the advanced
        /// options, by position, then one variable per field. It reads form controls, so RunCommand
        /// calls it through Form.Invoke.
        /// </summary>
        private void InitStatToolVariables(AdvancedWindow advanced, CancellationToken cancel)
        {
            // Create advanced options for core
            Core_Global_Main.DataInput.AdvOpts = new AdvOptValue[advanced?.Fields.Count() ?? 0];

            // The type tests are independent ifs, checked in sequence; a field matching none of
            // them leaves its entry as the array allocation made it. With no advanced window the
            // array is empty.
            for (var i = 0; i < Core_Global_Main.DataInput.AdvOpts.Length; i++)
            {
                var advField = advanced.Fields[i];
                if (advField is Checkbox)
                {
                    Core_Global_Main.DataInput.AdvOpts[i].AdvOptType = TDataInputAdvOptions.aoBoolean;
                    Core_Global_Main.DataInput.AdvOpts[i].ValueBool = advField.CurrentValue;
                }
                if (advField is NumberInt)
                {
                    Core_Global_Main.DataInput.AdvOpts[i].AdvOptType = TDataInputAdvOptions.aoInteger;
                    Core_Global_Main.DataInput.AdvOpts[i].ValueInt = advField.CurrentValue;
                }
                if (advField is Number)
                {
                    Core_Global_Main.DataInput.AdvOpts[i].AdvOptType = TDataInputAdvOptions.aoDouble;
                    Core_Global_Main.DataInput.AdvOpts[i].ValueDouble = advField.CurrentValue;
                }
                if (advField is AdvancedWindowList)
                {
                    Core_Global_Main.DataInput.AdvOpts[i].AdvOptType = TDataInputAdvOptions.aoStringSelector;
                    Core_Global_Main.DataInput.AdvOpts[i].ValueInt = advField.CurrentValue;
                }
                if (advField is StringOpt)
                {
                    Core_Global_Main.DataInput.AdvOpts[i].AdvOptType = TDataInputAdvOptions.aoAnsiString;
                    Core_Global_Main.DataInput.AdvOpts[i].ValueString = advField.CurrentValue;
                }
                
            }

            // Convert all field inputs to data inputs
            Core_Global_Main.DataInput.Variables = new TDataInputVariable[Fields.Length];

            // dataLevel is passed by reference from field to field, so each GetData call can read
            // and change the value left by the previous one.
            int dataLevel = 0;

            for (int i = 0; i < Fields.Length; ++i)
            {
                try
                {
                    // On cancellation reading stops, and the remaining variable entries are left
                    // unset.
                    if (cancel.IsCancellationRequested)
                        break;

                    Core_Global_Main.DataInput.Variables[i] = Fields[i].GetData(Form, ref dataLevel, writenan);
                }
                catch (FormatException e)
                {
                    // The FormatException message serves as a format string that receives the
                    // field's localized label. The field is focused before the rethrow.
                    Fields[i].DataField.TextRange.Focus();
                    throw new Exception(String.Format(e.Message, LocalizationHelper.GetLocalizedString(Fields[i].Label)));
                }
            }
        }

        /// <summary>
        /// Run analysis and parse the result, if a cancel has not been requested.
        /// </summary>
        /// <param name="actionId"></param>
        /// <param name="rawName"></param>
        /// <param name="cancel"></param>
        /// <returns></returns>
        private bool RunCmdAndParse(int actionId, string rawName, CancellationToken cancel, EvmeNex.ResultParser.Parser parser, out IWorkbook wbOut)
        {
            // Creates a core instance, runs the analysis, writes its output to a newly named sheet
            // and parses it there. It returns false on cancellation or error; the core instance is
            // freed on every exit path.
            TStatPlusCore sta = null;
            wbOut = null;
            
            try
            {
                // Nothing is created if cancellation was requested before the run.
                if (cancel.IsCancellationRequested)
                    return false;

                sta = new TStatPlusCore();

                // Check if combined charts are supported
                if (!StatPlusApp.Application.SupportsCombinedChart)
                {
                    // Hosts without combined chart support get the ctAll chart setting on the core
                    // instance.
                    sta.IOChartCombined = TChartsCombinedType.ctAll;
                }

                int AnalysisID = actionId + OffSeed;

                int retCode = sta.RunAnalysisById(AnalysisID);
                // A positive return code means success; zero or a negative code means failure.
                bool success = retCode > 0;

                if (cancel.IsCancellationRequested)
                    return false;

                // Core messages are read only after the second cancellation check. On failure they
                // become part of the localized error, together with the action id.
                string messages = sta.BufIO.GetMessages();

                if (!success)
                {
                    throw new Exception(LocalizationHelper.GetLocalizedString("sta.data.read_err") + "  " + actionId + " " + messages);
                }

                // A successful run with messages shows them as a warning and still writes the
                // results.
                if (messages.Length > 0)
                {
                    MessageBox.Show(messages, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                Worksheet newSheet;

                // In new-workbook mode every sheet but the first is deleted, and the first is
                // reused; a sheet is added only if the workbook has none.
                if (PreferencesHelper.CreateNewWorkbook)
                {
                    // Create new worksheet
                    wbOut = StatPlusApp.Application.AddWorkbook();
                    var sheets = wbOut.Worksheets;
                    foreach (var s in sheets.Skip(1))
                        s.Delete();

                    newSheet = sheets.FirstOrDefault() ?? sheets.Add();
                }
                else
                {
                    // Otherwise the sheet is added through the application's worksheet collection.
                    newSheet = StatPlusApp.Application.Worksheets.Add();
                }

                
                string name = Worksheet.GetValidName(rawName);
                int nameNumber = 1;
                // The sheet name comparison ignores case. A suffix counter starting at 2 is tried
                // until no existing sheet matches. nameNumber stays 1 when the plain name was free.
                while (!UniqueName(name))
                {
                    ++nameNumber;
                    name = Worksheet.GetValidName(rawName, nameNumber);
                }

                newSheet.Name = name;
                // The new sheet is unprotected before parsing writes into it.
                newSheet.Unprotect();

                // nameNumber is passed on to chart parsing. It is always at least 1 here, so CmdParse
                // never sees 0.
                CmdParse(sta, newSheet, rawName, nameNumber, cancel, parser);

                newSheet = null; // tama vaan kaiken varalta, ei muutu Dispose skripteissä

                return true;

            }
            catch (Exception e)
            {
                // Errors are reported on the UI thread, and false is returned so RunCommand skips
                // closing the form.
                Form.Invoke(new Action(() => Helper.HandleError(e, "")));
                return false;
            }
            finally
            {
                if (sta != null)
                    sta.Free();
            }
        }

        /// <summary>
        /// Parse Excel sheet.
        /// </summary>
        /// <param name="sta">Stat tool instance</param>
        /// <param name="wSheet">Worksheet to be modified</param>
        /// <param name="rawName">Parsed worksheet name.</param>
        /// <param name="nameId">If calculation was run again for same command it will not duplicate table names. 
        /// This value keeps track of if the name already exists and is > 0. If not, the
        /// command was never run, or was run so that name duplication was not a problem.</param>
        private static void CmdParse(TStatPlusCore sta, Worksheet wSheet, string rawName, int nameId,
            CancellationToken cancel, EvmeNex.ResultParser.Parser parser)
        {
            // Both bounds start at Int32.MinValue, meaning nothing written yet; Parse updates them
            // through ref with the extent of the output.
            int maxRow = Int32.MinValue;
            int maxCol = Int32.MinValue;
            
            // Each stage rechecks cancellation, so a cancel skips every stage after it.
            if (!cancel.IsCancellationRequested)
                parser.Parse(sta, wSheet, cancel, ref maxRow, ref maxCol);
            // Chart parsing receives nameId as a nullable value, or null when it is 0.
            if (!cancel.IsCancellationRequested)
                parser.ParseCharts(sta, rawName, nameId != 0 ? (int?)nameId : null, wSheet, cancel);
            if (!cancel.IsCancellationRequested)
            {
                parser.SetFormat(sta, wSheet, cancel);
                if (maxCol != Int32.MinValue && maxRow != Int32.MaxValue)
                {
                    // Autofits the columns of the range from cell (1,1) to one row and one column
                    // past the reported bounds. For example, maxRow 9 and maxCol 3 give a range up
                    // to (10,4).
                    var range = wSheet.Range[1, 1, maxRow + 1, maxCol + 1];
                    foreach (var c in range.Columns)
                        c.AutoFit();
                }
            }
        }

        /// <summary>
        /// Check if the name is used by another sheet
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static bool UniqueName(string name)
        {
            // Returns true when no sheet in the application's worksheet collection has this name,
            // ignoring case; an existing "results" blocks "Results".
            return StatPlusApp.Application.Worksheets.All(
                sheet => !String.Equals(sheet.Name, name, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Set variables to the selected variables
        /// </summary>
        public void UpdateVarsColumnsList()
        {
            // With no source selected nothing is rebuilt. Otherwise both lists are gathered,
            // whichever source is selected, with named-range entries placed before column entries.
            var selected = Form.variableSourceSelector.SelectedItem as VariableSourceContainer;
            if (selected == null)
                return;

            List<VariableRangeReference> varList = new List<VariableRangeReference>();
            varList = GetVariablesFromNamedRanges();

            List<VariableRangeReference> columnVarList = new List<VariableRangeReference>();
            columnVarList = GetVariablesFromColumns();

            varList.AddRange(columnVarList);


            // The labels-in-first-row checkbox is re-enabled on every rebuild.
            Form.diLabelsInFirstRow.Enabled = true;

            Form.LeftVars.SuspendLayout();
            // The combined list is bound as the data source, with each entry displayed by its Name
            // property.
            Form.LeftVars.DataSource = varList;
            Form.LeftVars.DisplayMember = "Name";
            Form.LeftVars.ResumeLayout(true);
        }

        /// <summary>
        /// Get the named ranges for the variable source to present in a dropdown
        /// </summary>
        /// <returns>List of VariableRangeReferences</returns>
        private List<VariableRangeReference> GetVariablesFromNamedRanges()
        {
            // Get currently selected spreadsheet to work with left side sources
            var sheet = Worksheets[Form.sheetSelector.SelectedItem as string];

            // Find left variables based on selected source and the target sheet
            var popVars = new List<VariableRangeReference>();
                // Only names whose range lies on the selected sheet are listed; names without a
                // range are skipped.
                foreach (var n in PrimaryWorkbook.Names)
                {
                    var range = n.Range;
                    if (range != null)
                    {
                        var nameAddr = range.GetAddress(false, false, true);

                        if (range.Worksheet.Equals(sheet))
                        {
                            popVars.Add(new VariableRangeReference(true, nameAddr)
                            {
                                Name = n.GetCleanName(),
                                Source = VariableRangeSource.NamedRange
                            });
                        }
                    }
                }

            return popVars;
        }
        
        /// <summary>
        /// Get the columns for the variable source to present in a dropdown
        /// </summary>
        /// <returns>List of VariableRangeReferences</returns>
        private List<VariableRangeReference> GetVariablesFromColumns()
        {
            // Get currently selected spreadsheet to work with left side sources
            var sheet = Worksheets[Form.sheetSelector.SelectedItem as string];

            // The last column of the used range sets how many columns are listed; for example,
            // data up to column D gives 4. An empty used range yields an empty list.
            var columns = sheet.UsedRange.Columns.LastOrDefault();
            if (columns == null)
                return new List<VariableRangeReference>();
            var lastColIndex = columns.Column;

            // Reads row 1 from column 1 to the last used column; a null value yields an empty
            // list.
            dynamic firstRow = sheet.Range[1, 1, 1, lastColIndex].Value;
            if (firstRow == null)
                return new List<VariableRangeReference>();

            object[,] cols;
            // A single cell's Value comes back as one value rather than an array. It is wrapped in
            // an array shaped for FirstTableCellIndex: with base 1 a 2x2 array holding it at
            // [1,1], with base 0 a 1x1 array holding it at [0,0].
            if (lastColIndex == 1)
            {
                if (StatPlusApp.Application.FirstTableCellIndex != 0)
                {
                    cols = new object[2, 2];
                    cols[1, 1] = firstRow;
                }
                else
                {
                    cols = new object[1, 1];
                    cols[0, 0] = firstRow;
                }
            }
            else
                cols = (object[,])firstRow;


            // Find left variables based on selected source and the target sheet
            var popVars = new List<VariableRangeReference>(sheet.Range.ColumnsCount);


            for (int i = 0; i < lastColIndex; ++i)
            {
                // The header is read at the base row and offset column; for example, with base 1,
                // i = 0 reads cols[1,1], column A.
                var nameValue = cols[StatPlusApp.Application.FirstTableCellIndex, i + StatPlusApp.Application.FirstTableCellIndex];
                var nameEmpty = nameValue == null || nameValue is string && String.IsNullOrEmpty((string)nameValue);
                var colName = TableHelper.GetColumnName(i + 1);
                // Each entry refers to the whole column, such as "A:A", tied to the selected
                // sheet's name.
                var nameCell = new RangeStruct(String.Format("{0}:{0}", colName));
                nameCell.Worksheet = sheet.Name;

                // A header "Age" in column A gives "Age - A"; a blank header gives the localized
                // column word followed by " A".
                var name = !nameEmpty
                    ? String.Format("{0} - {1}", nameValue.ToString(), colName)
                    : LocalizationHelper.__("name.column")+" "+colName;

                // A column is selectable when labels-in-first-row is off or its header is
                // non-empty. With labels on, columns with blank headers are still listed but
                // marked not selectable.
                bool selected = !Form.diLabelsInFirstRow.Checked || !nameEmpty;

                popVars.Add(new VariableRangeReference(selected || !Form.diLabelsInFirstRow.Checked, nameCell)
                {
                    Name = name,
                    Source = VariableRangeSource.Column,
                    RangeColumns = new System.Drawing.Point(i+1, i+1)
                });
            }

            return popVars;
        }

        /// <summary>
        /// Helper struct to display different variable sources in a dropdown. 
        /// </summary>
        public class VariableSourceContainer
        {
            /// <summary>
            /// Source kind carried by the dropdown entry; the localized Name is what the user sees.
            /// </summary>
            public VariableRangeSource Source;
            public string Name { get; set; }

            /// <summary>
            /// Construct a VariableSourceContainer with a source object, and the localized string to present in the UI.
            /// </summary>
            /// <param name="source">Enum source identified for a variable source</param>
            /// <param name="name">Localized string to present in the UI</param>
            public VariableSourceContainer(VariableRangeSource source, string name)
            {
                Source = source;
                Name = name;
            }

            /// <summary>
            /// Present the Name variable in a dropdown box
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Returning Name makes combo boxes display the localized text.
                return Name;
            }
        }
    }
}
