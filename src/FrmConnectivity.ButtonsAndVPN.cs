/*
 * Drives the VPN and network half of the connectivity form: it fills the recommended-tunnel text
 * and status label from the main form's connection state, and handles the connect, disconnect,
 * dial-up, refresh and properties buttons. The VPN path runs from imgButtonConnectVPN_MouseUp
 * through the licence check to ConnectToVPN, which gathers Cisco IPSec credentials and then starts
 * connectVPNViaProfile on a thread-pool thread. That method replaces the main form's
 * CurrentVPNManager and connects with the rasData found by setBestConnection(). Button and panel
 * states come only from the four SetVPNState methods, and EnableDisableVPNControls picks among
 * three of them.
 */
using System;
using System.Windows.Forms;

using System.Resources;
using Microsoft.Win32;
using System.Threading;
using Infragistics.Win.UltraWinGrid;

namespace CyreZo
{
    public partial class FrmConnectivity : MDIClientForm
    {
        #region local vars
        /// <summary>
        /// Exists so connectVPNViaProfile can be started with BeginInvoke, which runs it on a
        /// thread-pool thread and leaves the UI thread free during the pre-connect delay and the
        /// connect call.
        /// </summary>
        private delegate void ConnectVPNViaProfileDelegate(VPNConnectionType enType);

        #endregion

        public void setBestConnection(string data)
        {
            // Cleared first, so when the form is neither connected nor associated the recommended
            // tunnel stays empty.
            VPNRecommendedTunnel = "";
            try 
            {
                // This unbraced if governs the whole if/else below, so both the VPN-connected and
                // idle branches run only when connected or associated.
                if ((GUIContext.Instance.MainForm.IsConnected) || (GUIContext.Instance.MainForm.IsAssociated))

                    if (GUIContext.Instance.MainForm.IsVPNConnected)
                    {
                        lblTunnelInfo.Text = (GUIContext.ActiveLang.getString(Common.ToolTipConnectedSubPart) + " ...");
                        // A main-form tunnel name containing the no-tunnel marker takes priority
                        // over the passed data.
                        if(GUIContext.Instance.MainForm.TunnelName.IndexOf("No Tunnel Found")>=0)
                        {
                            VPNRecommendedTunnel = GUIContext.Instance.MainForm.TunnelName;
                            return;
                        }
                          
                       VPNRecommendedTunnel = data;
                    }
                    else
                    {
						lblTunnelInfo.Text = GUIContext.ActiveLang.getString(Common.Label_VPNConnection);

                        // Non-empty data without the marker is shown with an " Idle" suffix, e.g.
                        // "Office" becomes "Office Idle".
                        if ((data != null) && (data != "") && data.IndexOf("No Tunnel Found") < 0)
                            VPNRecommendedTunnel = data + " Idle";
                        else if (data.IndexOf("No Tunnel Found") <= 0)
                        {
                            VPNRecommendedTunnel = GUIContext.Instance.MainForm.TunnelName;
                            return;
                        }
                    }

            }
            catch (Exception ex) 
            {

                ActiveBugsHandler.Log(ex, "CyreZo");
            }            
        }
        public void setBestConnection()
        {
            try
            {
            FrmMDI pMainForm = GUIContext.Instance.MainForm;
                // Asks the plugin, through action code 11105, whether a VPN connection entry
                // exists; the first result element is expected to be a RasConnData.
                object[] result = pMainForm.PerformPluginAct(11105, VPNQueryEnums.VPN_IL_EXIST.ToString());
                if (result != null && result.Length > 0)
                {
                    // rasData is replaced only when the returned entry has a real name. Otherwise
                    // the previous rasData is kept and its name is shown below.
                    if (((RasConnData)result[0]).ConnectionName != "")
                        if ((object)((RasConnData)result[0]).ConnectionName != null)
                            rasData = (RasConnData)result[0];
                    VPNRecommendedTunnel = rasData.ConnectionName;
                }
                // Pumps pending window messages so the UI repaints before the caller continues.
                Application.DoEvents();

            }
            catch (Exception ex)
            {

                ActiveBugsHandler.Log(ex, "CyreZo");
            }            
        }

