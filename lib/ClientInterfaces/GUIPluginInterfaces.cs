// The contract between the main window and the add-on GUI plug-ins (locator, reports, contacts, SMS/SIM,
// preferences/diagnostics, device manager, cost assistant, enterprise/MAUI) loaded from <app>\GUIPlugins.
using System.Collections;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>
	/// A GUI plug-in: FrmMDI.loadGUIPlugins creates the first type of each GUIPlugins\*.dll that implements it.
	/// </summary>
	public interface IGUIPlugin
	{
		/// <summary>Hands the plug-in the main window it calls back.</summary>
		void SetControllerRef(IGUIPluginController controller);

		/// <summary>Removes whatever the plug-in added to the main window; called before the plug-in is dropped.</summary>
		void UnloadMenus();
	}

	/// <summary>
	/// A GUI plug-in that performs numbered acts (FrmMDI.PerformPluginAct runs the first plug-in supporting the code).
	/// </summary>
	public interface IGUIPluginExtension : IGUIPlugin
	{
		bool IsActSupported(int actCode);

		object[] PerformAct(int actCode, object[] arguments);

		object[] PerformAct(int actCode, object[] arguments, out string flag);
	}

	/// <summary>
	/// A GUI plug-in that imports/exports contacts and tells from which sources.
	/// </summary>
	public interface IGUIPluginImpExp : IGUIPluginExtension
	{
		bool IsContactTypeSupported(int actCode, ContactSourceType contactSourceType);
	}

	/// <summary>
	/// What the plug-ins call back on the main window (FrmMDI implements it).
	/// </summary>
	public interface IGUIPluginController
	{
		event ConnectInfoUpdateDelegate ConnectionInfoUpdated;
		event ConnectErrorDelegate ConnectionErrorOccurred;
		event StateChangedDelegate ConnectionStateChanged;
		event ProfileInfoUpdateDelegate ProfileInfoUpdated;
		event ApplicationCloseDelegate ApplicationClosing;
		event ApplicationOpenDelegate ApplicationOpened;
		event ActivityOccurredDelegate PreferencesChanged;
		event ToolbarInitDelegate ToolbarInitialized;
		event ToolbarStateChangeDelegate ToolbarButtonStateChanged;
		event AppLaunchDelegate ApplicationLaunched;
		event ConInitInfoDelegate ConnectionInitInfoUpdated;
		event NetworkSpecDelegate NetworkEventOccurred;
		event GUIEventDelegate GUIEventOccurred;

		NetworkType ConnectedNetwork { get; }
		bool IsConnected { get; }
		Profile ConnectedProfile { get; }

		void PerformGUIAct(MainPluginActs action);
		void PerformGUIAct(MainPluginActs action, object[] data);
		bool IsPluginContactTypeSupported(int actCode, ContactSourceType contactSourceType);
		void NotifyProfileInfoUpdated(UserAction currentAct, string sourcePath, string targetPath, Profile targetProfile);
		void NotifyPreferencesChanged(int code, string message);
		void OnCheckAppsButtons();
		void OnCreateShortCutBar();
		bool IsNetworkAvailable(NetworkType typeOfNetwork, ref Network[] networks);
		bool ConfigConnectDialog(NetworkType typeOfNetwork, ref Profile profile, ref bool oneTimeConnect, ref bool setAsDefault, string conProfCaption, bool IsBookmarkProfile);
		bool CreateProfileDialog(NetworkType typeOfNetwork, ref Profile profile, ref bool oneTimeConnect, ref bool setAsDefault);
		bool CreateProfileDialog(UserAction action, NetworkType typeOfNetwork, ref Profile profile, ref bool oneTimeConnect, ref bool setAsDefault);
		bool ViewProfileDialog(NetworkType typeOfNetwork, ref Profile profile);
		void DisconnectViaPlugin();
		bool ConnectViaPlugin(NetworkType typeOfNetwork, Profile profile);
		bool ConnectViaPlugin(NetworkType typeOfNetwork, Profile[] profiles);
		void ShowMDIClient(Form mdiClient);
		void ShowMDIDialog(Form mdiDialog);
	}

	// The controller's events (raised by FrmMDI, CyreZo/FrmMDI.cs).
	public delegate void ConnectInfoUpdateDelegate(NetworkType curNetwork, int sent, int recd, System.DateTime started, System.DateTime ended);
	public delegate void ConnectErrorDelegate(NetworkType networkType, string errorMessage, int errorCode, object extraInfo);
	public delegate void ProfileInfoUpdateDelegate(UserAction currentAct, string sourcePath, string targetPath, Profile targetProfile);
	public delegate void ApplicationCloseDelegate();
	public delegate void ApplicationOpenDelegate();
	public delegate void ActivityOccurredDelegate(int code, string message);
	public delegate void ToolbarInitDelegate(MainPluginToolButtons parent, ref ArrayList buttons);
	public delegate void ToolbarStateChangeDelegate(MainPluginToolButtons parent);
	public delegate void AppLaunchDelegate(string nameOfApp);
	public delegate void ConInitInfoDelegate(string homeNetwork, bool isRoaming);
	public delegate void NetworkSpecDelegate(NetworkType netType, int code, object argument1, object argument2, object argument3);
	public delegate void GUIEventDelegate(GUIEvents eventCode, object arguments);
}
