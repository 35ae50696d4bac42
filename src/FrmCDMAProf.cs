// The CDMA profile editor, as FrmGPRSProf for a CDMA bearer (a Gen25NetworkProfile or Gen3NetworkProfile kept
// under the CDMA folder): name, provider, phone (dial string), user name, password, domain and DNS. It writes the
// values into the profile on OK and leaves saving to its caller; Tag holds "set as default" (bool).
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>
	/// Each of the dialog's three ways to close (OK, OK in View mode, Cancel) sets Tag to the
	/// checkbox state and sets DialogResult before Close, so the caller can always read both after
	/// the dialog returns.
	/// </summary>
	public class FrmCDMAProf : RoundForm
	{
		private Crownwood.DotNetMagic.Controls.TabControl tbctrlSettings;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgGen;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgTCPIP;
		private ZMLabel lblProfName;
		private ZMTextBox txtProfName;
		private ZMLabel lblServiceProvider;
		private ZMTextBox txtServiceProvider;
		private System.Windows.Forms.GroupBox grpbxDialup;
		private ZMLabel lblPhone;
		private ZMTextBox txtPhone;
		private System.Windows.Forms.GroupBox grpbxSec;
		private ZMLabel lblUserName;
		private ZMTextBox txtUserName;
		private ZMLabel lblPassword;
		private ZMTextBox txtPassword;
		private ZMLabel lblDomain;
		private ZMTextBox txtDomain;
		private ZMCheckBox chkSetAsDefault;
		private System.Windows.Forms.GroupBox grpbxDNS;
		private ZMCheckBox chkAutoDNS;
		private ZMLabel lblPrimaryDNS;
		private ZMTextBox txtPrimaryDNS;
		private ZMLabel lblSecondaryDNS;
		private ZMTextBox txtSecondaryDNS;
		private ImgButton imgButtonOk;
		private ImgButton imgButtonCancel;

		/// <summary>
		/// The profile is edited in place: setObjectValues writes straight into this object, and
		/// only when OK passes validation.
		/// </summary>
		private Profile m_objProf;
		private UserAction m_enAction;
		/// <summary>
		/// The name at construction time, so an Edit that keeps the name skips the duplicate-file
		/// check in getInputError.
		/// </summary>
		private string m_strOrigProfName;
		/// <summary>
		/// One of "CDMA", "UMTS" or "GPRS", used for the dialog title, the first tab's title, the
		/// default-profile lookup and the folder the duplicate check looks in.
		/// </summary>
		private string m_strNetworkType;

		private System.ComponentModel.Container components = null;

		public FrmCDMAProf(Profile objProf, UserAction enAction, string strCaption, bool blnIsCDMA)
		{
			InitializeComponent();

			m_objProf = objProf;
			m_enAction = enAction;
			m_strOrigProfName = m_objProf.Name;
			// The bearer folder and title: CDMA, or the profile's own cellular kind otherwise.
			if (blnIsCDMA)
				m_strNetworkType = "CDMA";
			else if (m_objProf is Gen3NetworkProfile)
				m_strNetworkType = "UMTS";
			else
				m_strNetworkType = "GPRS";

			// Starts as Cancel, so only a validated OK turns it into OK.
			DialogResult = DialogResult.Cancel;
			this.Text = strCaption + " " + m_strNetworkType + " " + GUIContext.ActiveLang.getString(Common.Profile);
			GUIFuncLib.initDialogImages(this, true, "Profile Manager", 50, this.Height - 65);

			// New profiles start with "set as default" ticked. Other actions tick it only if the
			// default profile's file name matches this profile's name.
			chkSetAsDefault.Checked = true;
			if (m_enAction != UserAction.New)
			{
				// For example, a default path ending in "Home.xml" and a profile named "home"
				// compare equal, because the comparison ignores case and the name is matched with
				// ".xml" appended.
				string strStdPath = GUIFuncLib.DataHandler.ProfilesMgr.getStdProfile(m_strNetworkType);
				chkSetAsDefault.Checked = m_objProf.Name != null && strStdPath != null &&
					string.Compare(Path.GetFileName(strStdPath), m_objProf.Name + ".xml", true) == 0;
			}
			// This value is provisional. A caller may replace Tag with "NoStd" before the form
			// loads, and FrmCDMAProf_Load acts on that.
			Tag = chkSetAsDefault.Checked;

			GUIFuncLib.initImgButton28(imgButtonOk);
			GUIFuncLib.initImgButton28(imgButtonCancel);
			imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Ok);
			imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Cancel);

			tbpgGen.Title = tbpgGen.ToolTip = m_strNetworkType;
			tbpgTCPIP.Title = GUIContext.ActiveLang.getString(Common.TCPIP);
			tbpgTCPIP.ToolTip = GUIContext.ActiveLang.getString(Common.TCPIPSettings);
			lblProfName.Text = GUIContext.ActiveLang.getString(Common.ProfileName);
			lblServiceProvider.Text = GUIContext.ActiveLang.getString(Common.Label_ServiceProvider);
			grpbxDialup.Text = GUIContext.ActiveLang.getString(Common.Connection) + " " + GUIContext.ActiveLang.getString(Common.Settings);
			lblPhone.Text = GUIContext.ActiveLang.getString(Common.Phone);
			grpbxSec.Text = GUIContext.ActiveLang.getString(Common.UserSecurityInformation);
			lblUserName.Text = GUIContext.ActiveLang.getString(Common.UserName);
			lblPassword.Text = GUIContext.ActiveLang.getString(Common.Password);
			lblDomain.Text = GUIContext.ActiveLang.getString(Common.Domain);
			chkSetAsDefault.Text = GUIContext.ActiveLang.getString(Common.SetAsDefault);
			grpbxDNS.Text = GUIContext.ActiveLang.getString(Common.DNSInformation);
			chkAutoDNS.Text = GUIContext.ActiveLang.getString(Common.AutoDNS);
			lblPrimaryDNS.Text = GUIContext.ActiveLang.getString(Common.PrimaryDNS);
			lblSecondaryDNS.Text = GUIContext.ActiveLang.getString(Common.SecondaryDNS);

			lblProfName.Font = lblServiceProvider.Font = lblPhone.Font = lblUserName.Font = lblPassword.Font = lblDomain.Font =
				lblPrimaryDNS.Font = lblSecondaryDNS.Font = grpbxDialup.Font = grpbxSec.Font = grpbxDNS.Font =
				chkSetAsDefault.Font = chkAutoDNS.Font = txtProfName.Font = txtServiceProvider.Font = txtPhone.Font =
				txtUserName.Font = txtPassword.Font = txtDomain.Font = txtPrimaryDNS.Font = txtSecondaryDNS.Font =
				GUIContext.ActiveSkin.FONTS_DATA;

			// View mode locks every field; imgButtonOk_Click then closes without validating or
			// writing anything.
			if (m_enAction == UserAction.View)
			{
				txtProfName.ReadOnly = txtServiceProvider.ReadOnly = txtPhone.ReadOnly = txtUserName.ReadOnly =
					txtPassword.ReadOnly = txtDomain.ReadOnly = txtPrimaryDNS.ReadOnly = txtSecondaryDNS.ReadOnly = true;
				chkAutoDNS.Enabled = chkSetAsDefault.Enabled = false;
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
		/// <summary>
		/// Besides layout, this wires the OK, Cancel, auto-DNS and Load handlers below.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbctrlSettings = new Crownwood.DotNetMagic.Controls.TabControl();
			this.tbpgGen = new Crownwood.DotNetMagic.Controls.TabPage();
			this.tbpgTCPIP = new Crownwood.DotNetMagic.Controls.TabPage();
			this.lblProfName = new ZMLabel();
			this.txtProfName = new ZMTextBox();
			this.lblServiceProvider = new ZMLabel();
			this.txtServiceProvider = new ZMTextBox();
			this.grpbxDialup = new System.Windows.Forms.GroupBox();
			this.lblPhone = new ZMLabel();
			this.txtPhone = new ZMTextBox();
			this.grpbxSec = new System.Windows.Forms.GroupBox();
			this.lblUserName = new ZMLabel();
			this.txtUserName = new ZMTextBox();
			this.lblPassword = new ZMLabel();
			this.txtPassword = new ZMTextBox();
			this.lblDomain = new ZMLabel();
			this.txtDomain = new ZMTextBox();
			this.chkSetAsDefault = new ZMCheckBox();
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
			this.tbpgTCPIP.SuspendLayout();
			this.grpbxDialup.SuspendLayout();
			this.grpbxSec.SuspendLayout();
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
			this.tbpgGen.Controls.Add(this.grpbxSec);
			this.tbpgGen.Controls.Add(this.chkSetAsDefault);
			this.tbpgGen.Location = new System.Drawing.Point(0, 25);
			this.tbpgGen.Name = "tbpgGen";
			this.tbpgGen.Size = new System.Drawing.Size(408, 351);
			this.tbpgGen.TabIndex = 0;
			this.tbpgGen.Title = "CDMA";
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
			this.grpbxDialup.Location = new System.Drawing.Point(8, 80);
			this.grpbxDialup.Name = "grpbxDialup";
			this.grpbxDialup.Size = new System.Drawing.Size(384, 64);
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
			// grpbxSec
			// 
			this.grpbxSec.Controls.Add(this.lblUserName);
			this.grpbxSec.Controls.Add(this.txtUserName);
			this.grpbxSec.Controls.Add(this.lblPassword);
			this.grpbxSec.Controls.Add(this.txtPassword);
			this.grpbxSec.Controls.Add(this.lblDomain);
			this.grpbxSec.Controls.Add(this.txtDomain);
			this.grpbxSec.Location = new System.Drawing.Point(8, 152);
			this.grpbxSec.Name = "grpbxSec";
			this.grpbxSec.Size = new System.Drawing.Size(384, 144);
			this.grpbxSec.TabIndex = 5;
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
			// chkSetAsDefault
			// 
			this.chkSetAsDefault.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkSetAsDefault.Location = new System.Drawing.Point(208, 312);
			this.chkSetAsDefault.Name = "chkSetAsDefault";
			this.chkSetAsDefault.Size = new System.Drawing.Size(184, 24);
			this.chkSetAsDefault.TabIndex = 6;
			// 
			// tbpgTCPIP
			// 
			this.tbpgTCPIP.BackColor = System.Drawing.SystemColors.Control;
			this.tbpgTCPIP.Controls.Add(this.grpbxDNS);
			this.tbpgTCPIP.Location = new System.Drawing.Point(0, 25);
			this.tbpgTCPIP.Name = "tbpgTCPIP";
			this.tbpgTCPIP.Selected = false;
			this.tbpgTCPIP.Size = new System.Drawing.Size(408, 351);
			this.tbpgTCPIP.TabIndex = 1;
			this.tbpgTCPIP.Title = "TCP/IP";
			// 
			// grpbxDNS
			// 
			this.grpbxDNS.Controls.Add(this.chkAutoDNS);
			this.grpbxDNS.Controls.Add(this.lblPrimaryDNS);
			this.grpbxDNS.Controls.Add(this.txtPrimaryDNS);
			this.grpbxDNS.Controls.Add(this.lblSecondaryDNS);
			this.grpbxDNS.Controls.Add(this.txtSecondaryDNS);
			this.grpbxDNS.Location = new System.Drawing.Point(8, 16);
			this.grpbxDNS.Name = "grpbxDNS";
			this.grpbxDNS.Size = new System.Drawing.Size(384, 136);
			this.grpbxDNS.TabIndex = 0;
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
			// FrmCDMAProf
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(424, 464);
			this.Controls.Add(this.tbctrlSettings);
			this.Controls.Add(this.imgButtonOk);
			this.Controls.Add(this.imgButtonCancel);
			this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmCDMAProf";
			this.Text = "FrmCDMAProf";
			this.Load += new System.EventHandler(this.FrmCDMAProf_Load);
			this.tbctrlSettings.ResumeLayout(false);
			this.tbpgGen.ResumeLayout(false);
			this.tbpgTCPIP.ResumeLayout(false);
			this.grpbxDialup.ResumeLayout(false);
			this.grpbxSec.ResumeLayout(false);
			this.grpbxDNS.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Form Code
		// Gen25NetworkProfile and Gen3NetworkProfile hold the same parts under the same names.
		private object getPart(string strName)
		{
			// Reads a public instance property by name, so one code path serves both profile
			// classes. A name neither class has makes InvokeMember throw.
			return m_objProf.GetType().InvokeMember(strName, BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public, null, m_objProf, null);
		}

		private void GetObjectValues()
		{
			// A failure here is only logged, and the form opens with whatever fields were filled
			// before the exception.
			try
			{
				UserSecurityInfo objUser = (UserSecurityInfo)getPart("UserCredentials");
				DialupInfo objDial = (DialupInfo)getPart("DialupInformation");
				TCPIPInfo objTCPIP = (TCPIPInfo)getPart("TCPIPInformation");

				txtProfName.Text = m_objProf.Name;
				// The service provider is shown only when the extension is a ProfileExtension1;
				// otherwise the box stays empty.
				if (m_objProf.Extension is ProfileExtension1)
					txtServiceProvider.Text = ((ProfileExtension1)m_objProf.Extension).ServiceProvider;
				txtPhone.Text = objDial.Phone;
				txtUserName.Text = objUser.UserName;
				txtPassword.Text = objUser.Password;
				txtDomain.Text = objUser.Domain;
				chkAutoDNS.Checked = objTCPIP.DNSInformation.AutoDNSEnabled;
				txtPrimaryDNS.Text = objTCPIP.DNSInformation.PrimaryDNSServer;
				txtSecondaryDNS.Text = objTCPIP.DNSInformation.SecondaryDNSServer;
				if (m_enAction == UserAction.New && txtPrimaryDNS.Text.Trim().Length == 0)
					chkAutoDNS.Checked = true;
				txtPrimaryDNS.Enabled = txtSecondaryDNS.Enabled = !chkAutoDNS.Checked;
			}
			catch (Exception err)
			{
				GUIContext.AppBugsHandler.Log(err, "CyreZo");
			}
		}

		private void setObjectValues()
		{
			// Unlike GetObjectValues there is no try block, so an exception here escapes through
			// imgButtonOk_Click and the dialog stays open.
			UserSecurityInfo objUser = (UserSecurityInfo)getPart("UserCredentials");
			DialupInfo objDial = (DialupInfo)getPart("DialupInformation");
			TCPIPInfo objTCPIP = (TCPIPInfo)getPart("TCPIPInformation");

			// Every bearer, CDMA and UMTS included, is stored with TypeOfVPN set to GPRS.
			m_objProf.Name = txtProfName.Text.Trim();
			m_objProf.TypeOfVPN = VPNConnectionType.GPRS;
			// An extension of any other type is replaced by a new ProfileExtension1 so the service
			// provider has somewhere to go.
			if (!(m_objProf.Extension is ProfileExtension1))
				m_objProf.Extension = new ProfileExtension1();
			((ProfileExtension1)m_objProf.Extension).ServiceProvider = txtServiceProvider.Text.Trim();

			objDial.Phone = txtPhone.Text.Trim();
			// The one domain box is written to both the dial-up part and the user credentials.
			objDial.Domain = txtDomain.Text.Trim();
			objUser.UserName = txtUserName.Text.Trim();
			// The password is the only text field not trimmed, so its leading and trailing spaces
			// are kept.
			objUser.Password = txtPassword.Text;
			objUser.Domain = txtDomain.Text.Trim();
			objTCPIP.DNSInformation.AutoDNSEnabled = chkAutoDNS.Checked;
			// With automatic DNS on, both server addresses are cleared rather than kept from the
			// boxes.
			objTCPIP.DNSInformation.PrimaryDNSServer = chkAutoDNS.Checked ? "" : txtPrimaryDNS.Text.Trim();
			objTCPIP.DNSInformation.SecondaryDNSServer = chkAutoDNS.Checked ? "" : txtSecondaryDNS.Text.Trim();
		}

		/// <summary>
		/// Checks the fields; returns the message of the first rule they break (and the control to go back to),
		/// or null when they are valid.
		/// </summary>
		private string getInputError(out Control ctlFocus, out MessageBoxIcon icon)
		{
			string strName = txtProfName.Text.Trim();
			icon = MessageBoxIcon.Error;
			ctlFocus = txtProfName;

			// Rules are checked in order: name present, name characters, name not already a file,
			// phone present. The first one broken decides the message, icon and focus.
			if (strName.Length == 0)
				return GUIContext.ActiveLang.getString(Common.PleaseEnterProfName);
			// Only letters, digits, whitespace, underscore and hyphen are allowed. "My-Prof_1"
			// passes; "a.b" fails on the dot.
			if (new Regex(@"[^a-zA-Z0-9\s_-]").IsMatch(strName))
				return GUIContext.ActiveLang.getString(Common.Profile_Error);
			if (m_enAction == UserAction.New || (m_enAction == UserAction.Edit && m_strOrigProfName != strName))
			{
				// For a CDMA profile named "Home" this checks
				// ProfilesRootPath\UserDefined\CDMA\Home.xml.
				string strFile = Path.Combine(Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath,
					"UserDefined"), m_strNetworkType), strName + ".xml");
				if (File.Exists(strFile))
				{
					// A clash is reported as a warning; every other rule uses the error icon.
					icon = MessageBoxIcon.Warning;
					return GUIContext.ActiveLang.getString(Common.ProfileAlreadyExists);
				}
			}

			// Focus moves to the phone box only once all the name rules have passed.
			ctlFocus = txtPhone;
			if (txtPhone.Text.Trim().Length == 0)
				return GUIContext.ActiveLang.getString(Common.EnterMandatoryProfDet);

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

			// Both focus targets are on the first tab, so that tab is selected before focusing, in
			// case the user is on the TCP/IP tab.
			DisplayMessage.Show(strError, this, MessageBoxButtons.OK, icon);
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
			if (m_enAction == UserAction.View)
			{
				// Nothing is written back in View mode; the result is Cancel even though OK was
				// pressed.
				Tag = chkSetAsDefault.Checked;
				DialogResult = DialogResult.Cancel;
				Close();
				return;
			}
			if (IsValid())
			{
				// Values are copied into the profile only after validation passes, so a rejected
				// OK leaves the profile untouched.
				setObjectValues();
				Tag = chkSetAsDefault.Checked;
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel still reports the checkbox state in Tag, but the profile keeps its old
			// values.
			Tag = chkSetAsDefault.Checked;
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void chkAutoDNS_CheckedChanged(object sender, System.EventArgs e)
		{
			txtPrimaryDNS.Enabled = txtSecondaryDNS.Enabled = !chkAutoDNS.Checked;
		}

		private void FrmCDMAProf_Load(object sender, System.EventArgs e)
		{
			// Callers that connect one time set Tag to "NoStd": no default profile then.
			if (Tag != null && Tag.ToString() == "NoStd")
			{
				chkSetAsDefault.Checked = false;
				chkSetAsDefault.Visible = false;
				Tag = false;
			}
			// The fields are filled here, on load, instead of in the constructor.
			GetObjectValues();
			if (m_enAction == UserAction.View)
				chkAutoDNS.Enabled = false;
		}
		#endregion
	}
}