        public bool isVPNLicenceAccepted()
        {
            bool bAccepted = false;
            try
            {
                DialogResult dlgResult = DialogResult.Cancel;
                Application.DoEvents();

                // A "TRUE" LicensePending value under HKCU\Software\CyreZo means the terms have
                // not yet been accepted, so the terms dialog is shown modally. Any other value
                // counts as already accepted.
                if (GUIContext.Instance.ReadRegistryKey(
                        Registry.CurrentUser, "Software\\CyreZo", "LicensePending") == "TRUE")
                {
                    FrmTerms frm = new FrmTerms();
                    dlgResult = frm.ShowDialog(this);
                    frm.TopMost = base.TopMost;
                }
                else
                    dlgResult = DialogResult.OK;

                // Accepting clears the pending flag to "FALSE", so the terms dialog is not shown
                // on later connect attempts.
                if (dlgResult == DialogResult.OK)
                {
                    if (GUIContext.Instance.ReadRegistryKey(
                        Registry.CurrentUser, "Software\\CyreZo", "LicensePending") == "TRUE")
                        GUIContext.Instance.SetRegistryKey(
                            Registry.CurrentUser, "Software\\CyreZo", "LicensePending", "FALSE");
                    bAccepted = true;
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {

                ActiveBugsHandler.Log(ex, "CyreZo");
                // A registry or dialog failure counts as not accepted, so callers abort the
                // connect.
                bAccepted = false;
            }

            return bAccepted;
        }

        private void imgButtonConnectVPN_Click(object sender, EventArgs e)
        {
        }

        public void setConnectToIntelStatus(bool data)
        {
            try
            {

            // True shows the connected label and false shows the plain VPN label. In both cases an
            // exact "No Tunnel Found" tunnel name puts the button into the no-tunnel state and
            // returns before EnableDisableVPNControls runs.
            if (data)
            {
                lblTunnelInfo.Text = GUIContext.ActiveLang.getString(Common.ToolTipConnectedSubPart) + " ...";

                if (GUIContext.Instance.MainForm.TunnelName == "No Tunnel Found")
                {
                    setConnectButtonState(imgButtonConnectVPN, 1, ZMConnectState.VPN_Stat_NoTunnel);
                    VPNRecommendedTunnel = GUIContext.Instance.MainForm.TunnelName;
                    return;
                }

                VPNRecommendedTunnel = GUIContext.Instance.MainForm.TunnelName;
                EnableDisableVPNControls();

            }
            else
            {
                lblTunnelInfo.Text = GUIContext.ActiveLang.getString(Common.Label_VPNConnection);

                if (GUIContext.Instance.MainForm.TunnelName == "No Tunnel Found")
                {
                    VPNRecommendedTunnel = GUIContext.Instance.MainForm.TunnelName;

                    setConnectButtonState(imgButtonConnectVPN, 1, ZMConnectState.VPN_Stat_NoTunnel);

                   return;
                }

                EnableDisableVPNControls();

                // When idle, the tunnel name gets the same " Idle" suffix that
                // setBestConnection(string) uses.
                VPNRecommendedTunnel = GUIContext.Instance.MainForm.TunnelName + " Idle";

            }

            }
            catch (Exception)
            {
            }            
        }

        public void SetCorporateNetworkStatus(bool bIntelVpnMode)
        {
            try
            {
                // The form is shown as idle on the tunnel reported by the main form, and the
                // controls are then refreshed from the current connection flags.
                lblTunnelInfo.Text = GUIContext.ActiveLang.getString(Common.Label_VPNConnection);
                VPNRecommendedTunnel = GUIContext.Instance.MainForm.TunnelName + " Idle";

                EnableDisableVPNControls();
            }
            catch (Exception)
            {
            }         
        }

        #region methods

        public void TryingToConnect(bool data)
        {

            try
            {
            // True locks the tunnel name box and the More button and shows the connecting state.
            // False only restores the cursor and leaves control states to the next state setter
            // that runs.
            if (data)
            {

                txtTunnelName.Enabled = !data;
                imgButtonMore.Enabled = !data;
                SetVPNStateConnecting();
                flexInfoPanelBottom.Cursor = Cursors.WaitCursor;
               
            }
            else
                flexInfoPanelBottom.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {

                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }            

        }

        private void imgButtonConnectVPN_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
            // A blank tunnel name or a declined licence stops the click silently. The licence
            // check may show the terms dialog.
            if (txtTunnelName.Text.Trim() == "" || !isVPNLicenceAccepted())
                return;

            this.Cursor = Cursors.WaitCursor;
            // A network connection without a VPN starts a VPN connect, and an active VPN is
            // disconnected instead. Both paths show the connecting state first.
            if ((GUIContext.Instance.MainForm.IsConnected) && (!GUIContext.Instance.MainForm.IsVPNConnected))
            {
                SetVPNStateConnecting();
                ConnectToVPN();
            }
            else if (GUIContext.Instance.MainForm.IsVPNConnected)
            {
                SetVPNStateConnecting();

                if (GUIContext.Instance.MainForm.CurrentVPNManager != null)
                    GUIContext.Instance.MainForm.CurrentVPNManager.Disconnect();
            }
            }
            catch (Exception ex)
            {

                ActiveBugsHandler.Log(ex, "CyreZo");
            }
        }


        private void imgButtonConnectNetwork_MouseUp(object sender, MouseEventArgs e)
        {
            Profile profile = null;
            bool bIntelVPN = false;
            try
            {

                Application.DoEvents();
                // These controls stay disabled for the whole operation and are re-enabled in the
                // finally block.
                imgButtonConnectNetwork.Enabled = false;
                imgButtonProperties.Enabled = false;
                imgButtonRefresh.Enabled = false;
                imgButtonUseDialup.Enabled = false;
                dgNetworks.Enabled = false;
                // The button's Tag holds its ZMConnectState. A null or differently typed Tag makes
                // the unboxing cast throw, which the catch logs, and the finally block still runs.
                if ((ZMConnectState)imgButtonConnectNetwork.Tag == ZMConnectState.NotConnected)
                {
                    if (!GUIContext.Instance.MainForm.IsConnected)
                        connectViaPlugin();
                }
                else if ((ZMConnectState)imgButtonConnectNetwork.Tag == ZMConnectState.Connected)
                {
                    if (GUIContext.Instance.MainForm.IsConnected)
                    {
                        this.Cursor = Cursors.WaitCursor;

                        GUIContext.Instance.MainForm.StatusMesaages = GUIContext.ActiveLang.getString(Common.ConnectivityOptionAppear);

                        bIntelVPN = false;
                        // For dial-up, a profile whose extension names the service provider
                        // "intel" in any letter case and is marked as a bookmark is handled by the
                        // plugin's disconnect dialog rather than by a direct disconnect.
                        if (GUIContext.Instance.MainForm.ConnectedNetwork == NetworkType.DIALUP)
                        {
                            profile = getDIALUPProfileExist(m_selectedNetworkName);
                            if (profile != null)
                            {
                                if (profile.Extension != null)
                                {
                                    if (((ProfileExtension1)profile.Extension).ServiceProvider.ToLower().ToString() == "intel")
                                        if (((ProfileExtension1)profile.Extension).IsBookmarkProfile == true)
                                            bIntelVPN = true;
                                }

                                if (bIntelVPN)
                                {
                                    // bDialIntelType is a field and nothing in this handler clears
                                    // it. Once set, the finally block skips re-enabling the
                                    // controls on this and later clicks.
                                    bDialIntelType = true;
                                    GUIContext.Instance.MainForm.PerformPluginAct(11105, MauiQuerryEnums.MUQ_DisconnectDialog.ToString());
                                }
                            }
                        }

                        if (!bIntelVPN)
                            GUIContext.Instance.MainForm.DisconnectViaPlugin();
                    }
                }
            }
            catch (Exception ex)
            {

                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
            finally
            {
                // Controls are restored only when the dial-up disconnect was not handed to the
                // plugin dialog.
                if (!bDialIntelType)
                {
                    Application.DoEvents();
                    this.Cursor = Cursors.Default;
                    imgButtonConnectNetwork.Enabled = true;
                    dgNetworks.Enabled = true;
                    imgButtonProperties.Enabled = true;
                    imgButtonRefresh.Enabled = true;
                    imgButtonUseDialup.Enabled = true;
                }
            }
        }

        #region "menu and buttons connect event"
        private void imgButtonMore_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                GUIContext.Instance.MainForm.ShowMDIClient(new FrmWLANMgr());
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void imgButtonProperties_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
            // The event handler result decides the path: false falls back to opening the profiles
            // manager.
            if (!OnEditProfilePropertieClick(this, EventArgs.Empty))
                GUIContext.Instance.MainForm.openProfilesManager();
            }
            catch (Exception ex)
            {

                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void imgButtonRefresh_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
            // The non-broadcast counter is reset only while fully offline, before the grid is
            // refreshed.
            if (!GUIContext.Instance.MainForm.IsConnected && !GUIContext.Instance.MainForm.IsAssociated)
                GUIContext.Instance.MainForm.NonBroadcastCounter = 0;

            OnRefreshGridInfo(true);
            }
            catch (Exception ex)
            {

                GUIFuncLib.ActiveBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void imgButtonUseDialup_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
            Application.DoEvents();
            this.Cursor = Cursors.WaitCursor;
            // The top panel and both connect buttons are left disabled here once the dial-up flow
            // is handed to the network handler. With no catch block, any exception from these
            // steps reaches the caller.
            flexInfoPanelTop.Enabled = false;

            imgButtonUseDialup.Enabled = false;
            imgButtonConnectNetwork.Enabled = false;
            GUIContext.NetworkHandler.OnDialUpEvent();
            }
            finally
            {
            }
        }

