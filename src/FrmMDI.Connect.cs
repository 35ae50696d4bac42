/*
 * Runs the main window's connection side: the constructor builds the menus, toolbars and status
 * bar and wires form, timer and device events, and later calls load GUI plugin DLLs and forward
 * preference, profile and network events to subscribers. The Connect methods choose a device
 * plugin (GPRS/UMTS from the 2.5G button caption, LAN, or WLAN) and record the profile in
 * m_objProfile before dialing. They set m_enCurConType only when the connect succeeds. Disconnect
 * uses those two fields to tear down the device link, then the corporate/VPN layer, then refreshes
 * the status display. Failures are logged through GUIContext.AppBugsHandler and shown via
 * onConnectionError rather than thrown to callers.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Menus;
using Crownwood.DotNetMagic.Controls;
using Microsoft.Win32;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Threading;
using System.Reflection;

namespace CyreZo
{
	/// <summary>
	/// Summary description for FrmMDI.
	/// </summary>
	/// 
	public partial class FrmMDI : RoundForm, IGUIPluginController
	{
		#region Variable Declaration
		/// <summary>
		/// Set by a field initializer, which runs before the constructor body, so
		/// GUIContext.ActiveLang must already be loaded when the form is created.
		/// </summary>
		private string NOTIFICATIONTITLE = GUIContext.ActiveLang.getString(Common.NotificationTitle);
		private FrmUpdAvailable selUpdates = null;
		private int doubleCode = 0;
		//For Deciding whether to notify about MAUI profile imprt
		private bool bNotifyMAUI = true;

		/// <summary>
		/// DisconnectCorporateNetwork checks this for null and, when set, has it refresh its VPN
		/// controls after a tunnel is torn down.
		/// </summary>
		public FrmConnectivity m_objFrmConnectivity = null;

		public bool isMDIUP = false;
		internal bool runningPluginsThread=false;
		
		private string removeDeviceName = null;
		#region ToolBar Handling
		private bool allowMove = false;
		#endregion
		private FrmLogs logsForm = null;
		internal bool isLogWindowShown = false;
		
		private frmSupportedDevices supportedDevices=null;
		private bool unsupportedCardDetected = false;

		private DeviceRemovalNotification removeNotification = null;

		private bool blnNoInitializationAfterHibernation = false;

		//For avoiding multiple scans when discover locater networks
		private bool isScanning = false;

		private bool isAssociated=false;
        /// <summary>
        /// When non-null and still connected, DisconnectCorporateNetwork ends this tunnel before
        /// the plugin-level VPN disconnect.
        /// </summary>
        private VPNManager m_objVpnManager = null;

		/// <summary>
		/// The constructor sets this to 0 along with m_isNonbroadcastRunning, so a new window
		/// starts with no non-broadcast retries counted.
		/// </summary>
		private int m_intNonbroadcastTries = 0;
		private string m_NetworkName = "";
		private int m_currentPopupTime = 0;
        private bool m_autoDisconnectCanShow = true;

		private bool m_UnabletoActivate = false;

        //For internet connection tracking
        private bool m_InternetStatusCurrent = false;
        private bool m_InternetStatusPrevious = false;
        private System.DateTime m_dtInternetConnected = DateTime.MinValue;
		#endregion Variable Declaration

		/// <summary>
		/// This constructor has all necessary code to initialize DotNetMagic GUI.
		/// </summary>
		public FrmMDI()
		{
			           
            writeHandle();
			isDoubleClicked = disableforPUK = false;
			flagForGPRSOnly = false;
			m_CurrentForm = this;
			m_blnImportMauiProfs = false;
			tryingToConnectToVPN = false;

			strDuration = "00:00:00";				

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			#region Begin DotNetMagic Initialization			
			// These flags are set after InitializeComponent, so the designer-created controls
			// already exist when the menus and toolbars below are built.
			isDeviceEvent = false;
			blnShowIntelPreferred = true;
			blnShowIntelPreferredDlg = false;

			m_intNonbroadcastTries = 0;
			m_isNonbroadcastRunning = false;
			
			// The status container panel is created here so that initContainerPanel and
			// initStatusBar, called further down, have an instance to work with.
			flexPanelStatusContainer = new flexInfoArcPanel();			

			logsForm = new FrmLogs();

			isnetworkforconnectionavailable = ishibernationactivated = issuspending = false;
			
			shouldexit = false;
			menuCommandTools = new MenuCommand();

			menuCommandTools.Text = GUIContext.ActiveLang.getString(Common.Menu_Tools);
			// Any designer-added top-level menu commands are removed; the fixed set is added back
			// in a set order by the AddRange call below.
			menuControlMDI.MenuCommands.Clear();

			//Prevent multiple intialization from setting in SCMInitList
			isDeviceConfiguring = true;

			// Stays true through the rest of construction, so device setup work started by SCM
			// initialization is not run a second time while the window is still being built.
			menuControlMDI.Location = new Point(0, 0);
			//Initialize dialog images.
			GUIFuncLib.initDialogImages((RoundForm)this, false);
			this.BackColor = Color.White;
			this.Text = GUIFuncLib.getZMVersion();			


			//Minimized height changed to 'ToolBar height + ShortCut Bar height'
			MinimizedHeight = this.DockPadding.Top + menuControlMDI.Height + this.flexPanelToolbar.Height + this.flexPanelStatusbar.Height;

			// The handlers are attached after the minimized height and skin are set, so the first
			// Load, SizeChanged or state change sees the final layout values.
			this.WindowStateChanged += new RoundFormStateChangedHandler(this.FrmMDI_WindowStateChanged);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.AllowResize = false;
			this.ShowResizeBorder = false;
			this.BorderFillColor = GUIContext.ActiveSkin.COLORS_BORDER_FORM;
			
			//Set border size of the MDI
			this.DockPadding.Right = 1;
			this.DockPadding.Left = 1;
			this.DockPadding.Bottom = 1;			
			this.Load += new EventHandler(this.FrmMDI_Load);
			this.Closing += new CancelEventHandler(this.FrmMDI_Closing);
			this.SizeChanged += new System.EventHandler(this.FrmMDI_SizeChanged);
			this.Activated += new System.EventHandler(this.FrmMDI_Activated);
			this.Enter += new System.EventHandler(this.FrmMDI_Enter);
			this.Move += new System.EventHandler(this.FrmMDI_Move);
			
			// The array order (File, View, Settings, Tools, ToolKit, Help) is the left-to-right
			// order of the menu bar; createMenus then fills in these commands.
			menuControlMDI.MenuCommands.AddRange(new MenuCommand[] {menuCommandFile,menuCommandView, menuCommandSettings,menuCommandTools,menuCommandToolKit,menuCommandHelp});

			// While hibernation and standyby let the state machine 
			//restore its current state and not the one given by the card's rf disable state.
			byPassRadioStateonHiberantion = false;

			createMenus();

			initShortcutBar();
			initToolbars();
			setSubToolbars();
			checkSubToolbars();
			initContainerPanel();
			initStatusBar();
			DisableNotificationMenus();
			#endregion End DotNetMagic Initialization

			m_flexPanelLast = null;
			m_imgButtonLast = null;

			// Reset internet connection in local data
			isinternetconnected = false;

			m_blnHideClientOnCon = true;

			m_blnClosing = m_blnMovingSubToolbar = m_blnDown = m_blnActivated = false;
			// System.Threading.Timer runs onSendSMS on a thread-pool thread, first after
			// INT_SMS_CHECK_DURATION milliseconds and then every INT_SMS_CHECK_DURATION
			// milliseconds, so that callback must marshal any UI work back to the form thread.
			m_tmrSendSMS = new System.Threading.Timer(new System.Threading.TimerCallback(this.onSendSMS),null,INT_SMS_CHECK_DURATION,INT_SMS_CHECK_DURATION); 
			m_enCurConType = NetworkType.None;
			this.tmrConnection.Tick +=new EventHandler(tmrConnection_Tick);
			this.tmrStartApp.Tick += new EventHandler(tmrStartApp_Tick);
			m_intUnreadmails = 0;

			sessionLoadControl = new object();
			usageCounter = 0;
			zmForcedClosing = false;
			guiPlugins = new ArrayList();
			m_btNetwork = m_gprsNetwork = m_edgeNetwork = m_umtsNetwork = m_cdmaNetwork = null;
			m_dunNetwork = false;
			m_lanNetwork = LANStatus.Disconnected;
			locaterNetworks = null;
			isNetworkAvailable = false;
			GUIContext.FirstTimeHide = true;
			menuCommandPrevious = new MenuCommand();
			hookToDeviceRelatedEvents();
			cellularCardRemoved = false;
			wlanCardRemoved = false;

			// Only switches TopMost on; OnPreferencesChanged is what later turns it off again when
			// the preference is cleared.
			if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
				this.TopMost = true;

			menuControlMDI.BackgroundImage = GUIContext.ActiveSkin.IMAGES_BACK_TITLEBAR;
			this.BackColor = Color.White;
			this.flexPanelToolbar.BorderStyle = BorderStyle.None;
			this.flexPanelToolbar.BorderColor = GUIFuncLib.ActiveSkin.COLORS_FILL_NEW_PANEL_BACKGROUND;
			this.BackgroundImage = GUIContext.ActiveSkin.IMAGES_MAIN_BACKGROUND;
			m_dtConStarted = DateTime.MinValue;
			// The usage timer starts while the form is still being built, so its Tick handler may
			// run before Load has finished.
			tmrUsage.Enabled = true;
			tmrUsage.Start();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer's components container is released here; base.Dispose then handles
			// the form's own controls.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Network Event Handlers
		/// <summary>
		/// This function handles occurences of events in plugins. Generalized and plugin independent.
		/// </summary>
		/// <param name="netType">Network type of the event.</param>
		/// <param name="code">Reason code.</param>
		/// <param name="argument1">For future usage.</param>
		/// <param name="argument2">For future usage.</param>
		/// <param name="argument3">For future usage.</param>
        public void onNetworkEventOccurred(NetworkType netType,int code, object argument1, object argument2, object argument3)
		{
			//1.Call Handlers of registered events.
			try
			{
				// Delegate.BeginInvoke runs each subscriber on a thread-pool thread without
				// waiting, so this returns at once and handlers must not touch controls directly.
				// Each delegate is started one at a time, so one failing subscriber does not stop
				// the others from being queued. The exception log only catches failures to queue,
				// not errors thrown inside handlers.
				if (NetworkEventOccurred != null)
				{
					// And asynchronous call to each method on the invocation list.
					foreach (Delegate delg in NetworkEventOccurred.GetInvocationList())
						((NetworkSpecDelegate)delg).BeginInvoke(netType,code, argument1, argument2, argument3, null, null);
				}

			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}
		}

		#endregion Network Event Handlers
		
		#region Utility Functions
		/// <summary>
		/// Load GUI Plugins here.
		/// </summary>		
		internal void loadGUIPlugins()
		{
			// Scans GUIPlugins under the startup folder, creating the folder if needed, and builds
			// guiPlugins from scratch. Each DLL is loaded and searched for the first type that
			// implements an interface named like IGUIPlugin. That type is instantiated and handed
			// this form as its controller, and menus are enabled according to its full type name.
			// A DLL that fails to load or instantiate is logged and skipped, so one bad file does
			// not stop the rest.
			string[] strDlls;
			int i,j;
			int index;
			Assembly asm;
			Type[] types;
			GUIPluginMenus guiPluginMenus;
			try
			{
				GUIContext.AppBugsHandler.TraceMessage("Loading GUI Plugins...");

				//Clear the gui plugins
				this.guiPlugins.Clear();
				// Creating the folder first keeps Directory.GetFiles from throwing on a fresh
				// install; an empty folder just yields no plugins.
				if (!Directory.Exists(Path.Combine(Application.StartupPath,"GUIPlugins")))
					Directory.CreateDirectory(Path.Combine(Application.StartupPath,"GUIPlugins"));
				strDlls = Directory.GetFiles(Path.Combine(Application.StartupPath,"GUIPlugins"),"*.dll");

				if(strDlls != null)
				{
					for (i = 0; i < strDlls.Length;i++)
					{
						try
						{
							// The match is on the lowercased full path, so a file named e.g.
							// "ProxyCom.dll", or any path containing these fragments, is never
							// loaded as a GUI plugin.
							if (strDlls[i].ToLower().IndexOf("mauicomm") >= 0 || strDlls[i].ToLower().IndexOf("proxycom") >=0)
							{
								continue;
							}
							// The interface is matched by its simple name through GetInterface,
							// and the scan stops at the first match. If no type matches, j ends
							// equal to types.Length and the DLL adds nothing.
							asm = Assembly.LoadFrom(strDlls[i]);
							//get all types of this assembly
							types = asm.GetTypes();
							//find a Type that implements the IGUIPlugin interface
							for (j = 0; j< types.Length; j++) //for each type
								if (types[j].GetInterface(typeof(IGUIPlugin).Name) != null) 
								{									
									break;//an implementation found
								}
							if (j < types.Length) //if a Type has been found
							{
								// The instance is added before SetControllerRef, so the plugin is
								// already in guiPlugins when it first gets the controller
								// reference.
								index = guiPlugins.Add((IGUIPlugin)asm.CreateInstance(types[j].FullName));
								((IGUIPlugin)guiPlugins[index]).SetControllerRef(this); //set reference to this client class
								// Only these full type names turn on menus; an unknown plugin is
								// still loaded and kept but changes no menu state.
								switch (guiPlugins[index].GetType().FullName)
								{
									case "CyreZo.GUIDevMgrPlugin":
										break;
									case "CyreZo.GUISessionPlugin":
										// The session report needs an active connection, so it is
										// enabled only when one exists at load time. The usage
										// report is enabled whatever the connection state.
										if(IsConnected)
											this.menuCommandSessionReport.Enabled = true;
										this.menuCommandUsageReport.Enabled = true;
										break;
									case "CyreZo.GUILocationDBPlugin":
										break;
									case "CyreZo.SimPlugin":
										this.menuCommandSMSSettings.Enabled = true;
										this.menuCommandEnableSIMPIN.Enabled = true;
										this.menuCommandChangeSIMPIN.Enabled = true;
										this.menuCommandSMS.Enabled = true;
										this.menuCommandSmsManager.Enabled = this.indicatorSMS.Visible = true;
									 break;
									case "CyreZo.GUIElementPlugin":
										break;
									case "CyreZo.GUIImpExpContactsPlugin":
										this.menuCommandImpFromFile.Enabled= true;
										this.menuCommandImpFromOutlook.Enabled=true;
										this.menuCommandExpToFile.Enabled=true;
										this.menuCommandExpToOutlook.Enabled=true;
										break;
                                    default:
                                        break;
								} 
							}
							else
								asm = null;
						}
						catch(Exception ex)
						{
							// Per-file errors are caught inside the loop, so a failing DLL ends
							// only its own iteration.
							GUIContext.AppBugsHandler.Log(ex,"CyreZo");
							continue;
						}
					}
					// Rebuilt after the loop so the sub-toolbars reflect every plugin that loaded
					// in this pass.
					setSubToolbars();
				}

				// Publishes the same list instance through GUIFuncLib, so later changes to
				// guiPlugins are seen through GUIFuncLib.GuiPlugins as well.
				GUIFuncLib.GuiPlugins = this.guiPlugins;
				GUIContext.AppBugsHandler.TraceMessage("Loading of GUIPlugins completed.");
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}
		}
		
		#region Profile Events
		/// <summary>
		///  Occurs when a user preference setting has changed.
		/// </summary>
		internal void OnPreferencesChanged(int code,string message)
		{
			try
			{
				// TopMost is re-synced before subscribers run, so the window's z-order matches the
				// new preference even if a handler throws.
				if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
					this.TopMost = true;
				else
					this.TopMost = false;

				// Handlers run in order on the calling thread. Because the loop is inside the try,
				// a handler that throws ends the loop, the remaining handlers miss this change,
				// and the exception is only logged.
				if (PreferencesChanged != null)
				{
					// A synchronous call to each method on the invocation list.
					foreach (Delegate delg in PreferencesChanged.GetInvocationList())
						((ActivityOccurredDelegate)delg).Invoke(code,message);
				}

    		}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}
		}
		/// <summary>
		///  Occurs when Profile information changes are made from Other plugins.
		/// </summary>
		/// <param name="currentAct">User Action.</param>
		/// <param name="sourcePath">If User Action is ProfileRenaming, the current name of the profile.</param>
		/// <param name="targetPath">If User Action is ProfileRenaming, the new name to which the current profile is renamed to.</param>
		/// <param name="targetProfile">Updated profile object.</param>
		internal void OnProfileInfoUpdated(UserAction currentAct, string sourcePath, string targetPath, Profile targetProfile)
		{
			try
			{
				// Same synchronous fan-out as OnPreferencesChanged: subscribers run in order and
				// the first exception skips the rest and is logged.
				if (ProfileInfoUpdated != null)
				{
					// A synchronous call to each method on the invocation list.
					foreach (Delegate delg in ProfileInfoUpdated.GetInvocationList())
						((ProfileInfoUpdateDelegate)delg).Invoke(currentAct, sourcePath, targetPath, targetProfile);
				}
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}
		}
	
		#endregion Profile Events

		#region Misc Functions
		/// <summary>
		/// Hooks to the device initialized events of the data network plugins.
		/// </summary>
		internal void HookToDeviceInitEvents()
		{
			try
			{
				// GetDataNetworks returns network names as strings; each is parsed
				// case-insensitively into NetworkType. A name that does not parse throws and ends
				// the loop, so later networks are not hooked.
				string[] dnetworks = GUIFuncLib.GetDataNetworks(NetworkType.WWAN,NetworkType.None);
					
				for(int i = 0; i < dnetworks.Length; i++)
				{
					// A network with no active plugin is skipped. Calling this twice subscribes
					// onDeviceInitialized twice, so it must be paired one-for-one with
					// UnhookFromDeviceInitEvents.
					DevicePlugin plugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType),dnetworks[i],true));
					if(plugin != null)
						plugin.DeviceInitialized +=new StateChangedDelegate(onDeviceInitialized);
				}
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}
		}
		/// <summary>
		/// Unhooks from the device initialized events of the data network plugins.
		/// </summary>
		internal void UnhookFromDeviceInitEvents()
		{
			try
			{
				string[] dnetworks = GUIFuncLib.GetDataNetworks(NetworkType.WWAN,NetworkType.None);
					
				for(int i = 0; i < dnetworks.Length; i++)
				{
					DevicePlugin plugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType),dnetworks[i],true));
					// Removing a new delegate works because delegates with the same target and
					// method compare equal; each call removes one subscription.
					if(plugin != null)
						plugin.DeviceInitialized -=new StateChangedDelegate(onDeviceInitialized);
				}
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}
		}
		#endregion Misc Functions		

		#region Network Connection Related Functions

		/// <summary>
		/// Disconnection functionality.
		/// </summary>
		internal void Disconnect()
		{
			try
			{
				// Marks the disconnect as in progress and locks the form controls; this method
				// does not undo either, including when the plugin reports failure.
				m_blnDisconnecting = true;
				this.enableDisableFormControls(false);
	    		
				GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Disconnecting ConType " + m_enCurConType.ToString(), "");
				GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Disconnecting ConNet " + m_enConnectedNetwork.ToString(), "");
				// m_enConnectedNetwork wins over m_enCurConType, so the plugin that is actually
				// connected is the one asked to disconnect.
				if(m_enCurConType != m_enConnectedNetwork )
					m_enCurConType = m_enConnectedNetwork ;

				//Get the device currently disconnecting
				DevicePlugin objDevPlugin = GUIFuncLib.GetActivePlugin(this.m_enCurConType);
				bool isDisconnected =false;
				// Clears the shared certificate path when media sharing has started, so a stale
				// path is not reused by the next connection.
				if (GUIFuncLib.MediaSharingStarted)
				{
					GUIFuncLib.X509CertPath = "";
				}

				if (m_BesideArc)
					VisibleDarkWindow(false);


				objDevPlugin = GUIFuncLib.GetActivePlugin(this.m_enCurConType);
				if (objDevPlugin != null)
				{
					// The wzcsvc service is stopped only if it exists, is running, and
					// WindowsAuthService holds exactly that restore text; any other value leaves
					// the service alone.
					if (this.m_objProfile!= null)
					{
						//Check for internetpubication , non broadcast and windows authentication is enabled and then disable wzcsvc service
						if (GUIFuncLib.IsService("wzcsvc") && !GUIFuncLib.IsServiceStopped("wzcsvc") && GUIFuncLib.WindowsAuthService != null && GUIFuncLib.WindowsAuthService == "Restore WZC Service at Profile deactivation")
							GUIFuncLib.StopService("wzcsvc");					
					}
					//update the new wlan state with the standard wi-fi state
					if(GUIFuncLib.GetOperatingSystemInfo() == GUIFuncLib.OSVersion.Vista)
						GUIFuncLib.updateOtherWlanPlugins(objDevPlugin.StdUtilityName);
					// Only a true result from the plugin moves on to clearing state; on false,
					// m_objProfile and m_enCurConType keep their values.
					isDisconnected = objDevPlugin.Disconnect();
					this.isMauiDialupConnection = false;
				}

				if (isDisconnected)
				{
					// DoEvents before and after the SCM message lets pending UI and plugin events
					// be processed, so the disconnect is reflected on screen while this runs on
					// the UI thread.
					System.Windows.Forms.Application.DoEvents();
					if(SCMClient.Instance.IsConnected)
						SCMClient.Instance.SendMessageToSCM(SCMMessageCode.Disconnect,"CyreZo");
					System.Windows.Forms.Application.DoEvents();
					
					// The profile and connection type are cleared before the corporate network
					// teardown and status refresh, so those steps see no active connection.
					m_objProfile = null;
					m_enCurConType = NetworkType.None;
					
					//Disconnect VPN.
					GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Dissconnecting Corporate Network.","CyreZo");
					this.DisconnectCorporateNetwork();


					// The status is read fresh after all teardown, so the profile display shows
					// whatever connection, if any, is left.
					ConnectionStatus constatus = this.getCurrentConnectionStatus();
					
					this.UpdateProfileStatusData(constatus);
				}
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}
		}

        /// <summary>
        /// Ends every corporate-network layer in a fixed order: the VPN manager's tunnel, then the
        /// Enterprise plugin disconnect, then the attached host's VPN. It then marks the corporate
        /// network as down and refreshes the connectivity form. Each layer is checked on its own,
        /// so calling this with nothing connected only sets the flag and refreshes controls.
        /// </summary>
        internal void DisconnectCorporateNetwork()
        {
            try
            {
                // the tunnel the VPN button started (FrmConnectivity.connectVPNViaProfile) ends with the network
                if (m_objVpnManager != null && m_objVpnManager.IsConnected)
                    m_objVpnManager.Disconnect();

                // The VPN case and the dial-up case send the same Enterprise disconnect request;
                // the else-if keeps it from being sent twice when both are true.
                if (this.isVPNConnected)
                {
                    PerformPluginAct((int)PluginActionTypes.Enterprise, new object[] { VPNQueryEnums.Disconnect.ToString() });
                }

                else if (this.isMauiDialupConnection || this.isTrinityDialupConnection)
                {
                    PerformPluginAct((int)PluginActionTypes.Enterprise, new object[] { VPNQueryEnums.Disconnect.ToString() });
                }

                
                // Runs independently of the plugin checks above whenever a host is attached.
                if (GUIFuncLib.IsHostAttached)
                {
                    GUIFuncLib.IsVPNConnected = true;
                    m_objHostPlugin.DisconnectVPNConnection();
                }

                // Set whether or not any layer was actually connected, so callers can rely on it
                // after any call.
                this.m_blnCorpNetworkDisconnected = true;
                // The Intel indicator is reset only when the connectivity form exists.
                if (m_objFrmConnectivity != null)
                {
                    m_objFrmConnectivity.EnableDisableVPNControls();
                    this.changeIntelIndidcatorStatus(false);
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        internal bool ValidateConnectionForCorporateNetwork(Profile connectprofile)
        {
            // Returns true unless an internet-publication connection is being made with host
            // exclusions on for a profile other than the back-icon profile (names compared
            // case-insensitively). In that case the SmartClient plugin checks the host file and
            // BlnSmartClientCheck decides. If m_ISInternetPubConnection is false the profile is
            // never touched, so a null profile passes; if it is true, a null profile throws and
            // the result is false.
            try
            {
                // Check for host files
                if (m_ISInternetPubConnection && connectprofile.Name.ToUpper() != GUIFuncLib.BackIconProfileName.ToUpper() && GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.HostExclusionsEnabled)
                {
                    // PerformPluginAct is expected to leave its answer in
                    // GUIFuncLib.BlnSmartClientCheck, which is read right after.
                    PerformPluginAct((int)PluginActionTypes.SmartClient, new object[] { SmartQueryEnums.HostFileState.ToString(), string.Empty, connectprofile });
                    if (GUIFuncLib.BlnSmartClientCheck)
                    {
                        // On a passed check, internet publication is switched off both on the form
                        // and on the profile object, so the caller's profile is changed too.
                        m_ISInternetPubConnection = connectprofile.InternetPublicationProf = false;
                    }else
                    {
                        return false;
                    }                      
                }

                return true;
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
            // Reached only after an exception, so any failure counts as not valid.
            return false;
        }

		/// <summary>
		/// Connect to Gprs/Umts Functionlity
		/// </summary>		
		/// <returns>Status of connection</returns>
		internal bool Connect25Gn3GNetwork(Profile connectProfile)
		{
			// Picks GPRS or UMTS by comparing the 2.5G button caption with the localized labels,
			// connects the given profile, and returns true only when the plugin's Connect
			// succeeds. Any other caption leaves devType empty and throws, so the result is false.
			DevicePlugin objDevPlugin = null;
			string devType;		
			bool connResult=false;
			System.Type profileType = typeof(Profile);
			NetworkType connectionType = NetworkType.None;

			try
			{
				this.enableDisableFormControls(false);
				this.m_blnHideClientOnCon = true;

				objDevPlugin =null;
				//Get connection type                
				profileType = typeof(Profile);
				devType = "";
				connectionType = NetworkType.None;
				if(imgButton25G.Caption == GUIContext.ActiveLang.getString(Common.GPRS))
				{
					devType = "GPRS";
					profileType = typeof(Gen25NetworkProfile);
					objDevPlugin = GUIFuncLib.GetActivePlugin(NetworkType.GPRS);
					connectionType = NetworkType.GPRS;
				}
				else if(imgButton25G.Caption == GUIContext.ActiveLang.getString(Common.UMTS))
				{
					devType = "UMTS";
					profileType = typeof(Gen3NetworkProfile);
					objDevPlugin = GUIFuncLib.GetActivePlugin(NetworkType.UMTS);
					connectionType = NetworkType.UMTS;
				}
				
				if (objDevPlugin == null || devType.Trim().Length == 0 )
					throw new ZMException(10000, "No active plugin found for " + devType + ".");
				if (connectProfile == null)
					throw new ZMException(10000, "No active profile found for" + devType + ".");

				// Recorded before dialing so that events raised during Connect already see the
				// profile being used.
				m_objProfile = connectProfile;
				connResult = objDevPlugin.Connect(connectProfile);

				// m_enCurConType changes only on success; on failure the plugin is disconnected to
				// clean up a half-open link before the exception is raised.
				if(connResult)					
					this.m_enCurConType = connectionType;
				else
				{
					objDevPlugin.Disconnect();
					throw new ZMException(10000, "Connection cannot be made for " + devType + ".");
				}
			}
			catch(Exception ex)
			{
				// The error shown depends on how deeply the failure is wrapped. Two levels deep,
				// the innermost exception's ZMException code is used. One level deep, the inner
				// ZMException's code is used, or 734 if it is not a ZMException. With no inner
				// exception, such as the ZMExceptions thrown above, a generic message is shown.
				if (ex != null)
					if (ex.InnerException != null)
					{
						if(ex.InnerException.InnerException != null)
						{
							//Special Message in case of errors during dial-up (735)
							try
							{							
								// If the innermost exception is not a ZMException, this cast
								// throws and is only logged, so no error message reaches the user.
								int errorCode = ((ZMException)ex.InnerException.InnerException).Code;
								// For example, code 5 gives the localized ErrorWhileCon text, then
								// " 5: ", then the localized DUNError text looked up for 5.
								string statusMsg = GUIContext.ActiveLang.getString(Common.ErrorWhileCon)+" "+errorCode+": "+GUIContext.ActiveLang.getString(DUNError.getString(errorCode));
								this.onConnectionError(connectionType,statusMsg,errorCode, connectProfile);
							}
							catch(Exception rasExc)
							{
								GUIContext.AppBugsHandler.Log(rasExc,"CyreZo");
							}
						}
						else
						{
							try
							{
								if (ex.InnerException is ZMException) 
								{
									int errorCode = ((ZMException)ex.InnerException).Code;
									string statusMsg = GUIContext.ActiveLang.getString(Common.ErrorWhileCon)+" "+errorCode+": "+GUIContext.ActiveLang.getString(DUNError.getString(errorCode));
									this.onConnectionError(connectionType,statusMsg,errorCode, connectProfile);
								}
								else
								{
									// The fallback path calls the overload without the profile,
									// unlike the ZMException path above.
									int errorCode = 734;							
									string statusMsg = GUIContext.ActiveLang.getString(Common.ErrorWhileCon)+" "+errorCode+": "+GUIContext.ActiveLang.getString(DUNError.getString(errorCode));
									this.onConnectionError(connectionType,statusMsg,errorCode);
								}
							}
							catch(Exception conExc)
							{
								GUIContext.AppBugsHandler.Log(conExc,"CyreZo");
							}
						}
					}
					else
					{
						// Only this path also raises onConnectionErrorOccurred, with code -1 and
						// no profile.
						try
						{
							string statusMsg = GUIContext.ActiveLang.getString(Common.ErrorWhileCon)+".";
							this.onConnectionError(statusMsg,"Connect 25G");
							onConnectionErrorOccurred(connectionType,statusMsg,-1,null);
						}
						catch(Exception conExc)
						{
							GUIContext.AppBugsHandler.Log(conExc,"CyreZo");
						}
					}

				// These run for every caught error: the connection state text is cleared, controls
				// are unlocked, and network scanning resumes. On success, controls stay locked
				// here.
				this.drawConStateChange("");
				System.Windows.Forms.Application.DoEvents();
				this.enableDisableFormControls(true);
				GUIContext.NetworkHandler.ResumeScanning();
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}
			finally
			{
				// Runs on success and on failure, so a wired LAN that is still up keeps the tray
				// and status icons in the connected state.
				if(this.m_lanNetwork == LANStatus.Connected)
				{
					this.notifyIconMDI.Icon = GUIContext.ActiveSkin.IMAGES_CONNECTED;
					this.notifyIconMDI.Text = GUIContext.ActiveLang.getString(Common.WLAN_Connected);
					this.Icon = GUIContext.ActiveSkin.IMAGES_CONNECTED;					
					this.indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKCONNECT;
				}
			}
			return connResult;
		}

		/// <summary>
		/// Connect to Gprs/Umts network
		/// </summary>		
		internal void Connect25Gn3GNetwork()
		{
			// Same GPRS/UMTS selection as the overload above, but the standard profile for the
			// device type is loaded from the profile manager and nothing is returned. Unlike the
			// overload, the error paths do not resume network scanning or raise
			// onConnectionErrorOccurred.
			DevicePlugin objDevPlugin = null;
			Profile curProfile;
			string devType;		
			System.Type profileType = typeof(Profile);
			NetworkType connectionType = NetworkType.None;

			try
			{
				this.enableDisableFormControls(false);
				m_blnHideClientOnCon = true;
				// The connecting state is drawn before plugin lookup, so a failure that follows
				// clears it again in the catch.
				drawConStateChange("Connecting");

				objDevPlugin =null;
				//Get connection type                
				profileType = typeof(Profile);
				devType = "";
				connectionType = NetworkType.None;
				if(imgButton25G.Caption == GUIContext.ActiveLang.getString(Common.GPRS))
				{
					devType = "GPRS";
					profileType = typeof(Gen25NetworkProfile);
					objDevPlugin = GUIFuncLib.GetActivePlugin(NetworkType.GPRS);
					connectionType = NetworkType.GPRS;
				}
				else if(imgButton25G.Caption == GUIContext.ActiveLang.getString(Common.UMTS))
				{
					devType = "UMTS";
					profileType = typeof(Gen3NetworkProfile);
					objDevPlugin = GUIFuncLib.GetActivePlugin(NetworkType.UMTS);
					connectionType = NetworkType.UMTS;
				}
				
				if (objDevPlugin == null || devType.Trim().Length == 0 )
					throw new ZMException(10000, "No active plugin found for " + devType + ".");

				// getStdProfile maps the device type to a stored profile, which LoadProfile reads
				// as Gen25NetworkProfile or Gen3NetworkProfile. A null result throws.
				curProfile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(GUIContext.DataHandler.ProfilesMgr.getStdProfile(devType),profileType);
				if (curProfile == null)
					throw new ZMException(10000, "No active profile found for" + devType + ".");

				m_objProfile = curProfile;
				if(objDevPlugin.Connect(curProfile))
					this.m_enCurConType = connectionType;
				else
				{
					objDevPlugin.Disconnect();
					throw new ZMException(10000, "Connection cannot be made for " + devType + ".");
				}				
			}
			catch(Exception ex)
			{
				// Error decoding matches the overload above, but every path uses onConnectionError
				// without a profile argument.
				if (ex != null)
					if (ex.InnerException != null)
					{
						if(ex.InnerException.InnerException != null)
						{						
							//Special Message in case of errors during dial-up (735)
							try
							{							
								int errorCode = ((ZMException)ex.InnerException.InnerException).Code;
								string statusMsg = GUIContext.ActiveLang.getString(Common.ErrorWhileCon)+" "+errorCode+": "+GUIContext.ActiveLang.getString(DUNError.getString(errorCode));
								this.onConnectionError(connectionType,statusMsg,errorCode);
							}
							catch(Exception rasExc)
							{
								GUIContext.AppBugsHandler.Log(rasExc,"CyreZo");
							}
						}
						else
						{
							try
							{
								if (ex.InnerException is ZMException) 
								{
									int errorCode = ((ZMException)ex.InnerException).Code;
									string statusMsg = GUIContext.ActiveLang.getString(Common.ErrorWhileCon)+" "+errorCode+": "+GUIContext.ActiveLang.getString(DUNError.getString(errorCode));
									this.onConnectionError(connectionType,statusMsg,errorCode);
								}
								else
								{
									int errorCode = 734;							
									string statusMsg = GUIContext.ActiveLang.getString(Common.ErrorWhileCon)+" "+errorCode+": "+GUIContext.ActiveLang.getString(DUNError.getString(errorCode));
									this.onConnectionError(connectionType,statusMsg,errorCode);
								}
							}
							catch(Exception conExc)
							{
								GUIContext.AppBugsHandler.Log(conExc,"CyreZo");
							}
						}
					}
					else
					{
						try
						{
							string statusMsg = GUIContext.ActiveLang.getString(Common.ErrorWhileCon)+".";
							this.onConnectionError(statusMsg,"Connect 25G");
						}
						catch(Exception conExc)
						{
							GUIContext.AppBugsHandler.Log(conExc,"CyreZo");
						}
					}
					// Placed after the nested if/else, so the state reset, control unlock and log
					// run for every caught exception.
					drawConStateChange("");
					System.Windows.Forms.Application.DoEvents();
					enableDisableFormControls(true);
					GUIContext.AppBugsHandler.Log(ex,"CyreZo");
				}		
		}

		/// <summary>
		/// Create the default profile for autodetecting lan is
		/// </summary>
		/// <param name="lanProfile">current lan profile</param>
		/// <returns>is valid profile or not</returns>
		private bool CreateLANProfile(ref Profile lanProfile)
		{		
			// The caller must pass a LANProfile, or the casts below throw InvalidCastException;
			// the profile is changed in place and not replaced. The fixed name and automatic
			// DNS/WINS settings are applied before validation, so the result reflects those
			// values.
			lanProfile.Name = "AutoLanProfile";
			((LANProfile)lanProfile).TCPIPInformation.DNSInformation.AutoDNSEnabled = true;
			((LANProfile)lanProfile).TCPIPInformation.WINSInformation.AutoWINSEnabled = true;

			return Profile.ValidateProfile(lanProfile);
		}

		/// <summary>
		/// Connect to lan connection.
		/// </summary>
		/// <param name="profile">Profile to connect with</param>
		internal bool ConnectLANNetwork(Profile profile)
		{
			// Connects a LAN profile through the active LAN plugin and returns the plugin's
			// result. Controls are not locked first; they are unlocked only on error. A null
			// profile is passed to the plugin unchecked.
			DevicePlugin objDevPlugin;			
			Profile curProfile;
			string devType;
			System.Type profileType = typeof(Profile);
			bool connResult = false;
			
			try
			{
				objDevPlugin = null;
				//Get connection type                
				profileType = typeof(Profile);
				devType = "";
				devType = "LAN";
				profileType = typeof(LANProfile);
				objDevPlugin = GUIFuncLib.GetActivePlugin(NetworkType.LAN);

				if (objDevPlugin == null || devType.Trim().Length == 0 )
					throw new ZMException(10000, "No active plugin found for " + devType + ".");

				// Set before Connect for in-progress events and set again on success.
				m_objProfile = profile;
				connResult = objDevPlugin.Connect(profile);
				if(connResult)
				{
					this.m_enCurConType = NetworkType.LAN;
					m_objProfile = profile;
				}
				else
				{
					objDevPlugin.Disconnect();
					throw new ZMException(10000, "Connection cannot be made for " + devType + ".");
				}
			}
			catch(Exception ex)
			{
				// Every failure, including a missing plugin, resets the state text, reports the
				// localized LAN error text with code 0, and unlocks controls; the method then
				// returns false.
				drawConStateChange("");
				onConnectionError(NetworkType.WLAN, GUIContext.ActiveLang.getString(Common.ErrorInLANCon), 0);
				this.enableDisableFormControls(true);
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}
			return connResult;
		}

		/// <summary>
		/// Connect to wireless LAN connection but no down selection will be done.
		/// </summary>
		internal void ConnectWLANNetwork()
		{
			// Connects with the stored standard WLAN profile instead of a passed one. Controls are
			// locked at the start and unlocked only on error, so on success they stay locked here.
			try
			{
				this.enableDisableFormControls(false);

				DevicePlugin objDevPlugin=null;
				Profile curProfile;
				string devType;
				System.Type profileType = typeof(Profile);
				devType = "";
				devType = "WLAN";
				profileType = typeof(WLANProfile);


				objDevPlugin = GUIFuncLib.GetActivePlugin(NetworkType.WLAN);
				if (objDevPlugin == null || devType.Trim().Length == 0 )
					throw new ZMException(10000, "No active plugin found for " + devType + ".");

				// getStdProfile("WLAN") selects the stored profile and LoadProfile reads it as a
				// WLANProfile; null throws and ends in the catch.
				curProfile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(GUIContext.DataHandler.ProfilesMgr.getStdProfile(devType),profileType);
				if (curProfile == null)
					throw new ZMException(10000, "No active profile found for" + devType + ".");

				m_objProfile = curProfile;
				// DoEvents lets the UI repaint and the indicator reset be shown before the
				// blocking Connect call.
				System.Windows.Forms.Application.DoEvents();
				this.changeIntelIndidcatorStatus(false);
				// On success the out-of-range info is told the network is not a non-broadcast
				// SSID.
				if(objDevPlugin.Connect(curProfile))
				{
					outOfraneInfo.IsNonbroadcastssid= false;
					this.m_enCurConType = NetworkType.WLAN;
				}
				else
				{
					// The user sees the access-point error box before the exception; the catch
					// then also reports a connection error with an empty message.
					objDevPlugin.Disconnect();
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.WLAN_AP_Problem), GUIContext.ActiveLang.getString(Common.ConnectWLAN), this, MessageBoxButtons.OK, MessageBoxIcon.Error);
					throw new ZMException(10000, "Connection cannot be made for " + devType + ".");
				}
			}
			catch(Exception ex)
			{			
				this.onConnectionError(NetworkType.WLAN, "", 0);
				this.enableDisableFormControls(true);
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}
		}
		
		/// <summary>
		/// Connect to wireless LAN connection.
		/// </summary>
		/// <param name="connectProfile">Profile to connect with</param> 
		internal bool ConnectWLANNetwork(Profile connectProfile)
		{		
			// Connects a given WLAN profile and returns whether the plugin connected. A null
			// profile or missing plugin throws and returns false. The finally block always unlocks
			// the controls and restores LAN icons when wired LAN is up.
			DevicePlugin objDevPlugin;		
			string devType;			
			bool connResult=false;			
			System.Type profileType = typeof(Profile);			

			try
			{
				this.enableDisableFormControls(false);

				objDevPlugin = null;
				//Get connection type                
				profileType = typeof(Profile);
				devType = "";
				devType = "WLAN";
				profileType = typeof(WLANProfile);


				objDevPlugin = GUIFuncLib.GetActivePlugin(NetworkType.WLAN);
				if (objDevPlugin == null || devType.Trim().Length == 0 )
					throw new ZMException(10000, "No active plugin found for " + devType + ".");
				if (connectProfile == null)
					throw new ZMException(10000, "No active profile found for" + devType + ".");

				m_objProfile = connectProfile;
				// Certificates are gathered before Connect. The cast means any non-WLAN profile
				// throws here and is reported as a connection error.
				this.GetX509Certificates((WLANProfile)connectProfile);
				connResult = objDevPlugin.Connect(connectProfile);
				if(connResult)
				{
					outOfraneInfo.IsNonbroadcastssid= false;
					this.m_enCurConType = NetworkType.WLAN;
				}
				else
				{
					// On failure two notices are raised: onConnectionErrorOccurred with code -1
					// and the profile, then, after the thrown exception is caught,
					// onConnectionError with an empty message.
					objDevPlugin.Disconnect();
					this.onConnectionErrorOccurred(NetworkType.WLAN,GUIContext.ActiveLang.getString(Common.WLAN_AP_Problem),-1,connectProfile);
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.WLAN_AP_Problem),this,MessageBoxButtons.OK,MessageBoxIcon.Error);
					throw new ZMException(10000, "Connection cannot be made for " + devType + ".");
				}
			}
			catch(Exception ex)
			{				
				// Reached for missing plugin, null profile, certificate errors and failed connects
				// alike; connResult is still false for all of them.
				this.onConnectionError(NetworkType.WLAN, "", 0);
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}
			finally
			{
				// Same icon restore as the GPRS/UMTS overload: a connected wired LAN keeps the
				// connected icons whatever the WLAN outcome.
				if(this.m_lanNetwork == LANStatus.Connected)
				{
					this.notifyIconMDI.Icon = GUIContext.ActiveSkin.IMAGES_CONNECTED;
					this.notifyIconMDI.Text = GUIContext.ActiveLang.getString(Common.WLAN_Connected);
					this.Icon = GUIContext.ActiveSkin.IMAGES_CONNECTED;					
					this.indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKCONNECT;
				}

				// Controls are unlocked in finally, so they are re-enabled on success as well as
				// failure, unlike ConnectWLANNetwork().
				this.enableDisableFormControls(true);
			}
			return connResult;
		}

		#endregion Network Connection Related Functions

		#endregion Utility Functions
	}
}
