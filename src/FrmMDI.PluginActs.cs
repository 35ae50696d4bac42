/*
 * Connection, session-log and plugin-dispatch logic of the MDI main form, driven by its menus and
 * by the GUI plugins it hosts. The connect methods disable the form's controls, look up the active
 * device plugin for the network type, connect with a profile and record it in m_objProfile and
 * m_enCurConType. On failure they send a localized error to the form's error handlers. Session
 * logs live in GUIContext.GUINetSessions, loaded lazily from Sessions.zbn beside the executable
 * and saved back under the sessionLoadControl lock. PerformPluginAct hands an act code to the
 * first hosted plugin that supports it, while the PerformGUIAct overloads run the other way,
 * letting plugins update the form's state, menus, indicators and the connectivity child form.
 */
using System;
using System.IO;
using System.Threading;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Menus;
using Microsoft.Win32;
using Infragistics.Win.UltraWinGrid;
using AxSHDocVw;


namespace CyreZo
{
	/// <summary>
	/// Class representing MDI Parent form for CyreZo. Form will host all intergrated applications
	/// of CyreZo.
	/// </summary>
	public partial class FrmMDI : RoundForm, IGUIPluginController
	{
		/// <summary>
		/// Tries the given WLAN profiles through the active WLAN plugin's
		/// IConnectionExtension.Connect, which also reports the profile it used, and returns
		/// whether a connection was made. Every failure is caught here, reported through
		/// onConnectionError and logged, including a missing plugin and a plugin that accepts none
		/// of the profiles, so callers only ever see false.
		/// </summary>
		internal bool ConnectWLANNetwork(Profile[] connectProfiles)
		{
			DevicePlugin objPlgWLAN=null;
			string		typeName = "";
			bool		IsConnected=false;
			
			try
			{
                // Controls stay disabled for the whole attempt; the finally block turns them back
                // on along every path.
                enableDisableFormControls(false);
				objPlgWLAN = null;
				Type profileType = typeof(Profile);
				typeName = "";
		


				//Connect to the network, with connection profile for WLAN.
				//1. Determine the plugin instance, that's closely supporting WLAN.
				typeName = "WLAN";
				profileType = typeof(WLANProfile);
				
				// A null result means no WLAN plugin is active; the exception thrown below lands
				// in the catch and the method returns false.
				objPlgWLAN = GUIFuncLib.GetActivePlugin(NetworkType.WLAN);
				if(objPlgWLAN == null || typeName.Trim().Length==0)
					throw new ZMException(10000, "No active plugin found for " + typeName + ".");
				
				//2.Attempt connect with the Profiles collection
				GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug,"Calling Non - Broadcast connect", "CyreZo");
				Profile selectedWLANProfile;
				// The plugin chooses among connectProfiles and passes back the chosen one through
				// the out parameter, so the caller does not need to know which profile succeeded.
				// The cast requires the WLAN plugin to implement IConnectionExtension; otherwise
				// the cast exception takes the catch path.
				IsConnected = ((IConnectionExtension)objPlgWLAN).Connect(connectProfiles, out selectedWLANProfile);
				GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug,"Callback Non - Broadcast connect" + IsConnected.ToString(), "CyreZo");

