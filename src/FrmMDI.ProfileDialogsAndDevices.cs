/*
 * Opens modal profile editors picked by network type and user action, routes plugin connect and
 * disconnect requests to the per-network connect methods, swaps the embedded MDI client form, and
 * drives the frame through device arrival, plugin loading and device removal. The dialog methods
 * return true only when the chosen editor closes with OK, and then also set the frame's own
 * DialogResult to OK. On arrival, DeviceDetectionStarted stops scanning, hides the frame, waits
 * about seven seconds and starts the plugins thread; onPluginsLoaded then re-enables the UI,
 * restores the window and resumes scanning. Removal is split into DeviceRemovalStarted, which
 * shows a removal window and disables controls, and DeviceRemovalCompleted, which closes it and
 * restores everything. These handlers share fields such as runningPluginsThread,
 * removeNotification, removeDeviceName and the card-removed flags under lock(this), while the
 * public methods catch and log every exception instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Runtime.Remoting;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Win;

namespace CyreZo
{
	/// <summary>
	/// This is a Frame class.
	/// </summary>
	public partial class FrmMDI : RoundForm, IGUIPluginController
	{
		#region CreateProfileDialog
		/// <summary>
		/// Instantiate Profile dailog
		/// </summary>
		public bool CreateProfileDialog( NetworkType typeOfNetwork, ref Profile profile, ref bool oneTimeConnect, ref bool setAsDefault )
		{
			try
			{
				// Starting from Cancel means a network type with no branch below shows no dialog
				// and the method returns false.
				DialogResult result = DialogResult.Cancel;

				// Declared as Form so each branch can hold a different editor; the LAN branch
				// casts back to FrmLANProf to reach its bookmark method.
				Form frmProf;
				if( typeOfNetwork == NetworkType.WLAN )
				{
					frmProf = new FrmWLANProf(profile, UserAction.New, GUIContext.ActiveLang.getString( Common.New ) );
					// setAsDefault reaches the editor only as the control Tag "NoStd", set when
					// the flag is false; the ref variable itself is not changed here.
					if( !setAsDefault )
						( ( Control ) frmProf ).Tag = "NoStd";

					// A new form starts with TopMost false, so setting it only when the preference
					// is on gives the same result as the direct assignment in the other branches.
					if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) frmProf.TopMost = true;

					// The dialog is owned by GUIContext.Instance.MainForm, not by this frame,
					// unlike ShowMDIDialog.
					result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
				}
				else if( typeOfNetwork == NetworkType.DIALUP )
				{
					frmProf = new FrmDialupProf(profile, UserAction.New, GUIContext.ActiveLang.getString( Common.New ) );

					if( !setAsDefault )
						( ( Control ) frmProf ).Tag = "NoStd";

					frmProf.TopMost = GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
					result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
				}
				else if( ( typeOfNetwork == NetworkType.GPRS ) || ( typeOfNetwork == NetworkType.UMTS ) )
				{
					// GPRS and UMTS share one editor, which is told the type as its enum name
					// string, e.g. "UMTS".
					frmProf = new FrmGPRSProf( profile, UserAction.New, GUIContext.ActiveLang.getString( Common.New ), typeOfNetwork.ToString() );
					
					if( !setAsDefault )
						( ( Control ) frmProf ).Tag = "NoStd";

					frmProf.TopMost = GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
					result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
				}
				else if( typeOfNetwork == NetworkType.CDMA )
				{
					// CDMA opens the same editor as GPRS and UMTS, passing "CDMA" as the type
					// string.
					frmProf = new FrmGPRSProf( profile, UserAction.New, GUIContext.ActiveLang.getString( Common.New ), typeOfNetwork.ToString() );
					
					if( !setAsDefault )
						( ( Control ) frmProf ).Tag = "NoStd";

					frmProf.TopMost = GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
					result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
				}
				else if( typeOfNetwork == NetworkType.LAN )
				{
					// The LAN branch ignores setAsDefault and marks the profile as a bookmark
					// before the dialog opens, so the profile keeps that mark even if the user
					// cancels; a profile that is not a LANProfile makes the cast throw, which is
					// logged and gives false.
					frmProf = new FrmLANProf(profile, UserAction.New, GUIContext.ActiveLang.getString( Common.New ) );

					((LANProfile)profile).Extension.IsBookmarkProfile = true;
					((FrmLANProf)frmProf).EnableDisableBookmark(true);

					frmProf.TopMost = GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
					result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
				}

				// Only an OK close counts as success; Cancel or any other result falls through to
				// false.
				if( result == DialogResult.OK )
				{
					this.DialogResult = DialogResult.OK;
					return true;
				}
			}
			catch ( Exception ex ) 
			{
                // After logging, control drops to the final return, so any failure reads as false
                // to the caller.
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}

			return false;
		}
		#endregion
		#region CreateProfileDialog(action
		/// <summary>
		/// Shows profile dialog
		/// </summary>
		public bool CreateProfileDialog( UserAction action, NetworkType typeOfNetwork, ref Profile profile, ref bool oneTimeConnect, ref bool setAsDefault )
		{
			try
			{
				DialogResult result = DialogResult.Cancel;

				// The action picks the editor mode; the "NoStd" tag is applied only for New, since
				// Edit and View never look at setAsDefault.
				if( typeOfNetwork == NetworkType.WLAN )
				{
					if( action == UserAction.New )
					{
						Form frmProf = new FrmWLANProf(profile, UserAction.New, GUIContext.ActiveLang.getString( Common.New ) );

						if( !setAsDefault )
							( ( Control ) frmProf ).Tag = "NoStd";

						if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) frmProf.TopMost = true;

						result = frmProf.ShowDialog( GUIContext.Instance.MainForm );

					}
					else if( action == UserAction.Edit || action == UserAction.UserDefineFromPredefined )
					{
						// UserDefineFromPredefined is opened in Edit mode with the Edit caption,
						// so the editor cannot tell it apart from a plain edit.
						Form frmProf = new FrmWLANProf(profile, UserAction.Edit, GUIContext.ActiveLang.getString( Common.Edit ) );
						if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) frmProf.TopMost = true;
						result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
					}
					else if( action == UserAction.View )
					{
						Form frmProf = new FrmWLANProf(profile, UserAction.View, GUIContext.ActiveLang.getString( Common.View ) );
						if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) frmProf.TopMost = true;
						result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
					}
				}
				else if( typeOfNetwork == NetworkType.DIALUP )
				{
					// LAN has no branch in this overload, so a LAN request returns false without
					// showing anything.
					if( action == UserAction.New )
					{
						Form frmProf = new FrmDialupProf(profile, UserAction.New, GUIContext.ActiveLang.getString( Common.New ) );

						if( !setAsDefault )
							( ( Control ) frmProf ).Tag = "NoStd";

						if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) frmProf.TopMost = true;

						result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
					}
					else if( action == UserAction.Edit )
					{
						// Here only Edit matches, so UserDefineFromPredefined for a dial-up
						// profile leaves result at Cancel and the method returns false.
						Form frmProf = new FrmDialupProf(profile, UserAction.Edit, GUIContext.ActiveLang.getString( Common.Edit ) );
						if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) frmProf.TopMost = true;
						result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
					}
					else if( action == UserAction.View )
					{
						Form frmProf = new FrmDialupProf(profile, UserAction.View, GUIContext.ActiveLang.getString( Common.View ) );
						if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) frmProf.TopMost = true;
						result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
					}
				}
				else if( ( typeOfNetwork == NetworkType.GPRS ) || ( typeOfNetwork == NetworkType.UMTS ) )
				{
					if( action == UserAction.New )
					{
						Form frmProf = new FrmGPRSProf( profile, UserAction.New, GUIContext.ActiveLang.getString( Common.New ), typeOfNetwork.ToString() );

						if( !setAsDefault )
							( ( Control ) frmProf ).Tag = "NoStd";

						if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) frmProf.TopMost = true;
						result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
					}
					else if( action == UserAction.Edit || action == UserAction.UserDefineFromPredefined )
					{
						Form frmProf = new FrmGPRSProf( profile, UserAction.Edit, GUIContext.ActiveLang.getString( Common.Edit ), typeOfNetwork.ToString() );
						if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) frmProf.TopMost = true;
						result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
					}
					else if( action == UserAction.View )
					{
						Form frmProf = new FrmGPRSProf( profile, UserAction.View, GUIContext.ActiveLang.getString( Common.View ), typeOfNetwork.ToString() );
						if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) frmProf.TopMost = true;
						result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
					}
				}
				else if( typeOfNetwork == NetworkType.CDMA )
				{
					if( action == UserAction.New )
					{
						Form frmProf = new FrmGPRSProf( profile, UserAction.New, GUIContext.ActiveLang.getString( Common.New ), typeOfNetwork.ToString() );

						if( !setAsDefault )
							( ( Control ) frmProf ).Tag = "NoStd";

						if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) frmProf.TopMost = true;
						result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
					}
					else if( action == UserAction.Edit )
					{
						// As with dial-up, CDMA accepts only Edit here; UserDefineFromPredefined
						// shows no dialog and returns false.
						Form frmProf = new FrmGPRSProf( profile, UserAction.Edit, GUIContext.ActiveLang.getString( Common.Edit ), typeOfNetwork.ToString() );
						if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) frmProf.TopMost = true;
						result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
					}
					else if( action == UserAction.View )
					{
						Form frmProf = new FrmGPRSProf( profile, UserAction.View, GUIContext.ActiveLang.getString( Common.View ), typeOfNetwork.ToString() );
						if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) frmProf.TopMost = true;
						result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
					}
				}

				if( result == DialogResult.OK )
				{
					this.DialogResult = DialogResult.OK;
					return true;
				}
			}
			catch ( Exception ex ) 
			{
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}

			return false;
		}
		#endregion
		#region ViewProfileDialog
		/// <summary>
		/// Shows profile dialog
		/// </summary>
		public bool ViewProfileDialog( NetworkType typeOfNetwork, ref Profile profile )
		{
			try
			{
				DialogResult result = DialogResult.Cancel;

				// Only WLAN, DIALUP and LAN are viewable here; GPRS, UMTS and CDMA return false
				// without a dialog. The separate ifs act like else-if because a type matches at
				// most one of them.
				if( typeOfNetwork == NetworkType.WLAN )
				{
                    Form frmProf = new FrmWLANProf(profile, UserAction.View, GUIContext.ActiveLang.getString(Common.View));
					if (GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop) frmProf.TopMost = true;
					result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
				}
				if( typeOfNetwork == NetworkType.DIALUP )
				{
					Form frmProf = new FrmDialupProf(profile, UserAction.View, GUIContext.ActiveLang.getString( Common.View ) );
					if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) frmProf.TopMost = true;
					result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
				}
				if( typeOfNetwork == NetworkType.LAN )
				{
                    Form frmProf = new FrmLANProf(profile, UserAction.View, GUIContext.ActiveLang.getString(Common.View));
					if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) frmProf.TopMost = true;
					result = frmProf.ShowDialog( GUIContext.Instance.MainForm );
				}

				if( result == DialogResult.OK )
				{
					this.DialogResult = DialogResult.OK;
					return true;
				}
			}
			catch ( Exception ex ) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }

			return false;
		}
		#endregion
		public void DisconnectViaPlugin()
		{
			try
			{
				// Wrapped so that a failure in Disconnect is logged rather than passed back to the
				// plugin that asked for it.
				Disconnect();
			}
			catch( Exception ex ) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
		}
		/// <summary>
		/// Connects via plugin when device config is not changed
		/// </summary>
		/// <returns>true=Connected</returns>
		public bool ConnectViaPlugin( NetworkType typeOfNetwork, Profile profile )
		{            
			// Stays false for any network type not listed below.
			bool returnValue = false;
			try
			{
                if (typeOfNetwork == NetworkType.WLAN)
                {
                    returnValue = ConnectWLANNetwork(profile);
                }
                else if (typeOfNetwork == NetworkType.DIALUP)
                {
                    returnValue = ConnectDialupNetwork(profile);
                }
                else if (typeOfNetwork == NetworkType.LAN)
                {
                    returnValue = ConnectLANNetwork(profile);
                }
                else if ((typeOfNetwork == NetworkType.GPRS) ||
                         (typeOfNetwork == NetworkType.UMTS) ||
                         (typeOfNetwork == NetworkType.CDMA))
                {
                    // All three cellular types share one connect routine.
                    returnValue = Connect25Gn3GNetwork(profile);
                }
			}
			catch( Exception ex ) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
			finally
			{
			}

			return returnValue;
		}
		/// <summary>
		/// Connects via plugin when device config is not changed 
		/// Used for Nonbroadcast
		/// </summary>
		public bool ConnectViaPlugin( NetworkType typeOfNetwork, Profile[] profiles )
		{
			bool returnValue = false;
			try
			{
				// The profile-array overload only handles WLAN; any other type returns false.
				if( typeOfNetwork == NetworkType.WLAN )
				{
					// m_isNonbroadcastRunning is raised just before and lowered just after the
					// array connect, so it is true only while that call runs.
					m_isNonbroadcastRunning = true;
					returnValue = ConnectWLANNetwork( profiles );
					m_isNonbroadcastRunning = false;
				}
			}
			catch( Exception ex )
			{ 
                GUIContext.AppBugsHandler.Log(ex, "CyreZo"); 
			}
			finally
			{
			}

			return returnValue;
		}

		/// <summary>
		/// Shows a form as the current MDI client
		/// </summary>
		public void ShowMDIClient( Form mdiClient )
		{
			try
			{
				// The match is by Name, so a different instance with the same Name as the current
				// client is also ignored; on the first call m_objLastMDIClient is null and the
				// check is skipped.
				if( m_objLastMDIClient != null && mdiClient.Name == m_objLastMDIClient.Name )
					return;

				// A null form also fails this type test, so it ends in the ApplicationException
				// below, which the catch logs.
				if( mdiClient is MDIClientForm )
				{
					MDIClientForm client = ( MDIClientForm ) mdiClient;
					// The new client is parented before the previous one is hidden, and is tracked
					// only after hideLastMDIClient has dealt with the old reference.
					client.MdiParent = this;
					hideLastMDIClient();
					m_objLastMDIClient = client;
					// The frame supplies dimensions to the client on request and learns when it
					// closes through these two handlers.
					client.GetDimensions += new MDIClientGetDimensionsHandler( OnGetDimensions );
					client.Closing += new CancelEventHandler( OnMDIClientClosing );
					client.FormBorderStyle = FormBorderStyle.None;
					client.Show();
					// The embedded panel is hidden while an MDI client is shown in its place.
					flexPanelContainer.Visible = false;
				}
				else
					throw new ApplicationException( "Invalid type reference to MDI client." );
			}
			catch( Exception ex ) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
		}

		/// <summary>
		/// Shows a modal dialog owned by the frame
		/// </summary>
		public void ShowMDIDialog( Form mdiDialog )
		{
			try
			{
				if( mdiDialog != null )
				{
					// A null dialog is ignored; otherwise it follows the always-on-top preference
					// and is owned by this frame.
					mdiDialog.TopMost = GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
					mdiDialog.ShowDialog( this );
				}
			}
			catch( Exception ex ) { GUIContext.AppBugsHandler.Log(ex, "CyreZo"); }
		}

		private void DeviceDetectionStarted( int Code, String Message )
		{
            int counter = 0;
			GUIContext.AppBugsHandler.Log("MDI DeviceDetectionStarted -D " + Message + " " + Code.ToString(), "Start Opening Device ");
			lock( this )
			{
				// runningPluginsThread stops a second arrival event from starting the sequence
				// again while plugins are still loading; onPluginsLoaded clears it.
				if( runningPluginsThread == false )
				{
					NetworkManager.Instance.StopScanning();
					GUIContext.AppBugsHandler.Log( LogInfoLevel.LogAlways, "Disabling notification menus.", "CyreZo" );
					DisableNotificationMenus();
                    // Cleared here so onPluginsLoaded runs the full initialization path for this
                    // arrival unless something sets it again before plugins finish loading.
                    blnNoInitializationAfterHibernation = false;
                    wlanCardRemoved = cellularCardRemoved = false;
					// Lets pending window messages run so the disabled menus and hidden windows
					// take effect before the wait.
					Application.DoEvents();
					runningPluginsThread = true;
				    isDeviceEvent = true;
					logsForm.Hide();
					this.Hide();
					isMDIUP = false;
					notifyIconMDI.Text = GUIFuncLib.ActiveLang.getString( Common.Label_DeviceDetected );
					GUIContext.AppBugsHandler.Log( LogInfoLevel.LogAlways, "Raising Device Detected Notification...", "CyreZo" );
					showNotification("Device Detected. The initialization process can take several minutes.");

					// Seven one-second sleeps give about seven seconds of delay while DoEvents
					// keeps the UI thread pumping. The lock stays held, but lock is re-entrant, so
					// handlers that DoEvents runs on this same thread can still lock(this).
					for( counter = 0; counter < 7; counter ++ )
					{
                        Application.DoEvents();
						Thread.Sleep(1000);
					}

					GUIContext.AppBugsHandler.Log( LogInfoLevel.LogAlways, "Resuming device plugins threads..", "CyreZo" );
					notifyIconMDI.Text = GUIFuncLib.ActiveLang.getString( Common.Label_LoadingZMDevice );
					// Starts the plugins thread, then subscribes onPluginsLoaded so the frame
					// carries on when it raises PluginsLoaded.
					GUIContext.RunPluginsThread();
					GUIContext.ThreadOfPlugins.PluginsLoaded += new EventHandler( onPluginsLoaded );
					GUIContext.AppBugsHandler.Log( LogInfoLevel.LogAlways, "Raising Loading ZM Device Plugin Notification...", "CyreZo" );
					showNotification("Loading ZM Device Plug-in",7);
					hookToPluginsEvents();
				}
			}
		}

		private void onPluginsLoaded( object sender, EventArgs e )
		{
			lock( this )
			{
                Application.DoEvents();
				// Clearing this flag allows the next device arrival to run DeviceDetectionStarted
				// again.
				runningPluginsThread = false;

				arrivedDeviceName = PluginsManager.Instance.ArrivedDeviceName;
				GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Inside OnPluginsLoaded with blnNoInitializationAfterHibernation set to " + blnNoInitializationAfterHibernation.ToString(), "CyreZo");
                // When blnNoInitializationAfterHibernation is true, the initializing notice, the
                // device monitor start, the window restore and the SIM checks below are all
                // skipped.
                if (!blnNoInitializationAfterHibernation)
                {
                    if (!unsupportedCardDetected)
                    {
                        // Devices whose name contains "agere systems" or "ibm integrated",
                        // case-insensitively, get no "Initializing" balloon, though the monitor
                        // thread still starts.
                        if (arrivedDeviceName.ToLower().IndexOf("agere systems") < 0 && arrivedDeviceName.ToLower().IndexOf("ibm integrated") < 0)
                        
                        {
                            notifyIconMDI.Text = GUIFuncLib.ActiveLang.getString(Common.Label_InitializingDevice);
                            showNotification("Initializing " + arrivedDeviceName + "....");
                        }
                        unsupportedCardDetected = false;
                    }

                    //Start PluginsManager Thread to monitor device state
                    PluginsManager.Instance.StartDeviceMonitorThread();
                    // Cleared only on the full path, so after a normal arrival the isDeviceEvent
                    // check further down is skipped; on the other path the flag keeps its value
                    // and may resume NetworkManager scanning.
                    isDeviceEvent = false;
                }

				if( GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop )
					this.TopMost = true;

                GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Events hooking with device plugins.", "CyreZo");
				// The event hooks are attached again once the plugins have loaded, after the same
				// call in DeviceDetectionStarted.
				hookToPluginsEvents();

				hookToDeviceRelatedEvents();

                Application.DoEvents();
				enableDisableFormControls(true);

				if( m_objFrmConnectivity != null )
					m_objFrmConnectivity.EnableConnctivityOption(true);

				EnableNotificationMenus();				
                
                GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Application Appearing after - Hibernation/Standby.", "CyreZo");
                if (!blnNoInitializationAfterHibernation)
                {
                    this.WindowState = FormWindowState.Normal;
                    restoreFormState();
                    isMDIUP = true;
                }
                if (m_objFrmConnectivity != null)
                {
                    // Network scanning through the network handler resumes only when a
                    // connectivity form exists.
                    GUIContext.NetworkHandler.ResumeScanning();
                    GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Resume Network scanning after- Hibernation/Standby.", "CyreZo");
                }
                GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Application Ready to use after - Hibernation/Standby.", "CyreZo");
                blnDisableDisplay = false;
                
                if (isDeviceEvent)
                {
                    GUIContext.AppBugsHandler.Log(LogInfoLevel.Info, "Resume Network Scanning..", "CyreZo");
                    NetworkManager.Instance.ResumeScanning();
                }

                if (!blnNoInitializationAfterHibernation)
                {
                    // SIM presence and state are checked only on the full initialization path.
                    CheckSIMPresence();
                    CheckSimState();
                }

                GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Enabling MDI Form Controls.", "CyreZo");
				enableDisableFormControls( true );
				
				// Swaps the tray tooltip from the detection and loading labels back to the version
				// text, marking the end of the sequence.
				notifyIconMDI.Text = GUIFuncLib.getZMVersion();
			}
		}

		private void DeviceDetectionCompleted( int Code, String Message )
		{
			lock( this )
			{
			}
		}

		private void DeviceRemovalStarted( int Code, String Message )
		{
			Application.DoEvents();
			lock(this)
			{
				// Messages naming "ibm", "agere" or "intel", case-insensitively, skip the removal
				// window entirely and go straight to DeviceRemovalCompleted, which for them only
				// restarts the device monitor thread.
				if( (Message.ToLower().IndexOf("ibm") >= 0)
					|| (Message.ToLower().IndexOf("agere")>=0)
					|| (Message.ToLower().IndexOf("intel") >= 0)
					)
				{
					DeviceRemovalCompleted(Code, Message);
					return;
				}
				Application.DoEvents();
				// The scanning state is saved to the isScanning field before scanning is stopped
				// for the removal.
				isScanning = NetworkManager.Instance.IsScanning;
				if (isScanning)
				{
					GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways,"Stopping Network Scanning for device removal process.","CyreZo");
					NetworkManager.Instance.StopScanning();
				}
				DisableNotificationMenus();
				// The removal window is created only once; further Started events while it is open
				// only stop scanning and disable menus, and DeviceRemovalCompleted closes it and
				// sets it back to null.
				if (removeNotification == null)
				{
					wlanCardRemoved = cellularCardRemoved = true;

					GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways,"Raising device removal notification.","CyreZo");
					
					removeNotification = new DeviceRemovalNotification(
						"Removing Device....",
						"Device Removal Notification"
						);
					// Owned by the frame and kept on top so it stays visible while the frame's
					// controls are disabled.
					removeNotification.Owner = this;
					removeNotification.TopMost = true;
					removeNotification.Show();	
					Application.DoEvents();

					GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Disabling MDI form controls for start device removal.","CyreZo");
					enableDisableFormControls(false);

					if( m_objFrmConnectivity != null )
					{
						GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Disabling connectivity form controls for start device removal.","CyreZo");
						m_objFrmConnectivity.EnableConnctivityOption(false);
					}
					
					notifyIconMDI.Text = GUIContext.ActiveLang.getString( Common.Notify_RemovingDevice );
					runningPluginsThread = false;
					Application.DoEvents();

                    // A blank message keeps the previous name, which is null after a completed
                    // removal; "Removed / Un-plugged" is then shown with no device name, since
                    // concatenating null adds nothing.
                    if (Message.Trim() != "")
                        removeDeviceName = Message;
				}

			}
		}

		private void DeviceRemovalCompleted( int Code, String Message )
		{
			// Uses the same vendor test as DeviceRemovalStarted; on this path no lock is taken and
			// only the device monitor thread is restarted.
			if( (Message.ToLower().IndexOf("ibm") >= 0) || (Message.ToLower().IndexOf("agere")>=0) || (Message.ToLower().IndexOf("intel") >= 0) )
				PluginsManager.Instance.StartDeviceMonitorThread();
			else
			{

				lock (this)
				{
					//the access points of a removed WLAN card go with it
					if( GUIFuncLib.GetActivePlugin(NetworkType.WLAN) == null )
						wlanNetworks = null;
					// Connectivity options and NetworkManager scanning come back only when a
					// connectivity form exists.
					if( m_objFrmConnectivity != null )
					{
						m_objFrmConnectivity.EnableConnctivityOption(true);
						NetworkManager.Instance.ResumeScanning();
					}
					runningPluginsThread = false;
					Application.DoEvents();

					GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways,"Raised successfully device removed notification.","CyreZo");
					showNotification(this.removeDeviceName+" Removed / Un-plugged");

					// Closing and nulling the window lets the next DeviceRemovalStarted create a
					// fresh one.
					if( removeNotification != null )
					{
						removeNotification.Close();
						removeNotification = null;
					}

					//Start PluginsManager Thread to monitor device state
					PluginsManager.Instance.StartDeviceMonitorThread();
					hookToPluginsEvents();
					hookToDeviceRelatedEvents();

					GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Enabling MDI form controls after complete device removal.","CyreZo");
					enableDisableFormControls( true );
					EnableNotificationMenus();
					
					notifyIconMDI.Text = GUIFuncLib.getZMVersion();
					// The stored name is cleared so a later removal with a blank message shows no
					// stale name.
					removeDeviceName = null;
					cellularCardRemoved = false;
					// The settings menu is set with false here, the reverse of the true passed
					// after successful initialization in onDeviceInitialized.
					this.checkSettingsMenu(false);
				}
			}

		}



		private void onDeviceInitialized( NetworkType network, int code, string message )
		{
			try
			{
				GUIContext.AppBugsHandler.TraceMessage("Device initialization activity occurred, Network: " + network.ToString() + " Code: " + code.ToString() + " Message: " + message);


				// On success the file and settings menus get true; for GPRS or UMTS the bands
				// submenu is built only when an active plugin implements IBandSelection, which
				// CDMA never checks.
				if( code == MessageType.InitializationSucceed ) 
				{
					checkFileMenu(true);
					checkSettingsMenu(true);
					if( ( network == NetworkType.GPRS )	|| ( network == NetworkType.UMTS ) )
					{
						DevicePlugin plugin = GUIFuncLib.GetActivePlugin( typeof( IBandSelection ) );
			
						if( plugin != null )
							createBandsSubmenu();
					}
				}
				else if( code == MessageType.DeviceConfigurationChanged )
				{
                    // doubleCode drops every second DeviceConfigurationChanged: a cellular event
                    // stores the code and runs the SIM check, the next one resets it to 0 and
                    // returns, and the one after is handled again. A non-cellular event can be the
                    // one dropped if a cellular event came just before it.
                    if (doubleCode == MessageType.DeviceConfigurationChanged)
                    {
                        doubleCode = 0;
                        return;
                    }

                    if( (network == NetworkType.UMTS)
                        || (network == NetworkType.GPRS) || network == NetworkType.CDMA
                        )
					{
						// Only cellular networks store the code and clear the configuring flags
						// before the SIM presence check.
						doubleCode = code;
						isDeviceConfiguring = false;
						flagForGPRSOnly = false;
						CheckSIMPresence();
					}
				}
				else if( code == MessageType.DeviceConfigurationCompleted )
				{
					if( ( network == NetworkType.UMTS ) )
					{
					}
				}
			}
			catch( Exception ex )
			{
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}

	}
}
