/*
 * Handles the Add, Edit and View profile commands for the network that a grid context menu or grid
 * selection points at. Each handler first checks that the network type is WLAN, GPRS, EDGE, UMTS
 * or DIALUP and stops network scanning. It then builds a new Profile or loads an existing one and
 * opens it in the main form's CreateProfileDialog, which returns the possibly replaced profile and
 * the added and forcestd flags through ref parameters. Add and Edit then save the profile into
 * ProfilesRootPath/UserDefined/<type>, set or unset it as the standard profile for that type,
 * notify the main form and refresh the grid. The View handlers only show the dialog and restart
 * scanning. Add, Edit and the context-menu View read m_contextNetworkType and
 * m_contextNetworkName, while OnViewProfilePropertieClick reads m_selectedNetworkType and
 * m_selectedNetworkName.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;


namespace CyreZo
{
    public partial class FrmConnectivity : MDIClientForm
    {
        #region Add Profile operations


        /// <summary>
        /// Creates a profile for the network under the context menu. WLAN, EDGE, GPRS and UMTS
        /// build a fresh profile object named with a prefix plus the network name and pass it
        /// through the dialog. DIALUP is handed to createDialUpProfile. Any exception is logged by
        /// the outer catch rather than rethrown, so the menu click does not fail outward.
        /// </summary>
        void OnAddProfileMenuClick(object sender, EventArgs e)
        {
            // Outcome flag read by the finally block. It starts true and is cleared only when the
            // dialog or createDialUpProfile returns false, so a cancelled dialog skips the grid
            // refresh.
            bool ret = true;
            Profile newprofile = null;
            // Set by the dialog through ref. When it comes back true, the save, standard-profile
            // and notify steps are skipped for that profile.
            bool added = false;
            // Set by the dialog through ref. True registers the saved file as the standard profile
            // for its network type; false unregisters it.
            bool forcestd = true;
            // Service provider taken from the scanned WLAN network's extension. It is copied into
            // the new profile only when it is not blank.
            string paramstandard = "";

            try
            {
                // Only these five types have a profile flow. For any other type the method does
                // nothing, not even stopping the scan.
                if (m_contextNetworkType == NetworkType.WLAN             ||
                    m_contextNetworkType == NetworkType.GPRS             ||
                    m_contextNetworkType == NetworkType.EDGE            ||
                    m_contextNetworkType == NetworkType.UMTS            ||
                    m_contextNetworkType == NetworkType.DIALUP 
                   )
                {
                    // Inner try, so the finally can refresh the grid before the outer catch logs
                    // an error.
                    try
                    {
                        GUIContext.NetworkHandler.StopScanning();

                        // Exactly one case runs per call. Every case ends with break, so the flags
                        // keep their initial values until that case sets them.
                        switch (m_contextNetworkType)
                        {
                            case NetworkType.WLAN:
                                // A WLAN profile is pre-filled with the service provider and with
                                // the network name as SSID, and it receives a profile order number
                                // after the dialog.
                                newprofile = new WLANProfile();
                                try
                                {
                                    // The network is cast to WLANNetwork to test the extension and
                                    // to NetworkExtension1 to read it. If either cast throws, the
                                    // catch below absorbs the exception and paramstandard stays
                                    // empty.
                                    if(((WLANNetwork)m_contextNetwork).Extension != null)
                                            paramstandard = ((NetworkExtension1)m_contextNetwork.Extension).ServiceProvider;
                                }
                                catch (Exception err)
                                {
                                    // The exception object is discarded. A missing or differently
                                    // typed extension therefore only leaves the service provider
                                    // empty and does not stop the profile from being created.
                                    err.ToString();
                                }
                                // Example: a network named Office gives the profile name
                                // ZMWLAN_Office. Unless the dialog changes the name, this later
                                // becomes the file name ZMWLAN_Office.xml.
                                newprofile.Name = "ZMWLAN_" + m_contextNetworkName;
                                newprofile.Extension = new ProfileExtension1();
                                // A blank or whitespace-only provider becomes the empty string.
                                // For example, "  " trims to "", so ServiceProvider is set to ""
                                // instead of keeping the spaces.
                                if (paramstandard.Trim() != "")
                                    ((ProfileExtension1)newprofile.Extension).ServiceProvider = paramstandard;
                                else 
                                    ((ProfileExtension1)newprofile.Extension).ServiceProvider = "";
                                    
                                ((WLANProfile)newprofile).GeneralInformation.SSID = m_contextNetworkName;
                                ((WLANProfile)newprofile).IsLocationProfile = false;
                                // Both flags are set right before the dialog call, so the dialog
                                // starts from not-added and force-standard.
                                added = false;
                                forcestd = true;
                                // The dialog may replace newprofile through ref. A false return
                                // counts as a cancel: ret is cleared and nothing is saved.
                                if (GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.New, NetworkType.WLAN, ref newprofile, ref added, ref forcestd))
                                {
                                    // When the dialog reports the profile as already added,
                                    // nothing is written, ordered or notified here.
                                    if (!added)
                                    {

                                        // GetMaxProfileOrderNo is called just before the field
                                        // maxProfileOrderNo is pre-incremented and assigned. If
                                        // the field holds 4, the new WLAN profile gets order 5 and
                                        // the field is left at 5. In this handler only the WLAN
                                        // case assigns an order number.
                                        GetMaxProfileOrderNo();
                                        ((WLANProfile)newprofile).ProfileOrderNo = ++maxProfileOrderNo;
                                        // Saved into ProfilesRootPath/UserDefined/WLAN, where the
                                        // folder name is the enum name. The steps below address
                                        // the file as the profile's Name plus .xml in that folder,
                                        // so they use the name as it stands after the dialog.
                                        GUIContext.DataHandler.ProfilesMgr.SaveProfile(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.WLAN.ToString()), newprofile, true);
                                        // The same path is registered as the standard WLAN profile
                                        // under the UserDefined group, or unregistered when the
                                        // dialog returned forcestd as false.
                                        if (forcestd)
                                            GUIContext.DataHandler.ProfilesMgr.setStdProfile(NetworkType.WLAN.ToString(), Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.WLAN.ToString()), newprofile.Name + ".xml"), "UserDefined");
                                        else
                                            GUIContext.DataHandler.ProfilesMgr.unsetStdProfile(NetworkType.WLAN.ToString(), Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.WLAN.ToString()), newprofile.Name + ".xml"));
                                        // Worked path: with root R and name ZMWLAN_Office this is
                                        // R/UserDefined/WLAN/ZMWLAN_Office.xml, using the
                                        // platform's directory separator.
                                        string profilefile = Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.WLAN.ToString()), newprofile.Name + ".xml");
                                        // The old and new path arguments are the same file, since
                                        // a newly added profile has no earlier location.
                                        GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.New, profilefile, profilefile, newprofile);
                                    }
                                }
                                else
                                    ret = false;

                                // Ends the WLAN case. The finally block then refreshes the grid if
                                // ret is still true.
                                break;

                            case NetworkType.DIALUP:
                                 // Dial-up creation is handled entirely by createDialUpProfile.
                                 // Its boolean becomes ret, so a false result suppresses the grid
                                 // refresh.
                                 if (createDialUpProfile())
                                    ret = true;
                                 else
                                    ret = false;
                                break;
                            case NetworkType.EDGE:
                                // EDGE uses the Gen25NetworkProfile class, like GPRS, but the
                                // ZMDIAL_ name prefix, like UMTS. Its file is still saved in its
                                // own EDGE folder.
                                newprofile = new Gen25NetworkProfile();
                                newprofile.Name = "ZMDIAL_" + m_contextNetworkName;
                                // An Extension is created only when the constructor left none, and
                                // it starts with an empty service provider. Unlike WLAN, nothing
                                // is copied from the network.
                                if (newprofile.Extension == null)
                                {
                                    newprofile.Extension = new ProfileExtension1();
                                    ((ProfileExtension1)newprofile.Extension).ServiceProvider = "";
                                }
                                added = false;
                                forcestd = true;
                                // Same dialog contract as WLAN: a false return clears ret, and the
                                // flags come back through ref.
                                if (GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.New, NetworkType.EDGE, ref newprofile, ref added, ref forcestd))
                                {
                                    if (!added)
                                    {
                                        // EDGE profiles get no profile order number. The rest
                                        // follows the WLAN save, standard-profile and notify
                                        // sequence, using the EDGE folder.
                                        GUIContext.DataHandler.ProfilesMgr.SaveProfile(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.EDGE.ToString()), newprofile, true);
                                        // The literal "EDGE" matches NetworkType.EDGE.ToString(),
                                        // the form of key the WLAN case passes.
                                        if (forcestd)
                                            GUIContext.DataHandler.ProfilesMgr.setStdProfile("EDGE", Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.EDGE.ToString()), newprofile.Name + ".xml"), "UserDefined");
                                        else
                                            GUIContext.DataHandler.ProfilesMgr.unsetStdProfile("EDGE", Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.EDGE.ToString()), newprofile.Name + ".xml"));
                                        // For a network named Net this is
                                        // R/UserDefined/EDGE/ZMDIAL_Net.xml.
                                        string profilefile = Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.EDGE.ToString()), newprofile.Name + ".xml");
                                        GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.New, profilefile, profilefile, newprofile);
                                    }
                                }
                                else
                                    ret = false;
                                break;
                            case NetworkType.GPRS:
                                newprofile = new Gen25NetworkProfile();
                                // GPRS shares the Gen25NetworkProfile class with EDGE but is named
                                // ZMGen25_ plus the network name, for example ZMGen25_Net.
                                newprofile.Name = "ZMGen25_" + m_contextNetworkName;
                                if (newprofile.Extension == null)
                                {
                                    newprofile.Extension = new ProfileExtension1();
                                    ((ProfileExtension1)newprofile.Extension).ServiceProvider = "";
                                }
                                added = false;
                                forcestd = true;
                                if (GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.New, NetworkType.GPRS, ref newprofile, ref added, ref forcestd))
                                {
                                    if (!added)
                                    {
                                        // Saved into UserDefined/GPRS, then registered or
                                        // unregistered as the GPRS standard profile depending on
                                        // forcestd.
                                        GUIContext.DataHandler.ProfilesMgr.SaveProfile(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.GPRS.ToString()), newprofile, true);
                                        if (forcestd)
                                            GUIContext.DataHandler.ProfilesMgr.setStdProfile("GPRS", Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.GPRS.ToString()), newprofile.Name + ".xml"), "UserDefined");
                                        else
                                            GUIContext.DataHandler.ProfilesMgr.unsetStdProfile("GPRS", Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.GPRS.ToString()), newprofile.Name + ".xml"));
                                        string profilefile = Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.GPRS.ToString()), newprofile.Name + ".xml");
                                        GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.New, profilefile, profilefile, newprofile);
                                    }
                                }
                                else
                                    ret = false;
                                break;
                            case NetworkType.UMTS:
                                // UMTS uses Gen3NetworkProfile. The ZMDIAL_ prefix matches EDGE,
                                // but the file is kept apart in the UMTS folder.
                                newprofile = new Gen3NetworkProfile();
                                newprofile.Name = "ZMDIAL_" + m_contextNetworkName;
                                if (newprofile.Extension == null)
                                {
                                    newprofile.Extension = new ProfileExtension1();
                                    ((ProfileExtension1)newprofile.Extension).ServiceProvider = "";
                                }
                                added = false;
                                forcestd = true;
                                if (GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.New, NetworkType.UMTS, ref newprofile, ref added, ref forcestd))
                                {
                                    if (!added)
                                    {
                                        // Saved into UserDefined/UMTS, then registered or
                                        // unregistered as the UMTS standard profile depending on
                                        // forcestd.
                                        GUIContext.DataHandler.ProfilesMgr.SaveProfile(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.UMTS.ToString()), newprofile, true);
                                        if (forcestd)
                                            GUIContext.DataHandler.ProfilesMgr.setStdProfile("UMTS", Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.UMTS.ToString()), newprofile.Name + ".xml"), "UserDefined");
                                        else
                                            GUIContext.DataHandler.ProfilesMgr.unsetStdProfile("UMTS", Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.UMTS.ToString()), newprofile.Name + ".xml"));
                                        string profilefile = Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.UMTS.ToString()), newprofile.Name + ".xml");
                                        GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.New, profilefile, profilefile, newprofile);
                                    }
                                }
                                else
                                    ret = false;
                                break;
                            default:
                                break;
                        }

                    }
                    finally
                    {
                        // Runs even when an exception escapes the switch. Because ret is still
                        // true in that case, the grid is refreshed before the outer catch logs the
                        // error.
                        if (ret)
                        {
                            OnRefreshGridInfo(false);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Errors from any step, including the dialog and SaveProfile, are logged under the
                // CyreZo tag and not rethrown.
                GUIContext.AppBugsHandler.Log(err, "CyreZo");
            }

        }


        #endregion

        #region Edit profile operations


        /// <summary>
        /// Edits the existing profile for the network under the context menu. WLAN and DIALUP find
        /// the profile by network name through getWLANProfile and getDIALUPProfileExist. EDGE, GPRS
        /// and UMTS instead load whichever file getStdProfile names for the type, so the network
        /// name plays no part there. A confirmed dialog rewrites the profile into the UserDefined
        /// folder; a missing profile opens nothing.
        /// </summary>
        void OnEditProfileMenuClick(object sender, EventArgs e)
        {
            // Starts true, so a missing profile or an empty standard-profile path still leads to
            // the refresh at the end. It is cleared when the dialog returns false, or, for UMTS,
            // when the load returns null.
            bool ret = true;
            Profile newprofile = null;
            bool added = false;
            bool forcestd = true;
            string paramstandard = "";

            try
            {
                if (m_contextNetworkType == NetworkType.WLAN ||
                    m_contextNetworkType == NetworkType.GPRS ||
                    m_contextNetworkType == NetworkType.EDGE ||
                    m_contextNetworkType == NetworkType.UMTS ||
                    m_contextNetworkType == NetworkType.DIALUP
                   )
                {
                    // No try/finally surrounds this switch, so an exception skips the refresh and
                    // goes straight to the logging catch.
                    GUIContext.NetworkHandler.StopScanning();
                    switch (m_contextNetworkType)
                    {
                        case NetworkType.WLAN:
                            // A null result ends the case without a dialog, and ret stays true.
                            newprofile = getWLANProfile(m_contextNetworkName);
                            if (newprofile != null)
                            {
                                added = false;
                                forcestd = true;
                                // Edit mode: the dialog works on the loaded object and may return
                                // a different one through ref.
                                if (GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.Edit, NetworkType.WLAN, ref  newprofile, ref added, ref forcestd))
                                {
                                    // Written into UserDefined/WLAN under the profile's current
                                    // Name, so a name changed in the dialog produces a file with
                                    // the new name. The added flag is not read on the edit path.
                                    GUIContext.DataHandler.ProfilesMgr.SaveProfile(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.WLAN.ToString()), newprofile, true);
                                    if (forcestd)
                                        GUIContext.DataHandler.ProfilesMgr.setStdProfile(NetworkType.WLAN.ToString(), Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.WLAN.ToString()), newprofile.Name + ".xml"), "UserDefined");
                                    else
                                        GUIContext.DataHandler.ProfilesMgr.unsetStdProfile(NetworkType.WLAN.ToString(), Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.WLAN.ToString()), newprofile.Name + ".xml"));
                                    string profilefile = Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.WLAN.ToString()), newprofile.Name + ".xml");
                                    GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.New, profilefile, profilefile, newprofile);
                                }
                                else
                                    ret = false;
                            }
                            break;
                        case NetworkType.DIALUP:
                            // Looks up the dial-up profile by network name. The same save,
                            // standard-profile and notify sequence as WLAN follows, using the
                            // DIALUP folder.
                            newprofile = getDIALUPProfileExist(m_contextNetworkName);
                            if (newprofile != null)
                            {
                                added = false;
                                forcestd = true;
                                if (GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.Edit, NetworkType.DIALUP, ref  newprofile, ref added, ref forcestd))
                                {
                                    GUIContext.DataHandler.ProfilesMgr.SaveProfile(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.DIALUP.ToString()), newprofile, true);
                                    if (forcestd)
                                        GUIContext.DataHandler.ProfilesMgr.setStdProfile(NetworkType.DIALUP .ToString(), Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.DIALUP.ToString()), newprofile.Name + ".xml"), "UserDefined");
                                    else
                                        GUIContext.DataHandler.ProfilesMgr.unsetStdProfile(NetworkType.DIALUP.ToString(), Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.DIALUP.ToString()), newprofile.Name + ".xml"));
                                    string profilefile = Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.DIALUP.ToString()), newprofile.Name + ".xml");
                                    GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.New, profilefile, profilefile, newprofile);
                                }
                                else
                                    ret = false;
                            }
                            break;
                        case NetworkType.EDGE:
                            // The code treats an empty result as no standard EDGE profile: no
                            // dialog opens and ret stays true.
                            paramstandard = GUIContext.DataHandler.ProfilesMgr.getStdProfile(NetworkType.EDGE.ToString());
                            if (paramstandard != "")
                            {
                                // Loaded as Gen25NetworkProfile from the standard path. The save
                                // below targets UserDefined/EDGE/<Name>.xml, whichever folder
                                // paramstandard pointed into.
                                newprofile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(paramstandard, typeof(Gen25NetworkProfile));
                                if (newprofile != null)
                                {
                                    added = false;
                                    forcestd = true;
                                    if (GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.Edit, NetworkType.EDGE, ref newprofile, ref added, ref forcestd))
                                    {
                                        // Overwrite is requested with the final true argument, as
                                        // in every save in this handler.
                                        GUIContext.DataHandler.ProfilesMgr.SaveProfile(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.EDGE.ToString()), newprofile, true);
                                        if (forcestd)
                                            GUIContext.DataHandler.ProfilesMgr.setStdProfile("EDGE", Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.EDGE.ToString()), newprofile.Name + ".xml"), "UserDefined");
                                        else
                                            GUIContext.DataHandler.ProfilesMgr.unsetStdProfile("EDGE", Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.EDGE.ToString()), newprofile.Name + ".xml"));
                                        string profilefile = Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.EDGE.ToString()), newprofile.Name + ".xml");
                                        // The EDGE, GPRS and UMTS edits notify with
                                        // UserAction.Edit.
                                        GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.Edit, profilefile, profilefile, newprofile);
                                    }
                                    else
                                        ret = false;
                                }
                            }
                            break;
                        case NetworkType.GPRS:
                            // GPRS edits its own standard profile, also loaded as
                            // Gen25NetworkProfile.
                            paramstandard = GUIContext.DataHandler.ProfilesMgr.getStdProfile(NetworkType.GPRS.ToString());
                            if (paramstandard != "")
                            {
                                newprofile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(paramstandard, typeof(Gen25NetworkProfile));
                                if (newprofile != null)
                                {
                                    added = false;
                                    forcestd = true;
                                    if (GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.Edit, NetworkType.GPRS, ref newprofile, ref added, ref forcestd))
                                    {
                                        GUIContext.DataHandler.ProfilesMgr.SaveProfile(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.GPRS.ToString()), newprofile, true);
                                        if (forcestd)
                                            GUIContext.DataHandler.ProfilesMgr.setStdProfile("GPRS", Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.GPRS.ToString()), newprofile.Name + ".xml"), "UserDefined");
                                        else
                                            GUIContext.DataHandler.ProfilesMgr.unsetStdProfile("GPRS", Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.GPRS.ToString()), newprofile.Name + ".xml"));
                                        string profilefile = Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.GPRS.ToString()), newprofile.Name + ".xml");
                                        GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.Edit, profilefile, profilefile, newprofile);
                                    }
                                    else
                                        ret = false;
                                }
                            }
                            break;
                        case NetworkType.UMTS:
                            // UMTS edits its standard profile, loaded as Gen3NetworkProfile.
                            paramstandard = GUIContext.DataHandler.ProfilesMgr.getStdProfile(NetworkType.UMTS.ToString());
                            if (paramstandard != "")
                            {
                                newprofile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(paramstandard, typeof(Gen3NetworkProfile));
                                // In this case the else below belongs to the null check. A failed
                                // load clears ret, while a dialog that returns false leaves ret
                                // true and skips the save.
                                if (newprofile != null)
                                {
                                    // The flags are not set here. They still hold their initial
                                    // false and true because only one case runs per call.
                                    if (GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.Edit, NetworkType.UMTS, ref newprofile, ref added, ref forcestd))
                                    {
                                        GUIContext.DataHandler.ProfilesMgr.SaveProfile(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.UMTS.ToString()), newprofile, true);
                                        if (forcestd)
                                            GUIContext.DataHandler.ProfilesMgr.setStdProfile("UMTS", Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.UMTS.ToString()), newprofile.Name + ".xml"), "UserDefined");
                                        else
                                            GUIContext.DataHandler.ProfilesMgr.unsetStdProfile("UMTS", Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.UMTS.ToString()), newprofile.Name + ".xml"));
                                        string profilefile = Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), NetworkType.UMTS.ToString()), newprofile.Name + ".xml");
                                        GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.Edit, profilefile, profilefile, newprofile);
                                    }
                                }
                                else
                                    ret = false;
                            }
                            break;
                        default:
                            break;
                    }

                    // Refresh runs whenever ret is still true. With no bookmarked network the full
                    // grid is reloaded; otherwise only the bookmarked network type is refreshed
                    // through refershBookMarkNetwork.
                    if (ret)
                    {
                        if (GUIContext.NetworkHandler.CurrentBookMarkNetwork == NetworkType.None)
                            OnRefreshGridInfo(false);
                        else
                            refershBookMarkNetwork(GUIContext.NetworkHandler.CurrentBookMarkNetwork);
                    }
                }
            }
            catch (Exception err)
            {
                GUIContext.AppBugsHandler.Log(err, "CyreZo");
            }


        }


        #endregion

        #region View profile operations

        /// <summary>
        /// Shows the profile of the context-menu network read-only. It uses the same lookup as
        /// Edit, but the dialog runs in View mode, its result is ignored and nothing is saved.
        /// Scanning is stopped for the dialog and restarted in the finally block, even when the
        /// lookup or dialog throws.
        /// </summary>
        void OnViewProfileMenuClick(object sender, EventArgs e)
        {

            Profile newprofile = null;
            bool added = false;
            // These flags exist only to fill the dialog's ref parameters. Their values after the
            // call are not used.
            bool forcestd = true;
            string paramstandard = "";

            try
            {
                if (m_contextNetworkType == NetworkType.WLAN ||
                    m_contextNetworkType == NetworkType.GPRS ||
                    m_contextNetworkType == NetworkType.EDGE ||
                    m_contextNetworkType == NetworkType.UMTS ||
                    m_contextNetworkType == NetworkType.DIALUP
                   )
                {
                    try
                    {
                        GUIContext.NetworkHandler.StopScanning();
                        switch (m_contextNetworkType)
                        {
                            case NetworkType.WLAN:
                                // Same lookup by network name as Edit. A null result shows
                                // nothing.
                                newprofile = getWLANProfile(m_contextNetworkName);

                                if (newprofile != null)
                                {
                                    added = false;
                                    forcestd = true;
                                    // The dialog's boolean result is ignored in View mode.
                                    GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.View, NetworkType.WLAN, ref  newprofile, ref added, ref forcestd);

                                }
                                break;
                            case NetworkType.DIALUP:
                                newprofile = getDIALUPProfileExist(m_contextNetworkName);

                                if (newprofile != null)
                                {
                                    added = false;
                                    forcestd = true;
                                    GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.View, NetworkType.DIALUP, ref  newprofile, ref added, ref forcestd);

                                }
                                break;
                            case NetworkType.EDGE:
                                // An empty standard-profile path shows nothing for EDGE.
                                paramstandard = GUIContext.DataHandler.ProfilesMgr.getStdProfile(NetworkType.EDGE.ToString());
                                if (paramstandard != "")
                                {
                                    newprofile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(paramstandard, typeof(Gen25NetworkProfile));
                                    if (newprofile != null)
                                    {
                                        added = false;
                                        forcestd = true;
                                        GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.View, NetworkType.EDGE, ref newprofile, ref added, ref forcestd);
                                    }
                                }
                                break;
                            case NetworkType.GPRS:
                                // GPRS shows its standard profile, loaded as Gen25NetworkProfile.
                                paramstandard = GUIContext.DataHandler.ProfilesMgr.getStdProfile(NetworkType.GPRS.ToString());
                                if (paramstandard != "")
                                {
                                    newprofile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(paramstandard, typeof(Gen25NetworkProfile));
                                    if (newprofile != null)
                                    {
                                        added = false;
                                        forcestd = true;
                                        GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.View, NetworkType.GPRS, ref newprofile, ref added, ref forcestd);
                                    }
                                }
                                break;
                            case NetworkType.UMTS:
                                // UMTS shows its standard profile, loaded as Gen3NetworkProfile.
                                paramstandard = GUIContext.DataHandler.ProfilesMgr.getStdProfile(NetworkType.UMTS.ToString());
                                if (paramstandard != "")
                                {
                                    newprofile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(paramstandard, typeof(Gen3NetworkProfile));
                                    if (newprofile != null)
                                    {
                                        // The flags are passed without being set here, so they
                                        // still hold their initial values.
                                        GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.View, NetworkType.UMTS, ref newprofile, ref added, ref forcestd);
                                    }
                                }
                                break;
                            default:
                                break;
                        }

                    }
                    finally
                    {
                        // Runs on every path through the switch, including a missing profile or an
                        // exception, before the outer catch logs the error.
                        GUIContext.NetworkHandler.StartScanning();
                    }

                }
            }
            catch (Exception err)
            {
                GUIContext.AppBugsHandler.Log(err, "CyreZo");
            }

        }

        /// <summary>
        /// Read-only display like OnViewProfileMenuClick, driven by m_selectedNetworkType and
        /// m_selectedNetworkName, and reporting whether anything was shown. It returns true once a
        /// profile was found and the dialog call returned, whatever the dialog itself returned. It
        /// returns false for an unlisted type, a missing profile, an empty standard-profile path,
        /// or an exception thrown before ret is set.
        /// </summary>
        bool OnViewProfilePropertieClick(object sender, EventArgs e)
        {

            // Starts false and is set only after a dialog call returns, so a lookup or dialog that
            // throws leaves it false.
            bool ret = false;
            Profile newprofile = null;
            bool added = false;
            bool forcestd = true;
            string paramstandard = "";

            try
            {
                // Types outside these five return false without stopping or restarting the scan.
                if (m_selectedNetworkType == NetworkType.WLAN ||
                    m_selectedNetworkType == NetworkType.GPRS ||
                    m_selectedNetworkType == NetworkType.EDGE ||
                    m_selectedNetworkType == NetworkType.UMTS ||
                    m_selectedNetworkType == NetworkType.DIALUP
                   )
                {
                    try
                    {
                        GUIContext.NetworkHandler.StopScanning();

                        switch (m_selectedNetworkType)
                        {
                            case NetworkType.WLAN:
                                // Looks up the WLAN profile by the selected network's name rather
                                // than the context-menu name.
                                newprofile = getWLANProfile(m_selectedNetworkName);

                                if (newprofile != null)
                                {
                                    added = false;
                                    forcestd = true;
                                    GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.View, NetworkType.WLAN, ref  newprofile, ref added, ref forcestd);
                                    // Set after the dialog returns; the dialog's own result is not
                                    // consulted.
                                    ret = true;
                                }
                                break;
                            case NetworkType.DIALUP:
                                // Looks up the dial-up profile by the selected network's name.
                                newprofile = getDIALUPProfileExist(m_selectedNetworkName);

                                if (newprofile != null)
                                {
                                    added = false;
                                    forcestd = true;
                                    GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.View, NetworkType.DIALUP, ref  newprofile, ref added, ref forcestd);
                                    ret = true;
                                }
                                break;
                            case NetworkType.EDGE:
                                // As in the other handlers, an empty standard EDGE path leaves ret
                                // false and shows nothing.
                                paramstandard = GUIContext.DataHandler.ProfilesMgr.getStdProfile(NetworkType.EDGE.ToString());
                                if (paramstandard != "")
                                {
                                    newprofile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(paramstandard, typeof(Gen25NetworkProfile));
                                    if (newprofile != null)
                                    {
                                        added = false;
                                        forcestd = true;
                                        GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.View, NetworkType.EDGE, ref newprofile, ref added, ref forcestd);
                                        ret = true;
                                    }
                                }
                                break;
                            case NetworkType.GPRS:
                                // An empty standard GPRS path leaves ret false and shows nothing.
                                paramstandard = GUIContext.DataHandler.ProfilesMgr.getStdProfile(NetworkType.GPRS.ToString());
                                if (paramstandard != "")
                                {
                                    newprofile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(paramstandard, typeof(Gen25NetworkProfile));
                                    if (newprofile != null)
                                    {
                                        added = false;
                                        forcestd = true;
                                        GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.View, NetworkType.GPRS, ref newprofile, ref added, ref forcestd);
                                        ret = true;
                                    }
                                }
                                break;
                            case NetworkType.UMTS:
                                // An empty standard UMTS path leaves ret false and shows nothing.
                                paramstandard = GUIContext.DataHandler.ProfilesMgr.getStdProfile(NetworkType.UMTS.ToString());
                                if (paramstandard != "")
                                {
                                    newprofile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(paramstandard, typeof(Gen3NetworkProfile));
                                    if (newprofile != null)
                                    {
                                        // The flags are passed without being set here; they still
                                        // hold their initial false and true.
                                        GUIContext.Instance.MainForm.CreateProfileDialog(UserAction.View, NetworkType.UMTS, ref newprofile, ref added, ref forcestd);
                                        ret = true;
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    finally
                    {
                        // Restarts scanning whether or not a profile was found or an exception
                        // escaped.
                        GUIContext.NetworkHandler.StartScanning();
                    }
                }
            }
            catch (Exception err)
            {
                GUIContext.AppBugsHandler.Log(err, "CyreZo");
            }

            // Also reached after the catch logs an error, returning whatever ret held at that
            // point.
            return ret;
        }




        #endregion
    }
}
