/*
 * Help-menu entry whose action and url come from XML attributes. Click dispatches on the action:
 * it opens the support page or a URL, opens help, checks for updates, or shows the About dialog.
 * Exceptions from any action are passed to Helper.HandleError.
 */
using System;
using System.Xml.Serialization;

namespace EvmeNex.UIReader.Model
{
	[Serializable] 
	public class HelpMenuItem : MenuItem
	{
		[XmlAttribute("action")]
		public xmlMenuAction ActionName { get; set; }
		[XmlAttribute("url")]
		public string Url { get; set; }


		public override void Click(object sender) 
		{
			try
			{
				switch (ActionName)
				{
					case xmlMenuAction.Url:
						// Only the literal "url.support" opens the support page; any other Url
						// goes to OpenURLWithSuffix.
						if (Url == "url.support")
						{
							StatPlusApp.OpenSupportPage("", "", "");
						}
						else
						{
							StatPlusApp.OpenURLWithSuffix(Url);
						}
						break;
					case xmlMenuAction.OpenHelp:
						HelpLocReader.OpenHelpByID(10000);
						break;
					case xmlMenuAction.Update:
						StatPlusApp.CheckForUpdates(false);
						break;
					case xmlMenuAction.About:
						// The About form opens only when MainMenu allows it. It is registered as
						// OpenedForm and localized before it is shown modally, then disposed after
						// it closes.
						if (MainMenu.CanOpenForm())
						{
							AboutForm form = new AboutForm();
							MainMenu.OpenedForm = form;
							LocalizationHelper.SetLocalizableData(form);
							form.ShowDialog();
							form.Dispose();

						}
						break;
					case xmlMenuAction.TestBugReport:
						break;
				}
			}
			catch (Exception exception)
			{
				Helper.HandleError(exception);
			}
		}

	}
}
