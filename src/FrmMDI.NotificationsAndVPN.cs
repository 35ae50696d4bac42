/*
 * This part of the main MDI form shows pop-up notifications, reacts to device events, keeps the
 * toolbar, tray icon and status indicators up to date, drives the VPN connection, and imports WLAN
 * and dial-up profiles from text. A VPN request goes through controlVPN to connectVPN or
 * disconnectVPN; both go through cleanupVPN and the m_objVPNMgr field, and results come back
 * through the onVPNStateChanged event, which moves to the UI thread and updates the indicator and
 * the connectivity form. drawConStateChange maps state strings to the progress label and can be
 * called from any thread. Profile import runs ImportProfiles, then ImportProfile for each text,
 * then the recursive reflection walk in UpdateProfileInformation; these share the profile, o,
 * stack and hashData fields, so calls must not overlap.
 */
using Infragistics.Win.UltraWinGrid;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Menus;


using System;
using System.ServiceProcess;
using System.IO;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Reflection;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace CyreZo
{
	public partial class FrmMDI : RoundForm, IGUIPluginController
	{
		#region GUI Functions

        #region Notification Window Functions
        /* The method shows a notification window with given text and diaplay time */
		private void showNotification(string text, int displayTime)
		{
			// A new window is built on each call and disposed once Notify returns, so the shared
			// notificationWindow field is non-null only while a notification is in progress.
			try
			{
                // Pending window messages are processed before the new window is built, so queued
                // repaints and input are handled first.
                Application.DoEvents();
				notificationWindow = new ZMNotificatioWindow(false);
				notificationWindow.NotificationImage = GUIContext.ActiveSkin.IMAGES_NOTIFICATION_IMAGE;
				notificationWindow.ClockState = ZMNotificatioWindow.ClockStates.None;
				notificationWindow.Notify(" ", text, displayTime);
				notificationWindow.Dispose();
				notificationWindow = null;
			}
			catch(Exception)
			{
				// Any failure, from the skin image or from Notify, disposes the window and clears
				// the field; the exception is swallowed.
				if(notificationWindow!=null)
				{
                    notificationWindow.Dispose();
					notificationWindow = null;
				}
			}
		}
        /* The method shows a status notification window with the transport and VPN details */
		private void showStatusNotification(string transportName, string transportDuration, string IntelVpnName, string IntelVpnDuratino)
		{
			try
			{
				// The Status menu item is disabled while the status window is up, and the finally
				// block turns it back on even if building or showing the window throws.
				menuItemStatus.Enabled = false;
				notificationWindow = new ZMNotificatioWindow(true);
				notificationWindow.NotificationImage = GUIContext.ActiveSkin.IMAGES_STATUS_NOTIFICATION;
				notificationWindow.ClockState = ZMNotificatioWindow.ClockStates.None;
				notificationWindow.DisplayStatus(transportName, transportDuration, IntelVpnName, IntelVpnDuratino, 10);
                notificationWindow.Dispose();
				notificationWindow = null;
			}
			catch(Exception)
			{
				if(notificationWindow!=null)
				{
                    notificationWindow.Dispose();
					notificationWindow = null;
				}
			}
			finally{menuItemStatus.Enabled = true;}

		}
        #endregion

		#region Device Management Event Functions
        
		/* This function is called when Unsupported card is found */
        private void UnsupportedCardFound(string Message)
        {
            try
            {
                // While this flag is true, CheckSIMPresence returns at once. It is cleared at the
                // end of this handler, but if an earlier step throws, the empty catch leaves it
                // set.
                unsupportedCardDetected = true;
                restoreFormState();
                showNotification(Message,5);
                notifyIconMDI.Text = GUIFuncLib.getZMVersion();
                isDeviceEvent = false;
                // Invoke runs the call on the form's UI thread and waits for it to finish, so the
                // flag below is cleared only after that call returns.
                m_CurrentForm.Invoke(new MethodInvoker(m_CurrentForm.ShowSupportedDevicesPage));
                unsupportedCardDetected = false;
            }
            catch { }
        }
        /* This function is called when device failed to install */
        private void UninstalledDeviceFound(string Message)
        {
            try
            {
                // Unlike UnsupportedCardFound, this path does not restore the form or change any
                // flags; it only notifies and opens the devices page.
                showNotification(Message, 5);
                m_CurrentForm.Invoke(new MethodInvoker(m_CurrentForm.ShowSupportedDevicesPage));
            }
            catch { }
        }
        /* This function is called to show the supported devices form */
        public void ShowSupportedDevicesPage()
        {
            // The form is restored first so the modal dialog has a visible owner. TopMost is
            // copied from this form so a top-most MDI window does not hide the dialog, and
            // ShowDialog blocks until the user closes it.
            restoreFormState();

            supportedDevices = new frmSupportedDevices();
            supportedDevices.TopMost = TopMost;
            supportedDevices.ShowDialog(this);
        }
		/* This function is called when Usupported card is removed, notify the user */
        private void UnsupportedCardRemoved(string Message)
        {
            // A removal message that contains either of two fixed vendor substrings, matched
            // case-insensitively through ToLower, is ignored completely: no flag, icon text or
            // control state changes.
            if (Message.ToLower().IndexOf("ibm integrated") >= 0 || Message.ToLower().IndexOf("agere systems") >= 0)
                return;
			unsupportedCardDetected = false;
            showNotification(Message);
			notifyIconMDI.Text = GUIFuncLib.getZMVersion();
			isDeviceEvent = false;
            // An open removal notification is closed before the device monitor thread is started
            // again, then disposed and cleared.
            if (removeNotification != null)
            {
                removeNotification.Close();
                PluginsManager.Instance.StartDeviceMonitorThread();
                removeNotification.Dispose();
                removeNotification = null;
            }
			// The connectivity option is re-enabled only when the connectivity form exists.
			enableDisableFormControls(true);
			if(m_objFrmConnectivity!=null)
				m_objFrmConnectivity.EnableConnctivityOption(true);
        }
        #endregion

		#region MDI Form Events
		/* This methods are called when MDI is moved*/
		private void FrmMDI_Move( object sender, EventArgs e )
		{   
			// Setting TopMost to true and then to the AlwaysOnTop preference raises the logs
			// window, then leaves it top-most only if that preference is set. The logs window is
			// then docked under this form: its top edge is set to this form's Bottom and its left
			// edge to this form's Left.
			if(allowMove && logsForm != null)
			{
				logsForm.TopMost = true;
				logsForm.TopMost = GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
                logsForm.ParentTop = Bottom;
                logsForm.ParentLeft = Left;
                logsForm.Left = Left;
                logsForm.Top = Bottom;
			}
		}
		#endregion

		#region GUI Medthods
		/* This method resets the form button as per the connection status*/
		private void ResetToolbarButtons()
		{
            // The ON and OFF images are both set to the OFF image, so each button looks off
            // whatever its toggle state.
            imgButtonFindAccess.ImageOn = imgButtonFindAccess.ImageOff = GUIContext.ActiveSkin.IMAGES_ZM_LOCATOROFF;
            imgButtonConnect.ImageOn = imgButtonConnect.ImageOff = GUIContext.ActiveSkin.IMAGES_CONNECTOFF;
            imgButtonSupport.ImageOn = imgButtonSupport.ImageOff = GUIContext.ActiveSkin.IMAGES_SUPPORT_OFF;
            imgButtonSkype.ImageOn = imgButtonSkype.ImageOff = GUIContext.ActiveSkin.IMAGES_SKYPE_OFF;

			this.imgButtonSupport.ForeColor = System.Drawing.Color.Black;
			this.imgButtonConnect.ForeColor = System.Drawing.Color.Black;
			this.imgButtonFindAccess.ForeColor = System.Drawing.Color.Black;
			this.imgButtonSkype.ForeColor = System.Drawing.Color.Black;

			// Refresh forces an immediate repaint so the new images and black captions appear
			// without waiting for the next paint cycle.
			this.imgButtonSupport.Refresh();
			this.imgButtonConnect.Refresh();
			this.imgButtonFindAccess.Refresh();
			this.imgButtonSkype.Refresh();
		}
		/* This method checks for the presence of SIM, Takes action accordingly */
		private void CheckSIMPresence()
		{
            DevicePlugin activeNetPlugin = null;
            // Nothing is changed while an unsupported card is being handled.
            if (unsupportedCardDetected)
                return;
			activeNetPlugin = GUIFuncLib.GetActivePlugin(typeof(ISIM));
			activeNetPlugin = GUIFuncLib.GetActivePlugin(NetworkType.GPRS);
			// Only the plugin found for NetworkType.GPRS decides the result here, and it is cast
			// to ISIM to read the SIM state.
			if(activeNetPlugin != null)
			{
				// With no SIM, the settings menu and SMS indicator are turned off. The no-SIM
				// message is shown only when not in GPRS-only mode, not already configuring and
				// the MDI is up, and isDeviceConfiguring is then set so later calls do not show it
				// again.
				if(!((ISIM)activeNetPlugin).SIMStatus.getStatus(SIMStateType.SIM))
				{
					checkSettingsMenu(false);
					indicatorSMS.Visible = false;
					if(flagForGPRSOnly)
						return;

					if(isDeviceConfiguring)
						return;
					if(isMDIUP)
					{
						Current.Invoke(new MethodInvoker(Current.ShowNoSIMMessage));
						isDeviceConfiguring = true;
					}
				}
				else
				{
					checkSettingsMenu(true);
					indicatorSMS.Visible = true;
					// disableforPUK works once: it keeps the menu and indicator off for this call
					// and is then cleared, so the next call with a SIM present enables them.
					if(disableforPUK)
					{
						checkSettingsMenu(false);
						indicatorSMS.Visible = false;
					}
					disableforPUK = false;
				}
			}
			else
			{
				checkSettingsMenu(false);
				indicatorSMS.Visible = false;
			}
		}
		/* This method stops the sms thread*/
		private void StopSMSThread(bool blnStop)
		{
			if(blnStop)
			{
				// Plugin task 800 gets the single parameter "STOPSMSTHREAD"; a false argument does
				// nothing.
				int nTaskName = 800;
				object[] parameters = new object[1];
				parameters[0] = "STOPSMSTHREAD";
                PerformPluginAct(nTaskName, parameters);
			}
		}
		/* This method is used to show connected LAN */
		internal void ShowLANConnected(bool isconnect)
		{
			try
			{
				// Icons are compared by reference, so the update runs only when the connected icon
				// is not already set. A false argument changes nothing; it does not switch back to
				// a disconnected icon.
				if (isconnect && Icon != GUIContext.ActiveSkin.IMAGES_CONNECTED)
				{
					Icon = GUIContext.ActiveSkin.IMAGES_CONNECTED;
					notifyIconMDI.Icon = GUIContext.ActiveSkin.IMAGES_CONNECTED;
					notifyIconMDI.Text = GUIContext.ActiveLang.getString(Common.WLAN_Connected);
					indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKCONNECT;
				}
			}
			catch(Exception exp)
			{
				GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
		}

		public bool ConnectMauiVPN(string TunnelName)
		{
			return true;
		}
		/* This method checks for enabling wlan radio menu, fetches wlan radio plugin*/
		private void CheckWLANRadio()
		{
			GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Fetching WLAN Device Plugin","CyreZo");
            DevicePlugin plugin = GUIFuncLib.GetActivePlugin(NetworkType.WLAN);
			if(plugin !=null)
			{
				GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Setting WLAN Radio","CyreZo");
																		
				// The radio menu is disabled while the LAN status is WirelessLAN or Activating.
				// Its caption offers the opposite of the radio's current state: an enabled radio
				// shows the radio-off text.
				if(m_lanNetwork == LANStatus.WirelessLAN
					|| m_lanNetwork == LANStatus.Activating)
					menuCommandWLANRadio.Enabled = false;
				else
					menuCommandWLANRadio.Enabled = true;	
				if(((IRadio)plugin).Enabled)
					menuCommandWLANRadio.Text = GUIContext.ActiveLang.getString(Common.MenuMessages_WLANRadioOff);
				else
					menuCommandWLANRadio.Text = GUIContext.ActiveLang.getString(Common.MenuMessages_WLANRadioOn);
			}
			else
			{
				GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "WLAN Device Plugin not found","CyreZo");
				menuCommandWLANRadio.Enabled = false;
			}
		}
		/* This method changes the VPN indicator and its tool tip */
		private void changeIntelIndidcatorStatus(bool data)
		{
			// Uses the same two images as changeIndidcatorStatus but different tooltip wording.
			if(data) 
			{
				indicatorIntel.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_ZMCONNECT;
				toolTipMDI.SetToolTip(indicatorIntel, "Connected to VPN Network");
			}
			else
			{
				indicatorIntel.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_INTEDISCONNECT;
				toolTipMDI.SetToolTip(indicatorIntel, "Not Connected to VPN Network");
			}
		}
		/* This method close popup message boxes (if any) on MDI Form*/
		private void CloseForegroundWindows()
		{
			// Every running process with this fixed name is found; with none, nothing is done.
			Process[] procs = Process.GetProcessesByName("ZMClient");
			if(procs.Length == 0)
				return;
			foreach (Process proc in procs)
				CloseWindows(proc);
		}
		/* This method iterates till all Thread Windows are checked and passed on for final windows close resolution */
		protected void CloseWindows(Process p)
		{
			int hwnd;
			GUIWin32Lib.EnumThreadProc methodCallBack;
			foreach (ProcessThread pt in p.Threads)
			{
				// The value passed to EnumThreadWindows is the thread id, so only windows owned by
				// that thread are visited.
				hwnd = pt.Id;
					
				// A new callback delegate is made for each thread; the callback returns true, so
				// the enumeration keeps going through all of the thread's windows.
				methodCallBack = new GUIWin32Lib.EnumThreadProc( MyEnumThreadWindowsProc );
				GUIWin32Lib.EnumThreadWindows( hwnd, methodCallBack, IntPtr.Zero );	
			}
		}
		
		bool MyEnumThreadWindowsProc( IntPtr hwnd, IntPtr lParam )
		{
			GUIWin32Lib.STRINGBUFFER windowtext;
			// The caption is read into a buffer of up to 256 characters; windows with an empty
			// caption are skipped and the enumeration continues.
			GUIWin32Lib.GetWindowText( hwnd, out windowtext, 256 );
			string windowTextName = windowtext.szText;
			if ( windowTextName.Length==0 )
				return true;
			GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Closing Window Captioned " + windowTextName,"CyreZo");
			// SendMessage waits until the target window has handled the SC_CLOSE command, so each
			// window is closed in turn before the next is visited.
			GUIWin32Lib.SendMessage( hwnd, 0x112, (int)GUIWin32Lib.SYSCOMMAND.SC_CLOSE, IntPtr.Zero );
			GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Closed Window Captioned " + windowTextName,"CyreZo");
			return true;
		}
		#endregion
		
		#region VPN Controlling functions

		/* This method checks the VPN status and calls conection/dis connection methods as per situation*/
		private void controlVPN()
		{
			try
			{
				// Works as a toggle: a connected manager is disconnected; otherwise, including
				// when there is no manager, a connect starts with a 0 ms delay.
				if(m_objVPNMgr!=null)
				{
					if(m_objVPNMgr.IsConnected)
						disconnectVPN();
					else
						connectVPN(0);
				}
				else
					connectVPN(0);
			}
			catch(Exception exp)
			{
				// On failure the state label is cleared through the empty-string path of
				// drawConStateChange.
				drawConStateChange("");
				GUIContext.AppBugsHandler.Log(exp,"CyreZo");
			}
		}

		/* This method returns connection delay */
		public int getVPNAutoPreConnectDelay()
		{
			int delay = 0;

			try
			{
				// The value is in milliseconds because connectVPNViaProfile passes it to
				// Thread.Sleep: 6001 when the connected network is WLAN, otherwise
				// INT_VPN_AUTO_CONNECT_DELAY.
				if( m_enConnectedNetwork == NetworkType.WLAN)
					delay = 6001;
				else
					delay = INT_VPN_AUTO_CONNECT_DELAY;
			}
			catch(Exception exp)
			{
				GUIContext.AppBugsHandler.Log(exp,"CyreZo");
			}

			return delay;
		}
		/* This method connects the VPN of the given type after the pre-connect delay */
		private void connectVPNViaProfile(VPNConnectionType enVPNType)
		{
			try
			{
				Cursor = Cursors.Hand;
                // For NONE, no manager is torn down or created, but the cursor has already been
                // set to Hand.
                if (enVPNType!=VPNConnectionType.NONE)
				{
					// The old manager is disposed and unsubscribed before the field is replaced,
					// so it can no longer raise events into this form.
					cleanupVPN();
					m_objVPNMgr = new VPNManager(enVPNType);
					if(m_objVPNMgr!=null)
					{
						// The handler is attached before Connect so no state change is missed. The
						// sleep blocks the calling thread for the whole delay before the label
						// shows the connecting state.
						m_objVPNMgr.VPNStateChanged += new StateChangedDelegate(onVPNStateChanged); 	  
						Thread.Sleep( getVPNAutoPreConnectDelay() );
                        drawConStateChange("VPNConnecting");
						m_objVPNMgr.Connect();
					}
				}
			}
			catch(Exception exp)
			{
				Cursor = Cursors.Default;
				drawConStateChange("");
				GUIContext.AppBugsHandler.Log(exp,"CyreZo");
			}
		}
		/* This method connects VPN On new connection. */
		private void connectVPN(int intTimeout)
		{
			try
			{
				Cursor = Cursors.Hand;
				cleanupVPN();
				// The VPN type comes from the default-VPN setting's name, parsed
				// case-insensitively; a name with no matching enum member throws, and the catch
				// below resets the cursor and label.
				m_objVPNMgr = new VPNManager((VPNConnectionType)Enum.Parse(typeof(VPNConnectionType),GUIContext.DataHandler.CriticalDetails.VPNDetails.DefaultVPN.ToString(),true));
				if(m_objVPNMgr!=null)
				{
					m_objVPNMgr.VPNStateChanged += new StateChangedDelegate(onVPNStateChanged); 	  
					// controlVPN passes 0, so from there the connect starts with no wait.
					Thread.Sleep( intTimeout );
                    drawConStateChange("VPNConnecting");
					m_objVPNMgr.Connect();
				}
			}
			catch(Exception exp)
			{
				Cursor = Cursors.Default;
				drawConStateChange("");
				GUIContext.AppBugsHandler.Log(exp,"CyreZo");
			}
			
		}
		/* This method disconnects VPN */
		private void disconnectVPN()
		{
			try
			{
				// The finally block runs cleanupVPN even when Disconnect succeeds, so the manager
				// is disposed and its handler removed right after Disconnect returns; state events
				// raised after that no longer reach onVPNStateChanged.
				Cursor = Cursors.Hand;
				if(m_objVPNMgr!=null)
				{
					drawConStateChange("VPNDisconnecting");
					m_objVPNMgr.Disconnect();
				}
			}
			catch(Exception exp)
			{
				Cursor = Cursors.Default;
				drawConStateChange("");
				GUIContext.AppBugsHandler.Log(exp,"CyreZo");
			}
			finally
			{
				cleanupVPN();
			}
		}
		/* This method is used to dispose VPN Manager, Tunnel connection */
		private void cleanupVPN()
		{
			try
			{
				// Removing a newly built delegate works because delegates with the same target and
				// method are equal. The field is set to null in every case.
				if(m_objVPNMgr!=null)
				{
					m_objVPNMgr.DisposeConnection();
					m_objVPNMgr.VPNStateChanged -= new StateChangedDelegate(onVPNStateChanged);
				}
				m_objVPNMgr = null;					
			}
			catch(Exception exp)
			{
				GUIContext.AppBugsHandler.Log(exp,"CyreZo");
			}
		}
		/* connect/Disconnect/Connection Failed case for VPN */
		public void onVPNStateChanged(NetworkType enType,int code,string message)
		{
			// State events may come from a worker thread; BeginInvoke re-posts the same three
			// arguments to the UI thread and returns without waiting.
			if(InvokeRequired)
			{
				BeginInvoke(new StateChangedDelegate(onVPNStateChanged), new object[] { enType, code, message });
				return;
			}
			try
			{
				// Each event first resets the cursor and clears the progress label; only events
				// for NetworkType.VPN go further.
				Cursor = Cursors.Default;
				drawConStateChange("");
				if(enType == NetworkType.VPN)
				{
					// Only this code sets isVPNConnected to true; the failure branches leave it
					// unchanged.
					if(code == 10202)
					{
						this.changeIndidcatorStatus(true);
						isVPNConnected = true;
						m_objFrmConnectivity.EnableDisableVPNControls();
						Cursor = Cursors.Arrow;
					}
						//		VPN Disconnected                          
					else if(code == 10204)
					{
						this.changeIndidcatorStatus(false);
						isVPNConnected = false;
						m_objFrmConnectivity.EnableDisableVPNControls();
						Cursor = Cursors.Arrow;
					}
						//					VPN Connect Failed
					else if(code == 10203)
					{
						changeIndidcatorStatus(false);
						m_objFrmConnectivity.EnableDisableVPNControls();
						Cursor = Cursors.Arrow;

						// The message should hold a numeric error code. If parsing fails, the
						// error is logged and the code stays 0, which picks the generic error
						// text. For example, a message of "42" shows the connect-error text, then
						// " 42: ", then the localized text that DUNError gives for 42.
						int errorCode = 0;
						try
						{
							   errorCode = int.Parse(message);
						}
                        catch (Exception exp) 
                        {
						   GUIContext.AppBugsHandler.Log(exp,"CyreZo");
						}
						if(errorCode > 0)
							DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.VPNConnectError) + " " +errorCode+": "+GUIContext.ActiveLang.getString(DUNError.getString(errorCode)),errorCode.ToString(), this , MessageBoxButtons.OK, MessageBoxIcon.Error);
						else
							DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.VPNConnectError),this , MessageBoxButtons.OK, MessageBoxIcon.Error);

					}
						//					VPN Disconnect Failed Case.
					else if(code == 10205)
					{
						// A failed disconnect puts the indicator back to connected, but the
						// manager is still cleaned up.
						changeIndidcatorStatus(true);	
						m_objFrmConnectivity.EnableDisableVPNControls();
						Cursor = Cursors.Arrow;
						cleanupVPN();
					}
				}
			}
			catch(Exception exp)
			{
				GUIContext.AppBugsHandler.Log(exp,"CyreZo");
			}
		}
		/* This method is used to change intel indicator */
		private void changeIndidcatorStatus(bool data)
		{
			if(data)
			{
				indicatorIntel.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_ZMCONNECT; 
				toolTipMDI.SetToolTip(indicatorIntel, "VPN Connected");
			}
			else
			{
				indicatorIntel.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_INTEDISCONNECT; 
				toolTipMDI.SetToolTip(indicatorIntel, "VPN Not Connected");
			}		
		}
		#endregion

		#region GUI-Core Marriage
		/* This function displays the connction state on lblConState*/
		public void drawConStateChange(string strState)
		{
			// Off the UI thread, the call is re-posted through an anonymous delegate that captures
			// strState, and the method returns at once.
			if(InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(delegate { drawConStateChange(strState); }));
				return;
			}
			try
			{
				// The whole label update is skipped when the edition is Lite and the OEM flag
				// matches one specific OEMCard value; for that combination the label and picture
				// box are never changed here.
				if(!((int)GUIContext.DataHandler.CriticalDetails.Edition == (int)ZMEdition.Lite
					&& (int)GUIContext.DataHandler.CriticalDetails.OEMFlag == (int)OEMCard.HP))
				{
				// Matches are exact and case-sensitive. "Connecting..." with dots lands in this
				// initializing group, while "Connecting" without dots shows the connecting text.
				if(strState == "RASCS_OpenPort"
					|| strState == "RASCS_PortOpened"
					|| strState == "RASCS_ConnectDevice"
					|| strState == "RASCS_DeviceConnected"
					|| strState == "RASCS_AllDevicesConnected"
					|| strState == "Connecting...")
				{
						SetPosOfConPictureBox(true);
					lblConState.Text = GUIContext.ActiveLang.getString(Common.InitializingDev) + "...";
				}

				else if((strState == "RASCS_Authenticate")
					|| (strState == "RASCS_AuthProject")
					|| (strState == "RASCS_AuthNotify"))
				{
						SetPosOfConPictureBox(true);
					lblConState.Text = GUIContext.ActiveLang.getString(Common.Authenticating) + "...";
				}

				else if((strState == "Connecting")
					|| (strState == "RASCS_AuthAck")
					|| (strState == "RASCS_Projected")
					|| (strState == "RASCS_ReAuthenticate")
					|| (strState == "RASCS_Authenticated")
					|| (strState == "WLANConnect"))
				{
						SetPosOfConPictureBox(true);
					lblConState.Text = GUIContext.ActiveLang.getString(Common.Connecting) + "...";
				}

				else if(strState == "VPNConnecting")
				{
						SetPosOfConPictureBox(true);
					lblConState.Text =  GUIContext.ActiveLang.getString(Common.Connecting) + " "+ GUIContext.ActiveLang.getString(Common.VPN)  + "...";
				}
				else if(strState == "Disconnecting")
				{
						SetPosOfConPictureBox(true);
					lblConState.Text = GUIContext.ActiveLang.getString(Common.Disconnecting) + "...";

				}
				else if(strState == "VPNDisconnecting")
				{
						SetPosOfConPictureBox(true);
					lblConState.Text = GUIContext.ActiveLang.getString(Common.Disconnecting) + " "+GUIContext.ActiveLang.getString(Common.VPN) + "...";
				}
				else if (strState == "SearchGPRSNokia")
				{
						SetPosOfConPictureBox(true);
					lblConState.Text = GUIContext.ActiveLang.getString(Common.SearchStateChange) + "...";
				}
				else if(strState == "ActivateGPRSNokia")
				{
						SetPosOfConPictureBox(true);
					lblConState.Text = GUIContext.ActiveLang.getString(Common.ActivateStateChange) + "...";
				}
				else if(strState == "ResettingConnectivity")
				{
						SetPosOfConPictureBox(true);
					lblConState.Text = GUIContext.ActiveLang.getString(Common.ResetConnectivity) + "...";
				}
				else if(strState == "ConfiguringGSM")
				{
						SetPosOfConPictureBox(true);
					lblConState.Text = GUIContext.ActiveLang.getString(Common.ConfigGSM) + "...";
				}
				else if(strState == "ConfiguringSIM")
				{
						SetPosOfConPictureBox(true);
					lblConState.Text = GUIContext.ActiveLang.getString(Common.ConfigSIM) + "...";
				}
				else if(strState == "RASCS_Connected" || strState == "RASCS_Disconnected")
						SetPosOfConPictureBox(false);
				else
						SetPosOfConPictureBox(false);

				// Pumping messages here lets the new label paint before the caller goes on, for
				// example to a long Connect call.
				Application.DoEvents();
			}
			}
			catch(Exception exp)
			{
				GUIContext.AppBugsHandler.Log(exp,"CyreZo");
			}
			
		}
		#endregion

		#region GUI - Core import profile
		/* This code is used to import the profiles */
		public VPNManager CurrentVPNManager
		{
			// This property reads and writes m_objVpnManager, a different field from the
			// m_objVPNMgr used by the connect and disconnect methods.
			get { return m_objVpnManager; }
			set { m_objVpnManager = value; }
		}
		/* This function imports the given profiles of the given type */
		public void ImportProfiles(ArrayList profilesList, string typeofProfile)
		{
			// Each list entry is the full text of one profile. ImportProfile leaves its result in
			// the shared profile field, which is null after a parse failure.
			ArrayList dialupProfileList = new ArrayList();

			for(int i =0; i < profilesList.Count;i++)
			{
				ImportProfile(profilesList[i].ToString(), typeofProfile);
				if(profile != null)
				{
					string strPredefinedPath = System.IO.Path.Combine(System.IO.Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath,"PreDefined"),typeofProfile);
					string strUserdefinedPath = System.IO.Path.Combine(System.IO.Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath,"UserDefined"),typeofProfile);
					if(profile is WLANProfile)
					{
						// isProfileExist deletes the first file whose SSID matches. If the
						// predefined folder has a match, the user-defined folder is not checked,
						// and the profile is saved as "<name>.xml" in the predefined folder with a
						// false flag. With no match anywhere, it is saved to the predefined folder
						// path with a true flag.
						if(isProfileExist(strPredefinedPath,((WLANProfile)profile).GeneralInformation.SSID) 
							|| isProfileExist(strUserdefinedPath,((WLANProfile)profile).GeneralInformation.SSID))
							GUIContext.DataHandler.ProfilesMgr.SaveProfile(System.IO.Path.Combine(strPredefinedPath,profile.Name + ".xml"), profile,false);
						else
							GUIContext.DataHandler.ProfilesMgr.SaveProfile(strPredefinedPath, profile,true);
					}
					else if(profile is DialupProfile)
						dialupProfileList.Add(profile);					
				}
			}
			// All dial-up profiles go to the plugin together as task 100 "UPDATEPROFILEDATA", even
			// when the list is empty. This comparison is case-sensitive, while ImportProfile
			// upper-cases the type, so "dialup" parses profiles but never sends them.
			if(typeofProfile == "DIALUP")
			{
				int nTaskName = 100;
				object[] parameters = new object[2];
				parameters[0] = "UPDATEPROFILEDATA";
				parameters[1] = dialupProfileList;
                PerformPluginAct(nTaskName, parameters);
			}
		}
		/* This method is called to check whether the same ssid profile is existing or not */
		private bool isProfileExist(string strPath, string ssid)
		{
			if(System.IO.Directory.Exists(strPath))
			{
				// Only the first matching file is deleted. A file that fails to load or cast is
				// also deleted and counts as a match. A missing folder gives false.
				string[] wlanProfiles = System.IO.Directory.GetFiles(strPath,"*.xml");
				for(int i =0;i<wlanProfiles.Length;i++)
				{
					try
					{
						Profile profile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(wlanProfiles[i],typeof(WLANProfile));
						if(((WLANProfile)profile).GeneralInformation.SSID == ssid)
						{
							System.IO.File.Delete(wlanProfiles[i]);
							return true;
						}
					}
					catch(Exception)
					{
						System.IO.File.Delete(wlanProfiles[i]);
						return true;
					}
				}
				return false;
			}
			else
				return false;
		}
		/* This function imports a single profile from its contents */
		private void ImportProfile(string profileContents, string typeofProfile)
		{
			// A fresh stack and hashtable are made for each profile because the recursive walk in
			// UpdateProfileInformation reads and changes them.
			stack = new Stack();
			hashData = new Hashtable();
			string strAuthType = null;

			try
			{
				// For any type other than WLAN or DIALUP, the profile field keeps whatever value
				// it had before this call.
				if(typeofProfile.ToUpper() == "WLAN")
				{
					profile = new WLANProfile();
					profile.Extension = new ProfileExtension1();
					propertiesList = new ArrayList();

                    // Lines are split on '\n' only, so CRLF text leaves a trailing '\r' on each
                    // value; UpdateProfileInformation cuts it off. WLAN lines use "=" as the
                    // separator and dial-up lines use ":".
                    string[] fileContents = profileContents.Split('\n');
					PopulateProfileData(fileContents,ref hashData,"=");

					if(hashData.Contains("AUTHENTICATIONTYPE"))
					{
						// The auth type is turned into the enum's own spelling by a
						// case-insensitive parse, so "peap" becomes "PEAP" if WLANAuthType has
						// that member, which matches the string tests in UpdateProfileInformation.
						// An unknown value throws, and the profile becomes null.
						strAuthType = hashData["AUTHENTICATIONTYPE"].ToString();
						strAuthType = Enum.Parse(typeof(WLANAuthType), strAuthType,true).ToString();
					}

					UpdateProfileInformation(typeof(WLANProfile),strAuthType,typeofProfile);
				}
				else if(typeofProfile.ToUpper() == "DIALUP")
				{
					profile = new DialupProfile();
					propertiesList = new ArrayList();
					string[] fileContents =profileContents.Split('\n');
					PopulateProfileData(fileContents, ref hashData,":");

					UpdateProfileInformation(typeof(DialupProfile),null,typeofProfile);
				}
			}
			catch
			{
				profile = null;
			}
		}
		/* This function updates the profile data*/
		private void UpdateProfileInformation(Type type,string authType, string typeOfProfile)
		{
			PropertyInfo[] properties = null;
			try
			{
				// Each call creates an instance of the type and attaches it to its place in
				// profile based on its runtime type. It then fills that instance's properties from
				// hashData and recurses into class-typed properties. Names containing "Base" are
				// resolved through GetDataType using the auth type.
				if(type.FullName == "CyreZo.ProfileExtension")
					type = typeof(ProfileExtension1);

				if(type.FullName.IndexOf("Base") >= 0)
					type = GetDataType(authType);
		
				if(type != null)
				{
					// The order of this chain matters: UserSecurityInfo is attached to the
					// authentication details only for the listed auth types, and for dial-up,
					// where authType is null, it goes to the profile's own credentials.
					o = Activator.CreateInstance(type);

					if(o is WLANProfile)
						profile = (WLANProfile)o;
					else if(o is WLANGeneralInfo)
						((WLANProfile)profile).GeneralInformation = (WLANGeneralInfo)o;
					else if(o is WLANEncryptionInfo)
						((WLANProfile)profile).EncryptionInformation = (WLANEncryptionInfo)o;
					else if(o is WLANSecurityInfo)
						((WLANProfile)profile).SecurityInformation = (WLANSecurityInfo)o;
					else if(o is TCPIPInfo)
						((WLANProfile)profile).GeneralInformation.TCPIPInformation = (TCPIPInfo)o;
					else if(o is IPInfo)
						((WLANProfile)profile).GeneralInformation.TCPIPInformation.IPInformation = (IPInfo)o;
					else if(o is WLANWPASecurityInfo)
						((WLANProfile)profile).SecurityInformation.WPASecurityInformation = (WLANWPASecurityInfo)o;
					else if(o is ProfileExtension1 && typeOfProfile == "WLAN")
						((Profile)(WLANProfile)profile).Extension = ((ProfileExtension1)o);					
					else if(o is DNSInfo)
						((WLANProfile)profile).GeneralInformation.TCPIPInformation.DNSInformation = (DNSInfo)o;
					else if(o is WINSInfo)
						((WLANProfile)profile).GeneralInformation.TCPIPInformation.WINSInformation = (WINSInfo)o;
					else if(o is WLANAuthenticationMD5)
						((WLANProfile)profile).SecurityInformation.AuthenticationDetails = (WLANAuthenticationMD5)o;
					else if(o is WLANAuthenticationEAPFAST)
						((WLANProfile)profile).SecurityInformation.AuthenticationDetails = (WLANAuthenticationEAPFAST)o;
					else if(o is WLANAuthenticationEAPSIM)
						((WLANProfile)profile).SecurityInformation.AuthenticationDetails = (WLANAuthenticationEAPSIM)o;
					else if(o is WLANAuthenticationLEAP)
						((WLANProfile)profile).SecurityInformation.AuthenticationDetails = (WLANAuthenticationLEAP)o;
					else if(o is WLANAuthenticationPEAP)
						((WLANProfile)profile).SecurityInformation.AuthenticationDetails = (WLANAuthenticationPEAP)o;
					else if(o is UserSecurityInfo && authType == "PEAP")
						((WLANAuthenticationPEAP)((WLANProfile)profile).SecurityInformation.AuthenticationDetails).UserCredentials = (UserSecurityInfo)o;
					else if(o is UserSecurityInfo && authType == "TLS")
						((WLANAuthenticationTLS)((WLANProfile)profile).SecurityInformation.AuthenticationDetails).UserCredentials = (UserSecurityInfo)o;
					else if(o is UserSecurityInfo && authType == "TTLS")
						((WLANAuthenticationTTLS)((WLANProfile)profile).SecurityInformation.AuthenticationDetails).UserCredentials = (UserSecurityInfo)o;
					else if(o is UserSecurityInfo && authType == "MD5")
						((WLANAuthenticationMD5)((WLANProfile)profile).SecurityInformation.AuthenticationDetails).UserCredentials = (UserSecurityInfo)o;
					else if(o is UserSecurityInfo && authType == "LEAP")
						((WLANAuthenticationLEAP)((WLANProfile)profile).SecurityInformation.AuthenticationDetails).UserCredentials = (UserSecurityInfo)o;
					else if(o is WLANAuthenticationTLS)
						((WLANProfile)profile).SecurityInformation.AuthenticationDetails = (WLANAuthenticationTLS)o;
					else if(o is WLANAuthenticationTTLS)
						((WLANProfile)profile).SecurityInformation.AuthenticationDetails = (WLANAuthenticationTTLS)o;

					else if(o is DialupProfile)
						profile = (DialupProfile)o;
					else if(o is DialupInfo)
						((DialupProfile)profile).DialupInformation = (DialupInfo)o;
					else if(o is ProfileExtension1 && typeOfProfile == "DIALUP")
						((Profile)(DialupProfile)profile).Extension = ((ProfileExtension1)o);
					else if(o is UserSecurityInfo && typeOfProfile == "DIALUP")
						((DialupProfile)profile).UserCredentials = (UserSecurityInfo)o;
					else if(o is DialupOptions)
						((DialupProfile)profile).DialupInformation.Options = (DialupOptions)o;
					else if(o is CallingCardOptions)
						((DialupProfile)profile).DialupInformation.Options.CallingCard = (CallingCardOptions)o;
					// Properties are read only when an instance was created. A null type or a
					// failed creation restores the parent from the stack and fills nothing;
					// popping an empty stack throws out to ImportProfile, which sets profile to
					// null.
					properties = type.GetProperties();
				}
				else
					o = stack.Pop();
			}
			catch
			{
				o = stack.Pop();
			}
			
			if(properties != null)
			{
				foreach(PropertyInfo property in properties)
				{					
					// A class-typed property whose type name does not contain "System" is treated
					// as a nested section: the current object is pushed and the method recurses.
					// Strings and other System types are set as values.
					if(property.PropertyType.IsClass && property.PropertyType.ToString().IndexOf("System") < 0)
					{
						stack.Push(o);
						UpdateProfileInformation(property.PropertyType,authType,typeOfProfile);
					}
					else
					{
						bool isParsed = false;
						if(hashData.Contains(property.Name.ToUpper()))
						{
							string strValue = hashData[property.Name.ToUpper()].ToString();
							//CR Fix for the Scan/Fresh Cleanup
							int index = strValue.IndexOf("\r");
							if (index > -1)
								strValue = strValue.Substring(0, index);
							try
							{
								// Conversions are tried in order: a case-sensitive enum parse,
								// then Int32. If these fail, "true" or "false" in any case becomes
								// a bool, and any other text is set as a string. For a string
								// property with value "5", the Int32 conversion succeeds but
								// SetValue throws on the type mismatch, so the fallback stores
								// "5". Any remaining failure leaves the property at its default.
								if(property.PropertyType.IsEnum)
								{
									object obj = Enum.Parse(property.PropertyType,strValue,false);
									property.SetValue(o,obj,null);
									isParsed = true;
								}
								else
								{
									int value = Convert.ToInt32(strValue);
									property.SetValue(o, value, null);
									isParsed = true;
								}
							}
							catch
							{
							}
							if(!isParsed)
							{
								try
								{
									if(strValue.ToLower() == "true" || strValue.ToLower() == "false")
										property.SetValue(o, ConverttoBool(strValue), null);
									else
										property.SetValue(o, strValue, null);
								}
								catch
								{}
							}
						}
					}
				}
			
				// Popping restores o to the parent object before returning to the recursive
				// caller; for the top-level call the stack is empty, so o stays the root profile.
				if(stack.Count > 0)
					o = stack.Pop();
			}
		}
		#endregion
		#endregion
	}
}
