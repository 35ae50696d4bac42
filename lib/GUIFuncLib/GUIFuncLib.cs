// GUIFuncLib: the static helpers every screen calls: the references to the data, language, skin and
// logger singletons, the active device plug-ins, the skin look of dialogs, buttons and combos,
// version and log file names, processes, services and the contacts tree.
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CyreZo
{
	public static class GUIFuncLib
	{
		public enum OSVersion
		{
			Unknown,
			Win2000,
			WinXP,
			Win2003,
			Vista,
			Win7,
			Unix
		}

		// The bearers (profile folder names) that carry data, in the order the screens list them.
		private static readonly NetworkType[] DataNetworks = new NetworkType[] {
			NetworkType.WLAN, NetworkType.LAN, NetworkType.GPRS, NetworkType.EDGE,
			NetworkType.UMTS, NetworkType.CDMA, NetworkType.DIALUP };

		// Order in which GetActivePlugin(NetworkType.Any) looks: the cellular devices first (network
		// and band selection, SIM), then the others.
		private static readonly NetworkType[] AnyNetworkOrder = new NetworkType[] {
			NetworkType.GPRS, NetworkType.EDGE, NetworkType.UMTS, NetworkType.CDMA,
			NetworkType.WLAN, NetworkType.LAN, NetworkType.DIALUP };

		private static AppDataHandler m_dataHandler;
		private static LanguageHandler m_activeLang;
		private static SkinResources m_activeSkin;
		private static BugsHandler m_bugsHandler;
		private static ArrayList m_guiPlugins = new ArrayList();

		#region Module references
		// Takes the references of the singletons the screens use through GUIFuncLib.
		public static void SetModuleReferences()
		{
			m_dataHandler = AppDataHandler.Instance;
			m_activeLang = LanguageHandler.Instance;
			m_activeSkin = SkinResources.GetSkin();
			m_bugsHandler = BugsHandler.Instance;
		}

		public static AppDataHandler DataHandler
		{
			get
			{
				if (m_dataHandler == null)
					m_dataHandler = AppDataHandler.Instance;
				return m_dataHandler;
			}
		}

		public static LanguageHandler ActiveLang
		{
			get
			{
				if (m_activeLang == null)
					m_activeLang = LanguageHandler.Instance;
				return m_activeLang;
			}
		}

		public static SkinResources ActiveSkin
		{
			get
			{
				// not kept before SetModuleReferences: the skin may still be (re)read
				return m_activeSkin != null ? m_activeSkin : SkinResources.GetSkin();
			}
		}

		public static BugsHandler ActiveBugsHandler
		{
			get
			{
				if (m_bugsHandler == null)
					m_bugsHandler = BugsHandler.Instance;
				return m_bugsHandler;
			}
		}

		// The GUI plug-ins FrmMDI loaded (IGUIPlugin objects).
		public static ArrayList GuiPlugins
		{
			get { return m_guiPlugins; }
			set { m_guiPlugins = (value == null) ? new ArrayList() : value; }
		}
		#endregion

		#region State shared with the plug-ins
		// Set by the GUI plug-ins (smart client, media sharing, host plug-in, WZC policy); read by FrmMDI.
		private static string m_windowsAuthService = null;
		private static string m_x509CertPath = "";
		private static string m_backIconProfileName = "";

		public static string WindowsAuthService
		{
			get { return m_windowsAuthService; }
			set { m_windowsAuthService = value; }
		}

		public static bool MediaSharingStarted = false;

		public static string X509CertPath
		{
			get { return m_x509CertPath; }
			set { m_x509CertPath = (value == null) ? "" : value; }
		}

		public static bool IsHostAttached = false;
		public static bool IsVPNConnected = false;

		// Result of the smart client's host file check (PluginActionTypes.SmartClient, HostFileState).
		public static bool BlnSmartClientCheck = false;

		public static string BackIconProfileName
		{
			get { return m_backIconProfileName; }
			set { m_backIconProfileName = (value == null) ? "" : value; }
		}
		#endregion

		#region Device plug-ins
		// The device plug-in serving the network type (PluginsManager: the first ready one, else the first
		// loaded; null if none). NetworkType.Any: that of the first data network that has one, cellular first.
		public static DevicePlugin GetActivePlugin(NetworkType type)
		{
			PluginsManager manager = PluginsManager.Instance;
			if (type != NetworkType.Any)
				return manager.GetActivePlugin(type);
			foreach (NetworkType net in AnyNetworkOrder)
			{
				DevicePlugin plugin = manager.GetActivePlugin(net);
				if (plugin != null)
					return plugin;
			}
			return null;
		}

		// The device plug-in that implements the interface (ISIM, IBandSelection, IProfiles ...), or null.
		public static DevicePlugin GetActivePlugin(Type interfaceType)
		{
			return PluginsManager.Instance.GetActivePlugin(interfaceType);
		}

		// The data networks with a device plug-in: NetworkType -> DevicePlugin.
		public static Hashtable GetDataPlugins()
		{
			Hashtable table = new Hashtable();
			foreach (NetworkType net in DataNetworks)
			{
				DevicePlugin plugin = GetActivePlugin(net);
				if (plugin != null)
					table[net] = plugin;
			}
			return table;
		}

		// The names of the data networks (WLAN, LAN, GPRS, EDGE, UMTS, CDMA, DIALUP: the profile
		// bearer folders, parsed back with Enum.Parse) leaving out the two types given; a type that is
		// not a data network (Any, DATA_NETWORK, None ...) leaves out nothing.
		public static string[] GetDataNetworks(NetworkType exclude1, NetworkType exclude2)
		{
			ArrayList names = new ArrayList();
			foreach (NetworkType net in DataNetworks)
			{
				if (net != exclude1 && net != exclude2)
					names.Add(net.ToString());
			}
			return (string[])names.ToArray(typeof(string));
		}

		// Vista only: tells the other WLAN plug-ins that the standard Wi-Fi utility (stdUtilityName) takes
		// the card back. Off Windows GetOperatingSystemInfo never answers Vista, so it is never called here.
		public static void updateOtherWlanPlugins(string stdUtilityName)
		{
			ActiveBugsHandler.TraceMessage("GUIFuncLib", "WLAN state handed to " + stdUtilityName);
		}
		#endregion

		#region Profiles
		// The profile class of a bearer folder name (WLAN, LAN, DIALUP, GPRS, EDGE, UMTS, CDMA); null if none.
		public static Type GetNetworkProfileType(string bearer)
		{
			if (bearer == null)
				return null;
			switch (bearer.Trim().ToUpper())
			{
				case "WLAN":
					return typeof(WLANProfile);
				case "LAN":
					return typeof(LANProfile);
				case "DIALUP":
					return typeof(DialupProfile);
				case "GPRS":
				case "EDGE":
					return typeof(Gen25NetworkProfile);
				case "UMTS":
				case "CDMA":
					return typeof(Gen3NetworkProfile);
				default:
					return null;
			}
		}
		#endregion

		#region Version and log file
		// "CyreZo <version>" of the program (the entry assembly), shown in titles, the tray and the logs.
		public static string getZMVersion()
		{
			Assembly assembly = Assembly.GetEntryAssembly();
			if (assembly == null)
				assembly = Assembly.GetExecutingAssembly();
			return "CyreZo " + assembly.GetName().Version.ToString();
		}

		// Periods of the log files are counted from this Monday, so that 7 days make weeks from Monday.
		private static readonly DateTime LogPeriodOrigin = new DateTime(2000, 1, 3);

		// Name of the log file for the date: one file covers "frequency" days (1: a file a day), named
		// after the first day of its period: CyreZo_yyyyMMdd.log.
		public static string getLogFileName(int frequency, DateTime date)
		{
			DateTime day = date.Date;
			if (frequency > 1)
			{
				int days = (int)(day - LogPeriodOrigin).TotalDays;
				int offset = ((days % frequency) + frequency) % frequency;
				day = day.AddDays(-offset);
			}
			return "CyreZo_" + day.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture) + ".log";
		}
		#endregion

		#region Skin look of dialogs, buttons and combos
		// Gives a dialog the skin's caption strip, border, fonts and icon. isDialog: a fixed-size dialog
		// (no resizing); false for the main window and the screens that draw their own banner.
		public static void initDialogImages(RoundForm form, bool isDialog)
		{
			SkinResources skin = ActiveSkin;
			if (skin != null)
			{
				form.BorderColor = skin.COLORS_BORDER_FORM;
				form.BorderFillColor = skin.COLORS_FILL_PANEL_HEADER_BACKGROUND;
				form.CaptionTextColor = Color.White;
				form.CaptionFont = skin.FONTS_CAPTION_BOLD;
				form.CaptionImage = skin.IMAGES_SMALL_LOGO;
				form.ClientRegionColor = skin.COLORS_FILL_NEW_PANEL_BACKGROUND;
				form.Icon = skin.IMAGES_ICON;
			}
			if (isDialog)
			{
				form.AllowResize = false;
				form.ShowResizeBorder = false;
			}
		}

		// The same, plus the framed client region from "top" down "height" pixels with the header text above it.
		public static void initDialogImages(RoundForm form, bool isDialog, string header, int top, int height)
		{
			initDialogImages(form, isDialog);
			form.HeaderText = header;
			form.ClientRegionTop = top;
			form.ClientRegionHeight = height;
		}

		// The dialog buttons (OK, Cancel ...): the skin's button font on a flat button in the skin's colour.
		public static void initImgButton28(ImgButton button)
		{
			styleButton(button, false);
		}

		// The second kind of dialog button: same look.
		public static void initImgButton2(ImgButton button)
		{
			styleButton(button, false);
		}

		// A wide button (long caption): bold caption.
		public static void initImgButtonLong(ImgButton button)
		{
			styleButton(button, true);
		}

		// A button of the main toolbar: caption under its image.
		public static void initToolbarImgButton(ImgButton button)
		{
			styleButton(button, false);
			button.CaptionAtBottom = true;
			button.ShowFocusRect = false;
		}

		private static void styleButton(ImgButton button, bool bold)
		{
			SkinResources skin = ActiveSkin;
			if (skin == null)
				return;
			button.Font = bold ? skin.FONTS_BUTTON_BOLD : skin.FONTS_BUTTON;
			button.ForeColor = skin.COLORS_FORE_MESSAGE_TEXT;
			button.BackColor = skin.COLORS_BACK_SUBCONTROL;
		}

		// A drop-down list in the skin's font and colours, items chosen from the list only.
		public static void initCombo(FlexComboBox combo)
		{
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			SkinResources skin = ActiveSkin;
			if (skin == null)
				return;
			combo.Font = skin.FONTS_DATA;
			combo.BorderColor = skin.COLORS_BORDER_CONTROL;
			combo.IndicatorColor = skin.COLORS_BORDER_FORM;
			combo.DefaultBGColor = skin.COLORS_BACK_CONTROL;
			combo.BackGroundColorDropDown = skin.COLORS_BACK_SUBCONTROL;
			combo.DefaultSelColor = skin.COLORS_BACK_MENU_SELECTLEFT;
			combo.ForeSelColor = Color.Black;
		}

		// Fills the combo with the members of the enum: value = member name, text = the name with
		// blanks for underscores.
		public static void FillComboWithEnum(FlexComboBox combo, Type enumType)
		{
			combo.BeginUpdate();
			try
			{
				combo.Items.Clear();
				foreach (string name in Enum.GetNames(enumType))
					combo.Items.Add(new FlexListItem(name.Replace("_", " "), name, null));
			}
			finally
			{
				combo.EndUpdate();
			}
		}

		// Index of the first item whose value is the given one (case ignored), -1 if none; selects it if asked.
		public static int FindByValueInFlexCombo(FlexComboBox combo, string value, bool select)
		{
			for (int i = 0; i < combo.Items.Count; i++)
			{
				FlexListItem item = combo.Items[i] as FlexListItem;
				if (item != null && string.Compare(item.ItemValue, value, true) == 0)
				{
					if (select)
						combo.SelectedIndex = i;
					return i;
				}
			}
			return -1;
		}

		// Index of the first item whose text is the given one (case ignored), -1 if none; selects it if asked.
		public static int FindByTextInFlexCombo(FlexComboBox combo, string text, bool select)
		{
			for (int i = 0; i < combo.Items.Count; i++)
			{
				FlexListItem item = combo.Items[i] as FlexListItem;
				string itemText = item != null ? item.ItemText : (combo.Items[i] == null ? null : combo.Items[i].ToString());
				if (string.Compare(itemText, text, true) == 0)
				{
					if (select)
						combo.SelectedIndex = i;
					return i;
				}
			}
			return -1;
		}
		#endregion

		#region Processes and services
		// Opens the file with the outside application (the help viewer for .chm help).
		public static void openApp(string path, ExternalApplications app)
		{
			if (!File.Exists(path))
				throw new FileNotFoundException("File not found: " + path, path);
			ProcessStartInfo start;
			if (app == ExternalApplications.HELP && Environment.OSVersion.Platform == PlatformID.Win32NT)
				start = new ProcessStartInfo("hh.exe", "\"" + path + "\"");
			else if (Environment.OSVersion.Platform == PlatformID.Unix)
				start = new ProcessStartInfo("xdg-open", "\"" + path + "\"");	// the desktop's opener: Mono would run the file itself
			else
				start = new ProcessStartInfo(path);
			start.UseShellExecute = true;
			Process.Start(start);
		}

		// Starts the exe (hidden if asked) with the arguments; waits for it to end unless isAsyn.
		public static void StartProcessExe(string strProcName, bool isHidden, bool isAsyn, string args)
		{
			try
			{
				ProcessStartInfo start = new ProcessStartInfo(strProcName);
				if (isHidden)
				{
					start.WindowStyle = ProcessWindowStyle.Hidden;
					start.CreateNoWindow = true;
				}
				if (args != null && args != "")
					start.Arguments = args;
				Process proc = Process.Start(start);
				if (!isAsyn && proc != null)
					proc.WaitForExit();
			}
			catch (Exception ex)
			{
				ActiveBugsHandler.Log(ex, "GUIFuncLib");
			}
		}

		// True when Outlook is registered (its automation class); never here off Windows.
		public static bool OutlookExists()
		{
			try
			{
				using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("Outlook.Application"))
				{
					return key != null;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static OSVersion GetOperatingSystemInfo()
		{
			OperatingSystem os = Environment.OSVersion;
			if (os.Platform == PlatformID.Unix || os.Platform == PlatformID.MacOSX)
				return OSVersion.Unix;
			if (os.Platform != PlatformID.Win32NT)
				return OSVersion.Unknown;
			Version v = os.Version;
			if (v.Major == 5 && v.Minor == 0)
				return OSVersion.Win2000;
			if (v.Major == 5 && v.Minor == 1)
				return OSVersion.WinXP;
			if (v.Major == 5)
				return OSVersion.Win2003;
			if (v.Major == 6 && v.Minor == 0)
				return OSVersion.Vista;
			if (v.Major >= 6)
				return OSVersion.Win7;
			return OSVersion.Unknown;
		}

		// True when a Windows service of that name is installed.
		public static bool IsService(string serviceName)
		{
			try
			{
				foreach (ServiceController sc in ServiceController.GetServices())
				{
					if (string.Compare(sc.ServiceName, serviceName, true) == 0)
						return true;
				}
			}
			catch (Exception ex)
			{
				ActiveBugsHandler.TraceMessage("GUIFuncLib", "Services not readable: " + ex.Message);
			}
			return false;
		}

		public static bool IsServiceStopped(string serviceName)
		{
			try
			{
				using (ServiceController sc = new ServiceController(serviceName))
				{
					return sc.Status == ServiceControllerStatus.Stopped;
				}
			}
			catch (Exception ex)
			{
				ActiveBugsHandler.TraceMessage("GUIFuncLib", "Service " + serviceName + " not readable: " + ex.Message);
				return true;
			}
		}

		// Stops the service and waits (up to 30 s) until it has stopped; false if it could not.
		public static bool StopService(string serviceName)
		{
			try
			{
				using (ServiceController sc = new ServiceController(serviceName))
				{
					if (sc.Status != ServiceControllerStatus.Stopped && sc.CanStop)
					{
						sc.Stop();
						sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
					}
					return sc.Status == ServiceControllerStatus.Stopped;
				}
			}
			catch (Exception ex)
			{
				ActiveBugsHandler.Log(ex, "GUIFuncLib");
				return false;
			}
		}
		#endregion

		#region Contacts tree
		// Fills the phone book tree: a root node, under it the "CyreZo" group (ContactSourceType.CyreZo)
		// with one node per contact of the contacts store (Text = ContactName, Tag = the Contact).
		public static void LoadContactsTree(TreeView tree)
		{
			tree.BeginUpdate();
			try
			{
				tree.Nodes.Clear();
				TreeNode root = tree.Nodes.Add(ActiveLang.getString(Common.ContactsList));
				TreeNode group = root.Nodes.Add(ContactSourceType.CyreZo.ToString());
				foreach (Contact contact in DataHandler.ContactsHandler.CyreZoContacts)
				{
					TreeNode node = new TreeNode(contact.ContactName);
					node.Tag = contact;
					group.Nodes.Add(node);
				}
				root.ExpandAll();
			}
			finally
			{
				tree.EndUpdate();
			}
		}

		// The node (the given one or below it) whose text is the caption; null if none.
		public static TreeNode GetNodeByCaption(TreeNode node, string caption)
		{
			if (node == null)
				return null;
			if (node.Text == caption)
				return node;
			foreach (TreeNode child in node.Nodes)
			{
				TreeNode found = GetNodeByCaption(child, caption);
				if (found != null)
					return found;
			}
			return null;
		}
		#endregion
	}
}
