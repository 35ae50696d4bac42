using System;
using System.IO;
using System.Windows.Forms;

namespace CyreZo
{
    // Members of the connectivity window that its other parts call: profile look-ups by network,
    // the grid refresh, the VPN tunnel text and the hand cursor over its buttons.
    public partial class FrmConnectivity
    {
        /// <summary>
        /// The layouts of the networks grid that setDisplayLayout draws.
        /// </summary>
        private enum GridLayout
        {
            Default = 0,
            Bookmark = 1
        }

        /// <summary>
        /// Keeps the recommended tunnel name. The text box is updated only once it exists, so
        /// setting this before the controls are built just stores the value.
        /// </summary>
        internal string VPNRecommendedTunnel
        {
            get { return m_recommendedTunnel; }
            set
            {
                m_recommendedTunnel = value;
                if (txtTunnelName != null)
                    txtTunnelName.Text = value;
            }
        }

        /// <summary>
        /// Rescans the networks and shows them again, as the Refresh button and the profile edits ask.
        /// </summary>
        internal void OnRefreshGridInfo(bool fullRefresh)
        {
            try
            {
                // Runs pending messages before the panel is locked for the rescan.
                Application.DoEvents();
                flexInfoPanelTop.Enabled = false;
                this.Cursor = Cursors.WaitCursor;

                // fullRefresh is passed through unchanged. Callers in this window pass false.
                GUIContext.NetworkHandler.OnRefreshEvent(fullRefresh);

                setCurrentNetIndex();
            }
            catch (Exception ex)
            {
                GUIFuncLib.ActiveBugsHandler.Log(ex, "CyreZo");
            }
            finally
            {
                // Unlocks the panel and restores the cursor even when the rescan throws.
                flexInfoPanelTop.Enabled = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The LAN media came or went: the list is built again.
        /// </summary>
        internal void OnMediaStateChanged(NetworkType network, int code, string message)
        {
            // The media event can arrive on another thread. BeginInvoke moves the refresh onto the
            // UI thread without waiting for it.
            if (this.InvokeRequired)
                this.BeginInvoke(new MethodInvoker(delegate { OnRefreshGridInfo(false); }));
            else
                OnRefreshGridInfo(false);
        }

        /// <summary>
        /// Called when the dial-up wizard found no number: gives the controls back.
        /// </summary>
        internal void OnAfterUseDialup()
        {
            flexInfoPanelTop.Enabled = true;
            this.Cursor = Cursors.Default;
            // Dial-up is allowed only when neither associated nor connected. Connect is allowed
            // only if the grid has rows.
            imgButtonUseDialup.Enabled = !(GUIContext.Instance.MainForm.IsAssociated || GUIContext.Instance.MainForm.IsConnected);
            imgButtonConnectNetwork.Enabled = dgNetworks.Rows.Count > 0;
            GUIContext.NetworkHandler.StartScanning();
        }

        private Profile getWLANProfile(string strSSID)
        {
            ProfileType ptype;
            return getWLANProfile(strSSID, out ptype);
        }

        /// <summary>
        /// The WLAN profile for an SSID, user-defined first, then predefined; null when there is none.
        /// </summary>
        private Profile getWLANProfile(string strSSID, out ProfileType ptype)
        {
            // User-defined profiles are searched first, so they win over a predefined profile with
            // the same SSID. ptype reports the folder where the match was found.
            foreach (ProfileType type in new ProfileType[] { ProfileType.UserDefined, ProfileType.PreDefined })
            {
                ptype = type;
                foreach (string file in getBearerFiles(type, NetworkType.WLAN))
                {
                    WLANProfile prof = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(file, typeof(WLANProfile)) as WLANProfile;
                    // The SSID match is exact and case-sensitive. Files that do not load as a
                    // WLANProfile are skipped.
                    if (prof != null && prof.GeneralInformation.SSID == strSSID)
                        return prof;
                }
            }
            // No match in either folder gives ProfileType.None and null.
            ptype = ProfileType.None;
            return null;
        }

        /// <summary>
        /// The dial-up profile for a phone number, user-defined first, then predefined; null when there is none.
        /// </summary>
        private Profile getDIALUPProfileExist(string strPhone)
        {
            // Same search order as the WLAN lookup: the first exact phone-number match wins.
            foreach (ProfileType type in new ProfileType[] { ProfileType.UserDefined, ProfileType.PreDefined })
            {
                foreach (string file in getBearerFiles(type, NetworkType.DIALUP))
                {
                    DialupProfile prof = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(file, typeof(DialupProfile)) as DialupProfile;
                    if (prof != null && prof.DialupInformation.Phone == strPhone)
                        return prof;
                }
            }
            return null;
        }

        private string[] getBearerFiles(ProfileType type, NetworkType bearer)
        {
            string dir = Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, type.ToString()), bearer.ToString());
            // A missing folder yields an empty list, so the lookups return null instead of
            // throwing.
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml") : new string[0];
        }

        private Profile getGPRSProfile()
        {
            return getStandardProfile(NetworkType.GPRS, typeof(Gen25NetworkProfile));
        }

        private Profile getEDGEProfile()
        {
            return getStandardProfile(NetworkType.EDGE, typeof(Gen25NetworkProfile));
        }

        private Profile getUMTSProfile()
        {
            return getStandardProfile(NetworkType.UMTS, typeof(Gen3NetworkProfile));
        }

        /// <summary>
        /// The standard (default) profile of a bearer, or null when none is set.
        /// </summary>
        private Profile getStandardProfile(NetworkType bearer, Type profileType)
        {
            string path = GUIFuncLib.DataHandler.ProfilesMgr.getStdProfile(bearer.ToString());
            // An unset standard profile, or one whose file is gone, gives null rather than a load
            // error.
            if (path == null || path == "" || !File.Exists(path))
                return null;
            return GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(path, profileType);
        }

        /// <summary>
        /// Sets maxProfileOrderNo to the highest order number of the user-defined WLAN profiles.
        /// </summary>
        private void GetMaxProfileOrderNo()
        {
            // Starts at 0, so with no user-defined WLAN profiles the next number handed out is 1.
            maxProfileOrderNo = 0;
            foreach (string file in getBearerFiles(ProfileType.UserDefined, NetworkType.WLAN))
            {
                WLANProfile prof = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(file, typeof(WLANProfile)) as WLANProfile;
                if (prof != null && prof.ProfileOrderNo > maxProfileOrderNo)
                    maxProfileOrderNo = prof.ProfileOrderNo;
            }
        }

        private void onMouseOverHandSupportedCtrl(object sender, EventArgs e)
        {
            ((Control)sender).Cursor = Cursors.Hand;
        }

        private void onMouseOutHandSupportedCtrl(object sender, EventArgs e)
        {
            ((Control)sender).Cursor = Cursors.Default;
        }
    }
}