				if(IsConnected)
				{
					// The form's current profile and connection type change only on success, so a
					// failed attempt leaves the previous values in place.
					m_objProfile = (Profile)selectedWLANProfile;
					m_enCurConType = NetworkType.WLAN;
					// The outOfraneInfo flag records whether the last attempt on this
					// non-broadcast connect path succeeded. It is cleared on failure before the
					// plugin is told to disconnect.
					outOfraneInfo.IsNonbroadcastssid = true;
				}
				else
				{
					outOfraneInfo.IsNonbroadcastssid = false;
					((IConnection)objPlgWLAN).Disconnect();
					// Thrown after the disconnect so that this failure goes through the same catch
					// handling as a missing plugin.
					throw new ZMException(10000, "Connection cannot be made for " + typeName + ".");
				}
			}				
			catch(Exception e)
			{
                // Passes an empty message and code 0; unlike the dial-up methods, no error code is
                // pulled from the exception.
                onConnectionError(NetworkType.WLAN, "", 0);
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
			}
            finally
            {
                // Runs whatever the outcome. When a LAN link is up, the tray icon, its tooltip,
                // the form icon and the status indicator show the connected images, even if the
                // WLAN attempt itself failed.
                if (m_lanNetwork == LANStatus.Connected)
                {
                    notifyIconMDI.Icon = GUIContext.ActiveSkin.IMAGES_CONNECTED;
                    notifyIconMDI.Text = GUIContext.ActiveLang.getString(Common.WLAN_Connected);
                    this.Icon = GUIContext.ActiveSkin.IMAGES_CONNECTED;
                    indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKCONNECT;
                }
                enableDisableFormControls(true);
            }
			return IsConnected;
		}
	

		/// <summary>
        /// Internal method to make a dialup connction using NDIS TAPI.
		/// </summary>
		internal void ConnectDialupNetwork()
		{
			try
			{
                // Connects with the stored standard dial-up profile. The overload below takes the
                // profile from the caller instead and returns a result. m_blnHideClientOnCon is
                // set before connecting, and the "Connecting" caption is cleared again only on the
                // failure path.
                enableDisableFormControls(false);
                m_blnHideClientOnCon = true;
                drawConStateChange("Connecting");
				
				DevicePlugin objPlgDUN = null;
				Type profileType = typeof(Profile);
				Profile profile;
				string typeName = "";	
				NetworkType networkType = NetworkType.None;
				
				typeName = "DIALUP";
				profileType = typeof(DialupProfile);

                // A null plugin ends in the catch with error code 0, because the ZMException
                // thrown below has no inner exception.
                objPlgDUN = GUIFuncLib.GetActivePlugin(NetworkType.DIALUP);
                networkType = NetworkType.DIALUP;
				if(objPlgDUN == null || typeName.Trim().Length==0)
					throw new ZMException(10000, "No active plugin found for " + typeName + ".");
				
				
				//Load active dialup profile from the stored connection profiles.
                profile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(GUIContext.DataHandler.ProfilesMgr.getStdProfile(typeName), profileType);
                // getStdProfile gives the stored path of the standard DIALUP profile, which
                // LoadProfile reads as a DialupProfile. A null result stops the method before any
                // connect is tried.
                if (profile == null)
					throw new ZMException(10000, "No active profile found for" + typeName + ".");
				
				// Stored before connecting so that the catch block can pass this profile to the
				// error handler even when Connect fails.
				m_objProfile = profile;
				// On success only m_enCurConType is set here. Within this method, the controls are
				// re-enabled only on the failure path in the catch below.
				if(((IConnection)objPlgDUN).Connect((Profile) profile))
					m_enCurConType = networkType;
				else
				{
					((IConnection)objPlgDUN).Disconnect();
					throw new ZMException(10000, "Connection cannot be made for " + typeName + ".");
				}
			}				
			catch(Exception e)
			{
                drawConStateChange("");

                // The error code is 0 when the exception has no inner exception, as with the
                // ZMExceptions thrown above. Otherwise it is the code of the innermost
                // ZMException, at most two levels down: an exception wrapping a ZMException that
                // wraps a ZMException with code 5 gives 5. The casts require those inner
                // exceptions to be ZMException.
                int error = 0;

                if (e.InnerException != null)
                {
                    if (e.InnerException.InnerException != null)
                        error = ((ZMException)((ZMException)e.InnerException).InnerException).Code;
                    else
                        error = ((ZMException)e.InnerException).Code;
                }

                // The user message joins the localized ErrorWhileCon text, the numeric code and
                // the localized DUNError text for that code. With code 0 it reads as the
                // ErrorWhileCon text, " 0: ", then the text for 0.
                string msg = GUIContext.ActiveLang.getString(Common.ErrorWhileCon) + " " + error + ": " + GUIContext.ActiveLang.getString(DUNError.getString(error));
                // The handler receives m_objProfile. If the failure happened before that field was
                // replaced, for instance because no plugin was active, this is still the
                // previously stored profile.
                onConnectionError(NetworkType.DIALUP, msg, error,(Profile) m_objProfile);
                enableDisableFormControls(true);
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
			}
            finally
            {
            }
		}

        /// <summary>
        /// Same flow as the parameterless overload, but the profile comes from the caller and the
        /// method returns whether the connection was made. It returns false on any failure that
        /// reaches the catch.
        /// </summary>
        internal bool ConnectDialupNetwork(Profile targetProfile)
        {

            bool isconnected = false;
            try
            {
                enableDisableFormControls(false);
                m_blnHideClientOnCon = true;
                drawConStateChange("Connecting");

                DevicePlugin objPlgDUN = null;
                Type profileType = typeof(Profile);
                Profile profile;
                string typeName = "";
                NetworkType networkType = NetworkType.None;

                typeName = "DIALUP";
                profileType = typeof(DialupProfile);

                objPlgDUN = GUIFuncLib.GetActivePlugin(NetworkType.DIALUP);
                networkType = NetworkType.DIALUP;
                if (objPlgDUN == null || typeName.Trim().Length == 0)
                    throw new ZMException(10000, "No active plugin found for " + typeName + ".");


                
                // A null targetProfile is treated like a missing stored profile and aborts before
                // the plugin is called.
                profile = targetProfile;
                if (profile == null)
                    throw new ZMException(10000, "No active profile found for" + typeName + ".");

                m_objProfile = profile;
                // The result is kept so that a success is returned to the caller; on failure
                // Disconnect runs before the exception is thrown.
                isconnected = ((IConnection)objPlgDUN).Connect((Profile)profile);
                if (isconnected)
                    m_enCurConType = networkType;
                else
                {
                    ((IConnection)objPlgDUN).Disconnect();
                    throw new ZMException(10000, "Connection cannot be made for " + typeName + ".");
                }
            }
            catch (Exception e)
            {
                drawConStateChange("");

                int error = 0;

                if (e.InnerException != null)
                {
                    if (e.InnerException.InnerException != null)
                        error = ((ZMException)((ZMException)e.InnerException).InnerException).Code;
                    else
                        error = ((ZMException)e.InnerException).Code;
                }

                string msg = GUIContext.ActiveLang.getString(Common.ErrorWhileCon) + " " + error + ": " + GUIContext.ActiveLang.getString(DUNError.getString(error));
                // Reports through onConnectionErrorOccurred with the caller's profile rather than
                // m_objProfile. It then resumes network scanning, a step the parameterless
                // overload does not take.
                onConnectionErrorOccurred(NetworkType.DIALUP, msg, error, targetProfile);
                enableDisableFormControls(true);
                GUIContext.NetworkHandler.ResumeScanning();
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
            }
            finally
            {
            }

            return isconnected;
        }

        /// <summary>
        /// Connects dial-up through a hosted GUI plugin rather than through the device plugin's
        /// Connect. Act code 11105 is sent through PerformPluginAct with the ConnectDialup query
        /// name and the profile name, and the first element of the answer is read as a boolean.
        /// Returns false after any failure.
        /// </summary>
        internal bool ConnectDialupCtoid(Profile targetProfile)
        {

            bool isconnected = false;
            try
            {
                enableDisableFormControls(false);
                m_blnHideClientOnCon = true;
                drawConStateChange("Connecting");

                DevicePlugin objPlgDUN = null;
                Type profileType = typeof(Profile);
                Profile profile;
                string typeName = "";
                NetworkType networkType = NetworkType.None;

                typeName = "DIALUP";
                profileType = typeof(DialupProfile);

                // The dial-up device plugin must still be active, even though the connect itself
                // goes through PerformPluginAct.
                objPlgDUN = GUIFuncLib.GetActivePlugin(NetworkType.DIALUP);
                networkType = NetworkType.DIALUP;
                if (objPlgDUN == null || typeName.Trim().Length == 0)
                    throw new ZMException(10000, "No active plugin found for " + typeName + ".");

                profile = targetProfile;
                if (profile == null)
                    throw new ZMException(10000, "No active profile found for" + typeName + ".");

                m_objProfile = profile;
                // Call Intel Ctoid method here.
                GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Connecting to Intel Ctoid .", "CyreZo");

                // PerformPluginAct throws ApplicationException when no plugin supports the act.
                // That exception has no inner exception, so it reaches the catch with error code
                // 0.
                object[] answer = PerformPluginAct(11105, new object[2] { MauiQuerryEnums.ConnectDialup.ToString(), profile.Name });
                if (answer != null)
                    isconnected = Boolean.Parse(answer[0].ToString());
                if (isconnected)
                {
                    // Records that the connection was made through the plugin path;
                    // ACT_VPN_CONNECTION_STATE_CHANGED in PerformGUIAct also sets and clears this
                    // flag.
                    isMauiDialupConnection = true;
                    m_enCurConType = networkType;
                }
                else
                {
                    throw new ZMException(10000, "Connection cannot be made for " + typeName + ".");
                }
            }
            catch (Exception e)
            {
                drawConStateChange("");

                int error = 0;

                if (e.InnerException != null)
                {
                    if (e.InnerException.InnerException != null)
                        error = ((ZMException)((ZMException)e.InnerException).InnerException).Code;
                    else
                        error = ((ZMException)e.InnerException).Code;
                }

                string msg = GUIContext.ActiveLang.getString(Common.ErrorWhileCon) + " " + error + ": " + GUIContext.ActiveLang.getString(DUNError.getString(error));
                // Reported without a profile argument, then network scanning is resumed as in the
                // profile overload.
                onConnectionError(NetworkType.DIALUP, msg, error);
                enableDisableFormControls(true);
                GUIContext.NetworkHandler.ResumeScanning(); 
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
            }
            finally
            { 
            }

            return isconnected;
        }

		/// <summary>
		/// Gets the session data controller object, relevant to the active connection.
		/// </summary>
		/// <returns></returns>
		internal GUISessionLogsData getCurrentSessionData()
		{
			NetworkSessions objSessions;
			GUISessionLogsData curSession = null;
			try
			{
				// Sessions load lazily on first use, or again after clearSessions has set the
				// collection to null.
				if(GUIContext.GUINetSessions == null)
					loadSessions();
				objSessions = GUIContext.GUINetSessions;
				// Indexed by m_enConnectedNetwork, not m_enCurConType. Any exception is logged and
				// null is returned.
				curSession =(GUISessionLogsData) objSessions[m_enConnectedNetwork];
			}
			catch(Exception e)
			{
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
			}
			return curSession;
		}

		/// <summary>
		/// Loads the network sessions file from the data file and create necessary panels for GUI.
		/// </summary>
		internal void loadSessions()
		{
			try
			{
				// sessionLoadControl serializes loading with saveSessions. The null check is
				// repeated inside the lock, so two callers that both passed the check in
				// getCurrentSessionData load the file only once.
				System.Threading.Monitor.Enter(sessionLoadControl);
				if(GUIContext.GUINetSessions == null)
				{
					string strNetSessionFile;
					// The file sits beside the executable, the same path saveSessions writes to;
					// when it does not exist yet, an empty collection is started.
					strNetSessionFile=Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),"Sessions.zbn");
					//If first time logon, no sessions file wil be present
					if(File.Exists(strNetSessionFile))
						GUIContext.GUINetSessions = NetworkSessions.LoadSessions(strNetSessionFile,false, null, null);
					else
						GUIContext.GUINetSessions = new NetworkSessions();
					NetworkSessions networkSessions;
					Hashtable objDataPlugins = GUIFuncLib.GetDataPlugins();
					// Missing per-network entries are filled in only when there are fewer sessions
					// than data plugins; with equal or more sessions this block is skipped. For
					// example, 3 stored sessions and 5 data plugins add entries for the plugin
					// network types not yet present.
					if(GUIContext.GUINetSessions.Count < objDataPlugins.Count)
					{	
						networkSessions = GUIContext.GUINetSessions;
						foreach(NetworkType nett in objDataPlugins.Keys)
						{
							if(!networkSessions.Contains(nett))
							{
								// Each new entry is tagged with its network type and volume unit
								// before RefreshLastKey is called on its empty session list.
								networkSessions.Add(nett,new GUISessionLogsData());
								networkSessions[nett].TypeOfNetwork = nett;
								// Bytes is used for EDGE, GPRS and DIALUP and Packets for LAN and
								// WLAN. Network types not listed in this switch get no volume unit
								// here.
								switch(nett)
								{
									case NetworkType.EDGE:
									case NetworkType.GPRS:
									case NetworkType.DIALUP:
										networkSessions[nett].VolumeUnit = "Bytes";
										break;
									case NetworkType.LAN:
									case NetworkType.WLAN:
										networkSessions[nett].VolumeUnit = "Packets";
										break;
								}
								networkSessions[nett].Sessions.RefreshLastKey();
							}
						}
					}
				}
			}
			catch(Exception e)
			{
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
			}	
			finally
			{
				// Released in finally so that a failed file read or a plugin lookup error does not
				// leave the lock held.
				System.Threading.Monitor.Exit(sessionLoadControl);
			}
		}
		/// <summary>
		/// Save the network sessions to the data file.
		/// </summary>
		/// <param name="blnClear">Indicates whether to clear all network sessions, after save.</param>
		internal void saveSessions(bool blnClear)
		{
			try
			{
				// Takes the same lock as loadSessions, so a save cannot interleave with a load.
				// Nothing is written while the sessions are null.
				System.Threading.Monitor.Enter(sessionLoadControl);
				if(GUIContext.GUINetSessions != null)
				{
					string strNetSessionFile;
					strNetSessionFile=Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),"Sessions.zbn");
					NetworkSessions.SaveSessions(GUIContext.GUINetSessions,strNetSessionFile,false, null, null);
					
					// Clearing happens inside the lock, after the write. clearSessions nulls the
					// collection, so the next getCurrentSessionData reloads it from the file just
					// written.
					if(blnClear)
						clearSessions();
				}
			}
			catch(Exception e)
			{
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
			}
			finally
			{
				System.Threading.Monitor.Exit(sessionLoadControl);
			}
		}

		/// <summary>
		/// Clears all sessions from the memory.
		/// </summary>
		internal void clearSessions()
		{
            // Clears the entries and then drops the collection itself; the null is what triggers a
            // fresh load in getCurrentSessionData. GUINetSessions must not be null when this is
            // called.
            GUIContext.GUINetSessions.Clear();
            GUIContext.GUINetSessions = null;
		}
		/// <summary>
		/// Identifies whether outlook installed or not.
		/// </summary>
		/// <returns>true if outlook is installed, otherwise false.</returns>
		internal bool IsOutlookExists()
		{
			try
			{
				// Looks for either of two versioned class keys under HKEY_CLASSES_ROOT. Finding
				// either one returns true, and any registry exception returns false.
				RegistryKey rk = Registry.ClassesRoot;
				RegistryKey subrk = rk.OpenSubKey("Outlook.Application.11");
				RegistryKey subrk9  = rk.OpenSubKey("Outlook.Application.9");


				bool checkValue = ((subrk == null) && (subrk9 == null))?false:true;
				return checkValue;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Gets all the locations as special sub menu item and populates onto Connect->Location menu item.
		/// </summary>
		internal void setLocationProfileMenus()
		{
			try
			{
                // Only refreshes the connect sub-toolbar buttons; exceptions are logged instead of
                // reaching the menu code.
                checkSubConnectButtons();
			}
			catch(Exception e)
			{
				GUIContext.AppBugsHandler.Log(e, "CyreZo");
			}
		}
		
		/// <summary>
		/// Checks the buttons of all the sub toolbars.
		/// </summary>
		internal void checkSubToolbars()
		{
			try
			{
				// These run in this order inside a single try, so an exception in an earlier check
				// skips the later ones.
				checkSubConnectButtons();
				checkSubSupportButtons();
				checkAppsButtons();
			}
			catch(Exception e)
			{
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
			}
		}
		
		/// <summary>
		/// Checks all the buttons of the toolbar named Apps.
		/// </summary>
		internal void checkAppsButtons()
		{
			try
			{
				// An exception in the messaging check skips the applications check.
				checkSubMessagingButtons();
				checkSubApplicationsButtons();
			}
			catch(Exception e)
			{
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
			}
		}
        /// <summary>
        /// To open the connectivity form. This is done just for sake of converting the FrmConne GridToTreeView class 
        /// to FrmConne Splitter.
        /// </summary>
        internal void openConnectivityForm()
        {
            try
            {
                // The UI timer is switched to the connectivity interval before the screen is
                // shown.
                TimerInterval = CONNECTIVITY_TIMER_INTERVAL;
                // For Button Connectivity
                imgButtonConnect.ImageOff = imgButtonConnect.ImageOn = GUIContext.ActiveSkin.IMAGES_CONNECTON;
                // The Connect tab button gets its on image and white text, while the other tab
                // buttons get off images and black text, so only Connect appears selected.
                imgButtonConnect.ForeColor = Color.White;

                imgButtonConnect.Invalidate();

                // For Button LANDING ZONE
                imgButtonFindAccess.ImageOff = imgButtonFindAccess.ImageOn = GUIContext.ActiveSkin.IMAGES_ZM_LOCATOROFF;
                imgButtonFindAccess.ForeColor = Color.Black;
                imgButtonFindAccess.Invalidate();

                // For Button SUPPORT
                imgButtonSupport.ImageOff = imgButtonSupport.ImageOn = GUIContext.ActiveSkin.IMAGES_SUPPORT_OFF;
                imgButtonSupport.ForeColor = Color.Black;
                imgButtonSupport.Invalidate();

                // For Button SKYPE
                imgButtonSkype.ImageOff = imgButtonSkype.ImageOn = GUIContext.ActiveSkin.IMAGES_SKYPE_OFF;
                imgButtonSkype.ForeColor = Color.Black;
                // Refresh repaints this button at once, while the other buttons are only
                // invalidated and repaint on the next paint cycle.
                imgButtonSkype.Refresh();
         
                indicatorTicker.ScrollDirection = ZMScrollDirection.Horizontal;
                indicatorTicker.Caption = "Connectivity screen selected. ";

                // The always-on-top preference is applied to the main form here and to the new
                // child form below.
                this.TopMost = GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
                // DoEvents lets the queued repaints of the buttons and ticker run before the
                // connectivity form is built.
                Application.DoEvents();

                // A new connectivity form is created on each call and kept in
                // m_objFrmConnectivity. The connect and VPN acts in PerformGUIAct update that form
                // whenever the field is not null.
                m_objFrmConnectivity = new FrmConnectivity();

                if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
                    m_objFrmConnectivity.TopMost = true;

                ShowMDIClient(m_objFrmConnectivity);
            }
            catch (Exception error)
            {
                GUIContext.AppBugsHandler.Log(error, "CyreZo");
            }
        }

        /// <summary>
        /// This function is used to direct on cozybox using stored profile and network settings. 
        /// If the profile is not present it return false.
        /// </summary>
        /// <returns>return true if user is redirected else return false.</returns>
        private bool reDirectToLocator()
        {
            string stdProfilePath = "";
            string minPhoneNumber = "";
            Profile profile = null;
            bool redirectStatus = false;
            try
            {
                // Redirecting is considered only when no connection is up, the LAN is disconnected
                // and no WLAN list or GPRS, EDGE, UMTS or CDMA network is known; otherwise the
                // result is false.
                if (!IsConnected && m_lanNetwork == LANStatus.Disconnected
                    && wlanNetworks == null && m_gprsNetwork == null && m_edgeNetwork == null &&
                    m_umtsNetwork == null && m_cdmaNetwork == null)
                {
                    // With no stored standard dial-up profile the result is true. When one exists,
                    // the result is true only if its phone number is blank.
                    stdProfilePath = GUIContext.DataHandler.ProfilesMgr.getStdProfile(NetworkType.DIALUP.ToString());
                    if (stdProfilePath != "")
                    {
                        try
                        {
                            profile = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(stdProfilePath,
                                typeof(DialupProfile));
                            // A null profile leaves minPhoneNumber empty, which also counts as
                            // blank and redirects.
                            if (profile != null)
                                minPhoneNumber = ((DialupProfile)profile).DialupInformation.Phone;

                            if (minPhoneNumber.Trim() == "")
                                redirectStatus = true;
                        }
                        catch (Exception error)
                        {
                            // A profile that fails to load is logged and leaves the result false.
                            GUIContext.AppBugsHandler.Log(error, "CyreZo");
                        }
                    }
                    else
                        redirectStatus = true;

                }
            }
            catch (Exception e)
            {
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
            }
            return redirectStatus;
        }

        /// <summary>
        /// Hooks the events to the system tray icon and handles the one.
        /// </summary>
        public void HookToNotificationIcon()
        {
			// Each call adds one more handler. UnHookToNotificationIcon removes one even though it
			// passes a new delegate instance, because delegates compare equal by target and
			// method.
			notifyIconMDI.DoubleClick += new EventHandler(notifyIconMDI_DoubleClick);
			notifyIconMDI.Text = this.Text;
			
			// Tray menus are enabled here and disabled by UnHookToNotificationIcon; both methods
			// reset FirstTimeHide to false.
			EnableNotificationMenus();
			GUIContext.FirstTimeHide = false;
		}
		/// <summary>
		/// Unhooks the events on the system tray icon.
		/// </summary>
		public void UnHookToNotificationIcon(){
			
			notifyIconMDI.DoubleClick -=  new EventHandler(notifyIconMDI_DoubleClick);
			notifyIconMDI.Text = this.Text;

			DisableNotificationMenus();
			GUIContext.FirstTimeHide = false;
		}

        /// <summary>
        /// Check uncheques the menu options for Connect and Location.
        /// </summary>
        /// <param name="objMenu"></param>
		internal void CheckUncheckMenuOptions(MenuCommand objMenu)
		{
			// Radio-style selection: the previously checked command is unchecked first, so passing
			// the same command again leaves it checked. menuCommandPrevious must be set before the
			// first call.
			menuCommandPrevious.Checked = false;
			objMenu.Checked = true;
			menuCommandPrevious = objMenu;
		}
        /// <summary>
        /// Supportable code for 'Intel' case
        /// </summary>
        internal void RedirectOnSupport()
        {
            // Defers the support action by about one second on tmrUI.
            tmrUI.Tick += new EventHandler(this.tmrRedirectOnSupport);
            tmrUI.Interval = 1000;
            tmrUI.Enabled = true;
        }
        /// <summary>
        /// Supportable code for 'Intel' case
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmrRedirectOnSupport(object sender, EventArgs e)
        {
            // The timer is stopped before the support action runs, so one enable fires that action
            // once.
            tmrUI.Enabled = false;
            imgButtonSupport_MouseUp(null,null);
        }
        /// <summary>
        /// Performs the action on all the plugins with the given arguments.
        /// </summary>
        /// <param name="actCode">Action code to determine plugin to where this act to be performed.</param>
        /// <param name="arguments">Arguments to perform the action.</param>
        /// <returns>Array of the objects as result of action.</returns>
        /// <exception cref="ApplicationException">Plugin does not support, throws an exception.</exception>
        public object[] PerformPluginAct(int actCode, params object[] arguments)
        {
            int i;
            object[] objResult = null;
            IGUIPlugin objGUIPlugin;
            bool IsExecuted = false;
            try
            {
                // Plugins are tried in guiPlugins order. The first one that implements
                // IGUIPluginExtension and reports the act code as supported handles it, and later
                // plugins are not asked.
                for (i = 0; i < guiPlugins.Count; ++i)
                {
                    objGUIPlugin = (IGUIPlugin)guiPlugins[i];
                    // The interface is matched by its simple name through GetInterface, not by
                    // type identity.
                    if (objGUIPlugin.GetType().GetInterface(typeof(IGUIPluginExtension).Name) != null)
                    {
                        if (((IGUIPluginExtension)objGUIPlugin).IsActSupported(actCode))
                        {
                            objResult = ((IGUIPluginExtension)objGUIPlugin).PerformAct(actCode, arguments);
                            // IsExecuted is set only after PerformAct returns. A plugin that
                            // throws is therefore logged and then reported through the same
                            // ApplicationException as a missing plugin.
                            IsExecuted = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GUIContext.AppBugsHandler.Log(e,"CyreZo");
            }
            // Thrown outside the try, so callers always get this exception when no plugin ran the
            // act; a plugin that ran and returned null gives null.
            if (!IsExecuted)
                throw new ApplicationException("No plugin found to perform requested action. Code: " + actCode.ToString());
            return objResult;
        }

        /// <summary>
        /// Performs the action on all the plugins with the given arguments.
        /// </summary>
        /// <param name="actCode">Action code to determine plugin to where this act to be performed.</param>
        /// <param name="arguments">Arguments to perform the action.</param>
        /// <returns>Array of the objects as result of action.</returns>
        /// <exception cref="ApplicationException">Plugin does not support, throws an exception.</exception>
        public object[] PerformPluginAct(int actCode, object[] arguments, out string flag)
        {
            int i;
            object[] objResult = null;
            IGUIPlugin objGUIPlugin;
            bool IsExecuted = false;
            // flag defaults to empty and keeps that value unless the chosen plugin assigns it.
            flag = "";
            try
            {
                for (i = 0; i < guiPlugins.Count; ++i)
                {
                    objGUIPlugin = (IGUIPlugin)guiPlugins[i];
                    if (objGUIPlugin.GetType().GetInterface(typeof(IGUIPluginExtension).Name) != null)
                    {
                        if (((IGUIPluginExtension)objGUIPlugin).IsActSupported(actCode))
                        {
                            objResult = ((IGUIPluginExtension)objGUIPlugin).PerformAct(actCode, arguments, out flag);
                            IsExecuted = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
            }
            if (!IsExecuted)
                throw new ApplicationException("No plugin found to perform requested action. Code: " + actCode.ToString());
            return objResult;
        }
        /// <summary>
		/// Execute the parameterless act, supported by this plugin.
		/// </summary>
		/// <param name="action"></param>
		public void PerformGUIAct(MainPluginActs action)
		{
            try
            {
                switch (action)
                {
                    case MainPluginActs.ACT_PROFILES_LOADED:
                        // A finished profile load is passed on as a preference change with code
                        // 10000.
                        OnPreferencesChanged(10000, "Preferences changed.");
                        break;
                    case MainPluginActs.ACT_PROFILE_LOAD_STARTED:
                        break;
                    case MainPluginActs.ACT_PROFILE_LOAD_FINISHED:
                        break;
                    case MainPluginActs.ACT_EXIT:
                        this.Close();
                        break;
                    case MainPluginActs.ACT_PROFILES_MANAGER:
                        try
                        {
                            openProfilesManager();
                        }
                        catch
                        {
                            // Any failure while opening the manager becomes an
                            // ApplicationException, which the outer catch logs instead of passing
                            // to the caller.
                            throw new ApplicationException("Cannot open Profiles manager.");
                        }
                        break;
                    case MainPluginActs.ACT_INTELLIGENT_PHONEBOOK:
                        try
                        {
                            FrmPhoneBook objPhoneBook
                                = new FrmPhoneBook();
                            ShowMDIClient(objPhoneBook);
                        }
                        catch (Exception)
                        {
                        }
                        break;
                    case MainPluginActs.ACT_PHONEBOOK_UPDATE:
                        try
                        {
                            frmPhoneBookUpdate objPBUpdatefrm = new frmPhoneBookUpdate();
                            if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
                                objPBUpdatefrm.TopMost = true;

                            // Shown modally with this form as owner, so the call blocks until the
                            // update dialog closes; errors from these phone book forms are dropped
                            // without logging.
                            objPBUpdatefrm.ShowDialog(this);
                        }
                        catch (Exception)
                        {
                        }
                        break;
                    case MainPluginActs.ACT_CONNECTIVITY_SCREEN:
                        try
                        {
                            // The SCM is sent the auto-update preference before the connectivity
                            // screen is rebuilt.
                            SCMClient.Instance.SendMessageToSCM(SCMMessageCode.ChangeStatusVisibility,GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.EnableAutoUpdates);
                            openConnectivityForm();
                        }
                        catch (Exception)
                        {
                        }
                        break;
                    case MainPluginActs.ACT_TRYING_TO_CONNECT:
                        // Ignored when no connectivity screen has been opened.
                        if (m_objFrmConnectivity != null)
                            m_objFrmConnectivity.TryingToConnect(true);
                        break;

                    case MainPluginActs.ACT_LOAD_POL_MAIN:
                        this.Cursor = Cursors.Default;
                        break;
                }
            }
            catch (Exception error)
            {
                GUIContext.AppBugsHandler.Log(error, "CyreZo");
            }
		}

        /// <summary>
        /// Execute the act with the given data, supported by this plugin.
        /// </summary>
        /// <param name="action"></param>
        public void PerformGUIAct(MainPluginActs action, object[] data)
        {
            try
            {
                switch (action)
                {
                    case MainPluginActs.ACT_VPN_CONNECTION_FOUND:

                        // The tunnel name is stored only while a connection is up; otherwise this
                        // act does nothing.
                        if (IsConnected)
                        {
                            if (data[0] != null && data[0].ToString() != "")
                            {
                                bestConnectionName = data[0].ToString(); 
                            }
                            else
                            {
                                // A null or empty name is replaced by the fixed "No Tunnel Found"
                                // caption and logged.
                                bestConnectionName = "No Tunnel Found";
                                GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug,"Couldn't found best connection - Cannot connect to Intel's network", "MAUI");
                            }
                            if (m_objFrmConnectivity != null)
                                m_objFrmConnectivity.setBestConnection(TunnelName);
                            
                            //FETCH USER PREFERNCES FOR ANY ACTION
                            if (GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AutoConnectToVPN)
                            {
                                // tryingToConnectToVPN blocks a second auto-connect while one is
                                // pending. ACT_VPN_CONNECT_AUTO_CONNECTION clears it.
                                if (tryingToConnectToVPN) // return if already auto connecting
                                    break;
                                // The check reads data[0], not the stored caption, so the
                                // placeholder name never starts an auto-connect.
                                if (data[0] != null && data[0].ToString().Trim() != "")
                                {
                                    GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Auto Connecting to Intel's Network via " + TunnelName, "CyreZo");
                                    PerformPluginAct(11105, new object[1] { VPNQueryEnums.autoConnect.ToString() });
                                    // The flag is set after the act is sent. If PerformPluginAct
                                    // throws, the outer catch logs it and the flag stays false, so
                                    // the next found event tries again.
                                    lock (this)
                                    {
                                        tryingToConnectToVPN = true;
                                    }
                                }
                                else
                                    GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Auto Connection not possible.", "CyreZo");
                            }
                        }
                        break;
                    
                    case MainPluginActs.ACT_VPN_CONNECTION_STATUS:
                        
                        // If Connection Status is Disabled.
                        if (data[0].ToString().ToLower() == "disabled")
                        {
                        }
                        else if (data[0].ToString().ToLower() == "enabled")
                        {
                        }
                        break;
                    
                    case MainPluginActs.ACT_VPN_CONNECT_AUTO_CONNECTION:

                        // data[0] must read as True or False. Anything else makes Boolean.Parse
                        // throw; the outer catch logs the exception and tryingToConnectToVPN is
                        // not reset.
                        if (Boolean.Parse(data[0].ToString()))
                        {
                            isVPNConnected = true;

                            if (m_objFrmConnectivity != null)
                            {
                                // When the connectivity screen is open, it receives the new VPN
                                // state and refreshes its VPN controls, and its connecting
                                // indicator is cleared.
                                m_objFrmConnectivity.setConnectToIntelStatus(IsVPNConnected);
                                m_objFrmConnectivity.EnableDisableVPNControls();
                                m_objFrmConnectivity.TryingToConnect(false);
                            }

                            changeIntelIndidcatorStatus(isVPNConnected);

                            // The Disconnect menu item is enabled only when a LAN link is also up;
                            // the false branch leaves it unchanged.
                            if (m_lanNetwork == LANStatus.Connected)
                                menuItemDisconnect.Enabled = true;
                        }
                        else if (!Boolean.Parse(data[0].ToString()))
                        {
                            isVPNConnected = false;
                            if (m_objFrmConnectivity != null)
                            {
                                m_objFrmConnectivity.setConnectToIntelStatus(IsVPNConnected);
                                m_objFrmConnectivity.EnableDisableVPNControls();
                                m_objFrmConnectivity.TryingToConnect(false);
                            }
                            changeIntelIndidcatorStatus(isVPNConnected);
                        }
                        // Clearing the pending flag allows the next ACT_VPN_CONNECTION_FOUND to
                        // start an auto-connect again.
                        lock (this)
                        {
                            tryingToConnectToVPN = false;
                        }
                        break;
                    
                    case MainPluginActs.ACT_VPN_CONNECT_CONNECTED:

                        // data must have at least two elements, and data[1] holds the connected
                        // tunnel name. An empty name leaves the stored name and the screen
                        // unchanged.
                        if (data[1].ToString() != "")
                        {
                            bestConnectionName = data[1].ToString();
                            if (m_objFrmConnectivity != null)
                            {
                                m_objFrmConnectivity.TryingToConnect(false);
                                m_objFrmConnectivity.setBestConnection(bestConnectionName);
                            }
                        }
                        break;
                    
                    case MainPluginActs.ACT_VPN_CONNECTION_STATE_CHANGED:
                        
                        // data[0] must be a MAUIConnectionArgs. The dial-up plugin is looked up
                        // once and used by both status branches.
                        if (data != null && data.Length > 0)
                        {
                            DevicePlugin objPlgDUN = GUIFuncLib.GetActivePlugin(NetworkType.DIALUP);
                            MAUIConnectionArgs mauiConStatus = (MAUIConnectionArgs)data[0];
                            // Checking current status of dialup connection.
                            if (mauiConStatus.ConnectionStatus == 10202)
                            {
                                // For status 10202, which this branch reports as a successful
                                // dial-up connection, the flag is set. If the dial-up plugin
                                // implements IRas, it receives the RAS handle, and m_objProfile as
                                // its connected profile when one is set.
                                isMauiDialupConnection = true;
                                if (objPlgDUN != null
                                    && objPlgDUN.GetType().GetInterface(typeof(IRas).Name) != null)
                                {
                                    if(m_objProfile != null)
                                        ((IRas)objPlgDUN).ConnectedProfile = m_objProfile;
                                    ((IRas)objPlgDUN).RasInstance(mauiConStatus.rasHandle);
                                }
                                if (m_objFrmConnectivity != null)
                                {
                                    m_objFrmConnectivity.SetCorporateNetworkStatus(false);
                                    m_objFrmConnectivity.TryingToConnect(false);
                                }
                                changeIntelIndidcatorStatus(isMauiDialupConnection);
                                OnConnectionStateChanged(NetworkType.DIALUP
                                 , 10202, "Intel Dialup network connection successful.");
                            }
                            else
                                if (mauiConStatus.ConnectionStatus == 10204)
                                {
                                    // Status 10204, reported as a successful disconnection, clears
                                    // the flag and the plugin's connected profile before passing
                                    // the handle. Any other status value changes nothing.
                                    isMauiDialupConnection = false;
                                    if (objPlgDUN != null
                                         && objPlgDUN.GetType().GetInterface(typeof(IRas).Name) != null)
                                    {
                                        ((IRas)objPlgDUN).ConnectedProfile = null;
                                        ((IRas)objPlgDUN).RasInstance(mauiConStatus.rasHandle);
                                    }
                                    if (m_objFrmConnectivity != null)
                                    {
                                        m_objFrmConnectivity.SetCorporateNetworkStatus(false);
                                        m_objFrmConnectivity.TryingToConnect(false);
                                        m_objFrmConnectivity.EnableDisableVPNControls();
                                    }
                                    changeIntelIndidcatorStatus(isMauiDialupConnection);
                                    OnConnectionStateChanged(NetworkType.DIALUP
                                         , 10204, "Intel Dialup network disconnection successful.");
                                }
                        }
                        break;

                    case MainPluginActs.ACT_OUTSIDE_MODE:

                        // Switches to outside mode by checking the outside items and unchecking
                        // the inside ones in both the menu items and the menu commands, which
                        // keeps the two menus in step. data[0], read as a boolean, decides whether
                        // profiles are imported.
                        isIntelCampus = false;
                        menuItemInsideIntelMode.Checked = false;
                        menuCommandIntelInside.Checked = false;
                        menuItemOutsideIntelMode.Checked = true;
                        menuCommandIntelOutside.Checked = true;
                        
                        // If Import VPN Profiles is True.
                        if (Boolean.Parse(data[0].ToString()))
                            ImportMAUIProfiles();

                        break;
                }
            }
            catch (Exception e)
            {
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
            }
        }
            
        /// <summary>
        /// Determines, whether the plugin supports specific contact item, through the source.
        /// </summary>
        /// <param name="actCode">Act, for which the plugin will be searched.</param>
        /// <param name="contactSourceType">Source type of the contact item to be enquired for.</param>
        /// <returns>true means, plugin supports that contact source, otherwise false.</returns>
        public bool IsPluginContactTypeSupported(int actCode, ContactSourceType contactSourceType)
        {
            int i;
            bool IsPluginSupports = false;
            IGUIPlugin objGUIPlugin;
            bool IsExecuted = false;
            try
            {
                // Same first-match search as PerformPluginAct. The candidate must implement
                // IGUIPluginImpExp, matched by name, and is then cast to IGUIPluginExtension for
                // IsActSupported, so it must implement both interfaces. A failed cast is logged
                // and ends in the ApplicationException below.
                for (i = 0; i < guiPlugins.Count; ++i)
                {
                    objGUIPlugin = (IGUIPlugin)guiPlugins[i];
                    if (objGUIPlugin.GetType().GetInterface(typeof(IGUIPluginImpExp).Name) != null)
                    {
                        if (((IGUIPluginExtension)objGUIPlugin).IsActSupported(actCode))
                        {
                            // The first supporting plugin's answer is returned as is; a false
                            // answer still ends the search.
                            IsPluginSupports = ((IGUIPluginImpExp)objGUIPlugin).IsContactTypeSupported(actCode,contactSourceType);
                            IsExecuted = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
            }
            if (!IsExecuted)
                throw new ApplicationException("No plugin found to perform requested action. Code: " + actCode.ToString());
            return IsPluginSupports;
        }

        /// <summary>
        /// Notfies to the framework that user has created a new profile.
        /// </summary>
        /// <param name="currentAct">Recently done action.</param>
        /// <param name="sourcePath">Source path.</param>
        /// <param name="targetPath">Target path.</param>
        /// <param name="targetProfile">Target profile.</param>
        public void NotifyProfileInfoUpdated(UserAction currentAct, string sourcePath, string targetPath, Profile targetProfile)
        {
            // There is no try here, so exceptions from OnProfileInfoUpdated reach the caller,
            // unlike NotifyPreferencesChanged, which logs them.
            this.OnProfileInfoUpdated(currentAct, sourcePath, targetPath, targetProfile);            
        }
        /// <summary>
        /// Notfies to the framework that user preference has been changed by using preferences form.
        /// </summary>
        /// <param name="code">Notification code.</param>
        /// <param name="message">Notification message.</param>
        public void NotifyPreferencesChanged(int code, string message)
        {
            try
            {
                this.OnPreferencesChanged(code, message);
            }
            catch (Exception e)
            {
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
            }
        }

        /// <summary>
        /// Checks all the buttons of the toolbar named Apps on request of a plugin.
        /// </summary>
        public void OnCheckAppsButtons()
        {
            try
            {
                checkAppsButtons();
            }
            catch (Exception e)
            {
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
            }
        }

        /// <summary>
        /// Request of a plugin to create the shortcut bar.
        /// </summary>
        public void OnCreateShortCutBar()
        {
            try
            {
            }
            catch (Exception e)
            {
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
            }
        }

		/// <summary>
		/// Identifies whether network specified by type of network is available or not.
		/// </summary>
		/// <param name="typeOfNetwork">Type of network, which needs to be checked for its availability.</param>
		/// <returns>true if supported, otherwise false.</returns>
        public bool IsNetworkAvailable(NetworkType typeOfNetwork, ref Network[] networks)
        {
            bool available = false;
            try
            {
                // networks is always reset to null first, and only the WLAN branch fills it.
                networks = null;
                if (typeOfNetwork == NetworkType.WLAN)
                {
                    // WLAN availability comes from the cached wlanNetworks list rather than from
                    // the plugin.
                    available = (wlanNetworks == null ? false : true);
                    networks = wlanNetworks;
                }
                else
                {
                    DevicePlugin devPlugin;
                    // GPRS, EDGE and UMTS count as available when their active plugin, cast to
                    // INetworkState, reports InRange. Any other network type returns false.
                    if (typeOfNetwork == NetworkType.GPRS)
                    {
                        devPlugin = GUIFuncLib.GetActivePlugin(NetworkType.GPRS);
                        if (devPlugin != null)
                        {
                            if (((INetworkState)devPlugin).ActiveState == NetworkStateType.InRange)
                                available = true;
                        }
                    }
                    else if (typeOfNetwork == NetworkType.EDGE)
                    {
                        devPlugin = GUIFuncLib.GetActivePlugin(NetworkType.EDGE);
                        if (devPlugin != null)
                        {
                            if (((INetworkState)devPlugin).ActiveState == NetworkStateType.InRange)
                                available = true;
                        }
                    }
                    else if (typeOfNetwork == NetworkType.UMTS)
                    {
                        devPlugin = GUIFuncLib.GetActivePlugin(NetworkType.UMTS);
                        if (devPlugin != null)
                        {
                            if (((INetworkState)devPlugin).ActiveState == NetworkStateType.InRange)
                                available = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
            }
            return available;
        }
		/// <summary>
		/// Shows the connection configuration dialog for the network, specified by that.
		/// </summary>
		/// <param name="typeOfNetwork">Type of network for which the configuration dialog will be shown.</param>
		/// <param name="profile">Profile name to be edited or saved up.</param>
		/// <param name="oneTimeConnect">true if user has checked option to connect one time (never save), otherwise false.</param>
		/// <param name="setAsDefault">true if user wants to set the profile as default one.</param>
		/// <returns>true is OK has been clicked over configuration dialog, otherwise false.</returns>
        public bool ConfigConnectDialog(NetworkType typeOfNetwork, ref Profile profile, ref bool oneTimeConnect, ref bool setAsDefault,string conProfCaption, bool IsBookmarkProfile)
		{
			FrmWLANConfig objFrmWLANConfig;
			DialogResult returnValue;
			bool IsUserSelect = false;
			
			try
			{
				// WLAN and DIALUP both open FrmWLANConfig with the same setup. Any other network
				// type returns false without showing a dialog.
				if(typeOfNetwork == NetworkType.WLAN)
				{
					// The dialog receives the caller's profile object; the ref profile itself is
					// not reassigned in this method.
					objFrmWLANConfig = new FrmWLANConfig(profile);
					objFrmWLANConfig.IsBookmark = IsBookmarkProfile;
                    objFrmWLANConfig.ConProfileCaption = conProfCaption;
					if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
						objFrmWLANConfig.TopMost = true;
					// Modal, with this form as owner. The ref flags change only when OK is
					// returned; otherwise they keep the caller's values.
					returnValue = objFrmWLANConfig.ShowDialog(this);
					if(returnValue == DialogResult.OK)
					{
						IsUserSelect = true;
						oneTimeConnect = objFrmWLANConfig.IsOneTimeConnection;
						setAsDefault = objFrmWLANConfig.SetAsDefault;
					}
				}
				else if(typeOfNetwork == NetworkType.DIALUP)
				{
                    objFrmWLANConfig = new FrmWLANConfig(profile);
					objFrmWLANConfig.IsBookmark = IsBookmarkProfile;
                    objFrmWLANConfig.ConProfileCaption = conProfCaption;
					if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
						objFrmWLANConfig.TopMost = true;
					returnValue = objFrmWLANConfig.ShowDialog(this);
					if(returnValue == DialogResult.OK)
					{
						IsUserSelect = true;
						oneTimeConnect = objFrmWLANConfig.IsOneTimeConnection;
						setAsDefault = objFrmWLANConfig.SetAsDefault;
					}
				}
            }
            catch (Exception e)
            {
                GUIContext.AppBugsHandler.Log(e, "CyreZo");
            }
			return IsUserSelect;
		}
	}
}
