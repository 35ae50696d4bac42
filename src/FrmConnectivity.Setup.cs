/*
 * Edits, bookmarks and displays network profiles for the connectivity form, and prepares its
 * controls. It also builds the table the network grid binds to and reads the grid's active row
 * into selection fields. The edit and bookmark handlers load a profile, change it, and write it
 * back under the profiles root in the UserDefined folder for its network type. They then rebuild
 * the grid. The edit handler depends on m_selectedNetworkType and m_selectedNetworkName, which
 * setCurrentNetIndex fills from the NetworkName, ProfileType and NetworkRef columns that
 * createNetworkTable defines, so those two must have run before it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Management;

namespace CyreZo
{
    public partial class FrmConnectivity : MDIClientForm
    {
        /// <summary>
        /// Opens the profile dialog for the selected network and, when the dialog returns true,
        /// saves the edited profile and sets or clears it as the standard profile for its type. The
        /// return value becomes true as soon as a profile is found, before the dialog opens, so it
        /// reports that the dialog was shown, not that anything was saved. It stays false for other
        /// network types, when no profile or standard path is found, or when an exception is logged
        /// before that point.
        /// </summary>
        private Boolean OnEditProfilePropertieClick(Object sender, EventArgs e)
        {
            // Set to true in each branch just before the dialog opens.
            Boolean bReturnStatus = false;
            // Starts true; the else branches in the switch clear it, which skips the grid refresh
            // after the switch.
            Boolean bIsSave = true;
            Profile prof = null;
            // Filled by getWLANProfile to tell a predefined profile from a user-defined one.
            ProfileType ptype;
            // Profile type as text from getStdProfile; the cellular cases compare it with
            // "PreDefined".
            string strProfileType;
            string profPath;
            UserAction action;
            // standardSet and isAutoConnect are passed by ref to the dialog, and each branch
            // resets them to false and true before opening it.
            bool standardSet = false;
            // After the dialog, this value decides whether the saved file is set or unset as the
            // standard profile.
            bool isAutoConnect = true;
            // Full path of the saved profile, passed to NotifyProfileInfoUpdated as both its old
            // and new location.
            String strFile = "";
            
            try
            {
                // Only these five types are handled; a LAN or None selection skips everything and
                // the method returns false.
                if (this.m_selectedNetworkType == NetworkType.EDGE ||
                    this.m_selectedNetworkType == NetworkType.WLAN ||
                    this.m_selectedNetworkType == NetworkType.UMTS ||
                    this.m_selectedNetworkType == NetworkType.GPRS ||
                    this.m_selectedNetworkType == NetworkType.DIALUP)
                {
                    // Stop scanning while editing existing networks //
                    try
                    {
                        // Scanning is stopped before the modal dialog opens; nothing in this
                        // method starts it again.
                        GUIContext.NetworkHandler.StopScanning();
                        switch (this.m_selectedNetworkType)
                        {
                            case NetworkType.WLAN:
                                // WLAN profiles are looked up by network name, and ptype reports
                                // whether the match came from the predefined set.
                                prof = getWLANProfile(this.m_selectedNetworkName, out ptype);
                                if (prof != null)
                                {
                                    standardSet = false;
                                    isAutoConnect = true;

                                    bReturnStatus = true;

                                    // A predefined profile is edited with
                                    // UserDefineFromPredefined, and the save below targets the
                                    // UserDefined folder, so the result is stored as a
                                    // user-defined profile.
                                    if (ptype == ProfileType.PreDefined)
                                        action = UserAction.UserDefineFromPredefined;
                                    else
                                        action = UserAction.Edit;

                                    // The dialog edits prof in place through ref; a true result is
                                    // taken as the signal to save.
                                    if (GUIContext.Instance.MainForm.CreateProfileDialog(action, NetworkType.WLAN, ref prof, ref standardSet, ref isAutoConnect) == true)
                                    {
                                        // Writes into <ProfilesRootPath>\UserDefined\WLAN; the
                                        // paths built below repeat that folder plus prof.Name +
                                        // ".xml", so a profile named Office gives
                                        // <root>\UserDefined\WLAN\Office.xml.
                                        GUIFuncLib.DataHandler.ProfilesMgr.SaveProfile(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.WLAN.ToString()), prof, true);
                                        {
                                            // The dialog's auto-connect choice sets or clears that
                                            // file as the standard profile under the key "WLAN";
                                            // setting it also records the UserDefined type.
                                            if (isAutoConnect)
                                                GUIContext.DataHandler.ProfilesMgr.setStdProfile("WLAN", System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.WLAN.ToString()), prof.Name + ".xml"), ProfileType.UserDefined.ToString());
                                            else
                                                GUIContext.DataHandler.ProfilesMgr.unsetStdProfile("WLAN", System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.WLAN.ToString()), prof.Name + ".xml"));
                                        }
                                        strFile = System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.WLAN.ToString()), prof.Name + ".xml");
                                        // Reports UserAction.New with the same path twice; the
                                        // cast relies on getWLANProfile having returned a
                                        // WLANProfile.
                                        GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.New, strFile, strFile, (WLANProfile)prof);
                                    }
                                    else
                                        bIsSave = false;
                                }
                                break;
                            case NetworkType.DIALUP:
                                // Dial-up profiles are found by name through
                                // getDIALUPProfileExist, and this branch opens the dialog with
                                // UserAction.Edit without checking for a predefined source.
                                prof = this.getDIALUPProfileExist(this.m_selectedNetworkName);
                                if (prof != null)
                                {
                                    standardSet = false;
                                    isAutoConnect = true;
                                    bReturnStatus = true;
                                    if (GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.Edit, NetworkType.DIALUP, ref prof, ref standardSet, ref isAutoConnect) == true)
                                    {
                                        // Same save, standard-profile and notify steps as WLAN,
                                        // under the DIALUP folder and key.
                                        GUIFuncLib.DataHandler.ProfilesMgr.SaveProfile(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.DIALUP.ToString()), prof, true);
                                        {
                                            if (isAutoConnect)
                                                GUIContext.DataHandler.ProfilesMgr.setStdProfile("DIALUP", System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.DIALUP.ToString()), prof.Name + ".xml"), ProfileType.UserDefined.ToString());
                                            else
                                                GUIContext.DataHandler.ProfilesMgr.unsetStdProfile("DIALUP", System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.DIALUP.ToString()), prof.Name + ".xml"));
                                        }
                                        strFile = System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.DIALUP.ToString()), prof.Name + ".xml");
                                        // The cast requires the stored dial-up profile to be a
                                        // DialupProfile.
                                        GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.New, strFile, strFile, (DialupProfile)prof);
                                    }
                                    else
                                        bIsSave = false;
                                }
                                break;
                            case NetworkType.EDGE:
                                // The cellular types edit whichever profile is currently the
                                // standard one for the type. An empty path means none is set, so
                                // the branch does nothing and the result stays false.
                                profPath = GUIContext.DataHandler.ProfilesMgr.getStdProfile(NetworkType.EDGE.ToString(), out strProfileType);
                                if (profPath != "")
                                {
                                    // Loaded as Gen25NetworkProfile; a null result skips the
                                    // dialog and leaves the result false.
                                    prof = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(profPath, typeof(Gen25NetworkProfile));
                                    if (prof != null)
                                    {
                                        standardSet = false;
                                        isAutoConnect = true;
                                        bReturnStatus = true;

                                        // Here the profile type arrives as text, so it is compared
                                        // with the string "PreDefined" instead of the ProfileType
                                        // enum.
                                        if (strProfileType == "PreDefined")
                                            action = UserAction.UserDefineFromPredefined;
                                        else
                                            action = UserAction.Edit;

                                        if (GUIContext.Instance.MainForm.CreateProfileDialog(action, NetworkType.EDGE, ref prof, ref standardSet, ref isAutoConnect) == true)
                                        {
                                            // A profile that started as predefined is still saved
                                            // into the UserDefined EDGE folder, so after one edit
                                            // the standard profile points at the user-defined
                                            // copy.
                                            GUIFuncLib.DataHandler.ProfilesMgr.SaveProfile(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.EDGE.ToString()), prof, true);

                                            {
                                                if (isAutoConnect)
                                                    GUIContext.DataHandler.ProfilesMgr.setStdProfile("EDGE", System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.EDGE.ToString()), prof.Name + ".xml"), ProfileType.UserDefined.ToString());
                                                else
                                                    GUIContext.DataHandler.ProfilesMgr.unsetStdProfile("EDGE", System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.EDGE.ToString()), prof.Name + ".xml"));
                                            }
                                            strFile = System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.EDGE.ToString()), prof.Name + ".xml");
                                            // EDGE and GPRS report UserAction.Edit to the main
                                            // form, while the WLAN, DIALUP and UMTS branches
                                            // report UserAction.New.
                                            GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.Edit, strFile, strFile, prof);
                                        }
                                        else
                                            bIsSave = false;
                                    }
                                }
                                break;
                            case NetworkType.GPRS:
                                // GPRS follows the EDGE steps with its own folder and
                                // standard-profile key, and also loads as Gen25NetworkProfile.
                                profPath = GUIContext.DataHandler.ProfilesMgr.getStdProfile(NetworkType.GPRS.ToString(), out strProfileType);
                                if (profPath != "")
                                {
                                    prof = (GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(profPath, typeof(Gen25NetworkProfile)));
                                    if (prof != null)
                                    {
                                        standardSet = false;
                                        isAutoConnect = true;
                                        bReturnStatus = true;

                                        if (strProfileType == "PreDefined")
                                            action = UserAction.UserDefineFromPredefined;
                                        else
                                            action = UserAction.Edit;

                                        if (GUIContext.Instance.MainForm.CreateProfileDialog(action, NetworkType.GPRS, ref prof, ref standardSet, ref isAutoConnect) == true)
                                        {
                                            GUIFuncLib.DataHandler.ProfilesMgr.SaveProfile(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.GPRS.ToString()), prof, true);
                                            {
                                                if (isAutoConnect)
                                                    GUIContext.DataHandler.ProfilesMgr.setStdProfile("GPRS", System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.GPRS.ToString()), prof.Name + ".xml"), ProfileType.UserDefined.ToString());
                                                else
                                                    GUIContext.DataHandler.ProfilesMgr.unsetStdProfile("GPRS", System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.GPRS.ToString()), prof.Name + ".xml"));
                                            }
                                            strFile = System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.GPRS.ToString()), prof.Name + ".xml");
                                            GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.Edit, strFile, strFile, (Gen25NetworkProfile)prof);
                                        }
                                        else
                                            bIsSave = false;
                                    }
                                }
                                break;
                            case NetworkType.UMTS:
                                profPath = GUIContext.DataHandler.ProfilesMgr.getStdProfile(NetworkType.UMTS.ToString(), out strProfileType);
                                if (profPath != "")
                                {
                                    // UMTS loads as Gen3NetworkProfile, and its notify call below
                                    // casts to that type.
                                    prof = (GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(profPath, typeof(Gen3NetworkProfile)));
                                    if (prof != null)
                                    {
                                        standardSet = false;
                                        isAutoConnect = true;
                                        bReturnStatus = true;
                                        if (strProfileType == "PreDefined")
                                            action = UserAction.UserDefineFromPredefined;
                                        else
                                            action = UserAction.Edit;

                                        if (GUIContext.Instance.MainForm.CreateProfileDialog(action, NetworkType.UMTS, ref prof, ref standardSet, ref isAutoConnect) == true)
                                        {
                                            GUIFuncLib.DataHandler.ProfilesMgr.SaveProfile(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.UMTS.ToString()), prof, true);
                                            {
                                                if (isAutoConnect)
                                                    GUIContext.DataHandler.ProfilesMgr.setStdProfile("UMTS", System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.UMTS.ToString()), prof.Name + ".xml"), ProfileType.UserDefined.ToString());
                                                else
                                                    GUIContext.DataHandler.ProfilesMgr.unsetStdProfile("UMTS", System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.UMTS.ToString()), prof.Name + ".xml"));
                                            }
                                            strFile = System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.UMTS.ToString()), prof.Name + ".xml");
                                            // Same path layout as the other branches, here
                                            // <root>\UserDefined\UMTS\<name>.xml.
                                            GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.New, strFile, strFile, (Gen3NetworkProfile)prof);
                                        }
                                    }
                                    else
                                        bIsSave = false;
                                }
                                break;
                        }

                        // Rebuilds the display unless a branch cleared bIsSave. If
                        // CurrentBookMarkNetwork is None, the whole grid is refreshed. Otherwise
                        // only that bookmarked type is reloaded through refershBookMarkNetwork.
                        if (bIsSave)
                        {
                            if (GUIContext.NetworkHandler.CurrentBookMarkNetwork == NetworkType.None)
                                OnRefreshGridInfo(false);
                            else
                                refershBookMarkNetwork(GUIContext.NetworkHandler.CurrentBookMarkNetwork);
                        }

                    }
                    finally
                    {
                    }
                }
            }
            catch (Exception edt)
            {
                // Any failure, including one in the save, standard-profile or notify calls, is
                // logged here, and the method still returns bReturnStatus, which may already be
                // true.
                GUIContext.AppBugsHandler.Log(edt, "CyreZo");
            }
            return bReturnStatus;
        }
        /// <summary>
        /// Flags the profile of the context-menu network as a bookmark and saves it. It reads
        /// m_contextNetworkType and m_contextNetworkName, not the m_selected* fields, so those must
        /// be set before it runs. For a dial-up network with no stored profile, it calls
        /// createDialUpProfile instead of setting a flag.
        /// </summary>
        private void OnSetBookMarkProfileMenuClick(Object sender, EventArgs e)
        {
            Profile prof = null;
            bool isAdmin = false;
            bool isAutoConnect = true;
            string profPath = "";
            try
            {
                // Only WLAN and DIALUP profiles carry the bookmark flag here; any other type does
                // nothing and skips the refresh.
                if (this.m_contextNetworkType == NetworkType.DIALUP|| this.m_contextNetworkType == NetworkType.WLAN)
                {
                    switch (this.m_contextNetworkType)
                    {
                        case NetworkType.WLAN:
                            // The flag lives in the profile's Extension, which must be a
                            // ProfileExtension1, or the cast throws and the error is logged
                            // without saving.
                            prof = getWLANProfile(this.m_contextNetworkName);
                            if (prof != null)
                            {
                                ((ProfileExtension1)((WLANProfile)prof).Extension).IsBookmarkProfile = true;
                                // The flagged profile is written back into the UserDefined WLAN
                                // folder.
                                GUIFuncLib.DataHandler.ProfilesMgr.SaveProfile(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.WLAN.ToString()), prof, true);
                            }
                            break;
                        case NetworkType.DIALUP:
                            prof = this.getDIALUPProfileExist(this.m_contextNetworkName);
                            if (prof != null)
                            {
                                ((ProfileExtension1)((DialupProfile)prof).Extension).IsBookmarkProfile = true;
                                GUIFuncLib.DataHandler.ProfilesMgr.SaveProfile(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.DIALUP.ToString()), prof, true);
                            }
                            else
                            {
                                // No saved dial-up profile exists, so createDialUpProfile runs and
                                // no flag is set by this method.
                                createDialUpProfile();
                            }
                            break;
                    }
                    // Rebuilds through OnRefreshGridInfo(false) even when no profile was found,
                    // and, unlike the edit handler, without checking CurrentBookMarkNetwork.
                    OnRefreshGridInfo(false);
                }
            }
            catch (Exception edt)
            {
                // Errors, including a failed Extension cast or save, are logged and the grid is
                // not refreshed.
                GUIContext.AppBugsHandler.Log(edt, "CyreZo");
            }
        }
        /// <summary>
        /// Clears the bookmark flag on the context-menu network's profile and saves it, reading the
        /// same m_context* fields as the set handler. A missing dial-up profile is left alone here;
        /// no profile is created.
        /// </summary>
        private void OnUnSetBookMarkProfileMenuClick(Object sender, EventArgs e)
        {
            Profile prof = null;
            bool isAdmin = false;
            bool isAutoConnect = true;
            string profPath = "";         
            try
            {
                if (this.m_contextNetworkType == NetworkType.WLAN || this.m_contextNetworkType == NetworkType.DIALUP)
                {
                    switch (this.m_contextNetworkType)
                    {
                        case NetworkType.WLAN:
                            prof = getWLANProfile(this.m_contextNetworkName);
                            // Requires a ProfileExtension1 Extension, as when setting the flag;
                            // the profile is saved back to the UserDefined WLAN folder.
                            if (prof != null)
                            {
                                ((ProfileExtension1)((WLANProfile)prof).Extension).IsBookmarkProfile = false;
                                GUIFuncLib.DataHandler.ProfilesMgr.SaveProfile(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.WLAN.ToString()), prof, true);
                            }
                            break;
                        case NetworkType.DIALUP:
                            prof = this.getDIALUPProfileExist(this.m_contextNetworkName);
                            // The dial-up profile is found by name, cleared and saved to the
                            // UserDefined DIALUP folder.
                            if (prof != null)
                            {
                                ((ProfileExtension1)((DialupProfile)prof).Extension).IsBookmarkProfile = false;
                                GUIFuncLib.DataHandler.ProfilesMgr.SaveProfile(System.IO.Path.Combine(System.IO.Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, ProfileType.UserDefined.ToString()), NetworkType.DIALUP.ToString()), prof, true);
                            }
                            break;
                    }
                    // Refreshes the full grid whether or not a profile was changed.
                    OnRefreshGridInfo(false);
                }

            }
            catch (Exception edt)
            {
                GUIContext.AppBugsHandler.Log(edt, "CyreZo");
            }
        }

        #region " Utility Functions "

        /// <summary>
        /// Applies skin colours, fonts and captions to the two panels, the grid and the buttons,
        /// then enables buttons from the main form's LAN and connection state. Mouse handlers are
        /// attached with +=, so each extra call on the same form attaches them again and they fire
        /// more than once.
        /// </summary>
        private void InitializeComponentSettings()
        {

            try
            {
                // Both panels get a white body and border, corner curvature 10, and a header in
                // the skin's panel-header colour.
                this.flexInfoPanelTop.BackColor = Color.White;
                this.flexInfoPanelTop.BorderColor = Color.White;
                this.flexInfoPanelTop.Curvature = 10;
                this.flexInfoPanelTop.HeaderBackColor = GUIFuncLib.ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;
                this.flexInfoPanelTop.HeaderBorderColor = GUIFuncLib.ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;
                this.flexInfoPanelTop.BackColor = Color.White;
                this.flexInfoPanelTop.HeaderCaptionImage = GUIContext.ActiveSkin.IMAGES_AVAILABLE_CONNECTIONS;
                this.flexInfoPanelTop.ShowHeader = true;
                this.flexInfoPanelTop.HeaderCaptionImage = GUIContext.ActiveSkin.IMAGES_AVAILABLE_CONNECTIONS;

                this.flexInfoPanelBottom.BackColor = Color.White;
                this.flexInfoPanelBottom.Curvature = 10;
                this.flexInfoPanelBottom.HeaderBackColor = GUIFuncLib.ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;
                this.flexInfoPanelBottom.HeaderBorderColor = GUIFuncLib.ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;
                this.flexInfoPanelBottom.BackColor = Color.White;
                this.flexInfoPanelBottom.BorderColor = Color.White;
                // The bottom panel shows the VPN connections header image, while the top panel
                // shows the available connections image.
                this.flexInfoPanelBottom.HeaderCaptionImage = GUIContext.ActiveSkin.IMAGES_AVAILABLE_VPN_CONNECTIONS;

                this.flexInfoPanelBottom.ShowHeader = true;
                dgNetworks.Font = GUIFuncLib.ActiveSkin.FONTS_DATA;
                // The grid border uses the fixed colour RGB(100, 150, 200); selected rows use the
                // panel-header colour with black text.
                dgNetworks.DisplayLayout.Appearance.BorderColor = System.Drawing.Color.FromArgb(100, 150, 200);
                dgNetworks.DisplayLayout.Override.SelectedRowAppearance.BackColor = GUIFuncLib.ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;
                dgNetworks.DisplayLayout.Override.SelectedRowAppearance.ForeColor = Color.Black;
                // Only a horizontal scrollbar is shown on the grid.
                dgNetworks.DisplayLayout.Scrollbars =Infragistics.Win.UltraWinGrid.Scrollbars.Horizontal;

                // Captions come from the active language, except the " List" suffix and the "Use
                // Dial up" text, which are fixed English strings.
                this.imgButtonRefresh.Caption = GUIContext.ActiveLang.getString(Common.Refresh) + " List";
                this.imgButtonProperties.Caption = GUIContext.ActiveLang.getString(Common.Properties);
                this.imgButtonMore.Caption = GUIContext.ActiveLang.getString(Common.Configure);
                this.imgButtonUseDialup.Caption = "Use Dial up";

                // Each button is set up by initImgButton28 after its caption is set.
                GUIFuncLib.initImgButton28(this.imgButtonRefresh);
                GUIFuncLib.initImgButton28(this.imgButtonProperties);
                GUIFuncLib.initImgButton28(this.imgButtonUseDialup);
                GUIFuncLib.initImgButton28(this.imgButtonMore);

                // Button rules. With LAN disconnected and a connection or association up:
                // Configure is on, Use Dial up is off, and Refresh is off only for a dial-up
                // connection. With LAN disconnected and nothing up: Configure is off, and Use Dial
                // up and Refresh are on.
                if (GUIContext.Instance.MainForm.ScannedLAN == LANStatus.Disconnected)
                {
                    if (GUIContext.Instance.MainForm.IsConnected || GUIContext.Instance.MainForm.IsAssociated)
                    {
                        this.imgButtonMore.Enabled = true;
                        this.imgButtonUseDialup.Enabled = false;

                        if (GUIContext.Instance.MainForm.ConnectedNetwork == NetworkType.DIALUP)
                            this.imgButtonRefresh.Enabled = false;
                        else
                            this.imgButtonRefresh.Enabled = true;
                    }
                    else
                    {
                        this.imgButtonMore.Enabled = false;
                        this.imgButtonUseDialup.Enabled = true;
                        this.imgButtonRefresh.Enabled = true;
                    }
                }
                else
                {
                    // With the LAN not reported as Disconnected, only Configure stays enabled.
                    this.imgButtonMore.Enabled = true;
                    this.imgButtonUseDialup.Enabled = false;
                    this.imgButtonRefresh.Enabled = false;
                }

                // VPN control state is set after the network buttons.
                EnableDisableVPNControls();


                this.lblTunnelInfo.Font = GUIFuncLib.ActiveSkin.FONTS_DATA;


                // Both connect buttons share the hand-cursor enter and leave handlers.
                imgButtonConnectNetwork.MouseEnter += new System.EventHandler(onMouseOverHandSupportedCtrl);
                imgButtonConnectNetwork.MouseLeave += new System.EventHandler(onMouseOutHandSupportedCtrl);
                
                imgButtonConnectVPN.MouseEnter += new System.EventHandler(onMouseOverHandSupportedCtrl);
                imgButtonConnectVPN.MouseLeave += new System.EventHandler(onMouseOutHandSupportedCtrl);
                // The connect timer starts disabled.
                tmrConnect.Enabled = false;
            }
            catch (Exception edt)
            {
                GUIContext.AppBugsHandler.Log(edt, "CyreZo");
            }
        }
        /// <summary>
        /// Sets the connect button to Connected only when the main form is connected over a non-LAN
        /// network, and to Disabled otherwise. It then updates the VPN controls and calls
        /// setBestConnection while a VPN is connected. Errors are logged and the remaining steps
        /// are skipped.
        /// </summary>
        private void InitializeFormSettings()
        {
            try
            {
                if (GUIContext.Instance.MainForm.IsConnected == true && GUIContext.Instance.MainForm.ConnectedNetwork != NetworkType.LAN)
                    setConnectButtonState(this.imgButtonConnectNetwork, (int)ConnectNetworkLabelIndex.ConnectNetwork, ZMConnectState.Connected);
                else
                    setConnectButtonState(this.imgButtonConnectNetwork, (int)ConnectNetworkLabelIndex.ConnectNetwork, ZMConnectState.Disabled);
                

                EnableDisableVPNControls();

                if (GUIContext.Instance.MainForm.IsVPNConnected)
                    setBestConnection();
            }
            catch (Exception edt)
            {
                GUIContext.AppBugsHandler.Log(edt, "CyreZo");
            }
        }

        /// <summary>
        /// Builds the schema of the table the grid binds to; it adds no rows. It resets
        /// m_intRowIndex to -1 so no row counts as selected. setCurrentNetIndex reads NetworkName,
        /// ProfileType and NetworkRef back by name, so renaming those columns breaks that lookup.
        /// </summary>
        private void createNetworkTable()
        {
            try
            {
                m_intRowIndex = -1;
                this.m_dtBindedTable = new System.Data.DataTable("Networks");
                // Transport, Secured, RSSI, IsBookMarked and Connected hold Image values, while
                // IsConnected stores text.
                this.m_dtBindedTable.Columns.Add(new System.Data.DataColumn("Transport", typeof(System.Drawing.Image)));
                this.m_dtBindedTable.Columns.Add(new System.Data.DataColumn("Secured", typeof(System.Drawing.Image)));
                this.m_dtBindedTable.Columns.Add(new System.Data.DataColumn("RSSI", typeof(System.Drawing.Image)));
                this.m_dtBindedTable.Columns.Add(new System.Data.DataColumn("IsBookMarked", typeof(System.Drawing.Image)));
                this.m_dtBindedTable.Columns.Add(new System.Data.DataColumn("IsConnected", typeof(System.String)));
                this.m_dtBindedTable.Columns.Add(new System.Data.DataColumn("Connected", typeof(System.Drawing.Image)));
                this.m_dtBindedTable.Columns.Add(new System.Data.DataColumn("NetworkName", typeof(System.String)));
                this.m_dtBindedTable.Columns.Add(new System.Data.DataColumn("ServiceProvider", typeof(System.String)));
                // ProfileType is stored as the enum, and setCurrentNetIndex casts it straight
                // back.
                this.m_dtBindedTable.Columns.Add(new System.Data.DataColumn("ProfileType", typeof(ProfileType)));
                this.m_dtBindedTable.Columns.Add(new System.Data.DataColumn("ProfileLocation", typeof(System.String)));
                // NetworkRef holds the Network object itself; its runtime class decides the
                // network type when a row is selected.
                this.m_dtBindedTable.Columns.Add(new System.Data.DataColumn("NetworkRef", typeof(Network)));
                this.m_dtBindedTable.Columns.Add(new System.Data.DataColumn("NetworkType", typeof(NetworkType)));
                // Priority is an Int32 column.
                this.m_dtBindedTable.Columns.Add(new System.Data.DataColumn("Priority", typeof(System.Int32)));
            }
            catch (Exception ex)
            {
                // Logged through GUIFuncLib.ActiveBugsHandler with false, not through
                // GUIContext.AppBugsHandler as in the handlers above.
                GUIFuncLib.ActiveBugsHandler.Log(ex, false);
            }
        }

        /// <summary>
        /// Copies the grid's active row into m_intRowIndex and the m_selected* fields that the edit
        /// handler reads, and sets the connect button to match.
        /// </summary>
        private void setCurrentNetIndex()
        {
            try
            {
                // With no active row, nothing changes, including m_intRowIndex and the selection
                // fields.
                if (dgNetworks.ActiveRow != null)
                {
                    if (dgNetworks.Rows.Count > 0)
                    {
                        m_intRowIndex = dgNetworks.ActiveRow.Index;
                        // Row values come from m_currencyManager.Current, not from ActiveRow, so
                        // both must point at the same record for the name and type to match the
                        // highlighted row.
                        Object selectedObj = (Object)m_currencyManager.Current;
                        System.Data.DataRowView drView = (System.Data.DataRowView)selectedObj;
                        System.Data.DataRow dr = drView.Row;
                        this.m_selectedNetworkName = dr["NetworkName"].ToString();
                        // The cast throws if the column holds anything other than a ProfileType,
                        // and the exception is logged.
                        this.m_seletedNetworkProfile = (ProfileType)dr["ProfileType"];

                        if (dr["NetworkRef"] != null)
                        {
                            this.m_selectedNetwork = (Network)dr["NetworkRef"];

                            // WLANNetwork and LANNetwork map to fixed types. Gen25, Gen3 and
                            // dial-up networks supply their own TypeOfNetwork, which is how EDGE,
                            // GPRS, UMTS or DIALUP reach the edit handler.
                            if ((Network)dr["NetworkRef"] is WLANNetwork)
                                this.m_selectedNetworkType = NetworkType.WLAN;
                            else if ((Network)dr["NetworkRef"] is LANNetwork)
                                this.m_selectedNetworkType = NetworkType.LAN;
                            else if ((Network)dr["NetworkRef"] is Gen25Network)
                                m_selectedNetworkType = ((Gen25Network)dr["NetworkRef"]).TypeOfNetwork;
                            else if ((Network)dr["NetworkRef"] is Gen3Network)
                                m_selectedNetworkType = ((Gen3Network)dr["NetworkRef"]).TypeOfNetwork;
                            else if ((Network)dr["NetworkRef"] is DialupNetwork)
                            {
                                // For dial-up rows with an extension, Parm1 of the
                                // NetworkExtension1 is kept in m_SelectDialupName; without an
                                // extension, the previous value stays.
                                m_selectedNetworkType = ((DialupNetwork)dr["NetworkRef"]).TypeOfNetwork;
                                if (((DialupNetwork)dr["NetworkRef"]).Extension != null)
                                    m_SelectDialupName = ((NetworkExtension1)((DialupNetwork)dr["NetworkRef"]).Extension).Parm1;
                            }
                            else
                                this.m_selectedNetworkType = NetworkType.None;
                        }
                        else
                        {
                            // Without a network object, the type is None, which the edit handler
                            // ignores.
                            this.m_selectedNetworkType = NetworkType.None;
                            this.m_selectedNetwork = null;
                        }

                        // While disconnected, choosing a row arms the connect button as
                        // NotConnected and shows the select-network status text; while connected,
                        // the button is left as it is.
                        if (!GUIContext.Instance.MainForm.IsConnected)
                        {
                            {
                                setConnectButtonState(this.imgButtonConnectNetwork, (int)ConnectNetworkLabelIndex.ConnectNetwork, ZMConnectState.NotConnected);
                            }
                            GUIContext.Instance.MainForm.StatusMesaages = GUIContext.ActiveLang.getString(Common.ConnectivityOptionNetworkSelect);
                        }

 
                    }
                    else
                    {
                        // An active row with an empty row collection resets the index and disables
                        // the connect button.
                        m_intRowIndex = -1;
                        setConnectButtonState(this.imgButtonConnectNetwork, (int)ConnectNetworkLabelIndex.ConnectNetwork, ZMConnectState.Disabled);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIFuncLib.ActiveBugsHandler.Log(ex, false);
            }

        }

        #endregion
    }
}
