/*
 * Shows a modal dialog that asks whether a WLAN or dial-up connection should be used once or saved
 * as a connection profile. The constructor sets the title from the profile's runtime type, wires
 * the OK and Cancel buttons and starts with a DialogResult of Cancel. On OK with the profile
 * option chosen, it first searches the UserDefined and then the PreDefined profile folders for a
 * profile with the same SSID or phone number. A match replaces the held profile and ends the
 * dialog with OK. Otherwise it opens the matching profile editor, and when that editor returns OK
 * it records IsOneTimeConnection and SetAsDefault for the caller to read.
 */
#region using

using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security;
using System.Security.Principal;
using Microsoft.Win32;

#endregion using

namespace CyreZo
{
    public class FrmWLANConfig : RoundForm
	{
        #region Variants

        private ZMLabel lblCaption;
        private ZMRadioButton radbtnOneTime;
        private ZMRadioButton radbtnConProfile;
        private ImgButton imgButtonOk;
        private ImgButton imgButtonCancel;
        /// <summary>
        /// True only after the one-time option was chosen and the profile editor returned OK.
        /// </summary>
        private bool m_blnIsOneTime;
        /// <summary>
        /// Stays false unless the profile option was chosen and the editor returned OK. In that
        /// case it is parsed from the editor's Tag.
        /// </summary>
        private bool m_blnSetAsDefault;
        /// <summary>
        /// Changes only the text of the profile radio button, through the IsBookmark setter.
        /// </summary>
        private bool m_isBookmark;
        /// <summary>
        /// Starts as the profile passed to the constructor. It is replaced by the stored profile
        /// when the OK handler finds one with the same SSID or phone number.
        /// </summary>
        private Profile m_objProfile;
        private ZMLabel lblConProfCaption;
        private MelsatiaPrefs zafariprefs;
        #endregion Variants

        #region Properties

        public bool IsOneTimeConnection
        {
            get { return m_blnIsOneTime; }
        }

        public bool SetAsDefault
        {
            get { return m_blnSetAsDefault; }
        }

        /// <summary>
        /// Reads and writes the label under the profile radio button. The constructor sets only its
        /// font, so the caller supplies the text.
        /// </summary>
        public string ConProfileCaption
        {
            get { return lblConProfCaption.Text; }
            set { lblConProfCaption.Text = value; }
        }

        public bool IsBookmark
        {
            get { return m_isBookmark; }
            // Switching this flag only swaps the localized caption of the profile radio button
            // between the bookmark and connection-profile texts.
            set
            {
                m_isBookmark = value;
                if (m_isBookmark)
                    radbtnConProfile.Text = GUIFuncLib.ActiveLang.getString(Common.Label_CreateABookmarkConnection);
                else
                    radbtnConProfile.Text = GUIFuncLib.ActiveLang.getString(Common.Label_CreateConnectionProfile);
            }

        }
        #endregion Properties

        private System.ComponentModel.Container components = null;

