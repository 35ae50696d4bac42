// Device access layer: the enums, codes and event delegates shared by the program and the device plug-ins.
using System;

namespace CyreZo
{
	/// <summary>Kind of network (bearer). The names are also the profile folder names (WLAN, LAN, DIALUP, GPRS, EDGE, UMTS, CDMA).</summary>
	public enum NetworkType
	{
		None = 0,
		WLAN,
		LAN,
		DIALUP,
		GPRS,
		EDGE,
		UMTS,
		CDMA,
		HSDPA,
		EVDO,
		WIMAX,
		VPN,
		SatelitteSerial,
		FIU_LDU,
		INFOTINCACCESSCARD,
		CELLULAR,
		WWAN,
		WAN,
		DATA_NETWORK,
		Any,
		Local,
		REMOTE,
		Message,
		Connected
	}

	/// <summary>Signal strength in bars (0..5); Unknown paints no bars.</summary>
	public enum SignalStrengthType
	{
		Unknown = -1,
		NoSignal = 0,
		VeryLow = 1,
		Low = 2,
		Good = 3,
		VeryGood = 4,
		Strongest = 5
	}

	public enum NetworkStateType
	{
		Unknown = 0,
		InRange,
		Weak,
		Forbidden,
		Closed,
		Associated,
		Connected
	}

	/// <summary>State of the LAN cable / link.</summary>
	public enum LANStatus
	{
		Disconnected = 0,
		Connected,
		LAN_LINK_NO_INTERNET,
		WirelessLAN,
		Activating,
		NIP
	}

	public enum NetworkSelectionMode
	{
		Auto = 0,
		Manual
	}

	/// <summary>SIM state flags, read with SIMState.getStatus.</summary>
	[Flags]
	public enum SIMStateType
	{
		None = 0,
		SIM = 1,			// SIM present
		NoSim = 2,
		Initialized = 4,	// SIM read, SMS available
		Locked = 8,			// PIN lock enabled
		Active = 16,		// PIN verified for this session
		PIN_REQUIRED = 32,
		PUK_REQUIRED = 64,
		Secured = 128		// SIM accessible (PIN verified or not required)
	}

	public enum DialupConnectionState
	{
		Disconnected = 0,
		OpenPort,
		Dialing,
		Authenticating,
		Connected,
		Disconnecting
	}

	public enum WLANNetworkType
	{
		Unknown = 0,
		Network_802_11a,
		Network_802_11b,
		Network_802_11g
	}

	/// <summary>Codes of IConnection.ConnectionStateChanged (FrmConnectivity tests the raw numbers).</summary>
	public enum ConnectionCode
	{
		ZM_CONN_ASSOCIATING = 10201,
		ZM_INTERNETCONNECTED = 10202,
		ZM_CONN_ASSOCIATE_FAIL = 10203,
		ZM_INTERNETDISCONNECTED = 10204,
		ZM_DISCONNECT_FAIL = 10205,
		ZM_CONN_DISASSOCIATED = 10206,
		ZM_CONN_ASSOCIATED = 10209,		// associated, no IP yet: "limited connectivity"
		NETWORKS_FOUND = 10210
	}

	/// <summary>Codes of IMediaState.MediaStateChanged (LAN cable).</summary>
	public enum MediaCode
	{
		ZM_NETWORKMEDIAATTACHED = 10301,
		ZM_NETWORKMEDIADETACHED = 10302,
		ZM_LANNETWORKMEDIADISCONNECTEDWITHNOINTERNET = 10303
	}

	/// <summary>Codes of the scan, network state, selection, SIM and SMS events.</summary>
	public enum DevConstants
	{
		NetworkAvailable = 10401,
		NetworkUnavailable = 10402,
		NetworkUpStatus = 10403,
		NetworkDownStatus = 10404,
		SubscribeConnectionSelected = 10405,
		NetworkSelectionAutomatic = 10406,
		NetworkSelectionManual = 10407,
		SIMCodeReady = 10501,
		SIMCodePINRequired = 10502,
		SIMCodePUKRequired = 10503,
		SIMCodeNoSIM = 10504,
		EVENT_NEWMESSAGEARRIVED = 10601
	}

	/// <summary>Status codes of the WLAN manager window (compared with int codes).</summary>
	public class StatusCode
	{
		public const int BEARER_CONNECT = (int)ConnectionCode.ZM_INTERNETCONNECTED;
		public const int BEARER_CONNECT_FAILED = (int)ConnectionCode.ZM_CONN_ASSOCIATE_FAIL;
		public const int BEARER_DISCONNECT = (int)ConnectionCode.ZM_INTERNETDISCONNECTED;
		public const int IPC_SCAN_AVAILABLE = 11003;		// the networks list of the WLAN manager filled (its constructor passes 11003)
		public const int IPC_SCANNING = 10408;
	}

	/// <summary>Codes of DevicePlugin.DeviceInitialized.</summary>
	public class MessageType
	{
		public const int InitializationSucceed = 10701;
		public const int InitializationFailed = 10702;
		public const int DeviceConfigurationChanged = 10703;
		public const int DeviceConfigurationCompleted = 10704;
		public const int DeviceArrived = 10705;
		public const int DeviceRemoved = 10706;
	}

	/// <summary>Act codes the device layer asks of the GUI plug-ins.</summary>
	public enum DevicePluginFlags
	{
		ActivateConnectionHandler = 11105
	}

	public enum PluginsManagerActState
	{
		AsyncNOP = 0,
		AsyncLoading,
		AsyncUnloading
	}

	public enum SMSStatusType
	{
		UNREAD = 0,
		READ = 1,
		UNSENT = 2,
		SENT = 3
	}

	public enum SMSFolderType
	{
		INBOX = 0,
		OUTBOX,
		SENT,
		DRAFTS
	}

	public enum ImportExportTargetType
	{
		Unknown = 0,
		File,
		SIM,
		Outlook
	}

	// Device events
	public delegate void StateChangedDelegate(NetworkType network, int code, string message);
	public delegate void SignalStrengthDelegate(NetworkType network, SignalStrengthType newRssi);
	public delegate void TrafficOccurredDelegate(NetworkType network, int sent, int received);
	public delegate void SMSArrivedDelegate(NetworkType network, SMSInfo[] newSMS);
	public delegate void RadioStatusDelegate(NetworkType network, bool newRadioState);
	public delegate void NetworksAutoScannedDelegate(NetworkType network, Network[] networks, int code, string message);
	public delegate void NetworkStateChangedDelegate(NetworkType network, int code, string message, NetworkStateType newState);
	public delegate void DialupConStateChangedDelegate(DialupConnectionState newState, uint error);

	// PluginsManager events
	public delegate void DeviceUnsupportedDelegate(string message);
	public delegate void DeviceNotInstalledDelegate(string message);
	public delegate void PluginsRemovedDelegate(string message);
	public delegate void StopSMSThreadsDelegate(bool stop);

	public delegate bool VoidMethodDelegate();
	public delegate void VoidMethodDelegate2();
	public delegate void PercentTaskCompleteDelegate(byte percentDone, ref bool cancelTask);
}
