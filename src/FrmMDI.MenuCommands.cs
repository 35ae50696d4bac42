/*
 * Handles the main window's menu commands, its toolbar and sub-toolbar buttons, the tray icon menu
 * and the integration pages. Each handler opens a modal dialog, swaps the page shown as the MDI
 * client, or sends a request through PerformPluginAct. A request is an event code plus an object
 * array whose first element names the action or query, and any reply comes back as an object
 * array. Before a handler switches pages it recolours the top toolbar buttons and checks
 * m_objLastMDIClient's Name, so the page already on screen is not opened again. Most handlers wrap
 * their work in try/catch and log failures with the tag "CyreZo" instead of letting them reach the
 * message loop.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Menus;
using Microsoft.Win32;

namespace CyreZo
{
	public partial class FrmMDI : RoundForm, IGUIPluginController
	{
		#region Application menu command event handlers

		/// <summary>
		/// Opens the dial settings dialog modally, owned by this form. TopMost is set only when the
		/// AlwaysOnTop preference is on; otherwise the dialog keeps its default TopMost value.
		/// </summary>
		private void menuCommandDialAC_Click(object sender, System.EventArgs e)
		{
			try
			{
				FrmDialSettings objFrmDialSettings=new FrmDialSettings();
				if(GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
					objFrmDialSettings.TopMost=true;
				objFrmDialSettings.ShowDialog(this);
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}

		}

		private void menuCommandEditBespoke_Click(object sender, System.EventArgs e)
		{
		}

		private void menuCommandSwToGPRS_Click(object sender, System.EventArgs e)
		{
		}

		private void menuCommandSwToUMTS_Click(object sender, System.EventArgs e)
		{
		}

		private void menuCommandAdministrator_Click(object sender, System.EventArgs e)
		{
		}


		private void menuCommandAdHoc_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Clears the toolbar button state before opening the profiles manager. If either call
		/// throws, the exception is logged and the manager may not appear.
		/// </summary>
		private void menuCommandConProfMgr_Click(object sender, System.EventArgs e)
		{
			try
			{
				ResetToolbarButtons();
				openProfilesManager();
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}

		}

		/// <summary>
		/// Reuses the SMS indicator's mouse-up handler and passes null for both sender and
		/// arguments. This path therefore works only while that handler does not dereference either
		/// one. There is no try/catch here, so its exceptions propagate.
		/// </summary>
		private void menuCommandSmsManager_Click(object sender, System.EventArgs e)
		{
			indicatorSMS_MouseUp(null,null);
		}

		private void OnClickMenuManager(object sender, System.EventArgs e)
		{	
		}

		/// <summary>
		/// Sends event 7000 with the single action string OPEN_CA_SETUP and ignores any reply.
		/// OnClickCostAssistantConfig below differs only in its action string. Both log to
		/// GUIFuncLib.ActiveBugsHandler rather than GUIContext.AppBugsHandler.
		/// </summary>
		private void OnClickCostAssistantSetup(object sender, System.EventArgs e)
		{
			try
			{
				ResetToolbarButtons();
				int eventCode=7000;
				object[] paramArray=new object[1];
				paramArray[0]="OPEN_CA_SETUP";
				PerformPluginAct(eventCode,paramArray);
			}
			catch (Exception cfEx)
			{
				GUIFuncLib.ActiveBugsHandler.Log(cfEx,"CyreZo");
			}

		}

		private void OnClickCostAssistantConfig(object sender, System.EventArgs e)
		{
			try
			{
				ResetToolbarButtons();
				int eventCode=7000;
				object[] paramArray=new object[1];
				paramArray[0]="OPEN_CA_CONFIG";
				PerformPluginAct(eventCode,paramArray);
			}
			catch (Exception cfEx)
			{
				GUIFuncLib.ActiveBugsHandler.Log(cfEx,"CyreZo");
			}

		}

		/// <summary>
		/// Acts only when isinternetconnected is set. Otherwise the click does nothing and shows no
		/// message.
		/// </summary>
		private void menuCommandIpReleaseRenew_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(isinternetconnected)
				{
					showIPReleaseRenew();
				}
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		/// <summary>
		/// This handler and the next three each delegate to a single show method and log any
		/// exception. Unlike the release/renew command, they run whether or not a connection is up.
		/// </summary>
		private void menuCommandNetworkRoutingData_Click(object sender, System.EventArgs e)
		{
			try
			{
				showNetworkRoutingData();
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void menuCommandIpConfiguration_Click(object sender, System.EventArgs e)
		{
			try
			{
				showIPConfiguration();
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void menuCommandCheckIPSECServices_Click(object sender, System.EventArgs e)
		{
			try
			{
				showCheckIPSECServices();
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void menuCommandRestartIPSECServices_Click(object sender, System.EventArgs e)
		{
			try
			{
				showRestartIPSECServices();
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		/// <summary>
		/// This handler has no try/catch, so an exception from creating or showing the update
		/// history form reaches the click event's caller. It also does not apply the AlwaysOnTop
		/// preference.
		/// </summary>
		private void menuCommandCheckForApplicationUpdates_Click(object sender, System.EventArgs e)
		{
			FrmUpdateHistory frm = new FrmUpdateHistory();
			frm.ShowDialog(this);
		}

		#region Update Intel Profiles
		
		/// <summary>
		/// Asks the plugin for the connection profile list (event 11105 with the
		/// ReadConnProfileList query) and imports the reply. The reply's length picks the case: a
		/// single element is imported as WLAN, and two elements are imported as WLAN from index 0
		/// and DIALUP from index 1. A null reply, or any other length, imports nothing and logs
		/// nothing.
		/// </summary>
		private void UpdateIntelProfiles()
		{
			#region First Method for Updating Intel profiles
			try
			{
				object[] objReadXMLRes = null;
				int eventCode = 11105;
				object[] paramArray;
				paramArray=new object[1];
				paramArray[0] = MauiQuerryEnums.ReadConnProfileList.ToString();
				objReadXMLRes=PerformPluginAct(eventCode,paramArray);
				if(objReadXMLRes!=null)
				{
					if(((object[])objReadXMLRes).Length==1)
					{
						try 
						{
						
							// The element is cast straight to ArrayList. If it holds some other
							// type, the cast throws and is logged by the catch just below.
							ArrayList Profiles = (ArrayList) ((object[])objReadXMLRes)[0];
							GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug,  "Found WLAN Intel Profiles to Import.", "CyreZo");
							ImportProfiles(Profiles, "WLAN");
						}
						catch (Exception cfEx)
						{
							GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
						}
					}
					else if(((object[])objReadXMLRes).Length==2) 
					{
						try 
						{
						
							ArrayList Profiles = (ArrayList) ((object[])objReadXMLRes)[0];
							GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug,  "Found WLAN Intel Profiles to Import.", "CyreZo");
							ImportProfiles(Profiles, "WLAN");
						}
						catch (Exception cfEx)
						{
							GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
						}

						// Runs even when the WLAN import above threw, because each import has its
						// own try block. For example, a bad list at index 0 still lets the dial-up
						// list at index 1 be imported.
						try 
						{
						
							ArrayList Profiles = (ArrayList) ((object[])objReadXMLRes)[1];
							GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug,  "Found Dialup Intel Profiles to Import.", "CyreZo");
							ImportProfiles(Profiles, "DIALUP");
						}
						catch (Exception cfEx)
						{
							GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
						}
					}
				}
            }
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
			#endregion

		}

		/// <summary>
		/// Completion callback for an asynchronous import. It re-enables the locator-update menu
		/// command, which menuCommandCheckForLocatorUpdates_Click disabled. It does so only when
		/// the result reports IsCompleted; otherwise the command stays disabled.
		/// </summary>
		private void AfterImportingProfiles(IAsyncResult objResult)
		{
			if(objResult.IsCompleted)
			{
				GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,  "All Intel Profiles imported successfully", "CyreZo");
				this.menuCommandCheckForLocatorUpdates.Enabled = true;
			}
		}

		#endregion Update Intel Profiles

		/// <summary>
		/// First asks the plugin, with the MAUIIsLocatorCard query, whether a locator card is
		/// present. Only when the reply's first element parses as true does it disable this command
		/// and start ImportMAUIProfiles. An empty reply, a null first element, or text other than
		/// True/False throws, and the catch handles it.
		/// </summary>
		private void menuCommandCheckForLocatorUpdates_Click(object sender, System.EventArgs e)
		{
			try
			{
				int eventCode = 11105;
				object[] objReadXMLRes = null;
				object[] paramArray;
				// First check if it is a ZM locator Card or not
				paramArray=new object[1];
				paramArray[0] = MauiQuerryEnums.MAUIIsLocatorCard.ToString();
				
				objReadXMLRes=PerformPluginAct(eventCode,paramArray);
				if(objReadXMLRes!=null && Boolean.Parse(objReadXMLRes[0].ToString()))
				{
					this.menuCommandCheckForLocatorUpdates.Enabled = false;
					ImportMAUIProfiles();
				}
            }
			catch (Exception ex)
			{
				// Puts the cursor back to default before logging, whichever step failed.
				this.Cursor = Cursors.Default;
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}
		}

		/// <summary>
		/// Follows the same modal pattern as the dial settings dialog: create the form, set TopMost
		/// only when AlwaysOnTop is on, then show it owned by this form.
		/// </summary>
		private void menuCommandLocProfMgr_Click(object sender, System.EventArgs e)
		{
			try
			{
				FrmLocProfile objFrmLocProfile = new FrmLocProfile();
				if(GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
					objFrmLocProfile.TopMost = true;
				objFrmLocProfile.ShowDialog(this);
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		/// <summary>
		/// Same modal pattern, applied to the profile import/export dialog.
		/// </summary>
		private void menuCommandImpProsetProfiles_Click(object sender, System.EventArgs e)
		{
			try
			{
				FrmImpExpProfile objFrmImpExpProfile = new FrmImpExpProfile();
				if(GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
					objFrmImpExpProfile.TopMost = true;
				objFrmImpExpProfile.ShowDialog(this);
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void menuCommandToolkitPreferences_Click(object sender, System.EventArgs e)
		{
		}

		private void menuCommandAdminPassword_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Builds the path as the executable's folder, then Help, then GUILanguage prefixed
		/// directly onto ZM_Help.chm with no separator. For example, a GUILanguage of "EN" gives
		/// Help\ENZM_Help.chm. imgButtonGUIHelp_Click builds the same path.
		/// </summary>
		private void menuCommandHelpTopics_Click(object sender, System.EventArgs e)
		{
			try
			{
				GUIFuncLib.openApp(Path.Combine(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),"Help"),GUIContext.DataHandler.CriticalDetails.GUILanguage+"ZM_Help.chm"),ExternalApplications.HELP);
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		/// <summary>
		/// Unlike imgButtonUserGuide_Click, this menu path resets the toolbar buttons before
		/// showing the user guide.
		/// </summary>
		private void menuCommandUserGuide_Click(object sender, System.EventArgs e)
		{
			try
			{
				ResetToolbarButtons();
				showUserGuide();
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void menuCommandAboutUs_Click(object sender, System.EventArgs e)
		{
			try
			{
				FrmAboutUs frmAboutUs=new FrmAboutUs();
				if(GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
					frmAboutUs.TopMost=true;
				frmAboutUs.ShowDialog(this);
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void menuCommandUpgradeTrial_Click(object sender, System.EventArgs e)
		{
		}

		private void menuCommandBuyOnline_Click(object sender, System.EventArgs e)
		{
			try
			{
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}

		}

		/// <summary>
		/// Opens the support page unless the current MDI client is already named frmSupportNew, so
		/// repeated clicks do not reload it. The support button is marked active (ON image, white
		/// text) and the connect, locator and other buttons inactive (OFF images, black text). Each
		/// button gets the same image for ImageOn and ImageOff, so it looks the same pressed or
		/// not. Refresh repaints each button immediately. This handler has no try/catch.
		/// </summary>
		private void menuCommandLogViewer_Click(object sender, System.EventArgs e)
		{
			if(m_objLastMDIClient==null || m_objLastMDIClient.Name!="frmSupportNew")
			{
				imgButtonSupport.ImageOn=GUIContext.ActiveSkin.IMAGES_SUPPORT_ON;
				imgButtonSupport.ImageOff=GUIContext.ActiveSkin.IMAGES_SUPPORT_ON;
				imgButtonSupport.ForeColor=Color.White;
				imgButtonSupport.Refresh();
				imgButtonConnect.ImageOn=GUIContext.ActiveSkin.IMAGES_CONNECTOFF;
				imgButtonConnect.ImageOff=GUIContext.ActiveSkin.IMAGES_CONNECTOFF;
				imgButtonConnect.ForeColor=Color.Black;
				imgButtonConnect.Refresh();                
				imgButtonFindAccess.ImageOn=GUIContext.ActiveSkin.IMAGES_ZM_LOCATOROFF;
				imgButtonFindAccess.ImageOff=GUIContext.ActiveSkin.IMAGES_ZM_LOCATOROFF;
                imgButtonFindAccess.ForeColor = Color.Black;
                imgButtonFindAccess.Refresh();
				imgButtonSkype.ImageOn=imgButtonSkype.ImageOff=GUIContext.ActiveSkin.IMAGES_SKYPE_OFF;
				imgButtonSkype.ForeColor=Color.Black;
				imgButtonSkype.Refresh();
				frmSupportNew frmSupportNew=new frmSupportNew();
				if(GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
					frmSupportNew.TopMost=true;
				ShowMDIClient(frmSupportNew);
			}
		}

		#endregion

		#region Toolbar button event handlers

		/// <summary>
		/// Tracks which top toolbar button owns the sub-toolbar in m_imgButtonLast, and whether
		/// that button is down in m_blnDown. The first click records the sender and shows its
		/// sub-toolbar. Clicking the same button again only flips m_blnDown. Clicking a different
		/// button stops m_tmrSubToolbar, repositions the previous flex panel, then makes the sender
		/// current and shows its sub-toolbar. Every path ends in the wait loop below.
		/// </summary>
		private void ToolbarButton_Click(object sender,System.EventArgs e)
		{
			try
			{
				if(m_imgButtonLast==null)
				{
					m_imgButtonLast=(ImgButton)sender;
					m_blnDown=true;
					setLastSubToolBar();
				}

					//---
					// find out which tool bar button is clicked
					// if already down (i.e. clicked twice in row), up it
					// if other button down, hide its toolbar and show current toolbar
				else
					if(m_imgButtonLast!=null)
				{
					// When the same button is clicked twice in a row, the timer is not stopped and
					// setPosOfSubToolBars is not called. Only the down state changes.
					if(m_imgButtonLast==(ImgButton)sender)
					{
						// up the pressed button
						m_blnDown=!m_blnDown;
					}
					else
					{
						// stop timer
						m_tmrSubToolbar.Change(-1,-1);

						// button down is a new one
						// hide down one and activate new one
						setPosOfSubToolBars(m_flexPanelLast);
						m_blnDown=true;
						m_imgButtonLast=(ImgButton)sender;
						setLastSubToolBar();
					}
				}

				// Raises the flag and pumps messages until other code clears it, because nothing
				// in this method sets it back to false. The handler therefore returns only after
				// the code that moves the sub-toolbar resets m_blnMovingSubToolbar. DoEvents keeps
				// the form processing messages meanwhile, including further clicks, which can
				// re-enter this handler.
				m_blnMovingSubToolbar = true;
				while(true)
				{
					Application.DoEvents();
					if(!m_blnMovingSubToolbar)
						break;

				}

			}
			catch(Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void OnHideSubToolbar(object sender, EventArgs e)
		{
			try
			{
			}
			catch(Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void OnCmdHideSubToolbar(MenuCommand objCmd)
		{
			try
			{
			}
			catch(Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}
		#endregion

		#region Sub-Toolbar button event handlers

		private void imgButtonConnect_Click(object sender, System.EventArgs e)
		{
		}

        /// <summary>
        /// Runs the connect button's click process with imgButtonConnect as sender and empty event
        /// args, then compares that button's caption with the localized connection-options text.
        /// </summary>
        private void imgButtonLAN_Click(object sender, System.EventArgs e)
        {
            try
            {
                clickConnectProcess(imgButtonConnect,EventArgs.Empty);

                if (imgButtonConnect.Caption == GUIContext.ActiveLang.getString(Common.JCMConnectionsOptions))
                {
                }
            }
            catch (Exception cfEx)
            {
                GUIContext.AppBugsHandler.Log(cfEx, "CyreZo");
            }
        }

		/// <summary>
		/// Calls ConnectWLANNetwork only after clickConnectProcess has run, and only if the connect
		/// button's caption then equals the localized JCMConnectionsOptions text and the WLAN
		/// button is enabled. The caption is read after the process call, so the two steps must
		/// keep this order.
		/// </summary>
		private void imgButtonWLAN_Click(object sender, System.EventArgs e)
		{
			try
			{
				clickConnectProcess(imgButtonConnect,EventArgs.Empty);

				if (imgButtonConnect.Caption == GUIContext.ActiveLang.getString(Common.JCMConnectionsOptions)
					&& imgButtonWLAN.Enabled)
				{
					ConnectWLANNetwork();
				}
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx, "CyreZo");
			}
		}

		/// <summary>
		/// Uses the same gating as the WLAN handler, but checks the dial-up button's Enabled flag
		/// and calls ConnectDialupNetwork.
		/// </summary>
		private void imgButtonDialup_Click(object sender, System.EventArgs e)
		{
			try
			{
				clickConnectProcess(imgButtonConnect,EventArgs.Empty);

				if (imgButtonConnect.Caption == GUIContext.ActiveLang.getString(Common.JCMConnectionsOptions)
					&& imgButtonDialup.Enabled)
				{
					ConnectDialupNetwork();
				}
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx, "CyreZo");
			}
		}

		/// <summary>
		/// Uses the same gating again, checking imgButton25G and calling Connect25Gn3GNetwork.
		/// </summary>
		private void imgButton25G_Click(object sender, System.EventArgs e)
		{
			try
			{
				clickConnectProcess(imgButtonConnect,EventArgs.Empty);

				if (imgButtonConnect.Caption == GUIContext.ActiveLang.getString(Common.JCMConnectionsOptions)
					&& imgButton25G.Enabled)
				{
					Connect25Gn3GNetwork();
				}
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx, "CyreZo");
			}
		}

		private void imgButtonMessaging_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Passes imgButtonFindAccess, not the clicked button, to clickMessagingProcess together
		/// with the original event args. After logging the EMAIL session app, the main window is
		/// minimized.
		/// </summary>
		private void imgButtonEmail_Click(object sender, System.EventArgs e)
		{
			try
			{
                clickMessagingProcess(imgButtonFindAccess,e);
				logSessionApp("EMAIL");
				WindowState=FormWindowState.Minimized;
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}
				
		/// <summary>
		/// Runs the same messaging process, then opens the SMS manager instead of logging a session
		/// app.
		/// </summary>
		private void imgButtonSMS_Click(object sender, System.EventArgs e)
		{
			try
			{
                clickMessagingProcess(imgButtonFindAccess, e);
				openSMSManager();
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		/// <summary>
		/// Logs the IM session app but, unlike the email button, leaves the window state unchanged.
		/// </summary>
		private void imgButtonIM_Click(object sender, System.EventArgs e)
		{
			try
			{
                clickMessagingProcess(imgButtonFindAccess, e);
				logSessionApp("IM");
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		/// <summary>
		/// Looks up the application name under KeyStdCustom3 on every click, so a name changed in
		/// StandardApplications is used without rebuilding the toolbar. Custom4 and Custom5 below
		/// follow the same messaging route.
		/// </summary>
		private void imgButtonCustom3_Click(object sender, System.EventArgs e)
		{
			try
			{
                clickMessagingProcess(imgButtonFindAccess, e);
				logSessionApp(GUIContext.DataHandler.StandardApplications.GetItem("KeyStdCustom3").strAppName);
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void imgButtonCustom4_Click(object sender, System.EventArgs e)
		{
			try
			{
                clickMessagingProcess(imgButtonFindAccess, e);
				logSessionApp(GUIContext.DataHandler.StandardApplications.GetItem("KeyStdCustom4").strAppName);
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void imgButtonCustom5_Click(object sender, System.EventArgs e)
		{
			try
			{
                clickMessagingProcess(imgButtonFindAccess, e);
				logSessionApp(GUIContext.DataHandler.StandardApplications.GetItem("KeyStdCustom5").strAppName);
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void imgButtonApplications_Click(object sender, System.EventArgs e)
		{
			try
			{
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		/// <summary>
		/// Application buttons run clickApplicationsProcess with imgButtonApplications as sender
		/// and empty args, then log a fixed session name. The Intranet and VPN handlers use the
		/// same pattern.
		/// </summary>
		private void imgButtonWeb_Click(object sender, System.EventArgs e)
		{
			try
			{
				clickApplicationsProcess(imgButtonApplications,EventArgs.Empty);
				logSessionApp("WEB");
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void imgButtonIntranet_Click(object sender, System.EventArgs e)
		{
			try
			{
				clickApplicationsProcess(imgButtonApplications,EventArgs.Empty);
				logSessionApp("INTRANET");
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void imgButtonVPN_Click(object sender, System.EventArgs e)
		{
			try
			{
				clickApplicationsProcess(imgButtonApplications,EventArgs.Empty);
				logSessionApp("VPN");
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		/// <summary>
		/// Logs the name stored under KeyStdCustom1, looked up at click time.
		/// </summary>
		private void imgButtonCustom1_Click(object sender, System.EventArgs e)
		{
			try
			{
				clickApplicationsProcess(imgButtonApplications,EventArgs.Empty);
				if (GUIContext.DataHandler.StandardApplications.GetItem("KeyStdCustom1").strAppName == Common.SalesForce)
                    logSessionApp(GUIContext.DataHandler.StandardApplications.GetItem("KeyStdCustom1").strAppName);
				else
                    logSessionApp(GUIContext.DataHandler.StandardApplications.GetItem("KeyStdCustom1").strAppName);
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void imgButtonCustom2_Click(object sender, System.EventArgs e)
		{
			try
			{
				clickApplicationsProcess(imgButtonApplications,EventArgs.Empty);
				if (GUIContext.DataHandler.StandardApplications.GetItem("KeyStdCustom2").strAppName == Common.WebAct)
                    logSessionApp(GUIContext.DataHandler.StandardApplications.GetItem("KeyStdCustom2").strAppName);
				else
                    logSessionApp(GUIContext.DataHandler.StandardApplications.GetItem("KeyStdCustom2").strAppName);
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		/// <summary>
		/// Custom6 and Custom7 go through the applications route, whereas Custom3 to Custom5 go
		/// through the messaging route with imgButtonFindAccess.
		/// </summary>
		private void imgButtonCustom6_Click(object sender, System.EventArgs e)
		{
			try
			{
				clickApplicationsProcess(imgButtonApplications,EventArgs.Empty);
				logSessionApp(GUIContext.DataHandler.StandardApplications.GetItem("KeyStdCustom6").strAppName);
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void imgButtonCustom7_Click(object sender, System.EventArgs e)
		{
			try
			{
				clickApplicationsProcess(imgButtonApplications,EventArgs.Empty);
				logSessionApp(GUIContext.DataHandler.StandardApplications.GetItem("KeyStdCustom7").strAppName);
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void imgButtonSupport_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Shows the IT support page and logs any failure.
		/// </summary>
		private void imgButtonITSupport_Click(object sender, System.EventArgs e)
		{
			try
			{
				showITSupport();
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}

		}

		private void imgButtonGUIHelp_Click(object sender, System.EventArgs e)
		{
			try
			{
				GUIFuncLib.openApp(Path.Combine(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),"Help"),GUIContext.DataHandler.CriticalDetails.GUILanguage+"ZM_Help.chm"),ExternalApplications.HELP);
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		/// <summary>
		/// Unlike the user-guide menu command, this does not reset the toolbar buttons first.
		/// </summary>
		private void imgButtonUserGuide_Click(object sender, System.EventArgs e)
		{
			try
			{
				showUserGuide();
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void imgButtonOnlineSupport_Click(object sender, System.EventArgs e)
		{
			try
			{
				showOnlineSupport();
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}


		#endregion

		#region Tool strip logo event handlers

		/// <summary>
		/// Hides the current MDI client before opening the connectivity form, so the logo always
		/// returns to that page whatever was shown.
		/// </summary>
		private void pctbxLogo_Click(object sender, System.EventArgs e)
		{
			try
			{
				hideLastMDIClient();
				if(				GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.FREEMIUM 
					&&	GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.SIERRA )
				{
				}
				openConnectivityForm();
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		#endregion

		#region Skype integration

		private void imgButtonSkype_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Check if Skype exists or not
		/// </summary>
		/// <returns></returns>
		private bool DoesSkypeExists()
		{
			// Result is true only when HKCU\Software\Skype\Phone holds a SkypePath value. The key
			// is opened writable. If the key is missing, OpenSubKey returns null, GetValue throws,
			// and the catch logs it and leaves the result false.
			bool strPath = false;
			try
			{
				RegistryKey RegkeyCurrusr = Registry.CurrentUser;
				RegistryKey keySubSkype = RegkeyCurrusr.OpenSubKey(@"Software\Skype\Phone",true);
				if(keySubSkype.GetValue("SkypePath")!=null)
					strPath = true;
				
				keySubSkype.Close();
			}
			catch (Exception ex)
			{
				GUIFuncLib.ActiveBugsHandler.Log(ex,"CyreZo");
			}
			return strPath;
		}

		/// <summary>
		/// Shows the page when the registry check passes. Otherwise it shows a localized Yes/No
		/// question, and on Yes it starts iexplore with a download address. Any exception is shown
		/// in a message box and also logged.
		/// </summary>
		private void imgButtonSkype_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				if (DoesSkypeExists())
					ShowSkype();
				else
				{
					DialogResult dr = DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.InfoMessages_SkypeNotAvailable), this.Text,this,MessageBoxButtons.YesNo,MessageBoxIcon.Question);
					if(dr == DialogResult.Yes)
						System.Diagnostics.Process.Start("iexplore","http://www.skype.com/download/skype/windows/downloading.html");
				}
			}
			catch(Exception ex)
			{
				    MessageBox.Show(ex.Message,this.Text,MessageBoxButtons.OK,MessageBoxIcon.Information);
					GUIFuncLib.ActiveBugsHandler.Log(ex,"CyreZo");
			}
		}

		/// <summary>
		/// Method to show the Skype
		/// </summary>
		private void ShowSkype()
		{
			// Returns early when this page is already the current MDI client. Otherwise only this
			// integration's button is marked active (ON image, white text) and the rest inactive.
			// TopMost is copied straight from AlwaysOnTop, so it is also cleared when the
			// preference is off.
			frmSkype objFrm;
			if(m_objLastMDIClient!=null && m_objLastMDIClient.Name=="frmSkype")
				return;

			imgButtonSupport.ImageOn=GUIContext.ActiveSkin.IMAGES_SUPPORT_OFF;
			imgButtonSupport.ImageOff=GUIContext.ActiveSkin.IMAGES_SUPPORT_OFF;
			imgButtonSupport.ForeColor=Color.Black;
			imgButtonSupport.Refresh();
			imgButtonConnect.ImageOn=GUIContext.ActiveSkin.IMAGES_CONNECTOFF;
			imgButtonConnect.ImageOff=GUIContext.ActiveSkin.IMAGES_CONNECTOFF;
			imgButtonConnect.ForeColor=Color.Black;
			imgButtonConnect.Refresh();                
			imgButtonFindAccess.ImageOn=GUIContext.ActiveSkin.IMAGES_ZM_LOCATOROFF;
			imgButtonFindAccess.ImageOff=GUIContext.ActiveSkin.IMAGES_ZM_LOCATOROFF;
			imgButtonFindAccess.ForeColor=Color.Black;
			imgButtonFindAccess.Refresh();
			imgButtonSkype.ImageOn=GUIContext.ActiveSkin.IMAGES_SKYPE_ON;
			imgButtonSkype.ImageOff=GUIContext.ActiveSkin.IMAGES_SKYPE_ON;
			imgButtonSkype.ForeColor=Color.White;
			imgButtonSkype.Refresh();
			objFrm=new frmSkype();
			objFrm.TopMost=GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
			ShowMDIClient(objFrm);
		}
		#endregion Skype integration

		#region iPass Integration
		/// <summary>
		/// Account holders, as judged by IsIPassAccountHolder, go straight to the page; everyone
		/// else sees the redirect dialog first. This handler has no try/catch.
		/// </summary>
		private void imgButtoniPass_Click(object sender, System.EventArgs e)
		{
			if(IsIPassAccountHolder())
				ShowiPassPage();
			else
				RedirectOnIPassPage();
		}

		/// <summary>
		/// Shows the page only when the redirect dialog closes with OK. Any other result leaves the
		/// current page in place.
		/// </summary>
		internal void RedirectOnIPassPage()
		{
			FrmiPassRedirectDlg frmRedirect = new FrmiPassRedirectDlg();
			frmRedirect.TopMost=GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
			if(frmRedirect.ShowDialog(this)==DialogResult.OK)
				ShowiPassPage();
		}

		/// <summary>
		/// closeTime is passed to the dialog unchanged. Only a No result stops the connection timer
		/// and then disconnects. Yes, Cancel or closing the dialog leave the connection and its
		/// timer running.
		/// </summary>
		internal void ShowAutoDisconnectDialog(int closeTime)
		{
			try
			{
				FrmAutoDisconnect frmAutoDisconnect=new FrmAutoDisconnect(closeTime);
				frmAutoDisconnect.TopMost=GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
				if(frmAutoDisconnect.ShowDialog(this)==DialogResult.No)
				{
					ConnectionHelper.Instance.StopConnectionTimer();
					Disconnect();
				}
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}

		}

		/// <summary>
		/// Does nothing when either the account page or the non-account page is already shown.
		/// Unlike the other page switches, this method changes only imgButtoniPass's text colour,
		/// not its images. It re-checks account status itself, so a non-holder who arrives via
		/// RedirectOnIPassPage gets FrmiPassNonAccount.
		/// </summary>
		private void ShowiPassPage()
		{
			if((m_objLastMDIClient!=null && m_objLastMDIClient.Name=="FrmiPassAccount") 
				|| (m_objLastMDIClient!=null && m_objLastMDIClient.Name=="FrmiPassNonAccount") )
				return;

			imgButtonSupport.ImageOn=GUIContext.ActiveSkin.IMAGES_SUPPORT_OFF;
			imgButtonSupport.ImageOff=GUIContext.ActiveSkin.IMAGES_SUPPORT_OFF;
			imgButtonSupport.ForeColor=Color.Black;
			imgButtonSupport.Refresh();
			imgButtonConnect.ImageOn=GUIContext.ActiveSkin.IMAGES_CONNECTOFF;
			imgButtonConnect.ImageOff=GUIContext.ActiveSkin.IMAGES_CONNECTOFF;
			imgButtonConnect.ForeColor=Color.Black;
			imgButtonConnect.Refresh();                
			imgButtonFindAccess.ImageOn=GUIContext.ActiveSkin.IMAGES_ZM_LOCATOROFF;
			imgButtonFindAccess.ImageOff=GUIContext.ActiveSkin.IMAGES_ZM_LOCATOROFF;
			imgButtonFindAccess.ForeColor=Color.Black;
			imgButtonFindAccess.Refresh();
			imgButtoniPass.ForeColor=Color.White;
			imgButtoniPass.Refresh();
			bool status = false;

			// For check iPass Account (Begin)
			status = IsIPassAccountHolder();
			// For check iPass Account (End)

			if(status)
			{
				FrmiPassAccount objFrmiPassAccount = new FrmiPassAccount();
				objFrmiPassAccount.TopMost=GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
				ShowMDIClient(objFrmiPassAccount);
			}
			else
			{
				FrmiPassNonAccount objFrmiPassNonAccount = new FrmiPassNonAccount();
				objFrmiPassNonAccount.TopMost=GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
				ShowMDIClient(objFrmiPassNonAccount);
			}
		}

		/// <summary>
		/// True only when DialAccountCredentials contains an IPASS entry whose DialUserId and
		/// DialPassword are both non-null and non-empty. For example, an entry with a user id but
		/// an empty password gives false. An exception while reading is logged and also yields
		/// false.
		/// </summary>
		internal bool IsIPassAccountHolder()
		{
			bool status = false;
			try
			{
			    DialAccountsData dialAccountList = GUIContext.DataHandler.CriticalDetails.DialAccountCredentials;
				if(dialAccountList.Contains("IPASS"))
				if(dialAccountList["IPASS"].DialUserId != null)
					if(dialAccountList["IPASS"].DialUserId != "")
						if(dialAccountList["IPASS"].DialPassword != null)
							if(dialAccountList["IPASS"].DialPassword != "")
								status = true;
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}

			return status;	
		}
		#endregion

		#region Bottom panel indicator event handlers

		private void indicatorSMS_Click(object sender, System.EventArgs e)
		{
		}

		private void indicatorInfo_Click(object sender, System.EventArgs e)
		{
		}

		#endregion Bottom panel indicator event handlers

		#region Notify icon event handlers

		/// <summary>
		/// isDoubleClicked separates the first activation from later ones. The first, unless
		/// blocked below, sets the flag and calls restoreFormState. Later double-clicks only bring
		/// the window forward, and a maximized window is left unchanged.
		/// </summary>
		private void notifyIconMDI_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				if(isDoubleClicked)
				{

					if (WindowState == FormWindowState.Normal)
					{
						// Setting TopMost and clearing it at once raises the window above others
						// without leaving it pinned on top.
						TopMost = true;
						TopMost = false;
					}
					else if(WindowState==FormWindowState.Minimized)
					{
						// Restoring from minimized also forces the window back to 795 by 622 if it
						// had any other size.
						WindowState=FormWindowState.Normal;
						 if(Size.Width!=795 || Size.Height!=622)
							Size=new Size(795,622);
					}
					return;
				}

				// When blocked, isDoubleClicked stays false, so the next double-click tries the
				// first-time path again.
				if(isDeviceEvent || blnDisableDisplay)
					return;


				isDoubleClicked=true;
				restoreFormState();
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		/// <summary>
		/// Ignored during a device event. Otherwise the window is restored before the SMS manager
		/// opens.
		/// </summary>
		private void menuItemSMS_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(isDeviceEvent)
					return;
				restoreFormState();
				openSMSManager();
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		/// <summary>
		/// Builds two status pairs. The MAUIGETCONSOLIDATEDSTATUS query is read as a string array
		/// holding the connection type, then the duration. For example, a reply of
		/// {"WLAN","00:12:30"} gives "Connected via, WLAN" and "00:12:30". A null, short or
		/// non-string reply is caught, replaced with NOT CONNECTED and 00:00:00, and logged.
		/// </summary>
		private void menuItemStatus_Click(object sender, System.EventArgs e)
		{
			string[] strConnectTypeAndDuration=null;
			string strConnectType="";
			string strConnectDuration="";
			try
			{
				try
				{
					int eventCode=11105;
					object[] paramArray=new object[1];
					paramArray[0]=MauiQuerryEnums.MAUIGETCONSOLIDATEDSTATUS.ToString();
					strConnectTypeAndDuration=(string[])PerformPluginAct(eventCode,paramArray)[0];
					strConnectType="Connected via, "+strConnectTypeAndDuration[0];
					strConnectDuration=strConnectTypeAndDuration[1];
				}
				catch(Exception exp)
				{
					strConnectType ="NOT CONNECTED,";
					strConnectDuration="00:00:00";

					GUIContext.AppBugsHandler.Log(exp,"CyreZo");
				}

				// The first pair comes from the form's own IsConnected and ConnectedNetwork,
				// independent of the plugin reply. When not connected, the plugin values are
				// discarded and fixed text is shown.
				if(IsConnected)
				{
					// strDuration is not a local, so this assignment also updates state held by
					// the form.
					strDuration=getConnectionDuration();
					showStatusNotification("Connected via "+((NetworkType)ConnectedNetwork).ToString(),strDuration,strConnectType,strConnectDuration);
				}
				else
					showStatusNotification("NOT CONNECTED","00:00:00","NOT CONNECTED,", "00:00:00");
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		/// <summary>
		/// Reuses the disconnect-and-exit menu handler with null sender and args.
		/// </summary>
		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			try
			{
				menuCommandDisconnectAndExit_Click(null,null);
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		private void menuItemRestore_Click(object sender, System.EventArgs e)
		{
			try
			{
				restoreFormState();
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}

		/// <summary>
		/// Shows the location prompt through ShowMDIDialog rather than calling ShowDialog directly.
		/// </summary>
		private void menuItemSwitchLoc_Click(object sender, System.EventArgs e)
		{
			try
			{
				ShowMDIDialog(new FrmAskLoc());
			}
			catch (Exception cfEx)
			{
				GUIContext.AppBugsHandler.Log(cfEx,"CyreZo");
			}
		}
		#endregion

	}
}
