/*
 * Implements the part of the main MDI window that imports profiles, fills WLAN TLS certificate
 * hashes, reacts to SIM PIN/PUK state and handles toolbar and indicator clicks.
 * PopulateProfileData splits profile text lines into an upper-cased key/value Hashtable,
 * GetDataType maps an authentication name to its WLAN authentication class, and ConverttoBool
 * reads flag values. ImportMAUIProfiles hands UpdateIntelProfiles to a thread-pool thread and
 * names AfterImportingProfiles as the completion callback. GetX509Certificates finds a client
 * certificate by extended key usage and takes its issuer common name through
 * getCertificateDetails. It uses that name to look up a root CA and stores both hashes as 16-bit
 * word arrays. Many handlers log exceptions through GUIContext.AppBugsHandler instead of letting
 * them escape.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;


using Crownwood.DotNetMagic.Menus;
using System.ServiceProcess;



namespace CyreZo
{
	/// <summary>
    /// Summary description for FrmMDI.
	/// </summary>
    public partial class FrmMDI : RoundForm , IGUIPluginController
    {
        #region Private Var

        public delegate void OpenClientFormDelegate();
        public delegate void ImportMAUIProfilesDelegate();
        private delegate void ActivationDelegate();
        private delegate void ConnectVPNDelegate(int intTimeout);
        private delegate void ConnectVPNViaProfileDelegate(VPNConnectionType enType);

        private static FrmMDI m_CurrentForm = null;
        private static bool m_boolShuttingDown = false;
        public static string supportInvoker = null;

        #endregion

        #region Private 

        /// <summary>
        /// Maps an authentication-method name to the WLAN authentication class that holds its
        /// settings. The match is exact and case-sensitive, so "tls" or an unknown name yields
        /// null.
        /// </summary>
        private Type GetDataType(string authType)
        {
            switch(authType)
            {
                case "MD5":
                    return typeof(WLANAuthenticationMD5);
                case "EAP_SIM":
                    return typeof(WLANAuthenticationEAPSIM);
                case "TLS":
                    return typeof(WLANAuthenticationTLS);
                case "TTLS":
                    return typeof(WLANAuthenticationTTLS);
                case "PEAP":
                    return typeof(WLANAuthenticationPEAP);
                case "EAP_FAST":
                    return typeof(WLANAuthenticationEAPFAST);
                case "LEAP":
                    return typeof(WLANAuthenticationLEAP);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Turns lines of "key&lt;separator&gt;value" text into entries of hashData, splitting at
        /// the first separator. Lines without the separator are skipped. Renames are matched before
        /// the key is trimmed; the stored key is then trimmed and upper-cased and the value
        /// trimmed, so "WlanKeySize=128" with "=" becomes KEYSIZE -&gt; "128". Hashtable.Add throws
        /// when a key is already present, and the empty catch then drops the rest of that line
        /// while later lines still load.
        /// </summary>
        private void PopulateProfileData(string []data, ref Hashtable hashData, string separator)
        {
            for(int i=0;i<data.Length;i++)
            {
                try
                {
                    if(data[i].IndexOf(separator) > -1)
                    {
                        String strKey = data[i].Substring(0,data[i].IndexOf(separator));

                        // The two dial-up names are matched case-sensitively, while SSID and
                        // WLANKEYSIZE are compared upper-cased.
                        if (strKey == "DialUp Connection Name")
                            strKey = "Name";
                        // A phone-number line marks the profile as a dial-up bookmark and adds
                        // fixed provider, prefix and suffix entries before its own PHONE entry. If
                        // any of these keys already exists, the exception also skips the PHONE
                        // entry.
                        if (strKey == "DialUp Phone Number")
                        {
                            strKey = "Phone";
                            hashData.Add("SERVICEPROVIDER", "Intel");
                            hashData.Add("PREFIX", "Intel");
                            hashData.Add("SUFFIX", "Intel");
                            hashData.Add("ISBOOKMARKPROFILE", "True");

                        }
                        // An SSID line also records the fixed service provider, as the
                        // phone-number case does.
                        if (strKey.ToUpper() == "SSID")
                            hashData.Add("SERVICEPROVIDER", "Intel");
                        if (strKey.ToUpper() == "WLANKEYSIZE")
                            strKey = "KEYSIZE";

                        String strVal = data[i].Substring( data[i].IndexOf(separator) + 1);

                        hashData.Add(strKey.Trim().ToUpper(), strVal.Trim());
                    }
                }
                catch 
                {
                }
            }
        }

        /// <summary>
        /// Returns true only for "true" in any letter case, such as "True" or "TRUE". Every other
        /// string, including "yes" or "1", gives false, and a null argument throws.
        /// </summary>
        private bool ConverttoBool(string blnVal)
        {
            if(blnVal.ToLower() == "true")
                return true;
            else
                return false;
        }

        private void ImportMAUIProfiles()
        {
            // DoEvents lets pending window messages be handled before the import starts.
            System.Windows.Forms.Application.DoEvents();

            try
            {
                // When the last opened MDI child is the profiles form, the connectivity menu
                // handler runs before the import starts.
                if (m_objLastMDIClient != null)
                {
                    if (m_objLastMDIClient is FrmProfiles)
                        menuCommandConnectivity_Click(null, null);
                }
                // BeginInvoke runs UpdateIntelProfiles on a thread-pool thread and returns at
                // once. The delegate is passed as the state object so AfterImportingProfiles can
                // reach it. Exceptions raised inside UpdateIntelProfiles occur on that thread and
                // are not caught by this try block.
                ImportMAUIProfilesDelegate importProfDelegate = new ImportMAUIProfilesDelegate(UpdateIntelProfiles);
                importProfDelegate.BeginInvoke(new AsyncCallback(AfterImportingProfiles), importProfDelegate);
            }
            catch (Exception ex)
            {
                // Failures while starting the import are rethrown as ApplicationException, with
                // the original as the inner exception.
                throw new ApplicationException("Fail to import MAUI Profile.", ex);
            }
        }

        /// <summary>
        /// Fills a WLAN profile's TLS client and CA certificate hashes when they are absent. It
        /// acts only when the authentication details are exactly WLANAuthenticationTLS, the profile
        /// extension gives a non-empty EKU OID, and no client certificate is stored (null, or a
        /// length not above zero). If the "MY" store has no match, both client fields are cleared
        /// and the CA search still runs with an empty issuer name. Errors are logged, not thrown.
        /// </summary>
        private void GetX509Certificates(WLANProfile profile)
        {
            byte[] hash;
            ushort[] hashshort;
            byte b1, b2;
            uint firstvalue;
            uint secondvalue;

            string ekuOid = "";
            string strIssuedTo = "";

            Hashtable certHTIssuer;

            System.Security.Cryptography.X509Certificates.X509Certificate clientcert = null;

            System.Security.Cryptography.X509Certificates.X509Certificate issuerCert = null;

            try
            {
                if (((object)profile.SecurityInformation.AuthenticationDetails).GetType() == typeof(WLANAuthenticationTLS))
                {

                    if (profile.Extension != null)
                        ekuOid = ((ProfileExtension1)profile.Extension).EKU;

                    if (ekuOid != "")
                    {

                        if (((WLANAuthenticationTLS)profile.SecurityInformation.AuthenticationDetails).ClientCertificate == null || ((WLANAuthenticationTLS)profile.SecurityInformation.AuthenticationDetails).ClientCertificateLength <= 0)
                        {

                            clientcert = ZMCryptoAPI.FindInCertificatesEku(ekuOid, "MY", true);
                            if (clientcert != null)
                            {
                                // The issuer's CN is kept so that the root CA whose table key
                                // equals it can be found below.
                                strIssuedTo = getCertificateDetails(clientcert.GetIssuerName(), "CN=");

                                // The hash bytes are packed in pairs into little-endian 16-bit
                                // words: bytes 0x12, 0x34 become 0x3412. A 20-byte SHA-1 hash
                                // therefore gives 10 words and a stored length of 20 bytes.
                                hash = new byte[clientcert.GetCertHash().Length];
                                hash = clientcert.GetCertHash();
                                hashshort = new ushort[hash.Length / 2];

                                for (int srcIndex = 0, dstIndex = 0; srcIndex < hash.Length; srcIndex += 2, ++dstIndex)
                                {
                                    firstvalue = secondvalue = 0;

                                    b1 = hash[srcIndex];
                                    b2 = hash[srcIndex + 1];

                                    firstvalue |= b1;
                                    secondvalue = ((uint)b2) << 8;

                                    firstvalue |= secondvalue;

                                    hashshort[dstIndex] = (ushort)(firstvalue);
                                }

                                ((WLANAuthenticationTLS)profile.SecurityInformation.AuthenticationDetails).ClientCertificate = hashshort;
                                ((WLANAuthenticationTLS)profile.SecurityInformation.AuthenticationDetails).ClientCertificateLength = hashshort.Length * 2;
                            }
                            else
                            {
                                ((WLANAuthenticationTLS)profile.SecurityInformation.AuthenticationDetails).ClientCertificate = null;
                                ((WLANAuthenticationTLS)profile.SecurityInformation.AuthenticationDetails).ClientCertificateLength = 0;
                            }



                            try
                            {
                                // Root-store CAs come back keyed by name, and the first key equal
                                // to the trimmed issuer CN supplies the issuer certificate.
                                certHTIssuer = ZMCryptoAPI.EnumerateCAsInHashTable("ROOT");
                                if (certHTIssuer != null)
                                {

                                    foreach (string key in certHTIssuer.Keys)
                                    {
                                        if (key == strIssuedTo.Trim())
                                            issuerCert = (X509Certificate)certHTIssuer[key];
                                        if (issuerCert != null)
                                            break;
                                    }

                                    // The CA hash goes through the same byte-pair packing, and
                                    // with no match the CA fields are cleared.
                                    if (issuerCert != null)
                                    {
                                        hash = new byte[issuerCert.GetCertHash().Length];
                                        hash = issuerCert.GetCertHash();
                                        hashshort = new ushort[hash.Length / 2];

                                        for (int srcIndex = 0, dstIndex = 0; srcIndex < hash.Length; srcIndex += 2, ++dstIndex)
                                        {
                                            firstvalue = secondvalue = 0;

                                            b1 = hash[srcIndex];
                                            b2 = hash[srcIndex + 1];

                                            firstvalue |= b1;
                                            secondvalue = ((uint)b2) << 8;
                                            firstvalue |= secondvalue;

                                            hashshort[dstIndex] = (ushort)(firstvalue);
                                        }

                                        ((WLANAuthenticationTLS)profile.SecurityInformation.AuthenticationDetails).CACertificate = hashshort;
                                        ((WLANAuthenticationTLS)profile.SecurityInformation.AuthenticationDetails).CACertificateLength = hashshort.Length * 2;
                                    }
                                    else
                                    {
                                        ((WLANAuthenticationTLS)profile.SecurityInformation.AuthenticationDetails).CACertificate = null;
                                        ((WLANAuthenticationTLS)profile.SecurityInformation.AuthenticationDetails).CACertificateLength = 0;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure in the CA lookup is logged here and leaves the client
                                // certificate fields already set in place.
                                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
                            }


                        }

                    }

                }


            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }

        }

        /// <summary>
        /// Extracts the value that follows the last occurrence of find in a distinguished name, up
        /// to the next comma or the end. For "CN=Root CA, O=Org" and "CN=", the start is 3 and the
        /// comma is at 10, so a length of 7 gives "Root CA". If find does not occur, IndexOf is
        /// called with a start of -1 and throws; the error is logged and "" is returned.
        /// </summary>
        private string getCertificateDetails(string dnpart, string find)
        {

            string returnstr = "";

            int startindex = 0;
            int nextComma = 0;
            int length = 0;
            startindex = nextComma = length = 0;

            try
            {
                startindex = dnpart.LastIndexOf(find) + find.Length;

                nextComma = dnpart.IndexOf(",", dnpart.LastIndexOf(find));
                if (nextComma < 0)
                    nextComma = dnpart.Length;

                length = nextComma - startindex;

                returnstr = dnpart.Substring(startindex, length);
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }

            return returnstr;
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// When a SIM plugin is active, reopens the SIM prompt through plugin action 800. The PUK
        /// prompt is used when both PIN and PUK are flagged; otherwise the Enter prompt covers both
        /// the PIN-only and the unlocked cases. With no SIM plugin nothing happens.
        /// </summary>
        private void menuCommandManualReset_Click(object sender, EventArgs e)
        {
            try
            {
                DevicePlugin temp = GUIFuncLib.GetActivePlugin(typeof(ISIM));

                if (temp != null)
                {
                    if (((ISIM)temp).SIMStatus.getStatus(SIMStateType.PIN_REQUIRED) && ((ISIM)temp).SIMStatus.getStatus(SIMStateType.PUK_REQUIRED))
                        this.PerformPluginAct(800, new object[] { Common.Enter_PUK });
                    else
                        if (((ISIM)temp).SIMStatus.getStatus(SIMStateType.PIN_REQUIRED))
                            this.PerformPluginAct(800, new object[] { Common.Enter});
                        else
                            this.PerformPluginAct(800, new object[] { Common.Enter});

                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        /// <summary>
        /// When the SIM needs a PIN, shows the window, disables settings and SMS and requests the
        /// matching prompt. The PUK prompt replaces it when PUK is also flagged, and that case also
        /// sets disableforPUK. When neither flag is set nothing changes, and any error is logged.
        /// </summary>
        private void CheckSimState()
        {
            try
            {
                DevicePlugin temp = GUIFuncLib.GetActivePlugin(typeof(ISIM));

                if (temp != null)
                {
                    
                    if (((ISIM)temp).SIMStatus.getStatus(SIMStateType.PIN_REQUIRED) && ((ISIM)temp).SIMStatus.getStatus(SIMStateType.PUK_REQUIRED))
                    {
                        this.Visible = true;
                        this.checkSettingsMenu(false);
                        this.indicatorSMS.Visible = false;
                        this.menuCommandSMSSettings.Enabled = false;
                        disableforPUK = true;
                        PerformPluginAct(800, new object[] { Common.Enter_PUK });
                    }
                    else
                        if (((ISIM)temp).SIMStatus.getStatus(SIMStateType.PIN_REQUIRED))
                        {
                            this.Visible = true;
                            this.checkSettingsMenu(false);
                            this.indicatorSMS.Visible = false;
                            this.menuCommandSMSSettings.Enabled = false;
                            PerformPluginAct(800, new object[] { Common.Enter });
                        }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }
        /// <summary>
        /// Launches HealthCheck.exe only when no process named "HealthCheck" is running. The launch
        /// sits in finally, so if listing processes fails, hasProc stays false and a launch is
        /// still attempted.
        /// </summary>
        private void menuCommandHealthCheck_Click(object sender, EventArgs e)
        {
            Process[] prs = null;
            bool hasProc = false;
            try
            {
                //launch health check
                try
                {
                    prs = Process.GetProcessesByName("HealthCheck");
                    if (prs != null && prs.Length > 0)
                        hasProc = true;
                }
                catch (Exception ex)
                {
                    GUIContext.AppBugsHandler.Log(ex, "CyreZo");
                }
            }
            finally
            {
                if (!hasProc)
                    GUIFuncLib.StartProcessExe("HealthCheck.exe", true, true, "hcstart MHC");
            }
            
        }
        private void imgButtonMessaging_MouseUp(object sender, MouseEventArgs e)
        {
            // The messaging button opens the network locator handler.
            menuCommandNetworkLocator_Click(sender, e);
        }
        private void imgButtonSupport_MouseUp(object sender, MouseEventArgs e)
        {

            try
            {
                menuCommandLogViewer_Click(sender, e);
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }
        private void imgButtoniPass_MouseUp(object sender, MouseEventArgs e)
        {
            ShowiPassPage();
        }
        /// <summary>
        /// Resets the toolbar and replays the messaging click for a button that is still held down.
        /// Then it opens the SMS manager and shows a fixed ticker message.
        /// </summary>
        private void indicatorSMS_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                ResetToolbarButtons();
                if (m_blnDown && m_imgButtonLast != null)
                    this.clickMessagingProcess(m_imgButtonLast, EventArgs.Empty);

                openSMSManager();

                indicatorTicker.ScrollDirection = ZMScrollDirection.None;
                indicatorTicker.Caption = GUIContext.ActiveLang.getString(Common.SMSManagerAppearing);
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }
        /// <summary>
        /// Toggles the log window below the main form. On a screen narrower than INT_KB_DIV and
        /// shorter than 768 pixels, it only shows the current resolution, built from localized
        /// text, width, " x " and height, and returns.
        /// </summary>
        private void indicatorInfo_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                object[] temp;


                if (Screen.PrimaryScreen.Bounds.Width < INT_KB_DIV)
                {
                    if (Screen.PrimaryScreen.Bounds.Height < 768)
                    {
                        temp = new object[] {GUIContext.ActiveLang.getString(Common.CurrentResolution),Screen.PrimaryScreen.Bounds.Width,
		" x ",Screen.PrimaryScreen.Bounds.Height,GUIContext.ActiveLang.getString(Common.MustResolution)};
                        DisplayMessage.Show(string.Concat(temp), this, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                if (!isLogWindowShown)
                {
                    
                    // The log window is owned by this form and, after Show, is placed at this
                    // form's left edge and bottom.
                    logsForm.Owner = this;
                    logsForm.Show( );
                    logsForm.Left = Left;
                    logsForm.Top = this.Bottom;
                    // The shown flag and the log timer change together under a lock on this form.
                    lock (this)
                    {
                        isLogWindowShown = true;
                        logsForm.EnableTimer = true;
                    }
                    indicatorTicker.ScrollDirection = ZMScrollDirection.None;
                    indicatorTicker.Caption = GUIContext.ActiveLang.getString(Common.LogFilesOnAppearing);

                    // Focus returns to the main form once the log window is open.
                    Focus();
                }
                else
                {
                    // Hiding also clears resumeMDItoCentre before the flag and the timer are
                    // reset.
                    resumeMDItoCentre = false;
                    logsForm.Hide();
                    lock (this)
                    {
                        isLogWindowShown = false;
                        logsForm.EnableTimer = false;
                    }
                    indicatorTicker.ScrollDirection = ZMScrollDirection.None;
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }
        private void imgButtonConnect_MouseUp(object sender, MouseEventArgs e)
        {
            menuCommandNetworkConnectivity_Click(sender, e);
        }

        #endregion
    }
   }
