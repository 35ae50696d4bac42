/*
 * Builds the form's View, Settings, Tools, toolkit and Help menu items as MenuCommand objects held
 * in form fields, wires each to its click handler, and later re-evaluates which SIM, SMS, radio,
 * band and network items are usable for the active device plugin. The create methods build the
 * items; the check methods can be called repeatedly and change Enabled, Text and Visible on those
 * same fields, so they rely on the create methods having run first. Device capability is found by
 * asking GUIFuncLib for the active plugin and testing which interfaces its runtime type
 * implements. Each method catches any exception and logs it through GUIContext.AppBugsHandler
 * instead of rethrowing, so a failure leaves menus partly built or partly updated. The remaining
 * helpers swap the child form shown in the container panel and size that panel between the toolbar
 * and the status bar.
 */
using System;
using System.Drawing;
using System.Web;
using System.Windows.Forms;
using System.Configuration;
using System.Runtime.Remoting;
using System.Diagnostics;

using Crownwood.DotNetMagic.Menus;
using Crownwood.DotNetMagic.Common;

// For some BugsHandler severity enums

using System.ServiceProcess;
using System.Security.Principal;




namespace CyreZo
{
     public partial class FrmMDI : RoundForm, IGUIPluginController
	{

		/// <summary>
		/// Appends four items to the View menu in display order: Connection Info, Usage Report,
		/// Cost Assistant and Devices. All but Devices start disabled here and must be enabled
		/// elsewhere once a session or cost data exists.
		/// </summary>
		private void createViewMenus()
		{
			// If any step throws, the items added before it stay in the menu and the rest are
			// skipped; the error is only logged.
			try
			{
				menuCommandSessionReport = new MenuCommand("&Connection Info");
				menuCommandView.MenuCommands.Add(menuCommandSessionReport);
				menuCommandSessionReport.Click += new EventHandler(menuCommandSessionReport_Click);

				menuCommandUsageReport = new MenuCommand("&Usage Report"); 
				menuCommandView.MenuCommands.Add(menuCommandUsageReport);
				menuCommandUsageReport.Click += new EventHandler(menuCommandUsageReport_Click);

				menuCommandCostAssistant = new MenuCommand("&Cost Assistant");
				menuCommandView.MenuCommands.Add(menuCommandCostAssistant);
				menuCommandCostAssistant.Click += new EventHandler(OnClickViewCostAssistantMenu);
				menuCommandCostAssistant.Enabled = false;

				menuCommandAdapters = new MenuCommand("&Devices");
				menuCommandView.MenuCommands.Add(menuCommandAdapters);
				menuCommandAdapters.Click += new EventHandler(menuCommandAdapters_Click);

				// Chained assignment: both report items share one disabled state until something
				// enables them.
				menuCommandSessionReport.Enabled = menuCommandUsageReport.Enabled = false;

			}
			catch (Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}

		/// <summary>
		/// Builds three groups under Settings: a Cellular submenu, a WLAN submenu and general items
		/// such as credentials, radio switches and preferences. Most cellular items start disabled;
		/// checkSettingsMenu later decides from the active device which become usable.
		/// </summary>
		private void createSettingsMenus()
		{
			try
			{
				// Cellular
				menuCommandCellularSettings = new MenuCommand("&Cellular Settings");
				menuCommandSettings.MenuCommands.Add(menuCommandCellularSettings);

				menuCommandSMSSettings = new MenuCommand("&Text/SMS");
				menuCommandCellularSettings.MenuCommands.Add(menuCommandSMSSettings);
				menuCommandSMSSettings.Click += new EventHandler(menuCommandSMSSettings_Click);

				menuCommandEnableSIMPIN =  new MenuCommand("&Enable Sim Pin");
				menuCommandCellularSettings.MenuCommands.Add(menuCommandEnableSIMPIN); 
				menuCommandEnableSIMPIN.Click +=new EventHandler(menuCommandEnableSIMPIN_Click);

				menuCommandChangeSIMPIN = new MenuCommand("&Change Sim Pin"); 
				menuCommandCellularSettings.MenuCommands.Add(menuCommandChangeSIMPIN);
				menuCommandChangeSIMPIN.Click += new EventHandler(menuCommandChangeSIMPIN_Click);

				// The label comes from the active language table, and Replace puts an ampersand
				// before each capital B in it to mark an access key. The item has no click handler
				// of its own; createBandsSubmenu fills it with one child per supported band.
				menuCommandBandSelection = new MenuCommand(GUIContext.ActiveLang.getString(Common.Band_Selection).Replace("B","&B"));
				menuCommandCellularSettings.MenuCommands.Add(menuCommandBandSelection);

				menuCommandNetworkSelection =  new MenuCommand(GUIContext.ActiveLang.getString(Common.Network_Selection).Replace("N","&N"));
				menuCommandCellularSettings.MenuCommands.Add(menuCommandNetworkSelection);
				menuCommandNetworkSelection.Click += new EventHandler(menuCommandNetworkSelection_Click); 

				menuCommandChangeDevice = new MenuCommand("Change De&vice");
				menuCommandCellularSettings.MenuCommands.Add(menuCommandChangeDevice);
				menuCommandChangeDevice.Click += new EventHandler(menuCommandChangeDevice_Click);
						//Wlan
				menuCommandWlanSettings = new MenuCommand("WLAN Settings");
				menuCommandSettings.MenuCommands.Add(menuCommandWlanSettings);


				// Created and given a handler here but not added to a menu in this method; its
				// Enabled flag is still cleared at the end.
				menuCommandSwitchWLAN = new MenuCommand(GUIContext.ActiveLang.getString(Common.Switch_WLAN_802_11_Radio_Off).Replace("W","&W"));
				menuCommandSwitchWLAN.Click += new EventHandler(menuCommandSwitchWLAN_Click);
				
				// Created here but attached to the Tools menu by createProfileMgrMenus, so that
				// method must run after this one.
				menuCommandViewTechLogs =new MenuCommand("View Technica&l Logs"); 
				menuCommandViewTechLogs.Click +=new EventHandler(menuCommandViewTechLogs_Click); 
				
				menuCommandConfigureWlanCard =  new MenuCommand("Con&figure Device");
				menuCommandWlanSettings.MenuCommands.Add(menuCommandConfigureWlanCard); 
				menuCommandConfigureWlanCard.Click += new EventHandler(menuCommandConfigureWlanCard_Click);
				
				//General
				menuCommandPersonalAccpountCredentials = new MenuCommand("&Account Credentials"); 
				menuCommandSettings.MenuCommands.Add(menuCommandPersonalAccpountCredentials);
				menuCommandPersonalAccpountCredentials.Click += new EventHandler(menuCommandPersonalAccpountCredentials_Click); 
				
				menuCommandRadio = new MenuCommand("&Radio"); 
				menuCommandSettings.MenuCommands.Add(menuCommandRadio);
				
				// The WLAN radio item's starting text comes from the language table, while the
				// cellular item below starts with a fixed English label that checkSettingsMenu
				// replaces with a localized on or off text.
				menuCommandWLANRadio =  new MenuCommand(GUIContext.ActiveLang.getString(Common.MenuMessages_WLANRadioOn)); 
				menuCommandRadio.MenuCommands.Add(menuCommandWLANRadio); 
				menuCommandWLANRadio.Click +=new EventHandler(menuCommandWLANRadio_Click);
				
				menuCommandCellularRadio = new MenuCommand("Switch Cellular Radio On"); 
				menuCommandRadio.MenuCommands.Add(menuCommandCellularRadio);
				menuCommandCellularRadio.Click += new EventHandler(menuCommandCellularRadio_Click);

				menuCommandOptions = new MenuCommand("Preferences");
				menuCommandSettings.MenuCommands.Add(menuCommandOptions);
				menuCommandOptions.Click += new EventHandler(menuCommandOptions_Click);

				// Currently Nothing to be done
				menuCommandSMS =  new MenuCommand("&" + GUIContext.ActiveLang.getString(Common.SMS));
				if(GUIContext.MelsatiaEdition == ZMEdition.Consumer && GUIContext.MelsatiaOEMCard == OEMCard.Novatel)
				{ 
					menuCommandSettings.MenuCommands.Add(menuCommandSMS);
					menuCommandSMS.Click += new EventHandler(menuCommandSMS_Click);
				}
			
				menuCommandDialAC = new MenuCommand("&" + GUIContext.ActiveLang.getString(Common.DialupACSettings)); 
				// The dial-up item uses the opposite edition test and reads edition and OEM flag
				// from DataHandler.CriticalDetails rather than from GUIContext directly.
				if(GUIContext.DataHandler.CriticalDetails.Edition != ZMEdition.Consumer && GUIContext.DataHandler.CriticalDetails.OEMFlag != OEMCard.STATUSPLUGIN  )
				{ 
					menuCommandSettings.MenuCommands.Add(menuCommandDialAC);
					menuCommandDialAC.Click += new EventHandler(menuCommandDialAC_Click);
				}
				// SMS
				menuCommandSMSSettings.Enabled =
				menuCommandChangeSIMPIN.Enabled = 
				menuCommandEnableSIMPIN.Enabled = false; 
				
				//Radio
				menuCommandSwitchWLAN.Enabled = 
				menuCommandNetworkSelection.Enabled = 
				menuCommandBandSelection.Enabled = false; 

			}
			catch (Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}

		}

		/// <summary>
		/// Rebuilds the Band Selection submenu from the bands reported by the active plugin. It
		/// returns at once for the Consumer edition with the status-plugin OEM flag. If no plugin
		/// supporting band selection is active, the parent item is disabled and its old children
		/// are left in place.
		/// </summary>
		private void createBandsSubmenu()
		{
			try
			{
				// For this edition and OEM combination the submenu is left untouched.
				if(GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.Consumer && GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.STATUSPLUGIN) return;

				DevicePlugin currentDevice = GUIFuncLib.GetActivePlugin(typeof(IBandSelection)); 
				if(currentDevice != null)
				{
					// Checks by interface name that the returned plugin really implements
					// IBandSelection before casting it.
					if(currentDevice.GetType().GetInterface(typeof(IBandSelection).Name) != null)
					{
						BandsCollection bandsCollection = ((IBandSelection) currentDevice).SupportedBands;
						// A null collection leaves the existing children and Enabled state
						// unchanged.
						if(bandsCollection != null)
						{
							// Clearing first means repeated calls replace the children instead of
							// adding duplicates.
							menuCommandBandSelection.MenuCommands.Clear();

							for(int i = 0; i < bandsCollection.Count; i++) //populating with supported bands collection
							{
								MenuCommand menuBand = new MenuCommand(bandsCollection[i].Name);
								// Each item keeps its Band in Tag so the shared menuBand_Click
								// handler can tell which band was chosen; the check mark mirrors
								// Band.Selected at build time.
								menuBand.Tag = (object)bandsCollection[i];
								menuBand.Checked = ((Band)(menuBand.Tag)).Selected;
								menuBand.Click += new EventHandler(menuBand_Click);
								menuCommandBandSelection.MenuCommands.Add(menuBand);
							}
						}
					}
				}
				else
				{
					menuCommandBandSelection.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}


		/// <summary>
		/// Sets whether the SIM import/export and Outlook import/export items can be used. The SIM
		/// items need blnValue true, the radio on, an initialized SIM and no connected network. For
		/// example, with blnValue true, radio on and SIM initialized but m_enConnectedNetwork equal
		/// to GPRS, both SIM items end up disabled.
		/// </summary>
		internal void checkFileMenu(bool blnValue)
		{
			try
			{
				// Looks for a GPRS plugin first and falls back to CDMA; a dial-up plugin is not
				// considered for the SIM items.
				DevicePlugin currentDevice = GUIFuncLib.GetActivePlugin(NetworkType.GPRS);
				if(currentDevice == null)
					currentDevice = GUIFuncLib.GetActivePlugin(NetworkType.CDMA);

				if(currentDevice != null)
				{
					bool blnRadio;

					// A device without IRadio is treated as having its radio on, so only the other
					// conditions decide.
					if(currentDevice.GetType().GetInterface(typeof(IRadio).Name) != null)
						blnRadio = ((IRadio)currentDevice).Enabled;
					else
						blnRadio = true;

					if(currentDevice.GetType().GetInterface(typeof(ISIM).Name) != null)
						menuCommandImpFromSIM.Enabled = menuCommandExpToSIM.Enabled = 
							blnValue && blnRadio && ((ISIM) currentDevice).SIMStatus.getStatus(SIMStateType.Initialized) 
							&& m_enConnectedNetwork == NetworkType.None;
					else
						menuCommandImpFromSIM.Enabled = menuCommandExpToSIM.Enabled = false;
				}
				else
					menuCommandImpFromSIM.Enabled = menuCommandExpToSIM.Enabled = false;
						
				currentDevice = GUIFuncLib.GetActivePlugin(NetworkType.DIALUP);
				// The Outlook items depend only on GUIFuncLib.OutlookExists, not on blnValue or
				// the device.
				menuCommandImpFromOutlook.Enabled = menuCommandExpToOutlook.Enabled = GUIFuncLib.OutlookExists();
			}
			catch (Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}

		
		}

		/// <summary>
		/// Manages different menu elements within settings menu
		/// </summary>
		/// <param name="blnValue"></param>
		public void checkSettingsMenu(bool blnValue)
		{
			
			
			try
			{
				GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Cheking WLAN Radio","CyreZo");
				// The WLAN radio state is refreshed first and separately from the cellular device
				// checks below.
				CheckWLANRadio();

				// Checks for data Radios
				DevicePlugin currentDevice;
				GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Get Active Plugin for Data Cards","CyreZo");
				// Tries GPRS, then CDMA, then dial-up, and uses the first plugin found for every
				// cellular item below.
				currentDevice = GUIFuncLib.GetActivePlugin(NetworkType.GPRS);
				if(currentDevice == null)
					currentDevice = GUIFuncLib.GetActivePlugin(NetworkType.CDMA);

				if(currentDevice == null)
					currentDevice = GUIFuncLib.GetActivePlugin(NetworkType.DIALUP);
					

				bool blnRadio;
				if(currentDevice != null)
				{
					// The selected device name is read up front and used at the end of this branch
					// to keep Network Selection disabled for one vendor's devices.
					string  strName = currentDevice.SelectedDevice.Name; // To avoid enabling of network selection when Novatel is connecting
					GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Active Plugin Found for :" + currentDevice.ToString(),"CyreZo");

					if(currentDevice.GetType().GetInterface(typeof(IRadio).Name) != null)
					{
						GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Setting Cellular Radio","CyreZo");

						blnRadio = ((IRadio)currentDevice).Enabled;
						menuCommandCellularRadio.Enabled = true;

						// The menu text names the action that a click would take, so an enabled
						// radio shows the switch-off text.
						if(((IRadio)currentDevice).Enabled)
								menuCommandCellularRadio.Text =GUIContext.ActiveLang.getString(Common.Menu_SwitchCellularRadioOff);
						else
								menuCommandCellularRadio.Text =GUIContext.ActiveLang.getString(Common.Menu_SwitchCellularRadioOn);
					}
					else
					{
						blnRadio = true;
						menuCommandCellularRadio.Enabled = false;
					}

					GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Cheking SMS interface","CyreZo");						
					
					if(currentDevice.GetType().GetInterface(typeof(ISMS).Name) != null)
					{
						GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Setting Menus on getting SMS inetrface","CyreZo");
						// SMS is usable only when blnValue is true, the radio is on, the plugin
						// reports ready, and there is no active CDMA or GPRS connection; a dial-up
						// connection does not block it.
						menuCommandSMS.Enabled = blnValue && blnRadio && currentDevice.IsReady && m_enConnectedNetwork != NetworkType.CDMA && m_enConnectedNetwork != NetworkType.GPRS;
						
						// The SIM-dependent items are only re-evaluated when SMS is usable;
						// otherwise only the two PIN items are disabled and the others keep their
						// previous state.
						if(menuCommandSMS.Enabled)
						{

							// The SMS settings, the SMS manager item and the status-bar SMS
							// indicator all follow whether the SIM is initialized. Change PIN
							// requires a SIM that is both locked and active.
							menuCommandSMSSettings.Enabled = ((ISIM) currentDevice).SIMStatus.getStatus(SIMStateType.Initialized);
							indicatorSMS.Visible  =  menuCommandSmsManager.Enabled = ((ISIM) currentDevice).SIMStatus.getStatus(SIMStateType.Initialized);
							menuCommandChangeSIMPIN.Enabled = ((ISIM) currentDevice).SIMStatus.getStatus(SIMStateType.Locked) && (((ISIM) currentDevice).SIMStatus.getStatus(SIMStateType.Active)== true);

							GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Getting SIM States","CyreZo");
							// The branches below decide the PIN item's text and state in this
							// order: locked with no SIM disables everything SIM-related and offers
							// Enable; locked but not active offers Disable and turns SMS off;
							// locked and active offers Disable; anything else offers Enable.
							if (((ISIM) currentDevice).SIMStatus.getStatus(SIMStateType.Initialized)) 
							{ //SIM is available
								if(((ISIM) currentDevice).SIMStatus.getStatus(SIMStateType.Locked) && ((ISIM) currentDevice).SIMStatus.getStatus(SIMStateType.NoSim))
								{
									menuCommandEnableSIMPIN.Enabled = menuCommandSMSSettings.Enabled =  indicatorSMS.Visible = menuCommandSmsManager.Enabled = false;								
									menuCommandEnableSIMPIN.Text = "&" + GUIContext.ActiveLang.getString(Common.Menu_EnableSimPin);
									menuCommandChangeSIMPIN.Enabled = false;
									// Manual reset is enabled in both locked-but-not-usable cases
									// so the user has a way to recover.
									menuCommandManualReset.Enabled = true;
								}
								else if(((ISIM) currentDevice).SIMStatus.getStatus(SIMStateType.Locked) && !((ISIM) currentDevice).SIMStatus.getStatus(SIMStateType.Active))
								{
									menuCommandEnableSIMPIN.Enabled = true;
									menuCommandEnableSIMPIN.Text = "&" + GUIContext.ActiveLang.getString(Common.Menu_DisableSimPin);
									menuCommandSMSSettings.Enabled =  indicatorSMS.Visible = menuCommandSmsManager.Enabled = false;
									menuCommandManualReset.Enabled = true;
									
								}
								else if(((ISIM) currentDevice).SIMStatus.getStatus(SIMStateType.Locked) && ((ISIM) currentDevice).SIMStatus.getStatus(SIMStateType.Active))
								{
									menuCommandEnableSIMPIN.Enabled = true;
									menuCommandEnableSIMPIN.Text = "&" + GUIContext.ActiveLang.getString(Common.Menu_DisableSimPin);
								}
								else
								{
									menuCommandEnableSIMPIN.Enabled = true;
									menuCommandEnableSIMPIN.Text = "&" + GUIContext.ActiveLang.getString(Common.Menu_EnableSimPin);
								}
							}
							
						}
						else
							menuCommandEnableSIMPIN.Enabled = menuCommandChangeSIMPIN.Enabled =  false;
						

					
						GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Getting IBandSelection Inetrface","CyreZo");
						if(currentDevice.GetType().GetInterface(typeof(IBandSelection).Name) != null)
						{
							GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"IBand Selection succesfully Fetched","CyreZo");

							// Band selection needs the same conditions as SMS plus an initialized
							// SIM.
							menuCommandBandSelection.Enabled = blnValue && blnRadio && currentDevice.IsReady && m_enConnectedNetwork != NetworkType.CDMA && m_enConnectedNetwork != NetworkType.GPRS && ((ISIM) currentDevice).SIMStatus.getStatus(SIMStateType.Initialized);
						}
						else
							menuCommandBandSelection.Enabled = false;

						GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Getting INetworkSelection Inetrface","CyreZo");
						
						// Network selection uses the same conditions as SMS; the vendor check
						// after this branch can still switch it off.
						if(currentDevice.GetType().GetInterface(typeof(INetworkSelection).Name) != null)
							menuCommandNetworkSelection.Enabled = blnValue && blnRadio && currentDevice.IsReady && m_enConnectedNetwork != NetworkType.CDMA && m_enConnectedNetwork != NetworkType.GPRS;
						else
							menuCommandNetworkSelection.Enabled = false;
						

					}
					else
					{
						
						GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"No SMS interface found","CyreZo");
						menuCommandSmsManager.Enabled = indicatorSMS.Visible = false;
						menuCommandSMS.Enabled = false;
						menuCommandEnableSIMPIN.Enabled = menuCommandChangeSIMPIN .Enabled = false;
					}


					// Only narrows an already enabled item, so a device whose name contains the
					// vendor text never gets Network Selection.
					if(menuCommandNetworkSelection.Enabled)
						menuCommandNetworkSelection.Enabled = (strName.IndexOf("Novatel")==-1);

				}
				else
				{
					// Here each field is null-checked before use, so this branch also works when
					// the menu fields have not been created yet.
					GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"No Cellular Device Plugin found","CyreZo");
					if(menuCommandCellularRadio != null)
						menuCommandCellularRadio.Enabled = false;
					if(menuCommandSMS != null)
						menuCommandSMS.Enabled = false;
					if(menuCommandSmsManager != null)
						menuCommandSmsManager.Enabled = false;
					if(indicatorSMS != null)
						indicatorSMS.Visible = false;
					if(menuCommandSMSSettings != null)
						menuCommandSMSSettings.Enabled = false;
					if(menuCommandEnableSIMPIN != null)
						menuCommandEnableSIMPIN.Enabled = false;
					if(menuCommandChangeSIMPIN != null)
						menuCommandChangeSIMPIN.Enabled = false;
					if(menuCommandBandSelection != null)
						menuCommandBandSelection.Enabled = false;
					if(menuCommandManualReset != null)
						menuCommandManualReset.Enabled = false;
					
				}
			}
			catch (Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
			// Placed outside the try block, so this message is logged even after an exception.
			GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Exiting the Check Settings Menu","CyreZo");
		}

		/// <summary>
		/// Adds Profile Manager at the top of Tools, then Menu Manager, a disabled Cost Assistant
		/// submenu, the technical-logs item made in createSettingsMenus, Text/SMS, Updates and a
		/// Diagnostic submenu. It ends by disabling the SMS and import/export items, so all of
		/// those fields must already exist or the exception handler stops it part-way.
		/// </summary>
		private void createProfileMgrMenus()
		{
			try
			{
				
				menuCommandConProfMgr = new MenuCommand("Profile Manager");
				// Inserted at index 0 so it stays first no matter what Tools already holds.
				menuCommandTools.MenuCommands.Insert(0, menuCommandConProfMgr);
				menuCommandConProfMgr.Click += new EventHandler(menuCommandConProfMgr_Click);


				menuCommandMenuManager = new MenuCommand("Menu Manager");
				menuCommandTools.MenuCommands.Add(menuCommandMenuManager);

				menuCommandMenuManager.Click += new EventHandler(OnClickMenuManager);
				menuCommandMenuManager.Enabled = false;

				menuCommandCostAssistantSetting = new MenuCommand("Cost Assistant");
				menuCommandTools.MenuCommands.Add(menuCommandCostAssistantSetting);
				menuCommandCostAssistantSetting.Enabled = false;

				menuCommandCASetup = new MenuCommand("Setup");   
				menuCommandCostAssistantSetting.MenuCommands.Add(menuCommandCASetup);
				menuCommandCASetup.Click += new EventHandler(OnClickCostAssistantSetup);

				// Reuses the item created in createSettingsMenus; if that method has not run, this
				// field is still null here.
				menuCommandTools.MenuCommands.Add(menuCommandViewTechLogs);

				menuCommandCAConfig = new MenuCommand("Configure");
				menuCommandCostAssistantSetting.MenuCommands.Add(menuCommandCAConfig);
				menuCommandCAConfig.Click += new EventHandler(OnClickCostAssistantConfig);

				menuCommandSmsManager = new MenuCommand("Text/SMS"); 
				menuCommandTools.MenuCommands.Add(menuCommandSmsManager);
				menuCommandSmsManager.Click += new EventHandler(menuCommandSmsManager_Click);

				menuCommandUpdates = new MenuCommand("Updates"); 
				menuCommandTools.MenuCommands.Add(menuCommandUpdates);
				menuCommandUpdates.Enabled = true;
				menuCommandDiagnostic = new MenuCommand("Diagnostic &windows"); 
				menuCommandTools.MenuCommands.Add(menuCommandDiagnostic);

				menuCommandHealthCheck = new MenuCommand("Perform Health Check"); 
				menuCommandDiagnostic.MenuCommands.Add(menuCommandHealthCheck);
				menuCommandHealthCheck.Click +=new EventHandler(menuCommandHealthCheck_Click);

				menuCommandCheckForApplicationUpdates = new MenuCommand("Application Updates"); 
				menuCommandUpdates.MenuCommands.Add(menuCommandCheckForApplicationUpdates);
				menuCommandCheckForApplicationUpdates.Click +=new EventHandler(menuCommandCheckForApplicationUpdates_Click);

				menuCommandCheckForLocatorUpdates = new MenuCommand("Find Access Updates"); 
				menuCommandUpdates.MenuCommands.Add(menuCommandCheckForLocatorUpdates);
				menuCommandCheckForLocatorUpdates.Click +=new EventHandler(menuCommandCheckForLocatorUpdates_Click);
				// These shared items start disabled; checkSettingsMenu and checkFileMenu turn them
				// on when a device allows it.
				menuCommandSMS.Enabled =
					menuCommandImpFromFile.Enabled = 
					menuCommandImpFromSIM.Enabled = 
					menuCommandImpFromOutlook.Enabled = false;
			
				menuCommandExpToFile.Enabled = 
					menuCommandExpToSIM.Enabled =  
					menuCommandExpToOutlook.Enabled = false;
			}
			catch (Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}

		/// <summary>
		/// Fills the toolkit menu with connection and location profile managers, preferences and
		/// the admin password item. In the Free edition the connection manager goes into the
		/// toolkit menu with a two-word label; in other editions it goes to the top of the profile
		/// manager menu with a single label.
		/// </summary>
		private void createToolkitMenus()
		{
			try
			{
				string strName;

				if(GUIContext.MelsatiaEdition == ZMEdition.Free)
					strName = "&" + GUIContext.ActiveLang.getString(Common.Connection) + " " + GUIContext.ActiveLang.getString(Common.Profile_Manager);
				else
					strName = "&" + GUIContext.ActiveLang.getString(Common.ConnectionManager);

				// Also assigned in createProfileMgrMenus; whichever of the two runs later owns
				// this field, and both wire the same click handler.
				menuCommandConProfMgr = new MenuCommand(strName);

				if(GUIContext.MelsatiaEdition == ZMEdition.Free)
					menuCommandToolKit.MenuCommands.Add(menuCommandConProfMgr);
				else
					menuCommandProfMgr.MenuCommands.Insert(0, menuCommandConProfMgr);

				menuCommandConProfMgr.Click += new EventHandler(menuCommandConProfMgr_Click);

				menuCommandLocProfMgr = new MenuCommand("&" + GUIContext.ActiveLang.getString(Common.Location) + " " + GUIContext.ActiveLang.getString(Common.Profile_Manager));
				menuCommandLocProfMgr.Click +=new EventHandler(menuCommandLocProfMgr_Click);
				menuCommandToolKit.MenuCommands.Add(menuCommandLocProfMgr);

				// including preferences functionality
				menuCommandToolkitPreferences = new MenuCommand("&" + GUIContext.ActiveLang.getString(Common.Preferences));
				menuCommandToolkitPreferences.Click +=new EventHandler(menuCommandToolkitPreferences_Click);
				menuCommandToolKit.MenuCommands.Add(menuCommandToolkitPreferences);

				// Marks each lowercase h in the localized label as an access key position.
				menuCommandAdminPassword = new MenuCommand(GUIContext.ActiveLang.getString(Common.Change_Safari_Password).Replace("h","&h"));
				menuCommandAdminPassword.Click +=new EventHandler(menuCommandAdminPassword_Click);
				menuCommandToolKit.MenuCommands.Add(menuCommandAdminPassword);
			}
			catch (Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}

		/// <summary>
		/// Builds the Help menu in display order: help topics, quick start guide, IT support,
		/// support numbers, a Logs submenu, a separator and About. About is created before the
		/// separator but added after it so it stays last.
		/// </summary>
		private void createHelpMenus()
		{
			try
			{
				menuCommandHelpTopics = new MenuCommand("&" + GUIContext.ActiveLang.getString(Common.Melsatia) + " Client Help");  
				menuCommandHelpTopics.Click +=new EventHandler(menuCommandHelpTopics_Click);
				menuCommandHelp.MenuCommands.Add(menuCommandHelpTopics);

				menuCommandUserGuide = new MenuCommand("&Quick Start Guide");
				menuCommandUserGuide.Click +=new EventHandler(menuCommandUserGuide_Click);
				menuCommandHelp.MenuCommands.Add(menuCommandUserGuide);

				// These two items are locals that reuse the toolbar buttons' click handlers, so
				// they cannot be changed later through a field.
				MenuCommand menuCommandITSupport = new MenuCommand("&IT Support");
				menuCommandITSupport.Click +=new EventHandler(imgButtonITSupport_Click);
				menuCommandHelp.MenuCommands.Add(menuCommandITSupport);

				MenuCommand menuCommandSupportNumbers = new MenuCommand("Support &Numbers");
				menuCommandSupportNumbers.Click +=new EventHandler(imgButtonOnlineSupport_Click);
				menuCommandHelp.MenuCommands.Add(menuCommandSupportNumbers);

				// The Logs submenu is filled with its two children before being added to Help.
				menuCommandLogFiles = new MenuCommand("Logs");  
				menuCommandSupportLogs = new MenuCommand("Support");
				menuCommandLogFiles.MenuCommands.Add(menuCommandSupportLogs);
				menuCommandSupportLogs.Click +=new EventHandler(menuCommandLogViewer_Click);

				menuCommandLogMails = new MenuCommand("Email Technical Logs"); 
				menuCommandLogFiles.MenuCommands.Add(menuCommandLogMails);
				menuCommandLogMails.Click +=new EventHandler(menuCommandLogMails_Click);

				menuCommandHelp.MenuCommands.Add(menuCommandLogFiles);

				menuCommandAboutUs = new MenuCommand("&About");
				menuCommandAboutUs.Click +=new EventHandler(menuCommandAboutUs_Click);


				// A MenuCommand whose text is a single dash is used as the separator line.
				menuCommandSep=new MenuCommand("-");
				menuCommandHelp.MenuCommands.Add(menuCommandSep);
				menuCommandHelp.MenuCommands.Add(menuCommandAboutUs);
			}
			catch (Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}

		internal void checkHelpMenu(bool blnValue)
		{
		}


		/// <summary>
		/// Updates an item's label and enabled state together in one call.
		/// </summary>
		private void ChangeMenuText(MenuCommand objMenu, string strText, bool blnEnable)
		{
			objMenu.Text =  strText;
			objMenu.Enabled = blnEnable;
		}

		private void openWebInZM(string url)
		{
			try
			{
				// Any failure to start the process is logged and not shown to the user.
				System.Diagnostics.Process.Start("iexplore.exe", url);
			}
			catch (Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}

		/// <summary>
		/// Shows the SMS form inside the main window. The order matters: restore the window, close
		/// the previous child form, ask the plugin layer to show the SMS form, then hide the
		/// container panel that hideLastMDIClient had just made visible.
		/// </summary>
		private void openSMSManager()
		{
			try
			{
				setFormState(RoundFormState.NORMAL);
				hideLastMDIClient();
				
				// The action code and the SHOWSMSFORM command are passed as they stand to
				// PerformPluginAct, which decides what to show.
				PerformPluginAct(800, new object[] { "SHOWSMSFORM" });
				flexPanelContainer.Visible = false;
			}
			catch (Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}

		/// <summary>
		/// Closes the child form currently shown in the container and makes the container visible
		/// again.
		/// </summary>
		private void hideLastMDIClient()
		{
			try
			{
				flexPanelContainer.Visible = true;

				if(m_objLastMDIClient != null)
				{
					// Clears the connectivity field when it points to the same form, so no code
					// keeps using a closed form through it.
					if(m_objLastMDIClient == m_objFrmConnectivity)
						m_objFrmConnectivity = null;

					m_objLastMDIClient.Close();
					// Resetting the field makes a second call do nothing more than show the
					// container.
					m_objLastMDIClient = null;
				}
			}
			catch (Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}

		/// <summary>
		/// Applies the active skin's border color, background image and font to the container panel
		/// and prepares the connection-state picture and label, both hidden until a state is shown.
		/// </summary>
		private void initContainerPanel()
		{
			try
			{
				flexPanelContainer.BorderColor = GUIContext.ActiveSkin.COLORS_BORDER_CONTROL;
				flexPanelContainer.BackgroundImage  = GUIContext.ActiveSkin.IMAGES_BACK_FORM;
				flexPanelContainer.Font = GUIContext.ActiveSkin.FONTS_DATA;

				flexPanelContainer.BorderStyle = BorderStyle.None;
				pctbxConState.SizeMode = PictureBoxSizeMode.StretchImage;
				pctbxConState.Visible = false;
				pctbxConState.Paint +=new PaintEventHandler(pctbxConState_Paint);

				// Parenting the label to the picture box lets its transparent background show the
				// picture behind it instead of the form.
				lblConState.Parent = pctbxConState;
				lblConState.BackColor = pctbxConState.BackColor = Color.Transparent; 
				lblConState.ForeColor = Color.White;
				lblConState.Visible = false;
			}
			catch (Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}	
		}

		/// <summary>
		/// Fits the container panel between the bottom of the toolbar and the top of the status
		/// bar, inside the form's dock padding. For example, with width 800, padding 4 on each
		/// side, toolbar top 30 and height 40, and status bar top 570, the panel sits at 4,70 and
		/// is 792 wide and 500 high.
		/// </summary>
		private void resizeContainerPanel()
		{
			try
			{
				flexPanelContainer.Left = this.DockPadding.Left;
				flexPanelContainer.Top = flexPanelToolbar.Top + flexPanelToolbar.Height;
				flexPanelContainer.Width = this.Width - (this.DockPadding.Left + this.DockPadding.Right);
				// If the status bar's top is above the toolbar's bottom, this height comes out
				// negative.
				flexPanelContainer.Height = flexPanelStatusbar.Top - flexPanelContainer.Top;
			}
			catch (Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}	
		}

	}
}
