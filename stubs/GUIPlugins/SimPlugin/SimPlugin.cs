// Stand-in for the add-on GUI plug-in CyreZo.SimPlugin: SMS and SIM (act 800; FrmMDI.loadGUIPlugins enables the SMS
// settings, SIM PIN and SMS menus and the SMS indicator for it). SHOWSMSFORM shows the SMS plug-in's screen, which opens
// the program's phone book through the controller; STOPSMSTHREAD and SMSTHREADSTART (stop / start reading messages from
// the SIM) need nothing here; the others (OPENSMSSETTINGS, SIM contacts, SIM PIN Enable/Disable/Change/Enter/Enter_PUK)
// show a plain window naming the act and its arguments.
namespace CyreZo
{
	public class SimPlugin : GUIPluginStandIn, IGUIPluginExtension
	{
		public SimPlugin() : base(800)
		{
		}

		protected override object[] performAct(int actCode, string request, object[] arguments)
		{
			switch (request)
			{
				case "SHOWSMSFORM":
					if (showSMSScreen())
						return null;
					break;
				case "STOPSMSTHREAD":
				case "SMSTHREADSTART":
					return null;
			}
			return base.performAct(actCode, request, arguments);
		}

		/// <summary>
		/// The SMS plug-in's screen (Tools > Text/SMS; the phone book's Close comes back here), an MDI client of the
		/// main window: Phone Book and Phone Book Updates ask the main window for its phone book acts, as the SMS
		/// plug-in does; the messages themselves are the main window's (saved in Messages, counted on the indicator).
		/// </summary>
		private bool showSMSScreen()
		{
			if (controller == null)
				return false;

			MDIClientForm screen = newScreen("FrmSMS", "Text/SMS");
			addButton(screen, "&Phone Book", 24, 48, delegate { controller.PerformGUIAct(MainPluginActs.ACT_INTELLIGENT_PHONEBOOK); });
			addButton(screen, "Phone Book &Updates", 24, 84, delegate { controller.PerformGUIAct(MainPluginActs.ACT_PHONEBOOK_UPDATE); });
			addButton(screen, "&Close", 24, 120, delegate { controller.PerformGUIAct(MainPluginActs.ACT_CONNECTIVITY_SCREEN); });
			controller.ShowMDIClient(screen);
			return true;
		}
	}
}
