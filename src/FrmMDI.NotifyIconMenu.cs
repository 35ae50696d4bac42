/*
 * Handles the tray-icon menu and related timer of the main MDI form: switching the inside or
 * outside mode through a plugin request, starting 2.5G/3G, WLAN or dial-up connections,
 * disconnecting, enabling or disabling tray items, highlighting application shortcut labels, and a
 * periodic usage check. The menu click handlers, except Disconnect, first call restoreFormState.
 * Every handler wraps its work in try/catch and logs failures to AppBugsHandler, so an exception
 * never leaves the event handler. The usage timer watches how long a connected but not activated
 * session has had internet access and acts after two minutes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Menus;


namespace CyreZo
{
    public partial class FrmMDI : RoundForm, IGUIPluginController
    {
        #region EventHandlers (35)

        /// <summary>
        /// Sends WM_USER_REQUEST with SetInside and "true" through PerformPluginAct and parses the
        /// first reply element as a bool. The tray item and the matching menu command are
        /// re-checked together only when the reply is true, so both menus stay in step. A reply
        /// other than "True" or "False" makes bool.Parse throw; that is caught and logged, and the
        /// check marks stay unchanged.
        /// </summary>
        private void menuItemInsideIntelMode_Click(object sender, System.EventArgs e)
        {
            try
            {

                this.restoreFormState();
                object[] msgData = new object[2];
                msgData[0] = MauiQuerryEnums.SetInside.ToString();
                msgData[1] = "true";
                if (bool.Parse(this.PerformPluginAct((int)WINDOWMESSAGES.WM_USER_REQUEST, msgData)[0].ToString()) == true)
                {
                    this.menuItemInsideIntelMode.Checked = true;
                    this.menuCommandIntelInside.Checked = true;
                    this.menuItemOutsideIntelMode.Checked = false;
                    this.menuCommandIntelOutside.Checked = false;
                }
            }
            catch (Exception exp)
            {
                GUIContext.AppBugsHandler.Log(exp, "CyreZo");
            }

        }

        /// <summary>
        /// Same request as the inside-mode handler but with "false"; on a true reply the outside
        /// pair is checked and the inside pair cleared.
        /// </summary>
        private void menuItemOutsideIntelMode_Click(object sender, System.EventArgs e)
        {
            try
            {

                this.restoreFormState();
                object[] msgData = new object[2];
                msgData[0] = MauiQuerryEnums.SetInside.ToString();
                msgData[1] = "false";
                if (bool.Parse(this.PerformPluginAct((int)WINDOWMESSAGES.WM_USER_REQUEST, msgData)[0].ToString()) == true)
                {
                    this.menuItemInsideIntelMode.Checked = false;
                    this.menuCommandIntelInside.Checked = false;
                    this.menuItemOutsideIntelMode.Checked = true;
                    this.menuCommandIntelOutside.Checked = true;
                }
                
            }
            catch (Exception exp)
            {
                GUIContext.AppBugsHandler.Log(exp, "CyreZo");
            }
        }



        /// <summary>
        /// Starts the connection only while the connect button caption equals the localized
        /// JCMConnectionsOptions text and the 2.5G button is enabled, so the tray item follows the
        /// same gate as the form's own button.
        /// </summary>
        private void menuItem25G_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.restoreFormState();
                if (this.imgButtonConnect.Caption == GUIContext.ActiveLang.getString(Common.JCMConnectionsOptions) && this.imgButton25G.Enabled)
                    Connect25Gn3GNetwork();

            }
            catch (Exception exp)
            {
                GUIContext.AppBugsHandler.Log(exp, "CyreZo");
            }

        }

        /// <summary>
        /// Uses the same caption gate, checked against the WLAN button's enabled state.
        /// </summary>
        private void menuItemWLAN_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.restoreFormState();
                if (this.imgButtonConnect.Caption == GUIContext.ActiveLang.getString(Common.JCMConnectionsOptions) && this.imgButtonWLAN.Enabled)
                    ConnectWLANNetwork();

            }
            catch (Exception exp)
            {
                GUIContext.AppBugsHandler.Log(exp, "CyreZo");
            }

        }

        /// <summary>
        /// Uses the same caption gate, checked against the dial-up button's enabled state.
        /// </summary>
        private void menuItemDialup_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.restoreFormState();
                if (this.imgButtonConnect.Caption == GUIContext.ActiveLang.getString(Common.JCMConnectionsOptions) && this.imgButtonDialup.Enabled)
                    ConnectDialupNetwork();

            }
            catch (Exception exp)
            {
                GUIContext.AppBugsHandler.Log(exp, "CyreZo");
            }


        }

        private void menuItemLAN_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.restoreFormState();
                if (this.imgButtonConnect.Caption == GUIContext.ActiveLang.getString(Common.JCMConnectionsOptions))
                {
                }
            }
            catch (Exception exp)
            {
                GUIContext.AppBugsHandler.Log(exp, "CyreZo");
            }


        }
               
        /// <summary>
        /// With the VPN up, only the corporate network is torn down. Disconnect is then greyed out
        /// only when m_lanNetwork is NIP. Without the VPN, the full Disconnect runs. When
        /// IsConnected is false, neither branch runs.
        /// </summary>
        private void menuItemDisconnect_Click(object sender, System.EventArgs e)
        {
            try
            {
				if(isVPNConnected==true && this.IsConnected)
				{
					this.DisconnectCorporateNetwork();
					if (m_lanNetwork == LANStatus.NIP)
					{
						this.menuItemDisconnect.Enabled=false;
					}
				}
				else if (isVPNConnected==false && this.IsConnected)
				{
					this.Disconnect();

				}
            }
            catch (Exception exp)
            {
                GUIContext.AppBugsHandler.Log(exp, "CyreZo");
            }
        }

        

        /// <summary>
        /// Disables the seven listed tray items together.
        /// </summary>
        private void DisableNotificationMenus()
        {
            this.menuItemStatus.Enabled = false;
            this.menuItemExit.Enabled = false;
            this.menuItemRestore.Enabled = false;
            this.menuItemSwitchLoc.Enabled = false;
            this.menuItemOutsideIntelMode.Enabled = false;
            this.menuItemInsideIntelMode.Enabled = false;
            this.menuItemDisconnect.Enabled = false;
        }

        /// <summary>
        /// Re-enables the same items except Disconnect, which is set to false here too. After this
        /// call it stays disabled until other code turns it on.
        /// </summary>
        public void EnableNotificationMenus()
        {
            this.menuItemStatus.Enabled = true;
            this.menuItemExit.Enabled = true;
            this.menuItemRestore.Enabled = true;
            this.menuItemSwitchLoc.Enabled = true;
            this.menuItemOutsideIntelMode.Enabled = true;
            this.menuItemInsideIntelMode.Enabled = true;
            this.menuItemDisconnect.Enabled = false;
        }

        #region Applications

        /// <summary>
        /// DoEvents lets pending window messages run before the clicked label's text is passed to
        /// logSessionApp. A sender that is not a Label throws InvalidCastException, which is
        /// logged.
        /// </summary>
        private void AppShortCut_Click(object sender, System.EventArgs e)
        {
			try
			{
                System.Windows.Forms.Application.DoEvents();
                this.logSessionApp(((Label)sender).Text);
            }
			catch (Exception exp)
		    {
			    GUIContext.AppBugsHandler.Log(exp, "CyreZo");
		    }
        }

        private void AppShortCut_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                Label lblAppShortCut = (Label)sender;
                // Hover highlight; MouseLeave resets the label to white.
                lblAppShortCut.BackColor =System.Drawing.Color.FromArgb(49, 138, 206);
            }
            catch (Exception exp)
            {
                GUIContext.AppBugsHandler.Log(exp, "CyreZo");
            }
        }

        /// <summary>
        /// Application mouse leave handler
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">event args</param>
        private void AppShortCut_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                Label lblAppShortCut = (Label)sender;
                lblAppShortCut.BackColor = System.Drawing.Color.White;
            }
            catch (Exception exp)
            {
                GUIContext.AppBugsHandler.Log(exp, "CyreZo");
            }
        }
        #endregion

        #region Timers
        /// <summary>
        /// Each tick increments usageCounter, which drives the working-set trim cadence.
        /// </summary>
        private void tmrUsage_Tick(object sender, System.EventArgs e)
        {
            try
            {
                usageCounter++;
				if (GUIContext.DataHandler.CriticalDetails.UsageTicks > 0)
				{
					// Trims on every third tick (3, 6, 9, …) when UsageTicks is positive. Passing
					// -1 for both sizes to the Win32 call of that name asks Windows to trim the
					// process working set.
					if (usageCounter % 3 == 0)
					{
						CyreZo.GUIWin32Lib.SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, -1, -1);
					}
				}

				// The timeout logic runs only while connected and not yet activated.
				if (this.IsConnected && (!GUIContext.DataHandler.CriticalDetails.Activated))
				{		
					m_InternetStatusCurrent = DevicesUtil.isInternetConnected();
		            
					//To determine the time elapsed after the internet got connected
					if(m_InternetStatusCurrent != m_InternetStatusPrevious)
					{
						m_InternetStatusPrevious = m_InternetStatusCurrent;
						if(m_InternetStatusPrevious == true)
							m_dtInternetConnected = System.DateTime.Now;
						else
							m_dtInternetConnected = System.DateTime.MinValue;
					}
					
					if(m_InternetStatusCurrent == true)
					{
						// Example: the stamp is 10:00:00 and a tick arrives at 10:02:05.
						// TotalMinutes is about 2.08, which meets the threshold and forces the
						// disconnect and exit.
						System.TimeSpan InternetConnectDuration = new TimeSpan(System.DateTime.Now.Ticks - m_dtInternetConnected.Ticks);
		                
						if(InternetConnectDuration.TotalMinutes >= 2)
						{
							//Timeout condition, Diconnect VPN, display msg
							DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.ActivationTimeout).Replace("~N~",2.ToString()),this,0,MessageBoxIcon.Warning, 5000);

							//Application DoEvent to give enough time to display the message on screen
							Application.DoEvents();
			
							// The forced-closing flag is set before the disconnect-and-exit
							// handler is called directly, so it is already true while that handler
							// runs.
							this.zmForcedClosing = true;
							this.menuCommandDisconnectAndExit_Click(this.menuCommandDisconnectAndExit, System.EventArgs.Empty);
						}
					}
					else if(m_dtConStarted.Equals(System.DateTime.MinValue) == false)
					{
						System.TimeSpan ConnectDuration = new TimeSpan(System.DateTime.Now.Ticks - m_dtConStarted.Ticks);
						if((ConnectDuration.TotalMinutes >= 2) && (m_UnabletoActivate == false))
						{
							m_UnabletoActivate = true;
							//Timeout condition, display msg
							DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.UnableToActivate),this,0,MessageBoxIcon.Warning, 5000);

							//Application DoEvent to give enough time to display the message on screen
							Application.DoEvents();
						}
					}
				}
            }
            catch (Exception exp)
            {
                GUIContext.AppBugsHandler.Log(exp, "CyreZo");
            }

        }

        #endregion

        #endregion


		/// <summary>
		/// Records that plugin unloading has finished; the message argument is ignored.
		/// </summary>
		private void Instance_PluginsRemoved(String Message)
		{
			ispluginunloadcompleted = true;
		}

    }
}
