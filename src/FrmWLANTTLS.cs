/*
 * Edits the tunnelled TLS authentication settings of one wireless profile, on a User page (tunnel
 * protocol, how credentials are supplied, client certificate, roaming identity) and a Server page
 * (trusted root issuer, intermediate certificates, server name matching). The constructor
 * localizes the controls and disables the dependent ones. On Load the protocol and issuer combos
 * are filled, then GetObjectValues reads the profile's SecurityInformation by reflection and sets
 * the controls, whose CheckedChanged handlers enable the fields that apply. OK runs IsValid, then
 * SetObjectValues writes the controls back into that security object and the property, and the
 * dialog closes with OK; Cancel closes without writing. Certificates are kept in the profile as
 * hashes packed into 16-bit words and are looked up again by hash in the MY and ROOT stores.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using Crownwood.DotNetMagic.Controls;


namespace CyreZo
{
	/// <summary>
	/// Security and Authentication settings dialog box.
	/// Lets user create access and security related settings
	/// (Authentication and Encryption) for wireless connectivity
	/// for desired network.
	/// Sets all desired settings to profile being created.
	/// 
	/// Allows for following two possible actions:
	///		Create new profile
	///		Modify existing profile
	///	Initially, based on Action, control variables are set
	/// to display proper setting and enable/disable controls.
	/// If action is to create new profile (default settings),
	/// user can modify setting and create profile based on those.
	/// If action is to modify profile then initial values are displayed
	/// by reading values from profile....and then depending on settings
	/// user can modify profile settings.
	/// </summary>
	public class FrmWLANTTLS : RoundForm
	{
		private Crownwood.DotNetMagic.Controls.TabControl tbctrlSettings;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgUser;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgServer;
		private ZMRadioButton radbtnDomainEnd;
		private ZMTextBox txtSpecCert;
		private ZMLabel lblSpecCert;
		private ZMCheckBox chkSpecCert;
		private ZMCheckBox chkAllowIntCert;
		private FlexComboBox flexComboBoxCertIssuer;
		private ZMLabel lblCertIssuer;
		private FlexComboBox flexComboBoxAuthProt;
		private ZMLabel lblAuthProt;
		private ZMTextBox txtDomain;
		private ZMLabel lblDomain;
		private ZMTextBox txtPassword;
		private ZMLabel lblPassword;
		private ZMTextBox txtUserName;
		private ZMLabel lblUserName;
		private ImgButton imgButtonSel;
		private ZMCheckBox chkClientCert;
		private ZMTextBox txtRoamIdentity;
		private ZMLabel lblRoamIdentity;
		private ZMRadioButton radbtnMatchExact;
		private ImgButton imgButtonCancel;
		private ImgButton imgButtonOk;
		private ZMRadioButton radbtnPromptUser;
		private ZMRadioButton radbtnUseSpecUser;
		private MelsatiaPrefs zafariprefs;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Profile being edited; its SecurityInformation property is read on Load and written back
		/// on OK, both through reflection.
		/// </summary>
		private Profile	m_objProf;
		/// <summary>
		/// Create, modify or view; only View changes behaviour here, locking inputs in the
		/// constructor and keeping the server-name controls disabled in chkSpecCert_CheckedChanged.
		/// </summary>
		private UserAction m_enAction;

		/// <summary>
		/// Client certificate chosen from the MY store, or null for none; set by GetObjectValues or
		/// the Select dialog and packed into the profile by SetObjectValues.
		/// </summary>
		private X509Certificate	m_objCert;
		

		/// <summary>
		/// Stores the profile and action, then localizes captions and fonts; filling the lists and
		/// reading the profile wait for the Load event, so both combos are still empty when this
		/// returns.
		/// </summary>
		public FrmWLANTTLS(Profile objProf, UserAction enAction)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// do our stuff
			zafariprefs = new MelsatiaPrefs();
			m_objProf = objProf;
			m_enAction = enAction;
			m_objCert = null;
			// Preset to Cancel so that closing the window any way other than OK reports Cancel to
			// the caller.
			DialogResult = DialogResult.Cancel;

			/// Get Localized values
			// Get Form Title
			Text = GUIContext.ActiveLang.getString(Common.FormTitle_TTLS);

			// initialize
			GUIFuncLib.initDialogImages(this,true,"Security and Authentication",50,Height-65);

			/// Get Localized values
			// Get ImgButtons captions
			imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Ok);
			imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Cancel);
			imgButtonSel.Caption = GUIContext.ActiveLang.getString(Common.Select) + "...";		
			// initialize
			GUIFuncLib.initImgButton28(imgButtonOk);
			GUIFuncLib.initImgButton28(imgButtonCancel);
			GUIFuncLib.initImgButton28(imgButtonSel);
			// Sorting is switched on just below, so after filling, index 0 is the alphabetically
			// first entry, which GetTunnelProtocols selects as the default.
			GUIFuncLib.initCombo(flexComboBoxAuthProt);			
			GUIFuncLib.initCombo(flexComboBoxCertIssuer);			

			// set up sorted true for combos
			flexComboBoxAuthProt.Sorted = flexComboBoxCertIssuer.Sorted = true;

			/// Get Localized values
			// Get Tab titles
			tbpgServer.Title = GUIContext.ActiveLang.getString(Common.Server);
			tbpgServer.ToolTip = GUIContext.ActiveLang.getString(Common.ServerRelSettings);
			tbpgUser.Title = GUIContext.ActiveLang.getString(Common.User);
			tbpgUser.ToolTip = GUIContext.ActiveLang.getString(Common.UserRelSettings);
			
			/// Get Localized values
			// Set all pref controls to active language 
			// as well as custom font for this application
			lblRoamIdentity.Font = chkClientCert.Font = lblAuthProt.Font = 
				lblUserName.Font = lblDomain.Font = lblPassword.Font = 
				radbtnPromptUser.Font = 
				radbtnUseSpecUser.Font = GUIContext.ActiveSkin.FONTS_DATA;
			txtDomain.Font = txtUserName.Font = txtPassword.Font = 
				GUIContext.ActiveSkin.FONTS_DATA;
			// Set all pref controls to active language 
			// as well as custom font for this application
			radbtnPromptUser.Text = GUIContext.ActiveLang.getString(Common.PromptUserPwd);
			radbtnUseSpecUser.Text = GUIContext.ActiveLang.getString(Common.UseUsernamePwd);
			lblUserName.Text = GUIContext.ActiveLang.getString(Common.UserName);
			lblDomain.Text = GUIContext.ActiveLang.getString(Common.Domain);
			lblPassword.Text = GUIContext.ActiveLang.getString(Common.Password);
			chkClientCert.Text = GUIContext.ActiveLang.getString(Common.UseClientCert);
			lblRoamIdentity.Text = GUIContext.ActiveLang.getString(Common.RoamingIden);
			// Set all pref controls to active language 
			// as well as custom font for this application
			lblCertIssuer.Font = chkAllowIntCert.Font =
				chkSpecCert.Font = lblSpecCert.Font = 
				radbtnMatchExact.Font = 
				radbtnDomainEnd.Font = GUIContext.ActiveSkin.FONTS_DATA;
			txtSpecCert.Font = GUIContext.ActiveSkin.FONTS_DATA;
			// Set all pref controls to active language 
			// as well as custom font for this application
			lblCertIssuer.Text = GUIContext.ActiveLang.getString(Common.CertIssuer);
			chkAllowIntCert.Text = GUIContext.ActiveLang.getString(Common.EnableIntermCert); 
			chkSpecCert.Text = GUIContext.ActiveLang.getString(Common.SpecCertServer); 
			lblSpecCert.Text = GUIContext.ActiveLang.getString(Common.CertServer);
			radbtnMatchExact.Text = GUIContext.ActiveLang.getString(Common.CertServerExtMatch);
			radbtnDomainEnd.Text = GUIContext.ActiveLang.getString(Common.DomainMustEnd);

			// masking
			txtPassword.PasswordChar = '*';


			// image button select
			imgButtonSel.Enabled = 
				// text controls
				txtPassword.Enabled = 
				txtUserName.Enabled = 
				txtDomain.Enabled = 
				txtSpecCert.Enabled = 
				// radio buttons
				radbtnMatchExact.Enabled = 
				radbtnDomainEnd.Enabled = false;

			/// check
			/// if action is to view then disable some of the controls
			if (m_enAction == UserAction.View)
			{
				// The block above leaves every dependent control disabled; the CheckedChanged
				// handlers turn them on once GetObjectValues sets the checks during Load. In View
				// mode the inputs themselves are locked too, and checkControls and
				// chkSpecCert_CheckedChanged test Enabled or the action, so they keep their
				// dependent fields off.
				flexComboBoxAuthProt.Enabled = false;
				radbtnPromptUser.Enabled = 
					radbtnUseSpecUser.Enabled = false;
				txtUserName.Enabled = 
					txtDomain.Enabled = 
					txtPassword.Enabled = 
					txtRoamIdentity.Enabled = false;
				flexComboBoxCertIssuer.Enabled = false;
				txtSpecCert.Enabled = false;
				chkClientCert.Enabled = chkSpecCert.Enabled = 
					radbtnDomainEnd.Enabled = 
					chkAllowIntCert.Enabled = 
					radbtnMatchExact.Enabled = false;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; base.Dispose releases the form and its
			// child controls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbctrlSettings = new Crownwood.DotNetMagic.Controls.TabControl();
			this.tbpgUser = new Crownwood.DotNetMagic.Controls.TabPage();
			this.txtRoamIdentity = new ZMTextBox();
			this.lblRoamIdentity = new ZMLabel();
			this.chkClientCert = new ZMCheckBox();
			this.imgButtonSel = new ImgButton();
			this.txtDomain = new ZMTextBox();
			this.lblDomain = new ZMLabel();
			this.txtPassword = new ZMTextBox();
			this.lblPassword = new ZMLabel();
			this.txtUserName = new ZMTextBox();
			this.lblUserName = new ZMLabel();
			this.radbtnUseSpecUser = new ZMRadioButton();
			this.radbtnPromptUser = new ZMRadioButton();
			this.flexComboBoxAuthProt = new FlexComboBox();
			this.lblAuthProt = new ZMLabel();
			this.tbpgServer = new Crownwood.DotNetMagic.Controls.TabPage();
			this.radbtnMatchExact = new ZMRadioButton();
			this.radbtnDomainEnd = new ZMRadioButton();
			this.txtSpecCert = new ZMTextBox();
			this.lblSpecCert = new ZMLabel();
			this.chkSpecCert = new ZMCheckBox();
			this.chkAllowIntCert = new ZMCheckBox();
			this.flexComboBoxCertIssuer = new FlexComboBox();
			this.lblCertIssuer = new ZMLabel();
			this.imgButtonCancel = new ImgButton();
			this.imgButtonOk = new ImgButton();
			this.tbctrlSettings.SuspendLayout();
			this.tbpgUser.SuspendLayout();
			this.tbpgServer.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbctrlSettings
			// 
			this.tbctrlSettings.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbctrlSettings.Location = new System.Drawing.Point(8, 32);
			this.tbctrlSettings.Name = "tbctrlSettings";
			this.tbctrlSettings.PositionTop = true;
			this.tbctrlSettings.SelectedIndex = 0;
			this.tbctrlSettings.Size = new System.Drawing.Size(480, 328);
			this.tbctrlSettings.TabIndex = 6;
			this.tbctrlSettings.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
																								   this.tbpgUser,
																								   this.tbpgServer});
			// 
			// tbpgUser
			// 
			this.tbpgUser.Controls.Add(this.txtRoamIdentity);
			this.tbpgUser.Controls.Add(this.lblRoamIdentity);
			this.tbpgUser.Controls.Add(this.chkClientCert);
			this.tbpgUser.Controls.Add(this.imgButtonSel);
			this.tbpgUser.Controls.Add(this.txtDomain);
			this.tbpgUser.Controls.Add(this.lblDomain);
			this.tbpgUser.Controls.Add(this.txtPassword);
			this.tbpgUser.Controls.Add(this.lblPassword);
			this.tbpgUser.Controls.Add(this.txtUserName);
			this.tbpgUser.Controls.Add(this.lblUserName);
			this.tbpgUser.Controls.Add(this.radbtnUseSpecUser);
			this.tbpgUser.Controls.Add(this.radbtnPromptUser);
			this.tbpgUser.Controls.Add(this.flexComboBoxAuthProt);
			this.tbpgUser.Controls.Add(this.lblAuthProt);
			this.tbpgUser.InactiveBackColor = System.Drawing.Color.Empty;
			this.tbpgUser.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tbpgUser.InactiveTextColor = System.Drawing.Color.Empty;
			this.tbpgUser.Location = new System.Drawing.Point(0, 25);
			this.tbpgUser.Name = "tbpgUser";
			this.tbpgUser.SelectBackColor = System.Drawing.Color.Empty;
			this.tbpgUser.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tbpgUser.SelectTextColor = System.Drawing.Color.Empty;
			this.tbpgUser.Size = new System.Drawing.Size(480, 303);
			this.tbpgUser.TabIndex = 3;
			this.tbpgUser.Title = "User";
			this.tbpgUser.ToolTip = "User related settings";
			// 
			// txtRoamIdentity
			// 
			this.txtRoamIdentity.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtRoamIdentity.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtRoamIdentity.Location = new System.Drawing.Point(192, 272);
			this.txtRoamIdentity.MaxLength = 50;
			this.txtRoamIdentity.Name = "txtRoamIdentity";
			this.txtRoamIdentity.Size = new System.Drawing.Size(192, 22);
			this.txtRoamIdentity.TabIndex = 24;
			this.txtRoamIdentity.Text = "";
			// 
			// lblRoamIdentity
			// 
			this.lblRoamIdentity.Location = new System.Drawing.Point(32, 272);
			this.lblRoamIdentity.Name = "lblRoamIdentity";
			this.lblRoamIdentity.Size = new System.Drawing.Size(136, 24);
			this.lblRoamIdentity.TabIndex = 23;
			this.lblRoamIdentity.Text = GUIContext.ActiveLang.getString(Common.RoamingIden);
			// 
			// chkClientCert
			// 
			this.chkClientCert.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkClientCert.Location = new System.Drawing.Point(19, 208);
			this.chkClientCert.Name = "chkClientCert";
			this.chkClientCert.Size = new System.Drawing.Size(453, 24);
			this.chkClientCert.TabIndex = 22;
			this.chkClientCert.Text = GUIFuncLib.ActiveLang.getString(Common.UseClientCert);
			this.chkClientCert.CheckedChanged += new System.EventHandler(this.chkClientCert_CheckedChanged);
			// 
			// imgButtonSel
			// 
			this.imgButtonSel.AutoSize = false;
			this.imgButtonSel.Caption = "&Select...";
			this.imgButtonSel.CaptionAtBottom = false;
			this.imgButtonSel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonSel.ImageOff = null;
			this.imgButtonSel.ImageOn = null;
			this.imgButtonSel.Location = new System.Drawing.Point(368, 240);
			this.imgButtonSel.Name = "imgButtonSel";
			this.imgButtonSel.ShowFocusRect = true;
			this.imgButtonSel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonSel.TabIndex = 21;
			this.imgButtonSel.Click += new System.EventHandler(this.imgButtonSel_Click);
			this.imgButtonSel.Load += new System.EventHandler(this.imgButtonSel_Load);
			// 
			// txtDomain
			// 
			this.txtDomain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDomain.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtDomain.Location = new System.Drawing.Point(192, 176);
			this.txtDomain.MaxLength = 50;
			this.txtDomain.Name = "txtDomain";
			this.txtDomain.Size = new System.Drawing.Size(192, 22);
			this.txtDomain.TabIndex = 19;
			this.txtDomain.Text = "";
			// 
			// lblDomain
			// 
			this.lblDomain.Location = new System.Drawing.Point(32, 176);
			this.lblDomain.Name = "lblDomain";
			this.lblDomain.Size = new System.Drawing.Size(136, 24);
			this.lblDomain.TabIndex = 18;
			this.lblDomain.Text = GUIContext.ActiveLang.getString(Common.Domain);
			// 
			// txtPassword
			// 
			this.txtPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtPassword.Location = new System.Drawing.Point(192, 144);
			this.txtPassword.MaxLength = 50;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.Size = new System.Drawing.Size(192, 22);
			this.txtPassword.TabIndex = 17;
			this.txtPassword.Text = "";
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(32, 144);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(136, 24);
			this.lblPassword.TabIndex = 16;
			this.lblPassword.Text = GUIContext.ActiveLang.getString(Common.Password);
			// 
			// txtUserName
			// 
			this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtUserName.Location = new System.Drawing.Point(192, 112);
			this.txtUserName.MaxLength = 50;
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(192, 22);
			this.txtUserName.TabIndex = 15;
			this.txtUserName.Text = "";
			// 
			// lblUserName
			// 
			this.lblUserName.Location = new System.Drawing.Point(32, 112);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(136, 24);
			this.lblUserName.TabIndex = 14;
			this.lblUserName.Text = GUIContext.ActiveLang.getString(Common.Label_UserName);
			// 
			// radbtnUseSpecUser
			// 
			this.radbtnUseSpecUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnUseSpecUser.Location = new System.Drawing.Point(16, 72);
			this.radbtnUseSpecUser.Name = "radbtnUseSpecUser";
			this.radbtnUseSpecUser.Size = new System.Drawing.Size(392, 24);
			this.radbtnUseSpecUser.TabIndex = 13;
			this.radbtnUseSpecUser.Text = GUIFuncLib.ActiveLang.getString(Common.Label_UseFollowingUserNameAndPassword);
			// 
			// radbtnPromptUser
			// 
			this.radbtnPromptUser.Checked = true;
			this.radbtnPromptUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnPromptUser.Location = new System.Drawing.Point(16, 40);
			this.radbtnPromptUser.Name = "radbtnPromptUser";
			this.radbtnPromptUser.Size = new System.Drawing.Size(392, 24);
			this.radbtnPromptUser.TabIndex = 12;
			this.radbtnPromptUser.TabStop = true;
			this.radbtnPromptUser.Text = GUIFuncLib.ActiveLang.getString(Common.Label_PromptForUserNameAndPassword);
			this.radbtnPromptUser.CheckedChanged += new System.EventHandler(this.radbtnPromptUser_CheckedChanged);
			// 
			// flexComboBoxAuthProt
			// 
			this.flexComboBoxAuthProt.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxAuthProt.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxAuthProt.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxAuthProt.CaptionImage = null;
			this.flexComboBoxAuthProt.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxAuthProt.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxAuthProt.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxAuthProt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxAuthProt.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.flexComboBoxAuthProt.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxAuthProt.HorizontalItemMargin = 0;
			this.flexComboBoxAuthProt.ImageWidth = 0;
			this.flexComboBoxAuthProt.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxAuthProt.ItemSelectionMode = FlexListBoxSelMode.FLIST_SELECT_ONHOVER;
			this.flexComboBoxAuthProt.Location = new System.Drawing.Point(208, 16);
			this.flexComboBoxAuthProt.Name = "flexComboBoxAuthProt";
			this.flexComboBoxAuthProt.Size = new System.Drawing.Size(240, 23);
			this.flexComboBoxAuthProt.TabIndex = 11;
			this.flexComboBoxAuthProt.VerticalItemMargin = 0;
			// 
			// lblAuthProt
			// 
			this.lblAuthProt.Location = new System.Drawing.Point(16, 16);
			this.lblAuthProt.Name = "lblAuthProt";
			this.lblAuthProt.Size = new System.Drawing.Size(168, 24);
			this.lblAuthProt.TabIndex = 10;
			this.lblAuthProt.Text = GUIContext.ActiveLang.getString(Common.Label_AuthenticationProtocol);
			// 
			// tbpgServer
			// 
			this.tbpgServer.Controls.Add(this.radbtnMatchExact);
			this.tbpgServer.Controls.Add(this.radbtnDomainEnd);
			this.tbpgServer.Controls.Add(this.txtSpecCert);
			this.tbpgServer.Controls.Add(this.lblSpecCert);
			this.tbpgServer.Controls.Add(this.chkSpecCert);
			this.tbpgServer.Controls.Add(this.chkAllowIntCert);
			this.tbpgServer.Controls.Add(this.flexComboBoxCertIssuer);
			this.tbpgServer.Controls.Add(this.lblCertIssuer);
			this.tbpgServer.InactiveBackColor = System.Drawing.Color.Empty;
			this.tbpgServer.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tbpgServer.InactiveTextColor = System.Drawing.Color.Empty;
			this.tbpgServer.Location = new System.Drawing.Point(0, 25);
			this.tbpgServer.Name = "tbpgServer";
			this.tbpgServer.SelectBackColor = System.Drawing.Color.Empty;
			this.tbpgServer.Selected = false;
			this.tbpgServer.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tbpgServer.SelectTextColor = System.Drawing.Color.Empty;
			this.tbpgServer.Size = new System.Drawing.Size(480, 303);
			this.tbpgServer.TabIndex = 4;
			this.tbpgServer.Title = "Server";
			this.tbpgServer.ToolTip = "Server related settings";
			this.tbpgServer.Visible = false;
			// 
			// radbtnMatchExact
			// 
			this.radbtnMatchExact.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnMatchExact.Location = new System.Drawing.Point(32, 184);
			this.radbtnMatchExact.Name = "radbtnMatchExact";
			this.radbtnMatchExact.Size = new System.Drawing.Size(440, 24);
			this.radbtnMatchExact.TabIndex = 20;
			this.radbtnMatchExact.Text = GUIFuncLib.ActiveLang.getString(Common.CertServerExtMatch);
			// 
			// radbtnDomainEnd
			// 
			this.radbtnDomainEnd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnDomainEnd.Location = new System.Drawing.Point(32, 208);
			this.radbtnDomainEnd.Name = "radbtnDomainEnd";
			this.radbtnDomainEnd.Size = new System.Drawing.Size(440, 24);
			this.radbtnDomainEnd.TabIndex = 19;
			this.radbtnDomainEnd.Text = GUIFuncLib.ActiveLang.getString(Common.DomainMustEnd);
			// 
			// txtSpecCert
			// 
			this.txtSpecCert.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtSpecCert.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtSpecCert.Location = new System.Drawing.Point(264, 144);
			this.txtSpecCert.MaxLength = 50;
			this.txtSpecCert.Name = "txtSpecCert";
			this.txtSpecCert.Size = new System.Drawing.Size(200, 22);
			this.txtSpecCert.TabIndex = 18;
			this.txtSpecCert.Text = "";
			// 
			// lblSpecCert
			// 
			this.lblSpecCert.Location = new System.Drawing.Point(32, 144);
			this.lblSpecCert.Name = "lblSpecCert";
			this.lblSpecCert.Size = new System.Drawing.Size(224, 24);
			this.lblSpecCert.TabIndex = 17;
			this.lblSpecCert.Text = GUIContext.ActiveLang.getString(Common.CertServer);
			// 
			// chkSpecCert
			// 
			this.chkSpecCert.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkSpecCert.Location = new System.Drawing.Point(16, 96);
			this.chkSpecCert.Name = "chkSpecCert";
			this.chkSpecCert.Size = new System.Drawing.Size(320, 24);
			this.chkSpecCert.TabIndex = 16;
			this.chkSpecCert.Text = GUIContext.ActiveLang.getString(Common.SpecCertServer);
			this.chkSpecCert.CheckedChanged += new System.EventHandler(this.chkSpecCert_CheckedChanged);
			// 
			// chkAllowIntCert
			// 
			this.chkAllowIntCert.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkAllowIntCert.Location = new System.Drawing.Point(16, 64);
			this.chkAllowIntCert.Name = "chkAllowIntCert";
			this.chkAllowIntCert.Size = new System.Drawing.Size(320, 24);
			this.chkAllowIntCert.TabIndex = 12;
			this.chkAllowIntCert.Text = "Allow intermediate certificates.";
			// 
			// flexComboBoxCertIssuer
			// 
			this.flexComboBoxCertIssuer.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxCertIssuer.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxCertIssuer.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxCertIssuer.CaptionImage = null;
			this.flexComboBoxCertIssuer.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxCertIssuer.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxCertIssuer.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxCertIssuer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxCertIssuer.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.flexComboBoxCertIssuer.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxCertIssuer.HorizontalItemMargin = 0;
			this.flexComboBoxCertIssuer.ImageWidth = 0;
			this.flexComboBoxCertIssuer.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxCertIssuer.ItemSelectionMode = FlexListBoxSelMode.FLIST_SELECT_ONHOVER;
			this.flexComboBoxCertIssuer.Location = new System.Drawing.Point(184, 24);
			this.flexComboBoxCertIssuer.Name = "flexComboBoxCertIssuer";
			this.flexComboBoxCertIssuer.Size = new System.Drawing.Size(280, 23);
			this.flexComboBoxCertIssuer.TabIndex = 9;
			this.flexComboBoxCertIssuer.VerticalItemMargin = 0;
			// 
			// lblCertIssuer
			// 
			this.lblCertIssuer.Location = new System.Drawing.Point(16, 24);
			this.lblCertIssuer.Name = "lblCertIssuer";
			this.lblCertIssuer.Size = new System.Drawing.Size(168, 24);
			this.lblCertIssuer.TabIndex = 1;
			this.lblCertIssuer.Text = GUIContext.ActiveLang.getString(Common.CertIssuer);
			// 
			// imgButtonCancel
			// 
			this.imgButtonCancel.AutoSize = false;
			this.imgButtonCancel.Caption = "&Cancel";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(384, 400);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = true;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 12;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// imgButtonOk
			// 
			this.imgButtonOk.AutoSize = false;
			this.imgButtonOk.Caption = "&OK";
			this.imgButtonOk.CaptionAtBottom = false;
			this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonOk.ImageOff = null;
			this.imgButtonOk.ImageOn = null;
			this.imgButtonOk.Location = new System.Drawing.Point(264, 400);
			this.imgButtonOk.Name = "imgButtonOk";
			this.imgButtonOk.ShowFocusRect = true;
			this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
			this.imgButtonOk.TabIndex = 11;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// FrmWLANTTLS
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(496, 432);
			this.Controls.Add(this.imgButtonCancel);
			this.Controls.Add(this.imgButtonOk);
			this.Controls.Add(this.tbctrlSettings);
			this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmWLANTTLS";
			this.Text = "FrmWLANTTLS";
			this.Load += new System.EventHandler(this.FrmWLANTTLS_Load);
			this.tbctrlSettings.ResumeLayout(false);
			this.tbpgUser.ResumeLayout(false);
			this.tbpgServer.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Tools
		/// <summary>
		/// Returns certificate index in combo, if exists
		/// </summary>
		private int FindCA(X509Certificate objCert, bool blnSelAlso)
		{
			// Looks for objCert among the issuer combo items by comparing certificate hashes byte
			// by byte; each item's ItemObject must be an X509Certificate, as GetCAs puts there.
			// Returns the first matching index, or Items.Count when nothing matches: with three
			// items and no match the result is 3. A found index is selected only when blnSelAlso
			// is true.
			int	i, j;
			int	intInd = flexComboBoxCertIssuer.Items.Count;
			FlexListItem	objFlex;
			byte[]	objB;
			byte[]	objBTemp = objCert.GetCertHash();

			for(i = 0; i < flexComboBoxCertIssuer.Items.Count; i++)
			{
				objFlex = (FlexListItem)flexComboBoxCertIssuer.Items[i];
				objB = ((X509Certificate)objFlex.ItemObject).GetCertHash();
				// The inner loop reaches the end of the item's hash only when every byte agrees;
				// an early break leaves j below objB.Length, which the test after the loop uses to
				// tell a match from a mismatch.
				for(j = 0; j < (objB.Length); j++)
				{
					if (objB[j] != objBTemp[j])
					{
						break;
					}
				}
				if (j >= objB.Length)
				{
					intInd = i;
					break;
				}
			}
			// Items.Count serves as the not-found value, so only an index inside the list can be
			// selected.
			if (intInd < flexComboBoxCertIssuer.Items.Count)
			{
				if (blnSelAlso)
					flexComboBoxCertIssuer.SelectedIndex = intInd;
			}

			return intInd;
		}

		/// <summary>
		/// Gets security and authentication properties from Profile object
		/// and sets control values
		/// </summary>
		private void GetObjectValues()
		{
			// Fills every control from the profile's TTLS settings; it must run after both combos
			// are filled, since it selects entries in them. Setting checks here fires the
			// CheckedChanged handlers, which enable the dependent fields. Any failure is logged
			// and the controls keep whatever was set up to that point.
			try
			{
				
				/// get from wlan security info
				WLANSecurityInfo objwlsi = (WLANSecurityInfo)m_objProf.GetType().InvokeMember("SecurityInformation",System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetProperty,null,m_objProf,null);

				// The stored tunnel protocol is looked up by its enum name among the combo values.
				GUIFuncLib.FindByValueInFlexCombo(flexComboBoxAuthProt,((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails).TunnelAuthentication.ToString(),true);
				// Only UseNewCreds fills the credential boxes; Prompt and any other mode both show
				// as the prompt option.
				if (objwlsi.AuthenticationDetails.CredentialsMode == Dot1XCredMode.Prompt)
					radbtnPromptUser.Checked = true;
				else if (objwlsi.AuthenticationDetails.CredentialsMode == Dot1XCredMode.UseNewCreds)
				{
					radbtnUseSpecUser.Checked = true;
					txtUserName.Text = 
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).UserCredentials.UserName;
					txtPassword.Text = 
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).UserCredentials.Password;
					txtDomain.Text = 
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).UserCredentials.Domain;
				}
				else
					radbtnPromptUser.Checked = true;
				// A client certificate counts only when the array is present and its stored length
				// is positive; otherwise the box is cleared and m_objCert reset to null.
				if ((((WLANAuthenticationTLS)
					((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).ClientCertificate != null) &&
					(((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).ClientCertificateLength > 0))
				{
					chkClientCert.Checked = true;
					ushort[] arrShort = 
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).ClientCertificate;
					// The stored hash is an array of 16-bit words; each word is split low byte
					// first. Example: 0xAB12 gives 0x12 then 0xAB, so ten words give a twenty-byte
					// hash.
					byte[] arrByte = new byte[arrShort.Length*2];

					int j = 0;
					for(int i=0; i < arrShort.Length; i++)
					{
						arrByte[j] = (byte)(arrShort[i] & 0x00FF);
						arrByte[j+1] = (byte)((arrShort[i] & 0xFF00) >>8);
						j = j + 2;
					}
					// The rebuilt hash is looked up in the MY store; if that yields null the box
					// stays checked, but SetObjectValues will then store no client certificate.
					m_objCert = ZMCryptoAPI.FindInCertificatesHash(arrByte,"MY",65537u);
				}
				else
				{
					chkClientCert.Checked = false;
					m_objCert = null;
				}
				txtRoamIdentity.Text = ((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails).RoamingUser;
				if ((((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).CACertificate != null)&&
					(((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).CACertificateLength > 0))
				{
					ushort[] arrShort = 
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).CACertificate;
					byte[] arrByte = new byte[arrShort.Length*2];

					int j = 0;
					for(int i=0; i < arrShort.Length; i++)
					{
						arrByte[j] = (byte)(arrShort[i] & 0x00FF);
						arrByte[j+1] = (byte)((arrShort[i] & 0xFF00) >>8);
						j = j + 2;
					}
					// Same unpacking for the CA hash, looked up in ROOT; a found certificate is
					// selected in the issuer combo if it is listed there, otherwise the combo
					// keeps whatever selection it had.
					X509Certificate	objRootCert = 
						ZMCryptoAPI.FindInCertificatesHash(arrByte,"ROOT",65537u);
					if (objRootCert != null)
						FindCA(objRootCert, true);
				}
				chkAllowIntCert.Checked = 
					((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).IntermediateCertsAllowed;
				// A non-empty server name with subdomains disallowed means exact match; with
				// subdomains allowed it means the domain-must-end option; an empty name leaves the
				// server check off, matching what SetObjectValues writes when the box is
				// unchecked.
				if ((!((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).SubDomainAllowed) &&
					(((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).Dot1xServerName.Length > 0))
				{
					chkSpecCert.Checked = true;
					txtSpecCert.Text = 
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).Dot1xServerName;
					radbtnMatchExact.Checked = true;
				}
				else if ((((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).SubDomainAllowed) &&
					(((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).Dot1xServerName.Length > 0))
				{
					chkSpecCert.Checked = true;
					txtSpecCert.Text = 
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).Dot1xServerName;
					radbtnDomainEnd.Checked = true;
				}
				else
				{
					chkSpecCert.Checked = false;
					txtSpecCert.Clear();
				}
			}
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
			finally
			{	
				/// Fix for Bug# 4163. Select all tabes and then reselect User tab.


				foreach(Crownwood.DotNetMagic.Controls.TabPage tbpg in tbctrlSettings.TabPages)
					tbctrlSettings.SelectedTab = tbpg;
				// Runs even after a logged failure: each page is selected in turn, and the User
				// page is left showing.
				tbctrlSettings.SelectedTab = tbpgUser;


			}
		}

		/// <summary>
		/// Writes security and authentication profile settings to Profile object.
		/// Profile related changes can be saved to profile and also can be sent
		/// to wireless interface.
		/// </summary>
		private void SetObjectValues()
		{
			// Copies the controls into the security info object and hands it back through the
			// SecurityInformation setter as the last step. If anything throws first, the setter is
			// not reached and the error is logged here rather than passed on to imgButtonOk_Click.
			try
			{
				/// Set properties to Wlan security info settings
				WLANSecurityInfo objwlsi = (WLANSecurityInfo)m_objProf.GetType().InvokeMember("SecurityInformation",System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetProperty,null,m_objProf,null);

				// get authentication details		
				if (flexComboBoxAuthProt.SelectedItem != null)
					((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails).TunnelAuthentication = 
						(Dot1xTunnelProtocol)Enum.Parse(typeof(Dot1xTunnelProtocol),
						((FlexListItem)flexComboBoxAuthProt.SelectedItem).ItemValue,true);
				else
					((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails).TunnelAuthentication = Dot1xTunnelProtocol.PROTOCOL_NONE;

				// Prompt mode blanks the stored name, password and domain; specified mode stores
				// the text of each box with leading and trailing spaces removed, the password
				// included.
				if (radbtnPromptUser.Checked)
				{
					objwlsi.AuthenticationDetails.CredentialsMode = Dot1XCredMode.Prompt;
					((WLANAuthenticationTLS)(WLANAuthenticationTTLS)objwlsi.AuthenticationDetails).UserCredentials.UserName = "";
					((WLANAuthenticationTLS)(WLANAuthenticationTTLS)objwlsi.AuthenticationDetails).UserCredentials.Password = "";
					((WLANAuthenticationTLS)(WLANAuthenticationTTLS)objwlsi.AuthenticationDetails).UserCredentials.Domain = "";
				}
				else if (radbtnUseSpecUser.Checked)
				{
					objwlsi.AuthenticationDetails.CredentialsMode = Dot1XCredMode.UseNewCreds;
					((WLANAuthenticationTLS)(WLANAuthenticationTTLS)objwlsi.AuthenticationDetails).UserCredentials.UserName = txtUserName.Text.Trim();
					((WLANAuthenticationTLS)(WLANAuthenticationTTLS)objwlsi.AuthenticationDetails).UserCredentials.Password = txtPassword.Text.Trim();
					((WLANAuthenticationTLS)(WLANAuthenticationTTLS)objwlsi.AuthenticationDetails).UserCredentials.Domain = txtDomain.Text.Trim();
				}
				// A checked box without a chosen certificate stores nothing, so GetObjectValues
				// shows the box unchecked on the next load.
				if (chkClientCert.Checked)
				{
					if (m_objCert != null)
					{
						byte[] arrByte1 = new byte[m_objCert.GetCertHash().Length];
						arrByte1 = m_objCert.GetCertHash();
						
						// Packs the hash into 16-bit words, low byte first, the reverse of
						// GetObjectValues: bytes 0x12, 0xAB give 0xAB12. A 20-byte SHA-1 hash
						// gives ten words, and the stored length is counted in bytes, 10 * 2 = 20.
						ushort[] arrShort1 = new ushort[arrByte1.Length/2];

						ushort byVal,bnVal;
						uint	nVal = 0, nVal1;
						for(int i = 0, j = 0; i < arrByte1.Length; i = i + 2)
						{
							byVal = arrByte1[i];
							bnVal = arrByte1[i+1];
							nVal = (uint)(nVal | byVal);
							nVal1 = (uint)((uint)bnVal <<8 );
							nVal = (uint)(nVal | nVal1);
							arrShort1[j] = (ushort)nVal;
							// Both accumulators are reset so that no bits carry into the next
							// word.
							nVal = nVal1 = 0;
							j++;
						}

						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).ClientCertificate = arrShort1;
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).ClientCertificateLength = arrShort1.Length*2;
					}
					else
					{
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).ClientCertificate = null;
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).ClientCertificateLength = 0;
					}
				}
				else
				{
					((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).ClientCertificate = null;
					((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).ClientCertificateLength = 0;
				}
				((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails).RoamingUser = txtRoamIdentity.Text.Trim();

				// The issuer stored is the certificate object behind the selected combo item; with
				// no selection, no CA is stored.
				if (flexComboBoxCertIssuer.SelectedItem != null)
				{
					X509Certificate	objRootCert = (X509Certificate)((FlexListItem)flexComboBoxCertIssuer.SelectedItem).ItemObject;
					if (objRootCert != null)
					{
						byte[] arrByte1 = new byte[objRootCert.GetCertHash().Length];
						arrByte1 = objRootCert.GetCertHash();

						ushort[] arrShort1 = new ushort[arrByte1.Length/2];
						
						ushort byVal, bnVal;
						uint	nVal = 0,nVal1;
						for(int i = 0, j = 0; i < arrByte1.Length; i = i + 2)
						{
							byVal = arrByte1[i];
							bnVal = arrByte1[i+1];
							nVal = (uint)(nVal | byVal);
							nVal1 = (uint)((uint)bnVal << 8);
							nVal = (uint)(nVal | nVal1);
							arrShort1[j] = (ushort)nVal;
							nVal = nVal1 = 0;
							j++;
						}

						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).CACertificate = arrShort1;
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).CACertificateLength = arrShort1.Length*2;
					}
					else
					{
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).CACertificate = null;
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).CACertificateLength = 0;
					}
				}
				else
				{
					((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).CACertificate = null;
					((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).CACertificateLength = 0;
				}
				((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).IntermediateCertsAllowed = 
					chkAllowIntCert.Checked;
				// Unchecked stores an empty server name with subdomains allowed; checked stores
				// the trimmed name with SubDomainAllowed false for exact match and true for the
				// domain-must-end option.
				if (chkSpecCert.Checked)
				{
					if (radbtnMatchExact.Checked)
					{
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).SubDomainAllowed = false;
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).Dot1xServerName = txtSpecCert.Text.Trim();
					}
					else
					{
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).SubDomainAllowed = true;
						((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).Dot1xServerName = txtSpecCert.Text.Trim();
					}
				}
				else
				{
					((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).SubDomainAllowed = true;
					((WLANAuthenticationTLS)((WLANAuthenticationTTLS)objwlsi.AuthenticationDetails)).Dot1xServerName = "";
				}
				// Writes the object back through reflection, so Profile needs a public instance
				// property of this name with both getter and setter.
				m_objProf.GetType().InvokeMember("SecurityInformation",System.Reflection.BindingFlags.SetProperty|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance,null,m_objProf,new object[]{objwlsi});

			}
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
			
		}

		/// <summary>
		/// Fills the protocol combo with every Dot1xTunnelProtocol name, then removes NONE, PAP and
		/// CHAPHASH so they cannot be chosen, checking the found index is in range before each
		/// removal. The first remaining item in sorted order is selected as the default, which
		/// GetObjectValues may replace later.
		/// </summary>
		private void GetTunnelProtocols()
		{
			try
			{
				GUIFuncLib.FillComboWithEnum(flexComboBoxAuthProt,typeof(Dot1xTunnelProtocol));
				int j,k;
				string[] arrTemp = Enum.GetNames(typeof(Dot1xTunnelProtocol));
				for(j=0; j < arrTemp.Length; j++)
				{

					if ((arrTemp[j] == Dot1xTunnelProtocol.PROTOCOL_NONE.ToString()) ||
						(arrTemp[j] == Dot1xTunnelProtocol.PROTOCOL_PAP.ToString()) ||
						(arrTemp[j] == Dot1xTunnelProtocol.PROTOCOL_CHAPHASH.ToString()))
					{
						k = GUIFuncLib.FindByValueInFlexCombo(flexComboBoxAuthProt,arrTemp[j],false);
						if ((k > -1) && (k < flexComboBoxAuthProt.Items.Count))
							flexComboBoxAuthProt.Items.RemoveAt(k);
					}
				}
				if (flexComboBoxAuthProt.Items.Count > 0)
					flexComboBoxAuthProt.SelectedIndex = 0;
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}

		/// <summary>
		/// Lists the ROOT store's CAs, one item per hashtable key, showing the name and carrying
		/// the certificate object as ItemObject for FindCA and SetObjectValues. A null table leaves
		/// the combo as it was; keys are unique, so no name appears twice, and the combo's sorting
		/// fixes the order.
		/// </summary>
		private void GetCAs()
		{
			try
			{
				Hashtable objHT = ZMCryptoAPI.EnumerateCAsInHashTable("ROOT");

				if (objHT != null)
				{
					flexComboBoxCertIssuer.Items.Clear();

					flexComboBoxCertIssuer.BeginUpdate();
					FlexListItem	objFlex;
					foreach(string strName in objHT.Keys)
					{
						objFlex = new FlexListItem(
							strName,
							(string)strName,
							null,
							objHT[strName]);
						flexComboBoxCertIssuer.Items.Add(objFlex);
					}
					flexComboBoxCertIssuer.EndUpdate();
				}
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}

		/// <summary>
		/// Checks the User page first, then the Server page, and stops at the first problem: one
		/// message is shown, its page is brought forward and the offending box focused. With
		/// specified credentials, user name and password must be non-blank but domain may be empty.
		/// </summary>
		private bool IsValid()
		{
			bool	blnValid = true;
			if (radbtnUseSpecUser.Checked)
			{
				if (txtUserName.Text.Trim().Length == 0 ||
					txtPassword.Text.Trim().Length == 0)
				{
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.EnterMandatoryProfDet),this,MessageBoxButtons.OK,MessageBoxIcon.Error);
					tbctrlSettings.SelectedTab = tbpgUser;
					txtUserName.Focus();
					blnValid = false;
				}
			}
			if (blnValid)
			{
				if (chkSpecCert.Checked && txtSpecCert.Text.Trim().Length == 0)
				{
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.EnterMandatoryProfDet),this,MessageBoxButtons.OK,MessageBoxIcon.Error);
					tbctrlSettings.SelectedTab = tbpgServer;
					txtSpecCert.Focus();
					blnValid = false;
				}
			}
			return blnValid;
		}

		/// <summary>
		/// The credential boxes are enabled only when specified credentials are chosen and that
		/// radio button is itself enabled, so View mode keeps them off. Choosing prompt mode in an
		/// editable dialog clears the boxes, so values typed earlier are lost.
		/// </summary>
		private void checkControls()
		{
			txtUserName.Enabled = 
				txtPassword.Enabled = 
				txtDomain.Enabled = radbtnUseSpecUser.Checked && radbtnUseSpecUser.Enabled;

			if (radbtnPromptUser.Checked && radbtnPromptUser.Enabled)
			{
				txtDomain.Clear();
				txtUserName.Clear();
				txtPassword.Clear();
			}
			
		}
		#endregion

		#region Event Handlers
		
		/// <summary>
		/// View and allow user select from digital certificates
		/// residing in MY store
		/// </summary>
		private void imgButtonSel_Click(object sender, System.EventArgs e)
		{
			// Shows the MY-store certificate picker with the current choice preselected, then
			// takes whatever certificate it reports afterwards, however the picker was closed, as
			// the new m_objCert.
			try
			{
				FrmDigCerts	objFormDigCerts = new FrmDigCerts("MY");
				if (m_objCert != null)
					objFormDigCerts.SelectedCertificate = m_objCert;

                if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
                    objFormDigCerts.TopMost = true;
				objFormDigCerts.ShowDialog(this);
				m_objCert = objFormDigCerts.SelectedCertificate;
			}
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
		}

		/// <summary>
		/// cancel button handler
		/// </summary>
		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			// SetObjectValues is not called, so no control values are written to the profile.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// ok button handler
		/// </summary>
		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			// The profile is written and the dialog closed only when IsValid passes; otherwise the
			// dialog stays open on the page IsValid brought forward.
			try
			{
				if (IsValid())
				{
					SetObjectValues();
					DialogResult = DialogResult.OK;
					Close();
				}
			}
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
		}

		/// <summary>
		/// Radio buttons in one container switch together, so this fires when either credential
		/// option is chosen, although only this button has a handler.
		/// </summary>
		private void radbtnPromptUser_CheckedChanged(object sender, System.EventArgs e)
		{
			checkControls();
		}

		/// <summary>
		/// Enables spec cert controls if enabled
		/// </summary>
		private void chkSpecCert_CheckedChanged(object sender, System.EventArgs e)
		{
			// The server-name box and match options follow the check box but stay disabled in View
			// mode. Checking with neither option chosen picks exact match; unchecking clears the
			// name.
			txtSpecCert.Enabled = 
				radbtnDomainEnd.Enabled = 
				radbtnMatchExact.Enabled = chkSpecCert.Checked && m_enAction != UserAction.View;
			/// check
			/// if cahecked is checked and radio button is not checked then
			/// set default to match exact
			if (chkSpecCert.Checked && !radbtnMatchExact.Checked && !radbtnDomainEnd.Checked)
				radbtnMatchExact.Checked = true;
			if (!chkSpecCert.Checked)
				txtSpecCert.Clear();
		}

		/// <summary>
		/// Order matters: both combos must be filled before GetObjectValues selects entries in
		/// them. This runs for every action, so a new profile also shows whatever settings it
		/// already holds.
		/// </summary>
		private void FrmWLANTTLS_Load(object sender, System.EventArgs e)
		{
			try
			{
				GetTunnelProtocols();
				GetCAs();
				GetObjectValues();
			}
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
		}

		/// <summary>
		/// The Select button follows the check box; m_objCert is kept when the box is unchecked,
		/// but SetObjectValues ignores it then.
		/// </summary>
		private void chkClientCert_CheckedChanged(object sender, System.EventArgs e)
		{
			imgButtonSel.Enabled = chkClientCert.Checked;
		}
        private void imgButtonSel_Load(object sender, EventArgs e)
        {
        }
		#endregion
	}
}