        #region Constructor and Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="objProfile"></param>
        public FrmWLANConfig(Profile objProfile)
		{
            InitializeComponent();
            zafariprefs = new MelsatiaPrefs();
            GUIFuncLib.initDialogImages(this, true, "One time connection", 50, Height - 65);

            // The title is set only for WLAN and dial-up profiles. Any other type keeps the
            // designer text.
            if (objProfile is WLANProfile)
                Text = GUIContext.ActiveLang.getString(Common.WLAN);

            else if (objProfile is DialupProfile)
                Text = GUIContext.ActiveLang.getString(Common.Dialup);

            // Starting from Cancel means a dialog closed without a successful OK path reports
            // Cancel to the caller.
            DialogResult = DialogResult.Cancel;
            m_objProfile = objProfile;
            m_blnIsOneTime = false;
            m_blnSetAsDefault = false;

            m_isBookmark = false;

            //El label
            lblConProfCaption.Font = GUIContext.ActiveSkin.FONTS_DATA;

            //El buttons
            imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Ok);
            imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Cancel); 
            // The captions are assigned first, then the shared 28-pixel button styling is applied.
            GUIFuncLib.initImgButton28(imgButtonOk);
            GUIFuncLib.initImgButton28(imgButtonCancel);
            // The click handlers are attached here, after styling, rather than in
            // InitializeComponent.
            imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
            imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
            MaximizeBox = false;
            MinimizeBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }
        #endregion Constructor and Destructor

        #region Windows Form Designer generated code
		/// <summary>
		/// The profile radio button starts checked, so OK takes the existing-profile search path
		/// unless the user selects the one-time option.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblCaption = new ZMLabel();
            this.radbtnOneTime = new ZMRadioButton();
            this.radbtnConProfile = new ZMRadioButton();
            this.imgButtonOk = new ImgButton();
            this.imgButtonCancel = new ImgButton();
            this.lblConProfCaption = new ZMLabel();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.Location = new System.Drawing.Point(24, 48);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(416, 40);
            this.lblCaption.TabIndex = 4;
            this.lblCaption.Text = GUIContext.ActiveLang.getString(Common.Label_DoYouWishToCreateConnectionProfile);
            // 
            // radbtnOneTime
            // 
            this.radbtnOneTime.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radbtnOneTime.Location = new System.Drawing.Point(64, 104);
            this.radbtnOneTime.Name = "radbtnOneTime";
            this.radbtnOneTime.Size = new System.Drawing.Size(264, 24);
            this.radbtnOneTime.TabIndex = 5;
            this.radbtnOneTime.Text = GUIContext.ActiveLang.getString(Common.Label_OneTimeConnection);
            // 
            // radbtnConProfile
            // 
            this.radbtnConProfile.Checked = true;
            this.radbtnConProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radbtnConProfile.Location = new System.Drawing.Point(64, 144);
            this.radbtnConProfile.Name = "radbtnConProfile";
            this.radbtnConProfile.Size = new System.Drawing.Size(384, 24);
            this.radbtnConProfile.TabIndex = 6;
            this.radbtnConProfile.TabStop = true;
            this.radbtnConProfile.Text = GUIFuncLib.ActiveLang.getString(Common.Label_CreateConnectionProfile);
            // 
            // imgButtonOk
            // 
            this.imgButtonOk.AutoSize = false;
            this.imgButtonOk.Caption = "OK";
            this.imgButtonOk.CaptionAtBottom = false;
            this.imgButtonOk.ImageOff = null;
            this.imgButtonOk.ImageOn = null;
            this.imgButtonOk.Location = new System.Drawing.Point(256, 232);
            this.imgButtonOk.Name = "imgButtonOk";
            this.imgButtonOk.ShowFocusRect = false;
            this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
            this.imgButtonOk.TabIndex = 7;
            // 
            // imgButtonCancel
            // 
            this.imgButtonCancel.AutoSize = false;
            this.imgButtonCancel.Caption = "Cancel";
            this.imgButtonCancel.CaptionAtBottom = false;
            this.imgButtonCancel.ImageOff = null;
            this.imgButtonCancel.ImageOn = null;
            this.imgButtonCancel.Location = new System.Drawing.Point(360, 232);
            this.imgButtonCancel.Name = "imgButtonCancel";
            this.imgButtonCancel.ShowFocusRect = false;
            this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
            this.imgButtonCancel.TabIndex = 8;
            // 
            // lblConProfCaption
            // 
            this.lblConProfCaption.Location = new System.Drawing.Point(80, 168);
            this.lblConProfCaption.Name = "lblConProfCaption";
            this.lblConProfCaption.Size = new System.Drawing.Size(368, 32);
            this.lblConProfCaption.TabIndex = 9;
            // 
            // FrmWLANConfig
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
            this.ClientSize = new System.Drawing.Size(464, 264);
            this.Controls.Add(this.lblConProfCaption);
            this.Controls.Add(this.imgButtonCancel);
            this.Controls.Add(this.imgButtonOk);
            this.Controls.Add(this.radbtnConProfile);
            this.Controls.Add(this.radbtnOneTime);
            this.Controls.Add(this.lblCaption);
            this.DockPadding.Top = 22;
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FrmWLANConfig";
            this.Text = "FrmWLANConfig";
            this.Controls.SetChildIndex(this.lblCaption, 0);
            this.Controls.SetChildIndex(this.radbtnOneTime, 0);
            this.Controls.SetChildIndex(this.radbtnConProfile, 0);
            this.Controls.SetChildIndex(this.imgButtonOk, 0);
            this.Controls.SetChildIndex(this.imgButtonCancel, 0);
            this.Controls.SetChildIndex(this.lblConProfCaption, 0);
            this.ResumeLayout(false);

        }
        #endregion        


		#region buttons event handlers

		/// <summary>
		/// Click on Ok button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void imgButtonOk_Click(object sender, System.EventArgs e) 
		{
			// Any exception on this path is logged by the catch below. DialogResult keeps whatever
			// value it had before the failure.
			try
			{
				DialogResult res = DialogResult.Cancel;
                Form frmProf = null;
                Profile objProf = null;
                if (m_objProfile is WLANProfile)
				{
					// Check if a profile with this SSID exists...
                    if (this.radbtnConProfile.Checked)
					{
                        // With the profile option chosen, an existing profile with the same SSID
                        // is adopted instead of opening the editor. The method sets one-time to
                        // false, leaves SetAsDefault false, shows a notice and returns with OK.
                        objProf = getWLANProfileExist(((WLANProfile)m_objProfile).GeneralInformation.SSID);
						if (objProf != null)
						{
							m_objProfile = objProf;
							m_blnIsOneTime = false;
                            DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.ProfileAlreadyExist) + objProf.Name + ".", this, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            this.DialogResult = DialogResult.OK;
							return;
						}
					}
                    
					// Create WLAN profile...
                    FrmWLANProf frmWLANProf = new FrmWLANProf(m_objProfile, UserAction.New, GUIContext.ActiveLang.getString(Common.New));
                    frmProf = frmWLANProf;
                    // The one-time choice reaches the editor only through the marker string in its
                    // Tag.
                    if (this.radbtnOneTime.Checked)
                        frmWLANProf.Tag = "NoStd";
                    // The editor is kept on top only when the user preference asks for it.
                    if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
                        frmWLANProf.TopMost = true;
                    // Opens the editor modally, owned by the main form. Its result decides below
                    // whether this dialog reports OK.
                    res = frmWLANProf.ShowDialog(GUIContext.Instance.MainForm);
				}
				else
				{
					// Check if a profile with this Phone exists...
                    if (this.radbtnConProfile.Checked)
					{
                        // Every non-WLAN profile takes this branch and is cast to DialupProfile.
                        // Matching here uses the phone number instead of the SSID.
                        objProf = getDIALUPProfileExist(((DialupProfile)m_objProfile).DialupInformation.Phone);
                        if (objProf != null)
						{
							m_objProfile = objProf;
							m_blnIsOneTime = false;
                            // Unlike the WLAN notice, this message passes no icon.
                            DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.ProfileAlreadyExist) + objProf.Name + ".", this, MessageBoxButtons.OK);
							this.DialogResult = DialogResult.OK;
							return;
						}
					}
                    
					// Create DIALUP profile...
                    FrmDialupProf frmDUPProf = new FrmDialupProf(m_objProfile, UserAction.New, GUIContext.ActiveLang.getString(Common.New));
                    frmProf = frmDUPProf;
                    if (this.radbtnOneTime.Checked)
                        frmDUPProf.Tag = "NoStd";
                    if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
                        frmDUPProf.TopMost = true;
                    res = frmDUPProf.ShowDialog(GUIContext.Instance.MainForm);
				}
				// If the editor was cancelled, nothing is recorded and DialogResult is left
				// unchanged.
				if (res == DialogResult.OK)
				{
                    if (this.radbtnConProfile.Checked)
					{
						m_blnIsOneTime = false;
                        // The editor is expected to leave "True" or "False" in its Tag after OK.
                        // bool.Parse accepts these in any letter case and throws on anything else,
                        // which ends in the catch below without setting OK.
                        m_blnSetAsDefault = bool.Parse(frmProf.Tag.ToString());
					}
                    else if (this.radbtnOneTime.Checked)
					{                        
						m_blnIsOneTime = true;
						m_blnSetAsDefault = false;
					}
					DialogResult = DialogResult.OK;
				}
			}
			catch(Exception ex) 
			{
				// Exceptions are logged and not rethrown, so the dialog stays up unless
				// DialogResult was already changed.
				GUIContext.AppBugsHandler.Log(ex, "CyreZo"); 
			}
		}


        /// <summary>
        /// Click on Cancel button event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgButtonCancel_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult on a modal form closes it, and the caller sees Cancel.
            DialogResult = DialogResult.Cancel;
        }

        #endregion buttons event handlers

        #region Util Functions

        /// <summary>
        /// Returns WLAN profile if SSID found in user defined/predefined profiles, null otherwise.
        /// </summary>
        /// <param name="strSSID"></param>
        /// <returns></returns>
        private Profile getWLANProfileExist(string strSSID)
        {
            string[] profilesFiles;
            string[] subdirs;
            string profilesRootPath;
            int i;
            int j;
            WLANProfile objWlanProf;

            try
            {
                // User-defined profiles are searched first, so a user profile with a given SSID
                // wins over a predefined one.
                profilesRootPath = Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined");
                if (Directory.Exists(profilesRootPath))
                {
                    subdirs = Directory.GetDirectories(profilesRootPath);
                    for (i = 0; i < subdirs.Length; i++)
                    {
                        // Takes the folder name after the last backslash and compares it in upper
                        // case. For example, "...\UserDefined\Wlan" gives "WLAN" and matches.
                        if (subdirs[i].Substring(subdirs[i].LastIndexOf("\\") + 1).ToUpper() == "WLAN")
                        {
                            if ((File.GetAttributes(subdirs[i]) & FileAttributes.Directory) == FileAttributes.Directory)
                            {
                                profilesFiles = Directory.GetFiles(subdirs[i], "*.xml");
                                for (j = 0; j < profilesFiles.Length; j++)
                                {
                                    // Each XML file is loaded as a WLANProfile and flagged as a
                                    // bookmark profile before its SSID is compared. The first
                                    // match in GetFiles order is returned.
                                    objWlanProf = (WLANProfile)GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(profilesFiles[j], typeof(WLANProfile));
                                    ((ProfileExtension1)objWlanProf.Extension).IsBookmarkProfile = true;
                                    // The SSID comparison is ordinal and case-sensitive.
                                    if (objWlanProf.GeneralInformation.SSID == strSSID)
                                        return objWlanProf;
                                }
                                // Only the first folder named WLAN under a root is scanned. The
                                // loop stops after it whether or not a match was found.
                                break;
                            }
                        }
                    }
                }

                #region Predefined Profiles

                //Check in predefined profiles 
                profilesRootPath = Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "PreDefined");
                // The predefined folders are reached only when no user-defined profile matched.
                if (Directory.Exists(profilesRootPath))
                {
                    subdirs = Directory.GetDirectories(profilesRootPath);
                    for (i = 0; i < subdirs.Length; i++)
                    {
                        if (subdirs[i].Substring(subdirs[i].LastIndexOf("\\") + 1).ToUpper() == "WLAN")
                        {
                            if ((File.GetAttributes(subdirs[i]) & FileAttributes.Directory) == FileAttributes.Directory)
                            {
                                profilesFiles = Directory.GetFiles(subdirs[i], "*.xml");
                                for (j = 0; j < profilesFiles.Length; j++)
                                {
                                    objWlanProf = (WLANProfile)GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(profilesFiles[j], typeof(WLANProfile));
                                    ((ProfileExtension1)objWlanProf.Extension).IsBookmarkProfile = true;
                                    if (objWlanProf.GeneralInformation.SSID == strSSID)
                                        return objWlanProf;
                                }
                                break;
                            }
                        }
                    }
                }

                #endregion Predefined Profiles
                
            }
            catch (Exception err)
            {
                // One failing file or cast aborts the whole search, including any predefined
                // folders not yet read. The error is logged and null is returned.
                GUIFuncLib.ActiveBugsHandler.Log(err, false);
            }
            // Null tells the OK handler that no profile exists, so it opens the editor for a new
            // one.
            return null;
        }
        
        
        /// <summary>
        /// Returns DIALUP profile if same Phone number found in user defined/predefined profiles, null otherwise.
        /// </summary>
        /// <param name="strPhone"></param>
        /// <returns></returns>
        private Profile getDIALUPProfileExist(string strPhone)
        {
            string[] profilesFiles;
            string[] subdirs;
            string profilesRootPath;
            int i;
            int j;
            DialupProfile objDupProf;
            try
            {

                //Check in user defined profiles
                profilesRootPath = Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined");
                // Follows the same two-stage search as the WLAN lookup, with user-defined folders
                // first, over folders named DIALUP in any letter case.
                if (Directory.Exists(profilesRootPath))
                {
                    subdirs = Directory.GetDirectories(profilesRootPath);
                    for (i = 0; i < subdirs.Length; i++)
                    {
                        if (subdirs[i].Substring(subdirs[i].LastIndexOf("\\") + 1).ToUpper() == "DIALUP")
                        {
                            if ((File.GetAttributes(subdirs[i]) & FileAttributes.Directory) == FileAttributes.Directory)
                            {
                                profilesFiles = Directory.GetFiles(subdirs[i], "*.xml");
                                for (j = 0; j < profilesFiles.Length; j++)
                                {
                                    // Each file is loaded as a DialupProfile and marked as a
                                    // bookmark profile before the phone number is compared.
                                    objDupProf = (DialupProfile)GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(profilesFiles[j], typeof(DialupProfile));
                                    ((ProfileExtension1)objDupProf.Extension).IsBookmarkProfile = true;
                                    // The phone numbers must match exactly as strings. A number
                                    // written differently, such as with spaces, does not match.
                                    if (objDupProf.DialupInformation.Phone == strPhone)
                                        return objDupProf;
                                }
                                // Only the first DIALUP folder under the root is scanned.
                                break;
                            }
                        }
                    }
                }

                #region Predefined Profiles

                //Check in predefined profiles 
                profilesRootPath = Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "PreDefined");
                // This root is searched only after no user-defined profile has a matching phone
                // number.
                if (Directory.Exists(profilesRootPath))
                {
                    subdirs = Directory.GetDirectories(profilesRootPath);
                    for (i = 0; i < subdirs.Length; i++)
                    {
                        if (subdirs[i].Substring(subdirs[i].LastIndexOf("\\") + 1).ToUpper() == "DIALUP")
                        {
                            if ((File.GetAttributes(subdirs[i]) & FileAttributes.Directory) == FileAttributes.Directory)
                            {
                                profilesFiles = Directory.GetFiles(subdirs[i], "*.xml");
                                for (j = 0; j < profilesFiles.Length; j++)
                                {
                                    objDupProf = (DialupProfile)GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(profilesFiles[j], typeof(DialupProfile));
                                    ((ProfileExtension1)objDupProf.Extension).IsBookmarkProfile = true;
                                    if (objDupProf.DialupInformation.Phone == strPhone)
                                        return objDupProf;
                                }
                                break;
                            }
                        }
                    }
                }

                #endregion Predefined Profiles

            }
            catch (Exception err)
            {
                // Any exception stops the search and is logged. The method then returns null, as
                // if no profile existed.
                GUIFuncLib.ActiveBugsHandler.Log(err, false);
            }
            return null;
        }

        #endregion Util Functions


    }
}
