// Codes and argument names passed between the main window and the GUI plug-ins.
// The act codes the main window sends are plain numbers in the callers: 100 locator, 200 reports, 500 contacts,
// 800 SMS/SIM, 1000 preferences/logs/diagnostics, 2000 device manager, 7000 cost assistant,
// 11105 enterprise (MAUI/VPN) queries. The names below are the ones the callers use for some of them.
namespace CyreZo
{
	/// <summary>Acts a plug-in asks of the main window (FrmMDI.PerformGUIAct).</summary>
	public enum MainPluginActs
	{
		ACT_PROFILES_LOADED,
		ACT_PROFILE_LOAD_STARTED,
		ACT_PROFILE_LOAD_FINISHED,
		ACT_EXIT,
		ACT_PROFILES_MANAGER,
		ACT_INTELLIGENT_PHONEBOOK,
		ACT_PHONEBOOK_UPDATE,
		ACT_CONNECTIVITY_SCREEN,
		ACT_TRYING_TO_CONNECT,
		ACT_LOAD_POL_MAIN,
		ACT_VPN_CONNECTION_FOUND,
		ACT_VPN_CONNECTION_STATUS,
		ACT_VPN_CONNECT_AUTO_CONNECTION,
		ACT_VPN_CONNECT_CONNECTED,
		ACT_VPN_CONNECTION_STATE_CHANGED,
		ACT_OUTSIDE_MODE
	}

	/// <summary>The toolbar a ToolbarInitialized / ToolbarButtonStateChanged event is about (none is raised here).</summary>
	public enum MainPluginToolButtons
	{
	}

	/// <summary>Codes of the controller's GUIEventOccurred event (none is raised here).</summary>
	public enum GUIEvents
	{
	}

	/// <summary>The menus a GUI plug-in adds to the main window (FrmMDI.loadGUIPlugins; none are added here).</summary>
	public class GUIPluginMenus
	{
	}

	/// <summary>Act codes by plug-in family. The enterprise (MAUI/VPN) plug-in answers both.</summary>
	public enum PluginActionTypes
	{
		Enterprise = 11105,
		SmartClient = 11105
	}

	/// <summary>Window messages used as act codes: WM_USER_REQUEST (WM_USER + 10081) is the MAUI query act 11105.</summary>
	public enum WINDOWMESSAGES
	{
		WM_USER_REQUEST = 0x0400 + 10081
	}

	/// <summary>Commands of the MAUI plug-in.</summary>
	public class MAUI_COMMAND_CONSTANTS
	{
		/// <summary>Dial-entry commands (argument 0 is a MauiQuerryEnums value as int).</summary>
		public const int DO_DIAL = 11105;
	}

	/// <summary>Acts the main window starts in the plug-ins on its own timers.</summary>
	public enum ProgressActivityIDs
	{
		/// <summary>Starts the SMS plug-in's reading thread (argument "SMSTHREADSTART").</summary>
		SMS_THREAD_START = 800
	}

	/// <summary>Where a contact comes from / goes to.</summary>
	public enum ContactSourceType
	{
		CyreZo,
		SIM
	}

	/// <summary>Queries of act 11105 to the MAUI (enterprise) plug-in, passed as argument 0 (ToString(), ADDDIALENTRY as int).</summary>
	public enum MauiQuerryEnums
	{
		ADDDIALENTRY,
		ConnectDialup,
		MAUIGETCONSOLIDATEDSTATUS,
		MAUIIsLocatorCard,
		MUQ_DisconnectDialog,
		ReadConnProfileList,
		SetInside,
		VIEWPROXYMANAGER,
		VIEWTROUBLESHOOTINGLOGS
	}

	/// <summary>VPN queries of act 11105, passed as argument 0 (ToString()).</summary>
	public enum VPNQueryEnums
	{
		Disconnect,
		SYSTEM_AUTO,
		VPN_IL_EXIST,
		autoConnect
	}

	/// <summary>Smart-client queries of PluginActionTypes.SmartClient, passed as argument 0 (ToString()).</summary>
	public enum SmartQueryEnums
	{
		HostFileState
	}
}
