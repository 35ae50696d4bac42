/*
 * Lets the user create, view or edit one wireless LAN profile in a three-tab dialog (General,
 * Security, Encryption). The profile is loaded into the controls and written back to the caller's
 * profile object. On Load, fillCombos fills the lists and GetObjectValues copies the profile into
 * the controls. Selection handlers then cascade: network authentication rebuilds the encryption
 * and 802.1x type lists, and checkIfWEPApplicable enables or disables the key fields. On OK,
 * IsValid, DoesSSIDAlreadyExists, SetObjectValues, the profile's own ValidateProfile and a WEP
 * key-length check run in that order. The form closes with DialogResult.OK only if every step
 * passes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.IO;

using System.Reflection;

using Crownwood.DotNetMagic.Controls;


namespace CyreZo
{
	/// <summary>
	/// Callers read DialogResult to learn the outcome; every path that closes the form sets it
	/// first, and the constructor presets it to Cancel.
	/// </summary>
	public class FrmWLANProf : RoundForm
	{
		private Crownwood.DotNetMagic.Controls.TabControl tbctrlSettings;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgGen;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgSecurity;
        private ZMLabel lblProfName;
        private ZMTextBox txtProfName;
        private ZMTextBox txtSSID;
        private ZMLabel lblSSID;
		private System.Windows.Forms.GroupBox grpbxOpMode;
		private ZMRadioButton radbtnInfra;
		private ZMRadioButton radbtnAdHoc;
		private ImgButton imgButtonOk;
		private ImgButton imgButtonCancel;
        private ZMLabel lblNetAuth;
		private FlexComboBox flexComboBoxNetAuth;
		private FlexComboBox flexComboBoxEncryption;
		private ZMLabel lblEncryption;
        private ZMCheckBox chk8021x;
		private ImgButton imgButtonMore;
		private FlexComboBox flexComboBoxAuthType;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgEncryption;
		private FlexComboBox flexComboBoxEncLevel;
        private ZMLabel lblEncLevel;
		private FlexComboBox flexComboBoxKeyIndex;
        private ZMLabel lblKeyIndex;
        private ZMTextBox txtEncKey;
        private ZMLabel lblEncKey;
        private ZMLabel lblAuthType;
		private FlexComboBox flexComboBoxKeyType;
        private ZMLabel lblKeyType;
		/// <summary>
		/// The profile being shown or edited; the same object the caller passed in, changed in
		/// place by bindings, SetObjectValues and the 802.1x sub-dialogs.
		/// </summary>
		private Profile m_objProf;
		private Profile m_objOldProf;
		/// <summary>
		/// New, Edit or View; View makes fields read-only and turns OK into a plain close, and the
		/// other two change the duplicate-name and duplicate-SSID checks.
		/// </summary>
		private UserAction m_enAction;
		private ImgButton imgButtonCisco;
		private ZMCheckBox chkOpenLanding;
        private ZMLabel lblServiceProvider;
		private ZMTextBox txtServiceProvider;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Name at construction; IsValid skips the file-exists check for an Edit whose trimmed name
		/// still equals it.
		/// </summary>
		private string m_strOrigProfName;
        /// <summary>
        /// Set by DoesSSIDAlreadyExists when the user declines to replace a profile with the same
        /// SSID; imgButtonOk_Click reads it, aborts, and resets it to false.
        /// </summary>
        private bool blnReturn;
        /// <summary>
        /// Set once an Edit has found other profiles sharing the new SSID; makes imgButtonOk_Click
        /// hand the renamed old profile to FrmProfiles.
        /// </summary>
        private bool blnIsEdited = false;
        /// <summary>
        /// Name of the profile found to share the SSID; an empty string means no conflict was
        /// accepted, and imgButtonOk_Click copies a non-empty value into the profile name.
        /// </summary>
        private string strProfileName;
        /// <summary>
        /// Profile name at construction, used to locate the old profile's file when an edited
        /// profile is renamed.
        /// </summary>
        private string strOldProfileName;
        /// <summary>
        /// SSID at construction; the duplicate-SSID scan only runs its checks when the SSID text
        /// differs from this.
        /// </summary>
        private string stroldSSID;

        /// <summary>
        /// 0 by default, 2100 or 2200 when checkWlanPluginType recognises the active adapter; 2100
        /// removes WEP from the WPA and WPA2 encryption lists.
        /// </summary>
        private int m_WlanPluginType = 0;
        private ZMCheckBox chkWindowsAuth;

		/// <summary>
		/// The profile is cast to WLANProfile to read its SSID, so any other Profile subtype makes
		/// the constructor throw InvalidCastException.
		/// </summary>
		public FrmWLANProf(Profile objProf,UserAction enAction,string strCaption)
		{
			InitializeComponent();	
			
			// Must run before Load, because the network-authentication handler reads
			// m_WlanPluginType when it builds the encryption list.
			checkWlanPluginType();
		
			blnReturn = false;
			strProfileName = "";
			// The designer code does not place the key type, key index and key size combos on the
			// Encryption page, so they are added here; without these lines they would not appear.
			tbpgEncryption.Controls.Add(flexComboBoxKeyType);
			tbpgEncryption.Controls.Add(flexComboBoxKeyIndex);
			tbpgEncryption.Controls.Add(flexComboBoxEncLevel);			
			m_objProf = objProf;
			m_enAction = enAction;
			
			m_strOrigProfName = m_objProf.Name;	
			
			strOldProfileName = m_objProf.Name;
			
			stroldSSID = ((WLANProfile)m_objProf).GeneralInformation.SSID;

			// Preset so that closing the form any way other than a successful OK reports Cancel.
			this.DialogResult=DialogResult.Cancel;
			this.Text = strCaption + " " + GUIContext.ActiveLang.getString(Common.WLAN)+" "+GUIContext.ActiveLang.getString(Common.Profile);		
			
			GUIFuncLib.initDialogImages(this,true,"Profile Manager",50,this.Height - 65);
			
			this.Tag = (bool)false;
						
			imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Ok);	
			imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Cancel);	
			imgButtonMore.Caption = GUIContext.ActiveLang.getString(Common.More) + "..." ;
		
			imgButtonCisco.Caption = GUIContext.ActiveLang.getString(Common.CiscoOptions) + "..." ;
			
			GUIFuncLib.initImgButton28(imgButtonOk);
			GUIFuncLib.initImgButton28(imgButtonCancel);
			GUIFuncLib.initImgButton28(imgButtonMore);
			GUIFuncLib.initImgButton28(imgButtonCisco);
				
			GUIFuncLib.initCombo(flexComboBoxNetAuth);
			GUIFuncLib.initCombo(flexComboBoxEncryption);
			GUIFuncLib.initCombo(flexComboBoxAuthType);
			GUIFuncLib.initCombo(flexComboBoxEncLevel);
			GUIFuncLib.initCombo(flexComboBoxKeyIndex);
			GUIFuncLib.initCombo(flexComboBoxKeyType);
			
			this.tbpgEncryption.Title = GUIContext.ActiveLang.getString(Common.Encryption);	
			this.tbpgEncryption.ToolTip = GUIContext.ActiveLang.getString(Common.EncryptionRelSettings);
			this.tbpgGen.Title = GUIContext.ActiveLang.getString(Common.General);							
			this.tbpgGen.ToolTip = GUIContext.ActiveLang.getString(Common.GeneralSettings);
			this.tbpgSecurity.Title = GUIContext.ActiveLang.getString(Common.Security);		
			this.tbpgSecurity.ToolTip = GUIContext.ActiveLang.getString(Common.SecurityRelSettings);


            // Chained assignment: every listed control gets the skin's data font in one statement.
            this.lblProfName.Font = this.radbtnInfra.Font = this.grpbxOpMode.Font = this.radbtnAdHoc.Font = this.lblSSID.Font
                = this.txtProfName.Font = this.txtSSID.Font = GUIContext.ActiveSkin.FONTS_DATA;

            this.lblProfName.Text = GUIContext.ActiveLang.getString(Common.ProfileName);
            this.lblSSID.Text = GUIContext.ActiveLang.getString(Common.SSID);
            this.grpbxOpMode.Text = GUIContext.ActiveLang.getString(Common.OpMode);
            this.radbtnAdHoc.Text = GUIContext.ActiveLang.getString(Common.Ad_Hoc);
            this.radbtnInfra.Text = GUIContext.ActiveLang.getString(Common.Infrastructure);

            this.lblNetAuth.Font = this.lblEncryption.Font = this.chk8021x.Font = this.chkWindowsAuth.Font = this.lblAuthType.Font = GUIContext.ActiveSkin.FONTS_DATA;
            this.lblNetAuth.Text = GUIContext.ActiveLang.getString(Common.NetAuth);
            this.lblEncryption.Text = GUIContext.ActiveLang.getString(Common.DataEncr);
            this.chk8021x.Text = GUIContext.ActiveLang.getString(Common.Enable8021x);
            this.lblAuthType.Text = GUIContext.ActiveLang.getString(Common.AuthType);
            

            this.lblEncLevel.Font = this.lblKeyIndex.Font = this.lblEncKey.Font = this.lblKeyType.Font = GUIContext.ActiveSkin.FONTS_DATA;
            this.txtEncKey.Font = GUIContext.ActiveSkin.FONTS_DATA;
            this.lblEncLevel.Text = GUIContext.ActiveLang.getString(Common.EncryptionLength);
            this.lblKeyIndex.Text = GUIContext.ActiveLang.getString(Common.KeyIndex);
            this.lblEncKey.Text = GUIContext.ActiveLang.getString(Common.KeyValue);
			this.lblKeyType.Text = GUIContext.ActiveLang.getString(Common.KeyType);

            // Start with every dependent control disabled; the selection handlers enable the right
            // ones once Load has filled the lists and selected the profile's values.
            this.imgButtonMore.Enabled = this.flexComboBoxEncryption.Enabled = this.chkWindowsAuth.Enabled =
                this.chk8021x.Enabled = this.flexComboBoxAuthType.Enabled = false;
            this.txtEncKey.Enabled = this.flexComboBoxKeyType.Enabled = this.flexComboBoxKeyIndex.Enabled
                 = this.flexComboBoxEncLevel.Enabled = this.radbtnAdHoc.Enabled = false;

            // View mode: text boxes become read-only and all selectors are disabled, so the
            // handlers that run during Load must not re-enable them (they check m_enAction for
            // this).
            if (m_enAction == UserAction.View)
            {
                this.txtProfName.ReadOnly = this.txtSSID.ReadOnly = this.txtEncKey.ReadOnly = this.txtServiceProvider.ReadOnly = true;
                this.chk8021x.Enabled = false;
                this.flexComboBoxNetAuth.Enabled = this.flexComboBoxEncryption.Enabled
                    = this.flexComboBoxEncLevel.Enabled = this.flexComboBoxKeyIndex.Enabled = this.flexComboBoxKeyType.Enabled
                        = this.flexComboBoxAuthType.Enabled = false;
                this.chkOpenLanding.Enabled = false;
                
            }
            this.chkOpenLanding.Text = GUIContext.ActiveLang.getString(Common.OpenLanding);
            // The extension-options button and the Windows authentication box start hidden or
            // disabled; only the auth-type handler can enable Windows authentication, and only for
            // PEAP.
            this.imgButtonCisco.Visible = false;
            this.chkWindowsAuth.Enabled = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;                   
		}

		/// <summary>
		/// Standard form disposal; releases the designer component container when disposing is
		/// true.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout: creates the tabs and controls and wires the event handlers. Several
		/// texts set here are replaced by localized strings in the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbctrlSettings = new Crownwood.DotNetMagic.Controls.TabControl();
			this.tbpgGen = new Crownwood.DotNetMagic.Controls.TabPage();
            this.lblServiceProvider = new CyreZo.ZMLabel();
            this.txtServiceProvider = new CyreZo.ZMTextBox();
            this.chkOpenLanding = new CyreZo.ZMCheckBox();
			this.grpbxOpMode = new System.Windows.Forms.GroupBox();
            this.radbtnAdHoc = new CyreZo.ZMRadioButton();
            this.radbtnInfra = new CyreZo.ZMRadioButton();
            this.txtSSID = new CyreZo.ZMTextBox();
            this.lblSSID = new CyreZo.ZMLabel();
            this.txtProfName = new CyreZo.ZMTextBox();
            this.lblProfName = new CyreZo.ZMLabel();
			this.tbpgSecurity = new Crownwood.DotNetMagic.Controls.TabPage();
            this.chkWindowsAuth = new CyreZo.ZMCheckBox();
			this.imgButtonCisco = new ImgButton();
			this.flexComboBoxAuthType = new FlexComboBox();
            this.lblAuthType = new CyreZo.ZMLabel();
			this.imgButtonMore = new ImgButton();
            this.chk8021x = new CyreZo.ZMCheckBox();
			this.flexComboBoxEncryption = new FlexComboBox();
            this.lblEncryption = new CyreZo.ZMLabel();
			this.flexComboBoxNetAuth = new FlexComboBox();
            this.lblNetAuth = new CyreZo.ZMLabel();
			this.tbpgEncryption = new Crownwood.DotNetMagic.Controls.TabPage();
            this.lblKeyType = new CyreZo.ZMLabel();
            this.txtEncKey = new CyreZo.ZMTextBox();
            this.lblEncKey = new CyreZo.ZMLabel();
            this.lblKeyIndex = new CyreZo.ZMLabel();
            this.lblEncLevel = new CyreZo.ZMLabel();
			this.flexComboBoxKeyType = new FlexComboBox();
			this.flexComboBoxKeyIndex = new FlexComboBox();
			this.flexComboBoxEncLevel = new FlexComboBox();
			this.imgButtonOk = new ImgButton();
			this.imgButtonCancel = new ImgButton();
			this.tbctrlSettings.SuspendLayout();
			this.tbpgGen.SuspendLayout();
			this.grpbxOpMode.SuspendLayout();
			this.tbpgSecurity.SuspendLayout();
			this.tbpgEncryption.SuspendLayout();
			this.SuspendLayout();
			// tbctrlSettings
			this.tbctrlSettings.AllowDrop = false;
			this.tbctrlSettings.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbctrlSettings.Location = new System.Drawing.Point(8, 32);
			this.tbctrlSettings.Name = "tbctrlSettings";
			this.tbctrlSettings.PositionTop = true;
			this.tbctrlSettings.SelectedIndex = 0;
			this.tbctrlSettings.Size = new System.Drawing.Size(480, 272);
			this.tbctrlSettings.TabIndex = 3;
			this.tbctrlSettings.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
																								   this.tbpgGen,
																								   this.tbpgSecurity,
																								   this.tbpgEncryption});
			this.tbctrlSettings.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tbctrlSettings_SelectionChanged);
			// tbpgGen
            this.tbpgGen.Controls.Add(this.lblServiceProvider);
			this.tbpgGen.Controls.Add(this.txtServiceProvider);
			this.tbpgGen.Controls.Add(this.chkOpenLanding);
			this.tbpgGen.Controls.Add(this.grpbxOpMode);
			this.tbpgGen.Controls.Add(this.txtSSID);
			this.tbpgGen.Controls.Add(this.lblSSID);
			this.tbpgGen.Controls.Add(this.txtProfName);
			this.tbpgGen.Controls.Add(this.lblProfName);
			this.tbpgGen.InactiveBackColor = System.Drawing.Color.Empty;
			this.tbpgGen.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tbpgGen.InactiveTextColor = System.Drawing.Color.Empty;
			this.tbpgGen.Location = new System.Drawing.Point(0, 25);
			this.tbpgGen.Name = "tbpgGen";
			this.tbpgGen.SelectBackColor = System.Drawing.Color.Empty;
			this.tbpgGen.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tbpgGen.SelectTextColor = System.Drawing.Color.Empty;
			this.tbpgGen.Size = new System.Drawing.Size(480, 247);
			this.tbpgGen.TabIndex = 0;
			this.tbpgGen.Title = "General";
			this.tbpgGen.ToolTip = "General Settings";
			// lblServiceProvider
            this.lblServiceProvider.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblServiceProvider.Location = new System.Drawing.Point(16, 58);
			this.lblServiceProvider.Name = "lblServiceProvider";
			this.lblServiceProvider.Size = new System.Drawing.Size(136, 16);
			this.lblServiceProvider.TabIndex = 17;
			this.lblServiceProvider.Text = GUIContext.ActiveLang.getString(Common.Label_ServiceProvider);
			// txtServiceProvider
			this.txtServiceProvider.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtServiceProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtServiceProvider.Location = new System.Drawing.Point(176, 55);
			this.txtServiceProvider.MaxLength = 50;
			this.txtServiceProvider.Name = "txtServiceProvider";
			this.txtServiceProvider.Size = new System.Drawing.Size(192, 22);
			this.txtServiceProvider.TabIndex = 2;
			this.txtServiceProvider.Text = "";
			// chkOpenLanding
			this.chkOpenLanding.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkOpenLanding.Location = new System.Drawing.Point(200, 206);
			this.chkOpenLanding.Name = "chkOpenLanding";
			this.chkOpenLanding.Size = new System.Drawing.Size(272, 40);
			this.chkOpenLanding.TabIndex = 14;
            this.chkOpenLanding.Text = GUIFuncLib.ActiveLang.getString(Common.CheckBtn_OpenLandingPage);
			// grpbxOpMode
			this.grpbxOpMode.Controls.Add(this.radbtnAdHoc);
			this.grpbxOpMode.Controls.Add(this.radbtnInfra);
			this.grpbxOpMode.Location = new System.Drawing.Point(16, 120);
			this.grpbxOpMode.Name = "grpbxOpMode";
			this.grpbxOpMode.Size = new System.Drawing.Size(448, 64);
			this.grpbxOpMode.TabIndex = 4;
			this.grpbxOpMode.TabStop = false;
			this.grpbxOpMode.Text = GUIFuncLib.ActiveLang.getString(Common.OpMode);
			// radbtnAdHoc
			this.radbtnAdHoc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnAdHoc.Location = new System.Drawing.Point(224, 32);
			this.radbtnAdHoc.Name = "radbtnAdHoc";
			this.radbtnAdHoc.Size = new System.Drawing.Size(184, 24);
			this.radbtnAdHoc.TabIndex = 1;
			this.radbtnAdHoc.Text = GUIFuncLib.ActiveLang.getString(Common.Ad_Hoc);
			// radbtnInfra
			this.radbtnInfra.Checked = true;
			this.radbtnInfra.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnInfra.Location = new System.Drawing.Point(8, 32);
			this.radbtnInfra.Name = "radbtnInfra";
			this.radbtnInfra.Size = new System.Drawing.Size(184, 24);
			this.radbtnInfra.TabIndex = 0;
			this.radbtnInfra.TabStop = true;
			this.radbtnInfra.Text = GUIFuncLib.ActiveLang.getString(Common.Infrastructure);
			// txtSSID
			this.txtSSID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtSSID.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtSSID.Location = new System.Drawing.Point(176, 88);
			this.txtSSID.MaxLength = 50;
			this.txtSSID.Name = "txtSSID";
			this.txtSSID.Size = new System.Drawing.Size(192, 22);
			this.txtSSID.TabIndex = 3;
			this.txtSSID.Text = "";
			// lblSSID
            this.lblSSID.Location = new System.Drawing.Point(16, 90);
			this.lblSSID.Name = "lblSSID";
			this.lblSSID.Size = new System.Drawing.Size(136, 16);
			this.lblSSID.TabIndex = 2;
			this.lblSSID.Text =  GUIFuncLib.ActiveLang.getString(Common.SSID);
			// txtProfName
			this.txtProfName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtProfName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtProfName.Location = new System.Drawing.Point(176, 24);
			this.txtProfName.MaxLength = 50;
			this.txtProfName.Name = "txtProfName";
			this.txtProfName.Size = new System.Drawing.Size(192, 22);
			this.txtProfName.TabIndex = 1;
			this.txtProfName.Text = "";
			// lblProfName
			this.lblProfName.Location = new System.Drawing.Point(16, 24);
			this.lblProfName.Name = "lblProfName";
			this.lblProfName.Size = new System.Drawing.Size(136, 24);
			this.lblProfName.TabIndex = 0;
			this.lblProfName.Text = GUIContext.ActiveLang.getString(Common.ProfileName);
			// tbpgSecurity
			this.tbpgSecurity.Controls.Add(this.chkWindowsAuth);
			this.tbpgSecurity.Controls.Add(this.imgButtonCisco);
			this.tbpgSecurity.Controls.Add(this.flexComboBoxAuthType);
			this.tbpgSecurity.Controls.Add(this.lblAuthType);
			this.tbpgSecurity.Controls.Add(this.imgButtonMore);
			this.tbpgSecurity.Controls.Add(this.chk8021x);
			this.tbpgSecurity.Controls.Add(this.flexComboBoxEncryption);
			this.tbpgSecurity.Controls.Add(this.lblEncryption);
			this.tbpgSecurity.Controls.Add(this.flexComboBoxNetAuth);
			this.tbpgSecurity.Controls.Add(this.lblNetAuth);
			this.tbpgSecurity.InactiveBackColor = System.Drawing.Color.Empty;
			this.tbpgSecurity.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tbpgSecurity.InactiveTextColor = System.Drawing.Color.Empty;
			this.tbpgSecurity.Location = new System.Drawing.Point(0, 25);
			this.tbpgSecurity.Name = "tbpgSecurity";
			this.tbpgSecurity.SelectBackColor = System.Drawing.Color.Empty;
			this.tbpgSecurity.Selected = false;
			this.tbpgSecurity.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tbpgSecurity.SelectTextColor = System.Drawing.Color.Empty;
			this.tbpgSecurity.Size = new System.Drawing.Size(480, 247);
			this.tbpgSecurity.TabIndex = 0;
			this.tbpgSecurity.Title = "Security";
			this.tbpgSecurity.ToolTip = "Security related settings";
			this.tbpgSecurity.PropertyChanged += new Crownwood.DotNetMagic.Controls.TabPage.PropChangeHandler(this.tbpgSecurity_PropertyChanged);
			// chkWindowsAuth
			this.chkWindowsAuth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkWindowsAuth.Location = new System.Drawing.Point(16, 184);
			this.chkWindowsAuth.Name = "chkWindowsAuth";
			this.chkWindowsAuth.Size = new System.Drawing.Size(232, 24);
			this.chkWindowsAuth.TabIndex = 9;
			this.chkWindowsAuth.Text = "Enable Windows Authentication";
			this.chkWindowsAuth.CheckedChanged += new System.EventHandler(this.chkWindowsAuth_CheckedChanged);
			// imgButtonCisco
			this.imgButtonCisco.AutoSize = false;
			this.imgButtonCisco.Caption = "";
			this.imgButtonCisco.CaptionAtBottom = false;
			this.imgButtonCisco.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonCisco.ImageOff = null;
			this.imgButtonCisco.ImageOn = null;
			this.imgButtonCisco.Location = new System.Drawing.Point(344, 192);
			this.imgButtonCisco.Name = "imgButtonCisco";
			this.imgButtonCisco.ShowFocusRect = false;
			this.imgButtonCisco.Size = new System.Drawing.Size(130, 24);
			this.imgButtonCisco.TabIndex = 8;
			this.imgButtonCisco.Click += new System.EventHandler(this.imgButtonCisco_Click);
			// flexComboBoxAuthType
			this.flexComboBoxAuthType.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxAuthType.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxAuthType.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxAuthType.CaptionImage = null;
			this.flexComboBoxAuthType.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxAuthType.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxAuthType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxAuthType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxAuthType.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.flexComboBoxAuthType.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxAuthType.HorizontalItemMargin = 0;
			this.flexComboBoxAuthType.ImageWidth = 0;
			this.flexComboBoxAuthType.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxAuthType.ItemSelectionMode = FlexListBoxSelMode.SingleSelection;
			this.flexComboBoxAuthType.Location = new System.Drawing.Point(184, 152);
			this.flexComboBoxAuthType.Name = "flexComboBoxAuthType";
			this.flexComboBoxAuthType.Size = new System.Drawing.Size(176, 23);
			this.flexComboBoxAuthType.TabIndex = 6;
			this.flexComboBoxAuthType.VerticalItemMargin = 0;
			this.flexComboBoxAuthType.SelectedIndexChanged += new System.EventHandler(this.flexComboBoxAuthType_SelectedIndexChanged);
			// lblAuthType
			this.lblAuthType.Location = new System.Drawing.Point(16, 152);
			this.lblAuthType.Name = "lblAuthType";
			this.lblAuthType.Size = new System.Drawing.Size(168, 40);
			this.lblAuthType.TabIndex = 5;
			this.lblAuthType.Text = GUIContext.ActiveLang.getString(Common.AuthType);
			// imgButtonMore
			this.imgButtonMore.AutoSize = false;
			this.imgButtonMore.Caption = "";
			this.imgButtonMore.CaptionAtBottom = false;
			this.imgButtonMore.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonMore.ImageOff = null;
			this.imgButtonMore.ImageOn = null;
			this.imgButtonMore.Location = new System.Drawing.Point(376, 152);
			this.imgButtonMore.Name = "imgButtonMore";
			this.imgButtonMore.ShowFocusRect = false;
			this.imgButtonMore.Size = new System.Drawing.Size(80, 24);
			this.imgButtonMore.TabIndex = 7;
			this.imgButtonMore.Click += new System.EventHandler(this.imgButtonMore_Click);
			// chk8021x
			this.chk8021x.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chk8021x.Location = new System.Drawing.Point(16, 115);
			this.chk8021x.Name = "chk8021x";
			this.chk8021x.Size = new System.Drawing.Size(320, 24);
			this.chk8021x.TabIndex = 4;
			this.chk8021x.Text = "Enable 802.1x Authentication";
			this.chk8021x.CheckedChanged += new System.EventHandler(this.chk8021x_CheckedChanged);
			// flexComboBoxEncryption
			this.flexComboBoxEncryption.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxEncryption.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxEncryption.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxEncryption.CaptionImage = null;
			this.flexComboBoxEncryption.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxEncryption.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxEncryption.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxEncryption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxEncryption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.flexComboBoxEncryption.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxEncryption.HorizontalItemMargin = 0;
			this.flexComboBoxEncryption.ImageWidth = 0;
			this.flexComboBoxEncryption.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxEncryption.ItemSelectionMode = FlexListBoxSelMode.SingleSelection;
			this.flexComboBoxEncryption.Location = new System.Drawing.Point(184, 72);
			this.flexComboBoxEncryption.Name = "flexComboBoxEncryption";
			this.flexComboBoxEncryption.Size = new System.Drawing.Size(224, 23);
			this.flexComboBoxEncryption.TabIndex = 3;
			this.flexComboBoxEncryption.VerticalItemMargin = 0;
			this.flexComboBoxEncryption.SelectedIndexChanged += new System.EventHandler(this.flexComboBoxEncryption_SelectedIndexChanged);
			// lblEncryption
			this.lblEncryption.Location = new System.Drawing.Point(16, 72);
			this.lblEncryption.Name = "lblEncryption";
			this.lblEncryption.Size = new System.Drawing.Size(168, 40);
			this.lblEncryption.TabIndex = 2;
			this.lblEncryption.Text = GUIContext.ActiveLang.getString(Common.VPNDataEncryption);
			// flexComboBoxNetAuth
			this.flexComboBoxNetAuth.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxNetAuth.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxNetAuth.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxNetAuth.CaptionImage = null;
			this.flexComboBoxNetAuth.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxNetAuth.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxNetAuth.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxNetAuth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxNetAuth.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.flexComboBoxNetAuth.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxNetAuth.HorizontalItemMargin = 0;
			this.flexComboBoxNetAuth.ImageWidth = 0;
			this.flexComboBoxNetAuth.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxNetAuth.ItemSelectionMode = FlexListBoxSelMode.SingleSelection;
			this.flexComboBoxNetAuth.Location = new System.Drawing.Point(184, 24);
			this.flexComboBoxNetAuth.Name = "flexComboBoxNetAuth";
			this.flexComboBoxNetAuth.Size = new System.Drawing.Size(224, 23);
			this.flexComboBoxNetAuth.TabIndex = 1;
			this.flexComboBoxNetAuth.VerticalItemMargin = 0;
			this.flexComboBoxNetAuth.SelectedIndexChanged += new System.EventHandler(this.flexComboBoxNetAuth_SelectedIndexChanged);
			// lblNetAuth
			this.lblNetAuth.Location = new System.Drawing.Point(16, 24);
			this.lblNetAuth.Name = "lblNetAuth";
			this.lblNetAuth.Size = new System.Drawing.Size(168, 40);
			this.lblNetAuth.TabIndex = 0;
			this.lblNetAuth.Text = GUIContext.ActiveLang.getString(Common.NetAuth);
			// tbpgEncryption
			this.tbpgEncryption.Controls.Add(this.lblKeyType);
			this.tbpgEncryption.Controls.Add(this.txtEncKey);
			this.tbpgEncryption.Controls.Add(this.lblEncKey);
			this.tbpgEncryption.Controls.Add(this.lblKeyIndex);
			this.tbpgEncryption.Controls.Add(this.lblEncLevel);
			this.tbpgEncryption.InactiveBackColor = System.Drawing.Color.Empty;
			this.tbpgEncryption.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tbpgEncryption.InactiveTextColor = System.Drawing.Color.Empty;
			this.tbpgEncryption.Location = new System.Drawing.Point(0, 25);
			this.tbpgEncryption.Name = "tbpgEncryption";
			this.tbpgEncryption.SelectBackColor = System.Drawing.Color.Empty;
			this.tbpgEncryption.Selected = false;
			this.tbpgEncryption.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tbpgEncryption.SelectTextColor = System.Drawing.Color.Empty;
			this.tbpgEncryption.Size = new System.Drawing.Size(480, 247);
			this.tbpgEncryption.TabIndex = 0;
			this.tbpgEncryption.Title = "Encryption";
			this.tbpgEncryption.ToolTip = "Encryption related settings";
			// lblKeyType
			this.lblKeyType.Location = new System.Drawing.Point(16, 124);
			this.lblKeyType.Name = "lblKeyType";
			this.lblKeyType.Size = new System.Drawing.Size(168, 24);
			this.lblKeyType.TabIndex = 4;
			this.lblKeyType.Text = GUIContext.ActiveLang.getString(Common.KeyType);
			// txtEncKey
			this.txtEncKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtEncKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEncKey.Location = new System.Drawing.Point(240, 174);
			this.txtEncKey.MaxLength = 50;
			this.txtEncKey.Name = "txtEncKey";
			this.txtEncKey.PasswordChar = '*';
			this.txtEncKey.Size = new System.Drawing.Size(168, 22);
			this.txtEncKey.TabIndex = 7;
			this.txtEncKey.Text = "";
			// lblEncKey
			this.lblEncKey.Location = new System.Drawing.Point(16, 174);
			this.lblEncKey.Name = "lblEncKey";
			this.lblEncKey.Size = new System.Drawing.Size(136, 24);
			this.lblEncKey.TabIndex = 6;
			this.lblEncKey.Text = GUIContext.ActiveLang.getString(Common.Label_EncryptionKey);
			// lblKeyIndex
			this.lblKeyIndex.Location = new System.Drawing.Point(16, 74);
			this.lblKeyIndex.Name = "lblKeyIndex";
			this.lblKeyIndex.Size = new System.Drawing.Size(168, 24);
			this.lblKeyIndex.TabIndex = 2;
			this.lblKeyIndex.Text = GUIContext.ActiveLang.getString(Common.KeyIndex);
			// lblEncLevel
			this.lblEncLevel.Location = new System.Drawing.Point(16, 24);
			this.lblEncLevel.Name = "lblEncLevel";
			this.lblEncLevel.Size = new System.Drawing.Size(168, 24);
			this.lblEncLevel.TabIndex = 0;
			this.lblEncLevel.Text = GUIContext.ActiveLang.getString(Common.Label_EncryptionLevel);
			// flexComboBoxKeyType
			this.flexComboBoxKeyType.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxKeyType.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxKeyType.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxKeyType.CaptionImage = null;
			this.flexComboBoxKeyType.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxKeyType.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxKeyType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxKeyType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxKeyType.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.flexComboBoxKeyType.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxKeyType.HorizontalItemMargin = 0;
			this.flexComboBoxKeyType.ImageWidth = 0;
			this.flexComboBoxKeyType.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxKeyType.ItemSelectionMode = FlexListBoxSelMode.SingleSelection;
			this.flexComboBoxKeyType.Location = new System.Drawing.Point(240, 124);
			this.flexComboBoxKeyType.Name = "flexComboBoxKeyType";
			this.flexComboBoxKeyType.Size = new System.Drawing.Size(168, 23);
			this.flexComboBoxKeyType.TabIndex = 5;
			this.flexComboBoxKeyType.VerticalItemMargin = 0;
			// flexComboBoxKeyIndex
			this.flexComboBoxKeyIndex.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxKeyIndex.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxKeyIndex.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxKeyIndex.CaptionImage = null;
			this.flexComboBoxKeyIndex.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxKeyIndex.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxKeyIndex.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxKeyIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxKeyIndex.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.flexComboBoxKeyIndex.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxKeyIndex.HorizontalItemMargin = 0;
			this.flexComboBoxKeyIndex.ImageWidth = 0;
			this.flexComboBoxKeyIndex.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxKeyIndex.ItemSelectionMode = FlexListBoxSelMode.SingleSelection;
			this.flexComboBoxKeyIndex.Location = new System.Drawing.Point(240, 74);
			this.flexComboBoxKeyIndex.Name = "flexComboBoxKeyIndex";
			this.flexComboBoxKeyIndex.Size = new System.Drawing.Size(168, 23);
			this.flexComboBoxKeyIndex.TabIndex = 3;
			this.flexComboBoxKeyIndex.VerticalItemMargin = 0;
			// flexComboBoxEncLevel
			this.flexComboBoxEncLevel.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxEncLevel.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxEncLevel.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxEncLevel.CaptionImage = null;
			this.flexComboBoxEncLevel.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxEncLevel.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxEncLevel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxEncLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxEncLevel.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.flexComboBoxEncLevel.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxEncLevel.HorizontalItemMargin = 0;
			this.flexComboBoxEncLevel.ImageWidth = 0;
			this.flexComboBoxEncLevel.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxEncLevel.ItemSelectionMode = FlexListBoxSelMode.SingleSelection;
			this.flexComboBoxEncLevel.Location = new System.Drawing.Point(240, 24);
			this.flexComboBoxEncLevel.Name = "flexComboBoxEncLevel";
			this.flexComboBoxEncLevel.Size = new System.Drawing.Size(168, 23);
			this.flexComboBoxEncLevel.TabIndex = 1;
			this.flexComboBoxEncLevel.VerticalItemMargin = 0;
			// imgButtonOk
			this.imgButtonOk.AutoSize = false;
			this.imgButtonOk.Caption = "";
			this.imgButtonOk.CaptionAtBottom = false;
			this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonOk.ImageOff = null;
			this.imgButtonOk.ImageOn = null;
			this.imgButtonOk.Location = new System.Drawing.Point(264, 344);
			this.imgButtonOk.Name = "imgButtonOk";
			this.imgButtonOk.ShowFocusRect = false;
			this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
			this.imgButtonOk.TabIndex = 7;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// imgButtonCancel
			this.imgButtonCancel.AutoSize = false;
			this.imgButtonCancel.Caption = "";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(384, 344);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = false;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 8;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// FrmWLANProf
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BorderColor = System.Drawing.SystemColors.Control;
			this.BorderFillColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(496, 376);
			this.Controls.Add(this.imgButtonCancel);
			this.Controls.Add(this.imgButtonOk);
			this.Controls.Add(this.tbctrlSettings);
			this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmWLANProf";
			this.Text = "FrmProfMain";
			this.Load += new System.EventHandler(this.FrmWLANProf_Load);
			this.tbctrlSettings.ResumeLayout(false);
			this.tbpgGen.ResumeLayout(false);
			this.grpbxOpMode.ResumeLayout(false);
			this.tbpgSecurity.ResumeLayout(false);
			this.tbpgEncryption.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Copies the profile into the controls. Name, SSID and key are data-bound, so edits flow
		/// back to m_objProf; the other values are copied once. Order matters: choosing the network
		/// authentication fires its handler, which rebuilds the encryption and auth-type lists and
		/// forces the 802.1x box. So encryption, then 802.1x, then auth type are selected
		/// afterwards, each overriding what the earlier handler set. Must run after fillCombos so
		/// FindByValueInFlexCombo can find items.
		/// </summary>
		private void GetObjectValues()
		{
			try
			{
				this.txtProfName.DataBindings.Add("Text",m_objProf,"Name");
				this.txtSSID.DataBindings.Add("Text",m_objProf,"GeneralInformation.SSID");
				this.chkOpenLanding.Checked = false;
				// Sections are read by property name through reflection, so any profile type
				// exposing a public GeneralInformation property works here.
				WLANGeneralInfo objGenInfo = (WLANGeneralInfo)m_objProf.GetType().InvokeMember("GeneralInformation",BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public,null,m_objProf,null);
				if(objGenInfo != null)
				{
					if(objGenInfo.OperatingMode == WLANOpMode.Infrastructure)
						this.radbtnInfra.Checked = true;
					else
						this.radbtnAdHoc.Checked = true;
					this.chkOpenLanding.Checked =  objGenInfo.OpenLandingPage;
				}

				WLANSecurityInfo objSecInfo = (WLANSecurityInfo)m_objProf.GetType().InvokeMember("SecurityInformation",BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public,null,m_objProf,null);
		
				if(objSecInfo != null)
				{
					// Selecting this fires flexComboBoxNetAuth_SelectedIndexChanged, which clears
					// and refills flexComboBoxEncryption; only after that can the stored
					// encryption value be found.
					GUIFuncLib.FindByValueInFlexCombo(this.flexComboBoxNetAuth,objSecInfo.NetworkAuthentication.ToString(),true);
					GUIFuncLib.FindByValueInFlexCombo(this.flexComboBoxEncryption,objSecInfo.DataEncryption.ToString(),true);
					// Overrides the value the network-authentication handler forced. Changing it
					// fires chk8021x_CheckedChanged, which resets the auth type to None, hence
					// auth type is selected after this.
					this.chk8021x.Checked = objSecInfo.Is8021xEnabled;

					// Creates an empty extension if the profile has none, so the profile object is
					// changed even when the dialog is later cancelled.
					if(m_objProf.Extension != null)
						this.chkWindowsAuth.Checked = ((ProfileExtension1)m_objProf.Extension).IsWindowsAuthEnabled;
					else
					{
						m_objProf.Extension = new ProfileExtension1();
						this.chkWindowsAuth.Checked = ((ProfileExtension1)m_objProf.Extension).IsWindowsAuthEnabled;
					}

					GUIFuncLib.FindByValueInFlexCombo(this.flexComboBoxAuthType,objSecInfo.AuthenticationType.ToString(),true);
				}

				WLANEncryptionInfo objEncInfo = (WLANEncryptionInfo)m_objProf.GetType().InvokeMember("EncryptionInformation",BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public,null,m_objProf,null);
				if(objEncInfo != null)
				{
					GUIFuncLib.FindByValueInFlexCombo(this.flexComboBoxEncLevel,objEncInfo.KeySize.ToString(),true);
					GUIFuncLib.FindByValueInFlexCombo(this.flexComboBoxKeyIndex,objEncInfo.KeyIndex.ToString(),true);
					GUIFuncLib.FindByValueInFlexCombo(this.flexComboBoxKeyType,objEncInfo.KeyType.ToString(),true);
				}
				
				// Bound after the encryption combos so the key text is in place once
				// checkIfWEPApplicable has decided whether the box is enabled.
				this.txtEncKey.DataBindings.Add("Text",m_objProf,"EncryptionInformation.Key");

				if(m_objProf.Extension != null)
				{
					if(m_objProf.Extension is ProfileExtension1)
						this.txtServiceProvider.Text = ((ProfileExtension1)m_objProf.Extension).ServiceProvider;
				}

                // Selects every tab in turn so each page has been shown once before the user sees
                // the form, then returns to the General tab.
                foreach (Crownwood.DotNetMagic.Controls.TabPage pg in this.tbctrlSettings.TabPages)
                    this.tbctrlSettings.SelectedTab = pg;

                this.tbctrlSettings.SelectedTab = this.tbpgGen;

			}
			catch(Exception e)
			{
				// Any failure is only logged; the form still opens with whatever values were set
				// before the exception.
				GUIContext.AppBugsHandler.Log(e,"CyreZo");
			}		
		}

		/// <summary>
		/// Scans strPath\WLAN\*.xml for other profiles with the same SSID (exact, case-sensitive
		/// match), but only if the SSID was changed. New: on the first match the user is asked to
		/// replace it; Yes stores that profile's name in strProfileName and No sets blnReturn.
		/// Edit: differently named matches are counted and the last name kept, then one prompt
		/// follows. Example: SSID changed to "net1" and A.xml and B.xml both use it, so the count
		/// is 2 and the prompt names B.
		/// </summary>
		private void DoesSSIDAlreadyExists(string strPath)
		{
			DialogResult retVal;
			try
			{
				// If either folder is missing nothing is checked and no flags change.
				if ((Directory.Exists(strPath))&&(Directory.Exists(Path.Combine(strPath,"WLAN"))))
				{
					string[] arrIniFiles = Directory.GetFiles(Path.Combine(strPath,"WLAN"),"*.xml");

					int intNumberOfEdited = 0;

					for (int ipCount = 0;ipCount < arrIniFiles.Length;ipCount ++)
					{

						Profile objProfile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(arrIniFiles[ipCount],typeof(WLANProfile));
						if (objProfile!= null)
						{
							if (((WLANProfile)objProfile).GeneralInformation.SSID == this.txtSSID.Text)
							{
								if (stroldSSID != this.txtSSID.Text)
								{
									if (m_enAction == UserAction.New)
									{
										retVal = DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.ProfileAlreadyExist)
											+ ((WLANProfile)(object)objProfile).Name + GUIContext.ActiveLang.getString(Common.ReplaceProfile),this,MessageBoxButtons.YesNo,MessageBoxIcon.Warning);
				
										if(retVal == DialogResult.Yes)
											strProfileName = ((WLANProfile)(object)objProfile).Name;
										else
											blnReturn = true;									

										// Stops at the first match, so in New mode only one
										// conflicting profile is ever offered for replacement.
										break;			
									}
									else
									{
										if (m_enAction == UserAction.Edit)
										{
											if (objProfile.Name != this.txtProfName.Text)
											{
												strProfileName = objProfile.Name;
												intNumberOfEdited = intNumberOfEdited + 1;
											}
										}
									}
								}
							
							}
						}
					}
					// One prompt covers all matches. blnIsEdited is set whatever the answer, and
					// blnReturn only on No.
					if (intNumberOfEdited > 0)
					{
						retVal = DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.SSIDInUse)
							+ strProfileName + GUIContext.ActiveLang.getString(Common.ReplaceProfile),this,MessageBoxButtons.YesNo,MessageBoxIcon.Warning);

						blnIsEdited = true;

						if (retVal == DialogResult.No)
							blnReturn = true;
					}
				}


			}
			catch(Exception e)
			{
				GUIContext.AppBugsHandler.Log(e,"CyreZo");
			}
		}
		private void SetObjectValues()
		{
			try
			{
				// Parsed from the literal name "None", case-insensitively; fails and is logged if
				// VPNConnectionType has no such member.
				m_objProf.TypeOfVPN = (VPNConnectionType)Enum.Parse(typeof(VPNConnectionType),"None",true);

				WLANSecurityInfo objSecInfo;
				WLANEncryptionInfo objEncInfo;

				WLANGeneralInfo objGenInfo = (WLANGeneralInfo)m_objProf.GetType().InvokeMember("GeneralInformation",
					BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public,null,m_objProf,null);

				objSecInfo = (WLANSecurityInfo)m_objProf.GetType().InvokeMember("SecurityInformation",
					BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public,null,m_objProf,null);

				objEncInfo = (WLANEncryptionInfo)m_objProf.GetType().InvokeMember("EncryptionInformation",
					BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public,null,m_objProf,null);

				if(objGenInfo == null)
					objGenInfo = new WLANGeneralInfo();

				if(objSecInfo == null)
					objSecInfo = new WLANSecurityInfo();

				if(objEncInfo == null)
					objEncInfo = new WLANEncryptionInfo();


				if(objGenInfo != null)
				{
					if(radbtnInfra.Checked)
						objGenInfo.OperatingMode = WLANOpMode.Infrastructure;
					else
						objGenInfo.OperatingMode = WLANOpMode.AdHoc;

					objGenInfo.OpenLandingPage = this.chkOpenLanding.Checked;
				}

				if(flexComboBoxNetAuth.SelectedItem != null)
					objSecInfo.NetworkAuthentication = (WLANAuthMode)Enum.Parse(typeof(WLANAuthMode),((FlexListItem)this.flexComboBoxNetAuth.SelectedItem).ItemValue,true);

				if(flexComboBoxEncryption.SelectedItem != null)
					objSecInfo.DataEncryption = (WLANDataEncr)Enum.Parse(typeof(WLANDataEncr),((FlexListItem)this.flexComboBoxEncryption.SelectedItem).ItemValue,true);

				// Turning 802.1x off also clears the auth type and details, but only if the
				// profile had it on; a profile that never had it keeps them untouched.
				if(!this.chk8021x.Checked)
				{
					if(objSecInfo.Is8021xEnabled)
					{
						objSecInfo.Is8021xEnabled = false;
						objSecInfo.AuthenticationType = WLANAuthType.None;
						objSecInfo.AuthenticationDetails = null;
					}
				}
				else
				{
					if(this.chk8021x.Checked)
						objSecInfo.Is8021xEnabled = true;
				}

				if(m_objProf.Extension != null)
					((ProfileExtension1)m_objProf.Extension).IsWindowsAuthEnabled = this.chkWindowsAuth.Checked;
				else
				{
					m_objProf.Extension = new ProfileExtension1();
					((ProfileExtension1)m_objProf.Extension).IsWindowsAuthEnabled = this.chkWindowsAuth.Checked;
				}
							



				// Example: WPA2 with AES leaves key size disabled and the key box disabled
				// (checkIfWEPApplicable), so the else branch stores defaults and an empty key. WPA
				// with WPA TKIPAES keeps the key box enabled, so the typed key is stored.
				if(flexComboBoxNetAuth.SelectedItem != null)
				{
					if(flexComboBoxEncLevel.Enabled && flexComboBoxEncLevel.SelectedItem != null)
					{
						objEncInfo.KeySize = (WLANKeySize)Enum.Parse(typeof(WLANKeySize),((FlexListItem)this.flexComboBoxEncLevel.SelectedItem).ItemValue,true);
						// Key index and type fall back to index1 and passphrase when their combo
						// is disabled or empty.
						if((flexComboBoxKeyIndex.Enabled)&&(flexComboBoxKeyIndex.SelectedItem != null))
							objEncInfo.KeyIndex = (WLANKeyIndex)Enum.Parse(typeof(WLANKeyIndex),((FlexListItem)this.flexComboBoxKeyIndex.SelectedItem).ItemValue,true);
						else
							objEncInfo.KeyIndex = WLANKeyIndex.index1;

						if((flexComboBoxKeyType.Enabled)&&(flexComboBoxKeyType.SelectedItem != null))
							objEncInfo.KeyType = (WLANKeyType)Enum.Parse(typeof(WLANKeyType),((FlexListItem)this.flexComboBoxKeyType.SelectedItem).ItemValue,true);
						else
							objEncInfo.KeyType = WLANKeyType.passphrase;

						if(txtEncKey.Enabled)
							objEncInfo.Key = txtEncKey.Text;
						else
							objEncInfo.Key = "";
					}
					else
					{
						objEncInfo.KeySize = WLANKeySize.wepKeySize_64;
						objEncInfo.KeyIndex = WLANKeyIndex.index1;
						objEncInfo.KeyType = WLANKeyType.passphrase;

						// Compares the selected item's value string with the enum name; only plain
						// WPA keeps a key when key size is disabled.
						if(((FlexListItem)this.flexComboBoxNetAuth.SelectedItem).ItemValue.ToString() == WLANAuthMode.WPA.ToString())
						{
							if(this.txtEncKey.Enabled)
								objEncInfo.Key = this.txtEncKey.Text;
							else
								objEncInfo.Key = "";
						}
						else
						{
							objEncInfo.Key = "";
						}				
					}
				}
				else
				{
					objEncInfo.KeySize = WLANKeySize.wepKeySize_64;
					objEncInfo.KeyIndex = WLANKeyIndex.index1;
					objEncInfo.KeyType = WLANKeyType.passphrase;
					objEncInfo.Key = "";
				}
				 
				m_objProf.GetType().InvokeMember("GeneralInformation",BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.Public,null,m_objProf,new object[]{objGenInfo});
				m_objProf.GetType().InvokeMember("SecurityInformation",BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.Public,null,m_objProf,new object[]{objSecInfo});
				m_objProf.GetType().InvokeMember("EncryptionInformation",BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.Public,null,m_objProf,new object[]{objEncInfo});
				
				
				// The extension is assumed to be ProfileExtension1 here; the service provider text
				// is always written, even if empty.
				if(m_objProf.Extension!= null)
					((ProfileExtension1)m_objProf.Extension).ServiceProvider = this.txtServiceProvider.Text;
				else
				{
					m_objProf.Extension= new ProfileExtension1();
					((ProfileExtension1)m_objProf.Extension).ServiceProvider = this.txtServiceProvider.Text;
				}

			}
			catch(Exception ex)
			{
				// On failure, sections already changed stay changed and the profile's
				// ValidateProfile still runs in imgButtonOk_Click.
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}		
		}
		/// <summary>
		/// Fills the network-authentication, key-size, key-index and key-type lists from their
		/// enums. The encryption and auth-type lists are left empty; the network-authentication
		/// handler builds them.
		/// </summary>
		private void fillCombos()
		{
			try
			{
				int index = -1;

				GUIFuncLib.FillComboWithEnum(flexComboBoxNetAuth,typeof(WLANAuthMode));
				// WPA_None and WPA2_None are removed so they cannot be picked, though the handlers
				// still treat them for profiles that already hold them. An index of -1 means the
				// item is absent, and then nothing is removed.
				index = GUIFuncLib.FindByValueInFlexCombo(this.flexComboBoxNetAuth,WLANAuthMode.WPA_None.ToString(),false);
				if (index > -1)
                    this.flexComboBoxNetAuth.Items.RemoveAt(index);
				index = GUIFuncLib.FindByValueInFlexCombo(this.flexComboBoxNetAuth,WLANAuthMode.WPA2_None.ToString(),false);
				if (index > -1)
					this.flexComboBoxNetAuth.Items.RemoveAt(index);

				GUIFuncLib.FillComboWithEnum(flexComboBoxEncLevel,typeof(WLANKeySize));
				GUIFuncLib.FillComboWithEnum(flexComboBoxKeyIndex,typeof(WLANKeyIndex));
				GUIFuncLib.FillComboWithEnum(flexComboBoxKeyType,typeof(WLANKeyType));
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}
		}

		/// <summary>
		/// Binding Format handler: maps a stored WLANOpMode to the two radio buttons; does nothing
		/// unless the target type is bool.
		/// </summary>
		private void OnNetworkModeFormatInfra(object sender,ConvertEventArgs e)
		{
			if(e.DesiredType != typeof(bool))
				return;

			WLANOpMode Infra = (WLANOpMode)Enum.Parse(typeof(WLANOpMode),e.Value.ToString(),true);
			this.radbtnInfra.Checked = Infra == WLANOpMode.Infrastructure;
			this.radbtnAdHoc.Checked = Infra == WLANOpMode.AdHoc;	
		}

		/// <summary>
		/// Binding Parse handler: turns the radio buttons back into a WLANOpMode; Infrastructure
		/// when its button is checked, otherwise AdHoc.
		/// </summary>
		private void OnNetworkModeParseInfra(object sender,ConvertEventArgs e)
		{
			if( e.DesiredType != typeof(WLANOpMode))
				return;

			if(this.radbtnInfra.Checked)
				e.Value = WLANOpMode.Infrastructure;
			else
				e.Value = WLANOpMode.AdHoc;
		}
		
		/// <summary>
		/// Format handler: selects the matching network-authentication item; acts only when the
		/// desired type is object.
		/// </summary>
		private void OnNetworkAuthenticationFormat(object sender,ConvertEventArgs e)
		{
			if( e.DesiredType != typeof(object))
				return;

			GUIFuncLib.FindByValueInFlexCombo(this.flexComboBoxNetAuth,e.Value.ToString(),true);
		}

		/// <summary>
		/// Parse handler: returns the selected network-authentication item as WLANAuthMode, leaving
		/// e.Value untouched when nothing is selected.
		/// </summary>
		private void OnNetworkAuthenticationParse(object sender,ConvertEventArgs e)
		{
			if( e.DesiredType != typeof(WLANAuthMode))
				return;
			
			if(flexComboBoxNetAuth.SelectedItem != null)
				e.Value = Enum.Parse(typeof(WLANAuthMode),((FlexListItem)this.flexComboBoxNetAuth.SelectedItem).ItemValue,true);		
		}	

		private void tbctrlSettings_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
		{

		}

		/// <summary>
		/// Sets m_WlanPluginType from the active WLAN device's name. The name must contain all
		/// three fixed substrings, one of them the model number. Example: a name containing those
		/// substrings and "2200" gives 2200. With no plugin the value stays 0. An exception is
		/// logged and also leaves it 0.
		/// </summary>
		private void checkWlanPluginType()
		{			
			try
			{
				DevicePlugin plugin = GUIFuncLib.GetActivePlugin(NetworkType.WLAN);
				if(plugin != null)
				{
					if(plugin.SelectedDevice.Name.IndexOf("2100") >= 0 &&
						plugin.SelectedDevice.Name.IndexOf("Intel") >= 0 &&
						plugin.SelectedDevice.Name.IndexOf("PRO/Wireless") >= 0 )
						m_WlanPluginType = 2100;
					else if(plugin.SelectedDevice.Name.IndexOf("2200") >= 0 &&
						plugin.SelectedDevice.Name.IndexOf("Intel") >= 0 &&
						plugin.SelectedDevice.Name.IndexOf("PRO/Wireless") >= 0 )
						m_WlanPluginType = 2200;
					else
						m_WlanPluginType = 0;
				}
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}
		}


		#region Controls Event Handlers

		/// <summary>
		/// Enables or disables the key fields for the current network authentication and
		/// encryption. Example: open or shared with WEP or TKIP enables key size, index and type.
		/// Any mode except WPA2/WPA2_None with encryption other than disabled enables the key box.
		/// WPA2 with WEP or WPA TKIPAES re-enables key type and key. An enabled 802.1x with Gtc
		/// disables and clears them all. Called from the encryption, auth-type and 802.1x handlers.
		/// </summary>
		private void checkIfWEPApplicable()
		{
			if(flexComboBoxEncryption.SelectedItem != null)
			{
				// Encryption items are only added by the network-authentication handler after it
				// has a selection, so the network-authentication item is expected to be set here.
				FlexListItem item = (FlexListItem)this.flexComboBoxNetAuth.SelectedItem;
				bool enable = (item.ItemValue == WLANAuthMode.open.ToString() || item.ItemValue == WLANAuthMode.shared.ToString());
				bool radius = (item.ItemValue == WLANAuthMode.WPA2.ToString() || item.ItemValue == WLANAuthMode.WPA2_None.ToString());

				FlexListItem item1 = (FlexListItem)this.flexComboBoxEncryption.SelectedItem;

				this.flexComboBoxEncLevel.Enabled = flexComboBoxKeyIndex.Enabled = flexComboBoxKeyType.Enabled = enable && (item1.ItemValue == WLANDataEncr.WEP.ToString() || item1.ItemValue == WLANDataEncr.TKIP.ToString());
				txtEncKey.Enabled =  (!radius && (item1.ItemValue != WLANDataEncr.disabled.ToString()));

				if(item.ItemValue == WLANAuthMode.WPA2.ToString() && item1.ItemValue != WLANDataEncr.AES.ToString())
				{
					this.flexComboBoxKeyType.Enabled = true;
					txtEncKey.Enabled = true;
				}
			}
					
			// Runs even without an encryption selection, so Gtc always ends with the key fields
			// disabled and the key text cleared.
			if(this.chk8021x.Checked && this.flexComboBoxAuthType.SelectedItem != null && ((FlexListItem)this.flexComboBoxAuthType.SelectedItem).ItemValue == WLANAuthType.Gtc.ToString())
			{
				flexComboBoxEncLevel.Enabled = flexComboBoxKeyIndex.Enabled = flexComboBoxKeyType.Enabled = txtEncKey.Enabled = false;
				this.txtEncKey.Clear();
			}
		}
		#endregion

		/// <summary>
		/// Checks the form in order and stops at the first failure. Each failure shows a message
		/// and moves focus to the bad field if it is enabled. Checks: name not blank; name has only
		/// ASCII letters, digits, whitespace, '_' and '-'; no profile file with that name for New
		/// or a renamed Edit; SSID not blank. Example: "Home-Net_2" passes and "Home.Net" fails on
		/// the dot.
		/// </summary>
		private bool IsValid()
		{
			bool isValid = true;
			// The class is negated, so a match means the name holds at least one character outside
			// the allowed set.
			System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(@"[^a-zA-Z0-9\s_-]");

			if(this.txtProfName.Text.Trim().Length == 0)
			{
				DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.PleaseEnterProfName),this,MessageBoxButtons.OK,MessageBoxIcon.Error);

				if(txtProfName.Enabled)
				{
					this.tbctrlSettings.SelectedTab = tbpgGen;
					this.txtProfName.Focus();
				}
				isValid = false;
			}				
            else if (regEx.IsMatch(this.txtProfName.Text.Trim()))
			{
				DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.Profile_Error),this,MessageBoxButtons.OK,MessageBoxIcon.Error);

				if(txtProfName.Enabled)
				{
					this.tbctrlSettings.SelectedTab = tbpgGen;
					this.txtProfName.Focus();
				}
				isValid = false;
			}							
			else
			{
				if(m_enAction == UserAction.New || (m_enAction == UserAction.Edit && m_strOrigProfName != this.txtProfName.Text.Trim()))
				{
					// Looks for root\UserDefined\<Common.WLAN>\<trimmed name>.xml; an existing
					// file blocks saving under that name.
					if(File.Exists(Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath,"UserDefined"),Common.WLAN),this.txtProfName.Text.Trim()+ ".xml")))
					{
						//Profile with same name exists
						DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.ProfileAlreadyExists),this,MessageBoxButtons.OK,MessageBoxIcon.Warning);

						if(txtProfName.Enabled)
						{
							this.tbctrlSettings.SelectedTab = tbpgGen;
							this.txtProfName.Focus();
						}
						isValid = false;
					}
				}

				// Reached only when the name checks passed, so at most one message is shown per
				// click.
				if(isValid && this.txtSSID.Text.Trim().Length == 0)
				{
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.EnterMandatoryProfDet),this,MessageBoxButtons.OK,MessageBoxIcon.Error);

					if(txtSSID.Enabled)
					{
						this.tbctrlSettings.SelectedTab = tbpgGen;
						this.txtSSID.Focus();
					}
					isValid = false;
				}				
			}
			
			return isValid;
		}
		
	
		/// <summary>
		/// Loads the old profile file by its original name and gives it the name now in the text
		/// box. The renamed object is then stored in FrmProfiles.OldProfile; no file is written
		/// here. Returns quietly if either folder or the old file is missing.
		/// </summary>
		private void ChangeNameOfEditedProfile(string strPath)
		{
			if ((Directory.Exists(strPath))&&(Directory.Exists(Path.Combine(strPath,"WLAN"))))
			{
				string strOldName = Path.Combine(Path.Combine(strPath,"WLAN"), strOldProfileName + ".xml");
				
				if (!File.Exists(strOldName))
					return;

				Profile objProfile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(strOldName,typeof(WLANProfile));
				if (objProfile!= null)
				{
					objProfile.Name = this.txtProfName.Text;

					FrmProfiles.OldProfile = objProfile;
				}			
			}			
		}

		/// <summary>
		/// OK in New/Edit mode runs the steps in order: IsValid, the duplicate-SSID scan, taking
		/// over an accepted conflicting name, SetObjectValues, the profile's ValidateProfile, then
		/// the WEP key length check. The form closes with OK only if all pass. In View mode it just
		/// closes with Cancel.
		/// </summary>
		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			if (m_enAction != UserAction.View)
			{
				if(IsValid())
				{
					bool isObjectValid = true;

					DoesSSIDAlreadyExists(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath,"UserDefined"));

					// The user declined to replace a profile with the same SSID; reset the flag so
					// the next click starts clean and keep the dialog open.
					if (blnReturn)
					{
						blnReturn = false;
						return;
					}

					// Taking the conflicting profile's name means the saved profile replaces that
					// one; the field is cleared so a later click does not reuse it.
					if (strProfileName != "")
					{
						m_objProf.Name = strProfileName;
						strProfileName = "";
					}
					
					blnReturn = false;
					
					SetObjectValues();
				

					try
					{
						// ValidateProfile is found by name and invoked by reflection, so any
						// exception it throws arrives wrapped; the message shown comes from the
						// inner exception.
						MethodInfo miValidate =  m_objProf.GetType().GetMethod("ValidateProfile");
					
						 miValidate.Invoke(m_objProf,new object[]{m_objProf});
					}
					catch(Exception ex)
					{
						// The inner message is joined to the WLAN prefix and used as a key into
						// the language table, so ValidateProfile's messages act as string keys.
						DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.WLAN+ "_" + ex.InnerException.Message),this,MessageBoxButtons.OK,MessageBoxIcon.Error);

                        if (txtEncKey.Enabled)
						{
							this.tbctrlSettings.SelectedTab = tbpgEncryption;
							this.txtEncKey.Focus();
						}
						isObjectValid = false;
					}
				
					if(isObjectValid)
					{
						try
						{
						WLANProfile objProf = (WLANProfile)m_objProf;

						// For WEP only, the key length must match its type and size: passphrase
						// 40/64 needs 5 characters and 104/128 needs 13. Hex 40/64 needs 10 digits
						// and 104/128 needs 26. The check is skipped when 802.1x is enabled or the
						// auth type is PEAP, TLS or TTLS. Example: hex, 104, a 20-digit key,
						// 802.1x off and type None throws WEPKeyASCII128.
						if(objProf.SecurityInformation.DataEncryption == WLANDataEncr.WEP)
						{
							if(objProf.EncryptionInformation.KeyType == WLANKeyType.passphrase)
							{
								// 5 ASCII characters × 8 bits = 40 bits, the WEP secret key size;
								// 13 × 8 = 104 bits for the larger key.
								if(objProf.EncryptionInformation.KeySize == WLANKeySize.wepKeySize_40)
								{
									if(objProf.EncryptionInformation.Key.Length != 5)
									{
										if(!objProf.SecurityInformation.Is8021xEnabled)
										{
											if((objProf.SecurityInformation.AuthenticationType != WLANAuthType.PEAP) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TLS) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TTLS))
												throw new ApplicationException(GUIContext.ActiveLang.getString(Common.WEPKeyASCII64)); 											
										}
									}
								}
								else if(objProf.EncryptionInformation.KeySize == WLANKeySize.wepKeySize_64)
								{
									if(objProf.EncryptionInformation.Key.Length != 5)
									{
										if(!objProf.SecurityInformation.Is8021xEnabled)
										{
											if((objProf.SecurityInformation.AuthenticationType != WLANAuthType.PEAP) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TLS) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TTLS))
												throw new ApplicationException(GUIContext.ActiveLang.getString(Common.WEPKeyASCII64)); 											
										}
									}
								}
								else if(objProf.EncryptionInformation.KeySize == WLANKeySize.wepKeySize_104)
								{
									if(objProf.EncryptionInformation.Key.Length != 13)
									{
										if(!objProf.SecurityInformation.Is8021xEnabled)
										{
											if((objProf.SecurityInformation.AuthenticationType != WLANAuthType.PEAP) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TLS) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TTLS))
												throw new ApplicationException(GUIContext.ActiveLang.getString(Common.WEPKeyASCII128)); 											
										}
									}
								}
								else if(objProf.EncryptionInformation.KeySize == WLANKeySize.wepKeySize_128)
								{
									if(objProf.EncryptionInformation.Key.Length != 13)
									{
										if(!objProf.SecurityInformation.Is8021xEnabled)
										{
											if((objProf.SecurityInformation.AuthenticationType != WLANAuthType.PEAP) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TLS) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TTLS))
												throw new ApplicationException(GUIContext.ActiveLang.getString(Common.WEPKeyASCII128)); 											
										}
									}
								}
							}
							else if(objProf.EncryptionInformation.KeyType == WLANKeyType.hexKey)
							{
								// Each hex digit carries 4 bits, so 10 digits give 40 bits and 26
								// digits give 104 bits.
								if(objProf.EncryptionInformation.KeySize == WLANKeySize.wepKeySize_40)
								{
									if(objProf.EncryptionInformation.Key.Length != 10)
									{
										if(!objProf.SecurityInformation.Is8021xEnabled)
										{
											if((objProf.SecurityInformation.AuthenticationType != WLANAuthType.PEAP) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TLS) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TTLS))
												throw new ApplicationException(GUIContext.ActiveLang.getString(Common.WEPKeyASCII64)); 											
										}
									}
								}
								else if(objProf.EncryptionInformation.KeySize == WLANKeySize.wepKeySize_64)
								{
									if(objProf.EncryptionInformation.Key.Length != 10)
									{
										if(!objProf.SecurityInformation.Is8021xEnabled)
										{
											if((objProf.SecurityInformation.AuthenticationType != WLANAuthType.PEAP) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TLS) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TTLS))
												throw new ApplicationException(GUIContext.ActiveLang.getString(Common.WEPKeyASCII64)); 											
										}
									}
								}
								else if(objProf.EncryptionInformation.KeySize == WLANKeySize.wepKeySize_104)
								{
									if(objProf.EncryptionInformation.Key.Length != 26)
									{
										if(!objProf.SecurityInformation.Is8021xEnabled)
										{
											if((objProf.SecurityInformation.AuthenticationType != WLANAuthType.PEAP) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TLS) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TTLS))
												throw new ApplicationException(GUIContext.ActiveLang.getString(Common.WEPKeyASCII128)); 											
										}
									}
								}
								else if(objProf.EncryptionInformation.KeySize == WLANKeySize.wepKeySize_128)
								{
									if(objProf.EncryptionInformation.Key.Length != 26)
									{
										if(!objProf.SecurityInformation.Is8021xEnabled)
										{
											if((objProf.SecurityInformation.AuthenticationType != WLANAuthType.PEAP) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TLS) &&
												(objProf.SecurityInformation.AuthenticationType != WLANAuthType.TTLS))
												throw new ApplicationException(GUIContext.ActiveLang.getString(Common.WEPKeyASCII128)); 											
										}
									}
								}
							}							
						}
						}
						catch(Exception exx)
						{
							// The thrown ApplicationException already holds a localized message,
							// so it is shown directly.
							DisplayMessage.Show(exx.Message,this,MessageBoxButtons.OK,MessageBoxIcon.Error);

							if (txtEncKey.Enabled)
							{
								this.tbctrlSettings.SelectedTab = tbpgEncryption;
								txtEncKey.Focus();
							}
							isObjectValid = false;
						}
					}
									
					if(isObjectValid)
					{
						this.DialogResult = DialogResult.OK;
						this.Close();
					}
				}

				// Runs after any validated click that did not abort on the SSID prompt, so it can
				// also run when a later check failed and the form stays open.
				if (blnIsEdited && strOldProfileName != m_objProf.Name)
					ChangeNameOfEditedProfile(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath,"UserDefined"));
			}
			else
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}
		
		/// <summary>
		/// Only sets the result. Values the bindings already pushed into m_objProf, and an
		/// extension created in GetObjectValues, are not rolled back here.
		/// </summary>
		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}		

		/// <summary>
		/// fillCombos must run before GetObjectValues, because the profile's values are selected by
		/// matching items already in the lists.
		/// </summary>
		private void FrmWLANProf_Load(object sender, System.EventArgs e)
		{
			fillCombos();
			GetObjectValues();
			if(this.Tag != null)
			{				
				try
				{
					
				}
				catch(Exception ex)
				{
					GUIContext.AppBugsHandler.Log(ex,"CyreZo");
				}
			}			
		}	

		/// <summary>
		/// Toggling 802.1x clears and disables Windows authentication and enables More and the
		/// auth-type list only when checked. It resets the auth type to None, which fires its
		/// handler, and then re-evaluates the key fields.
		/// </summary>
		private void chk8021x_CheckedChanged(object sender, System.EventArgs e)
		{
			this.chkWindowsAuth.Checked = this.chkWindowsAuth.Enabled = false;
			this.imgButtonMore.Enabled = this.flexComboBoxAuthType.Enabled = this.chk8021x.Checked;
			
			GUIFuncLib.FindByValueInFlexCombo(flexComboBoxAuthType,WLANAuthType.None.ToString(),true);

			checkIfWEPApplicable();
		}

		/// <summary>
		/// Rebuilds the encryption list for the chosen mode and selects its first item. The
		/// selection fires the encryption handler and so checkIfWEPApplicable. WPA and WPA2 add AES
		/// and WPA TKIPAES, with WEP first unless m_WlanPluginType is 2100. Open and shared add
		/// disabled, WEP and TKIP, and any other mode gets all four. Example: WPA2 on a 2100 device
		/// lists AES and WPA TKIPAES, with AES selected.
		/// </summary>
		private void flexComboBoxNetAuth_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(flexComboBoxNetAuth.SelectedItem != null)
			{

				this.flexComboBoxEncryption.Items.Clear();

				FlexListItem item = (FlexListItem)this.flexComboBoxNetAuth.SelectedItem;

				if(item.ItemValue == WLANAuthMode.open.ToString() || 
					item.ItemValue == WLANAuthMode.shared.ToString())
				{
					this.flexComboBoxEncryption.Items.Add(new FlexListItem(WLANDataEncr.disabled.ToString(),WLANDataEncr.disabled.ToString(),null));
					this.flexComboBoxEncryption.Items.Add(new FlexListItem(WLANDataEncr.WEP.ToString(),WLANDataEncr.WEP.ToString(),null));
					this.flexComboBoxEncryption.Items.Add(new FlexListItem(WLANDataEncr.TKIP.ToString(),WLANDataEncr.TKIP.ToString(),null));
				}
				else if(item.ItemValue == WLANAuthMode.WPA.ToString() ||
					item.ItemValue == WLANAuthMode.WPA_None.ToString())
				{
					if(m_WlanPluginType != 2100)
						this.flexComboBoxEncryption.Items.Add(new FlexListItem(WLANDataEncr.WEP.ToString(),WLANDataEncr.WEP.ToString(),null));
					this.flexComboBoxEncryption.Items.Add(new FlexListItem(WLANDataEncr.AES.ToString(),WLANDataEncr.AES.ToString(),null));
					// The display text shows a space in place of the underscore, while the item
					// value keeps the enum name that SetObjectValues parses.
					this.flexComboBoxEncryption.Items.Add(new FlexListItem(WLANDataEncr.WPA_TKIPAES.ToString().Replace("_"," "),WLANDataEncr.WPA_TKIPAES.ToString(),null));
				}
				else if(item.ItemValue == WLANAuthMode.WPA2.ToString() ||
					item.ItemValue == WLANAuthMode.WPA2_None.ToString())
				{
					if(m_WlanPluginType != 2100)
						this.flexComboBoxEncryption.Items.Add(new FlexListItem(WLANDataEncr.WEP.ToString(),WLANDataEncr.WEP.ToString(),null));
					this.flexComboBoxEncryption.Items.Add(new FlexListItem(WLANDataEncr.AES.ToString(),WLANDataEncr.AES.ToString(),null));
					this.flexComboBoxEncryption.Items.Add(new FlexListItem(WLANDataEncr.WPA_TKIPAES.ToString().Replace("_"," "),WLANDataEncr.WPA_TKIPAES.ToString(),null));
				}
				else
				{
					this.flexComboBoxEncryption.Items.Add(new FlexListItem(WLANDataEncr.disabled.ToString(),WLANDataEncr.disabled.ToString(),null));
					this.flexComboBoxEncryption.Items.Add(new FlexListItem(WLANDataEncr.WEP.ToString(),WLANDataEncr.WEP.ToString(),null));
					this.flexComboBoxEncryption.Items.Add(new FlexListItem(WLANDataEncr.AES.ToString(),WLANDataEncr.AES.ToString(),null));
					this.flexComboBoxEncryption.Items.Add(new FlexListItem(WLANDataEncr.WPA_TKIPAES.ToString().Replace("_"," "),WLANDataEncr.WPA_TKIPAES.ToString(),null));
				}

				// Stays disabled in View mode even though the list is refilled.
				this.flexComboBoxEncryption.Enabled = (this.flexComboBoxEncryption.Items.Count > 0 && m_enAction != UserAction.View);
				if(this.flexComboBoxEncryption.Items.Count > 0)
					this.flexComboBoxEncryption.SelectedIndex = 0;


				// WPA and WPA2 force 802.1x on and lock the box, while other modes clear and
				// unlock it. Changing it fires chk8021x_CheckedChanged, and View mode is left
				// untouched.
				if(item.ItemValue == WLANAuthMode.WPA.ToString() ||
					item.ItemValue == WLANAuthMode.WPA_None.ToString())
				{
					if(m_enAction != UserAction.View)
					{
						this.chk8021x.Checked = true;
						this.chk8021x.Enabled = false;
					}
				}
				else if(item.ItemValue == WLANAuthMode.WPA2.ToString() ||
					item.ItemValue == WLANAuthMode.WPA2_None.ToString())
				{
					if(m_enAction != UserAction.View)
					{
						this.chk8021x.Checked = true;
						this.chk8021x.Enabled = false;
					}
				}
				else
				{
					if(m_enAction != UserAction.View)
					{
						this.chk8021x.Checked = false;
						this.chk8021x.Enabled = true;
					}
				}

				// None is always offered; TLS and PEAP are added for every mode except WPA and
				// WPA_None, which leave None as the only choice.
				this.flexComboBoxAuthType.Items.Clear();

				this.flexComboBoxAuthType.Items.Add(new FlexListItem(WLANAuthType.None.ToString(),WLANAuthType.None.ToString(),null));

				if(item.ItemValue != WLANAuthMode.WPA.ToString() &&
					item.ItemValue != WLANAuthMode.WPA_None.ToString())
				{
					this.flexComboBoxAuthType.Items.Add(new FlexListItem(WLANAuthType.TLS.ToString(),WLANAuthType.TLS.ToString(),null));
                    this.flexComboBoxAuthType.Items.Add(new FlexListItem(WLANAuthType.PEAP.ToString(), WLANAuthType.PEAP.ToString(), null));
				}

				if(this.flexComboBoxAuthType.Items.Count > 0)
					this.flexComboBoxAuthType.SelectedIndex = 0;

				// WPA disables the key combos and clears the key but leaves the key box as
				// checkIfWEPApplicable set it. Every mode except shared also disables the key box.
				// Shared keeps the state checkIfWEPApplicable chose.
				if(item.ItemValue == WLANAuthMode.WPA.ToString() ||
					item.ItemValue == WLANAuthMode.WPA_None.ToString())
				{
					this.flexComboBoxEncLevel.Enabled = this.flexComboBoxKeyIndex.Enabled = this.flexComboBoxKeyType.Enabled = false;
					this.txtEncKey.Clear();
				}
				else if(item.ItemValue != WLANAuthMode.shared.ToString())
				{
					this.txtEncKey.Enabled = this.flexComboBoxKeyType.Enabled=this.flexComboBoxKeyIndex.Enabled=this.flexComboBoxEncLevel.Enabled = false;
					this.txtEncKey.Clear();
				}
			}
		}

		/// <summary>
		/// Any change of encryption re-evaluates which key fields are usable.
		/// </summary>
		private void flexComboBoxEncryption_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			checkIfWEPApplicable();
		}

		/// <summary>
		/// More is enabled only with an auth type selected and 802.1x on. Windows authentication is
		/// enabled only for PEAP, and only when 802.1x is checked. Key fields are then
		/// re-evaluated, since Gtc disables them.
		/// </summary>
		private void flexComboBoxAuthType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
			this.imgButtonMore.Enabled = this.flexComboBoxAuthType.SelectedItem != null && this.chk8021x.Checked;

			if(this.flexComboBoxAuthType.SelectedItem != null)
			{				
				if (this.chk8021x.Checked)
				{
					FlexListItem item = (FlexListItem)this.flexComboBoxAuthType.SelectedItem;

					if( WLANAuthType.PEAP == (WLANAuthType)Enum.Parse(typeof(WLANAuthType),item.ItemValue,true))
						chkWindowsAuth.Enabled = true;
					else
						chkWindowsAuth.Enabled = false;
				}
			}

			checkIfWEPApplicable();
		}

		/// <summary>
		/// Opens the settings sub-dialog for the chosen 802.1x type. If the stored type differs,
		/// its details are replaced by a fresh object with default password mode and written back
		/// to the profile. The sub-dialog then edits the same profile object. Cancelling it turns
		/// 802.1x off and clears the type and details. An unmatched type, including None, clears
		/// them without opening a dialog.
		/// </summary>
		private void imgButtonMore_Click(object sender, System.EventArgs e)
		{
			if(this.flexComboBoxAuthType.SelectedItem != null)
			{
				FlexListItem item = (FlexListItem)this.flexComboBoxAuthType.SelectedItem;

				
				Form frm = null;
				DialogResult dr = DialogResult.Cancel;

				WLANSecurityInfo objSecInfo  = (WLANSecurityInfo)m_objProf.GetType().InvokeMember("SecurityInformation",BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public,null,m_objProf,null);
				// A new security section is created when the profile has none; it reaches the
				// profile only in the branches that write it back.
				if(objSecInfo == null)
					objSecInfo = new WLANSecurityInfo();

				objSecInfo.Is8021xEnabled = true;
			
				switch((WLANAuthType)Enum.Parse(typeof(WLANAuthType),item.ItemValue,true))
				{
					case WLANAuthType.Cisco:
						if(objSecInfo.AuthenticationType != WLANAuthType.Cisco)
						{
							objSecInfo.AuthenticationType = WLANAuthType.Cisco;
							objSecInfo.AuthenticationDetails = new WLANAuthenticationMD5();
							((WLANAuthenticationMD5)objSecInfo.AuthenticationDetails).PasswordMode = Dot1XPasswdMode.dontPrompt;		
							m_objProf.GetType().InvokeMember("SecurityInformation",BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.Public,null,m_objProf,new object[]{objSecInfo});
						}
						frm = new FrmWLANMD5(m_objProf,m_enAction);
						break;
					case  WLANAuthType.FAST:
						if(objSecInfo.AuthenticationType != WLANAuthType.FAST)
						{
							objSecInfo.AuthenticationType = WLANAuthType.FAST;
							objSecInfo.AuthenticationDetails = new WLANAuthenticationEAPFAST();
							((WLANAuthenticationEAPFAST)objSecInfo.AuthenticationDetails).PasswordMode = Dot1XPasswdMode.dontPrompt;		
							m_objProf.GetType().InvokeMember("SecurityInformation",BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.Public,null,m_objProf,new object[]{objSecInfo});
						}
						// This sub-dialog is built without the profile or action, unlike the
						// others.
						frm = new FrmWLANEAPFast();
						break;
					// Gtc uses the EAPSIM details object, with a password entry and credential
					// prompt instead of the dontPrompt default used by the other types.
					case  WLANAuthType.Gtc:
						if(objSecInfo.AuthenticationType != WLANAuthType.Gtc)
						{
							objSecInfo.AuthenticationType = WLANAuthType.Gtc;
							objSecInfo.AuthenticationDetails = new WLANAuthenticationEAPSIM();
							((WLANAuthenticationEAPSIM)objSecInfo.AuthenticationDetails).PasswordMode = Dot1XPasswdMode.enterPassword;	
							((WLANAuthenticationEAPSIM)objSecInfo.AuthenticationDetails).CredentialsMode = Dot1XCredMode.Prompt;
							m_objProf.GetType().InvokeMember("SecurityInformation",BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.Public,null,m_objProf,new object[]{objSecInfo});
						}
						frm = new FrmWLANEAPSIM(m_objProf,m_enAction);
						break;
					case  WLANAuthType.Leap:
						if(objSecInfo.AuthenticationType != WLANAuthType.Leap)
						{
							objSecInfo.AuthenticationType = WLANAuthType.Leap;
							objSecInfo.AuthenticationDetails = new WLANAuthenticationLEAP();
							((WLANAuthenticationLEAP)objSecInfo.AuthenticationDetails).PasswordMode = Dot1XPasswdMode.dontPrompt;		
							m_objProf.GetType().InvokeMember("SecurityInformation",BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.Public,null,m_objProf,new object[]{objSecInfo});
						}
						frm = new FrmWLANLeap(m_objProf,m_enAction);
						break;
					case  WLANAuthType.PEAP:
						if(objSecInfo.AuthenticationType != WLANAuthType.PEAP)
						{
							objSecInfo.AuthenticationType = WLANAuthType.PEAP;
							objSecInfo.AuthenticationDetails = new WLANAuthenticationPEAP();
							((WLANAuthenticationPEAP)objSecInfo.AuthenticationDetails).PasswordMode = Dot1XPasswdMode.dontPrompt;		
							m_objProf.GetType().InvokeMember("SecurityInformation",BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.Public,null,m_objProf,new object[]{objSecInfo});
						}
						frm = new FrmWLANPeap(m_objProf,m_enAction);
						break;
					case  WLANAuthType.TLS:
						if(objSecInfo.AuthenticationType != WLANAuthType.TLS)
						{
							objSecInfo.AuthenticationType = WLANAuthType.TLS;
							objSecInfo.AuthenticationDetails = new WLANAuthenticationTLS();
							((WLANAuthenticationTLS)objSecInfo.AuthenticationDetails).PasswordMode = Dot1XPasswdMode.dontPrompt;		
							m_objProf.GetType().InvokeMember("SecurityInformation",BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.Public,null,m_objProf,new object[]{objSecInfo});
						}
						frm = new FrmWLANTLS(m_objProf,m_enAction);
						break;
					case  WLANAuthType.TTLS:
						if(objSecInfo.AuthenticationType != WLANAuthType.TTLS)
						{
							objSecInfo.AuthenticationType = WLANAuthType.TTLS;
							objSecInfo.AuthenticationDetails = new WLANAuthenticationTTLS();
							((WLANAuthenticationTTLS)objSecInfo.AuthenticationDetails).PasswordMode = Dot1XPasswdMode.dontPrompt;	
							m_objProf.GetType().InvokeMember("SecurityInformation",BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.Public,null,m_objProf,new object[]{objSecInfo});
						}
						frm = new FrmWLANTTLS(m_objProf,m_enAction);
						break;
					default:
						objSecInfo.AuthenticationDetails = null;
						objSecInfo.AuthenticationType = WLANAuthType.None;
						objSecInfo.Is8021xEnabled = false;
						m_objProf.GetType().InvokeMember("SecurityInformation",BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.Public,null,m_objProf,new object[]{objSecInfo});
						break;
				}
			
				if(frm != null)
				{
					// Sub-dialogs follow the always-on-top preference so they are not hidden
					// behind an always-on-top main window.
					if(GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
						frm.TopMost = true;

					dr = frm.ShowDialog(this);
					if(dr == DialogResult.Cancel)
					{
						objSecInfo.Is8021xEnabled = false;
						objSecInfo.AuthenticationDetails = null;
						objSecInfo.AuthenticationType = WLANAuthType.None;
						m_objProf.GetType().InvokeMember("SecurityInformation",BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.Public,null,m_objProf,new object[]{objSecInfo});
					}
				}
			}			
		}

		/// <summary>
		/// Shows the extension-options dialog for the same profile and action, honouring the
		/// always-on-top preference; its result is not acted on here.
		/// </summary>
		private void imgButtonCisco_Click(object sender, System.EventArgs e)
		{
			FrmCiscoExt frmExt = new FrmCiscoExt(m_objProf,m_enAction);
			if(GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
				frmExt.TopMost = true;

			DialogResult dr = frmExt.ShowDialog(this);
		}

		private void tbpgSecurity_PropertyChanged(Crownwood.DotNetMagic.Controls.TabPage page, Crownwood.DotNetMagic.Controls.TabPage.Property prop, object oldValue)
		{
		
		}

		/// <summary>
		/// With Windows authentication checked and PEAP selected, More is disabled. Any other
		/// combination, including no selection or the box unchecked, enables More.
		/// </summary>
		private void chkWindowsAuth_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.chkWindowsAuth.Checked)
			{
				if(this.flexComboBoxAuthType.SelectedItem != null)
				{
					FlexListItem item = (FlexListItem)this.flexComboBoxAuthType.SelectedItem;

					if( WLANAuthType.PEAP == (WLANAuthType)Enum.Parse(typeof(WLANAuthType),item.ItemValue,true))
						imgButtonMore.Enabled = false;	
					else
						imgButtonMore.Enabled = true;
				}
				else
					imgButtonMore.Enabled = true;	
			}
			else
				imgButtonMore.Enabled = true;
		}
    }
}
