// The dial-up profile editor (New/Edit/View of a DialupProfile): name, provider, phone, prefix, suffix,
// outside line, calling card (FrmCallingCard), user name, password, domain and TCP/IP. It writes the values
// into the profile on OK and leaves saving to its caller; Tag holds "set as default" (bool) as in FrmLANProf.
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>
	/// Runs in a fixed order: the constructor decides the default check box and Tag, the caller may
	/// then replace Tag with "NoStd", Load fills the controls from the profile, and OK validates
	/// before anything is written back into the profile.
	/// </summary>
	public class FrmDialupProf : RoundForm
	{
		/// <summary>
		/// Serves both as the key for the standard-profile lookup and as the folder name in the
		/// duplicate-name path.
		/// </summary>
		private const string BEARER = "DIALUP";

		private Crownwood.DotNetMagic.Controls.TabControl tbctrlSettings;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgGen;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgSec;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgTCPIP;
		private ZMLabel lblProfName;
		private ZMTextBox txtProfName;
		private ZMLabel lblServiceProvider;
		private ZMTextBox txtServiceProvider;
		private System.Windows.Forms.GroupBox grpbxDialup;
		private ZMLabel lblPhone;
		private ZMTextBox txtPhone;
		private ZMLabel lblPrefix;
		private ZMTextBox txtPrefix;
		private ZMLabel lblSuffix;
		private ZMTextBox txtSuffix;
		private ZMLabel lblOutsideLine;
		private ZMTextBox txtOutsideLine;
		private ImgButton imgButtonCallingCard;
		private ZMCheckBox chkSetAsDefault;
		private System.Windows.Forms.GroupBox grpbxSec;
		private ZMLabel lblUserName;
		private ZMTextBox txtUserName;
		private ZMLabel lblPassword;
		private ZMTextBox txtPassword;
		private ZMLabel lblDomain;
		private ZMTextBox txtDomain;
		private System.Windows.Forms.GroupBox grpbxIPAddr;
		private ZMCheckBox chkDHCP;
		private ZMLabel lblIPAddr;
		private ZMTextBox txtIPAddr;
		private System.Windows.Forms.GroupBox grpbxDNS;
		private ZMCheckBox chkAutoDNS;
		private ZMLabel lblPrimaryDNS;
		private ZMTextBox txtPrimaryDNS;
		private ZMLabel lblSecondaryDNS;
		private ZMTextBox txtSecondaryDNS;
		private ImgButton imgButtonOk;
		private ImgButton imgButtonCancel;

		private DialupProfile m_objProf;
		private UserAction m_enAction;
		/// <summary>
		/// Taken at construction, so in Edit mode only a changed name triggers the duplicate-file
		/// check.
		/// </summary>
		private string m_strOrigProfName;
		/// <summary>
		/// Stays null until the Calling Card button is used; only then does OK replace the
		/// profile's calling card.
		/// </summary>
		private CallingCardOptions m_objCallingCard;

		private System.ComponentModel.Container components = null;

		public FrmDialupProf(Profile objProf, UserAction enAction, string strCaption)
		{
			InitializeComponent();

			// The profile must be a non-null DialupProfile: any other type throws
			// InvalidCastException, and null fails on the next line.
			m_objProf = (DialupProfile)objProf;
			m_enAction = enAction;
			m_strOrigProfName = m_objProf.Name;

			// Starts as Cancel; only a valid OK outside View mode sets OK.
			DialogResult = DialogResult.Cancel;
			this.Text = strCaption + " " + GUIContext.ActiveLang.getString(Common.Dialup) + " " + GUIContext.ActiveLang.getString(Common.Profile);
			GUIFuncLib.initDialogImages(this, true, "Profile Manager", 50, this.Height - 65);

			chkSetAsDefault.Checked = true;
			// A new profile is offered as the default; an existing one is ticked only when the
			// standard profile file is named after it, compared without case, e.g. standard path
			// ".../Home.xml" and name "home" gives checked.
			if (m_enAction != UserAction.New)
			{
				string strStdPath = GUIFuncLib.DataHandler.ProfilesMgr.getStdProfile(BEARER);
				chkSetAsDefault.Checked = m_objProf.Name != null && strStdPath != null &&
					string.Compare(Path.GetFileName(strStdPath), m_objProf.Name + ".xml", true) == 0;
			}
			// Tag carries this bool back to the caller; Load replaces it if the caller has set Tag
			// to "NoStd" in between.
			Tag = chkSetAsDefault.Checked;

			GUIFuncLib.initImgButton28(imgButtonOk);
			GUIFuncLib.initImgButton28(imgButtonCancel);
			GUIFuncLib.initImgButton28(imgButtonCallingCard);
			imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Ok);
			imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Cancel);
			imgButtonCallingCard.Caption = GUIContext.ActiveLang.getString(Common.FormTitle_CallingCards);

			tbpgGen.Title = tbpgGen.ToolTip = GUIContext.ActiveLang.getString(Common.General);
			tbpgSec.Title = GUIContext.ActiveLang.getString(Common.Security);
			tbpgSec.ToolTip = GUIContext.ActiveLang.getString(Common.UserRelSettings);
			tbpgTCPIP.Title = GUIContext.ActiveLang.getString(Common.TCPIP);
			tbpgTCPIP.ToolTip = GUIContext.ActiveLang.getString(Common.TCPIPSettings);

			lblProfName.Text = GUIContext.ActiveLang.getString(Common.ProfileName);
			lblServiceProvider.Text = GUIContext.ActiveLang.getString(Common.Label_ServiceProvider);
			grpbxDialup.Text = GUIContext.ActiveLang.getString(Common.Dialup);
			lblPhone.Text = GUIContext.ActiveLang.getString(Common.Phone);
			lblPrefix.Text = GUIContext.ActiveLang.getString(Common.Label_Prefix);
			lblSuffix.Text = GUIContext.ActiveLang.getString(Common.Label_Suffix);
			lblOutsideLine.Text = GUIContext.ActiveLang.getString(Common.Label_OutsideLine);
			chkSetAsDefault.Text = GUIContext.ActiveLang.getString(Common.SetAsDefault);
			grpbxSec.Text = GUIContext.ActiveLang.getString(Common.UserSecurityInformation);
			lblUserName.Text = GUIContext.ActiveLang.getString(Common.UserName);
			lblPassword.Text = GUIContext.ActiveLang.getString(Common.Password);
			lblDomain.Text = GUIContext.ActiveLang.getString(Common.Domain);
			grpbxIPAddr.Text = GUIContext.ActiveLang.getString(Common.IPAddressInformation);
			chkDHCP.Text = GUIContext.ActiveLang.getString(Common.DHCPEnabled);
			lblIPAddr.Text = GUIContext.ActiveLang.getString(Common.IPAddress);
			grpbxDNS.Text = GUIContext.ActiveLang.getString(Common.DNSInformation);
			chkAutoDNS.Text = GUIContext.ActiveLang.getString(Common.AutoDNS);
			lblPrimaryDNS.Text = GUIContext.ActiveLang.getString(Common.PrimaryDNS);
			lblSecondaryDNS.Text = GUIContext.ActiveLang.getString(Common.SecondaryDNS);

			lblProfName.Font = lblServiceProvider.Font = lblPhone.Font = lblPrefix.Font = lblSuffix.Font = lblOutsideLine.Font =
				lblUserName.Font = lblPassword.Font = lblDomain.Font = lblIPAddr.Font = lblPrimaryDNS.Font = lblSecondaryDNS.Font =
				grpbxDialup.Font = grpbxSec.Font = grpbxIPAddr.Font = grpbxDNS.Font = chkSetAsDefault.Font = chkDHCP.Font = chkAutoDNS.Font =
				txtProfName.Font = txtServiceProvider.Font = txtPhone.Font = txtPrefix.Font = txtSuffix.Font = txtOutsideLine.Font =
				txtUserName.Font = txtPassword.Font = txtDomain.Font = txtIPAddr.Font = txtPrimaryDNS.Font = txtSecondaryDNS.Font =
				GUIContext.ActiveSkin.FONTS_DATA;

			// View mode shows the values read-only and disables every control that could change
			// them.
			if (m_enAction == UserAction.View)
			{
				txtProfName.ReadOnly = txtServiceProvider.ReadOnly = txtPhone.ReadOnly = txtPrefix.ReadOnly = txtSuffix.ReadOnly =
					txtOutsideLine.ReadOnly = txtUserName.ReadOnly = txtPassword.ReadOnly = txtDomain.ReadOnly =
					txtIPAddr.ReadOnly = txtPrimaryDNS.ReadOnly = txtSecondaryDNS.ReadOnly = true;
				chkDHCP.Enabled = chkAutoDNS.Enabled = chkSetAsDefault.Enabled = imgButtonCallingCard.Enabled = false;
			}

			MaximizeBox = false;
			MinimizeBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.tbctrlSettings = new Crownwood.DotNetMagic.Controls.TabControl();
			this.tbpgGen = new Crownwood.DotNetMagic.Controls.TabPage();
			this.tbpgSec = new Crownwood.DotNetMagic.Controls.TabPage();
			this.tbpgTCPIP = new Crownwood.DotNetMagic.Controls.TabPage();
			this.lblProfName = new ZMLabel();
			this.txtProfName = new ZMTextBox();
			this.lblServiceProvider = new ZMLabel();
			this.txtServiceProvider = new ZMTextBox();
			this.grpbxDialup = new System.Windows.Forms.GroupBox();
			this.lblPhone = new ZMLabel();
			this.txtPhone = new ZMTextBox();
			this.lblPrefix = new ZMLabel();
			this.txtPrefix = new ZMTextBox();
			this.lblSuffix = new ZMLabel();
			this.txtSuffix = new ZMTextBox();
			this.lblOutsideLine = new ZMLabel();
			this.txtOutsideLine = new ZMTextBox();
			this.imgButtonCallingCard = new ImgButton();
			this.chkSetAsDefault = new ZMCheckBox();
			this.grpbxSec = new System.Windows.Forms.GroupBox();
			this.lblUserName = new ZMLabel();
			this.txtUserName = new ZMTextBox();
			this.lblPassword = new ZMLabel();
			this.txtPassword = new ZMTextBox();
			this.lblDomain = new ZMLabel();
			this.txtDomain = new ZMTextBox();
			this.grpbxIPAddr = new System.Windows.Forms.GroupBox();
			this.chkDHCP = new ZMCheckBox();
			this.lblIPAddr = new ZMLabel();
			this.txtIPAddr = new ZMTextBox();
			this.grpbxDNS = new System.Windows.Forms.GroupBox();
			this.chkAutoDNS = new ZMCheckBox();
			this.lblPrimaryDNS = new ZMLabel();
			this.txtPrimaryDNS = new ZMTextBox();
			this.lblSecondaryDNS = new ZMLabel();
			this.txtSecondaryDNS = new ZMTextBox();
			this.imgButtonOk = new ImgButton();
			this.imgButtonCancel = new ImgButton();
			this.tbctrlSettings.SuspendLayout();
			this.tbpgGen.SuspendLayout();
			this.tbpgSec.SuspendLayout();
			this.tbpgTCPIP.SuspendLayout();
			this.grpbxDialup.SuspendLayout();
			this.grpbxSec.SuspendLayout();
			this.grpbxIPAddr.SuspendLayout();
			this.grpbxDNS.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbctrlSettings
			// 
			this.tbctrlSettings.Location = new System.Drawing.Point(8, 32);
			this.tbctrlSettings.Name = "tbctrlSettings";
			this.tbctrlSettings.PositionTop = true;
			this.tbctrlSettings.Size = new System.Drawing.Size(408, 376);
			this.tbctrlSettings.TabIndex = 0;
			this.tbctrlSettings.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
				this.tbpgGen,
				this.tbpgSec,
				this.tbpgTCPIP});
			// 
			// tbpgGen
			// 
			this.tbpgGen.BackColor = System.Drawing.SystemColors.Control;
			this.tbpgGen.Controls.Add(this.lblProfName);
			this.tbpgGen.Controls.Add(this.txtProfName);
			this.tbpgGen.Controls.Add(this.lblServiceProvider);
			this.tbpgGen.Controls.Add(this.txtServiceProvider);
			this.tbpgGen.Controls.Add(this.grpbxDialup);
			this.tbpgGen.Controls.Add(this.chkSetAsDefault);
			this.tbpgGen.Location = new System.Drawing.Point(0, 25);
			this.tbpgGen.Name = "tbpgGen";
			this.tbpgGen.Size = new System.Drawing.Size(408, 351);
			this.tbpgGen.TabIndex = 0;
			this.tbpgGen.Title = "General";
			// 
			// lblProfName
			// 
			this.lblProfName.Location = new System.Drawing.Point(16, 16);
			this.lblProfName.Name = "lblProfName";
			this.lblProfName.Size = new System.Drawing.Size(150, 24);
			this.lblProfName.TabIndex = 0;
			// 
			// txtProfName
			// 
			this.txtProfName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtProfName.Location = new System.Drawing.Point(176, 16);
			this.txtProfName.MaxLength = 50;
			this.txtProfName.Name = "txtProfName";
			this.txtProfName.Size = new System.Drawing.Size(192, 22);
			this.txtProfName.TabIndex = 1;
			this.txtProfName.Text = "";
			// 
			// lblServiceProvider
			// 
			this.lblServiceProvider.Location = new System.Drawing.Point(16, 48);
			this.lblServiceProvider.Name = "lblServiceProvider";
			this.lblServiceProvider.Size = new System.Drawing.Size(150, 24);
			this.lblServiceProvider.TabIndex = 2;
			// 
			// txtServiceProvider
			// 
			this.txtServiceProvider.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtServiceProvider.Location = new System.Drawing.Point(176, 48);
			this.txtServiceProvider.MaxLength = 50;
			this.txtServiceProvider.Name = "txtServiceProvider";
			this.txtServiceProvider.Size = new System.Drawing.Size(192, 22);
			this.txtServiceProvider.TabIndex = 3;
			this.txtServiceProvider.Text = "";
			// 
			// grpbxDialup
			// 
			this.grpbxDialup.Controls.Add(this.lblPhone);
			this.grpbxDialup.Controls.Add(this.txtPhone);
			this.grpbxDialup.Controls.Add(this.lblPrefix);
			this.grpbxDialup.Controls.Add(this.txtPrefix);
			this.grpbxDialup.Controls.Add(this.lblSuffix);
			this.grpbxDialup.Controls.Add(this.txtSuffix);
			this.grpbxDialup.Controls.Add(this.lblOutsideLine);
			this.grpbxDialup.Controls.Add(this.txtOutsideLine);
			this.grpbxDialup.Controls.Add(this.imgButtonCallingCard);
			this.grpbxDialup.Location = new System.Drawing.Point(8, 80);
			this.grpbxDialup.Name = "grpbxDialup";
			this.grpbxDialup.Size = new System.Drawing.Size(384, 216);
			this.grpbxDialup.TabIndex = 4;
			this.grpbxDialup.TabStop = false;
			// 
			// lblPhone
			// 
			this.lblPhone.Location = new System.Drawing.Point(8, 28);
			this.lblPhone.Name = "lblPhone";
			this.lblPhone.Size = new System.Drawing.Size(150, 24);
			this.lblPhone.TabIndex = 0;
			// 
			// txtPhone
			// 
			this.txtPhone.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPhone.Location = new System.Drawing.Point(168, 28);
			this.txtPhone.MaxLength = 50;
			this.txtPhone.Name = "txtPhone";
			this.txtPhone.Size = new System.Drawing.Size(192, 22);
			this.txtPhone.TabIndex = 1;
			this.txtPhone.Text = "";
			// 
			// lblPrefix
			// 
			this.lblPrefix.Location = new System.Drawing.Point(8, 64);
			this.lblPrefix.Name = "lblPrefix";
			this.lblPrefix.Size = new System.Drawing.Size(150, 24);
			this.lblPrefix.TabIndex = 2;
			// 
			// txtPrefix
			// 
			this.txtPrefix.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPrefix.Location = new System.Drawing.Point(168, 64);
			this.txtPrefix.MaxLength = 20;
			this.txtPrefix.Name = "txtPrefix";
			this.txtPrefix.Size = new System.Drawing.Size(192, 22);
			this.txtPrefix.TabIndex = 3;
			this.txtPrefix.Text = "";
			// 
			// lblSuffix
			// 
			this.lblSuffix.Location = new System.Drawing.Point(8, 100);
			this.lblSuffix.Name = "lblSuffix";
			this.lblSuffix.Size = new System.Drawing.Size(150, 24);
			this.lblSuffix.TabIndex = 4;
			// 
			// txtSuffix
			// 
			this.txtSuffix.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtSuffix.Location = new System.Drawing.Point(168, 100);
			this.txtSuffix.MaxLength = 20;
			this.txtSuffix.Name = "txtSuffix";
			this.txtSuffix.Size = new System.Drawing.Size(192, 22);
			this.txtSuffix.TabIndex = 5;
			this.txtSuffix.Text = "";
			// 
			// lblOutsideLine
			// 
			this.lblOutsideLine.Location = new System.Drawing.Point(8, 136);
			this.lblOutsideLine.Name = "lblOutsideLine";
			this.lblOutsideLine.Size = new System.Drawing.Size(150, 24);
			this.lblOutsideLine.TabIndex = 6;
			// 
			// txtOutsideLine
			// 
			this.txtOutsideLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtOutsideLine.Location = new System.Drawing.Point(168, 136);
			this.txtOutsideLine.MaxLength = 10;
			this.txtOutsideLine.Name = "txtOutsideLine";
			this.txtOutsideLine.Size = new System.Drawing.Size(80, 22);
			this.txtOutsideLine.TabIndex = 7;
			this.txtOutsideLine.Text = "";
			// 
			// imgButtonCallingCard
			// 
			this.imgButtonCallingCard.AutoSize = false;
			this.imgButtonCallingCard.Caption = "Calling Card";
			this.imgButtonCallingCard.CaptionAtBottom = false;
			this.imgButtonCallingCard.ImageOff = null;
			this.imgButtonCallingCard.ImageOn = null;
			this.imgButtonCallingCard.Location = new System.Drawing.Point(168, 176);
			this.imgButtonCallingCard.Name = "imgButtonCallingCard";
			this.imgButtonCallingCard.ShowFocusRect = true;
			this.imgButtonCallingCard.Size = new System.Drawing.Size(120, 24);
			this.imgButtonCallingCard.TabIndex = 8;
			this.imgButtonCallingCard.Click += new System.EventHandler(this.imgButtonCallingCard_Click);
			// 
			// chkSetAsDefault
			// 
			this.chkSetAsDefault.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkSetAsDefault.Location = new System.Drawing.Point(208, 312);
			this.chkSetAsDefault.Name = "chkSetAsDefault";
			this.chkSetAsDefault.Size = new System.Drawing.Size(184, 24);
			this.chkSetAsDefault.TabIndex = 5;
			// 
			// tbpgSec
			// 
			this.tbpgSec.BackColor = System.Drawing.SystemColors.Control;
			this.tbpgSec.Controls.Add(this.grpbxSec);
			this.tbpgSec.Location = new System.Drawing.Point(0, 25);
			this.tbpgSec.Name = "tbpgSec";
			this.tbpgSec.Selected = false;
			this.tbpgSec.Size = new System.Drawing.Size(408, 351);
			this.tbpgSec.TabIndex = 1;
			this.tbpgSec.Title = "Security";
			// 
			// grpbxSec
			// 
			this.grpbxSec.Controls.Add(this.lblUserName);
			this.grpbxSec.Controls.Add(this.txtUserName);
			this.grpbxSec.Controls.Add(this.lblPassword);
			this.grpbxSec.Controls.Add(this.txtPassword);
			this.grpbxSec.Controls.Add(this.lblDomain);
			this.grpbxSec.Controls.Add(this.txtDomain);
			this.grpbxSec.Location = new System.Drawing.Point(8, 16);
			this.grpbxSec.Name = "grpbxSec";
			this.grpbxSec.Size = new System.Drawing.Size(384, 144);
			this.grpbxSec.TabIndex = 0;
			this.grpbxSec.TabStop = false;
			// 
			// lblUserName
			// 
			this.lblUserName.Location = new System.Drawing.Point(8, 28);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(150, 24);
			this.lblUserName.TabIndex = 0;
			// 
			// txtUserName
			// 
			this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtUserName.Location = new System.Drawing.Point(168, 28);
			this.txtUserName.MaxLength = 50;
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(192, 22);
			this.txtUserName.TabIndex = 1;
			this.txtUserName.Text = "";
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(8, 64);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(150, 24);
			this.lblPassword.TabIndex = 2;
			// 
			// txtPassword
			// 
			this.txtPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPassword.Location = new System.Drawing.Point(168, 64);
			this.txtPassword.MaxLength = 50;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(192, 22);
			this.txtPassword.TabIndex = 3;
			this.txtPassword.Text = "";
			// 
			// lblDomain
			// 
			this.lblDomain.Location = new System.Drawing.Point(8, 100);
			this.lblDomain.Name = "lblDomain";
			this.lblDomain.Size = new System.Drawing.Size(150, 24);
			this.lblDomain.TabIndex = 4;
			// 
			// txtDomain
			// 
			this.txtDomain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDomain.Location = new System.Drawing.Point(168, 100);
			this.txtDomain.MaxLength = 50;
			this.txtDomain.Name = "txtDomain";
			this.txtDomain.Size = new System.Drawing.Size(192, 22);
			this.txtDomain.TabIndex = 5;
			this.txtDomain.Text = "";
			// 
			// tbpgTCPIP
			// 
			this.tbpgTCPIP.BackColor = System.Drawing.SystemColors.Control;
			this.tbpgTCPIP.Controls.Add(this.grpbxIPAddr);
			this.tbpgTCPIP.Controls.Add(this.grpbxDNS);
			this.tbpgTCPIP.Location = new System.Drawing.Point(0, 25);
			this.tbpgTCPIP.Name = "tbpgTCPIP";
			this.tbpgTCPIP.Selected = false;
			this.tbpgTCPIP.Size = new System.Drawing.Size(408, 351);
			this.tbpgTCPIP.TabIndex = 2;
			this.tbpgTCPIP.Title = "TCP/IP";
			// 
			// grpbxIPAddr
			// 
			this.grpbxIPAddr.Controls.Add(this.chkDHCP);
			this.grpbxIPAddr.Controls.Add(this.lblIPAddr);
			this.grpbxIPAddr.Controls.Add(this.txtIPAddr);
			this.grpbxIPAddr.Location = new System.Drawing.Point(8, 16);
			this.grpbxIPAddr.Name = "grpbxIPAddr";
			this.grpbxIPAddr.Size = new System.Drawing.Size(384, 104);
			this.grpbxIPAddr.TabIndex = 0;
			this.grpbxIPAddr.TabStop = false;
			// 
			// chkDHCP
			// 
			this.chkDHCP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkDHCP.Location = new System.Drawing.Point(16, 28);
			this.chkDHCP.Name = "chkDHCP";
			this.chkDHCP.Size = new System.Drawing.Size(344, 20);
			this.chkDHCP.TabIndex = 0;
			this.chkDHCP.CheckedChanged += new System.EventHandler(this.chkDHCP_CheckedChanged);
			// 
			// lblIPAddr
			// 
			this.lblIPAddr.Location = new System.Drawing.Point(16, 64);
			this.lblIPAddr.Name = "lblIPAddr";
			this.lblIPAddr.Size = new System.Drawing.Size(144, 24);
			this.lblIPAddr.TabIndex = 1;
			// 
			// txtIPAddr
			// 
			this.txtIPAddr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtIPAddr.Location = new System.Drawing.Point(176, 64);
			this.txtIPAddr.MaxLength = 50;
			this.txtIPAddr.Name = "txtIPAddr";
			this.txtIPAddr.Size = new System.Drawing.Size(184, 22);
			this.txtIPAddr.TabIndex = 2;
			this.txtIPAddr.Text = "";
			// 
			// grpbxDNS
			// 
			this.grpbxDNS.Controls.Add(this.chkAutoDNS);
			this.grpbxDNS.Controls.Add(this.lblPrimaryDNS);
			this.grpbxDNS.Controls.Add(this.txtPrimaryDNS);
			this.grpbxDNS.Controls.Add(this.lblSecondaryDNS);
			this.grpbxDNS.Controls.Add(this.txtSecondaryDNS);
			this.grpbxDNS.Location = new System.Drawing.Point(8, 136);
			this.grpbxDNS.Name = "grpbxDNS";
			this.grpbxDNS.Size = new System.Drawing.Size(384, 136);
			this.grpbxDNS.TabIndex = 1;
			this.grpbxDNS.TabStop = false;
			// 
			// chkAutoDNS
			// 
			this.chkAutoDNS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkAutoDNS.Location = new System.Drawing.Point(16, 28);
			this.chkAutoDNS.Name = "chkAutoDNS";
			this.chkAutoDNS.Size = new System.Drawing.Size(344, 20);
			this.chkAutoDNS.TabIndex = 0;
			this.chkAutoDNS.CheckedChanged += new System.EventHandler(this.chkAutoDNS_CheckedChanged);
			// 
			// lblPrimaryDNS
			// 
			this.lblPrimaryDNS.Location = new System.Drawing.Point(16, 64);
			this.lblPrimaryDNS.Name = "lblPrimaryDNS";
			this.lblPrimaryDNS.Size = new System.Drawing.Size(144, 24);
			this.lblPrimaryDNS.TabIndex = 1;
			// 
			// txtPrimaryDNS
			// 
			this.txtPrimaryDNS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPrimaryDNS.Location = new System.Drawing.Point(176, 64);
			this.txtPrimaryDNS.MaxLength = 50;
			this.txtPrimaryDNS.Name = "txtPrimaryDNS";
			this.txtPrimaryDNS.Size = new System.Drawing.Size(184, 22);
			this.txtPrimaryDNS.TabIndex = 2;
			this.txtPrimaryDNS.Text = "";
			// 
			// lblSecondaryDNS
			// 
			this.lblSecondaryDNS.Location = new System.Drawing.Point(16, 100);
			this.lblSecondaryDNS.Name = "lblSecondaryDNS";
			this.lblSecondaryDNS.Size = new System.Drawing.Size(144, 24);
			this.lblSecondaryDNS.TabIndex = 3;
			// 
			// txtSecondaryDNS
			// 
			this.txtSecondaryDNS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtSecondaryDNS.Location = new System.Drawing.Point(176, 100);
			this.txtSecondaryDNS.MaxLength = 50;
			this.txtSecondaryDNS.Name = "txtSecondaryDNS";
			this.txtSecondaryDNS.Size = new System.Drawing.Size(184, 22);
			this.txtSecondaryDNS.TabIndex = 4;
			this.txtSecondaryDNS.Text = "";
			// 
			// imgButtonOk
			// 
			this.imgButtonOk.AutoSize = false;
			this.imgButtonOk.Caption = "&OK";
			this.imgButtonOk.CaptionAtBottom = false;
			this.imgButtonOk.ImageOff = null;
			this.imgButtonOk.ImageOn = null;
			this.imgButtonOk.Location = new System.Drawing.Point(216, 424);
			this.imgButtonOk.Name = "imgButtonOk";
			this.imgButtonOk.ShowFocusRect = true;
			this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
			this.imgButtonOk.TabIndex = 1;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// imgButtonCancel
			// 
			this.imgButtonCancel.AutoSize = false;
			this.imgButtonCancel.Caption = "&Cancel";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(320, 424);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = true;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 2;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// FrmDialupProf
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(424, 464);
			this.Controls.Add(this.tbctrlSettings);
			this.Controls.Add(this.imgButtonOk);
			this.Controls.Add(this.imgButtonCancel);
			this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmDialupProf";
			this.Text = "FrmDialupProf";
			this.Load += new System.EventHandler(this.FrmDialupProf_Load);
			this.tbctrlSettings.ResumeLayout(false);
			this.tbpgGen.ResumeLayout(false);
			this.tbpgSec.ResumeLayout(false);
			this.tbpgTCPIP.ResumeLayout(false);
			this.grpbxDialup.ResumeLayout(false);
			this.grpbxSec.ResumeLayout(false);
			this.grpbxIPAddr.ResumeLayout(false);
			this.grpbxDNS.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Form Code
		private void GetObjectValues()
		{
			// Any exception is only logged, so fields after the failing one stay blank and the
			// dialog still opens.
			try
			{
				txtProfName.Text = m_objProf.Name;
				if (m_objProf.Extension is ProfileExtension1)
					txtServiceProvider.Text = ((ProfileExtension1)m_objProf.Extension).ServiceProvider;

				DialupInfo objDial = m_objProf.DialupInformation;
				txtPhone.Text = objDial.Phone;
				// Without dial options, prefix, suffix and outside line stay empty.
				if (objDial.Options != null)
				{
					txtPrefix.Text = objDial.Options.Prefix;
					txtSuffix.Text = objDial.Options.Suffix;
					txtOutsideLine.Text = Convert.ToString(objDial.Options.OutsideLineNumber);
				}

				txtUserName.Text = m_objProf.UserCredentials.UserName;
				txtPassword.Text = m_objProf.UserCredentials.Password;
				txtDomain.Text = m_objProf.UserCredentials.Domain;

				TCPIPInfo objTCPIP = m_objProf.TCPIPInformation;
				chkDHCP.Checked = objTCPIP.IPInformation.DHCPEnabled;
				txtIPAddr.Text = objTCPIP.IPInformation.IPAddress;
				chkAutoDNS.Checked = objTCPIP.DNSInformation.AutoDNSEnabled;
				txtPrimaryDNS.Text = objTCPIP.DNSInformation.PrimaryDNSServer;
				txtSecondaryDNS.Text = objTCPIP.DNSInformation.SecondaryDNSServer;
				// A new profile with no IP address and no primary DNS starts with DHCP and
				// automatic DNS on.
				if (m_enAction == UserAction.New && txtIPAddr.Text.Trim().Length == 0 && txtPrimaryDNS.Text.Trim().Length == 0)
					chkDHCP.Checked = chkAutoDNS.Checked = true;
				// Set explicitly because CheckedChanged fires only when Checked actually changes,
				// so the handlers do not always run here.
				txtIPAddr.Enabled = !chkDHCP.Checked;
				txtPrimaryDNS.Enabled = txtSecondaryDNS.Enabled = !chkAutoDNS.Checked;
			}
			catch (Exception err)
			{
				GUIContext.AppBugsHandler.Log(err, "CyreZo");
			}
		}

		private void setObjectValues()
		{
			m_objProf.Name = txtProfName.Text.Trim();
			// Every save resets the VPN type, whatever the profile held.
			m_objProf.TypeOfVPN = VPNConnectionType.UNKNOWN;
			// An extension of any other type is discarded and replaced by a fresh
			// ProfileExtension1.
			if (!(m_objProf.Extension is ProfileExtension1))
				m_objProf.Extension = new ProfileExtension1();
			((ProfileExtension1)m_objProf.Extension).ServiceProvider = txtServiceProvider.Text.Trim();

			DialupInfo objDial = m_objProf.DialupInformation;
			objDial.Phone = txtPhone.Text.Trim();
			// The domain goes into both the dial-up information and the user credentials.
			objDial.Domain = txtDomain.Text.Trim();
			if (objDial.Options == null)
				objDial.Options = new DialupOptions();
			objDial.Options.Prefix = txtPrefix.Text.Trim();
			objDial.Options.Suffix = txtSuffix.Text.Trim();
			objDial.Options.OutsideLineNumber = txtOutsideLine.Text.Trim();
			if (m_objCallingCard != null)
				objDial.Options.CallingCard = m_objCallingCard;

			m_objProf.UserCredentials.UserName = txtUserName.Text.Trim();
			// Unlike the other fields, the password is not trimmed, so leading and trailing spaces
			// are kept.
			m_objProf.UserCredentials.Password = txtPassword.Text;
			m_objProf.UserCredentials.Domain = txtDomain.Text.Trim();

			TCPIPInfo objTCPIP = m_objProf.TCPIPInformation;
			objTCPIP.IPInformation.DHCPEnabled = chkDHCP.Checked;
			// With DHCP on, the stored address is cleared rather than keeping the disabled text;
			// the DNS servers follow the same rule below.
			objTCPIP.IPInformation.IPAddress = chkDHCP.Checked ? "" : txtIPAddr.Text.Trim();
			objTCPIP.DNSInformation.AutoDNSEnabled = chkAutoDNS.Checked;
			objTCPIP.DNSInformation.PrimaryDNSServer = chkAutoDNS.Checked ? "" : txtPrimaryDNS.Text.Trim();
			objTCPIP.DNSInformation.SecondaryDNSServer = chkAutoDNS.Checked ? "" : txtSecondaryDNS.Text.Trim();
		}

		/// <summary>
		/// Checks the fields; returns the message of the first rule they break (and the control to go back to),
		/// or null when they are valid.
		/// </summary>
		private string getInputError(out Control ctlFocus, out MessageBoxIcon icon)
		{
			// Checks run in order and the first failure wins; ctlFocus is moved along so it names
			// the field of that failure.
			string strName = txtProfName.Text.Trim();
			icon = MessageBoxIcon.Error;
			ctlFocus = txtProfName;

			if (strName.Length == 0)
				return GUIContext.ActiveLang.getString(Common.PleaseEnterProfName);
			// Only letters, digits, whitespace, underscore and hyphen are allowed, e.g. "Home.Net"
			// fails on the dot.
			if (new Regex(@"[^a-zA-Z0-9\s_-]").IsMatch(strName))
				return GUIContext.ActiveLang.getString(Common.Profile_Error);
			// Editing without renaming skips this check, so saving a profile under its own name is
			// not flagged.
			if (m_enAction == UserAction.New || (m_enAction == UserAction.Edit && m_strOrigProfName != strName))
			{
				// Only the user-defined folder is checked:
				// ProfilesRootPath\UserDefined\DIALUP\<name>.xml.
				string strFile = Path.Combine(Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath,
					"UserDefined"), BEARER), strName + ".xml");
				if (File.Exists(strFile))
				{
					// A duplicate name is shown as a warning; every other failure keeps the error
					// icon.
					icon = MessageBoxIcon.Warning;
					return GUIContext.ActiveLang.getString(Common.ProfileAlreadyExists);
				}
			}

			ctlFocus = txtPhone;
			if (txtPhone.Text.Trim().Length == 0)
				return GUIContext.ActiveLang.getString(Common.EnterMandatoryProfDet);

			// Both null means valid; IsValid relies on the null message alone.
			ctlFocus = null;
			return null;
		}

		private bool IsValid()
		{
			Control ctlFocus;
			MessageBoxIcon icon;
			string strError = getInputError(out ctlFocus, out icon);
			if (strError == null)
				return true;

			DisplayMessage.Show(strError, this, MessageBoxButtons.OK, icon);
			// Both focus targets sit on the General tab, so that tab is brought forward before
			// focusing.
			if (ctlFocus != null && ctlFocus.Enabled)
			{
				tbctrlSettings.SelectedTab = tbpgGen;
				ctlFocus.Focus();
			}
			return false;
		}
		#endregion

		#region Control Events
		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			// View mode closes as Cancel without validating or writing anything into the profile.
			if (m_enAction == UserAction.View)
			{
				Tag = chkSetAsDefault.Checked;
				DialogResult = DialogResult.Cancel;
				Close();
				return;
			}
			if (IsValid())
			{
				// The profile object is changed only here, after validation; Cancel leaves it
				// untouched.
				setObjectValues();
				// Tag is refreshed on every exit path so the caller reads the check box's final
				// state.
				Tag = chkSetAsDefault.Checked;
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			Tag = chkSetAsDefault.Checked;
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Edits a copy of the calling card; the copy goes into the profile when the dialog is accepted.
		/// </summary>
		private void imgButtonCallingCard_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The copy is made once and reused, so reopening the calling-card dialog shows
				// earlier edits; only DialSequence and Pin are copied.
				if (m_objCallingCard == null)
				{
					m_objCallingCard = new CallingCardOptions();
					DialupOptions objOptions = m_objProf.DialupInformation.Options;
					if (objOptions != null && objOptions.CallingCard != null)
					{
						m_objCallingCard.DialSequence = objOptions.CallingCard.DialSequence;
						m_objCallingCard.Pin = objOptions.CallingCard.Pin;
					}
				}
				FrmCallingCard frm = new FrmCallingCard(m_objCallingCard);
				// Matches this window's TopMost so the child dialog is not hidden behind it.
				frm.TopMost = this.TopMost;
				frm.ShowDialog(this);
			}
			catch (Exception err)
			{
				GUIContext.AppBugsHandler.Log(err, "CyreZo");
			}
		}

		private void chkDHCP_CheckedChanged(object sender, System.EventArgs e)
		{
			txtIPAddr.Enabled = !chkDHCP.Checked;
		}

		private void chkAutoDNS_CheckedChanged(object sender, System.EventArgs e)
		{
			txtPrimaryDNS.Enabled = txtSecondaryDNS.Enabled = !chkAutoDNS.Checked;
		}

		private void FrmDialupProf_Load(object sender, System.EventArgs e)
		{
			// Callers that connect one time set Tag to "NoStd": no default profile then.
			if (Tag != null && Tag.ToString() == "NoStd")
			{
				chkSetAsDefault.Checked = false;
				chkSetAsDefault.Visible = false;
				Tag = false;
			}
			GetObjectValues();
			if (m_enAction == UserAction.View)
				chkDHCP.Enabled = chkAutoDNS.Enabled = false;
		}
		#endregion
	}
}
