/*
 * Turns the network the user picked in the connections grid into a connection attempt.
 * getContextNetworkType copies a grid row's network kind and dial-up details into context fields.
 * connectViaPlugin is the entry point: it checks the selection, disables the grid and buttons, and
 * pauses scanning while connect runs. connect finds a stored profile for the chosen network type,
 * or builds one and may prompt the user. It then hands the profile to the main form's
 * ConnectViaPlugin. The m_selected* fields are read throughout. getProfiles loads profile XML
 * files from the PreDefined and UserDefined folders under the profiles root, for the WLAN path
 * that has no network name.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

namespace CyreZo
{
	public partial class FrmConnectivity : MDIClientForm
    {
        /// <summary>
        /// Fills the m_context* fields from the row's OriginalValue cells. The six dial-up strings
        /// are cleared first, so a non-dial-up row ends with them empty. The dial-up name, country
        /// code and area code are only assigned, never cleared, so they keep earlier values unless
        /// a dial-up row with an extension is read.
        /// </summary>
        private void getContextNetworkType(UltraGridRow dr)
        {
            try
            {
                m_contextDialupServiceProvider = "";
                m_contextDialupUsername = "";
                m_contextDialupPassword = "";
                m_contextDialupDomain = "";
                m_contextDialupPrefix = "";
                m_contextDialupSuffix = "";
                // When the NetworkName cell is null, m_contextNetworkName keeps whatever value it
                // held before.
                if (dr.Cells["NetworkName"].OriginalValue != null)
                    m_contextNetworkName = dr.Cells["NetworkName"].OriginalValue.ToString();

                // The whole if/else-if chain below is the body of this null check. The final else
                // pairs with this if, so a null NetworkRef also gives NetworkType.None.
                if (dr.Cells["NetworkRef"].OriginalValue != null) 
                
                if (dr.Cells["NetworkRef"].OriginalValue as WLANNetwork != null)
                    m_contextNetworkType = NetworkType.WLAN;              
                else if (dr.Cells["NetworkRef"].OriginalValue as LANNetwork != null)
                    m_contextNetworkType = NetworkType.LAN;
                else if (dr.Cells["NetworkRef"].OriginalValue as Gen25Network != null)
                    m_contextNetworkType = ((Network)(Gen25Network)dr.Cells["NetworkRef"].OriginalValue).TypeOfNetwork;
                else if (dr.Cells["NetworkRef"].OriginalValue as Gen3Network != null)
                    m_contextNetworkType = ((Network)(Gen3Network)dr.Cells["NetworkRef"].OriginalValue).TypeOfNetwork;
                else if (dr.Cells["NetworkRef"].OriginalValue as DialupNetwork != null)
                {
                    // A dial-up network sets the type from its own TypeOfNetwork, then also fills
                    // the dial-up context fields when it carries an extension.
                    m_contextNetworkType = ((Network)(DialupNetwork)dr.Cells["NetworkRef"].OriginalValue).TypeOfNetwork;

                    // The extension is cast to NetworkExtension1. If it is another type, the cast
                    // throws and the catch below runs, leaving only the fields assigned before the
                    // failure.
                    if (((Network)(DialupNetwork)dr.Cells["NetworkRef"].OriginalValue).Extension != null)
                    {
                        m_contextDialupName = ((NetworkExtension1)((Network)(DialupNetwork)dr.Cells["NetworkRef"].OriginalValue).Extension).Parm1;
                        m_contextDialupServiceProvider = ((NetworkExtension1)((Network)(DialupNetwork)dr.Cells["NetworkRef"].OriginalValue).Extension).ServiceProvider;
                        m_contextDialupUsername = ((NetworkExtension1)((Network)(DialupNetwork)dr.Cells["NetworkRef"].OriginalValue).Extension).UserName;
                        m_contextDialupPassword = ((NetworkExtension1)((Network)(DialupNetwork)dr.Cells["NetworkRef"].OriginalValue).Extension).PassWord;
                        m_contextDialupDomain = ((NetworkExtension1)((Network)(DialupNetwork)dr.Cells["NetworkRef"].OriginalValue).Extension).Domain;
                        m_contextDialupPrefix = ((NetworkExtension1)((Network)(DialupNetwork)dr.Cells["NetworkRef"].OriginalValue).Extension).Prefix;
                        m_contextDialupSuffix = ((NetworkExtension1)((Network)(DialupNetwork)dr.Cells["NetworkRef"].OriginalValue).Extension).Suffix;
                        m_contextDialupCountrycode = ((NetworkExtension1)((Network)(DialupNetwork)dr.Cells["NetworkRef"].OriginalValue).Extension).CountryCode;
                        m_contextDialupAreacode = ((NetworkExtension1)((Network)(DialupNetwork)dr.Cells["NetworkRef"].OriginalValue).Extension).AreaCode;
                    }
                }
                else
                    m_contextNetworkType = NetworkType.None;
                else
                    m_contextNetworkType = NetworkType.None; 
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. The caller sees the context fields exactly as
                // far as they were set before the exception.
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        /// <summary>
        /// Builds a new table with the input's schema and copies rows into it one by one. Each
        /// branch below imports the row, so the result holds the same rows as the input.
        /// </summary>
        private DataTable removeWLANRows(DataTable dtRedundantTable)
        {
            DataTable dtRemovedtable = null;

            try
            {
                // Clone copies columns and constraints but no rows. ImportRow then copies each row
                // with its values and row state into this empty table.
                dtRemovedtable = dtRedundantTable.Clone();
                Network networkRef;
                foreach (DataRow dr in dtRedundantTable.Rows)
                {
                    // The cast throws if a NetworkRef cell is not a Network, for example DBNull.
                    // That ends the loop, and the rows imported so far are returned.
                    networkRef = (Network)dr["NetworkRef"];

                    if (((NetworkType)(dr["NetworkType"])) == NetworkType.WLAN)
                    {
                        // True when the main form is connected over WLAN, or when it is
                        // associated. Both outcomes import the row, so WLAN rows are kept whatever
                        // the connection state.
                        if ((GUIContext.Instance.MainForm.IsConnected &&
                            GUIContext.Instance.MainForm.ConnectedNetwork == NetworkType.WLAN) || GUIContext.Instance.MainForm.IsAssociated)
                        {
                            dtRemovedtable.ImportRow(dr);
                        }
                        else
                        {
                            dtRemovedtable.ImportRow(dr);
                            continue;
                        }
                    }
                    else
                    {
                        dtRemovedtable.ImportRow(dr);
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the partly filled table is returned. If the
                // input is null, Clone throws first and the method returns null.
                GUIFuncLib.ActiveBugsHandler.Log(ex, false);
            }

            return dtRemovedtable;
        }

        /// <summary>
        /// Picks or builds a Profile for the given network type and passes it to the main form's
        /// ConnectViaPlugin. Types other than GPRS, EDGE, UMTS, WLAN and DIALUP do nothing. The
        /// method depends on m_selectedNetworkName, and for WLAN and DIALUP also on
        /// m_selectedNetwork.
        /// </summary>
        private void connect(NetworkType networktype)
        {
            Profile aProfile = null;

            Profile[] availableProfiles = null;


            // These two flags go by ref into CreateProfileDialog, which can change them. The
            // defaults mean that a new cellular profile is saved and is not one-time unless the
            // dialog says otherwise.
            bool oneTimeConnection = false;
            bool saveProfile = true;

            try
            {
                // GPRS and EDGE share the Gen25 profile class and the same flow. Only the lookup
                // of the existing default profile differs.
                if (NetworkType.GPRS == networktype || NetworkType.EDGE == networktype)
                {
                    GUIFuncLib.ActiveBugsHandler.TraceMessage("Trying to connect with " + networktype.ToString());
                    if (NetworkType.EDGE == networktype)
                        aProfile = getEDGEProfile();
                    else
                        aProfile = getGPRSProfile();

                    // No stored default exists, so a new profile is built with the selected
                    // network name as its service provider and shown to the user for completion.
                    if (aProfile == null)
                    {
                        GUIFuncLib.ActiveBugsHandler.TraceMessage("No Default profile found for " + networktype.ToString());

                        aProfile = new Gen25NetworkProfile();
                        // For EDGE this gives the name "ZMGEN25_EDGE". That name also becomes the
                        // XML file name when the profile is saved below.
                        aProfile.Name = "ZMGEN25_" + networktype.ToString();

                        GUIFuncLib.ActiveBugsHandler.TraceMessage("Trying to connect Gen25NetworkProfile  ");

                        // Both branches end with ServiceProvider set. The else creates the
                        // extension first in case the new profile has none.
                        if (aProfile.Extension != null)
                            ((ProfileExtension1)aProfile.Extension).ServiceProvider = m_selectedNetworkName;
                        else
                        {
                            aProfile.Extension = new ProfileExtension1();
                            ((ProfileExtension1)aProfile.Extension).ServiceProvider = m_selectedNetworkName;
                        }

                        // A false result from the dialog means nothing is saved and no connection
                        // is attempted. The dialog may replace aProfile and change both flags.
                        if (GUIContext.Instance.MainForm.CreateProfileDialog(networktype, ref aProfile, ref oneTimeConnection, ref saveProfile))
                        {
                            if (!oneTimeConnection)
                            {
                                // Saves under ProfilesRootPath\UserDefined\<type>. For EDGE with
                                // the default name, the file path built below is
                                // ...\UserDefined\EDGE\ZMGEN25_EDGE.xml.
                                GUIFuncLib.DataHandler.ProfilesMgr.SaveProfile(Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), networktype.ToString()), aProfile, true);

                                // saveProfile decides between registering this file as the
                                // standard profile for the network type and removing it from that
                                // role. The path is rebuilt the same way as the save folder plus
                                // Name + ".xml".
                                if (saveProfile)
                                    GUIFuncLib.DataHandler.ProfilesMgr.setStdProfile(networktype.ToString(), Path.Combine(Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), networktype.ToString()), aProfile.Name + ".xml"), "UserDefined");
                                else
                                    GUIFuncLib.DataHandler.ProfilesMgr.unsetStdProfile(networktype.ToString(), Path.Combine(Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), networktype.ToString()), aProfile.Name + ".xml"));


                                // The same path is passed as both old and new file name with
                                // UserAction.New, telling the main form about the newly saved
                                // profile.
                                string currentFileName = Path.Combine(Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), networktype.ToString()), aProfile.Name + ".xml");

                                GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.New, currentFileName, currentFileName, aProfile);
                            }
                            else if (aProfile.Extension != null)
                                ((ProfileExtension1)aProfile.Extension).OneTimeConnection = true;
                            else
                            {
                                // A one-time profile is not written to disk. It is only flagged
                                // OneTimeConnection on its extension, which is created here when
                                // missing.
                                aProfile.Extension = new ProfileExtension1();
                                ((ProfileExtension1)aProfile.Extension).OneTimeConnection = true;
                            }

                            GUIFuncLib.ActiveBugsHandler.TraceMessage("ConnectViaPlugin Profile :" + aProfile.Name + " Network : " + networktype.ToString());
                            // Reached for both saved and one-time profiles, always after the
                            // dialog returned true.
                            GUIContext.Instance.MainForm.ConnectViaPlugin(networktype, aProfile);
                        }
                    }
                    else if (aProfile != null)
                    {
                        // A stored default profile is used as is, with no dialog and no save.
                        GUIFuncLib.ActiveBugsHandler.TraceMessage("ConnectViaPlugin Existing Profile :" + aProfile.Name + " Network : " + networktype.ToString());
                        GUIContext.Instance.MainForm.ConnectViaPlugin(networktype, aProfile);
                    }
                    
                }
                
                else if (NetworkType.UMTS == networktype)
                {
                    // UMTS follows the same steps as GPRS/EDGE but uses Gen3NetworkProfile. A new
                    // profile is named, for example, "ZMGEN3_UMTS".
                    GUIFuncLib.ActiveBugsHandler.TraceMessage("Trying to connect with " + networktype.ToString());
                    aProfile = getUMTSProfile();
                    if (aProfile == null)
                    {
                        GUIFuncLib.ActiveBugsHandler.TraceMessage("No Default profile found for " + networktype.ToString());
                        // Unlike GPRS/EDGE, UMTS has a single lookup, getUMTSProfile, before
                        // falling back to a new profile.
                        aProfile = new Gen3NetworkProfile();
                        aProfile.Name = "ZMGEN3_" + networktype.ToString();

                        GUIFuncLib.ActiveBugsHandler.TraceMessage("Trying to connect Gen3NetworkProfile  ");

                        if (aProfile.Extension != null)
                            ((ProfileExtension1)aProfile.Extension).ServiceProvider = m_selectedNetworkName;
                        else
                        {
                            aProfile.Extension = new ProfileExtension1();
                            ((ProfileExtension1)aProfile.Extension).ServiceProvider = m_selectedNetworkName;
                        }

                        // As above, cancelling this dialog stops the UMTS attempt with nothing
                        // saved.
                        if (GUIContext.Instance.MainForm.CreateProfileDialog(networktype, ref aProfile, ref oneTimeConnection, ref saveProfile))
                        {
                            if (!oneTimeConnection)
                            {
                                GUIFuncLib.DataHandler.ProfilesMgr.SaveProfile(Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), networktype.ToString()), aProfile, true);

                                if (saveProfile)
                                    GUIFuncLib.DataHandler.ProfilesMgr.setStdProfile(networktype.ToString(), Path.Combine(Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), networktype.ToString()), aProfile.Name + ".xml"), "UserDefined");
                                else
                                    GUIFuncLib.DataHandler.ProfilesMgr.unsetStdProfile(networktype.ToString(), Path.Combine(Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), networktype.ToString()), aProfile.Name + ".xml"));


                                string currentFileName = Path.Combine(Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), networktype.ToString()), aProfile.Name + ".xml");

                                GUIContext.Instance.MainForm.NotifyProfileInfoUpdated(UserAction.New, currentFileName, currentFileName, aProfile);
                            }
                            else if (aProfile.Extension != null)
                                ((ProfileExtension1)aProfile.Extension).OneTimeConnection = true;
                            else
                            {
                                aProfile.Extension = new ProfileExtension1();
                                ((ProfileExtension1)aProfile.Extension).OneTimeConnection = true;
                            }

                            GUIFuncLib.ActiveBugsHandler.TraceMessage("ConnectViaPlugin Profile :" + aProfile.Name + " Network : " + networktype.ToString());
                            GUIContext.Instance.MainForm.ConnectViaPlugin(networktype, aProfile);
                        }
                    }
                    else if (aProfile != null)
                    {
                        GUIFuncLib.ActiveBugsHandler.TraceMessage("ConnectViaPlugin Existing Profile :" + aProfile.Name + " Network : " + networktype.ToString());
                        GUIContext.Instance.MainForm.ConnectViaPlugin(networktype, aProfile);
                    }
                }
                else if (NetworkType.WLAN == networktype)
                {
                    // A non-empty m_selectedNetworkName means a specific SSID was chosen. An empty
                    // name falls to the else branch, which tries all stored Intel WLAN profiles.
                    GUIFuncLib.ActiveBugsHandler.TraceMessage("Trying to connect with " + networktype.ToString());
                    if (m_selectedNetworkName != "")
                    {
                        { 
                            // Looks up a stored profile for this SSID. Only when none exists is a
                            // new profile configured from the scanned network's security settings.
                            aProfile = getWLANProfile(m_selectedNetworkName);
                            if (aProfile == null)
                            {
                                {
                                    aProfile = new WLANProfile();
                                    // For a network named "Cafe", the profile is named
                                    // "ZMWLAN_Cafe" and its ServiceProvider becomes "ZMOTC-Cafe".
                                    // The SSID is set to the plain name.
                                    aProfile.Name = "ZMWLAN_" + m_selectedNetworkName;


                                    if (aProfile.Extension != null)
                                        ((ProfileExtension1)aProfile.Extension).ServiceProvider = "ZMOTC-" + m_selectedNetworkName;
                                    else
                                    {
                                        aProfile.Extension = new ProfileExtension1();
                                        ((ProfileExtension1)aProfile.Extension).ServiceProvider = "ZMOTC-" + m_selectedNetworkName;
                                    }
                                    


                                    ((WLANProfile)aProfile).GeneralInformation.SSID = m_selectedNetworkName;
                                    ((WLANProfile)aProfile).IsLocationProfile = false;





                                    // The new profile is configured and connected only when the
                                    // selected object really is a WLANNetwork and the selected
                                    // type is WLAN. Otherwise this branch ends without any
                                    // connection attempt.
                                    if (m_selectedNetwork != null && m_selectedNetworkType == NetworkType.WLAN && m_selectedNetwork is WLANNetwork)
                                    {
                                        // An open network needs all three conditions: no
                                        // authentication, not secured and no encryption. All
                                        // security and key settings are then filled with
                                        // none/empty defaults, and the connection starts with no
                                        // dialog and no save.
                                        if (((WLANNetwork)m_selectedNetwork).AuthenticationMode == WLANAuthMode.NONE && !((WLANNetwork)m_selectedNetwork).IsSecured && ((WLANNetwork)m_selectedNetwork).DataEncryption == WLANDataEncr.NONE)
                                        {

                                            ((WLANProfile)aProfile).GeneralInformation.OpenLandingPage = false;
                                            ((WLANProfile)aProfile).GeneralInformation.TCPIPInformation = new TCPIPInfo();
                                            ((WLANProfile)aProfile).GeneralInformation.OperatingMode = ((WLANNetwork)m_selectedNetwork).OperatingMode;



                                            ((WLANProfile)aProfile).SecurityInformation = new WLANSecurityInfo();
                                            ((WLANProfile)aProfile).SecurityInformation.AuthenticationDetails = null;
                                            ((WLANProfile)aProfile).SecurityInformation.AuthenticationType = WLANAuthType.None;
                                            ((WLANProfile)aProfile).SecurityInformation.CiscoExtensionsEnabled = false;
                                            ((WLANProfile)aProfile).SecurityInformation.CiscoMixedCells = false;
                                            ((WLANProfile)aProfile).SecurityInformation.CiscoRadioSupport = false;
                                            ((WLANProfile)aProfile).SecurityInformation.DataEncryption = WLANDataEncr.NONE;
                                            ((WLANProfile)aProfile).SecurityInformation.Is8021xEnabled = false;
                                            ((WLANProfile)aProfile).SecurityInformation.NetworkAuthentication = WLANAuthMode.NONE;
                                            ((WLANProfile)aProfile).SecurityInformation.WPASecurityInformation = new WLANWPASecurityInfo();
                                            ((WLANProfile)aProfile).SecurityInformation.WPASecurityInformation.KeyValue = "";
                                            ((WLANProfile)aProfile).SecurityInformation.WPASecurityInformation.TypeOfKey = WLANKeyType.passphrase;

                                            ((WLANProfile)aProfile).EncryptionInformation = new WLANEncryptionInfo();
                                            ((WLANProfile)aProfile).EncryptionInformation.Key = "";
                                            ((WLANProfile)aProfile).EncryptionInformation.KeyIndex = WLANKeyIndex.index1;
                                            ((WLANProfile)aProfile).EncryptionInformation.KeySize = WLANKeySize.wepKeySize_64;
                                            ((WLANProfile)aProfile).EncryptionInformation.KeyType = WLANKeyType.passphrase;

                                            // The open-network profile is passed straight to the
                                            // plugin, and is not saved in this method.
                                            GUIFuncLib.ActiveBugsHandler.TraceMessage("ConnectViaPlugin Profile :" + aProfile.Name + " Network : " + networktype.ToString());

                                            GUIContext.Instance.MainForm.ConnectViaPlugin(networktype, aProfile);

                                        }
                                        else if (((WLANNetwork)m_selectedNetwork).DataEncryption == WLANDataEncr.WEP)
                                        {
                                            ((WLANProfile)aProfile).GeneralInformation.OpenLandingPage = false;
                                            ((WLANProfile)aProfile).GeneralInformation.TCPIPInformation = new TCPIPInfo();
                                            ((WLANProfile)aProfile).GeneralInformation.OperatingMode = ((WLANNetwork)m_selectedNetwork).OperatingMode;



                                            ((WLANProfile)aProfile).SecurityInformation = new WLANSecurityInfo();
                                            ((WLANProfile)aProfile).SecurityInformation.AuthenticationDetails = null;
                                            ((WLANProfile)aProfile).SecurityInformation.AuthenticationType = WLANAuthType.None;
                                            ((WLANProfile)aProfile).SecurityInformation.CiscoExtensionsEnabled = false;
                                            ((WLANProfile)aProfile).SecurityInformation.CiscoMixedCells = false;
                                            ((WLANProfile)aProfile).SecurityInformation.CiscoRadioSupport = false;
                                            ((WLANProfile)aProfile).SecurityInformation.DataEncryption = WLANDataEncr.WEP;
                                            ((WLANProfile)aProfile).SecurityInformation.Is8021xEnabled = false;
                                            ((WLANProfile)aProfile).SecurityInformation.NetworkAuthentication = WLANAuthMode.NONE;
                                            ((WLANProfile)aProfile).SecurityInformation.WPASecurityInformation = new WLANWPASecurityInfo();
                                            ((WLANProfile)aProfile).SecurityInformation.WPASecurityInformation.KeyValue = "";
                                            ((WLANProfile)aProfile).SecurityInformation.WPASecurityInformation.TypeOfKey = WLANKeyType.passphrase;

                                            ((WLANProfile)aProfile).EncryptionInformation = new WLANEncryptionInfo();
                                            ((WLANProfile)aProfile).EncryptionInformation.Key = "";
                                            ((WLANProfile)aProfile).EncryptionInformation.KeyIndex = WLANKeyIndex.index1;
                                            ((WLANProfile)aProfile).EncryptionInformation.KeySize = WLANKeySize.wepKeySize_64;
                                            ((WLANProfile)aProfile).EncryptionInformation.KeyType = WLANKeyType.passphrase;

                                            // The WEP path sets the same defaults except
                                            // DataEncryption = WEP. The empty key values are
                                            // placeholders overwritten from the WEP key dialog.
                                            FrmWepKey dlg = new FrmWepKey();
                                            // The dialog is made TopMost only when the
                                            // always-on-top preference is set, matching the main
                                            // window's behaviour.
                                            if (GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
                                                dlg.TopMost = true;

                                            dlg.ShowDialog(this);
                                            // Any result other than OK abandons the attempt
                                            // without connecting.
                                            if (dlg.DialogResult == DialogResult.OK)
                                            {
                                                // If reading the key values from the dialog throws,
                                                // the error is logged and the connection is still
                                                // attempted with the key fields set so far, at worst
                                                // the empty defaults.
                                                try
                                                {
                                                    ((WLANProfile)aProfile).EncryptionInformation.Key = dlg.WepKeyValue;
                                                    ((WLANProfile)aProfile).EncryptionInformation.KeyIndex = dlg.WepKeyIndex;
                                                    ((WLANProfile)aProfile).EncryptionInformation.KeySize = dlg.WepKeySize;
                                                    ((WLANProfile)aProfile).EncryptionInformation.KeyType = dlg.WepKeyType;
                                                }
                                                catch (Exception ex)
                                                {
                                                    GUIFuncLib.ActiveBugsHandler.Log(ex, false);
                                                }
                                                GUIFuncLib.ActiveBugsHandler.TraceMessage("ConnectViaPlugin Profile :" + aProfile.Name + " Network : " + networktype.ToString());

                                                GUIContext.Instance.MainForm.ConnectViaPlugin(networktype, aProfile);
                                            }
                                        }
                                        else
                                        {
                                            // Any other security setup, such as WPA, goes to the
                                            // full profile dialog preset as one-time and not
                                            // saved. This branch never saves the profile itself,
                                            // whatever flags the dialog returns.
                                            oneTimeConnection = true;
                                            saveProfile = false;

                                            if (GUIContext.Instance.MainForm.CreateProfileDialog(NetworkType.WLAN, ref aProfile, ref oneTimeConnection, ref saveProfile))
                                            {
                                            GUIFuncLib.ActiveBugsHandler.TraceMessage("ConnectViaPlugin Profile :" + aProfile.Name + " Network : " + networktype.ToString());
                                            GUIContext.Instance.MainForm.ConnectViaPlugin(networktype, aProfile);
                                            }
                                        }
                                    }
                                }
                            }
                            else if (aProfile != null)
                            {
                                // An existing profile for the SSID is used directly, with no
                                // dialog.
                                GUIFuncLib.ActiveBugsHandler.TraceMessage("ConnectViaPlugin Existin WLAN Profile :" + aProfile.Name + " Network : " + networktype.ToString());
                                GUIContext.Instance.MainForm.ConnectViaPlugin(networktype, aProfile);
                            }
                        }
                    }
                    else
                    {
                          
                        // Only profiles whose ServiceProvider is exactly "Intel" are collected,
                        // from the WLAN folders under PreDefined and UserDefined.
                        availableProfiles =  getProfiles(NetworkType.WLAN, "Intel");
                        if (availableProfiles != null && availableProfiles.Length > 0)
                        {
                            // The profiles are ordered by the comparer on the Priority field. The
                            // whole array then goes to ConnectViaPlugin, which receives all
                            // candidates at once rather than one profile.
                            Array.Sort(availableProfiles, new ProfilePriorityComparer(new string[] { "Priority" },
                                                                                            new bool[] { false }));
                            GUIFuncLib.ActiveBugsHandler.Log(LogInfoLevel.Info, "Retrieving Non-broadcast SSID...", "CyreZo");
                            // Processes pending window messages so the form can repaint before the
                            // plugin call.
                            Application.DoEvents();
                            GUIContext.Instance.MainForm.ConnectViaPlugin(NetworkType.WLAN, availableProfiles);
                        }
                    }


                }
                else if (NetworkType.DIALUP == networktype)
                {
                    GUIFuncLib.ActiveBugsHandler.TraceMessage("Trying to connect with " + networktype.ToString());
                    // check for the dialup profiles
                    aProfile = getDIALUPProfileExist(m_selectedNetworkName);
                    // A stored dial-up profile for the selected entry is used as is.
                    if (aProfile != null)
                    {
                        
                        GUIFuncLib.ActiveBugsHandler.TraceMessage("ConnectViaPlugin Existing DIALUP Profile :" + aProfile.Name + " Network : " + networktype.ToString());
                        GUIContext.Instance.MainForm.ConnectViaPlugin(networktype, aProfile);
                    }
                    else
                    {
                        // Filling up the Dialup Profile
                        string serviceProvider;
                        string username = "";
                        string password = "";
                        string domain = "";
                        // A profile built here is always one-time, and that flag is copied into
                        // its extension below.
                        oneTimeConnection = true;


                        GUIFuncLib.ActiveBugsHandler.TraceMessage("No Existing Found Profile for " + networktype.ToString());
                        aProfile = new DialupProfile();
                        // The selected network name is used both in the profile name and as the
                        // phone number. For the name "DialA", the profile is "ZMOTC_DialA" and
                        // Phone is "DialA".
                        aProfile.Name = "ZMOTC_" + m_selectedNetworkName;
                        ((DialupProfile)aProfile).DialupInformation.Phone = m_selectedNetworkName;

                        ((DialupProfile)aProfile).IsLocationProfile = false;
                        

                        // The service provider is trimmed so it matches the keys of the credential
                        // list. With no extension it is empty, which can still select the HOME
                        // entry below.
                        if ((NetworkExtension1)m_selectedNetwork.Extension != null)
                            serviceProvider = ((NetworkExtension1)m_selectedNetwork.Extension).ServiceProvider.Trim();
                        else
                            serviceProvider = "";

                        try
                        {
                            // Credentials are looked up by the upper-cased provider name. If
                            // anything in this block throws, the empty catch keeps the credential
                            // strings as far as they were set, starting from empty.
                            DialAccountsData dAccCredentialList = GUIContext.DataHandler.CriticalDetails.DialAccountCredentials;

                            // For example, " acme " becomes "acme" and is looked up as "ACME".
                            // When there is no entry and the provider is empty or "HOME", the HOME
                            // entry is used and the provider becomes "HOME". Otherwise the
                            // credentials stay empty.
                            if (dAccCredentialList.Contains(serviceProvider.ToUpper()))
                            {
                                username = dAccCredentialList[serviceProvider.ToUpper()].DialUserId;
                                password = dAccCredentialList[serviceProvider.ToUpper()].DialPassword;
                                domain = dAccCredentialList[serviceProvider.ToUpper()].DialDomain;
                            }
                            else if ((serviceProvider == "HOME" || serviceProvider == "") && dAccCredentialList.Contains("HOME"))
                            {
                                username = dAccCredentialList["HOME"].DialUserId;
                                password = dAccCredentialList["HOME"].DialPassword;
                                domain = dAccCredentialList["HOME"].DialDomain;
                                serviceProvider = "HOME";
                            }
                            else
                            {
                                username = string.Empty;
                                password = string.Empty;
                                domain = string.Empty;
                            }

                        }
                        catch { }
                        ((DialupProfile)aProfile).UserCredentials.UserName = username;
                        ((DialupProfile)aProfile).UserCredentials.Password = password;
                        ((DialupProfile)aProfile).UserCredentials.Domain = domain;


                        // Prefix and suffix come from the selected network's extension, and are
                        // empty when it has none.
                        if ((NetworkExtension1)m_selectedNetwork.Extension != null)
                        {
                            ((DialupProfile)aProfile).DialupInformation.Options.Prefix = ((NetworkExtension1)((Network)(DialupNetwork)m_selectedNetwork).Extension).Prefix;
                            ((DialupProfile)aProfile).DialupInformation.Options.Suffix = ((NetworkExtension1)((Network)(DialupNetwork)m_selectedNetwork).Extension).Suffix;
                        }
                        else
                        {
                            ((DialupProfile)aProfile).DialupInformation.Options.Prefix = "";
                            ((DialupProfile)aProfile).DialupInformation.Options.Suffix = "";
                        }

                            // The extension is always replaced with a new one, so any extension
                            // the new DialupProfile started with is discarded. It records the
                            // provider, the one-time flag and IsBookmarkProfile = false.
                            aProfile.Extension = new ProfileExtension1();

                            ((ProfileExtension1)aProfile.Extension).ServiceProvider = serviceProvider;
                            ((ProfileExtension1)aProfile.Extension).IsBookmarkProfile = false;
                            ((ProfileExtension1)aProfile.Extension).OneTimeConnection = oneTimeConnection;

                            // The dynamic dial-up profile is connected without being saved or
                            // shown to the user.
                            GUIFuncLib.ActiveBugsHandler.TraceMessage("ConnectViaPlugin Dyanamic Profile :" + aProfile.Name + " Network : " + networktype.ToString());
                            GUIContext.Instance.MainForm.ConnectViaPlugin(networktype, aProfile);
                        
                    }
                }


            }
            catch (Exception ex)
            {
                // Any failure in the branches above is logged without a message to the user. A
                // connection already handed to the plugin is not undone.
                GUIFuncLib.ActiveBugsHandler.Log(ex, false);
            }
        }

        /// <summary>
        /// The UI entry point for connecting to the selected grid row. It takes its inputs only
        /// from the m_selected* fields set elsewhere on the form.
        /// </summary>
        private void connectViaPlugin()
        {
            // A user-defined selection of a cellular type (GPRS, EDGE, UMTS) is refused with a
            // message. This happens before any control is disabled, so the UI is left untouched.
            if (m_seletedNetworkProfile == ProfileType.UserDefined)
            {
                if (m_selectedNetworkType == NetworkType.GPRS || m_selectedNetworkType == NetworkType.EDGE || m_selectedNetworkType == NetworkType.UMTS)
                {
                    DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.AddProfileBeforeConnect), GUIContext.ActiveLang.getString(Common.AvailableConnections), this, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }


            try
            {
                // Each DoEvents lets the form repaint, so the wait cursor and disabled controls
                // show before the blocking connect work.
                GUIContext.AppBugsHandler.TraceMessage("Connect start..." + m_selectedNetworkType.ToString());
                Application.DoEvents();
                this.Cursor = Cursors.WaitCursor;
                dgNetworks.Enabled = false;
                Application.DoEvents();
                // These three buttons are disabled here, and the finally block below does not
                // re-enable them.
                imgButtonProperties.Enabled = false;
                imgButtonRefresh.Enabled = false;
                imgButtonUseDialup.Enabled = false;

                // This return still runs the finally block. That block tests bDialIntelType before
                // it is reset on the next line, so the cursor and grid are restored only if the
                // flag was already false.
                if (m_selectedNetworkType == NetworkType.None || m_selectedNetworkType == NetworkType.Any)
                    return;
                // Reset before connecting. The finally block restores the cursor and grid only
                // when this flag is still false afterwards.
                bDialIntelType = false;
                // Without an active plugin for the type, a hardware-problem message is shown and
                // scanning is never stopped.
                DevicePlugin devicePlugin = GUIFuncLib.GetActivePlugin(m_selectedNetworkType);
                if (null != devicePlugin)
                {

                    // Scanning is paused for the length of connect. connect catches its own
                    // exceptions, so the resume on the next line normally runs.
                    GUIContext.NetworkHandler.StopScanning();
                    connect(m_selectedNetworkType);
                    GUIContext.NetworkHandler.ResumeScanning();
                }
                else
                    DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.SomeHardwareProblem), GUIContext.ActiveLang.getString(Common.AvailableConnections), this, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                // Resumes scanning if an exception escaped after it was stopped, so scanning is
                // not left paused.
                GUIContext.NetworkHandler.ResumeScanning();
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
            finally
            {
                if (!bDialIntelType)
                {
                    this.Cursor = Cursors.Default;
                    dgNetworks.Enabled = true;
                }
            }

        }

        /// <summary>
        /// Connects to a non-broadcast network by handing the plugin every stored Intel WLAN
        /// profile, ordered by priority.
        /// </summary>
        private void connectNonbroadcastWLAN()
        {

            try
            {
                Application.DoEvents();
                this.Cursor = Cursors.WaitCursor;
                dgNetworks.Enabled = false;
                GUIContext.NetworkHandler.StopScanning();
                Application.DoEvents();
                // Blocks the UI thread for 2000 ms after scanning stops. The DoEvents calls just
                // before let the wait cursor and disabled grid appear first.
                System.Threading.Thread.Sleep(2000);

                GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Retrieving intel profiles.", "CyreZo");
                // A null or empty result skips the connect call, and the method just restores the
                // UI in finally.
                Profile[] profileCollection = getProfiles(NetworkType.WLAN, "Intel");
                if (profileCollection != null && profileCollection.Length > 0)
                {
                    GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Found " + profileCollection.Length.ToString() + " intel profiles.", "CyreZo");
                    Array.Sort(profileCollection, new ProfilePriorityComparer(new string[] { "Priority" },
                                                                                            new bool[] { false }));
                    GUIFuncLib.ActiveBugsHandler.Log(LogInfoLevel.Info, "Retrieving Non-broadcast SSID...", "CyreZo");
                    Application.DoEvents();
                    // This is the same multi-profile call that connect makes for a WLAN selection
                    // with no name.
                    GUIContext.Instance.MainForm.ConnectViaPlugin(NetworkType.WLAN, profileCollection);
                }
            }
            catch (Exception ex)
            {
                // In this method, scanning is resumed only on this exception path.
                GUIContext.NetworkHandler.ResumeScanning();
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
            finally
            {
                this.Cursor = Cursors.Default;
                dgNetworks.Enabled = true;
                // Runs whether or not profiles were found: it clears the full-search flag and
                // restarts the refresh timer.
                isFullSearch = false;
                tmrRefresh.Enabled = true;
            }
        }

        /// <summary>
        /// Collects profiles for netType from the PreDefined folder, then the UserDefined folder,
        /// under the profiles root. Before any sorting, predefined entries come first in the
        /// result.
        /// </summary>
        private Profile[] getProfiles(NetworkType netType, string strServiceProvider)
        {
            Profile[] avaiableProfiles = null;
             ArrayList arrayProfiles;
             string[] profileCollections;
            string[] profilePaths;
             string currentLocation;
             int dirIndex;
             int fileIndex;
             Profile aProfile = null;
             string serviceProvider = string.Empty;
            try
            {
                arrayProfiles = new ArrayList();


                // Each root is optional. A missing folder adds nothing.
                currentLocation = Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "PreDefined");

                if (Directory.Exists(currentLocation))
                {
                    profilePaths = Directory.GetDirectories(currentLocation);

                    for (dirIndex = 0; dirIndex < profilePaths.Length; dirIndex++)
                    {
                        // Matches the last path segment, upper-cased, against the enum name. For
                        // example, ...\PreDefined\wlan matches NetworkType.WLAN.
                        if (profilePaths[dirIndex].Substring(profilePaths[dirIndex].LastIndexOf("\\") + 1).ToUpper() == netType.ToString() && (File.GetAttributes(profilePaths[dirIndex]) & FileAttributes.Directory) == FileAttributes.Directory)
                        {
                            profileCollections = Directory.GetFiles(profilePaths[dirIndex], "*.xml");
                            for (fileIndex = 0; fileIndex < profileCollections.Length; fileIndex++)
                            {
                                try
                                {
                                    // Every file is loaded as a WLANProfile whatever netType was
                                    // asked for.
                                    aProfile = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile((profileCollections[fileIndex]), typeof(WLANProfile));

                                    // A non-empty filter keeps only profiles whose extension
                                    // ServiceProvider is exactly equal, case included. Profiles
                                    // without an extension are dropped. An empty filter keeps
                                    // every loaded profile.
                                    if (strServiceProvider != "")
                                    {
                                        if (aProfile.Extension != null)
                                        {
                                            serviceProvider = ((ProfileExtension1)aProfile.Extension).ServiceProvider;
                                            if (serviceProvider == strServiceProvider)
                                                arrayProfiles.Add(aProfile);
                                        }
                                    }
                                    else
                                        arrayProfiles.Add(aProfile);
                                }
                                catch
                                { }
                            }

                            // Only the first matching folder in each root is read.
                            break;
                        }
                    }
                }

                // User-defined profiles are appended after the predefined ones, with the same
                // folder match and filter. Duplicates across both roots are all kept.
                currentLocation = Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined");

                if (Directory.Exists(currentLocation))
                {

                    profilePaths = Directory.GetDirectories(currentLocation);

                    for (dirIndex = 0; dirIndex < profilePaths.Length; dirIndex++)
                    {
                        if (profilePaths[dirIndex].Substring(profilePaths[dirIndex].LastIndexOf("\\") + 1).ToUpper() == netType.ToString() && (File.GetAttributes(profilePaths[dirIndex]) & FileAttributes.Directory) == FileAttributes.Directory)
                        {

                        
                            profileCollections = Directory.GetFiles(profilePaths[dirIndex], "*.xml");
                            for (fileIndex = 0; fileIndex < profileCollections.Length; fileIndex++)
                            {
                                try
                                {
                                    // As in the PreDefined pass, a file that fails to load or cast
                                    // is skipped by the empty catch, and the remaining files are
                                    // still read.
                                    aProfile = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile((profileCollections[fileIndex]), typeof(WLANProfile));

                                    if (strServiceProvider != "")
                                    {
                                        if (aProfile.Extension != null)
                                        {
                                            serviceProvider = ((ProfileExtension1)aProfile.Extension).ServiceProvider;
                                            if (serviceProvider == strServiceProvider)
                                                arrayProfiles.Add(aProfile);
                                        }
                                    }
                                    else
                                        arrayProfiles.Add(aProfile);
                                }
                                catch
                                { }
                            }

                            // Again, only the first matching folder under UserDefined is read.
                            break;
                        }
                    }
                }

                avaiableProfiles = new Profile[arrayProfiles.Count];

                // Returns an array that may be empty. The result is null only when an exception
                // escapes the per-file catch, for example while listing directories.
                avaiableProfiles = (Profile[])arrayProfiles.ToArray(typeof(Profile));
            }
            catch (Exception ex)
            {
                // Errors outside the per-file loads are logged, and the method then returns null.
                GUIContext.AppBugsHandler.Log(ex, false);
            }

            return avaiableProfiles;
        }
	}
}
