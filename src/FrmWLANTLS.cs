/*
 * Edits the TLS authentication settings of a WLAN profile in a two-tab dialog: user certificate
 * choice on one tab, server-certificate checks on the other. On load it fills the
 * certificate-store combo and the issuer combo, which lists the CAs enumerated from the ROOT
 * store, then reads the profile's security information through reflection into the controls. OK
 * validates the inputs, writes the controls back into that security object and sets it on the
 * profile again, then closes with DialogResult.OK. Certificate hashes live in the profile as
 * ushort arrays, two bytes per element with the low byte first, so both directions repack them. A
 * View action disables every input, and each checked-changed handler also tests it so that nothing
 * is re-enabled.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;



namespace CyreZo
{
	/// <summary>
	/// Modal dialog that edits the profile passed to the constructor in place; callers should read
	/// the result only when DialogResult is OK.
	/// </summary>
	public class FrmWLANTLS : RoundForm
	{
		#region member variables

		private Crownwood.DotNetMagic.Controls.TabControl tbctrlSettings;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgUser;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgServer;
		private ZMRadioButton radbtnSmartCard;
		private ImgButton imgButtonCancel;
		private ImgButton imgButtonOk;
		private ZMCheckBox  chkAllowIntCert;
        private ZMLabel     lblCertIssuer;
		private ZMCheckBox chkSpecCert;
		private ZMTextBox txtSpecCert;
		private ZMLabel lblSpecCert;

		private ZMRadioButton radbtnDomainEnd;
		private ZMRadioButton radbtnMatchExact;
		private ZMRadioButton radbtnClientCert;

		/// <summary>
		/// Profile whose SecurityInformation property is read on load and replaced on OK.
		/// </summary>
		private Profile m_objProf;
		/// <summary>
		/// When this is UserAction.View, the constructor and every enable rule in the handlers keep
		/// the inputs disabled.
		/// </summary>
		private UserAction m_enAction;
		/// <summary>
		/// Client certificate currently chosen, set either by the lookup in GetObjectValues or by
		/// the select dialog; SetObjectValues stores its hash, or clears the stored thumbprint when
		/// it is null.
		/// </summary>
		private X509Certificate m_objCert;

		private ZMLabel zmLabel1;
		private ZMTextBox txtUserName;
		private ZMLabel zmLabel2;
		private ZMLabel zmLabel3;
		private ZMLabel zmLabel4;
		private ZMLabel lblExpireson;
		private ZMLabel lblIssuesby;
		private ZMLabel lblIssuesto;
		private ZMLabel lblFriendlyname;
		private ZMLabel zmLabel6;
		private ZMLabel zmLabel5;
		private FlexComboBox flexComboBoxCerificate;
		private ImgButton imgButtonSel;
		private FlexComboBox flexComboBoxCertIssuer;
		private MelsatiaPrefs zafariprefs;
		private System.ComponentModel.Container components = null;
		
		#endregion member variables

		#region constructor

		public FrmWLANTLS(Profile objProf, UserAction enAction)
        {
            InitializeComponent();

            zafariprefs = new MelsatiaPrefs();
            m_objProf = objProf;
			m_enAction = enAction;
			m_objCert = null ;
			// Starting from Cancel means that closing the dialog any way other than through OK
			// reports Cancel.
			this.DialogResult = DialogResult.Cancel;

            //text
            this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_TLS);
			GUIFuncLib.initDialogImages(this, true, "Security and Authentication", 50, this.Height - 65);
			

			// Buttons
			imgButtonOk.Caption	= GUIContext.ActiveLang.getString(Common.Ok);
			imgButtonCancel.Caption	= GUIContext.ActiveLang.getString(Common.Cancel);
			imgButtonSel.Caption = GUIContext.ActiveLang.getString(Common.Select) + "...";
			GUIFuncLib.initImgButton28(imgButtonOk);
			GUIFuncLib.initImgButton28(imgButtonCancel);
			GUIFuncLib.initImgButton28(imgButtonSel);

			// Combos
			GUIFuncLib.initCombo(flexComboBoxCerificate);
			GUIFuncLib.initCombo(flexComboBoxCertIssuer);
			flexComboBoxCertIssuer.Sorted =true;

			// TabControl
			tbpgServer.Title = GUIContext.ActiveLang.getString(Common.Server);
			tbpgServer.ToolTip = GUIContext.ActiveLang.getString(Common.ServerRelSettings);
			tbpgUser.Title = GUIContext.ActiveLang.getString(Common.User);
			tbpgUser.ToolTip = GUIContext.ActiveLang.getString(Common.UserRelSettings);

			// Controls
			radbtnSmartCard.Font = radbtnClientCert.Font = GUIContext.ActiveSkin.FONTS_DATA;
			radbtnSmartCard.Text = GUIContext.ActiveLang.getString(Common.UseMySmartCard);
			radbtnClientCert.Text = GUIContext.ActiveLang.getString(Common.UseClientCert);
			lblCertIssuer.Font =chkAllowIntCert.Font =chkSpecCert.Font =lblSpecCert.Font =radbtnMatchExact.Font =radbtnDomainEnd.Font = GUIContext.ActiveSkin.FONTS_DATA;
			txtSpecCert.Font = GUIContext.ActiveSkin.FONTS_DATA;
			lblCertIssuer.Text = GUIContext.ActiveLang.getString(Common.CertIssuer);
			chkAllowIntCert.Text = GUIContext.ActiveLang.getString(Common.EnableIntermCert);
			chkSpecCert.Text = GUIContext.ActiveLang.getString(Common.SpecCertServer);
			lblSpecCert.Text = GUIContext.ActiveLang.getString(Common.CertServer);
			radbtnMatchExact.Text = GUIContext.ActiveLang.getString(Common.CertServerExtMatch);
			radbtnDomainEnd.Text = GUIContext.ActiveLang.getString(Common.DomainMustEnd);

			// enable settings
			imgButtonSel.Enabled = radbtnMatchExact.Enabled = radbtnDomainEnd.Enabled = txtSpecCert.Enabled = false;
			// View mode disables every input here; the handlers repeat the View test, so a later
			// Checked change cannot enable them again.
			if (m_enAction == UserAction.View)
			{
				radbtnSmartCard.Enabled = radbtnClientCert.Enabled = false;
				txtUserName.Enabled = flexComboBoxCertIssuer.Enabled = flexComboBoxCerificate.Enabled = false;
				radbtnMatchExact.Enabled = radbtnDomainEnd.Enabled = txtSpecCert.Enabled = false;
				chkAllowIntCert.Enabled = chkSpecCert.Enabled = false;
			}
		}

		#endregion constructor


		/// <summary>
		/// Disposes the designer component container before the base form.
		/// </summary>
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			tbctrlSettings = new Crownwood.DotNetMagic.Controls.TabControl();
			this.tbpgUser = new Crownwood.DotNetMagic.Controls.TabPage();
			this.imgButtonSel = new ImgButton();
			this.flexComboBoxCerificate = new FlexComboBox();
			this.zmLabel5 = new ZMLabel();
			this.lblFriendlyname = new ZMLabel();
			this.zmLabel6 = new ZMLabel();
			this.lblExpireson = new ZMLabel();
			this.lblIssuesby = new ZMLabel();
			this.lblIssuesto = new ZMLabel();
			this.zmLabel4 = new ZMLabel();
			this.zmLabel3 = new ZMLabel();
			this.zmLabel2 = new ZMLabel();
			this.txtUserName = new ZMTextBox();
			this.zmLabel1 = new ZMLabel();
			this.radbtnClientCert = new ZMRadioButton();
			this.radbtnSmartCard = new ZMRadioButton();
			this.tbpgServer = new Crownwood.DotNetMagic.Controls.TabPage();
			this.flexComboBoxCertIssuer = new FlexComboBox();
			this.radbtnMatchExact = new ZMRadioButton();
			this.radbtnDomainEnd = new ZMRadioButton();
			this.txtSpecCert = new ZMTextBox();
			this.lblSpecCert = new ZMLabel();
			this.chkSpecCert = new ZMCheckBox();
			this.chkAllowIntCert = new ZMCheckBox();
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
			tbctrlSettings.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbctrlSettings.Location = new System.Drawing.Point(8, 32);
			this.tbctrlSettings.Name = "tbctrlSettings";
			this.tbctrlSettings.PositionTop = true;
			this.tbctrlSettings.SelectedIndex = 1;
			this.tbctrlSettings.Size = new System.Drawing.Size(480, 296);
			this.tbctrlSettings.TabIndex = 5;
			this.tbctrlSettings.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
																								   this.tbpgUser,
																								   this.tbpgServer});
			this.tbctrlSettings.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tbctrlSettings_SelectionChanged);
			// 
			// tbpgUser
			// 
			this.tbpgUser.Controls.Add(this.imgButtonSel);
			this.tbpgUser.Controls.Add(this.flexComboBoxCerificate);
			this.tbpgUser.Controls.Add(this.zmLabel5);
			this.tbpgUser.Controls.Add(this.lblFriendlyname);
			this.tbpgUser.Controls.Add(this.zmLabel6);
			this.tbpgUser.Controls.Add(this.lblExpireson);
			this.tbpgUser.Controls.Add(this.lblIssuesby);
			this.tbpgUser.Controls.Add(this.lblIssuesto);
			this.tbpgUser.Controls.Add(this.zmLabel4);
			this.tbpgUser.Controls.Add(this.zmLabel3);
			this.tbpgUser.Controls.Add(this.zmLabel2);
			this.tbpgUser.Controls.Add(this.txtUserName);
			this.tbpgUser.Controls.Add(this.zmLabel1);
			this.tbpgUser.Controls.Add(this.radbtnClientCert);
			this.tbpgUser.Controls.Add(this.radbtnSmartCard);
			this.tbpgUser.InactiveBackColor = System.Drawing.Color.Empty;
			this.tbpgUser.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tbpgUser.InactiveTextColor = System.Drawing.Color.Empty;
			this.tbpgUser.Location = new System.Drawing.Point(0, 25);
			this.tbpgUser.Name = "tbpgUser";
			this.tbpgUser.SelectBackColor = System.Drawing.Color.Empty;
			this.tbpgUser.Selected = false;
			this.tbpgUser.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tbpgUser.SelectTextColor = System.Drawing.Color.Empty;
			this.tbpgUser.Size = new System.Drawing.Size(480, 271);
			this.tbpgUser.TabIndex = 3;
			this.tbpgUser.Title = "User";
			this.tbpgUser.ToolTip = "User related settings";
			// 
			// imgButtonSel
			// 
			this.imgButtonSel.AutoSize = false;
			this.imgButtonSel.Caption = "";
			this.imgButtonSel.CaptionAtBottom = false;
			this.imgButtonSel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonSel.ImageOff = null;
			this.imgButtonSel.ImageOn = null;
			this.imgButtonSel.Location = new System.Drawing.Point(384, 232);
			this.imgButtonSel.Name = "imgButtonSel";
			this.imgButtonSel.ShowFocusRect = false;
			this.imgButtonSel.Size = new System.Drawing.Size(88, 24);
			this.imgButtonSel.TabIndex = 40;
			this.imgButtonSel.Click += new System.EventHandler(this.imgButtonSel_Click);
			// 
			// flexComboBoxCerificate
			// 
			this.flexComboBoxCerificate.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxCerificate.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxCerificate.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxCerificate.CaptionImage = null;
			this.flexComboBoxCerificate.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxCerificate.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxCerificate.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxCerificate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxCerificate.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.flexComboBoxCerificate.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxCerificate.HorizontalItemMargin = 0;
			this.flexComboBoxCerificate.ImageWidth = 0;
			this.flexComboBoxCerificate.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxCerificate.ItemSelectionMode = FlexListBoxSelMode.OneBlinkAlways;
			this.flexComboBoxCerificate.Location = new System.Drawing.Point(176, 240);
			this.flexComboBoxCerificate.Name = "flexComboBoxCerificate";
			this.flexComboBoxCerificate.Size = new System.Drawing.Size(184, 23);
			this.flexComboBoxCerificate.TabIndex = 39;
			this.flexComboBoxCerificate.VerticalItemMargin = 0;
			// 
			// zmLabel5
			// 
			this.zmLabel5.Location = new System.Drawing.Point(40, 240);
			this.zmLabel5.Name = "zmLabel5";
			this.zmLabel5.Size = new System.Drawing.Size(136, 24);
			this.zmLabel5.TabIndex = 38;
			this.zmLabel5.Text = GUIFuncLib.ActiveLang.getString(Common.Label_CertificateStorage);
			// 
			// lblFriendlyname
			// 
			this.lblFriendlyname.Location = new System.Drawing.Point(176, 208);
			this.lblFriendlyname.Name = "lblFriendlyname";
			this.lblFriendlyname.Size = new System.Drawing.Size(184, 24);
			this.lblFriendlyname.TabIndex = 28;
			// 
			// zmLabel6
			// 
			this.zmLabel6.Location = new System.Drawing.Point(40, 208);
			this.zmLabel6.Name = "zmLabel6";
			this.zmLabel6.Size = new System.Drawing.Size(112, 24);
			this.zmLabel6.TabIndex = 27;
			this.zmLabel6.Text = GUIContext.ActiveLang.getString(Common.FriendlyName);
			// 
			// lblExpireson
			// 
			this.lblExpireson.Location = new System.Drawing.Point(176, 176);
			this.lblExpireson.Name = "lblExpireson";
			this.lblExpireson.Size = new System.Drawing.Size(184, 24);
			this.lblExpireson.TabIndex = 26;
			this.lblExpireson.Click += new System.EventHandler(this.lblExpireson_Click);
			// 
			// lblIssuesby
			// 
			this.lblIssuesby.Location = new System.Drawing.Point(176, 144);
			this.lblIssuesby.Name = "lblIssuesby";
			this.lblIssuesby.Size = new System.Drawing.Size(184, 24);
			this.lblIssuesby.TabIndex = 25;
			// 
			// lblIssuesto
			// 
			this.lblIssuesto.Location = new System.Drawing.Point(176, 112);
			this.lblIssuesto.Name = "lblIssuesto";
			this.lblIssuesto.Size = new System.Drawing.Size(184, 24);
			this.lblIssuesto.TabIndex = 24;
			// 
			// zmLabel4
			// 
			this.zmLabel4.Location = new System.Drawing.Point(40, 176);
			this.zmLabel4.Name = "zmLabel4";
			this.zmLabel4.Size = new System.Drawing.Size(112, 24);
			this.zmLabel4.TabIndex = 23;
			this.zmLabel4.Text = GUIContext.ActiveLang.getString(Common.ExpiresOn);
			// 
			// zmLabel3
			// 
			this.zmLabel3.Location = new System.Drawing.Point(40, 144);
			this.zmLabel3.Name = "zmLabel3";
			this.zmLabel3.Size = new System.Drawing.Size(112, 24);
			this.zmLabel3.TabIndex = 22;
			this.zmLabel3.Text = GUIContext.ActiveLang.getString(Common.IssuedBy);
			// 
			// zmLabel2
			// 
			this.zmLabel2.Location = new System.Drawing.Point(40, 112);
			this.zmLabel2.Name = "zmLabel2";
			this.zmLabel2.Size = new System.Drawing.Size(112, 24);
			this.zmLabel2.TabIndex = 21;
			this.zmLabel2.Text = GUIContext.ActiveLang.getString(Common.IssuedTo);
			// 
			// txtUserName
			// 
			this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtUserName.Location = new System.Drawing.Point(176, 80);
			this.txtUserName.MaxLength = 50;
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(184, 22);
			this.txtUserName.TabIndex = 20;
			this.txtUserName.Text = "";
			// 
			// zmLabel1
			// 
			this.zmLabel1.Location = new System.Drawing.Point(40, 80);
			this.zmLabel1.Name = "zmLabel1";
			this.zmLabel1.Size = new System.Drawing.Size(112, 24);
			this.zmLabel1.TabIndex = 19;
			this.zmLabel1.Text = GUIContext.ActiveLang.getString(Common.Label_UserName);
			// 
			// radbtnClientCert
			// 
			this.radbtnClientCert.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnClientCert.Location = new System.Drawing.Point(16, 48);
			this.radbtnClientCert.Name = "radbtnClientCert";
			this.radbtnClientCert.Size = new System.Drawing.Size(440, 24);
			this.radbtnClientCert.TabIndex = 1;
			this.radbtnClientCert.Text = GUIFuncLib.ActiveLang.getString(Common.UseClientCert);
			this.radbtnClientCert.CheckedChanged += new System.EventHandler(this.radbtnClientCert_CheckedChanged);
			// 
			// radbtnSmartCard
			// 
			this.radbtnSmartCard.Checked = true;
			this.radbtnSmartCard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnSmartCard.Location = new System.Drawing.Point(16, 16);
			this.radbtnSmartCard.Name = "radbtnSmartCard";
			this.radbtnSmartCard.Size = new System.Drawing.Size(440, 24);
			this.radbtnSmartCard.TabIndex = 0;
			this.radbtnSmartCard.TabStop = true;
			this.radbtnSmartCard.Text = GUIFuncLib.ActiveLang.getString(Common.RadioBtn_UseSmartCard);
			this.radbtnSmartCard.CheckedChanged += new System.EventHandler(this.radbtnSmartCard_CheckedChanged);
			// 
			// tbpgServer
			// 
			this.tbpgServer.Controls.Add(this.flexComboBoxCertIssuer);
			this.tbpgServer.Controls.Add(this.radbtnMatchExact);
			this.tbpgServer.Controls.Add(this.radbtnDomainEnd);
			this.tbpgServer.Controls.Add(this.txtSpecCert);
			this.tbpgServer.Controls.Add(this.lblSpecCert);
			this.tbpgServer.Controls.Add(this.chkSpecCert);
			this.tbpgServer.Controls.Add(this.chkAllowIntCert);
			this.tbpgServer.Controls.Add(this.lblCertIssuer);
			this.tbpgServer.InactiveBackColor = System.Drawing.Color.Empty;
			this.tbpgServer.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tbpgServer.InactiveTextColor = System.Drawing.Color.Empty;
			this.tbpgServer.Location = new System.Drawing.Point(0, 25);
			this.tbpgServer.Name = "tbpgServer";
			this.tbpgServer.SelectBackColor = System.Drawing.Color.Empty;
			this.tbpgServer.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tbpgServer.SelectTextColor = System.Drawing.Color.Empty;
			this.tbpgServer.Size = new System.Drawing.Size(480, 271);
			this.tbpgServer.TabIndex = 4;
			this.tbpgServer.Title = "Server";
			this.tbpgServer.ToolTip = "Server related settings";
			this.tbpgServer.Visible = false;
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
			this.flexComboBoxCertIssuer.ItemSelectionMode = FlexListBoxSelMode.OneBlinkAlways;
			this.flexComboBoxCertIssuer.Location = new System.Drawing.Point(176, 24);
			this.flexComboBoxCertIssuer.Name = "flexComboBoxCertIssuer";
			this.flexComboBoxCertIssuer.Size = new System.Drawing.Size(280, 23);
			this.flexComboBoxCertIssuer.TabIndex = 22;
			this.flexComboBoxCertIssuer.VerticalItemMargin = 0;
			// 
			// radbtnMatchExact
			// 
			this.radbtnMatchExact.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnMatchExact.Location = new System.Drawing.Point(32, 168);
			this.radbtnMatchExact.Name = "radbtnMatchExact";
			this.radbtnMatchExact.Size = new System.Drawing.Size(440, 24);
			this.radbtnMatchExact.TabIndex = 21;
			this.radbtnMatchExact.Text = GUIFuncLib.ActiveLang.getString(Common.CertServerExtMatch);
			// 
			// radbtnDomainEnd
			// 
			this.radbtnDomainEnd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnDomainEnd.Location = new System.Drawing.Point(32, 192);
			this.radbtnDomainEnd.Name = "radbtnDomainEnd";
			this.radbtnDomainEnd.Size = new System.Drawing.Size(440, 24);
			this.radbtnDomainEnd.TabIndex = 19;
			this.radbtnDomainEnd.Text = GUIFuncLib.ActiveLang.getString(Common.DomainMustEnd);
			// 
			// txtSpecCert
			// 
			this.txtSpecCert.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtSpecCert.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtSpecCert.Location = new System.Drawing.Point(264, 136);
			this.txtSpecCert.MaxLength = 50;
			this.txtSpecCert.Name = "txtSpecCert";
			this.txtSpecCert.Size = new System.Drawing.Size(200, 22);
			this.txtSpecCert.TabIndex = 18;
			this.txtSpecCert.Text = "";
			// 
			// lblSpecCert
			// 
			this.lblSpecCert.Location = new System.Drawing.Point(32, 136);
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
			this.chkAllowIntCert.Text =GUIFuncLib.ActiveLang.getString(Common.EnableIntermCert);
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
			this.imgButtonCancel.Caption = "";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(384, 344);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = false;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 10;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// imgButtonOk
			// 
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
			this.imgButtonOk.TabIndex = 9;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// FrmWLANTLS
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(496, 384);
			this.Controls.Add(this.imgButtonCancel);
			this.Controls.Add(this.imgButtonOk);
			this.Controls.Add(this.tbctrlSettings);
			this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmWLANTLS";
			this.Text = "FrmWLANTLS";
			this.Load += new System.EventHandler(this.FrmWLANTLS_Load);
			this.tbctrlSettings.ResumeLayout(false);
			this.tbpgUser.ResumeLayout(false);
			this.tbpgServer.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region helper methods

		/// <summary>
		/// Adds the machine store and then the user store, using each enum name as both text and
		/// value, and selects the machine store as the default. SetObjectValues turns ItemValue
		/// back into the enum with Enum.Parse, and other code compares it with
		/// UserStore.ToString(), so item values must stay exact enum names.
		/// </summary>
		private void FillCertificateStorage()
		{
			try 
			{
				flexComboBoxCerificate.Items.Add(new FlexListItem(CertificateSystemStore.MachineStore.ToString(), CertificateSystemStore.MachineStore.ToString(), null));
				flexComboBoxCerificate.Items.Add(new FlexListItem(CertificateSystemStore.UserStore.ToString(), CertificateSystemStore.UserStore.ToString(), null));
				flexComboBoxCerificate.SelectedIndex = 0;
			}
			catch (Exception exp) 
			{
				GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
		}
		
		/// <summary>
		/// Searches the issuer combo for the first item whose text equals the trimmed name and
		/// returns the certificate stored on that item, or null if none matches. It selects that
		/// item only when blnSelAlso is set. A null name throws inside the try, which is logged,
		/// and the method returns null.
		/// </summary>
		public X509Certificate FindCA(string objCertName, bool blnSelAlso)
		{
			X509Certificate objCert = null;
			int iTemp =-1;
			try 
			{
				for (int i=0; i < flexComboBoxCertIssuer.Items.Count; i++)
				{
					FlexListItem objItem = (FlexListItem)flexComboBoxCertIssuer.Items[i];
					if (objCertName.Trim() == objItem.ItemText)
					{
						objCert = (X509Certificate)objItem.ItemObject;
						iTemp = i;
						break;
					}
				}
				if(iTemp >= 0 && iTemp < flexComboBoxCertIssuer.Items.Count)
				{
					if(blnSelAlso)
						flexComboBoxCertIssuer.SelectedIndex = iTemp;
				}				
			}
			catch (Exception exp) 
			{
				GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
			return objCert;
		}

		/// <summary>
		/// Finds an issuer by comparing certificate hashes byte by byte with each combo item's
		/// hash. If a byte differs, the inner loop breaks early and j stays below the length; when
		/// the loop runs out with j at the full length, every byte matched. Returns the first
		/// matching index, selected if blnSelAlso is set, or -1. A null certificate throws inside
		/// the try and also gives -1.
		/// </summary>
		public int FindCA(X509Certificate objCert, bool blnSelAlso)
		{
			int iRetVal = -1;
			try
			{
				byte[] objHash1;
				byte[] objHash2 = objCert.GetCertHash();
				FlexListItem objItem;
				for (int i=0; i < flexComboBoxCertIssuer.Items.Count; i++)
				{
					objItem = (FlexListItem)flexComboBoxCertIssuer.Items[i];
					objHash1 = ((X509Certificate)objItem.ItemObject).GetCertHash();
					int j;
					for (j = 0; j < objHash1.Length; j++)
					{
						if (objHash1[j] != objHash2[j])
							break;
					}
					if (j >= objHash1.Length)
					{
						// found that same cert
						iRetVal = i;
						break;
					}
				}
				if(iRetVal >= 0 && iRetVal < flexComboBoxCertIssuer.Items.Count)
				{
					if(blnSelAlso)
						flexComboBoxCertIssuer.SelectedIndex = iRetVal;
				}				
			}			
			catch (Exception exp) 
			{
				GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
			return iRetVal;
		}

		/// <summary>
		/// Loads the profile into the controls. The client certificate comes from the stored EKU
		/// when there is one, otherwise from the stored thumbprint, otherwise smart card is
		/// selected. The issuer is then chosen by name in the EKU case or by the stored CA hash
		/// otherwise, followed by the intermediate-certificate flag and the server-name rule. The
		/// issuer and store combos must already be filled.
		/// </summary>
		private void GetObjectValues()
		{
			WLANSecurityInfo objWLANSec;
			ushort[] us;
			byte[] b;
			X509Certificate objTempCert;
			string strEKU = "";
			try 
			{
				objWLANSec = ((WLANSecurityInfo)(m_objProf.GetType().InvokeMember("SecurityInformation",(BindingFlags.GetProperty|BindingFlags.Public|BindingFlags.Instance),null,m_objProf,null) ));
				if(m_objProf.Extension != null)
					strEKU = ((ProfileExtension1)(m_objProf.Extension)).EKU;
				if (strEKU != "")
				{
					// we have used EKU
					radbtnClientCert.Checked =true;
					radbtnSmartCard.Checked =false;
					// Setting the radios above fires both checked-changed handlers, which clear
					// txtUserName, so the stored user name can only be written after this point.
					txtUserName.Enabled= flexComboBoxCerificate.Enabled = (m_enAction != UserAction.View);

					// see user mode
					if(objWLANSec.AuthenticationDetails.CredentialsMode == Dot1XCredMode.UseNewCreds)
						txtUserName.Text = ((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).UserCredentials.UserName.ToString();
					// first load user related certs
					if(((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).CertificateStore.ToString() == CertificateSystemStore.UserStore.ToString())
						m_objCert = ZMCryptoAPI.FindInCertificatesEku(strEKU, "MY", true);
					else
						m_objCert = ZMCryptoAPI.FindInCertificatesEku(strEKU, "MY", false);
					// Get certificate information
					try 
					{
						// m_objCert is null when no certificate matches the EKU; the inner catch
						// then logs the failure, leaves the labels as they were and lets loading
						// continue.
						lblIssuesto.Text = getCertificateDetails(m_objCert.GetName(), "CN=");
						lblIssuesby.Text = getCertificateDetails(m_objCert.GetIssuerName(), "CN=");
						lblExpireson.Text = m_objCert.GetExpirationDateString();
					}
					catch(Exception exp)
					{
						GUIContext.AppBugsHandler.Log(exp, "CyreZo");
					}
				}
				else if( ((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).ClientCertificate != null && ((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).ClientCertificateLength > 0)
				{
					// we have used thumbprint
					radbtnClientCert.Checked =true;
					radbtnSmartCard.Checked =false;
					txtUserName.Enabled= flexComboBoxCerificate.Enabled = (m_enAction != UserAction.View);
					
					// see user mode
					if(objWLANSec.AuthenticationDetails.CredentialsMode == Dot1XCredMode.UseNewCreds)
						txtUserName.Text = ((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).UserCredentials.UserName.ToString();
					//Get Certificate Storage
					GUIFuncLib.FindByValueInFlexCombo(flexComboBoxCerificate, ((CertificateSystemStore)(((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).CertificateStore)).ToString(), true);
					
					us = ((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).ClientCertificate;
					// Unpacks each ushort into its low byte and then its high byte, so 0x1234
					// becomes 0x34, 0x12. This reverses the packing in SetObjectValues.
					b = new byte[us.Length*2];
					int ii = 0;
					for(int i = 0; i < us.Length; i++) 
					{
						b[ii] = (byte)(us[i] & 0xFF);
						b[ii+1]  = (byte)((us[i] & 0xFF00) >> 8);
						ii += 2;
					}
					// first load user related certs
					if(((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).CertificateStore.ToString() == CertificateSystemStore.UserStore.ToString())
						m_objCert =  ZMCryptoAPI.FindInCertificatesHash(b, "MY", 0x00010001, true);
					else
						m_objCert =  ZMCryptoAPI.FindInCertificatesHash(b, "MY", 0x00010001);
					
					// Get certificate information
					try 
					{
						lblIssuesto.Text = getCertificateDetails(m_objCert.GetName(), "CN=");
						lblIssuesby.Text = getCertificateDetails(m_objCert.GetIssuerName(), "CN=");
						lblExpireson.Text = m_objCert.GetExpirationDateString();
					}
					catch(Exception exp)
					{
						GUIContext.AppBugsHandler.Log(exp, "CyreZo");
					}
				}
				else
				{
					// none of the certificate details were present
					radbtnClientCert.Checked =false;
					radbtnSmartCard.Checked =true;
					m_objCert = null;
					// leave this field blank
					txtUserName.Clear();
					txtUserName.Enabled= flexComboBoxCerificate.Enabled = false;
				}
				// With an EKU the issuer is selected by the CN of the client certificate's issuer
				// name, and the stored CA hash is not read.
				if(strEKU != "")
				{
					if(m_objCert != null)
					{
						// Get and select issuer
						string strIssuedBy = getCertificateDetails(m_objCert.GetIssuerName(), "CN=");
						// find that issuer and select that
						objTempCert = FindCA(strIssuedBy, true);
					}
				}
				else
				{
					// Without an EKU the stored CA hash is unpacked the same way, looked up in the
					// ROOT store, and that certificate is selected in the issuer combo by hash.
					if(((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).CACertificate != null && ((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).CACertificateLength > 0 )
					{
						us = ((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).CACertificate;
						b = new byte[us.Length*2];
						int ii = 0;
						for(int i = 0; i < us.Length; i++) 
						{
							b[ii] = (byte)(us[i] & 0xFF);
							b[ii+1]  = (byte)((us[i] & 0xFF00) >> 8);
							ii += 2;
						}
						objTempCert =  ZMCryptoAPI.FindInCertificatesHash(b, "ROOT", 0x00010001);
						FindCA(objTempCert, true);
					}
				}
				
				chkAllowIntCert.Checked = ((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).IntermediateCertsAllowed;

				// Server name determination
				if(!((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).SubDomainAllowed && ((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).Dot1xServerName.Length > 0)
				{
					// Match Exactly
					chkSpecCert.Checked =true;
					txtSpecCert.Text = ((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).Dot1xServerName;
					radbtnMatchExact.Checked =true;
				}
				else if(((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).SubDomainAllowed && ((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).Dot1xServerName.Length > 0)
				{
					// ends with , so domain must end with
					chkSpecCert.Checked =true;
					txtSpecCert.Text = ((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).Dot1xServerName;
					radbtnDomainEnd.Checked =true;
				}
				else
				{
					// no domain name
					chkSpecCert.Checked =false;
					txtSpecCert.Clear();
				}
			}
			catch (Exception exp) 
			{
				GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
			finally
			{
				// Selects each tab page in turn and finishes on the user tab, whether or not
				// loading threw.
				foreach (Crownwood.DotNetMagic.Controls.TabPage tb in this.tbctrlSettings.TabPages)
					this.tbctrlSettings.SelectedTab = tb;
				this.tbctrlSettings.SelectedTab = this.tbpgUser;
			}
		}

		/// <summary>
		/// Returns the text after the last occurrence of find, up to the next comma or the end of
		/// the string. For example, "C=US, O=Org, CN=Root CA" with "CN=" finds the marker at 13,
		/// starts at 16, finds no later comma and returns "Root CA". If find is absent, IndexOf
		/// gets a start of -1 and throws, so the catch returns an empty string.
		/// </summary>
		private string getCertificateDetails(string dnpart, string find)
		{			
			string strPart = "";
			int iStart=0, iLen, iEnd;
			try
			{
				iStart = dnpart.LastIndexOf(find) + find.Length;
				iEnd = dnpart.IndexOf(",", dnpart.LastIndexOf(find));
				if(iEnd < 0)
					iEnd = dnpart.Length;
				iLen = iEnd - iStart;
				strPart = dnpart.Substring(iStart, iLen);
			}
			catch (Exception exp) 
			{
				GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
			return strPart;
		}


		/// <summary>
		/// Writes the controls into the profile's security object and sets that object back through
		/// the same property at the end. Any exception is logged and leaves the profile partly
		/// updated.
		/// </summary>
		private void SetObjectValues()
		{			
			try
			{
				WLANSecurityInfo objWLANSec = ((WLANSecurityInfo)(m_objProf.GetType().InvokeMember("SecurityInformation",(BindingFlags.GetProperty|BindingFlags.Public|BindingFlags.Instance),null,m_objProf,null) ));
				
				if(radbtnClientCert.Checked) // client certificate
				{
					// A blank user name leaves the credential mode, store and user credentials as
					// they were; IsValid already rejects a blank name when a client certificate is
					// chosen.
					if (txtUserName.Text.Trim() != "")
					{
						objWLANSec.AuthenticationDetails.CredentialsMode = Dot1XCredMode.UseNewCreds;
						if (flexComboBoxCerificate.SelectedItem != null)
							((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).CertificateStore = (CertificateSystemStore)Enum.Parse(
								typeof(CertificateSystemStore),
								((FlexListItem)flexComboBoxCerificate.SelectedItem).ItemValue,
								true);
						((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).UserCredentials.UserName = txtUserName.Text;
						((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).UserCredentials.Password = "";
						((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).UserCredentials.Domain = "";
					}
					// Packs the hash two bytes per ushort with the first byte low, so 0x34, 0x12
					// becomes 0x1234. The stored length is in bytes: a 20-byte hash gives 10
					// ushorts and a length of 20.
					if(m_objCert != null) // only when it is not null
					{
						byte[] b = new byte[m_objCert.GetCertHash().Length];
						b= m_objCert.GetCertHash ();
						ushort[] us  = new ushort[b.Length/2];
						uint ul = 0, temp2;
						byte temp;
						for (int i=0,j=0; i < b.Length; i+=2, j++)
						{
							temp = b[i];
							temp2 = (uint)(b[i+1]<<8);

							ul |= temp;
							ul |= temp2;
							us[j] = (ushort) ul;
							ul = temp2 = 0;
						}
						
						((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).ClientCertificate = us;
						((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).ClientCertificateLength = us.Length * 2;
					}
					else
					{
						((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).ClientCertificate = null;
						((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).ClientCertificateLength = 0;
					}
				}
				else // smart card
				{
					// Smart-card mode drops the thumbprint so that the stored EKU, rather than a
					// fixed certificate, identifies the client certificate.
					if(radbtnSmartCard.Checked)
						objWLANSec.AuthenticationDetails.PasswordMode = Dot1XPasswdMode.TLSSmartcard;
					// Blank out the thumb print, so that later when this profile will be used by device ui
					// it will search for eku
					((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).ClientCertificate =  null;
					((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).ClientCertificateLength = 0;
				}

				// for the CA certificate
				if (flexComboBoxCertIssuer.SelectedItem != null)
				{
					// The issuer combo item's ItemObject is the certificate put there by GetCAs;
					// its hash is packed exactly like the client hash above.
					X509Certificate cert = (X509Certificate)((FlexListItem)flexComboBoxCertIssuer.SelectedItem).ItemObject;
					if(cert != null)
					{
						byte[] b = new byte[cert.GetCertHash().Length];
						b= cert.GetCertHash ();
						ushort[] us  = new ushort[b.Length/2];
						uint ul = 0, temp2;
						byte temp;
						for (int i=0,j=0; i < b.Length; i+=2, j++)
						{
							temp = b[i];
							temp2 = (uint)(b[i+1]<<8);

							ul |= temp;
							ul |= temp2;
							us[j] = (ushort) ul;
							ul = temp2 = 0;
						}
						((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).CACertificate = us;
						((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).CACertificateLength = us.Length * 2;
					}
					else
					{
						((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).CACertificate = null;
						((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).CACertificateLength = 0;
					}
				}
				else
				{
					// set to null
					((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).CACertificate = null;
					((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).CACertificateLength = 0;
				}

				((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).IntermediateCertsAllowed = chkAllowIntCert.Checked;

				// The first else belongs to the radio test and the second to the checkbox test. An
				// unchecked box stores SubDomainAllowed true with an empty name, which
				// GetObjectValues reads back as unchecked.
				if(chkSpecCert.Checked)
					if(radbtnMatchExact.Checked) // match the entire string
					{
						((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).SubDomainAllowed = false;
						((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).Dot1xServerName = txtSpecCert.Text.Trim();
					}
					else// match that ends with
					{
						((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).SubDomainAllowed = true;
						((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).Dot1xServerName = txtSpecCert.Text.Trim();
					}
				else // no server match
				{
					((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).SubDomainAllowed = true;
					((WLANAuthenticationTLS)(objWLANSec.AuthenticationDetails)).Dot1xServerName = "";
				}

				//setting value in WLanProfile
				m_objProf.GetType().InvokeMember("SecurityInformation",(BindingFlags.SetProperty|BindingFlags.Public|BindingFlags.Instance),null,m_objProf,new object[]{objWLANSec} );
				

			}
			catch (Exception exp) 
			{
				GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
		}

		/// <summary>
		/// Rebuilds the issuer combo from the ROOT-store CAs, using each hashtable key as text and
		/// value and the entry as ItemObject. Because the combo is sorted, the items appear
		/// alphabetically, not in enumeration order. A null table leaves the existing items
		/// untouched.
		/// </summary>
		private void GetCAs()
		{	
			try
			{
				// first get all user CAs in the ROOT
				Hashtable ht = ZMCryptoAPI.EnumerateCAsInHashTable("ROOT");
				if(ht != null)
				{
					flexComboBoxCertIssuer.Items.Clear();
					// add the value in the combo also
					flexComboBoxCertIssuer.BeginUpdate();
					foreach(string str in ht.Keys)
					{
						FlexListItem oi = new FlexListItem(str, str, null, ht[str]);
						flexComboBoxCertIssuer.Items.Add(oi);
					}
					flexComboBoxCertIssuer.EndUpdate();
				}
			}
			catch (Exception exp) 
			{
				GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
		}


		/// <summary>
		/// Both checks always run, so two messages can appear; focus then ends on the server tab's
		/// text box. Returns false if either required field is blank.
		/// </summary>
		private bool IsValid()
		{
			bool blnVal = true;
			if(radbtnClientCert.Checked && txtUserName.Text.Trim().Length == 0) 
			{
				DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.EnterMandatoryProfDet), this ,MessageBoxButtons.OK ,MessageBoxIcon.Error);
				this.tbctrlSettings.SelectedTab = tbpgUser;
				txtUserName.Focus();
				blnVal = false;
			}

			if(chkSpecCert.Checked && txtSpecCert.Text.Trim().Length == 0) 
			{
				DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.EnterMandatoryProfDet), this ,MessageBoxButtons.OK ,MessageBoxIcon.Error);
				this.tbctrlSettings.SelectedTab = tbpgServer;
				txtSpecCert.Focus();
				blnVal = false;
			}
			return blnVal;
		}

		#endregion helper methods

		#region misc Events

		private void tbctrlSettings_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
		{
		}

		#endregion misc Events

		#region Button Events

		/// <summary>
		/// The dialog stays open when validation fails, so the user can correct the focused field.
		/// </summary>
		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			try 
			{	
				if (IsValid())
				{
					SetObjectValues();
					this.DialogResult =DialogResult.OK;
					this.Close();
				}
			}
			catch (Exception exp) 
			{
				GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
		}

		/// <summary>
		/// Opens the certificate picker on the MY store, using the user store when the store combo
		/// holds UserStore and the machine store otherwise. The current certificate is preselected,
		/// and after the picker closes its selection and detail strings replace m_objCert and the
		/// labels.
		/// </summary>
		private void imgButtonSel_Click(object sender, System.EventArgs e)
		{
			FlexListItem objItem = null;
			bool blnUser = false;
			try 
			{
				if(flexComboBoxCerificate.SelectedItem != null)
					objItem =(FlexListItem) flexComboBoxCerificate.SelectedItem;
				
				if(objItem != null)
				{
					if(objItem.ItemValue == CertificateSystemStore.UserStore.ToString())
						blnUser = true;
				}
				FrmDigCerts dlgCert = new FrmDigCerts("MY", blnUser);
				if(m_objCert != null)
					dlgCert.SelectedCertificate  = m_objCert;
				if(GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
					dlgCert.TopMost = true;
				dlgCert.ShowDialog(this);
				m_objCert = dlgCert.SelectedCertificate;
				lblIssuesby.Text = dlgCert.IssuedBy;
				lblIssuesto.Text = dlgCert.IssuedTo;
				lblExpireson.Text = dlgCert.ExpiresOn;
				lblFriendlyname.Text = dlgCert.FriendlyName;
			}
			catch (Exception exp) 
			{
				GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
		}

		/// <summary>
		/// Discards all edits; the profile is changed only by SetObjectValues.
		/// </summary>
		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		#endregion Button Events
		
		#region Checkbutton Events

		/// <summary>
		/// Enables the select button, user name and store combo only while a client certificate is
		/// chosen outside View mode. The user name is cleared on every change, both when checking
		/// and when unchecking.
		/// </summary>
		private void radbtnClientCert_CheckedChanged(object sender, System.EventArgs e)
		{
			imgButtonSel.Enabled = txtUserName.Enabled = flexComboBoxCerificate.Enabled = radbtnClientCert.Checked && m_enAction != UserAction.View;
			txtUserName.Clear();
		}


		
		/// <summary>
		/// Enables the match radios and the server text only while the box is checked outside View
		/// mode. It defaults to exact match when neither radio is set, and clears the server name
		/// when unchecked.
		/// </summary>
		private void chkSpecCert_CheckedChanged(object sender, System.EventArgs e)
		{
			radbtnMatchExact.Enabled = radbtnDomainEnd.Enabled =  txtSpecCert.Enabled = chkSpecCert.Checked && m_enAction != UserAction.View;
			if(chkSpecCert.Checked && !radbtnMatchExact.Checked && !radbtnDomainEnd.Checked)
				radbtnMatchExact.Checked = true;
			if (!chkSpecCert.Checked)
				txtSpecCert.Clear();
		}

		#endregion Checkbutton Events

		/// <summary>
		/// Order matters: GetObjectValues selects items in both combos, so the store and issuer
		/// combos must be filled first.
		/// </summary>
		private void FrmWLANTLS_Load(object sender, System.EventArgs e)
		{

			try 
			{	
				// first fill the stores
                FillCertificateStorage();
                // then get the ca's in the root store
                GetCAs();
                // try to get the existing object values
                GetObjectValues();
			}
			catch (Exception exp) 
			{
				GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
		}

		/// <summary>
		/// The store combo and user name are usable only when smart card is not chosen. Unlike the
		/// select button, they are not re-enabled here; the client-certificate handler does that.
		/// </summary>
		private void radbtnSmartCard_CheckedChanged(object sender, System.EventArgs e)
		{
			flexComboBoxCerificate.Enabled = txtUserName.Enabled = !radbtnSmartCard.Checked && m_enAction != UserAction.View;
			if (radbtnSmartCard.Checked)
				txtUserName.Clear();
		}

		private void lblExpireson_Click(object sender, System.EventArgs e)
		{
		}

	}
}
