/*
 * Holds the state and plugin-facing surface of the application's main form, a RoundForm that also
 * implements IGUIPluginController. It declares tuning constants, connection and scan fields, menu
 * and toolbar controls, mostly read-only properties, events, and the helpers that raise those
 * events. Scan results for LAN, WLAN, cellular, Bluetooth and dial-up live in fields. The Scanned*
 * properties hand these fields out directly, and IsDialUpConnectAllow and IsWLANConnectAllow
 * combine them into connect decisions. Most raisers split the subscriber list and start each
 * handler on the thread pool with BeginInvoke, so the raiser does not wait; onToolbarInitialized
 * instead calls handlers in turn so they can fill a shared button list. Every raiser, along with
 * IsWLANConnectAllow, the UnReadMails setter and unloadGUIPlugins, catches exceptions and logs
 * them through GUIContext.AppBugsHandler instead of letting them escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Microsoft.Win32;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Menus;

namespace CyreZo
{
	public partial class FrmMDI : RoundForm, IGUIPluginController
	{
		#region Constants
		private const int INT_KB_DIV = 1024;
		private const int INT_HORIZ_MARGIN = 6;
		private const int INT_VERT_MARGIN = 5;
		private const int INT_SMS_CHECK_DURATION = 12000;
		private const int INT_VPN_AUTO_CONNECT_DELAY = 3000;
		private const int INT_ACTIVATION_DISCONNECT_PERIOD_MINS = 2;
		private const int INT_ACTIVATION_TRIES = 3;
		private const int MAXSSIDSTORAGE = 10;
		private const bool BOOL_ACTIVATION_TESTING = false;
		private const int INT_MAX_SESSION_LOG_TRIES = 10;
		private const int INT_SUBTOOLBAR_TOP = 2;
		private const int INT_SUBTOOLBAR_LEFT = 5;
		private const int CONNECTIVITY_TIMER_INTERVAL = 5000;
		public const int DEVICE_ARRIVED = 1;
		#endregion

		private bool isDoubleClicked = false;
		private bool isDeviceConfiguring = false;

		#region Member variables
		private bool byPassRadioStateonHiberantion = false;
		private bool flagForGPRSOnly = false;
		private ArrayList propertiesList;
		private Stack stack;
		private Hashtable hashData;
		private object objActivationCtrl;
		/// <summary>
		/// These three counters start at their limit constants rather than at zero, so each begins
		/// with the full number of allowed tries.
		/// </summary>
		private int m_intActivationTries = INT_ACTIVATION_TRIES;
		private int m_intCurLogTries = INT_MAX_SESSION_LOG_TRIES;
		private int m_intUnsentLogTries = INT_MAX_SESSION_LOG_TRIES;
		private bool m_blnIsActivating;
		private bool m_blnshowconnectionwindow;
		private bool m_blnDown = false;
		private bool m_blnMovingSubToolbar = false;
		private System.Threading.Timer m_tmrSubToolbar;
		private System.Threading.Timer m_tmrSendSMS;
		private bool m_blnActivated = false;
		private bool m_blnClosing = false;
		/// <summary>
		/// Kept separate from m_enConnectedNetwork below; only that field drives IsConnected and
		/// ConnectedNetwork.
		/// </summary>
		private NetworkType m_enCurConType;
		private MDIClientForm m_objLastMDIClient = null;
		/// <summary>
		/// NetworkType.None here means no connection: IsConnected compares against None, so any
		/// other value reports a live connection.
		/// </summary>
		private NetworkType m_enConnectedNetwork;
		private DateTime m_dtConStarted;
		private int m_intUnreadmails = 0;
		private DateTime m_dtLastTrafficUpdate;
		private int m_intLastSent;
		private int m_intLastRecd;
		private VPNManager m_objVPNMgr;
		private Profile m_objProfile;
		private bool m_blnHideClientOnCon = false;
		private bool m_blnDisconnecting = false;
		private object sessionLoadControl = null;
		private Profile profile;
		private int usageCounter = 0;
		private bool zmForcedClosing;
		private ArrayList guiPlugins = new ArrayList();
		private bool isPluginButton;
		private CriticalData.ConnectionDetail structConnectionDetail;
		/// <summary>
		/// These hold the latest scan results per technology and are exposed through the Scanned*
		/// properties. IsDialUpConnectAllow treats a null entry, and LANStatus.Disconnected for
		/// LAN, as that technology being absent.
		/// </summary>
		private Network[] wlanNetworks = null;
		private Network[] locaterNetworks = null;
		private Network m_gprsNetwork = null;
		private Network m_edgeNetwork = null;
		private Network m_umtsNetwork = null;
		private Network m_cdmaNetwork = null;
		private Network m_btNetwork = null;
		private bool m_dunNetwork = false;
		private LANStatus m_lanNetwork = LANStatus.Disconnected;
		private bool isinternetconnected;
		private bool issuspending = false;
		private bool shouldexit = false;
		private bool isNetworkAvailable = false;
		private bool resumeconnection = false;
		private bool isconnectionoptionshown = false;
		private bool isnetworkforconnectionavailable = false;
		private bool ishibernationactivated = false;
		private bool ispluginunloadcompleted = false;
		private bool isresumeafterhibernation = false;
		private string arrivedDeviceName;
		private object o = new object();
		private int timerInterval = 6;
		private bool cellularCardRemoved = false;
		private bool wlanCardRemoved = false;
		private OutOfRangeNetworkInfo outOfraneInfo = new OutOfRangeNetworkInfo();
		private bool disconnectingWhenOutOfCoverage = false;
		private bool isDeviceEvent = false;
		internal bool blnShowIntelPreferred = false;
		internal bool blnShowIntelPreferredDlg = false;
		private bool blnDisableDisplay = false;
		private bool isVPNConnected = false;
		private bool isIntelCampus = false;
		private string strDuration;
		private bool m_blnImportMauiProfs = false;
		/// <summary>
		/// Starts as an empty string and is what TunnelName returns. connectedTunnelName above has
		/// no initializer, so ConnectedTunnelName returns null until it is assigned.
		/// </summary>
		private string bestConnectionName = "";
		private DateTime dtLanConnect = DateTime.MinValue;
		private string connectedTunnelName;
		private bool tryingToConnectToVPN = false;
		private bool isMauiDialupConnection = false;
		/// <summary>
		/// Public two-slot array; both slots start as null, and callers outside the class may read
		/// or replace them directly.
		/// </summary>
		public object[] searchedNetworks = new object[2];
		private bool disableforPUK = false;//while SIM is locked with PUK disable the UI
		private bool m_isNonbroadcastRunning = false;
		#endregion

		#region MenuControl
		private Crownwood.DotNetMagic.Menus.MenuControl menuControlMDI;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandFile;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandEdit;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandView;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandSettings;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandProfMgr;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandToolKit;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandHelp;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandTools;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandImpFromFile;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandImpFromSIM;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandImpFromOutlook;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandImpFromLotusNotes;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandImpProsetProfiles;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandExpToFile;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandExpToSIM;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandExpToOutlook;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandExpToLotusNotes;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandNetworkConnectivity;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandVoIP;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandNetworkLocator;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandDisconnectAndExit;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandCut;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandCopy;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandPaste;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandDelete;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandUndo;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandSelect;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandLogViewer;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandLogMails;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandDiagnostics;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandAdapters;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandSessionReport;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandUsageReport;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandCostAssistant;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandDeviceManager;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandViewTechLogs;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandSwitchWLAN;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandSMS;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandNetworkSelection;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandDialAC;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandCellularSettings;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandSMSSettings;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandEnableSIMPIN;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandChangeSIMPIN;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandBandSelection;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandManualReset;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandChangeDevice;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandWlanSettings;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandProxyManager;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandProxySetting;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandSeparator;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandIntelInside;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandIntelOutside;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandConfigureWlanCard;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandPersonalAccpountCredentials;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandRadio;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandWLANRadio;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandCellularRadio;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandSmsManager;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandMenuManager;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandCostAssistantSetting;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandCASetup;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandCAConfig;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandUpdates;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandDiagnostic;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandHealthCheck;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandCheckForApplicationUpdates;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandCheckForLocatorUpdates;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandOptions;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandConProfMgr;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandAppProfMgr;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandLocProfMgr;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandToolkitPreferences;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandAdminPassword;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandHelpTopics;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandUserGuide;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandAboutUs;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandSep;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandPrevious;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandSupportLogs;
		private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandLogFiles;
		#endregion

		private FlexPanel flexPanelToolbar;
		private FlexPanel flexPanelMsgs;
		private ImgButton imgButtonConnect;
		private ImgButton imgButtonFindAccess;
		private ImgButton imgButtonApplications;
		private ImgButton imgButtonSupport;
		private ImgButton imgButtoniPass;
		private ImgButton imgButtonSkype;
		private FlexPanel flexPanelSubConnect;
		private FlexPanel flexPanelSubMessaging;
		private FlexPanel flexPanelSubApplications;
		private FlexPanel flexPanelSubSupport;
		private FlexPanel flexPanelSubiPass;
		private ZMPictureBox pctbxLogo;
		private System.Windows.Forms.ToolTip toolTipMDI;
		private FlexPanel m_flexPanelLast;
		private ImgButton m_imgButtonLast;
		private FlexPanel flexPanelContainer;
		private FlexPanel flexPanelStatusbar;
		private ZMPictureBox pctbxConState;
		private FlexPanel flexPanelSessionInfo;
		private ZMLabel lblProfile;
		private ZMLabel lblProfileValue;
		private ZMLabel lblTimeConnected;
		private ZMLabel lblTimeConnectedValue;
		private ZMLabel lblSendCap;
		private ZMLabel lblReceiveCap;
		private ZMLabel lblSendVol;
		private ZMLabel lblReceiveVol;
		private ZMLabel lblSendRate;
		private ZMLabel lblReceiveRate;
		private ZMLabel lblVolCap;
		private ZMLabel lblRateCap;
		private ImgButton imgButtonLAN;
		private ImgButton imgButtonWLAN;
		private ImgButton imgButton25G;
		private ImgButton imgButtonDialup;
		private ImgButton imgButtonEmail;
		private ImgButton imgButtonSMS;
		private ImgButton imgButtonIM;
		private ImgButton imgButtonCustom4;
		private ImgButton imgButtonCustom5;
		private ImgButton imgButtonWeb;
		private ImgButton imgButtonIntranet;
		private ImgButton imgButtonVPN;
		private ImgButton imgButtonCustom1;
		private ImgButton imgButtonCustom2;
		private ImgButton imgButtonCustom3;
		private ImgButton imgButtonCustom6;
		private ImgButton imgButtonCustom7;
		private ImgButton imgButtonITSupport;
		private ImgButton imgButtonGUIHelp;
		private ImgButton imgButtonUserGuide;
		private ImgButton imgButtonOnlineSupport;
		private Indicator indicator25Gn3G;
		private Indicator indicatorLAN;
		private Indicator indicatorIntel;
		private Indicator indicatorDialup;
		private Indicator indicatorWLAN;
		private Indicator indicatorVPN;
		private Indicator indicatorSMS;
		private Indicator indicatorInfo;
		public ZMTicker indicatorTicker;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label lblVPNStatus;
		private Indicator indicatorConnStatus;
		private ctrlStatus indicatorStatus;
		private flexInfoArcPanel flexPanelStatusContainer;
		private System.Windows.Forms.NotifyIcon notifyIconMDI;
		private ZMContextMenu ctMenuNotify;
		private System.Windows.Forms.MenuItem menuItemStatus;
		private System.Windows.Forms.MenuItem menuItemSwitchLoc;
		private System.Windows.Forms.MenuItem menuItemInsideIntelMode;
		private System.Windows.Forms.MenuItem menuItemOutsideIntelMode;
		private System.Windows.Forms.MenuItem menuItemDisconnect;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.ImageList imageListMDI;
		private System.Windows.Forms.Timer tmrStartApp;
		private ZMLabel lblConState;
		private System.Windows.Forms.Timer tmrUsage;
		private System.Windows.Forms.Timer tmrConnection;
		private System.Windows.Forms.Timer tmrLocatorPopup;
		private System.Windows.Forms.Timer tmrUpdateMauiSection;
		private System.Windows.Forms.MenuItem menuItemProxyManager;
		private System.Windows.Forms.MenuItem menuItemProxySettings;
		private System.Windows.Forms.Timer tmrUI;
		private System.Windows.Forms.MenuItem menuItemSaprattor;
		private System.ComponentModel.IContainer components;
		private ZMNotificatioWindow notificationWindow;
		private System.Windows.Forms.MenuItem menuItemRestore;

		#region Singleton
		/// <summary>
		/// Static accessor for the form instance held in m_CurrentForm, letting plugins reach the
		/// main window without a reference being passed in. It returns whatever that static field
		/// holds, which is null until it is assigned.
		/// </summary>
		public static FrmMDI Current
		{
			get	{ return m_CurrentForm; }
		}
		#endregion

		#region ConnectivityOptions Object
		/// <summary>
		/// To get/set all the connectivity options from/to FrmConnectivity
		/// </summary>
		internal FrmConnectivity ConnectivityOptions
		{
			// Plain pass-through to m_objFrmConnectivity. There is no null check, so callers must
			// handle an unset connectivity form themselves.
			get { return m_objFrmConnectivity; }
			set { m_objFrmConnectivity = value; }
		}
		#endregion

		internal bool CanHideMDIClientOnCon
		{
			get { return m_blnHideClientOnCon; }
			set { m_blnHideClientOnCon = value; }
		}

		internal bool AllowAdHocWifi
		{
			// The getter always reports true and the setter discards its value, so assigning false
			// has no effect on what callers read.
			get { return true; }
			set { }
		}

		#region Stored Connection Network Info
		/// <summary>
		/// gets the network enabled for connection
		/// </summary>
		public NetworkType ConnectedNetwork
		{
			get
			{
				return m_enConnectedNetwork;
			}
		}

		/// <summary>
		/// checks for the connection status
		/// </summary>
		public bool IsConnected
		{
			get
			{
				// Any NetworkType other than None counts as connected; the value is read from
				// m_enConnectedNetwork.
				return (m_enConnectedNetwork != NetworkType.None);
			}
		}
        

        /// <summary>
        /// gets the association value
        /// </summary>
        public bool IsAssociated
        {
            get { return this.isAssociated; }
        }

		/// <summary>
		/// get the flag to connect to dailup
		/// </summary>
		public bool IsDialUpConnectAllow
		{
			get
			{
				// Dial-up is allowed only when no other wired, wireless or cellular link was
				// found. For example, LAN Disconnected with wlanNetworks null and all four
				// cellular fields null gives true, but a non-null m_umtsNetwork alone gives false.
				// The Bluetooth and dial-up scan fields are not part of this check.
				return m_lanNetwork == LANStatus.Disconnected && wlanNetworks == null &&
					   m_gprsNetwork == null && m_edgeNetwork == null && m_umtsNetwork == null && m_cdmaNetwork == null;

			}
		}
		/// <summary>
		/// Get the flag status if the selected device is wlan and is in radio on state
		/// </summary>
		public bool IsWLANConnectAllow
		{
			get
			{
				bool blnRadio = false; DevicePlugin objActPlugin;
				try
				{
					// Looks up the active device plugin for NetworkType.LAN and reads its radio
					// state from that plugin.
					objActPlugin = GUIFuncLib.GetActivePlugin(NetworkType.LAN);
					// The cast throws InvalidCastException if the plugin does not implement
					// IRadio. The catch below then logs it and blnRadio stays false, so WLAN
					// connect is reported as not allowed.
					if (objActPlugin != null) blnRadio = ((IRadio)objActPlugin).Enabled; else blnRadio = false;
				}
				catch (Exception ex) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
				// A LAN status other than Disconnected forces false whatever the radio state.
				// Otherwise the radio flag decides: LAN Disconnected with the radio enabled gives
				// true, and with the radio off gives false.
				return m_lanNetwork != LANStatus.Disconnected ? false : blnRadio;
			}
		}

		#endregion

		#region Stored Profile Info

		public Profile ConnectedProfile
		{
			// ConnectedProfile and CurrentProfile both return the same m_objProfile field, so they
			// always agree.
			get { return m_objProfile; }
		}

		#endregion

		public Profile CurrentProfile
		{
			get { return m_objProfile; }
		}

		internal bool IsNetworkFound
		{
			get { return this.isNetworkAvailable; }
			set { isNetworkAvailable = value; }
		}

		public bool ResumeConnection
		{
			get { return resumeconnection; }
			set { resumeconnection = value; }
		}

		public bool IsConnectionOptionShown
		{
			get { return isconnectionoptionshown; }
			set { isconnectionoptionshown = value; }
		}

		public bool IsHibernationActivated
		{
			get { return ishibernationactivated; }
			set { ishibernationactivated = value; }
		}

		public bool IsResumeConnectionAfterHibernation
		{
			// Read-only here; the flag can only be changed from inside the class.
			get { return isresumeafterhibernation; }
		}

		public bool resumeMDItoCentre
		{
			set
			{
				// Write-only switch: assigning true centres the form on screen immediately, and
				// assigning false does nothing.
				if (value == true)
					this.CenterToScreen();
			}
		}

		public int TimerInterval
		{
			get { return this.timerInterval; }
			// Starts at 6; the value is stored and returned as is, with no range check.
			set { this.timerInterval = value; }
		}

		public string StatusMesaages
		{
			get
			{
				return this.indicatorTicker.Caption;
			}
			set
			{
				// Setting the caption alone may not repaint the ticker, so Invalidate forces it to
				// redraw with the new text.
				this.indicatorTicker.Caption = value;
				this.indicatorTicker.Invalidate();
			}
		}

		public bool IsVPNConnected
		{
			get { return this.isVPNConnected; }
		}

		public bool IsMauiDialUpConnected
		{
			get { return this.isMauiDialupConnection; }
		}

		public string TunnelName
		{
			// Returns bestConnectionName, not connectedTunnelName; use ConnectedTunnelName for the
			// tunnel actually connected.
			get { return this.bestConnectionName; }
		}

		public string ConnectedTunnelName
		{
			get { return this.connectedTunnelName; }
		}

		public bool IsIntelCampus
		{
			get { return this.isIntelCampus; }
		}

		internal int NonBroadcastCounter
		{
			get { return this.m_intNonbroadcastTries; }
			// Pass-through to m_intNonbroadcastTries with no bounds check, so callers may set any
			// value, including negative ones.
			set { this.m_intNonbroadcastTries = value; }
		}

		internal bool IsNonbroadcastRunning
		{
			// Read-only view of m_isNonbroadcastRunning, which starts false.
			get { return this.m_isNonbroadcastRunning; }
		}

		public DateTime ConStarted
		{
			get { return this.m_dtConStarted; }
		}

		public int UnReadMails
		{
			get
			{
				return m_intUnreadmails;
			}
			set
			{
				try
				{
					// The field is stored before the caption is touched, so if the caption update
					// throws, the getter still returns the new count while the indicator shows the
					// old one.
					m_intUnreadmails = value;
					// indicatorSMS shows the count as plain text, so 3 appears as "3".
					this.indicatorSMS.Caption = m_intUnreadmails.ToString();
				}
				catch (Exception ex) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
			}
		}

		internal Network[] ScannedAPs
		{
			// Returns the stored array itself, not a copy, so callers share it with this form and
			// see null when no WLAN scan result is held.
			get { return wlanNetworks; }
		}

		public LANStatus ScannedLAN
		{
			get
			{
				return this.m_lanNetwork;
			}
		}

		internal Network ScannedBT
		{
			get { return this.m_btNetwork; }
		}

		internal Network ScannedGPRS
		{
			get { return this.m_gprsNetwork; }
		}

		internal Network ScannedEDGE
		{
			get { return this.m_edgeNetwork; }
		}

		internal Network ScannedUMTS
		{
			get { return this.m_umtsNetwork; }
		}

		internal bool ScannedDU
		{
			get { return this.m_dunNetwork; }
		}

		internal Network ScannedCDMA
		{
			get { return this.m_cdmaNetwork; }
		}

		internal Network[] LocaterNetworks
		{
			get { return this.locaterNetworks; }
			set { this.locaterNetworks = value; }
		}

		#region Events

		#region CommonInterfaces

		//Indicates that the current connection state has changed.
		internal event StateChangedDelegate CurrentConnectionState;

		//Occurs whenever the connection status is updated.
		public event ConnectInfoUpdateDelegate ConnectionInfoUpdated;

		/// <summary>
		/// Fans a traffic update out to each subscriber asynchronously on the thread pool, so
		/// handlers must marshal back to the UI thread before touching controls. Exceptions thrown
		/// inside a handler are not raised here with BeginInvoke, so the catch only logs failures
		/// in starting the calls.
		/// </summary>
		private void onConnectionInfoUpdated(NetworkType curNetwork, int sent, int recd, DateTime started,
			DateTime ended)
		{

			try
			{
				if (ConnectionInfoUpdated != null)
				{
					// Each target gets its own BeginInvoke call because BeginInvoke on a multicast
					// delegate with more than one target throws ArgumentException. The invocation
					// list is a snapshot, so handlers added during the loop are not called this
					// time.
					foreach (Delegate objTemp in ConnectionInfoUpdated.GetInvocationList())
					{
						((ConnectInfoUpdateDelegate)objTemp).BeginInvoke(curNetwork, sent, recd, started,
							 ended, null, null);
					}
				}
			}
			catch (Exception ex) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }

		}

		//Occurs only when a connect error happens, if there is no error, this event will never come.
		public event ConnectErrorDelegate ConnectionErrorOccurred;

		/// <summary>
		/// Same asynchronous fan-out as onConnectionInfoUpdated, for connect errors. extraInfo is
		/// passed through untyped, so each handler must know what to cast it to.
		/// </summary>
		private void onConnectionErrorOccurred(NetworkType enNetworkType, string strErrorMsg, int intErrorCode,
			object extraInfo)
		{
			try
			{
				if (ConnectionErrorOccurred != null)
				{
					foreach (Delegate objTemp in ConnectionErrorOccurred.GetInvocationList())
					{
						((ConnectErrorDelegate)objTemp).BeginInvoke(enNetworkType, strErrorMsg, intErrorCode, extraInfo,
							null, null);
					}
				}
			}
			catch (Exception ex) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
		}

		//Indicates that this connection state has changed.
		public event StateChangedDelegate ConnectionStateChanged;

		/// <summary>
		/// Raises the public ConnectionStateChanged event, not the internal CurrentConnectionState
		/// event, again starting each handler separately without waiting.
		/// </summary>
		private void onGUIConnectionStateChanged(NetworkType curNetwork, int code, string message)
		{
			try
			{
				if (ConnectionStateChanged != null)
				{
					foreach (Delegate objTemp in ConnectionStateChanged.GetInvocationList())
					{
						((StateChangedDelegate)objTemp).BeginInvoke(curNetwork, code, message, null, null);
					}
				}
			}
			catch (Exception ex) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
		}

		//Occurs when the profile changes
		public event ProfileInfoUpdateDelegate ProfileInfoUpdated;

		//Occurs before the main window is closed
		public event ApplicationCloseDelegate ApplicationClosing;

		/// <summary>
		/// The raiser returns as soon as each handler is started, so closing work in the caller can
		/// continue while subscribers are still running their own shutdown code.
		/// </summary>
		private void onApplicationClosing()
		{
			try
			{
				if (ApplicationClosing != null)
				{
					foreach (Delegate objTemp in ApplicationClosing.GetInvocationList())
					{
						((ApplicationCloseDelegate)objTemp).BeginInvoke(null, null);
					}
				}
			}
			catch (Exception ex) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
		}

		//Occurs when the main window is opened
		public event ApplicationOpenDelegate ApplicationOpened;

		/// <summary>
		/// Starts each ApplicationOpened handler on the thread pool and returns at once; the order
		/// in which handlers finish is not defined.
		/// </summary>
		private void onApplicationOpened()
		{
			try
			{
				if (ApplicationOpened != null)
				{
					foreach (Delegate objTemp in ApplicationOpened.GetInvocationList())
					{
						((ApplicationOpenDelegate)objTemp).BeginInvoke(null, null);
					}
				}
			}
			catch (Exception ex) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
		}

		//Occurs when the Anything causes preferences to be changed
		public event ActivityOccurredDelegate PreferencesChanged;
        
		#endregion

		#region GUICommonInterfaces

		//pops up when toobar is initialized
		public event ToolbarInitDelegate ToolbarInitialized;

		/// <summary>
		/// Unlike the other raisers, this one calls handlers synchronously and in order, because
		/// each may add to the shared button list or swap it via ref. A later handler sees the list
		/// left by the earlier ones. If a handler throws, the remaining handlers and the filtering
		/// below are skipped and the error is logged.
		/// </summary>
		private void onToolbarInitialized(MainPluginToolButtons parent, ref ArrayList buttons)
		{
			try
			{
				if (ToolbarInitialized != null)
				{
					foreach (Delegate objTemp in ToolbarInitialized.GetInvocationList())
					{
						((ToolbarInitDelegate)objTemp).Invoke(parent, ref buttons);
					}
				}

				// After all handlers have run, the list is filtered so the toolbar receives only
				// ImgButton entries; null entries are removed too, since null is not an ImgButton.
				if ((buttons != null) && (buttons.Count > 0))
				{
					for (int i = 0; i < buttons.Count; i++)
					{
						if (!(buttons[i] is ImgButton))
						{
							// Removing shifts later items down one place, so i is stepped back to
							// recheck the same index. For example, with [btnA, "x", btnB], "x" is
							// removed at i=1, i drops to 0, the loop raises it to 1, and btnB is
							// then checked.
							buttons.Remove(buttons[i]);
							i--;
						}
					}
				}
			}
			catch (Exception ex) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
		}

		//pops up when toobar button pressed
		public event ToolbarStateChangeDelegate ToolbarButtonStateChanged;

		/// <summary>
		/// Notifies subscribers that a toolbar button's state changed, passing the owning
		/// MainPluginToolButtons, without waiting for handlers.
		/// </summary>
		private void onToolbarStateChanged(MainPluginToolButtons parent)
		{
			try
			{
				if (ToolbarButtonStateChanged != null)
				{
					foreach (Delegate objTemp in ToolbarButtonStateChanged.GetInvocationList())
					{
						((ToolbarStateChangeDelegate)objTemp).BeginInvoke(parent, null, null);
					}
				}
			}
			catch (Exception ex) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
		}


		//pops up when an application is launched(sends applName as param)
		public event AppLaunchDelegate ApplicationLaunched;

		/// <summary>
		/// Passes the launched application's name to each subscriber asynchronously; the string is
		/// handed over unchanged, null included.
		/// </summary>
		private void onApplicationLaunched(string nameOfApp)
		{
			try
			{
				if (ApplicationLaunched != null)
				{
					foreach (Delegate objTemp in ApplicationLaunched.GetInvocationList())
					{
						((AppLaunchDelegate)objTemp).BeginInvoke(nameOfApp, null, null);
					}
				}
			}
			catch (Exception ex) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
		}

		//pops up when connection is initialized(sends HomeNW and isroaming as param)
		public event ConInitInfoDelegate ConnectionInitInfoUpdated;

		/// <summary>
		/// Sends the home network name and roaming flag to each subscriber as separate asynchronous
		/// calls.
		/// </summary>
		private void onConnectionInitInfoUpdated(string homeNetwork, bool isRoaming)
		{
			try
			{
				if (ConnectionInitInfoUpdated != null)
				{
					foreach (Delegate objTemp in ConnectionInitInfoUpdated.GetInvocationList())
					{
						((ConInitInfoDelegate)objTemp).BeginInvoke(homeNetwork, isRoaming, null, null);
					}
				}
			}
			catch (Exception ex) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
		}

		//pops up when network event occurs
		public event NetworkSpecDelegate NetworkEventOccurred;

		//pops up on GUI Eventand argument is objec type, use attributes to pass the appropriate values
		public event GUIEventDelegate GUIEventOccurred;

		/// <summary>
		/// Generic GUI notification: the meaning of arguments depends on eventCode, and the object
		/// is passed to every handler as is.
		/// </summary>
		private void onGUIEventOccurred(GUIEvents eventCode, object arguments)
		{
			try
			{
				if (GUIEventOccurred != null)
				{
					foreach (Delegate objTemp in GUIEventOccurred.GetInvocationList())
					{
						((GUIEventDelegate)objTemp).BeginInvoke(eventCode, arguments, null, null);
					}
				}
			}
			catch (Exception ex) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
		}

		#endregion

		#endregion

		#region Methods
		/// <summary>
		/// Asks each loaded GUI plugin to remove its menus, then empties guiPlugins. Every entry
		/// must implement IGUIPlugin, or the cast throws and stops the loop.
		/// </summary>
		private void unloadGUIPlugins()
		{
			try
			{
				// If an UnloadMenus call throws, the loop ends there and later plugins are not
				// asked to unload their menus; the catch logs the error.
				for (int intCounter = 0; intCounter < guiPlugins.Count; intCounter++)
				{
					((IGUIPlugin)guiPlugins[intCounter]).UnloadMenus();
					guiPlugins[intCounter] = null;
				}
			}
			catch (Exception ex) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
			finally
			{
				// Runs even after a failure, so guiPlugins is always left empty and a repeated
				// call does not reach any plugin a second time.
				guiPlugins.Clear();
			}
		}
		#endregion
	}
}