        #endregion

        #endregion

        #region properties
        /// <summary>
        /// Backed by static fields, so the values are shared by every FrmConnectivity instance.
        /// ConnectToVPN reads them after the credentials dialog closes with OK.
        /// </summary>
        public static string Password
        {
            get { return FrmConnectivity.password; }
            set { FrmConnectivity.password = value; }
        }
        public static string Domain
        {
            get { return FrmConnectivity.domain; }
            set { FrmConnectivity.domain = value; }
        }
        public static string Username
        {
            get { return FrmConnectivity.username; }
            set { FrmConnectivity.username = value; }
        }

        #endregion

        private void ConnectToVPN()
        {

            try
            {
            // Nothing happens without a named connection from setBestConnection(). Only Cisco
            // IPSec and Juniper SSL types start a connect; other types are ignored.
            if (rasData.ConnectionName != null && rasData.ConnectionName != "")
            {
                if (rasData.conType == VPNConnectionType.CiscoIPSec)
                {
                    // The credentials dialog is shown only when the entry already carries a
                    // non-null password. If it is null, the dialog is skipped and the connect
                    // depends on Password already being set.
                    if (rasData.Password != null)
                    {
                        frmVPNCredentials frmPassMessage = new frmVPNCredentials();
                        GUIContext.Instance.MainForm.ShowMDIDialog(frmPassMessage);
                        if (frmPassMessage.DialogResult == DialogResult.OK)
                        {
                            // Only non-empty shared values overwrite the entry, so an empty field
                            // in the dialog keeps the entry's existing value.
                            if (Password != "")
                                rasData.Password = Password;
                            if (Domain != "")
                                rasData.Domain = Domain;
                            if (Username != "")
                                rasData.UserName = Username;
                        }
                        else
                        {
                            // Cancelling clears the shared password, which stops the connect check
                            // just below from starting a connection.
                            Password = "";
                            this.EnableDisableVPNControls();
                        }
                    }
                    if (Password != "")
                    {
                        ConnectVPNViaProfileDelegate d =
                                new ConnectVPNViaProfileDelegate(connectVPNViaProfile);
                        d.BeginInvoke(VPNConnectionType.CiscoIPSec, null, null);
                    }
                }
                else if (rasData.conType == VPNConnectionType.JuniperSSL)
                {
                    ConnectVPNViaProfileDelegate d =
                                new ConnectVPNViaProfileDelegate(connectVPNViaProfile);
                    // Juniper SSL starts without a credentials prompt.
                    d.BeginInvoke(VPNConnectionType.JuniperSSL, null, null);
                }

            }
            }
            catch (Exception ex)
            {

                BugsHandler.Instance.Log(ex, "CyreZo");
            }

        }

