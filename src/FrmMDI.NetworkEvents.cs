/*
 * Turns the network device events for the main MDI form into UI state, session logging, plugin
 * notifications and calls to the connectivity form. The media handler covers LAN cable attach,
 * link-without-internet and detach, plus WIMAX attach and detach. The connection handler covers
 * association, internet up and down, and disassociation. The other On… methods handle scan
 * results, cellular network up and down, traffic, selection, signal strength, SIM readiness and
 * incoming SMS. The handlers share form state: m_enConnectedNetwork, m_lanNetwork,
 * isinternetconnected, isVPNConnected, the connection timer and the optional m_objFrmConnectivity,
 * which is given many of these events after the main form has updated itself. Each On… method
 * catches exceptions and logs them through AppBugsHandler instead of rethrowing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Threading;
using System.ServiceProcess;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Menus;
using Crownwood.DotNetMagic.Controls;
using Infragistics.Win.UltraWinGrid;
using AxSHDocVw;


namespace CyreZo
{   
    public partial class FrmMDI : RoundForm, IGUIPluginController
    {
        /// <summary>
        /// Triggerres when card state changes
        /// </summary>
	    private void OnMediaStateChanged(NetworkType network, int code, string message)
	    {
            // Exceptions are logged rather than rethrown, and the finally block re-enables the
            // form controls on every exit path, including for network types this method ignores.
            try
            {
                // Only LAN and WIMAX media events are acted on. Any other network type goes
                // straight to the finally block.
                if (network == NetworkType.LAN)
                {
                    GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Media State Changed : " + message, Constants.MESSAGEBASE);

                    // Three LAN codes are handled: media attached, link present without internet,
                    // and media detached. Any other LAN code is only logged above.
                    if (code == (int)MediaCode.ZM_NETWORKMEDIAATTACHED)
                    {
                        
                        // When the cable arrives while another network is associated or connected,
                        // that connection is dropped so LAN can take over. An existing LAN
                        // connection is left alone.
                        if (IsConnected || IsAssociated)
                        {
                            if(ConnectedNetwork != NetworkType.LAN)
                                Disconnect();
                        }

                        GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Disconnect successfull " + message, Constants.MESSAGEBASE);
                        // LAN is recorded as the connected network before the profile is built, so
                        // ConnectedNetwork already reads LAN for the calls that follow.
                        m_enConnectedNetwork = NetworkType.LAN;
                        // The WLAN radio is turned off while a cable is attached. The menu item is
                        // disabled and relabelled to offer turning the radio on only when
                        // changeWLANRadioState reports success.
                        if (this.changeWLANRadioState(false))
                        {
                            menuCommandWLANRadio.Enabled = false;
                            menuCommandWLANRadio.Text = GUIContext.ActiveLang.getString(Common.MenuMessages_WLANRadioOn); //"WLAN Radio On...";
                        }

                        this.isinternetconnected = true;

                        // m_lanNetwork keeps repeated attach events from repeating work. The
                        // profile, timer and plugin notifications run only on the transition into
                        // Connected. A second attach event skips straight to the forwarding and
                        // service start below.
                        if (m_lanNetwork != LANStatus.Connected)
                        {
                            m_lanNetwork = LANStatus.Connected;

                            Profile objLANProfile;
                            // If the generated profile fails validation, no LAN connection is
                            // made, but the tray icon, window icon and status indicator below are
                            // still switched to connected.
                            if (createLANProfile(out objLANProfile))
                            {
                                this.ConnectLANNetwork(objLANProfile);
                                startConTimer();
                                EnableDisableOnConnectDisconnect();

                                //Notifying when lan is connected//

                                this.PerformPluginAct((int)DevicePluginFlags.ActivateConnectionHandler, "FIRSTUPDATE");
                                // Plugins receive FIRSTUPDATE before LANCONNECTED. The LAN
                                // no-internet path below sends NOTFIRSTUPDATE and then
                                // LANDISCONNECTED in the same pattern.
                                this.PerformPluginAct((int)DevicePluginFlags.ActivateConnectionHandler, "LANCONNECTED");
                                this.onGUIConnectionStateChanged(NetworkType.LAN, (int)ConnectionCode.ZM_INTERNETCONNECTED, "LAN connected.");
                                // bNotifyMAUI is cleared only here, after the LAN profile has been
                                // connected and announced.
                                bNotifyMAUI = false;
                            }
                            
                            notifyIconMDI.Icon = GUIContext.ActiveSkin.IMAGES_CONNECTED;
                            notifyIconMDI.Text = GUIContext.ActiveLang.getString(Common.WLAN_Connected); 
                            this.Icon = GUIContext.ActiveSkin.IMAGES_CONNECTED;
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKCONNECT;
                            toolTipMDI.SetToolTip(indicatorConnStatus, "You are currently Online");

                            // Both branches refresh the VPN controls on the connectivity form.
                            // They differ only in the state passed to the campus indicator.
                            if(isIntelCampus)
                            {
                                changeIntelIndidcatorStatus(true);
                                if(m_objFrmConnectivity != null)
                                    m_objFrmConnectivity.EnableDisableVPNControls();
                            }
                            else
                            {
                                changeIntelIndidcatorStatus(false);
                                if(m_objFrmConnectivity != null)
                                    m_objFrmConnectivity.EnableDisableVPNControls();
                            }

                        }
                        // The connectivity form, when open, gets the raw media event after the
                        // main form has finished updating its own state.
                        if (m_objFrmConnectivity != null)
                            m_objFrmConnectivity.OnMediaStateChanged(network, code, message);

                        // The service named by Constants.WZCSVC_SERVICE is started on attach and
                        // on link-without-internet, and stopped on detach. Scanning resumes in all
                        // three cases.
                        GUIContext.StartService(Constants.WZCSVC_SERVICE);
                        
                        GUIContext.AppBugsHandler.Log(LogInfoLevel.Error, "LAN media available with internet connectivity.", Constants.MESSAGEBASE);
                        GUIContext.NetworkHandler.ResumeScanning();
                    }
                    else if (code == (int)MediaCode.ZM_LANNETWORKMEDIADISCONNECTEDWITHNOINTERNET)
                    {
                        // A link without internet still means a cable is attached, so the WLAN
                        // radio is kept off just as in the attached case.
                        if (this.changeWLANRadioState(false))
                        {
                           menuCommandWLANRadio.Enabled = false;
                           menuCommandWLANRadio.Text = GUIContext.ActiveLang.getString(Common.MenuMessages_WLANRadioOn); //"WLAN Radio On...";
                        }
                        notifyIconMDI.Icon = GUIContext.ActiveSkin.IMAGES_NOT_CONNECTED;
                        notifyIconMDI.Text = GUIFuncLib.getZMVersion();
                        this.Icon = GUIContext.ActiveSkin.IMAGES_NOT_CONNECTED;
                        indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                        toolTipMDI.SetToolTip(indicatorConnStatus, "You are currently Offline");

                        this.isinternetconnected = false;

                        // Session end and plugin notifications run only on entering
                        // LAN_LINK_NO_INTERNET, and only if LAN was the connected network. A
                        // session on another network is not ended here.
                        if (m_lanNetwork != LANStatus.LAN_LINK_NO_INTERNET)
                        {
                            m_lanNetwork = LANStatus.LAN_LINK_NO_INTERNET;

                            if (m_enConnectedNetwork == NetworkType.LAN)
                            {
                                stopConTimer();
                                EnableDisableOnConnectDisconnect();
                                m_enConnectedNetwork = NetworkType.None;
                                m_objProfile = null;
                                this.logSessionEnd(true);
                                this.saveSessions(true);
                                this.PerformPluginAct((int)DevicePluginFlags.ActivateConnectionHandler, "NOTFIRSTUPDATE");
                                this.PerformPluginAct((int)DevicePluginFlags.ActivateConnectionHandler, "LANDISCONNECTED");
                                this.onGUIConnectionStateChanged(NetworkType.LAN, (int)ConnectionCode.ZM_INTERNETDISCONNECTED, "Disconnected (Internet).");
                            }
                        }
                        

                        // An active VPN is dropped by passing SYSTEM_AUTO to plugin action 11105,
                        // and the local flag is then cleared. The same pair appears on each
                        // disconnect path in this file.
                        if(IsVPNConnected)
                        {
                            this.PerformPluginAct(11105, ((VPNQueryEnums)VPNQueryEnums.SYSTEM_AUTO).ToString());
                            isVPNConnected = false;
                        }
                        if (m_objFrmConnectivity != null)
                            m_objFrmConnectivity.OnMediaStateChanged(network, code, message);

                        // m_enConnectedNetwork is reset here whether or not the guarded block
                        // above ran, and whichever network it held.
                        m_enConnectedNetwork = NetworkType.None;
                        

                        if (m_objFrmConnectivity != null)
                            m_objFrmConnectivity.EnableDisableVPNControls();
                        changeIntelIndidcatorStatus(false);
                        GUIContext.StartService(Constants.WZCSVC_SERVICE);
                        GUIContext.AppBugsHandler.Log(LogInfoLevel.Error, "LAN media available without internet connectivity.", Constants.MESSAGEBASE);
                        GUIContext.NetworkHandler.ResumeScanning();
                    }
                    else if (code == (int)MediaCode.ZM_NETWORKMEDIADETACHED)
                    {                        
                        GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Hello World", Constants.MESSAGEBASE);
                        // Detaching the cable turns the WLAN radio back on and enables the menu
                        // item, which now offers to switch it off.
                        if (this.changeWLANRadioState(true))
                        {
                            menuCommandWLANRadio.Enabled = true;
                            menuCommandWLANRadio.Text = GUIContext.ActiveLang.getString(Common.MenuMessages_WLANRadioOff); // "WLAN Radio Off...";
                        }
                        notifyIconMDI.Icon = GUIContext.ActiveSkin.IMAGES_NOT_CONNECTED;
                        notifyIconMDI.Text = GUIFuncLib.getZMVersion();
                        this.Icon = GUIContext.ActiveSkin.IMAGES_NOT_CONNECTED;
                        indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                        toolTipMDI.SetToolTip(indicatorConnStatus, "You are currently Offline");

                        this.isinternetconnected = false;

                        // This runs once per transition into Disconnected. Unlike the no-internet
                        // path, it ends and saves the session without checking which network was
                        // marked connected.
                        if (m_lanNetwork != LANStatus.Disconnected)
                        {
                            GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Setting Credentials", Constants.MESSAGEBASE);
                            m_lanNetwork = LANStatus.Disconnected;
                            EnableDisableOnConnectDisconnect();
                            stopConTimer();
                            this.logSessionEnd(true);
                            this.saveSessions(true);
                            m_enConnectedNetwork = NetworkType.None;
                            m_objProfile = null;
                            this.onGUIConnectionStateChanged(NetworkType.LAN, (int)ConnectionCode.ZM_INTERNETDISCONNECTED, "Disconnected.");
                        }

                        if (IsVPNConnected)
                        {
                            this.PerformPluginAct(11105, ((VPNQueryEnums)VPNQueryEnums.SYSTEM_AUTO).ToString());
                            isVPNConnected = false;
                        }
                        if (m_objFrmConnectivity != null)
                            m_objFrmConnectivity.OnMediaStateChanged(network, code, message);
                        

                        GUIContext.StopService(Constants.WZCSVC_SERVICE);
                        m_enConnectedNetwork = NetworkType.None;
                        if (m_objFrmConnectivity != null)
                        m_objFrmConnectivity.EnableDisableVPNControls();
                        changeIntelIndidcatorStatus(false);
                        GUIContext.AppBugsHandler.Log(LogInfoLevel.Error, "LAN media unavailable.", Constants.MESSAGEBASE);
                        GUIContext.NetworkHandler.ResumeScanning();
                    }
                }
                else if (network == NetworkType.WIMAX)
                {
                    // For WIMAX, detach removes the network through setNetworks(network, false)
                    // and attach adds it with true. Attach is ignored while m_dunNetwork is set.
                    if (code == (int)MediaCode.ZM_NETWORKMEDIADETACHED)
                    {
                        setNetworks(network, false);
                        isNetworkAvailable = true;
                    }
                    else if (code == (int)MediaCode.ZM_NETWORKMEDIAATTACHED)
                    {
                        if (m_dunNetwork == false)
                        {
                            setNetworks(network, true);
                            isNetworkAvailable = true;
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                GUIContext.AppBugsHandler.Log(e1, Constants.MESSAGEBASE);
            }
            finally
            {
                // This runs for every media event, including ignored network types and calls that
                // threw.
                this.enableDisableFormControls(true);            
            }
	    }

        /// <summary>
        /// Builds a LAN profile with automatic WINS and DNS and a service provider string chosen by
        /// the campus flag, then returns the result of Profile.ValidateProfile. The out parameter
        /// is filled before validation, so the caller receives the profile even when the method
        /// returns false.
        /// </summary>
        private bool createLANProfile(out Profile lanProfile)
        {
            lanProfile = new LANProfile();
            lanProfile.Name = "Windows Auto Configuration";        
            lanProfile.Extension = new ProfileExtension1();
            
            if (isIntelCampus)
                ((ProfileExtension1)lanProfile.Extension).ServiceProvider = "Intel";
            else
                ((ProfileExtension1)lanProfile.Extension).ServiceProvider = "AutoLAN";

            ((LANProfile)lanProfile).TCPIPInformation.WINSInformation.AutoWINSEnabled = true;
            ((LANProfile)lanProfile).TCPIPInformation.DNSInformation.AutoDNSEnabled = true;

            return Profile.ValidateProfile(lanProfile);
        }
        /// <summary>
        /// Triggers when connection state changes
        /// </summary>
        private void OnConnectionStateChanged(NetworkType network, int code, string message)
        {
            DevicePlugin objActive;
            string strISP = null;
            try
            {
                // isAssociated and m_blnDisconnecting are cleared for every connection event. Only
                // ZM_CONN_ASSOCIATED sets isAssociated back to true, so any other code leaves the
                // form not associated.
                isAssociated = false;

                m_blnDisconnecting = false;

                // This test stands apart from the else-if chain below. A failed association is
                // only forwarded to the connectivity form, then still reaches
                // onGUIConnectionStateChanged and the control re-enable at the end.
                if (code == (int)ConnectionCode.ZM_CONN_ASSOCIATE_FAIL)
                {
                    if (m_objFrmConnectivity != null)
                        m_objFrmConnectivity.OnConnectionStateChanged(network, code, message);
                }

                if (code == (int)ConnectionCode.ZM_CONN_ASSOCIATED)                
                {
                    // A WLAN association while LAN is Disconnected shows the not-connected icons.
                    // Association alone is shown as not yet online.
                    if (network == NetworkType.WLAN &&
                        m_lanNetwork == LANStatus.Disconnected)
                    {
                        indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                        notifyIconMDI.Icon = GUIContext.ActiveSkin.IMAGES_NOT_CONNECTED;
                        this.Icon = GUIContext.ActiveSkin.IMAGES_NOT_CONNECTED;
                    }
                    m_enConnectedNetwork = network;
                    isAssociated = true;

                    if (m_objFrmConnectivity != null)
                        m_objFrmConnectivity.OnConnectionStateChanged(network, code, message);
                }
                else if (code == (int)ConnectionCode.ZM_INTERNETCONNECTED)
                {
                    // m_enConnectedNetwork is set at both the start and the end of this branch, so
                    // the forwarded event and the calls in between already see the new network.
                    m_enConnectedNetwork = network;

                    if (m_objFrmConnectivity != null)
                        m_objFrmConnectivity.OnConnectionStateChanged(network, code, message);

                    isinternetconnected = true;

                    EnableDisableOnConnectDisconnect();

                    // The SCM client is told about the connection only when it reports being
                    // connected itself.
                    if (SCMClient.Instance.IsConnected)
                        SCMClient.Instance.SendMessageToSCM(SCMMessageCode.CON_CONNECTED, true);
                    // This blocks the calling thread for two seconds before the landing-page check
                    // and the start of the connection timer.
                    System.Threading.Thread.Sleep(2000);
                    // A landing page opens only for WLAN, when a current profile exists and its
                    // OpenLandingPage flag is set. m_objProfile is cast to WLANProfile here, so a
                    // profile of another type would throw into the catch block.
                    if (network == NetworkType.WLAN)
                        if (m_objProfile != null)
                            if (((WLANProfile)m_objProfile).GeneralInformation.OpenLandingPage)
                                this.openWebInZM("Test");

                    startConTimer();
                    // Every listed network type gets the same connected image. A type not listed,
                    // such as None or CELLULAR, keeps the previous image.
                    switch (network)
                    {
                        case NetworkType.CDMA:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKCONNECT;
                            break;
                        case NetworkType.UMTS:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKCONNECT;
                            break;
                        case NetworkType.WLAN:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKCONNECT;
                            break;
                        case NetworkType.LAN:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKCONNECT;
                            break;
                        case NetworkType.WIMAX:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKCONNECT;
                            break;
                        case NetworkType.DIALUP:
                        case NetworkType.EDGE:
                        case NetworkType.GPRS:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKCONNECT;
                            break;

                    }
                    positionIndicators();
                    toolTipMDI.SetToolTip(indicatorConnStatus, "You are currently Online");
                    // The detailed status indicator is updated only for one edition and OEM card
                    // pair. CDMA and GPRS tooltips append strISP, WLAN uses the plain connected
                    // tooltip, and other types keep their tooltip.
                    if (GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.WMSERIAL && GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.AirCard8801)
                    {
                        indicatorStatus.LabelCaption = GUIContext.ActiveLang.getString(Common.Online);// "Online";
                        indicatorStatus.LabelFont = GUIContext.ActiveSkin.FONTS_DATA;
                        indicatorStatus.ImagePath = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKCONNECT;
                        indicatorStatus.showOnline();
                        objActive = GUIFuncLib.GetActivePlugin(network);
                        if (objActive != null)
                            strISP = " " + objActive.GetType().GetInterface(typeof(INetworkSelection).Name);
                        if (network == NetworkType.CDMA)
                        {
                            indicatorStatus.ControlToolTip = GUIContext.ActiveLang.getString(Common.ToolTipConnectedSubPart) + strISP;
                        }
                        else if (network == NetworkType.WLAN)
                        {
                            indicatorStatus.ControlToolTip = GUIContext.ActiveLang.getString(Common.ToolTipConnected);
                        }
                        else if (network == NetworkType.GPRS)
                        {
                            indicatorStatus.ControlToolTip = GUIContext.ActiveLang.getString(Common.ToolTipConnectedSubPart) + strISP;
                        }
                    }


                    notifyIconMDI.Icon = GUIContext.ActiveSkin.IMAGES_CONNECTED;
                    notifyIconMDI.Text = GUIContext.ActiveLang.getString(Common.WLAN_Connected);
                    this.Icon = GUIContext.ActiveSkin.IMAGES_CONNECTED;
                    // The tray menu state is refreshed after the icon change, here and in both
                    // disconnect branches.
                    setNotifyIconMenusState();
                    objActive = GUIFuncLib.GetActivePlugin(network);
                    m_enConnectedNetwork = network;
                }
                else if (code == (int)ConnectionCode.ZM_CONN_DISASSOCIATED)
                {
                    // Disassociation sets the disconnected image, clears the connected network and
                    // stops the timer. For WLAN it also shows an access-point error message before
                    // the remaining cleanup runs.
                    switch (network)
                    {
                        case NetworkType.CDMA:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                            break;
                        case NetworkType.UMTS:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                            break;
                        case NetworkType.WLAN:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                            break;
                        case NetworkType.LAN:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                            break;
                        case NetworkType.WIMAX:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                            break;
                        case NetworkType.DIALUP:
                        case NetworkType.EDGE:
                        case NetworkType.GPRS:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                            break;
                    }
                    if (GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.WMSERIAL && GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.AirCard8801)
                    {
                        indicatorStatus.LabelCaption = GUIContext.ActiveLang.getString(Common.Offline);// "Offline";
                        indicatorStatus.LabelFont = GUIContext.ActiveSkin.FONTS_DATA;
                        indicatorStatus.ImagePath = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                        indicatorStatus.showOffline();
                        indicatorStatus.ControlToolTip = GUIContext.ActiveLang.getString(Common.ToolTipDisconnected);
                    }
                    m_enConnectedNetwork = NetworkType.None;
                    if (network == NetworkType.WLAN)
                        DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.WLAN_AP_Problem)/*"Access point is not in range."*/, this, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    stopConTimer();
                    notifyIconMDI.Icon = GUIContext.ActiveSkin.IMAGES_NOT_CONNECTED;
                    this.Icon = GUIContext.ActiveSkin.IMAGES_NOT_CONNECTED;
                    notifyIconMDI.Text = GUIFuncLib.getZMVersion();
                    setNotifyIconMenusState();
                    if (m_objFrmConnectivity != null)
                        m_objFrmConnectivity.OnConnectionStateChanged(network, code, message);

                    if (IsVPNConnected)
                    {
                        this.PerformPluginAct(11105, ((VPNQueryEnums)VPNQueryEnums.SYSTEM_AUTO).ToString());
                        isVPNConnected = false;
                    }
                }
                else if (code == (int)ConnectionCode.ZM_INTERNETDISCONNECTED)
                {
                    
                    // Loss of internet is ignored while LAN is Connected. The return also skips
                    // onGUIConnectionStateChanged and the control re-enable at the end, so the
                    // form stays shown as online.
                    if (m_lanNetwork == LANStatus.Connected)
                        return;
                    switch (network)
                    {
                        case NetworkType.CDMA:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                            break;
                        case NetworkType.UMTS:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                            break;
                        case NetworkType.WLAN:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                            break;
                        case NetworkType.LAN:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                            break;
                        case NetworkType.WIMAX:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                            break;
                        case NetworkType.DIALUP:
                        case NetworkType.EDGE:
                        case NetworkType.GPRS:
                            indicatorConnStatus.CaptionImage = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                            break;
                    }
                    if (GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.WMSERIAL && GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.AirCard8801)
                    {
                        indicatorStatus.LabelCaption = GUIContext.ActiveLang.getString(Common.Offline);// "Offline";
                        indicatorStatus.LabelFont = GUIContext.ActiveSkin.FONTS_DATA;
                        indicatorStatus.ImagePath = GUIContext.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT;
                        indicatorStatus.showOffline();
                        indicatorStatus.ControlToolTip = GUIContext.ActiveLang.getString(Common.ToolTipDisconnected);

                    }

                    // The session end is logged with false here, while the LAN media paths pass
                    // true. It is logged and saved only when usage statistics are enabled.
                    if (GUIContext.DataHandler.ZMToolkitPreferences.EnableUsageStats)
                    {
                        this.logSessionEnd(false);
                        this.saveSessions(true);
                    }
                    m_enConnectedNetwork = NetworkType.None;

                    // The connect button caption is reset to the connection-options text once the
                    // connection is gone.
                    imgButtonConnect.Caption = GUIContext.ActiveLang.getString(Common.JCMConnectionsOptions); //"Connect";

                    isinternetconnected = false;

                    EnableDisableOnConnectDisconnect();

                    // The LAN indicator text returns to black only when the lost connection was
                    // LAN.
                    if (network == NetworkType.LAN)
                        indicatorLAN.ForeColor = System.Drawing.Color.Black;

                    stopConTimer();
                    notifyIconMDI.Icon = GUIContext.ActiveSkin.IMAGES_NOT_CONNECTED;
                    this.Icon = GUIContext.ActiveSkin.IMAGES_NOT_CONNECTED;
                    notifyIconMDI.Text = GUIFuncLib.getZMVersion();
                    setNotifyIconMenusState();
                    if (m_objFrmConnectivity != null)
                        m_objFrmConnectivity.OnConnectionStateChanged(network, code, message);

                    if (IsVPNConnected)
                    {
                        this.PerformPluginAct(11105, ((VPNQueryEnums)VPNQueryEnums.SYSTEM_AUTO).ToString());
                        isVPNConnected = false;
                    }
                }                
            
            
                // Every code reaches the generic GUI notification except the early LAN return
                // above. Controls are re-enabled for all codes except ZM_CONN_ASSOCIATING, and
                // only while cellularCardRemoved is false.
                onGUIConnectionStateChanged(network, code, message);
                if (code != (int)ConnectionCode.ZM_CONN_ASSOCIATING)
                    if (!cellularCardRemoved)
                        enableDisableFormControls(true);                     
            }
            catch (Exception e1)
            {
                // On an exception, the connection-state drawing is cleared with an empty string
                // before the error is logged.
                drawConStateChange("");
                GUIContext.AppBugsHandler.Log(e1, Constants.MESSAGEBASE);
            }
	    }

        /// <summary>
        /// Dial-up state changes are only traced with their error code. No form state changes.
        /// </summary>
        private void OnDialupStateChanged(DialupConnectionState newState, uint error)
        {
            try
            {
                GUIContext.AppBugsHandler.TraceMessage("State: " + newState.ToString() + " Error: " + error.ToString());
            }
            catch(Exception e)
            {
                GUIContext.AppBugsHandler.Log(e, Constants.MESSAGEBASE);
            }
        }

        /// <summary>
        /// Triggered when networks are found.
        /// </summary>
        private void OnNetworksAutoScanned(NetworkType network, Network[] networks, int code, string message)
        {
            try
            {
                // networks may be null. It is read for logging only when present.
                if (networks != null)
                {
                    GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Networks found: " + networks.Length + " Code: " + code.ToString() + " Message: " + message, Constants.MESSAGEBASE);
                }
                if (code == (int)DevConstants.NetworkAvailable)
                {
                    // Only WLAN scan results are kept. wlanNetworks is replaced by the new array
                    // and checkSubConnectButtons runs before sorting. The sorted array is then
                    // passed to listeners as NETWORKS_FOUND.
                    if (network == NetworkType.WLAN)
                    {
                        this.wlanNetworks = networks;                        
                        checkSubConnectButtons();
                        if (wlanNetworks != null && wlanNetworks.Length > 0)
                        {
                            // ObjectComparer gets the property name SignalStrength with the flag
                            // true. Array.Sort works in place, so the caller's array is reordered
                            // too, since wlanNetworks refers to it.
                            Array.Sort(wlanNetworks, new ObjectComparer(new string[] { "SignalStrength" }, new bool[] { true }));
                        }
                        onNetworkEventOccurred(NetworkType.WLAN, (int)ConnectionCode.NETWORKS_FOUND, this.wlanNetworks, null, null);
                    }
                }
                else if (code == (int)DevConstants.NetworkUnavailable)
                {
                    // NetworkUnavailable for WLAN clears isnetworkforconnectionavailable but
                    // leaves wlanNetworks as it was.
                    if(network == NetworkType.WLAN)
                        isnetworkforconnectionavailable = false;
                }
            }
            catch (Exception e1)
            {
                GUIContext.AppBugsHandler.Log(e1, Constants.MESSAGEBASE);
            }
            
        }

        private void OnNetworkStateChanged(NetworkType network, int code, string message, NetworkStateType newState)
        {
            try
            {
                DevicePlugin objActive;
                Network objNetwork = null;
                GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Network Type: " + network.ToString() + "  State code: " + (object)code, Constants.MESSAGEBASE);
                // Only CDMA, GPRS and UMTS react to the up and down codes. For any other type the
                // only action is a WLAN radio check, and only when the type is WLAN.
                switch (network)
                { 
                    case NetworkType.CDMA:
                    case NetworkType.GPRS:
                    case NetworkType.UMTS:
                        if (code == (int)DevConstants.NetworkUpStatus)
                        {
                            objActive = GUIFuncLib.GetActivePlugin(network);
                            if (objActive != null)
                                GUIContext.AppBugsHandler.Log("Network State Changed:" + objActive.GetType().GetInterface(typeof(INetworkSelection).Name));
                            else
                                GUIContext.AppBugsHandler.Log("Device plugin null for " + network.ToString());
                            // The plugin's selected network is read only if the plugin implements
                            // INetworkSelection, which is tested by interface name through
                            // reflection.
                            if (objActive != null && objActive.GetType().GetInterface(typeof(INetworkSelection).Name) != null)
                            {
                                GUIContext.AppBugsHandler.Log("Network name from device plugin");
                                objNetwork = ((INetworkSelection)objActive).Selected;
                                if (objNetwork != null)
                                {
                                    isnetworkforconnectionavailable = true;
                                    // m_NetworkName comes from mapping the network's Name through
                                    // MNCMCCMapper. A network of neither type keeps the previous
                                    // name.
                                    if (objNetwork is Gen25Network)
                                    {
                                        m_NetworkName = GUIContext.DataHandler.MNCMCCMapper.GetNetworkName(((Gen25Network)objNetwork).Name, true);
                                        GUIContext.AppBugsHandler.Log("Network is Gen25Network");
                                    }
                                    else if (objNetwork is Gen3Network)
                                    {
                                        m_NetworkName = GUIContext.DataHandler.MNCMCCMapper.GetNetworkName(((Gen25Network)(Gen3Network)objNetwork).Name, true);
                                        GUIContext.AppBugsHandler.Log("Network is Gen3Network");
                                    }
                                    GUIContext.AppBugsHandler.Log("notify gui plugins"+objNetwork.TypeOfNetwork.ToString());
                                    // setNetworks stores the network before listeners are notified
                                    // with the up code.
                                    this.setNetworks(network, objNetwork);

                                    this.onNetworkEventOccurred(network, code, objNetwork, null, null);
                                    
                                    // A pending request to show the connection window is served
                                    // once: the timer interval is set, the form is restored and
                                    // shown, the connectivity option is enabled, and the flag is
                                    // cleared.
                                    if (m_blnshowconnectionwindow)
                                    {
                                        TimerInterval = CONNECTIVITY_TIMER_INTERVAL;
                                        if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
                                            this.TopMost = true;
                                        this.WindowState = FormWindowState.Normal;
                                        this.Show();
                                        if (m_objFrmConnectivity != null)
                                            m_objFrmConnectivity.EnableConnctivityOption(true);
                                        this.enableDisableFormControls(true);
                                        m_blnshowconnectionwindow = false;
                                    }
                                    // Resume after hibernation is marked complete here only for a
                                    // non-WLAN saved connection. A WLAN resume keeps
                                    // ResumeConnection set.
                                    if (ResumeConnection &&
                                        structConnectionDetail.typeOfNetwork != NetworkType.WLAN )
                                    {
                                        this.IsHibernationActivated = false;
                                        this.ResumeConnection = false;
                                        this.isresumeafterhibernation = true;
                                    }
                                }
                                else
                                {
                                    GUIContext.AppBugsHandler.Log("Network object is null");
                                }
                            }
                        }
                        else if (code == (int)DevConstants.NetworkDownStatus)
                        {
                            // Network down clears the name and the stored network, notifies
                            // listeners with objNetwork still null, and clears
                            // isnetworkforconnectionavailable.
                            m_NetworkName = "";
                            this.setNetworks(network, null);
                            isNetworkAvailable = true;                           
                            this.onNetworkEventOccurred(network, code, objNetwork, null, null);
                            
                            isnetworkforconnectionavailable = false;
                        }
                        break;
                    default:
                        if (network == NetworkType.WLAN)
                            CheckWLANRadio();
                        break;
                
                }
            }
            catch (Exception e1)
            {
                GUIContext.AppBugsHandler.Log(e1, Constants.MESSAGEBASE);
            }
        }

        /// <summary>
        /// Triggered on traffic
        /// </summary>
        private void OnTrafficOccurred(NetworkType network, int sent, int recd)
        {
            try
            {
                /**
                 * Seems like the .NET framework has the habit of not firing the timer events without this dummy call.
                 * Otherwise the app would display fine, but if you're busy else where (like typing into a dialog box)
                 * then the updates would stop and resume only when the app gets focus again.
                 */
                Application.DoEvents();
                // Traffic is logged only for the network currently connected and only with usage
                // statistics on. Traffic reported for any other network is dropped.
                if (GUIContext.DataHandler.ZMToolkitPreferences.EnableUsageStats && network == this.ConnectedNetwork)
                    this.logSessionTraffic(sent, recd);
            }
            catch (Exception e1)
            {
                GUIContext.AppBugsHandler.Log(e1, Constants.MESSAGEBASE);
            }
        }

        private void OnNetworkSelected(NetworkType network, int code, string message)
        {
            try
            {
                // Only a subscription selection on CDMA or UMTS is handled, and it only logs the
                // type of the selected network.
                if (code == (int)DevConstants.SubscribeConnectionSelected)
                {
                    if (network == NetworkType.CDMA || network == NetworkType.UMTS)
                    {
                        DevicePlugin objActive = GUIFuncLib.GetActivePlugin(network);
                        if (objActive.GetType().GetInterface(typeof(INetworkSelection).Name) != null)
                        {
                            Network objSelectedNetwork = ((INetworkSelection)objActive).Selected;
                            if(objSelectedNetwork != null)
                                GUIContext.AppBugsHandler.Log("objNetwork Selected with : "+objSelectedNetwork.TypeOfNetwork.ToString());
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                GUIContext.AppBugsHandler.Log(e1, Constants.MESSAGEBASE);
            }
        }
        private void OnNetworkSwitched(NetworkType network, int code, string message)
        {
            try
            {
                // For automatic selection on CDMA or UMTS, the active plugin is fetched again and
                // pending window messages are processed. Nothing else in the form changes.
                GUIContext.AppBugsHandler.Log("Network: " + network.ToString() + " Code: " + code.ToString() + " Message: " + message);
                DevicePlugin objActive = GUIFuncLib.GetActivePlugin(network);
                if (code == (int)DevConstants.NetworkSelectionAutomatic)
                {
                    if (network == NetworkType.CDMA || network == NetworkType.UMTS)
                    {
                        objActive = GUIFuncLib.GetActivePlugin(network);
                        Application.DoEvents();
                    }
                }
            }
            catch (Exception e1)
            {
                GUIContext.AppBugsHandler.Log(e1, Constants.MESSAGEBASE);
            }
        }
        private void OnSignalStrengthChanged(NetworkType network, SignalStrengthType enNewRssi)
        {
            try
            {
                GUIContext.AppBugsHandler.TraceMessage("Network: " + network.ToString() + " Rssi: " + enNewRssi.ToString());

                // Only CDMA updates the stored m_gprsNetwork, which is cast to Gen25Network. The
                // write is done under a lock on that object, so any code locking the same object
                // waits for it.
                if (network == NetworkType.CDMA && m_gprsNetwork != null)
                {
                    lock (m_gprsNetwork)
                    {
                        ((Gen25Network)m_gprsNetwork).SignalStrength = enNewRssi;
                    }
                }
            }
            catch (Exception e1)
            {
                GUIContext.AppBugsHandler.Log(e1, Constants.MESSAGEBASE);
            }
        }

        private void OnSIMSecurityEventOccurred(NetworkType network, int code, string message)
        {
            try
            {
                GUIContext.AppBugsHandler.TraceMessage("Network: " + network.ToString() + " Code: " + code.ToString() + " Message: " + message);
                // The SIM plugin is found by the ISIM interface, not by network type, so the
                // network argument is only logged.
                DevicePlugin objSIMPlugin = GUIFuncLib.GetActivePlugin(typeof(ISIM));

                if (objSIMPlugin != null)
                {
                    // When the SIM reports ready, the settings menu, SMS indicator and SMS
                    // settings are enabled and manual reset is disabled. Other codes change
                    // nothing.
                    if (code == (int)DevConstants.SIMCodeReady)
                    {
                        checkSettingsMenu(true);
                        indicatorSMS.Visible = true;
                        menuCommandSMSSettings.Enabled = true;
                        menuCommandManualReset.Enabled = false;                        
                    }
                }
            }
            catch (Exception e1)
            {
                GUIContext.AppBugsHandler.Log(e1, Constants.MESSAGEBASE);
            }
        }
        private void OnSMSArrived(NetworkType network, SMSInfo[] newSMS)
        {
            try
            {
                GUIContext.AppBugsHandler.TraceMessage(newSMS.Length.ToString() + "SMS arrived.");
                SMSManager smsManager;
                ShortMessage[] messages;
                // Only CDMA and UMTS arrivals are counted and saved. For any other network the
                // messages are only traced.
                if (network == NetworkType.CDMA || network == NetworkType.UMTS)
                {
                    // The SMS indicator caption holds the unread count as text. With caption "3"
                    // and two new messages it becomes "5". A non-numeric caption makes Int32.Parse
                    // throw, so nothing is saved.
                    indicatorSMS.Caption = Convert.ToString(Int32.Parse(indicatorSMS.Caption) + newSMS.Length, 10);
                    smsManager = new SMSManager();
                    // Messages are saved to the INBOX folder under a Messages directory beside the
                    // executable.
                    smsManager.SMSFolderPath = System.IO.Path.Combine(Application.StartupPath, "Messages");
                    smsManager.MessagesFolder = SMSFolderType.INBOX;
                    GUIContext.AppBugsHandler.TraceMessage("Preparing for save...");

                    //prepare for save
                    messages = new ShortMessage[newSMS.Length];
                    for (int intIndex = 0; intIndex < newSMS.Length; intIndex++)
                    {
                        // Each SMSInfo becomes a ShortMessage stored with status READ and carrying
                        // its phone number, timestamp, text, deliver flag as a string and data
                        // encoding. The fields given string.Empty are left blank.
                        messages[intIndex] = new ShortMessage(newSMS[intIndex].PhoneNo, string.Empty, newSMS[intIndex].DateTimeStamp,
                            (int)SMSStatusType.READ, newSMS[intIndex].Message, string.Empty, newSMS[intIndex].SMS_FirstOctet.SMSDeliver.ToString(),
                            newSMS[intIndex].SMS_DataCodingScheme.SMSDataEncoding, string.Empty, string.Empty);
                    }
                    smsManager.SaveMessage(messages);
                    GUIContext.AppBugsHandler.TraceMessage("New SMS saved.");
                    // The unread count is read back from the updated caption and broadcast as a
                    // CELLULAR new-message event.
                    m_intUnreadmails = Int32.Parse(indicatorSMS.Caption);
                    this.onNetworkEventOccurred(NetworkType.CELLULAR, (int)DevConstants.EVENT_NEWMESSAGEARRIVED, m_intUnreadmails, null, null);
                }
            }
            catch (Exception e1)
            {
                GUIContext.AppBugsHandler.Log(e1, Constants.MESSAGEBASE);
            }
        }
    }
}
