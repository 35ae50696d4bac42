/*
 * Keeps the connectivity form's controls in step with the connection state. It swaps images,
 * captions, enabled flags and the Tag on the connect buttons, shows or hides grid columns for the
 * network list or the dial-up list, and enables or disables the dial-up and refresh buttons from
 * the main form's LAN and connection flags. It also builds a dial-up profile from the form's
 * m_context* fields, saves it and announces it. Every method reads shared state from
 * GUIContext.Instance.MainForm and ActiveSkin. Exceptions are logged through a bugs handler and
 * not rethrown, so a failure can leave a control partly updated.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace CyreZo
{
	public partial class FrmConnectivity: MDIClientForm
	{	
		#region Private Methods
		/// <summary>
		/// btnCode picks one of three button variants (1, 2 or 3) and mode picks the look. The Tag
		/// always records the mode that was applied, so later handlers can read the button's
		/// current state from it. Only variant 1 changes Caption or Enabled. A btnCode other than 1
		/// to 3, or a mode a branch does not handle, leaves the button as it was.
		/// </summary>
		private void setConnectButtonState(ImgButton sender, int btnCode, ZMConnectState mode)
		{
			try
			{
				// Variant 1: NotConnected and Connected set a localized caption and enable the
				// button, and Disabled and DisableConnect disable it. In the paused states only
				// the images and Tag change, and only ConnectPaused turns the button back on.
				if(btnCode ==1)
				{
					if(mode == ZMConnectState.NotConnected)
					{
						sender.Tag = ZMConnectState.NotConnected;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkConnect;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkConnectHover;
						sender.Caption = GUIContext.ActiveLang.getString(Common.Connect);
						sender.Enabled = true;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.Connected)
					{
						sender.Tag = ZMConnectState.Connected;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkDisconnect;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkDisconnectHover;
						sender.Caption = GUIContext.ActiveLang.getString(Common.Disconnect);
						sender.Enabled = true;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.Disabled)
					{
						sender.Tag = ZMConnectState.Disabled;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkConnectDisable;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkConnectDisable;
						sender.Enabled = false;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.DisableConnect)
					{
						sender.Tag = ZMConnectState.DisableConnect;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkDisconnectDisable;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkDisconnectDisable;
						sender.Enabled = false;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.ConnectPaused)
					{
						// This shows the connect images but keeps whatever caption the button
						// already had.
						sender.Tag = ZMConnectState.ConnectPaused;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkConnect;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkConnectHover;
						sender.Enabled = true;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.DisConnectPaused)
					{
						// Enabled is not touched here, so a button that an earlier call disabled
						// stays disabled in this state.
						sender.Tag = ZMConnectState.DisConnectPaused;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkConnectDisable;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkConnectDisable;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.ConnectPausedConnected)
					{
						sender.Tag = ZMConnectState.ConnectPausedConnected;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkDisconnect;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkDisconnectHover;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.DisConnectPausedConnected)
					{
						sender.Tag = ZMConnectState.DisConnectPausedConnected;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkDisconnectDisable;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkDisconnectDisable;
						sender.Invalidate();
					}
					else if(mode >= ZMConnectState.VPN_Stat_NoTunnel)
					{
						// Reached for any mode at or above VPN_Stat_NoTunnel, so it depends on the
						// VPN states being declared after the others in the enum. The images are
						// left alone. The caption reads Disconnect only for VPN_Stat_Connected and
						// Connect for every other VPN state.
						sender.Tag = mode;
						sender.Caption = GUIContext.ActiveLang.getString(mode == ZMConnectState.VPN_Stat_Connected ? Common.Disconnect : Common.Connect);
						sender.Invalidate();
					}
				
				}
				// Variant 2 changes only the images and Tag, never the caption or enabled state.
				// Its two paused states use the ZM images where variant 1 uses the network images.
				if(btnCode ==2)
				{
					if(mode == ZMConnectState.NotConnected)
					{
						sender.Tag = ZMConnectState.NotConnected;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkConnect;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkConnectHover;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.Connected)
					{
						sender.Tag = ZMConnectState.Connected;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkDisconnect;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkDisconnectHover;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.Disabled)
					{
						sender.Tag = ZMConnectState.Disabled;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkConnectDisable;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkConnectDisable;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.DisableConnect)
					{
						sender.Tag = ZMConnectState.DisableConnect;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkDisconnectDisable;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkDisconnectDisable;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.ConnectPaused)
					{
						sender.Tag = ZMConnectState.ConnectPaused;
						sender.ImageOff = ActiveSkin.IMAGES_ZMConnect;  
						sender.ImageOn = ActiveSkin.IMAGES_ZMConnectHover;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.DisConnectPaused)
					{
						sender.Tag = ZMConnectState.DisConnectPaused;
						sender.ImageOff = ActiveSkin.IMAGES_ZMConnectDisable;  
						sender.ImageOn = ActiveSkin.IMAGES_ZMConnectDisable;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.ConnectPausedConnected)
					{
						sender.Tag = ZMConnectState.ConnectPausedConnected;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkDisconnect;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkDisconnectHover;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.DisConnectPausedConnected)
					{
						sender.Tag = ZMConnectState.DisConnectPausedConnected;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkDisconnectDisable;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkDisconnectDisable;
						sender.Invalidate();
					}
				
				}
				// Variant 3 handles only the four base modes, and the paused and VPN modes leave
				// it unchanged. NotConnected and Disabled use the ZM images, while Connected and
				// DisableConnect share the network disconnect images with the other variants.
				if(btnCode == 3)
				{
					if(mode == ZMConnectState.NotConnected)
					{
						sender.Tag = ZMConnectState.NotConnected;
						sender.ImageOff = ActiveSkin.IMAGES_ZMConnect;  
						sender.ImageOn = ActiveSkin.IMAGES_ZMConnectHover;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.Connected)
					{
						sender.Tag = ZMConnectState.Connected;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkDisconnect;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkDisconnectHover;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.Disabled)
					{
						sender.Tag = ZMConnectState.Disabled;
						sender.ImageOff = ActiveSkin.IMAGES_ZMConnectDisable;  
						sender.ImageOn = ActiveSkin.IMAGES_ZMConnectDisable;
						sender.Invalidate();
					}
					else if(mode == ZMConnectState.DisableConnect)
					{
						sender.Tag = ZMConnectState.DisableConnect;
						sender.ImageOff = ActiveSkin.IMAGES_NetworkDisconnectDisable;  
						sender.ImageOn = ActiveSkin.IMAGES_NetworkDisconnectDisable;
						sender.Invalidate();
					}
				}
			}
			catch(Exception ex)
			{
				// Any exception stops the update where it happened, so the Tag may already be set
				// while an image or caption is not.
				GUIFuncLib.ActiveBugsHandler.Log(ex, "CyreZo");
			}

		}

        /// <summary>
        /// Reloads the bookmarked networks of netType through the network handler, then calls
        /// setCurrentNetIndex so the selection matches the refreshed list. The top info panel is
        /// disabled and wait cursors are shown while the call runs.
        /// </summary>
        private void refershBookMarkNetwork(NetworkType netType)
		{
			try
			{
				// Lets pending window messages such as repaints run before the busy state is shown
				// and the blocking call starts.
				Application.DoEvents();
				
				flexInfoPanelTop.Enabled = false;
				GUIContext.Instance.MainForm.Cursor = Cursors.WaitCursor;
				this.Cursor = Cursors.WaitCursor;


                GUIContext.NetworkHandler.OnBookMarkedNetworks(netType);

				// Must run after OnBookMarkedNetworks, because the current index is worked out
				// against the list that call has just refreshed.
				setCurrentNetIndex();

			}
			catch(Exception ex)
			{
				GUIFuncLib.ActiveBugsHandler.Log(ex, "CyreZo");
			}
			finally
			{
				// The finally block runs even when the refresh throws, so the panel is always
				// re-enabled and the main form's cursor is reset.
				Application.DoEvents();
				flexInfoPanelTop.Enabled = true;
				GUIContext.Instance.MainForm.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Layout 0 shows the scanned-network columns and layout 1 shows the dial-up list. Any
		/// other value only computes a width and changes nothing. Each column name must exist in
		/// band 0, otherwise the indexer throws and the layout stays half applied after the error
		/// is logged.
		/// </summary>
		private void setDisplayLayout(int layout)
		{
			try
			{
				// Splits the grid width into seven slots using integer division. For example, a
				// 700-pixel grid gives 700/7-5 = 95, so Secured and Connected get 90 and
				// NetworkName gets 105.
				int newWidth = (this.dgNetworks.Width)/7-5;
				if(layout == 0)
				{
					// Layout 0 shows security and signal strength and hides the bookmark, profile,
					// reference, type and priority columns.
					dgNetworks.DisplayLayout.Bands[0].Columns["Secured"].Hidden = false;
					dgNetworks.DisplayLayout.Bands[0].Columns["Rssi"].Hidden = false;
					dgNetworks.DisplayLayout.Bands[0].Columns["IsConnected"].Hidden = true;
					dgNetworks.DisplayLayout.Bands[0].Columns["IsBookMarked"].Hidden = true;
					dgNetworks.DisplayLayout.Bands[0].Columns["ProfileType"].Hidden = true;
                    dgNetworks.DisplayLayout.Bands[0].Columns["ProfileLocation"].Hidden = true;
					dgNetworks.DisplayLayout.Bands[0].Columns["NetworkRef"].Hidden = true;
                    dgNetworks.DisplayLayout.Bands[0].Columns["NetworkType"].Hidden = true;
					dgNetworks.DisplayLayout.Bands[0].Columns["Priority"].Hidden = true; //Network priority
					// Only layout 0 sets header text alignment. Layout 1 leaves headers with
					// whatever alignment they already have.
					dgNetworks.DisplayLayout.Bands[0].Columns["Transport"].Header.Appearance.TextHAlign = HAlign.Center;
					dgNetworks.DisplayLayout.Bands[0].Columns["Transport"].Header.Appearance.TextVAlign = VAlign.Middle;
					
					dgNetworks.DisplayLayout.Bands[0].Columns["Transport"].Header.Caption = "Connection" + System.Environment.NewLine+ "Type";
					dgNetworks.DisplayLayout.Bands[0].Columns["Transport"].Width = newWidth;
					dgNetworks.DisplayLayout.Bands[0].Columns["Transport"].CellAppearance.ImageHAlign = HAlign.Center;


					dgNetworks.DisplayLayout.Bands[0].Columns["Secured"].Header.Appearance.TextHAlign = HAlign.Center;
					dgNetworks.DisplayLayout.Bands[0].Columns["Secured"].Header.Appearance.TextVAlign = VAlign.Middle;
					dgNetworks.DisplayLayout.Bands[0].Columns["Secured"].Header.Caption = "Secure";
					dgNetworks.DisplayLayout.Bands[0].Columns["Secured"].Width = newWidth - 5;
					dgNetworks.DisplayLayout.Bands[0].Columns["Secured"].CellAppearance.ImageHAlign = HAlign.Center;
					
					dgNetworks.DisplayLayout.Bands[0].Columns["Rssi"].Header.Appearance.TextHAlign = HAlign.Center;
					dgNetworks.DisplayLayout.Bands[0].Columns["Rssi"].Header.Appearance.TextVAlign = VAlign.Middle;
					
					dgNetworks.DisplayLayout.Bands[0].Columns["Rssi"].Header.Caption = "Signal" + System.Environment.NewLine+ "Strength ";
					dgNetworks.DisplayLayout.Bands[0].Columns["Rssi"].Width = newWidth;
					dgNetworks.DisplayLayout.Bands[0].Columns["Rssi"].CellAppearance.ImageHAlign = HAlign.Center;
				
					dgNetworks.DisplayLayout.Bands[0].Columns["Connected"].Header.Appearance.TextHAlign = HAlign.Center;
					dgNetworks.DisplayLayout.Bands[0].Columns["Connected"].Header.Appearance.TextVAlign = VAlign.Middle;
					dgNetworks.DisplayLayout.Bands[0].Columns["Connected"].Header.Caption = "Status";
					dgNetworks.DisplayLayout.Bands[0].Columns["Connected"].Width = newWidth - 5;
					dgNetworks.DisplayLayout.Bands[0].Columns["Connected"].CellAppearance.ImageHAlign = HAlign.Center;
					

					dgNetworks.DisplayLayout.Bands[0].Columns["NetworkName"].Header.Appearance.TextHAlign = HAlign.Center;
					dgNetworks.DisplayLayout.Bands[0].Columns["NetworkName"].Header.Appearance.TextVAlign = VAlign.Middle;
					dgNetworks.DisplayLayout.Bands[0].Columns["NetworkName"].Header.Caption = "Network";
					dgNetworks.DisplayLayout.Bands[0].Columns["NetworkName"].Width = newWidth + 10;
					dgNetworks.DisplayLayout.Bands[0].Columns["NetworkName"].CellAppearance.TextHAlign = HAlign.Left;
					
					dgNetworks.DisplayLayout.Bands[0].Columns["ServiceProvider"].Header.Appearance.TextHAlign = HAlign.Center;
					dgNetworks.DisplayLayout.Bands[0].Columns["ServiceProvider"].Header.Appearance.TextVAlign = VAlign.Middle;
					dgNetworks.DisplayLayout.Bands[0].Columns["ServiceProvider"].Header.Caption = "Service" + System.Environment.NewLine+ "Provider";
					dgNetworks.DisplayLayout.Bands[0].Columns["ServiceProvider"].Width = newWidth;
				
				}
				else if(layout == 1)
				{
					// Layout 1 uses six slots instead of seven. For a 700-pixel grid that is
					// 700/6-5 = 111, with 106 for IsBookMarked and Connected and 121 for
					// NetworkName.
					newWidth = (this.dgNetworks.Width)/6-5;
					
					// The dial-up view shows the bookmark flag and hides security and signal
					// strength, which layout 0 had shown.
					dgNetworks.DisplayLayout.Bands[0].Columns["IsBookMarked"].Hidden = false;
					dgNetworks.DisplayLayout.Bands[0].Columns["IsConnected"].Hidden = true;
					dgNetworks.DisplayLayout.Bands[0].Columns["Secured"].Hidden = true;
					dgNetworks.DisplayLayout.Bands[0].Columns["Rssi"].Hidden = true;
					dgNetworks.DisplayLayout.Bands[0].Columns["ProfileType"].Hidden = true;
					dgNetworks.DisplayLayout.Bands[0].Columns["ProfileLocation"].Hidden = true;
					dgNetworks.DisplayLayout.Bands[0].Columns["NetworkRef"].Hidden = true;
					dgNetworks.DisplayLayout.Bands[0].Columns["NetworkType"].Hidden = true;
					dgNetworks.DisplayLayout.Bands[0].Columns["Priority"].Hidden = true; //Network priority
					dgNetworks.DisplayLayout.Bands[0].Columns["Transport"].Header.Caption = "Connection" + System.Environment.NewLine+ "Type";
					dgNetworks.DisplayLayout.Bands[0].Columns["Transport"].Width = newWidth;
					dgNetworks.DisplayLayout.Bands[0].Columns["Transport"].CellAppearance.ImageHAlign = HAlign.Center;

					dgNetworks.DisplayLayout.Bands[0].Columns["IsBookMarked"].Header.Caption = "Bookmarked";
					dgNetworks.DisplayLayout.Bands[0].Columns["IsBookMarked"].Width = newWidth - 5;
					dgNetworks.DisplayLayout.Bands[0].Columns["IsBookMarked"].CellAppearance.ImageHAlign = HAlign.Center;

					dgNetworks.DisplayLayout.Bands[0].Columns["Connected"].Header.Caption = "Status";
					dgNetworks.DisplayLayout.Bands[0].Columns["Connected"].Width = newWidth - 5;
					dgNetworks.DisplayLayout.Bands[0].Columns["Connected"].CellAppearance.ImageHAlign = HAlign.Center;
					

					// In this layout the NetworkName column holds the dial-up number, so its
					// caption changes and its text is right-aligned instead of left-aligned.
					dgNetworks.DisplayLayout.Bands[0].Columns["NetworkName"].Header.Caption = "Dial-up" + System.Environment.NewLine+ "Number";
					dgNetworks.DisplayLayout.Bands[0].Columns["NetworkName"].Width = newWidth + 10;
					dgNetworks.DisplayLayout.Bands[0].Columns["NetworkName"].CellAppearance.TextHAlign = HAlign.Right;
					
                    dgNetworks.DisplayLayout.Bands[0].Columns["ServiceProvider"].Header.Caption = "Service" + System.Environment.NewLine+ "Provider";
					dgNetworks.DisplayLayout.Bands[0].Columns["ServiceProvider"].Width = newWidth;
				
				}
			}
			catch(Exception ex)
			{
				GUIFuncLib.ActiveBugsHandler.Log(ex, "CyreZo");
			}
		}

		/// <summary>
		/// If the LAN scan is not Connected, both buttons are disabled. If it is Connected and the
		/// main form is connected or associated, dial-up is disabled, and refresh is disabled only
		/// when the connected network is DIALUP. If it is Connected and the form is neither, both
		/// buttons are enabled.
		/// </summary>
		private void setControlState()
		{
            if (GUIContext.Instance.MainForm.ScannedLAN == LANStatus.Connected)
            {
                if (GUIContext.Instance.MainForm.IsConnected || GUIContext.Instance.MainForm.IsAssociated)
                {
                    imgButtonUseDialup.Enabled = false;
                    if (GUIContext.Instance.MainForm.ConnectedNetwork == NetworkType.DIALUP)
                    {
                        imgButtonRefresh.Enabled = false;
                    }
                    else
                    {
                        imgButtonRefresh.Enabled = true;
                    }
                }
                else
                {
                    imgButtonUseDialup.Enabled = true;
                    imgButtonRefresh.Enabled = true;
                }
            }
            else
            {
                imgButtonUseDialup.Enabled = false;
                imgButtonRefresh.Enabled = false;
            }
		}

        /// <summary>
        /// Builds a DialupProfile from the m_context* fields and lets the user edit it in the
        /// create-profile dialog. If the dialog is accepted, it saves the profile under
        /// UserDefined/DIALUP, sets or clears it as the standard profile and notifies the main
        /// form. It returns true only after the save path has been reached.
        /// </summary>
        private bool createDialUpProfile()
        {
            Profile selectedProfile = null;
            bool isDataDevDefaultProfile = false;
            bool isProfileDefault = true;
            bool profileCreated = false;

            try
            {
                selectedProfile = new DialupProfile();
                //Set the Name of the Profile 
                if (m_contextDialupServiceProvider.ToUpper() == "INTEL")
                {
                    // The provider check ignores case because of ToUpper, and a null provider
                    // throws here, which makes the method return false. For any provider other
                    // than INTEL the name is prefixed, so a network name of 5551234 gives
                    // ZMDIAL_5551234.
                    selectedProfile.Name = m_contextDialupName;
                }
                else
                {
                    selectedProfile.Name = "ZMDIAL_" + m_contextNetworkName;
                }

                if (selectedProfile.Extension == null)
                {
                    // Only an empty Extension is replaced with one that marks the profile as a
                    // bookmark profile and records the provider. An existing extension is kept as
                    // it is.
                    selectedProfile.Extension = new ProfileExtension1();
                    ((ProfileExtension1)selectedProfile.Extension).ServiceProvider = m_contextDialupServiceProvider;
                    ((ProfileExtension1)selectedProfile.Extension).IsBookmarkProfile = true;
                }

                ((DialupProfile)selectedProfile).UserCredentials.Domain = m_contextDialupDomain;
                ((DialupProfile)selectedProfile).UserCredentials.UserName = m_contextDialupUsername;
                ((DialupProfile)selectedProfile).UserCredentials.Password = m_contextDialupPassword;
                ((DialupProfile)selectedProfile).DialupInformation.Phone = m_contextNetworkName;
                ((DialupProfile)selectedProfile).DialupInformation.Options.Prefix = m_contextDialupPrefix;
                ((DialupProfile)selectedProfile).DialupInformation.Options.Suffix = m_contextDialupSuffix;    
                ((DialupProfile)selectedProfile).IsLocationProfile = false;
            
                //Call for Profiel Add Dialog
                isDataDevDefaultProfile = false;
                // These are the defaults the dialog starts from. The dialog can change both flags,
                // and the profile itself, through the ref parameters.
                isProfileDefault = true;

                // A false result means the dialog was cancelled, and nothing is saved or
                // announced.
                if (GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.New, NetworkType.DIALUP, ref selectedProfile, ref isDataDevDefaultProfile, ref isProfileDefault))
                {
                    // When the dialog reports a data-device default profile, this method saves
                    // nothing and still returns false.
                    if (!isDataDevDefaultProfile)
                    {
                        //Save the Profile ourselves - making note that this is the first save to disk
                        GUIFuncLib.DataHandler.ProfilesMgr.SaveProfile(Path.Combine((Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined")), NetworkType.DIALUP.ToString()), (Profile)selectedProfile, true);

                        //Add user generated dial-up entries to the phonebook right away
                        if (m_contextDialupServiceProvider.ToUpper() == "INTEL")
                        {
                            // The plugin input is ordered as command code, then entry name, then
                            // the number to dial.
                            object[] output;
                            object[] input = new object[3];
                            input[0] = new object();
                            input[1] = new object();
                            input[2] = new object();
                            input[0] = (int)MauiQuerryEnums.ADDDIALENTRY;
                            input[1] = m_contextDialupName;

                            // A non-blank outside-line number is trimmed and placed before the
                            // phone with a comma. For example, 9 and 5551234 give 9,5551234, and a
                            // blank or null outside line sends the phone alone.
                            if (((DialupProfile)selectedProfile).DialupInformation.Options.OutsideLineNumber != null && ((DialupProfile)selectedProfile).DialupInformation.Options.OutsideLineNumber.ToString().Trim() != "")
                            {
                                input[2] = ((DialupProfile)selectedProfile).DialupInformation.Options.OutsideLineNumber.ToString().Trim() + "," + ((DialupProfile)selectedProfile).DialupInformation.Phone;
                            }
                            else
                            {
                                input[2] = ((DialupProfile)selectedProfile).DialupInformation.Phone;
                            }

                            // Only INTEL-provider entries are sent to the plugin, under the dialup
                            // name, not the prefixed profile name.
                            output = GUIContext.Instance.MainForm.PerformPluginAct(MAUI_COMMAND_CONSTANTS.DO_DIAL, input);
                        }

                        // From this point the result is true, even if setting the standard profile
                        // or the notification below throws. Any failure earlier in the save path
                        // leaves it false.
                        profileCreated = true;

                        // The standard-profile call and the notification rebuild the saved file's
                        // path as Name plus .xml in the UserDefined/DIALUP folder.
                        if (isProfileDefault)
                            GUIContext.DataHandler.ProfilesMgr.setStdProfile("DIALUP", Path.Combine(Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.DIALUP.ToString()), selectedProfile.Name + ".xml"), "UserDefined");
                        else
                            GUIContext.DataHandler.ProfilesMgr.unsetStdProfile("DIALUP", Path.Combine(Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.DIALUP.ToString()), selectedProfile.Name + ".xml"));

                        //Notify to AppUI that the profile has been created
                        string newFilePath = Path.Combine(Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.DIALUP.ToString()), selectedProfile.Name + ".xml");
                        // The old and new paths are the same because this is a newly created
                        // profile.
                        GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.New, newFilePath, newFilePath, (Profile)selectedProfile);
                    }
                }
                else
                {
                    // A cancelled dialog returns false.
                    profileCreated = false;
                }

            }

            catch (Exception ex)
            {
                // Errors here are logged through GUIContext.AppBugsHandler, not the GUIFuncLib
                // handler the other methods use, and the result stays at whatever was set before
                // the failure.
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }


            return profileCreated;
        }
		#endregion
	}
}
