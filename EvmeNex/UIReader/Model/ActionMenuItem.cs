/*
 * A menu item loaded from XML that opens a data-input window for its analysis id when clicked.
 * GenerateMenuElement stores the shared AdvancedWindowBase, which Click then uses. Click requires
 * an active workbook, closes any other open form and handles the expiry warning and license nag
 * windows. Then, under the application lock, it builds the options form and input form, disables
 * the main application and shows the input form owned by the main window. The built form is cached
 * in Form and reused until it is disposed.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace EvmeNex.UIReader.Model
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ActionMenuItem : MenuItem
    {
        private AdvancedWindow _advancedWindowField;

        private XmlDataInputWindow _windowField;
        private AdvancedWindowBase _advancedWindowBase;


        [XmlElement("advancedwindow")]
        public AdvancedWindow AdvancedWindow
        {
            get
            {
                return _advancedWindowField;
            }
            set
            {
                _advancedWindowField = value;
            }
        }

        [XmlElement("window")]
        public XmlDataInputWindow VarWindow
        {
            get
            {
                return _windowField;
            }
            set
            {
                _windowField = value;
            }
        }

        /// <summary>
        /// Not serialized; caches the input form between clicks.
        /// </summary>
        [XmlIgnore]
        public DataInputForm Form { get; set; }

        public override Model.GenericModel.IMenuObject<object> GenerateMenuElement(Model.GenericModel.IMenuElement<object> parent, AdvancedWindowBase advancedWindowBase)
        {
            base.GenerateMenuElement(parent, advancedWindowBase);
            // Kept so Click can stamp the version on it and pass it to the forms it builds.
            this._advancedWindowBase = advancedWindowBase;
            return Element;
        }

        /// <summary>
        /// An instance field, so each menu item tracks its own first warning.
        /// </summary>
        bool ExpirationWarningShown = false;
        public override void Click(object sender)
        {
			// Nothing happens for an item whose element was never generated.
			if (_advancedWindowBase == null)
                return;

            // The item's version is copied onto the shared base before any form is built from it.
            _advancedWindowBase.Version = Version;


            if (StatPlusApp.Application.ActiveWorkbook == null)
            {
                MessageBox.Show(LocalizationHelper.__("ui.standalone.no_workbook"));
                return;
            }

            // Keeps only one data-input form open by closing the current one first.
            if (!MainMenu.CanOpenForm())
                MainMenu.OpenedForm.Close();

            DateTime expireDate = StatPlusApp.AppExpirationDate;

            // A full license gets 60 extra days; with an expiry date of day 0, warnings start
            // after day 60.
            if (StatPlusApp.LicenseType == AppLicenseType.FULL)
                expireDate = expireDate.AddDays(60);

		    if (DateTime.Now > expireDate)
            {
               // After expiry, the warning shows on the first such click. Later clicks show it
               // again only for non-full licenses more than 30 days past expiry, and in that case
               // the command then stops at the return below.
               if ((!ExpirationWarningShown) || (StatPlusApp.LicenseType != AppLicenseType.FULL && DateTime.Now > expireDate.AddDays(30)))
               {
                   StatPlusApp.CheckForUpdates(true);
                   if (MessageBox.Show(LocalizationHelper.__("ui.app.expired"),StatPlusApp.GetAppName(true), MessageBoxButtons.YesNo) == DialogResult.Yes)
                   {
                        StatPlusApp.OpenSupportPage("","","");
                   }

                   if (ExpirationWarningShown && DateTime.Now > expireDate.AddDays(30))
                   {
                       return;
                   }
                   else
                   {
                        ExpirationWarningShown = true;
                   }
               }

            } 


            // We will block select few functions based on the keys we have.
			if (LicenseDisabledFlag)
            {
                // Items flagged during GenerateMenuElement show only the modal nag window and
                // never open their form.
                var sForm = new WindowNag();
                MainMenu.OpenedForm = sForm;
                sForm.ShowDialog();
                MainMenu.OpenedForm = null;
                return;
            }
			else if (PreferencesHelper.UINagWindowNoShow < StatPlusApp.GetAppVersion().Major 
                     && StatPlusApp.LicenseType != AppLicenseType.FULL 
                     && PreferencesHelper.CounterCommand % 10 == 9
                     && PreferencesHelper.CounterCommandThisSession > 0)
            {
                // For non-full licenses, this nag shows when the command counter ends in 9 (9, 19,
                // 29...) and a command has already run this session, unless the stored no-show
                // value has reached the current major version. The command then continues.
                var sForm = new WindowNag();
                MainMenu.OpenedForm = sForm;
                sForm.ShowDialog();
                MainMenu.OpenedForm = null;
            }

			// The finally block releases the lock on every path out of the try, including the
			// early returns.
			StatPlusApp.Application.GetLock ();
            try
			{
				
				if (!Id.HasValue)
					return;

				if (VarWindow == null)
					return;

				if (Form == null || Form.IsDisposed)
				{
					// An item without an advancedwindow element gets an empty one carrying its
					// label, so an options form can always be built.
					if (AdvancedWindow == null)
					{                        
						AdvancedWindow = new AdvancedWindow()
						{
							Fields = new NamedField[0],
							Label = Label
						};
					}

                    AdvancedWindow.CreateAdvancedForm(_advancedWindowBase);

					// The last argument tells whether the click came from the previous-command
					// menu.
					Form = VarWindow.CreateForm(AdvancedWindow, Id.Value, _advancedWindowBase, this, (sender is PrevCommandMenu));

					// A null form means there is no data; the message is shown before anything is
					// disabled.
					if (Form == null)
					{
						MessageBox.Show(LocalizationHelper.__(StatPlusApp.Application.MessageNoData()));
						return;
					}

                    StatPlusApp.Application.DisableMenu();
                    StatPlusApp.Application.Disable();

                    MainMenu.OpenedForm = Form;

					// The handler is attached only when a new form is built, so it is never added
					// twice.
					Form.PrefsButton.Click += (o, args) =>
					{
						MainMenu.SettingsWindow.CreateAdvancedForm(_advancedWindowBase);
						MainMenu.SettingsWindow.Form.ShowDialog();
					};
				}

				// An existing, undisposed form is shown again rather than rebuilt.
				Form.Show(StatPlusApp.Application.MainWindow);
			}
			catch (Exception ex)
			{
				Helper.HandleError(ex, "");
			}
			finally
			{
				StatPlusApp.Application.ReleaseLock();
			}
        }
    }
}