        #region "connection to VPN" methods


        /// <summary>
        /// Disposes the current manager's connection, unhooks the main form's state handler and
        /// drops the manager. Events raised during DisposeConnection still reach the handler,
        /// because it is removed afterwards.
        /// </summary>
        private void cleanupVPN()
        {
            try
            {
            if (GUIContext.Instance.MainForm.CurrentVPNManager != null)
            {
                GUIContext.Instance.MainForm.CurrentVPNManager.DisposeConnection();
                GUIContext.Instance.MainForm.CurrentVPNManager.VPNStateChanged -=
                    new StateChangedDelegate(GUIContext.Instance.MainForm.onVPNStateChanged);
            }

            GUIContext.Instance.MainForm.CurrentVPNManager = null;

            }
            catch (Exception ex)
            {

                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread started by ConnectToVPN, so cursor and button changes are
        /// marshalled to the UI thread with Invoke.
        /// </summary>
        private void connectVPNViaProfile(VPNConnectionType enVPNType)
        {
            try
            {

            this.Invoke((MethodInvoker)delegate
            {
                SetVPNStateConnecting();
                this.Cursor = Cursors.Hand;
            });

            if (enVPNType != VPNConnectionType.NotSupported)
            {
                // Any previous manager is torn down before a new one is created, so only one
                // manager stays subscribed to onVPNStateChanged.
                cleanupVPN();

                GUIContext.Instance.MainForm.CurrentVPNManager = new VPNManager(enVPNType);
                if (GUIContext.Instance.MainForm.CurrentVPNManager != null)
                {
                    GUIContext.Instance.MainForm.CurrentVPNManager.VPNStateChanged +=
                        new StateChangedDelegate(GUIContext.Instance.MainForm.onVPNStateChanged);

                    // The pre-connect delay from the main form blocks only this worker thread, not
                    // the UI.
                    Thread.Sleep((int)GUIContext.Instance.MainForm.getVPNAutoPreConnectDelay());
                    GUIContext.Instance.MainForm.drawConStateChange("VPNConnecting");
                    // Connects with the shared rasData, including any credentials ConnectToVPN
                    // copied into it.
                    GUIContext.Instance.MainForm.CurrentVPNManager.Connect(rasData);
                }
            }

            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
                // On failure the cursor is reset and the connection-state drawing is cleared with
                // an empty state name.
                this.Invoke((MethodInvoker)delegate { this.Cursor = Cursors.Default; });
                GUIContext.Instance.MainForm.drawConStateChange("");

            }
        }

        
        #endregion
        #region "Enable Disable VPN Controls" methods
        /// <summary>
        /// Priority is VPN connected, then network connected, then unavailable. A VPN flag that is
        /// set wins even if IsConnected is false.
        /// </summary>
        public void EnableDisableVPNControls()
        {
            if (GUIContext.Instance.MainForm.IsVPNConnected)
            {

                SetVPNStateConnected();
            }
            else if (GUIContext.Instance.MainForm.IsConnected)
            {

                SetVPNStateAvailable();
            }
            else
            {
                

                SetVPNStateUnavailable();
            }

        }
        private void DisableVPNControls()
        {
            flexInfoPanelBottom.Enabled = false;
        }
        private void EnableVPNControls()
        {
            flexInfoPanelBottom.Enabled = true;
        }

        /// <summary>
        /// Unavailable shows the no-tunnel image and disables the connect button, the More button
        /// and the bottom panel.
        /// </summary>
        private void SetVPNStateUnavailable()
        {
            setConnectButtonState(imgButtonConnectVPN, 1, ZMConnectState.VPN_Stat_NoTunnel);
            imgButtonConnectVPN.Enabled = false;
            imgButtonMore.Enabled = false;
            DisableVPNControls();
        }

        /// <summary>
        /// Available is the only state with the More button enabled.
        /// </summary>
        private void SetVPNStateAvailable()
        {
            setConnectButtonState(imgButtonConnectVPN, 1, ZMConnectState.VPN_Stat_Available);
            imgButtonConnectVPN.Enabled = true;
            imgButtonMore.Enabled = true;
            EnableVPNControls();
        }

        /// <summary>
        /// When connected, the connect button stays enabled so that a second press disconnects, and
        /// More stays disabled.
        /// </summary>
        private void SetVPNStateConnected()
        {
            setConnectButtonState(imgButtonConnectVPN, 1, ZMConnectState.VPN_Stat_Connected);
            imgButtonConnectVPN.Enabled = true;
            imgButtonMore.Enabled = false;
            EnableVPNControls();
        }

        /// <summary>
        /// Connecting disables everything until EnableDisableVPNControls or another setter picks
        /// the next state.
        /// </summary>
        private void SetVPNStateConnecting()
        {
            setConnectButtonState(imgButtonConnectVPN, 1, ZMConnectState.VPN_Stat_Connecting);
            imgButtonConnectVPN.Enabled = false;
            imgButtonMore.Enabled = false;
            DisableVPNControls();
        }

        #endregion


    }
}
