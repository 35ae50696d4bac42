// Stand-in for the add-on GUI plug-ins of CyreZo (locator, reports, contacts import/export, SMS and SIM,
// preferences/logs/diagnostics, device manager, cost assistant, enterprise MAUI/VPN queries), which are not here.
// One plug-in answers every act code the main window sends (FrmMDI.PerformPluginAct): acts that open a screen of
// the real plug-in show a plain window naming the act and its arguments; queries get an answer in the shape their
// caller reads ("nothing found", "not connected"). The locator's act 100 "OPEN" shows a search screen whose Search
// shows the program's own FrmWiFiSearchRes through the controller, as the locator does; the SMS act 800
// "SHOWSMSFORM" shows a screen that opens the program's phone book through the controller, as the SMS plug-in does.
// The locator's dial-up wizard answers the dial-up numbers of the device stand-in's world; the enterprise query for
// the VPN tunnel answers the tunnel CriticalData.xml's VPNDetails configure.
// The type is named GUISessionPlugin because FrmMDI.loadGUIPlugins enables the report menus (View > Connection Info,
// Usage Report) for a plug-in of that name; it loads only the first plug-in type of each assembly.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace CyreZo
{
	public class GUISessionPlugin : IGUIPluginImpExp
	{
		// act codes, as the callers write them
		private const int ACT_LOCATOR = 100;
		private const int ACT_REPORTS = 200;
		private const int ACT_CONTACTS = 500;
		private const int ACT_SMS_SIM = 800;
		private const int ACT_SETTINGS = 1000;
		private const int ACT_DEVICE_MANAGER = 2000;
		private const int ACT_COST_ASSISTANT = 7000;
		private const int ACT_ENTERPRISE = 11105;
		private const int ACT_CHANGE_DEVICE = 12000;	// Settings > Change Device sends FrmMDI.INT_SMS_CHECK_DURATION

		private static readonly object lastActLock = new object();
		private static int lastActCode = 0;
		private static object[] lastActArguments = null;

		private IGUIPluginController controller = null;
		private ArrayList openWindows = new ArrayList();

		/// <summary>Code of the last act this plug-in got (0: none yet).</summary>
		public static int LastActCode
		{
			get { lock (lastActLock) return lastActCode; }
		}

		/// <summary>Arguments of the last act this plug-in got.</summary>
		public static object[] LastActArguments
		{
			get { lock (lastActLock) return lastActArguments; }
		}

		#region IGUIPlugin

		public void SetControllerRef(IGUIPluginController controller)
		{
			this.controller = controller;
		}

		public void UnloadMenus()
		{
			ArrayList windows;
			lock (openWindows)
			{
				windows = new ArrayList(openWindows);
				openWindows.Clear();
			}
			foreach (Form window in windows)
			{
				try
				{
					if (!window.IsDisposed)
						window.Close();
				}
				catch (Exception)
				{
				}
			}
		}

		#endregion

		#region IGUIPluginExtension

		public bool IsActSupported(int actCode)
		{
			switch (actCode)
			{
				case ACT_LOCATOR:
				case ACT_REPORTS:
				case ACT_CONTACTS:
				case ACT_SMS_SIM:
				case ACT_SETTINGS:
				case ACT_DEVICE_MANAGER:
				case ACT_COST_ASSISTANT:
				case ACT_ENTERPRISE:
				case ACT_CHANGE_DEVICE:
					return true;
			}
			// the named codes (all equal to one of the above today)
			return actCode == (int)PluginActionTypes.Enterprise
				|| actCode == (int)PluginActionTypes.SmartClient
				|| actCode == (int)WINDOWMESSAGES.WM_USER_REQUEST
				|| actCode == MAUI_COMMAND_CONSTANTS.DO_DIAL
				|| actCode == (int)ProgressActivityIDs.SMS_THREAD_START
				|| actCode == (int)DevicePluginFlags.ActivateConnectionHandler;
		}

		public object[] PerformAct(int actCode, object[] arguments)
		{
			lock (lastActLock)
			{
				lastActCode = actCode;
				lastActArguments = arguments;
			}

			string request = (arguments != null && arguments.Length > 0 && arguments[0] != null) ? arguments[0].ToString() : string.Empty;

			if (actCode == ACT_LOCATOR)
				return performLocatorAct(request, arguments);
			if (actCode == ACT_ENTERPRISE)
				return performEnterpriseAct(request, arguments);
			if (actCode == ACT_SMS_SIM && request == "SHOWSMSFORM" && showSMSScreen())
				return null;

			switch (request)
			{
				case "STOPSMSTHREAD":	// SMS plug-in: stop / start reading messages from the SIM
				case "SMSTHREADSTART":
					return null;
			}

			showActWindow(actCode, arguments);
			return null;
		}

		public object[] PerformAct(int actCode, object[] arguments, out string flag)
		{
			flag = string.Empty;
			return PerformAct(actCode, arguments);
		}

		#endregion

		#region IGUIPluginImpExp

		public bool IsContactTypeSupported(int actCode, ContactSourceType contactSourceType)
		{
			return actCode == ACT_CONTACTS || actCode == ACT_SMS_SIM;
		}

		#endregion

		#region Acts

		private object[] performLocatorAct(string request, object[] arguments)
		{
			switch (request)
			{
				case "OPEN":
					if (!showLocatorSearch())
						showActWindow(ACT_LOCATOR, arguments);
					return null;

				case "OPENLANWIZARD":
					// the wizards answer the networks they found (NetworkManager casts the answer to Network[])
					showActWindow(ACT_LOCATOR, arguments);
					return new Network[0];

				case "OPENDIALWIZARD":
					return dialupNumbers();

				case "GETGISACCESSPOINT":
					// NetworkManager looks the SSIDs up in Tables[0].strSSID of the DataSet in answer[0]
					DataSet accessPoints = new DataSet("GISAccessPoints");
					accessPoints.Tables.Add("AccessPoints").Columns.Add("strSSID", typeof(string));
					return new object[] { accessPoints };

				case "UPDATEPROFILEDATA":
					return null;
			}

			showActWindow(ACT_LOCATOR, arguments);
			return null;
		}

		private object[] performEnterpriseAct(string request, object[] arguments)
		{
			if (arguments != null && arguments.Length > 0 && arguments[0] is int
				&& (int)arguments[0] == (int)MauiQuerryEnums.ADDDIALENTRY)
				return new object[] { true };

			if (request == MauiQuerryEnums.VIEWTROUBLESHOOTINGLOGS.ToString()
				|| request == MauiQuerryEnums.VIEWPROXYMANAGER.ToString())
			{
				showActWindow(ACT_ENTERPRISE, arguments);
				return null;
			}

			// no MAUI card here; the enterprise network's VPN tunnel is the one the program's data configure
			if (request == VPNQueryEnums.VPN_IL_EXIST.ToString())
				return enterpriseTunnel();
			if (request == MauiQuerryEnums.MAUIIsLocatorCard.ToString()
				|| request == MauiQuerryEnums.ConnectDialup.ToString())
				return new object[] { false };
			if (request == MauiQuerryEnums.SetInside.ToString())
				return new object[] { true };
			if (request == MauiQuerryEnums.MAUIGETCONSOLIDATEDSTATUS.ToString())
				return new object[] { new string[] { "None", "00:00:00" } };
			if (request == MauiQuerryEnums.ReadConnProfileList.ToString())
				return new object[] { new ArrayList() };
			if (request == SmartQueryEnums.HostFileState.ToString())
			{
				GUIFuncLib.BlnSmartClientCheck = true;
				return null;
			}

			// VPN disconnect / auto connect, MUQ_DisconnectDialog, the LAN connection notifications
			return null;
		}

		/// <summary>
		/// The dial-up wizard's answer, the access numbers it found: the numbers of the dial-up modem in the device
		/// stand-in's world (Plugins/DevicesWorld.xml), each a DialupNetwork as NetworkManager reads it.
		/// </summary>
		private static Network[] dialupNumbers()
		{
			ArrayList found = new ArrayList();
			try
			{
				System.Xml.XmlDocument world = new System.Xml.XmlDocument();
				world.Load(Path.Combine(Path.Combine(Application.StartupPath, "Plugins"), "DevicesWorld.xml"));
				foreach (System.Xml.XmlElement number in world.SelectNodes("/World/DialupModem/Number"))
				{
					NetworkExtension1 extension = new NetworkExtension1();
					extension.NetworkName = number.GetAttribute("phone");
					DialupNetwork network = new DialupNetwork();
					network.Name = extension.NetworkName;
					network.Extension = extension;
					found.Add(network);
				}
			}
			catch (Exception)
			{
			}
			return (Network[])found.ToArray(typeof(Network));
		}

		/// <summary>
		/// The enterprise network's VPN tunnel (VPN_IL_EXIST), as the MAUI plug-in hands it to the connectivity window:
		/// the one the program's CriticalData.xml VPNDetails configure (address, account, tunnel type and the custom VPN
		/// program to start); none when no VPN address is configured.
		/// </summary>
		private static object[] enterpriseTunnel()
		{
			var vpn = AppDataHandler.Instance.CriticalDetails.VPNDetails;
			if (vpn.VPNAddress.Trim().Length == 0)
				return new object[0];
			RasConnData tunnel = new RasConnData();
			tunnel.ConnectionName = vpn.VPNAddress;
			tunnel.conType = vpn.DefaultVPN;
			tunnel.DeviceName = vpn.CustomVPNExe;
			tunnel.UserName = vpn.VPNUserName;
			tunnel.Password = vpn.VPNPwd;
			tunnel.Domain = vpn.DomainName;
			return new object[] { tunnel };
		}

		/// <summary>
		/// The locator's search screen, an MDI client of the main window named "FrmLocationSearch" as the main window
		/// knows it: country, city, ZIP code, provider and location type of the hotspot database (WLANLocator/ZM.WDB),
		/// blank for any. Search shows the program's FrmWiFiSearchRes with those values, as the locator does.
		/// </summary>
		private bool showLocatorSearch()
		{
			Type resultsType = controller == null ? null : controller.GetType().Assembly.GetType("CyreZo.FrmWiFiSearchRes");
			if (resultsType == null)
				return false;

			BinaryDataTable db = null;
			try
			{
				db = BinaryDataTable.Load(Path.Combine(Path.Combine(Application.StartupPath, "WLANLocator"), "ZM.WDB"), true);
			}
			catch (Exception)
			{
			}

			MDIClientForm screen = newScreen("FrmLocationSearch", "Find Access - search for Wi-Fi locations");
			string[] labels = { "Country", "City", "ZIP / postal code", "Provider", "Location type" };
			string[] columns = { "strCountry", "strCity", "strPostalCode", "strProvider", "LocType" };
			ComboBox[] fields = new ComboBox[labels.Length];
			for (int i = 0; i < labels.Length; i++)
			{
				Label label = new Label();
				label.Text = labels[i];
				label.SetBounds(24, 48 + i * 32, 140, 22);
				fields[i] = new ComboBox();
				fields[i].SetBounds(170, 46 + i * 32, 220, 22);
				fields[i].Items.Add("");
				if (db != null)
				{
					string unused1, unused2, unused3;
					ArrayList values = new ArrayList(BinaryDataTable.getDistinctValues(db, columns[i], columns[i], "", out unused1, out unused2, out unused3).Keys);
					values.Sort();
					fields[i].Items.AddRange(values.ToArray());
				}
				screen.Controls.Add(label);
				screen.Controls.Add(fields[i]);
			}

			addButton(screen, "&Search", 170, 48 + labels.Length * 32, delegate
			{
				Form results = (Form)Activator.CreateInstance(resultsType);
				// setSearchParams(country, city, zip, location, provider, previous connection, location type)
				resultsType.GetMethod("setSearchParams").Invoke(results, new object[] { fields[0].Text.Trim(), fields[1].Text.Trim(),
					fields[2].Text.Trim(), "", fields[3].Text.Trim(), "", fields[4].Text.Trim() });
				controller.ShowMDIClient(results);
			});
			controller.ShowMDIClient(screen);
			return true;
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

		private static MDIClientForm newScreen(string name, string caption)
		{
			MDIClientForm screen = new MDIClientForm();
			screen.Name = name;
			screen.Text = screen.CaptionText = caption;
			screen.MdiCaptionProperty = MDIClientCaptionProperty.ImageText;
			screen.BackColor = System.Drawing.Color.White;
			return screen;
		}

		private static void addButton(Form screen, string text, int left, int top, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.SetBounds(left, top, 160, 28);
			button.Click += click;
			screen.Controls.Add(button);
		}

		#endregion

		#region Window

		private static string familyOf(int actCode)
		{
			switch (actCode)
			{
				case ACT_LOCATOR: return "Locator";
				case ACT_REPORTS: return "Reports";
				case ACT_CONTACTS: return "Contacts import/export";
				case ACT_SMS_SIM: return "SMS and SIM";
				case ACT_SETTINGS: return "Preferences, logs and diagnostics";
				case ACT_DEVICE_MANAGER:
				case ACT_CHANGE_DEVICE: return "Device manager";
				case ACT_COST_ASSISTANT: return "Cost assistant";
				case ACT_ENTERPRISE: return "Enterprise (MAUI/VPN)";
			}
			return "GUI plug-in";
		}

		private static string describe(object argument)
		{
			if (argument == null)
				return "(null)";
			if (argument is string)
				return "\"" + argument + "\"";
			if (argument is ICollection)
			{
				ArrayList items = new ArrayList();
				foreach (object item in (ICollection)argument)
					items.Add(describe(item));
				return argument.GetType().Name + " { " + string.Join(", ", (string[])items.ToArray(typeof(string))) + " }";
			}
			return argument.ToString() + " (" + argument.GetType().Name + ")";
		}

		private void showActWindow(int actCode, object[] arguments)
		{
			Control owner = controller as Control;
			if (owner != null && owner.IsHandleCreated && owner.InvokeRequired)
			{
				owner.BeginInvoke(new MethodInvoker(delegate { openActWindow(actCode, arguments, owner as Form); }));
				return;
			}
			openActWindow(actCode, arguments, owner as Form);
		}

		private void openActWindow(int actCode, object[] arguments, Form owner)
		{
			Form window = new Form();
			window.Text = familyOf(actCode) + " - act " + actCode.ToString();
			window.StartPosition = FormStartPosition.CenterScreen;
			window.ClientSize = new System.Drawing.Size(420, 220);
			window.MinimizeBox = window.MaximizeBox = false;

			TextBox text = new TextBox();
			text.Multiline = true;
			text.ReadOnly = true;
			text.ScrollBars = ScrollBars.Vertical;
			text.Dock = DockStyle.Fill;

			string body = "The " + familyOf(actCode) + " add-on is not installed: this stand-in plug-in received"
				+ "\r\n\r\nAct: " + actCode.ToString() + "\r\nArguments:";
			if (arguments == null || arguments.Length == 0)
				body += " none";
			else
				for (int i = 0; i < arguments.Length; i++)
					body += "\r\n  [" + i.ToString() + "] " + describe(arguments[i]);
			text.Text = body;

			Button close = new Button();
			close.Text = "Close";
			close.Dock = DockStyle.Bottom;
			close.Click += delegate { window.Close(); };

			window.Controls.Add(text);
			window.Controls.Add(close);
			window.CancelButton = close;
			window.ActiveControl = close;
			window.Closed += delegate { lock (openWindows) openWindows.Remove(window); };

			lock (openWindows)
				openWindows.Add(window);
			if (owner != null && owner.Visible)
				window.Show(owner);
			else
				window.Show();
		}

		#endregion
	}
}
