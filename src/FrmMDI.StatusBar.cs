/*
 * Builds and refreshes the main form's status bar, tray icon menu and connection error display,
 * and keeps per-network connection state. initStatusBar applies the active skin and language to
 * the traffic labels, then calls initNotifyIconMenus and initIndicators. The indicator layout
 * depends on whether the edition is Enterprise with the Intel OEM flag. setTrafficControls clears
 * the traffic baseline and relabels the rate and volume fields for the connected network type. The
 * onConnectionError overloads show a message and clear m_objProfile and m_enCurConType. Most
 * methods catch, log and swallow exceptions, so a failure partway leaves the earlier steps applied
 * and skips the rest.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

using Microsoft.Win32;
using System.IO;
using System.Runtime.Remoting.Lifetime;


using System.Data.SqlClient;
using System.Security.Principal;
using System.Management;
using System.Runtime.Remoting;
using System.Net.Sockets;
using System.ServiceProcess;

namespace CyreZo
{
    public partial class FrmMDI : RoundForm, IGUIPluginController
    {
        #region GUI Utilities Functions

        /// <summary>
        /// Styles the status bar with colours and fonts from GUIContext.ActiveSkin and captions
        /// from ActiveLang, then puts the tray icon in its not-connected state. Next it builds the
        /// tray menu and the indicators, and finally detaches flexPanelSessionInfo from the form
        /// and from the status bar. Everything sits in one try block, so an exception in any step
        /// skips all later steps, including the indicator setup.
        /// </summary>
        private void initStatusBar()
        {
            try
            {
                flexPanelStatusbar.Font = GUIContext.ActiveSkin.FONTS_DATA;
                flexPanelStatusbar.BorderColor = Color.White;
                // The chained assignment gives both flexPanelStatusbar and flexPanelSessionInfo a
                // BorderStyle of None.
                flexPanelStatusbar.BorderStyle = flexPanelSessionInfo.BorderStyle = BorderStyle.None;
                flexPanelStatusbar.BackColor = Color.White;
                flexPanelSessionInfo.BorderColor = GUIContext.ActiveSkin.COLORS_BORDER_CONTROL;

                lblProfile.BackColor = GUIContext.ActiveSkin.COLORS_BACK_SUBCONTROL;
                lblProfile.Text = GUIContext.ActiveLang.getString(Common.Profile) + ": ";

                lblTimeConnected.BackColor = GUIContext.ActiveSkin.COLORS_BACK_SUBCONTROL;
                lblTimeConnected.Text = GUIContext.ActiveLang.getString(Common.Time_Connected) + ": ";

                lblProfileValue.BackColor = lblTimeConnectedValue.BackColor = GUIContext.ActiveSkin.COLORS_BACK_SUBCONTROL;
                lblProfileValue.ForeColor = lblTimeConnectedValue.ForeColor = Color.Black;
                lblProfileValue.TextAlign = lblTimeConnectedValue.TextAlign = ContentAlignment.TopRight;

                lblSendRate.BackColor = lblSendVol.BackColor = lblSendCap.BackColor = GUIContext.ActiveSkin.COLORS_BACK_SUBCONTROL;
                lblSendCap.Text = GUIContext.ActiveLang.getString(Common.Sent) + ": ";
                lblVolCap.Text = GUIContext.ActiveLang.getString(Common.Volume);
                lblRateCap.Text = GUIContext.ActiveLang.getString(Common.Rate);

                lblReceiveRate.BackColor = lblReceiveVol.BackColor = lblReceiveCap.BackColor = GUIContext.ActiveSkin.COLORS_BACK_SUBCONTROL;
                lblReceiveCap.Text = GUIContext.ActiveLang.getString(Common.Receive) + ": ";

                // Send and receive rates both start at zero, shown in the localized
                // kilobits-per-second unit.
                lblSendRate.Text = lblReceiveRate.Text = "0 " + GUIContext.ActiveLang.getString(Common.Kbps);
                lblSendVol.BackColor = lblReceiveVol.BackColor = GUIContext.ActiveSkin.COLORS_BACK_SUBCONTROL;
                // Each volume text is "0", a space, the localized KB unit, another space and then
                // Convert.ToChar(13), a carriage return character.
                lblSendVol.Text = "0 " + GUIContext.ActiveLang.getString(Common.KB) + " " + Convert.ToChar(13);
                lblReceiveVol.Text = "0 " + GUIContext.ActiveLang.getString(Common.KB) + " " + Convert.ToChar(13);

                // A single new Font instance is shared by all six value labels. It takes
                // lblRateCap's family and size but forces FontStyle.Regular, so the values match
                // the caption size whatever style the caption has.
                lblProfileValue.Font = lblTimeConnectedValue.Font = lblSendRate.Font = lblReceiveRate.Font = lblSendVol.Font = lblReceiveVol.Font
                        = new Font(lblRateCap.Font.FontFamily.Name, lblRateCap.Font.Size, FontStyle.Regular);

                notifyIconMDI.Icon = GUIContext.ActiveSkin.IMAGES_NOT_CONNECTED;
                notifyIconMDI.Text = "Loading CyreZo Client. Please wait....";
                // GUIContext.notifyIcon is hidden and notifyIconMDI is shown, so only
                // notifyIconMDI of the two remains in the tray.
                GUIContext.notifyIcon.Visible = false;
                notifyIconMDI.Visible = true;

                // The menus are set up before the indicators. positionIndicators later reads
                // lblStatus, indicatorStatus and indicatorSMS, and relies on the instances created
                // in initIndicators.
                initNotifyIconMenus();
                initIndicators();

                // flexPanelSessionInfo is removed from whichever container currently holds it,
                // either the form itself or the status bar. The Contains checks make each removal
                // a no-op when the panel isn't there.
                if (this.Controls.Contains(flexPanelSessionInfo))
                    this.Controls.Remove(flexPanelSessionInfo);

                if (flexPanelStatusbar.Controls.Contains(flexPanelSessionInfo))
                    flexPanelStatusbar.Controls.Remove(flexPanelSessionInfo);
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }
        
        /// <summary>
        /// Creates new instances for all thirteen indicator and label fields, then picks one of two
        /// layouts. For the Enterprise edition with the Intel OEM flag, the container gets the
        /// status label, the connection indicator, the Intel indicator and the ticker, and the info
        /// indicator joins the status bar. For all other cases, the container gets the status
        /// label, the connection indicator, the VPN label and the Intel indicator, all at fixed
        /// pixel positions. In both layouts the SMS indicator starts hidden and its menu command
        /// disabled.
        /// </summary>
        private void initIndicators()
        {
            try
            {
                // These assignments replace whatever the fields held before. Only the controls
                // added to a panel below become visible children.
                this.indicator25Gn3G = new Indicator();
                this.indicatorDialup = new Indicator();
                this.indicatorLAN = new Indicator();
                this.indicatorWLAN = new Indicator();
                this.indicatorSMS = new Indicator();
                this.indicatorVPN = new Indicator();
                this.lblStatus = new Label();
                this.lblVPNStatus = new Label();
                this.indicatorConnStatus = new Indicator();
                this.indicatorStatus = new ctrlStatus();
                this.indicatorIntel = new Indicator();
                this.indicatorTicker = new ZMTicker();
                this.indicatorInfo = new Indicator();

                // Both conditions must hold for this branch. Any other edition, or Enterprise with
                // a different OEMFlag, takes the else branch.
                if (GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.Enterprise && GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.Intel)
                {
                    flexPanelStatusbar.Controls.Add(flexPanelStatusContainer);
                    flexPanelStatusbar.Controls.Add(this.indicatorSMS);
                    flexPanelStatusbar.Controls.Add(this.indicatorInfo);

                    this.flexPanelStatusContainer.ShowHeader = false;

                    this.flexPanelStatusContainer.Controls.Add(lblStatus);
                    this.flexPanelStatusContainer.Controls.Add(this.indicatorConnStatus);
                    this.flexPanelStatusContainer.Controls.Add(this.indicatorIntel);
                    this.flexPanelStatusContainer.Controls.Add(this.indicatorTicker);

                    // No Left is set in this branch. positionIndicators sets the label's AutoSize,
                    // Top and Left for this same edition and OEM combination.
                    this.lblStatus.Height = 44;
                    this.lblStatus.Width = 54;
                    this.lblStatus.Text = GUIContext.ActiveLang.getString(Common.Status) + ":";
                    this.lblStatus.Font = GUIContext.ActiveSkin.FONTS_DATA;
                    this.lblStatus.TextAlign = ContentAlignment.MiddleLeft;
                    this.lblStatus.BackColor = Color.Transparent;

                    this.indicatorStatus.ImagePath = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                    this.indicatorStatus.LabelCaption = GUIContext.ActiveLang.getString(Common.Offline);
                    this.indicatorStatus.LabelFont = GUIContext.ActiveSkin.FONTS_DATA;
                    this.indicatorStatus.LabelForeColor = Color.Black;
                    this.indicatorStatus.BackgorundImage = GUIContext.ActiveSkin.IMAGES_BACK_STATUSBAR;
                    this.indicatorStatus.ControlToolTip = GUIContext.ActiveLang.getString(Common.ToolTipDisconnected);
                    
                    this.indicatorSMS.Width = GUIContext.ActiveSkin.IMAGES_SMS.Width;
                    // The SMS indicator is as wide as the skin's SMS image and 10 pixels taller
                    // than it.
                    this.indicatorSMS.Height = GUIContext.ActiveSkin.IMAGES_SMS.Height+10;
                    this.indicatorSMS.BackColor = Color.Transparent;
                    this.indicatorSMS.ForeColor = Color.Red;
                    this.indicatorSMS.CaptionImage = GUIContext.ActiveSkin.IMAGES_SMS;
                    this.indicatorSMS.Caption = "0";
                    this.indicatorSMS.Click += new EventHandler(indicatorSMS_Click);
                    this.indicatorSMS.MouseUp += new System.Windows.Forms.MouseEventHandler(indicatorSMS_MouseUp);
                    this.indicatorSMS.MouseEnter += new EventHandler(onMouseOverHandSupportedCtrl);
                    this.indicatorSMS.MouseLeave += new EventHandler(onMouseOutHandSupportedCtrl);
                    // The chained assignment sets both values to false. positionIndicators gives
                    // indicatorSMS a hand cursor only while it is visible.
                    menuCommandSmsManager.Enabled = indicatorSMS.Visible = false;
                }
                else
                {
                    flexPanelStatusbar.Controls.Add(flexPanelStatusContainer);
                    flexPanelStatusbar.Controls.Add(this.indicatorSMS);

                    this.flexPanelStatusContainer.Controls.Add(lblStatus);
                    this.flexPanelStatusContainer.Controls.Add(this.indicatorConnStatus);
                    this.flexPanelStatusContainer.Controls.Add(lblVPNStatus);
                    this.flexPanelStatusContainer.Controls.Add(this.indicatorIntel);

                    this.flexPanelStatusContainer.ShowHeader = false;

                    // This branch colours the container with GUIFuncLib.ActiveSkin, whereas the
                    // rest of the file reads skin values from GUIContext.ActiveSkin.
                    flexPanelStatusContainer.BackColor = GUIFuncLib.ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;
                    flexPanelStatusContainer.BorderColor = GUIFuncLib.ActiveSkin.COLORS_FILL_NEW_PANEL_BACKGROUND;
                    flexPanelStatusContainer.BorderStyle = BorderStyle.FixedSingle;
                    flexPanelStatusContainer.BorderWidth = 2f;
                    flexPanelStatusContainer.Curvature = 10;
                    flexPanelStatusContainer.HeaderCaptionImage = null;
                    // The container is a fixed 220x43 box at (10,4) in the status bar. The
                    // children below sit at x = 5 (status label), 60 (connection indicator), 105
                    // (VPN label) and 150 (Intel indicator), measured inside the container.
                    flexPanelStatusContainer.Size = new System.Drawing.Size(220, 43);
                    flexPanelStatusContainer.Location = new System.Drawing.Point(10, 4);
                    flexPanelStatusContainer.Name = "flexPanelStatusContainer";
                    flexPanelStatusContainer.BringToFront();
                    flexPanelStatusContainer.Visible = true;

                    this.indicatorSMS.Click += new EventHandler(indicatorSMS_Click);
                    this.indicatorSMS.MouseUp += new System.Windows.Forms.MouseEventHandler(indicatorSMS_MouseUp);
                    this.indicatorSMS.MouseEnter += new EventHandler(onMouseOverHandSupportedCtrl);
                    this.indicatorSMS.MouseLeave += new EventHandler(onMouseOutHandSupportedCtrl);
                    menuCommandSmsManager.Enabled = indicatorSMS.Visible = false;

                    this.lblStatus.Height = 44;
                    this.lblStatus.Width = 54;
                    this.lblStatus.Left = 5;
                    this.lblStatus.Text = GUIContext.ActiveLang.getString(Common.Status) + ":";
                    // This layout uses the bold data font for the status label, while the
                    // Enterprise/Intel branch uses the regular FONTS_DATA.
                    this.lblStatus.Font = GUIContext.ActiveSkin.FONTS_DATA_BOLD;
                    this.lblStatus.TextAlign = ContentAlignment.MiddleLeft;
                    this.lblStatus.BackColor = Color.Transparent;

                    this.lblVPNStatus.Height = 44;
                    this.lblVPNStatus.Width = 40;
                    this.lblVPNStatus.Left = 105;
                    this.lblVPNStatus.Text = GUIContext.ActiveLang.getString(Common.VPN) + ":";
                    this.lblVPNStatus.Font = GUIContext.ActiveSkin.FONTS_DATA_BOLD;
                    this.lblVPNStatus.TextAlign = ContentAlignment.MiddleLeft;
                    this.lblVPNStatus.BackColor = Color.Transparent;

                    this.indicatorStatus.ControlToolTip = GUIContext.ActiveLang.getString(Common.ToolTipDisconnected);

                    this.indicatorConnStatus.BackColor = Color.Transparent;
                    // The connection indicator starts with the network-disconnected image, and its
                    // size is taken from that image's width and height.
                    this.indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                    this.indicatorConnStatus.Location = new Point(60, 4);
                    this.indicatorConnStatus.Width = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT.Width;
                    this.indicatorConnStatus.DotImage = null;
                    this.indicatorConnStatus.Font = new Font(this.Font.Name, 7);
                    this.indicatorConnStatus.Height = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT.Height;
                    this.indicatorStatus.BringToFront();
                    // These tooltip strings are literal English, not looked up through ActiveLang
                    // like the captions.
                    toolTipMDI.SetToolTip(indicatorConnStatus, "You are currently offline");

                    this.indicatorIntel.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_INTEDISCONNECT;
                    this.indicatorIntel.BackColor = Color.Transparent;
                    this.indicatorIntel.Location = new Point(150, 4);
                    this.indicatorIntel.Width = GUIContext.ActiveSkin.IMAGES_STATUS_INTEDISCONNECT.Width;
                    this.indicatorIntel.Height = GUIContext.ActiveSkin.IMAGES_STATUS_INTEDISCONNECT.Height;
                    this.indicatorIntel.BringToFront();
                    toolTipMDI.SetToolTip(indicatorIntel, "Not connected to VPN");

                    this.indicatorSMS.Font = GUIContext.ActiveSkin.FONTS_DATA;
                    // The point (670,7) is in flexPanelStatusbar coordinates, not inside the
                    // container, because indicatorSMS was added directly to the status bar.
                    this.indicatorSMS.Location = new Point(670, 7);
                    this.indicatorSMS.BackColor = Color.Transparent;
                    this.indicatorSMS.ForeColor = Color.Red;
                    this.indicatorSMS.CaptionImage = GUIContext.ActiveSkin.IMAGES_SMS;
                    this.indicatorSMS.Height = GUIContext.ActiveSkin.IMAGES_SMS.Height + 10;
                    this.indicatorSMS.Width = GUIContext.ActiveSkin.IMAGES_SMS.Width;
                    this.indicatorSMS.Caption = "0";
                    toolTipMDI.SetToolTip(indicatorSMS, "Open SMS/Text Screen");
                }
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }
        
        /// <summary>
        /// Lays out the status label and indicatorStatus left to right using a running iLeft cursor
        /// that advances by each control's width plus iSpace. It only does this for the
        /// Enterprise/Intel edition. For example, if lblStatus stays 54 wide, it sits at Left 5,
        /// Top 16. iLeft then becomes 5 + 54 + 8 = 67, indicatorStatus goes to Left 59, Top 7, and
        /// iLeft advances past it. Other editions keep the fixed positions from initIndicators.
        /// </summary>
        private void positionIndicators()
        {
            Int32 iLeft, iTop, iSpace, iSpace2;

            iTop = 4;
            iLeft = 5;
            iSpace = 8;
            iSpace2 = 5;
            
            try
            {
                GUIContext.AppBugsHandler.Log("Inside Set Position Indicators.");
                if (GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.Enterprise && GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.Intel)
                {
                    lblStatus.Visible = true;
                    indicatorStatus.Visible = true;
                    // With AutoSize on, lblStatus.Width may now differ from the 54 set in
                    // initIndicators. The next line's advance of iLeft uses the resized width.
                    lblStatus.AutoSize = true;
                    lblStatus.Top = iTop + 12;
                    lblStatus.Left = iLeft;
                    iLeft = iLeft + lblStatus.Width + iSpace;

                    indicatorStatus.Top = iTop+3;
                    
                    // The 8-pixel pullback cancels the iSpace just added, so the indicator starts
                    // right at the label's right edge.
                    indicatorStatus.Left = iLeft-8;
                    iLeft = iLeft + indicatorStatus.Width + iSpace;
                    // indicatorStatus is switched to its offline appearance as part of
                    // positioning.
                    indicatorStatus.showOffline();
                }
                // The hand cursor is applied only when the SMS indicator is visible. Since
                // initIndicators hides it, this takes effect only if something shows it before
                // this call.
                if (indicatorSMS.Visible) indicatorSMS.Cursor = Cursors.Hand;
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }
        
        /// <summary>
        /// Clears the traffic baseline by setting the last update time to DateTime.MinValue and the
        /// last sent and received counts to zero.
        /// </summary>
        private void resetTrafficCounters()
        {
            try
            {
                this.m_dtLastTrafficUpdate = DateTime.MinValue;
                this.m_intLastSent = this.m_intLastRecd = 0;
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        /// <summary>
        /// Resets the traffic baseline and blanks the profile and time values. It then fills in the
        /// profile name and adjusts the rate and volume labels to suit m_enConnectedNetwork. The
        /// two inner try blocks are separate, so a failed plugin lookup still lets the label
        /// adjustment run.
        /// </summary>
        private void setTrafficControls()
        {
            try
            {
                resetTrafficCounters();
                lblProfileValue.Text = lblTimeConnectedValue.Text = "";
                // These rate texts are literal "0 kbps", unlike initStatusBar, which builds the
                // unit from ActiveLang.
                lblReceiveRate.Text = "0 kbps";
                lblSendRate.Text = "0 kbps";

                // Here the carriage return follows the unit directly, without the space that
                // initStatusBar inserts before it.
                lblReceiveVol.Text = "0 " + GUIContext.ActiveLang.getString(Common.KB) + Convert.ToChar(13);
                lblSendVol.Text = "0 " + GUIContext.ActiveLang.getString(Common.KB) + Convert.ToChar(13);

                // Show profile if currently connected on any network type
                try
                {
                    // With no connected network the plugin lookup is skipped and the profile value
                    // stays empty. A null plugin also leaves it empty.
                    if (m_enConnectedNetwork != NetworkType.None)
                    {
                        DevicePlugin plugIn = GUIFuncLib.GetActivePlugin(m_enConnectedNetwork);
                        if (plugIn != null)
                            lblProfileValue.Text = plugIn.ProfileName;
                    }
                }
                catch (Exception exc)
                {
                    GUIContext.AppBugsHandler.Log(exc, "CyreZo");
                }

                // Application.DoEvents processes pending window messages so the cleared labels
                // repaint before the next step. Other queued events can also run at this point.
                Application.DoEvents();

                try
                {
                    // LAN and dialup show no rate: the rate caption and both rate values are
                    // blanked, and volumes are counted in packets. WLAN, GPRS, UMTS and None
                    // restore the Rate caption. Any other type, for example EDGE or CDMA, leaves
                    // the caption as it was.
                    if (m_enConnectedNetwork == NetworkType.LAN || m_enConnectedNetwork == NetworkType.DIALUP)
                    {
                        this.lblRateCap.Text = lblReceiveRate.Text = lblSendRate.Text = "";
                        this.lblReceiveVol.Text = "0 " + GUIContext.ActiveLang.getString(Common.Packets);
                        this.lblSendVol.Text = "0 " + GUIContext.ActiveLang.getString(Common.Packets);
                    }
                    else if (m_enConnectedNetwork == NetworkType.WLAN ||
                                m_enConnectedNetwork == NetworkType.GPRS ||
                                m_enConnectedNetwork == NetworkType.UMTS)
                        this.lblRateCap.Text = GUIContext.ActiveLang.getString(Common.Rate);
                    else if (m_enConnectedNetwork == NetworkType.None)
                        this.lblRateCap.Text = GUIContext.ActiveLang.getString(Common.Rate);
                }
                catch (Exception exc)
                {
                    GUIContext.AppBugsHandler.Log(exc, "CyreZo");
                }

                Application.DoEvents();
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }
   
        /// <summary>
        /// Sets localized texts on the tray menu items and applies their enabled state. It then
        /// attaches click handlers, inserts the switch-location item and assigns ctMenuNotify to
        /// notifyIconMDI. Handlers are added with +=, so each call adds another subscription.
        /// </summary>
        private void initNotifyIconMenus()
        {
            try
            {
                this.menuItemDisconnect.Text = GUIFuncLib.ActiveLang.getString(Common.Disconnect);
                this.menuItemStatus.Text = GUIFuncLib.ActiveLang.getString(Common.Status);

                this.menuItemRestore.Text = GUIFuncLib.ActiveLang.getString(Common.Menu_RestoreWindow);
                this.menuItemExit.Text = GUIFuncLib.ActiveLang.getString(Common.Menu_DisconnectAndExit);
                this.menuItemSwitchLoc.Text = GUIFuncLib.ActiveLang.getString(Common.Location_Profiles);

                setNotifyIconMenusState();

                menuItemStatus.Click += new EventHandler(menuItemStatus_Click);
                menuItemExit.Click += new EventHandler(menuItemExit_Click);
                menuItemRestore.Click += new EventHandler(menuItemRestore_Click);
                menuItemDisconnect.Click += new EventHandler(menuItemDisconnect_Click);
                menuItemSwitchLoc.Click += new EventHandler(menuItemSwitchLoc_Click);
                // Inserting at menuItemExit's current Index places the switch-location item just
                // before Exit and shifts Exit down by one.
                ctMenuNotify.MenuItems.Add(menuItemExit.Index, menuItemSwitchLoc);
                notifyIconMDI.ContextMenu = ctMenuNotify;
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        /// <summary>
        /// Enables Disconnect exactly when IsConnected is true. The one exception is a dialup
        /// connection without a VPN, where it stays disabled. For example, connected over dialup
        /// with IsVPNConnected false gives a disabled item. Connected over LAN gives an enabled
        /// item regardless of the VPN.
        /// </summary>
        private void setNotifyIconMenusState()
        {
            try
            {
                Boolean isConnected = IsConnected;

                this.menuItemDisconnect.Enabled = isConnected;

                // If connected network media is found to be down, Disconnect menu shold be disabled.
                if (isConnected && this.ConnectedNetwork == NetworkType.DIALUP && !this.IsVPNConnected)
                {
                    // In case of dialup, network should be up, and also VPN should be created.
                    menuItemDisconnect.Enabled = false;
                }
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        #endregion Helper Controls Functions

        #region Form

        /// <summary>
        /// Resets the toolbar buttons, then opens the profiles form as a non-topmost MDI child.
        /// Afterwards it reapplies the user's AlwaysOnTop preference to the main form.
        /// </summary>
        internal void openProfilesManager()
        {
            try
            {
                ResetToolbarButtons();
                FrmProfiles objFrmProfiles = new FrmProfiles();
                objFrmProfiles.TopMost = false;
                // Show the form as mdi child
                ShowMDIClient(objFrmProfiles);
                this.TopMost = GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        /// <summary>
        /// Opens the connection profile manager as a modal dialog owned by this form. TopMost is
        /// set only when the AlwaysOnTop preference is on; otherwise the form's default is kept.
        /// </summary>
        private void openConnectionProfilesManager()
        {
            try
            {
                frmConnectionProfileManager objFrmConnectionProfilesManager = new frmConnectionProfileManager();
                objFrmConnectionProfilesManager.StartPosition = FormStartPosition.CenterScreen;
                if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
                    objFrmConnectionProfilesManager.TopMost = true;
                objFrmConnectionProfilesManager.ShowDialog(this);
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        /// <summary>
        /// An error code of 0 is reported to onConnectionErrorOccurred as -1 and shown without a
        /// code, while a positive code is reported and shown with the code. A negative code is
        /// neither reported nor shown. A blank or whitespace-only message is also neither reported
        /// nor shown. If no exception occurs, m_objProfile and m_enCurConType are cleared. A null
        /// message makes Trim throw, which is logged, and the two resets are then skipped.
        /// </summary>
        private void onConnectionError(NetworkType enNetworkType, string strErrorMsg, Int32 intErrorCode)
        {
            try
            {
                if (intErrorCode == 0)
                {
                    if (strErrorMsg.Trim().Length > 0)
                    {
                        onConnectionErrorOccurred(enNetworkType, strErrorMsg, -1, null);
                        DisplayMessage.Show(strErrorMsg, this, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (intErrorCode > 0)
                {
                    if (strErrorMsg.Trim().Length > 0)
                    {
                        onConnectionErrorOccurred(enNetworkType, strErrorMsg, intErrorCode, null);
                        DisplayMessage.Show(strErrorMsg, intErrorCode.ToString(), this, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // Clearing the current profile and connection type happens after both branches, so
                // it also runs when nothing was displayed.
                m_objProfile = null;
                m_enCurConType = NetworkType.None;
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        /// <summary>
        /// Behaves like the overload without profileData but forwards profileData to
        /// onConnectionErrorOccurred instead of null. For example, code 0 is passed as -1, code 5
        /// is passed as 5, and code -2 displays nothing.
        /// </summary>
        private void onConnectionError(NetworkType enNetworkType, string strErrorMsg, Int32 intErrorCode, Object profileData)
        {
            try
            {
                if (intErrorCode == 0)
                {
                    if (strErrorMsg.Trim().Length > 0)
                    {
                        onConnectionErrorOccurred(enNetworkType, strErrorMsg, -1, profileData);
                        DisplayMessage.Show(strErrorMsg, this, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (intErrorCode > 0)
                {
                    if (strErrorMsg.Trim().Length > 0)
                    {
                        onConnectionErrorOccurred(enNetworkType, strErrorMsg, intErrorCode, profileData);
                        DisplayMessage.Show(strErrorMsg, intErrorCode.ToString(), this, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                m_objProfile = null;
                m_enCurConType = NetworkType.None;
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        /// <summary>
        /// Shows a non-blank message with searchKeyword passed to DisplayMessage and never calls
        /// onConnectionErrorOccurred. It clears the same profile and connection-type state as the
        /// other overloads.
        /// </summary>
        private void onConnectionError(String strErrorMsg, String searchKeyword)
        {
            try
            {
                if (strErrorMsg.Trim().Length > 0)
                {
                    DisplayMessage.Show(strErrorMsg, this, MessageBoxButtons.OK, MessageBoxIcon.Error, searchKeyword);
                }
                m_objProfile = null;
                m_enCurConType = NetworkType.None;
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        /// <summary>
        /// Enables the session report menu command only while isinternetconnected is true. This
        /// method has no try/catch, so an exception here reaches the caller.
        /// </summary>
        private void EnableDisableOnConnectDisconnect()
        {

            if (isinternetconnected)
            {
                menuCommandSessionReport.Enabled = true;
            }
            else
            {
                menuCommandSessionReport.Enabled = false;
            }
        }

        #endregion Form

        #region Network Connection Functions

        #region  Helper Methods

        // Sets what are the networks available and which not
        private void setInitMediaRelatedNetworks()
        {
            try
            {
                // Dialup
                DevicePlugin plugIns = GUIFuncLib.GetActivePlugin(NetworkType.DIALUP);
                // The dialup availability flag comes from whether an active dialup plugin exists,
                // and is recorded through the Boolean overload of setNetworks.
                if (plugIns != null)
                    setNetworks(NetworkType.DIALUP, true);
                else
                    setNetworks(NetworkType.DIALUP, false);

                // WiFi
                plugIns = GUIFuncLib.GetActivePlugin(NetworkType.WLAN);
                if (plugIns != null)
                    setNetworks(NetworkType.WLAN, true);
                else
                    setNetworks(NetworkType.WLAN, false);
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        // Sets the network parameters
        private void setNetworks(NetworkType objNetworkType, Network objNetwork)
        {
            // Stores the Network object for GPRS, EDGE, UMTS or CDMA in that type's field. Any
            // other type is ignored.
            try
            {
                // The lock on the form instance serialises these writes with any other code that
                // locks on the same form.
                lock (this)
                {
                    switch (objNetworkType)
                    {
                        case NetworkType.GPRS:
                            m_gprsNetwork = objNetwork;
                            break;
                        case NetworkType.EDGE:
                            m_edgeNetwork = objNetwork;
                            break;
                        case NetworkType.UMTS:
                            m_umtsNetwork = objNetwork;
                            break;
                        case NetworkType.CDMA:
                            m_cdmaNetwork = objNetwork;
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        private void setNetworks(NetworkType objNetworkType, Boolean isMediaAvailable)
        {
            try
            {
                // Only DIALUP is handled here, recorded in m_dunNetwork. Any other network type
                // leaves all fields unchanged.
                switch (objNetworkType)
                {
                    case NetworkType.DIALUP:
                        m_dunNetwork = isMediaAvailable;
                        break;
                }
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        /// <summary>
        /// Resets both log retry counters and stamps the start time. When usage statistics are
        /// enabled, it loads the saved sessions and logs a session beginning. It then starts the
        /// connection timer for m_enConnectedNetwork with AutoDisconnect.xml from the application's
        /// startup folder. m_enConnectedNetwork must already hold the new connection type.
        /// </summary>
        private void startConTimer()
        {
            try
            {
                m_intCurLogTries = m_intUnsentLogTries = 0;
                m_dtConStarted = DateTime.Now;
                if (GUIContext.DataHandler.ZMToolkitPreferences.EnableUsageStats)
                {
                    // loadSessions runs before logSessionBeginning(false), so the beginning is
                    // logged against the freshly loaded sessions.
                    loadSessions();
                    logSessionBeginning(false);
                }
                ConnectionHelper.Instance.StartConnectionTimer(m_enConnectedNetwork, Path.Combine(Application.StartupPath, "AutoDisconnect.xml"));
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        /// <summary>
        /// Stops the helper's timer and disables tmrConnection. It then sets the start time back to
        /// DateTime.MinValue, the same sentinel resetTrafficCounters uses for the last traffic
        /// update. There is no try/catch, so exceptions reach the caller.
        /// </summary>
        private void stopConTimer()
        {
            ConnectionHelper.Instance.StopConnectionTimer();
            tmrConnection.Enabled = false;
            m_dtConStarted = DateTime.MinValue;
        }

        /// <summary>
        /// Logs the beginning of the current session only after a chain of checks, each of which
        /// logs why it stops. The checks are: connected, session collection present, an entry for
        /// the connected network, and a last session log. The beginning is logged only if that last
        /// log has no positive SessionId and the server ActivationId is positive.
        /// </summary>
        private void logCurrentSessionBeginning()
        {
            try
            {
                GUISessionLogsData objCurGUISessionLogsData = null;

                if (this.IsConnected)
                {
                    if (GUIContext.GUINetSessions != null)
                    {
                        // The lock covers only the lookup in GUIContext.GUINetSessions. The
                        // session data found is read after the lock is released.
                        lock (GUIContext.GUINetSessions)
                        {
                            objCurGUISessionLogsData = GUIContext.GUINetSessions[this.m_enConnectedNetwork];
                        }
                        if (objCurGUISessionLogsData != null)
                        {
                            // The most recent session is the entry stored under the Sessions
                            // collection's LastKey.
                            GUISessionLog objGUISessionLog = objCurGUISessionLogsData.Sessions[objCurGUISessionLogsData.Sessions.LastKey];

                            if (objGUISessionLog != null)
                            {
                                // For example, SessionId 0 with ActivationId 12 calls
                                // logSessionBeginning(true). SessionId 7, or ActivationId 0, only
                                // writes the skip trace.
                                if (objGUISessionLog.SessionId <= 0 && GUIContext.DataHandler.CriticalDetails.ServerDetails.ActivationId > 0)
                                    logSessionBeginning(true);
                                else
                                    GUIContext.AppBugsHandler.TraceMessage("Skipping beginning of session log.");
                            }
                            else
                                GUIContext.AppBugsHandler.Log("Invalid instance of current session log.");
                        }
                        else
                            GUIContext.AppBugsHandler.Log("Invalid network type in logging of current session.");
                    }
                    else
                        GUIContext.AppBugsHandler.Log("Session logs for network not available, skipping logging of session.");
                }
                else
                    GUIContext.AppBugsHandler.Log("Not connected at the moment, skipping logging of session.");

            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }
        #endregion Helper Methods
        #endregion Network Connection Functions
    }
}
