/*
 * Edits the PEAP settings held in a wireless profile's security information. On load it fills the
 * inner-protocol combo from an enum minus six excluded names and the issuer combo from the ROOT
 * store, then copies the profile's SecurityInformation, read through reflection, into the
 * controls. OK validates the input, writes the controls back onto that security object, assigns it
 * to the profile again through reflection and closes with DialogResult.OK. Certificates are kept
 * in the profile as ushort arrays that pack two hash bytes per element, low byte first, and
 * m_objCert carries the client certificate from load to save.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using Crownwood.DotNetMagic.Controls;

namespace CyreZo
{
	public class FrmWLANPeap : RoundForm
	{
		private System.ComponentModel.Container components = null;
		private Crownwood.DotNetMagic.Controls.TabControl tbctrlSettings;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgUser;
		private ZMTextBox txtRoamIdentity;
		private ZMLabel lblRoamIdentity;
		private ZMCheckBox chkClientCert;
		private ImgButton imgButtonSel;
		private ZMTextBox txtDomain;
		private ZMLabel lblDomain;
		private ZMTextBox txtPassword;
		private ZMLabel lblPassword;
		private ZMTextBox txtUserName;
		private ZMLabel lblUserName;
		private FlexComboBox flexComboBoxAuthProt;
		private ZMLabel lblAuthProt;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgServer;
		private ZMRadioButton radbtnMatchExact;
		private ZMRadioButton radbtnDomainEnd;
		private ZMTextBox txtSpecCert;
		private ZMLabel lblSpecCert;
		private ZMCheckBox chkSpecCert;
		private ZMCheckBox chkAllowIntCert;
		private FlexComboBox flexComboBoxCertIssuer;
		private ZMLabel lblCertIssuer;
		private ImgButton imgButtonCancel;
		private ImgButton imgButtonOk;
		private ZMRadioButton radbtnPromptUser;
		private ZMRadioButton radbtnUseSpecUser;
		private MelsatiaPrefs zafariprefs;

		/// <summary>
		/// Profile whose public SecurityInformation property is read on load and set again on OK.
		/// </summary>
		private Profile m_objProf;
		/// <summary>
		/// In UserAction.View the constructor disables the inputs, and checkControls and
		/// chkSpecCert_CheckedChanged keep them disabled.
		/// </summary>
		private UserAction m_enAction;
		/// <summary>
		/// Client certificate found in the MY store from the profile's stored hash, or null. Its
		/// hash is saved when chkClientCert is checked.
		/// </summary>
		private System.Security.Cryptography.X509Certificates.X509Certificate m_objCert;

		public FrmWLANPeap(Profile objProf, UserAction enAction)
		{
			InitializeComponent();

			this.zafariprefs = new MelsatiaPrefs();

			m_objProf = objProf;
			m_enAction = enAction;
			m_objCert = null;
			
			// Cancel is the default result, so closing by any route other than a successful OK
			// reports Cancel to the caller.
			this.DialogResult = DialogResult.Cancel;

			this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_PEAP);
			GUIFuncLib.initDialogImages(this, true, "Security and Authentication", 50, this.Height - 65);

			imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Ok);
			imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Cancel);
			imgButtonSel.Caption = GUIContext.ActiveLang.getString(Common.Select) + "...";

			GUIFuncLib.initImgButton28(imgButtonOk);
			GUIFuncLib.initImgButton28(imgButtonCancel);
			GUIFuncLib.initImgButton28(imgButtonSel);

			GUIFuncLib.initCombo(flexComboBoxAuthProt);
			GUIFuncLib.initCombo(flexComboBoxCertIssuer);

			this.flexComboBoxAuthProt.Sorted = this.flexComboBoxCertIssuer.Sorted = true;
		
			tbpgServer.Title = GUIContext.ActiveLang.getString(Common.Server);
			tbpgServer.ToolTip = GUIContext.ActiveLang.getString(Common.ServerRelSettings);

			tbpgUser.Title = GUIContext.ActiveLang.getString(Common.User);
			tbpgUser.ToolTip = GUIContext.ActiveLang.getString(Common.UserRelSettings);

			this.lblRoamIdentity.Text = GUIContext.ActiveLang.getString(Common.RoamingIden);
			this.chkClientCert.Text = GUIContext.ActiveLang.getString(Common.UseClientCert);
			this.lblDomain.Text = GUIContext.ActiveLang.getString(Common.Domain);
			this.lblPassword.Text = GUIContext.ActiveLang.getString(Common.Password);
			this.lblUserName.Text = GUIContext.ActiveLang.getString(Common.UserName);
			this.radbtnUseSpecUser.Text = GUIContext.ActiveLang.getString(Common.UseUsernamePwd);
			this.radbtnPromptUser.Text = GUIContext.ActiveLang.getString(Common.PromptUserPwd);
			this.lblRoamIdentity.Font = this.chkClientCert.Font = this.lblAuthProt.Font = this.lblUserName.Font = this.lblDomain.Font = this.lblPassword.Font = this.radbtnPromptUser.Font = this.radbtnUseSpecUser.Font = 
				this.txtDomain.Font = this.txtUserName.Font = this.txtPassword.Font = GUIContext.ActiveSkin.FONTS_DATA;

			this.lblCertIssuer.Text = GUIContext.ActiveLang.getString(Common.CertIssuer);
			this.chkAllowIntCert.Text = GUIContext.ActiveLang.getString(Common.EnableIntermCert);
			this.chkSpecCert.Text = GUIContext.ActiveLang.getString(Common.SpecCertServer);
			this.lblSpecCert.Text = GUIContext.ActiveLang.getString(Common.CertServer);
			this.radbtnMatchExact.Text = GUIContext.ActiveLang.getString(Common.CertServerExtMatch);
			this.radbtnDomainEnd.Text = GUIContext.ActiveLang.getString(Common.DomainMustEnd);
			this.lblCertIssuer.Font = this.chkAllowIntCert.Font = this.chkSpecCert.Font = this.lblSpecCert.Font = this.radbtnMatchExact.Font = this.radbtnDomainEnd.Font = GUIContext.ActiveSkin.FONTS_DATA;
			this.txtSpecCert.Font = GUIContext.ActiveSkin.FONTS_DATA;

			this.txtPassword.PasswordChar = '*';

			// Dependent inputs start disabled. The radio and checkbox handlers enable them once
			// GetObjectValues or the user changes those selections.
			this.imgButtonSel.Enabled = this.txtPassword.Enabled = this.txtUserName.Enabled = this.txtDomain.Enabled = 
				this.txtSpecCert.Enabled = this.radbtnMatchExact.Enabled = this.radbtnDomainEnd.Enabled = false;
			// View mode locks every editable control. The handlers also test m_enAction so that
			// later events cannot enable them again.
			if(m_enAction == UserAction.View)
			{
				flexComboBoxAuthProt.Enabled = false;
				radbtnUseSpecUser.Enabled = radbtnPromptUser.Enabled = false;
				txtRoamIdentity.Enabled = txtPassword.Enabled = txtDomain.Enabled = txtUserName.Enabled = false;
				flexComboBoxCertIssuer.Enabled = false;
				radbtnMatchExact.Enabled = radbtnDomainEnd.Enabled = false;
				txtSpecCert.Enabled = false;
				chkClientCert.Enabled = chkSpecCert.Enabled = chkAllowIntCert.Enabled = false;
			}
		}

		protected override void Dispose( bool disposing )
		{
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
		/// Designer layout: chkClientCert and imgButtonSel start hidden, radbtnPromptUser starts
		/// checked, and the handlers are attached here.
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
			this.tbctrlSettings.Font = new System.Drawing.Font("Verdana", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.tbctrlSettings.Location = new System.Drawing.Point(8, 32);
			this.tbctrlSettings.Name = "tbctrlSettings";
			this.tbctrlSettings.PositionTop = true;
			this.tbctrlSettings.SelectedIndex = 0;
			this.tbctrlSettings.Size = new System.Drawing.Size(480, 328);
			this.tbctrlSettings.TabIndex = 7;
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
			this.txtRoamIdentity.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.txtRoamIdentity.Location = new System.Drawing.Point(192, 256);
			this.txtRoamIdentity.MaxLength = 50;
			this.txtRoamIdentity.Name = "txtRoamIdentity";
			this.txtRoamIdentity.Size = new System.Drawing.Size(192, 22);
			this.txtRoamIdentity.TabIndex = 24;
			this.txtRoamIdentity.Text = "";
			// 
			// lblRoamIdentity
			// 
			this.lblRoamIdentity.Location = new System.Drawing.Point(32, 256);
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
			this.chkClientCert.Visible = false;
			this.chkClientCert.CheckedChanged += new System.EventHandler(this.chkClientCert_CheckedChanged);
			// 
			// imgButtonSel
			// 
			this.imgButtonSel.AutoSize = false;
			this.imgButtonSel.Caption = "&Select...";
			this.imgButtonSel.CaptionAtBottom = false;
			this.imgButtonSel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.imgButtonSel.ImageOff = null;
			this.imgButtonSel.ImageOn = null;
			this.imgButtonSel.Location = new System.Drawing.Point(368, 240);
			this.imgButtonSel.Name = "imgButtonSel";
			this.imgButtonSel.ShowFocusRect = true;
			this.imgButtonSel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonSel.TabIndex = 21;
			this.imgButtonSel.Visible = false;
			this.imgButtonSel.Click += new System.EventHandler(this.imgButtonSel_Click);
			// 
			// txtDomain
			// 
			this.txtDomain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDomain.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
			this.txtPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
			this.txtUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
			this.lblUserName.Text = GUIContext.ActiveLang.getString(Common.UserName);
			// 
			// radbtnUseSpecUser
			// 
			this.radbtnUseSpecUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnUseSpecUser.Location = new System.Drawing.Point(16, 72);
			this.radbtnUseSpecUser.Name = "radbtnUseSpecUser";
			this.radbtnUseSpecUser.Size = new System.Drawing.Size(392, 24);
			this.radbtnUseSpecUser.TabIndex = 13;
			this.radbtnUseSpecUser.Text = GUIFuncLib.ActiveLang.getString(Common.Label_UseFollowingUserNameAndPassword);
			this.radbtnUseSpecUser.CheckedChanged += new System.EventHandler(this.radbtnUseSpecUser_CheckedChanged);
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
			this.flexComboBoxAuthProt.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.flexComboBoxAuthProt.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxAuthProt.HorizontalItemMargin = 0;
			this.flexComboBoxAuthProt.ImageWidth = 0;
			this.flexComboBoxAuthProt.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxAuthProt.ItemSelectionMode = FlexListBoxSelMode.SingleSelection;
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
			this.txtSpecCert.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
			this.chkSpecCert.Text = GUIFuncLib.ActiveLang.getString(Common.CheckBtn_SpecifyServerName);
			this.chkSpecCert.CheckedChanged += new System.EventHandler(this.chkSpecCert_CheckedChanged);
			// 
			// chkAllowIntCert
			// 
			this.chkAllowIntCert.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkAllowIntCert.Location = new System.Drawing.Point(16, 64);
			this.chkAllowIntCert.Name = "chkAllowIntCert";
			this.chkAllowIntCert.Size = new System.Drawing.Size(320, 24);
			this.chkAllowIntCert.TabIndex = 12;
			this.chkAllowIntCert.Text = GUIFuncLib.ActiveLang.getString(Common.EnableIntermCert);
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
			this.flexComboBoxCertIssuer.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.flexComboBoxCertIssuer.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxCertIssuer.HorizontalItemMargin = 0;
			this.flexComboBoxCertIssuer.ImageWidth = 0;
			this.flexComboBoxCertIssuer.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxCertIssuer.ItemSelectionMode = FlexListBoxSelMode.SingleSelection;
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
			this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(392, 392);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = true;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 14;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// imgButtonOk
			// 
			this.imgButtonOk.AutoSize = false;
			this.imgButtonOk.Caption = "&OK";
			this.imgButtonOk.CaptionAtBottom = false;
			this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.imgButtonOk.ImageOff = null;
			this.imgButtonOk.ImageOn = null;
			this.imgButtonOk.Location = new System.Drawing.Point(272, 392);
			this.imgButtonOk.Name = "imgButtonOk";
			this.imgButtonOk.ShowFocusRect = true;
			this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
			this.imgButtonOk.TabIndex = 13;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// FrmWLANPeap
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(504, 424);
			this.Controls.Add(this.imgButtonCancel);
			this.Controls.Add(this.imgButtonOk);
			this.Controls.Add(this.tbctrlSettings);
			this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmWLANPeap";
			this.Text = "FrmWLANPeap";
			this.Load += new System.EventHandler(this.FrmWLANPeap_Load);
			this.tbctrlSettings.ResumeLayout(false);
			this.tbpgUser.ResumeLayout(false);
			this.tbpgServer.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Functions
		/// <summary>
		/// Finds the issuer item whose certificate hash equals objCert's and returns its index. It
		/// optionally selects that item. With 3 items and a match at index 1 it returns 1. With no
		/// match it returns 3 (Items.Count) and leaves the selection alone.
		/// </summary>
		private int FindCA(System.Security.Cryptography.X509Certificates.X509Certificate objCert, bool blnSelAlso)
		{
			// Items.Count serves as the "not found" sentinel, and callers compare the result
			// against it.
			int intSel = this.flexComboBoxCertIssuer.Items.Count;

			FlexComboBox ctlCombo = this.flexComboBoxCertIssuer;

			byte[] baTemp;
			byte[] baTarget = objCert.GetCertHash();
			for (int intLoop = 0; intLoop < ctlCombo.Items.Count; intLoop ++)
			{
				FlexListItem objItem = (FlexListItem)ctlCombo.Items[intLoop];
				baTemp = ((System.Security.Cryptography.X509Certificates.X509Certificate)objItem.ItemObject).GetCertHash();
				int intSame;
				// The inner loop stops at the first differing byte. intSame reaches baTemp.Length
				// only when every byte matched.
				for(intSame = 0; intSame < baTemp.Length; intSame ++)
				{
					if(baTemp[intSame] != baTarget[intSame])
						break;
				}
				if(intSame >= baTemp.Length)
				{
					intSel = intLoop;
					break;
				}
			}
			if(intSel < ctlCombo.Items.Count)
			{
				if(blnSelAlso)
					ctlCombo.SelectedIndex = intSel;
			}

			return intSel;
		}

		/// <summary>
		/// Copies the profile's PEAP details into the controls. It relies on the combos already
		/// being filled by GetTunnelProtocols and GetCAs.
		/// </summary>
		private void GetObjectValues()
		{
			try
			{
				object objTemp = m_objProf.GetType().InvokeMember(
					"SecurityInformation", 
					BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public,
					null,
					m_objProf,
					null);
				WLANSecurityInfo objInfo = (WLANSecurityInfo)objTemp;

				// Selects the protocol item whose value equals the stored TunnelAuthentication
				// name.
				GUIFuncLib.FindByValueInFlexCombo(this.flexComboBoxAuthProt, ((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).TunnelAuthentication.ToString(), true);

				// Prompt, and any mode other than UseNewCreds, selects the prompt radio. Setting a
				// radio fires checkControls, which may prefill blank fields from the environment.
				if(objInfo.AuthenticationDetails.CredentialsMode == Dot1XCredMode.Prompt)
					radbtnPromptUser.Checked = true;
				else if(objInfo.AuthenticationDetails.CredentialsMode == Dot1XCredMode.UseNewCreds)
				{
					radbtnUseSpecUser.Checked = true;
					// Stored credentials are written after the radio change, so they overwrite any
					// environment defaults that checkControls just filled in.
					this.txtUserName.Text = ((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).UserCredentials.UserName;
					this.txtPassword.Text = ((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).UserCredentials.Password;
					this.txtDomain.Text = ((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).UserCredentials.Domain;
				}
				else
					radbtnPromptUser.Checked = true;

				// A client certificate counts as present only when both the array is non-null and
				// its length is positive.
				if(((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).ClientCertificate != null && 
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).ClientCertificateLength > 0)
				{
					chkClientCert.Checked = true;

					ushort[] saHash = ((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).ClientCertificate;
					// Unpacks each ushort into two bytes, low byte first. For example, 0x3412
					// becomes 0x12 then 0x34, which reverses the packing in SetObjectValues.
					byte[] baHash = new byte[saHash.Length * 2];
					for(int intLoop = 0, intTarget = 0; intLoop < saHash.Length; intLoop ++, intTarget += 2)
					{
						baHash[intTarget]     = (byte)(saHash[intLoop] & 0x00ff);
						baHash[intTarget + 1] = (byte)((saHash[intLoop] & 0xff00) >> 8);

					}

					m_objCert = ZMCryptoAPI.FindInCertificatesHash(baHash, "MY", 65537);
				}
				else
				{
					chkClientCert.Checked = false;
					m_objCert = null;
				}

				this.txtRoamIdentity.Text = ((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).RoamingUser;

				// The CA hash is unpacked the same way, looked up in the ROOT store, and its
				// matching issuer item is selected. Without a match the combo keeps its current
				// selection.
				if(((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).CACertificate != null && 
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).CACertificateLength > 0)
				{
					ushort[] saHash = ((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).CACertificate;
					byte[] baHash = new byte[saHash.Length * 2];
					for(int intLoop = 0, intTarget = 0; intLoop < saHash.Length; intLoop ++, intTarget += 2)
					{
						baHash[intTarget]     = (byte)(saHash[intLoop] & 0x00ff);
						baHash[intTarget + 1] = (byte)((saHash[intLoop] & 0xff00) >> 8);

					}
					System.Security.Cryptography.X509Certificates.X509Certificate objCert = ZMCryptoAPI.FindInCertificatesHash(baHash, "ROOT", 65537);
					if(objCert != null)
						FindCA(objCert, true);
				}

				this.chkAllowIntCert.Checked = ((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).IntermediateCertsAllowed;
				// Server name checks: exact match when subdomains are not allowed, domain suffix
				// when they are. An empty name means the check is off. Setting chkSpecCert fires
				// its handler first, and the radio set after it then overrides the handler's
				// default choice.
				if(!((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).SubDomainAllowed  && 
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).Dot1xServerName.Length > 0)
				{
					chkSpecCert.Checked = true;
					this.txtSpecCert.Text = ((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).Dot1xServerName;
					this.radbtnMatchExact.Checked = true;
				}
				else if(((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).SubDomainAllowed  && 
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).Dot1xServerName.Length > 0)
				{
					chkSpecCert.Checked = true;
					this.txtSpecCert.Text = ((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).Dot1xServerName;
					this.radbtnDomainEnd.Checked = true;
				}
				else
				{
					chkSpecCert.Checked = false;
					this.txtSpecCert.Clear();
				}
			}
			catch(Exception Exc)
			{
				// Errors are logged and not rethrown, so controls not yet reached keep their
				// defaults.
				GUIContext.AppBugsHandler.Log(Exc, "CyreZo");
			}
			finally
			{
				// Selects each tab in turn and then the User tab, so the dialog always opens on
				// the User tab even after a load error.
				foreach(Crownwood.DotNetMagic.Controls.TabPage page in this.tbctrlSettings.TabPages)
					this.tbctrlSettings.SelectedTab = page;
				this.tbctrlSettings.SelectedTab=this.tbpgUser;
			}
		}

		/// <summary>
		/// Writes the controls back into the PEAP details and then onto the profile. It rethrows on
		/// failure so that OK does not close the dialog.
		/// </summary>
		private void SetObjectValues()
		{
			try
			{
				object objTemp = m_objProf.GetType().InvokeMember(
					"SecurityInformation", 
					BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public,
					null,
					m_objProf,
					null);
				WLANSecurityInfo objInfo = (WLANSecurityInfo)objTemp;

				// Item values are enum names, parsed without regard to case. With no selection the
				// protocol falls back to UseWinLogonCredentials.
				if(this.flexComboBoxAuthProt.SelectedItem != null)
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).TunnelAuthentication = 
						(Dot1xTunnelProtocol)Enum.Parse(typeof(Dot1xTunnelProtocol), 
						((FlexListItem)this.flexComboBoxAuthProt.SelectedItem).ItemValue, 
						true);
				else
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).TunnelAuthentication = Dot1xTunnelProtocol.UseWinLogonCredentials;

				// Prompt mode blanks the stored credentials. Specified mode stores the trimmed
				// texts, and an empty domain is accepted.
				if(radbtnPromptUser.Checked)
				{
					objInfo.AuthenticationDetails.CredentialsMode = Dot1XCredMode.Prompt;
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).UserCredentials.UserName = "";
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).UserCredentials.Password = "";
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).UserCredentials.Domain = "";
				}
				else if(radbtnUseSpecUser.Checked)
				{
					objInfo.AuthenticationDetails.CredentialsMode = Dot1XCredMode.UseNewCreds;
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).UserCredentials.UserName = this.txtUserName.Text.Trim();
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).UserCredentials.Password = this.txtPassword.Text.Trim();
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).UserCredentials.Domain = this.txtDomain.Text.Trim();
				}

				if(this.chkClientCert.Checked)
				{
					if(m_objCert != null)
					{	
						// Packs hash byte pairs into ushorts, low byte first. For example, bytes
						// 0x12, 0x34 become 0x3412. The stored length is in bytes, so a 20-byte
						// hash gives 10 elements and a length of 20.
						byte[] baHash = new byte[m_objCert.GetCertHash().Length];
						baHash = m_objCert.GetCertHash();
						ushort[] saHash = new ushort[baHash.Length / 2];
						uint arg1, arg2;
						arg1 = arg2 = 0;
						for(int intLoop = 0, intTarget = 0; intLoop < baHash.Length; intLoop += 2, intTarget ++)
						{
							arg1 = baHash[intLoop];
							arg2 = (uint)baHash[intLoop + 1] << 8;
							arg1 |= arg2;
							saHash[intTarget] = (ushort)arg1;
						}
				
						((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).ClientCertificate = saHash;
						((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).ClientCertificateLength = saHash.Length * 2;
					}
					else
					{
						((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).ClientCertificate = null;
						((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).ClientCertificateLength = 0;
					}
				}
				else
				{
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).ClientCertificate = null;
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).ClientCertificateLength = 0;
				}

				((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).RoamingUser = this.txtRoamIdentity.Text.Trim();

				// The issuer item's ItemObject holds the X509Certificate that GetCAs stored. Its
				// hash is packed the same way as the client certificate's.
				if(this.flexComboBoxCertIssuer.SelectedItem != null)
				{
					System.Security.Cryptography.X509Certificates.X509Certificate objTCert = (System.Security.Cryptography.X509Certificates.X509Certificate)(((FlexListItem)this.flexComboBoxCertIssuer.SelectedItem).ItemObject);
					if(objTCert != null)
					{
						byte[] baHash = new byte[objTCert.GetCertHash().Length];
						baHash = objTCert.GetCertHash();
						ushort[] saHash = new ushort[baHash.Length / 2];
						uint arg1, arg2;
						arg1 = arg2 = 0;
						for(int intLoop = 0, intTarget = 0; intLoop < baHash.Length; intLoop += 2, intTarget ++)
						{
							arg1 = baHash[intLoop];
							arg2 = (uint)baHash[intLoop + 1] << 8;
							arg1 |= arg2;
							saHash[intTarget] = (ushort)arg1;
						}
				
						((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).CACertificate = saHash;
						((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).CACertificateLength = saHash.Length * 2;
					}
					else
					{
						((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).CACertificate = null;
						((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).CACertificateLength = 0;
					}

				}
				else
				{
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).CACertificate = null;
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).CACertificateLength = 0;
				}

				((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).IntermediateCertsAllowed = this.chkAllowIntCert.Checked;
				// With the check off, the name is emptied and SubDomainAllowed is set to true.
				// GetObjectValues reads that back as the check being off.
				if(chkSpecCert.Checked)
				{
					if(radbtnMatchExact.Checked)
					{
						((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).SubDomainAllowed = false;
						((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).Dot1xServerName = this.txtSpecCert.Text.Trim();
					}
					else
					{
						((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).SubDomainAllowed = true;
						((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).Dot1xServerName = this.txtSpecCert.Text.Trim();
					}
				}
				else
				{
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).SubDomainAllowed = true;
					((WLANAuthenticationPEAP)objInfo.AuthenticationDetails).Dot1xServerName = "";
				}

				// Assigns the modified security object back to the profile's SecurityInformation
				// property.
				m_objProf.GetType().InvokeMember(
					"SecurityInformation", 
					BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public,
					null,
					m_objProf,
					new object[] {objInfo});

			}
			catch(Exception Exc)
			{
				GUIContext.AppBugsHandler.Log(Exc, "CyreZo");
				// Rethrown after logging, so imgButtonOk_Click skips setting OK and the dialog
				// stays open.
				throw;
			}
		}

		/// <summary>
		/// Fills the protocol combo with every Dot1xTunnelProtocol name and then removes the six
		/// names listed below. The first remaining item is selected, and the list is in sorted
		/// order because Sorted was set in the constructor.
		/// </summary>
		private void GetTunnelProtocols()
		{
			try
			{
				GUIFuncLib.FillComboWithEnum(flexComboBoxAuthProt, typeof(Dot1xTunnelProtocol));

				int intIndex;
				string [] saTemp = Enum.GetNames(typeof(Dot1xTunnelProtocol));
				for(int intLoop = 0; intLoop < saTemp.Length; intLoop ++)
				{
					if(saTemp[intLoop] == Dot1xTunnelProtocol.UseWinLogonCredentials.ToString() ||
						saTemp[intLoop] == Dot1xTunnelProtocol.Md5Challenge.ToString() ||
						saTemp[intLoop] == Dot1xTunnelProtocol.TLS.ToString() || 
						saTemp[intLoop] == Dot1xTunnelProtocol.SIM.ToString() ||
						saTemp[intLoop] == Dot1xTunnelProtocol.GenericTokenCard.ToString() ||
						saTemp[intLoop] == Dot1xTunnelProtocol.MsChapV2.ToString())
					{
						// Looks up the index without changing the selection. The bounds check
						// skips names that are not in the list.
						intIndex = GUIFuncLib.FindByValueInFlexCombo(flexComboBoxAuthProt, saTemp[intLoop], false);
						if(intIndex > -1 && intIndex < flexComboBoxAuthProt.Items.Count)
							flexComboBoxAuthProt.Items.RemoveAt(intIndex);
					}

				}

				if(flexComboBoxAuthProt.Items.Count > 0)
					flexComboBoxAuthProt.SelectedIndex = 0;
			}
			catch(Exception Exc)
			{
				GUIContext.AppBugsHandler.Log(Exc, "CyreZo");
			}
		}

		/// <summary>
		/// Replaces the issuer items with the ROOT-store CAs, using the friendly name as text and
		/// value and the certificate as ItemObject. If the store lookup returns null, the existing
		/// items stay. Friendly names are hashtable keys, so none repeats.
		/// </summary>
		private void GetCAs()
		{
			try
			{
				Hashtable htCAs = ZMCryptoAPI.EnumerateCAsInHashTable("ROOT");
				if(htCAs != null)
				{
					this.flexComboBoxCertIssuer.Items.Clear();
					this.flexComboBoxCertIssuer.BeginUpdate();
					FlexListItem objItem;
					foreach(string strFriendly in htCAs.Keys)
					{
						objItem = new FlexListItem(strFriendly, strFriendly, null, htCAs[strFriendly]);
						this.flexComboBoxCertIssuer.Items.Add(objItem);
					}
					this.flexComboBoxCertIssuer.EndUpdate();
				}
			}
			catch(Exception Exc)
			{
				GUIContext.AppBugsHandler.Log(Exc, "CyreZo");
			}
		}
	
		/// <summary>
		/// Checks the user tab first and then the server tab, stopping at the first failure. It
		/// shows an error, switches to the tab concerned and focuses the field that needs input.
		/// </summary>
		private bool IsValid()
		{
			bool blnValid = true;

			if(radbtnUseSpecUser.Checked)
			{
				// User name and password are required for specified credentials. Whitespace alone
				// counts as empty, and the domain is optional.
				if (txtUserName.Text.Trim().Length == 0 || txtPassword.Text.Trim().Length == 0)
				{
					DisplayMessage.Show(
						GUIContext.ActiveLang.getString(Common.EnterMandatoryProfDet), 
						this, 
						System.Windows.Forms.MessageBoxButtons.OK, 
						System.Windows.Forms.MessageBoxIcon.Error);
					tbctrlSettings.SelectedTab = this.tbpgUser;
					txtUserName.Focus();
					blnValid = false;
				}
			}

			if(blnValid)
			{
				// A server name check needs a non-blank name.
				if(chkSpecCert.Checked && this.txtSpecCert.Text.Trim().Length == 0)
				{
					DisplayMessage.Show(
						GUIContext.ActiveLang.getString(Common.EnterMandatoryProfDet), 
						this, 
						System.Windows.Forms.MessageBoxButtons.OK, 
						System.Windows.Forms.MessageBoxIcon.Error);
					tbctrlSettings.SelectedTab = this.tbpgServer;
					txtSpecCert.Focus();
					blnValid = false;
				}

			}

			return blnValid;
		}

		/// <summary>
		/// Runs from both radio handlers, so one switch calls it twice. The second call changes
		/// nothing.
		/// </summary>
		private void checkControls()
		{
			// Credential fields are enabled only for specified credentials outside View mode.
			bool blnEnable = this.radbtnUseSpecUser.Checked && m_enAction != UserAction.View;
			this.txtUserName.Enabled = this.txtPassword.Enabled = this.txtDomain.Enabled = blnEnable;

			if(radbtnPromptUser.Checked)
			{
				txtDomain.Clear();
				txtUserName.Clear();
				txtPassword.Clear();
			}
			else
			{
				// Prefills the current Windows domain and user name only when both fields are
				// empty. The password is never prefilled.
				if(this.txtDomain.Text == "" && this.txtUserName.Text == "")
				{
					this.txtDomain.Text = System.Environment.UserDomainName;
					this.txtUserName.Text = System.Environment.UserName;
				}
			}
		}

		#endregion

		#region Event Controls
		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Saves only when IsValid passes. An exception from SetObjectValues is logged and leaves
		/// the dialog open.
		/// </summary>
		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(IsValid())
				{
					SetObjectValues();
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			}
			catch(Exception Exc)
			{
				GUIContext.AppBugsHandler.Log(Exc, "CyreZo");
			}
		}

		/// <summary>
		/// Opens the certificate picker on the MY store, preselecting m_objCert if there is one. It
		/// stays on top when the user preference says so.
		/// </summary>
		private void imgButtonSel_Click(object sender, System.EventArgs e)
		{
			try
			{
				FrmDigCerts objFrm = new FrmDigCerts("MY");
				if(m_objCert != null)
					objFrm.SelectedCertificate = m_objCert;
				if ( GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop ) objFrm.TopMost = true;
				objFrm.ShowDialog(this);
			}
			catch(Exception Exc)
			{
				GUIContext.AppBugsHandler.Log(Exc, "CyreZo");
			}
		}

		/// <summary>
		/// The Select button follows the checkbox even in View mode.
		/// </summary>
		private void chkClientCert_CheckedChanged(object sender, System.EventArgs e)
		{
			this.imgButtonSel.Enabled = this.chkClientCert.Checked;
		}

		private void radbtnPromptUser_CheckedChanged(object sender, System.EventArgs e)
		{
			checkControls();
		}

		private void chkSpecCert_CheckedChanged(object sender, System.EventArgs e)
		{
			bool blnEnable;
			// Server-name inputs are enabled only while checked and outside View mode. Checking
			// with no radio chosen defaults to exact match, and unchecking clears the name.
			this.txtSpecCert.Enabled = this.radbtnDomainEnd.Enabled = this.radbtnMatchExact.Enabled = blnEnable = this.chkSpecCert.Checked && m_enAction != UserAction.View;
			if(this.chkSpecCert.Checked && !this.radbtnMatchExact.Checked && !this.radbtnDomainEnd.Checked)
				this.radbtnMatchExact.Checked = true;
			if(!this.chkSpecCert.Checked)
				this.txtSpecCert.Clear();
		}

		/// <summary>
		/// Order matters: both combos must be filled before GetObjectValues selects items in them.
		/// </summary>
		private void FrmWLANPeap_Load(object sender, System.EventArgs e)
		{
			try
			{
				GetTunnelProtocols();
				GetCAs();
				GetObjectValues();
			}
			catch(Exception Exc)
			{
				GUIContext.AppBugsHandler.Log(Exc, "CyreZo");
			}
		}

		private void radbtnUseSpecUser_CheckedChanged(object sender, System.EventArgs e)
		{
			checkControls();
		}

		#endregion

	}
}
