/*
 * Shows a dialog for creating, editing or viewing a GPRS connection profile, working directly on
 * the Profile object passed in. The constructor localises captions and fonts, decides the initial
 * "set as default" state and, for RestoreDefault, makes every input read-only. On Load,
 * GetObjectValues binds the controls to the profile and its nested objects, so edits flow into
 * that same object through WinForms data binding. OK runs IsValid and then setObjectValues. Each
 * close path stores the "set as default" state in Tag and sets DialogResult, which the caller
 * reads after the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using System.IO;
using System.Text.RegularExpressions;

namespace CyreZo
{
	/// <summary>
	/// Summary description for FrmGPRSProf.
	/// </summary>
	public class FrmGPRSProf : RoundForm 
	{
		private Crownwood.DotNetMagic.Controls.TabControl tbctrlSettings;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgGen;
		private ZMTextBox txtProfName;
		private ZMLabel lblProfName;
		private ZMCheckBox chkHeaderCompr;
		private System.Windows.Forms.GroupBox grpbxDialup;
		private ZMTextBox txtPhone;
		private System.Windows.Forms.GroupBox grpbxSec;
		private ZMTextBox txtPassword;
		private ZMLabel lblPassword;
		private ZMTextBox txtUserName;
		private ZMLabel lblUserName;
		private ZMCheckBox chkDataCompr;
		private System.Windows.Forms.GroupBox grpbxDNS;
		private ZMCheckBox chkAutoDNS;
		private ZMTextBox txtSecondaryDNS;
		private ZMLabel lblSecondaryDNS;
		private ZMTextBox txtPrimaryDNS;
		private ZMLabel lblPrimaryDNS;
		private System.Windows.Forms.GroupBox grpbxWINS;
		private ZMCheckBox chkAutoWINS;
		private ZMTextBox txtSecondaryWINS;
		private ZMLabel lblSecondaryWINS;
		private ZMTextBox txtPrimaryWINS;
		private ZMLabel lblPrimaryWINS;
		private System.ComponentModel.Container components = null;
		private ImgButton imgButtonCancel;
		private ImgButton imgButtonOk;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgGPRS;
		private Crownwood.DotNetMagic.Controls.TabPage tbpgTCPIP;
		private ZMLabel lblPhone;
		/// <summary>
		/// Profile being edited in place; controls are bound to it and its sub-objects rather than
		/// copied.
		/// </summary>
		private Profile m_objProf;
		private UserAction m_enAction;
		/// <summary>
		/// Name captured before any binding exists, so in Edit mode IsValid can tell whether the
		/// user renamed the profile.
		/// </summary>
		private string m_strOrigProfName;
		private ZMCheckBox chkSetAsDefault;
		private ZMTextBox txtDomain;
		private ZMLabel lblDomain;
		private ZMTextBox txtAPN;
		private ZMLabel lblAPN;
		private ZMLabel lblServiceProvider;
		private ZMTextBox txtServiceProvider;
		/// <summary>
		/// Network type string, reused for the caption, the general tab title, the standard-profile
		/// lookup and the folder checked for duplicate names.
		/// </summary>
		private string strNetworkType; 
		/// <summary>
		/// Path of the standard profile for this network type; only its file name is compared with
		/// the profile name.
		/// </summary>
		private string strPath;

		public FrmGPRSProf(Profile objProf,UserAction enAction,string strCaption,string strNetType)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			strNetworkType = strNetType;
			m_objProf = objProf;
			m_enAction = enAction;
			m_strOrigProfName = m_objProf.Name;
			// Starts as Cancel, so the result stays Cancel unless the OK path replaces it with OK.
			DialogResult = DialogResult.Cancel;
			this.Text = strCaption + " " + strNetworkType +" " + GUIContext.ActiveLang.getString(Common.Profile);
			GUIFuncLib.initDialogImages(this, true, "Profile Manager",50,this.Height-65);
			chkSetAsDefault.Font = GUIContext.ActiveSkin.FONTS_DATA;
			chkSetAsDefault.Text = GUIContext.ActiveLang.getString(Common.SetAsDefault);
			strPath = GUIFuncLib.DataHandler.ProfilesMgr.getStdProfile(strNetworkType.ToString());
			// New profiles default to checked. For Edit and RestoreDefault the box is checked only
			// when the standard profile's file name equals Name + ".xml", ignoring case. For
			// example, "…\Work.xml" with Name "work" gives checked.
			chkSetAsDefault.Checked = true;
			if(enAction == UserAction.Edit || enAction == UserAction.RestoreDefault)
				if (string.Compare(Path.GetFileName(strPath), m_objProf.Name + ".xml", true) == 0)
					chkSetAsDefault.Checked = true;
				else
					chkSetAsDefault.Checked = false;
			// Tag carries the checkbox state back to the caller; every close path sets it again so
			// the caller sees the final value.
			Tag = chkSetAsDefault.Checked;
			GUIFuncLib.initImgButton28(imgButtonCancel);
			GUIFuncLib.initImgButton28(imgButtonOk);
			imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Cancel);
			imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Ok);
			tbpgGPRS.Title = GUIContext.ActiveLang.getString(Common.QOS);
			tbpgGPRS.ToolTip = GUIContext.ActiveLang.getString(Common.QOSRelSettings);
			tbpgGen.Title = strNetworkType;
			tbpgGen.ToolTip = strNetworkType;
			tbpgTCPIP.Title = GUIContext.ActiveLang.getString(Common.TCPIP);
			tbpgTCPIP.ToolTip = GUIContext.ActiveLang.getString(Common.TCPIPSettings);
			lblProfName.Text = GUIContext.ActiveLang.getString(Common.ProfileName);
			grpbxSec.Text = GUIContext.ActiveLang.getString(Common.UserSecurityInformation);
			lblUserName.Text = GUIContext.ActiveLang.getString(Common.UserName);
			lblPassword.Text = GUIContext.ActiveLang.getString(Common.Password);
			grpbxDialup.Text = GUIContext.ActiveLang.getString(Common.Connection) + " " + GUIContext.ActiveLang.getString(Common.Settings);
			lblDomain.Text = GUIContext.ActiveLang.getString(Common.Domain);
			lblPhone.Text = GUIContext.ActiveLang.getString(Common.Connection) + " " + GUIContext.ActiveLang.getString(Common.String);
			lblAPN.Text = GUIContext.ActiveLang.getString(Common.APN);
			chkDataCompr.Text = GUIContext.ActiveLang.getString(Common.EnableDataCompression);
			chkHeaderCompr.Text = GUIContext.ActiveLang.getString(Common.EnableHeaderCompression);
			grpbxDNS.Text = GUIContext.ActiveLang.getString(Common.DNSInformation);
			grpbxWINS.Text = GUIContext.ActiveLang.getString(Common.WINSInformation);
			chkAutoDNS.Text = GUIContext.ActiveLang.getString(Common.AutoDNS);
			chkAutoWINS.Text = GUIContext.ActiveLang.getString(Common.AutoWINSEnable);
			lblPrimaryDNS.Text = GUIContext.ActiveLang.getString(Common.PrimaryDNS);
			lblSecondaryDNS.Text = GUIContext.ActiveLang.getString(Common.SecondaryDNS);
			lblPrimaryWINS.Text = GUIContext.ActiveLang.getString(Common.PrimaryWINS);
			lblSecondaryWINS.Text = GUIContext.ActiveLang.getString(Common.SecondaryWINS);
			lblProfName.Font =  lblUserName.Font = lblPassword.Font = lblPhone.Font = lblDomain.Font = GUIContext.ActiveSkin.FONTS_DATA;
			grpbxWINS.Font = grpbxDNS.Font = grpbxSec.Font = grpbxDialup.Font = GUIContext.ActiveSkin.FONTS_DATA;
			txtUserName.Font = txtPassword.Font = txtPhone.Font = txtProfName.Font = txtDomain.Font = GUIContext.ActiveSkin.FONTS_DATA;
			txtAPN.Font = GUIContext.ActiveSkin.FONTS_DATA;
			chkDataCompr.Font = chkHeaderCompr.Font = chkAutoDNS.Font = lblAPN.Font = GUIContext.ActiveSkin.FONTS_DATA;
			chkAutoWINS.Font = lblPrimaryDNS.Font = lblSecondaryDNS.Font = lblPrimaryWINS.Font = lblSecondaryWINS.Font = GUIContext.ActiveSkin.FONTS_DATA;
			txtPrimaryDNS.Font =  txtSecondaryDNS.Font = txtPrimaryWINS.Font = txtSecondaryWINS.Font =  GUIContext.ActiveSkin.FONTS_DATA;
			// Initial state only; once Load runs, the DNS box takes the bound value and the WINS
			// box is recomputed from the WINS texts.
			chkAutoDNS.Checked = chkAutoWINS.Checked = true;
			// RestoreDefault shows the profile read-only; the OK handler then skips validation and
			// saving.
			if (m_enAction == UserAction.RestoreDefault)
			{
				txtServiceProvider.ReadOnly = txtUserName.ReadOnly = txtSecondaryWINS.ReadOnly = txtSecondaryDNS.ReadOnly = txtProfName.ReadOnly = true;

				txtPrimaryWINS.ReadOnly = txtPrimaryDNS.ReadOnly = txtPhone.ReadOnly = txtPassword.ReadOnly = txtDomain.ReadOnly =   txtAPN.ReadOnly = true;
				chkAutoDNS.Enabled = chkAutoWINS.Enabled = chkDataCompr.Enabled  = chkHeaderCompr.Enabled = false;
				chkSetAsDefault.Enabled = false;
			}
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
			this.tbpgGen = new Crownwood.DotNetMagic.Controls.TabPage();
			this.lblServiceProvider = new ZMLabel();
			this.txtServiceProvider = new ZMTextBox();
			this.chkSetAsDefault = new ZMCheckBox();
			this.grpbxDialup = new System.Windows.Forms.GroupBox();
			this.txtAPN = new ZMTextBox();
			this.lblAPN = new ZMLabel();
			this.txtPhone = new ZMTextBox();
			this.lblPhone = new ZMLabel();
			this.grpbxSec = new System.Windows.Forms.GroupBox();
			this.txtPassword = new ZMTextBox();
			this.lblPassword = new ZMLabel();
			this.txtUserName = new ZMTextBox();
			this.lblUserName = new ZMLabel();
			this.txtProfName = new ZMTextBox();
			this.lblProfName = new ZMLabel();
			this.tbpgTCPIP = new Crownwood.DotNetMagic.Controls.TabPage();
			this.txtDomain = new ZMTextBox();
			this.lblDomain = new ZMLabel();
			this.grpbxWINS = new System.Windows.Forms.GroupBox();
			this.chkAutoWINS = new ZMCheckBox();
			this.txtSecondaryWINS = new ZMTextBox();
			this.lblSecondaryWINS = new ZMLabel();
			this.txtPrimaryWINS = new ZMTextBox();
			this.lblPrimaryWINS = new ZMLabel();
			this.grpbxDNS = new System.Windows.Forms.GroupBox();
			this.chkAutoDNS = new ZMCheckBox();
			this.txtSecondaryDNS = new ZMTextBox();
			this.lblSecondaryDNS = new ZMLabel();
			this.txtPrimaryDNS = new ZMTextBox();
			this.lblPrimaryDNS = new ZMLabel();
			this.tbpgGPRS = new Crownwood.DotNetMagic.Controls.TabPage();
			this.chkDataCompr = new ZMCheckBox();
			this.chkHeaderCompr = new ZMCheckBox();
			this.imgButtonCancel = new ImgButton();
			this.imgButtonOk = new ImgButton();
			this.tbctrlSettings.SuspendLayout();
			this.tbpgGen.SuspendLayout();
			this.grpbxDialup.SuspendLayout();
			this.grpbxSec.SuspendLayout();
			this.tbpgTCPIP.SuspendLayout();
			this.grpbxWINS.SuspendLayout();
			this.grpbxDNS.SuspendLayout();
			this.tbpgGPRS.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbctrlSettings
			// 
			this.tbctrlSettings.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbctrlSettings.Location = new System.Drawing.Point(8, 32);
			this.tbctrlSettings.Name = "tbctrlSettings";
			this.tbctrlSettings.PositionTop = true;
			this.tbctrlSettings.SelectedIndex = 2;
			this.tbctrlSettings.Size = new System.Drawing.Size(408, 376);
			this.tbctrlSettings.TabIndex = 5;
			this.tbctrlSettings.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
																																					  this.tbpgGen,
																																					  this.tbpgTCPIP,
																																					  this.tbpgGPRS});
			// 
			// tbpgGen
			// 
			this.tbpgGen.BackColor = System.Drawing.SystemColors.Control;
			this.tbpgGen.Controls.Add(this.lblServiceProvider);
			this.tbpgGen.Controls.Add(this.txtServiceProvider);
			this.tbpgGen.Controls.Add(this.chkSetAsDefault);
			this.tbpgGen.Controls.Add(this.grpbxDialup);
			this.tbpgGen.Controls.Add(this.grpbxSec);
			this.tbpgGen.Controls.Add(this.txtProfName);
			this.tbpgGen.Controls.Add(this.lblProfName);
			this.tbpgGen.InactiveBackColor = System.Drawing.Color.Empty;
			this.tbpgGen.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tbpgGen.InactiveTextColor = System.Drawing.Color.Empty;
			this.tbpgGen.Location = new System.Drawing.Point(0, 25);
			this.tbpgGen.Name = "tbpgGen";
			this.tbpgGen.SelectBackColor = System.Drawing.Color.Empty;
			this.tbpgGen.Selected = false;
			this.tbpgGen.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tbpgGen.SelectTextColor = System.Drawing.Color.Empty;
			this.tbpgGen.Size = new System.Drawing.Size(408, 351);
			this.tbpgGen.TabIndex = 3;
			this.tbpgGen.Title = "GPRS";
			this.tbpgGen.ToolTip = "GPRS Settings";
			// 
			// lblServiceProvider
			// 
			this.lblServiceProvider.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblServiceProvider.Location = new System.Drawing.Point(15, 51);
			this.lblServiceProvider.Name = "lblServiceProvider";
			this.lblServiceProvider.Size = new System.Drawing.Size(136, 16);
			this.lblServiceProvider.TabIndex = 15;
			this.lblServiceProvider.Text = GUIContext.ActiveLang.getString(Common.Label_ServiceProvider);
			// 
			// txtServiceProvider
			// 
			this.txtServiceProvider.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtServiceProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtServiceProvider.Location = new System.Drawing.Point(176, 48);
			this.txtServiceProvider.MaxLength = 50;
			this.txtServiceProvider.Name = "txtServiceProvider";
			this.txtServiceProvider.Size = new System.Drawing.Size(192, 22);
			this.txtServiceProvider.TabIndex = 16;
			this.txtServiceProvider.Text = "";
			// 
			// chkSetAsDefault
			// 
			this.chkSetAsDefault.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkSetAsDefault.Location = new System.Drawing.Point(208, 317);
			this.chkSetAsDefault.Name = "chkSetAsDefault";
			this.chkSetAsDefault.Size = new System.Drawing.Size(168, 16);
			this.chkSetAsDefault.TabIndex = 12;
			this.chkSetAsDefault.Text = GUIContext.ActiveLang.getString(Common.SetAsDefault);
			// 
			// grpbxDialup
			// 
			this.grpbxDialup.Controls.Add(this.txtAPN);
			this.grpbxDialup.Controls.Add(this.lblAPN);
			this.grpbxDialup.Controls.Add(this.txtPhone);
			this.grpbxDialup.Controls.Add(this.lblPhone);
			this.grpbxDialup.Location = new System.Drawing.Point(16, 192);
			this.grpbxDialup.Name = "grpbxDialup";
			this.grpbxDialup.Size = new System.Drawing.Size(360, 112);
			this.grpbxDialup.TabIndex = 11;
			this.grpbxDialup.TabStop = false;
			this.grpbxDialup.Text = GUIContext.ActiveLang.getString(Common.Dialup);
			// 
			// txtAPN
			// 
			this.txtAPN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtAPN.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtAPN.Location = new System.Drawing.Point(169, 72);
			this.txtAPN.MaxLength = 50;
			this.txtAPN.Name = "txtAPN";
			this.txtAPN.Size = new System.Drawing.Size(168, 22);
			this.txtAPN.TabIndex = 16;
			this.txtAPN.Text = "";
			// 
			// lblAPN
			// 
			this.lblAPN.Location = new System.Drawing.Point(9, 72);
			this.lblAPN.Name = "lblAPN";
			this.lblAPN.Size = new System.Drawing.Size(136, 24);
			this.lblAPN.TabIndex = 15;
			this.lblAPN.Text = GUIContext.ActiveLang.getString(Common.APN);
			// 
			// txtPhone
			// 
			this.txtPhone.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPhone.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtPhone.Location = new System.Drawing.Point(169, 32);
			this.txtPhone.MaxLength = 50;
			this.txtPhone.Name = "txtPhone";
			this.txtPhone.Size = new System.Drawing.Size(168, 22);
			this.txtPhone.TabIndex = 7;
			this.txtPhone.Text = "";
			// 
			// lblPhone
			// 
			this.lblPhone.Location = new System.Drawing.Point(9, 32);
			this.lblPhone.Name = "lblPhone";
			this.lblPhone.Size = new System.Drawing.Size(136, 24);
			this.lblPhone.TabIndex = 6;
			this.lblPhone.Text = GUIContext.ActiveLang.getString(Common.Phone);
			// 
			// grpbxSec
			// 
			this.grpbxSec.Controls.Add(this.txtPassword);
			this.grpbxSec.Controls.Add(this.lblPassword);
			this.grpbxSec.Controls.Add(this.txtUserName);
			this.grpbxSec.Controls.Add(this.lblUserName);
			this.grpbxSec.Location = new System.Drawing.Point(16, 80);
			this.grpbxSec.Name = "grpbxSec";
			this.grpbxSec.Size = new System.Drawing.Size(360, 104);
			this.grpbxSec.TabIndex = 10;
			this.grpbxSec.TabStop = false;
			this.grpbxSec.Text = GUIContext.ActiveLang.getString(Common.Label_UserSecurity);
			// 
			// txtPassword
			// 
			this.txtPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtPassword.Location = new System.Drawing.Point(168, 71);
			this.txtPassword.MaxLength = 25;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(168, 22);
			this.txtPassword.TabIndex = 9;
			this.txtPassword.Text = "";
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(8, 71);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(136, 24);
			this.lblPassword.TabIndex = 8;
			this.lblPassword.Text = GUIContext.ActiveLang.getString(Common.Password);
			// 
			// txtUserName
			// 
			this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtUserName.Location = new System.Drawing.Point(168, 34);
			this.txtUserName.MaxLength = 50;
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(168, 22);
			this.txtUserName.TabIndex = 7;
			this.txtUserName.Text = "";
			// 
			// lblUserName
			// 
			this.lblUserName.Location = new System.Drawing.Point(8, 34);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(136, 24);
			this.lblUserName.TabIndex = 6;
			this.lblUserName.Text = GUIContext.ActiveLang.getString(Common.UserName);
			// 
			// txtProfName
			// 
			this.txtProfName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtProfName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtProfName.Location = new System.Drawing.Point(176, 17);
			this.txtProfName.MaxLength = 50;
			this.txtProfName.Name = "txtProfName";
			this.txtProfName.Size = new System.Drawing.Size(192, 22);
			this.txtProfName.TabIndex = 5;
			this.txtProfName.Text = "";
			// 
			// lblProfName
			// 
			this.lblProfName.Location = new System.Drawing.Point(16, 17);
			this.lblProfName.Name = "lblProfName";
			this.lblProfName.Size = new System.Drawing.Size(136, 24);
			this.lblProfName.TabIndex = 0;
			this.lblProfName.Text = GUIContext.ActiveLang.getString(Common.ProfileName);
			// 
			// tbpgTCPIP
			// 
			this.tbpgTCPIP.Controls.Add(this.txtDomain);
			this.tbpgTCPIP.Controls.Add(this.lblDomain);
			this.tbpgTCPIP.Controls.Add(this.grpbxWINS);
			this.tbpgTCPIP.Controls.Add(this.grpbxDNS);
			this.tbpgTCPIP.InactiveBackColor = System.Drawing.Color.Empty;
			this.tbpgTCPIP.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tbpgTCPIP.InactiveTextColor = System.Drawing.Color.Empty;
			this.tbpgTCPIP.Location = new System.Drawing.Point(0, 25);
			this.tbpgTCPIP.Name = "tbpgTCPIP";
			this.tbpgTCPIP.SelectBackColor = System.Drawing.Color.Empty;
			this.tbpgTCPIP.Selected = false;
			this.tbpgTCPIP.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tbpgTCPIP.SelectTextColor = System.Drawing.Color.Empty;
			this.tbpgTCPIP.Size = new System.Drawing.Size(408, 351);
			this.tbpgTCPIP.TabIndex = 5;
			this.tbpgTCPIP.Title = "TCP/IP";
			this.tbpgTCPIP.ToolTip = "TCP/IP related settings";
			this.tbpgTCPIP.Visible = false;
			// 
			// txtDomain
			// 
			this.txtDomain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDomain.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtDomain.Location = new System.Drawing.Point(192, 16);
			this.txtDomain.MaxLength = 50;
			this.txtDomain.Name = "txtDomain";
			this.txtDomain.Size = new System.Drawing.Size(168, 22);
			this.txtDomain.TabIndex = 17;
			this.txtDomain.Text = "";
			// 
			// lblDomain
			// 
			this.lblDomain.Location = new System.Drawing.Point(32, 16);
			this.lblDomain.Name = "lblDomain";
			this.lblDomain.Size = new System.Drawing.Size(136, 24);
			this.lblDomain.TabIndex = 16;
			this.lblDomain.Text = GUIContext.ActiveLang.getString(Common.Domain);
			// 
			// grpbxWINS
			// 
			this.grpbxWINS.Controls.Add(this.chkAutoWINS);
			this.grpbxWINS.Controls.Add(this.txtSecondaryWINS);
			this.grpbxWINS.Controls.Add(this.lblSecondaryWINS);
			this.grpbxWINS.Controls.Add(this.txtPrimaryWINS);
			this.grpbxWINS.Controls.Add(this.lblPrimaryWINS);
			this.grpbxWINS.Location = new System.Drawing.Point(16, 200);
			this.grpbxWINS.Name = "grpbxWINS";
			this.grpbxWINS.Size = new System.Drawing.Size(376, 144);
			this.grpbxWINS.TabIndex = 13;
			this.grpbxWINS.TabStop = false;
			this.grpbxWINS.Text = GUIContext.ActiveLang.getString(Common.Label_WINS);
			// 
			// chkAutoWINS
			// 
			this.chkAutoWINS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkAutoWINS.Location = new System.Drawing.Point(16, 32);
			this.chkAutoWINS.Name = "chkAutoWINS";
			this.chkAutoWINS.Size = new System.Drawing.Size(328, 16);
			this.chkAutoWINS.TabIndex = 12;
			this.chkAutoWINS.Text = GUIContext.ActiveLang.getString(Common.AutoWINSEnable);
			this.chkAutoWINS.CheckedChanged += new System.EventHandler(this.chkAutoWINS_CheckedChanged);
			// 
			// txtSecondaryWINS
			// 
			this.txtSecondaryWINS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtSecondaryWINS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtSecondaryWINS.Location = new System.Drawing.Point(176, 104);
			this.txtSecondaryWINS.MaxLength = 50;
			this.txtSecondaryWINS.Name = "txtSecondaryWINS";
			this.txtSecondaryWINS.Size = new System.Drawing.Size(168, 22);
			this.txtSecondaryWINS.TabIndex = 9;
			this.txtSecondaryWINS.Text = "";
			// 
			// lblSecondaryWINS
			// 
			this.lblSecondaryWINS.Location = new System.Drawing.Point(16, 104);
			this.lblSecondaryWINS.Name = "lblSecondaryWINS";
			this.lblSecondaryWINS.Size = new System.Drawing.Size(136, 24);
			this.lblSecondaryWINS.TabIndex = 8;
			this.lblSecondaryWINS.Text = GUIContext.ActiveLang.getString(Common.SecondaryDNS);
			// 
			// txtPrimaryWINS
			// 
			this.txtPrimaryWINS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPrimaryWINS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtPrimaryWINS.Location = new System.Drawing.Point(176, 64);
			this.txtPrimaryWINS.MaxLength = 50;
			this.txtPrimaryWINS.Name = "txtPrimaryWINS";
			this.txtPrimaryWINS.Size = new System.Drawing.Size(168, 22);
			this.txtPrimaryWINS.TabIndex = 7;
			this.txtPrimaryWINS.Text = "";
			// 
			// lblPrimaryWINS
			// 
			this.lblPrimaryWINS.Location = new System.Drawing.Point(16, 64);
			this.lblPrimaryWINS.Name = "lblPrimaryWINS";
			this.lblPrimaryWINS.Size = new System.Drawing.Size(136, 24);
			this.lblPrimaryWINS.TabIndex = 6;
			this.lblPrimaryWINS.Text = GUIContext.ActiveLang.getString(Common.PrimaryDNS);
			// 
			// grpbxDNS
			// 
			this.grpbxDNS.Controls.Add(this.chkAutoDNS);
			this.grpbxDNS.Controls.Add(this.txtSecondaryDNS);
			this.grpbxDNS.Controls.Add(this.lblSecondaryDNS);
			this.grpbxDNS.Controls.Add(this.txtPrimaryDNS);
			this.grpbxDNS.Controls.Add(this.lblPrimaryDNS);
			this.grpbxDNS.Location = new System.Drawing.Point(16, 48);
			this.grpbxDNS.Name = "grpbxDNS";
			this.grpbxDNS.Size = new System.Drawing.Size(376, 144);
			this.grpbxDNS.TabIndex = 12;
			this.grpbxDNS.TabStop = false;
			this.grpbxDNS.Text = GUIContext.ActiveLang.getString(Common.Label_DNS);
			// 
			// chkAutoDNS
			// 
			this.chkAutoDNS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkAutoDNS.Location = new System.Drawing.Point(16, 32);
			this.chkAutoDNS.Name = "chkAutoDNS";
			this.chkAutoDNS.Size = new System.Drawing.Size(328, 16);
			this.chkAutoDNS.TabIndex = 12;
			this.chkAutoDNS.Text = GUIContext.ActiveLang.getString(Common.Label_AutoDNSEnabled);
			this.chkAutoDNS.CheckedChanged += new System.EventHandler(this.chkAutoDNS_CheckedChanged);
			// 
			// txtSecondaryDNS
			// 
			this.txtSecondaryDNS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtSecondaryDNS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtSecondaryDNS.Location = new System.Drawing.Point(176, 104);
			this.txtSecondaryDNS.MaxLength = 50;
			this.txtSecondaryDNS.Name = "txtSecondaryDNS";
			this.txtSecondaryDNS.Size = new System.Drawing.Size(168, 22);
			this.txtSecondaryDNS.TabIndex = 9;
			this.txtSecondaryDNS.Text = "";
			// 
			// lblSecondaryDNS
			// 
			this.lblSecondaryDNS.Location = new System.Drawing.Point(16, 104);
			this.lblSecondaryDNS.Name = "lblSecondaryDNS";
			this.lblSecondaryDNS.Size = new System.Drawing.Size(136, 24);
			this.lblSecondaryDNS.TabIndex = 8;
			this.lblSecondaryDNS.Text = GUIContext.ActiveLang.getString(Common.SecondaryDNS);
			// 
			// txtPrimaryDNS
			// 
			this.txtPrimaryDNS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPrimaryDNS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtPrimaryDNS.Location = new System.Drawing.Point(176, 64);
			this.txtPrimaryDNS.MaxLength = 50;
			this.txtPrimaryDNS.Name = "txtPrimaryDNS";
			this.txtPrimaryDNS.Size = new System.Drawing.Size(168, 22);
			this.txtPrimaryDNS.TabIndex = 7;
			this.txtPrimaryDNS.Text = "";
			// 
			// lblPrimaryDNS
			// 
			this.lblPrimaryDNS.Location = new System.Drawing.Point(16, 64);
			this.lblPrimaryDNS.Name = "lblPrimaryDNS";
			this.lblPrimaryDNS.Size = new System.Drawing.Size(136, 24);
			this.lblPrimaryDNS.TabIndex = 6;
			this.lblPrimaryDNS.Text = GUIContext.ActiveLang.getString(Common.PrimaryDNS);
			// 
			// tbpgGPRS
			// 
			this.tbpgGPRS.BackColor = System.Drawing.SystemColors.Control;
			this.tbpgGPRS.Controls.Add(this.chkDataCompr);
			this.tbpgGPRS.Controls.Add(this.chkHeaderCompr);
			this.tbpgGPRS.InactiveBackColor = System.Drawing.Color.Empty;
			this.tbpgGPRS.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tbpgGPRS.InactiveTextColor = System.Drawing.Color.Empty;
			this.tbpgGPRS.Location = new System.Drawing.Point(0, 25);
			this.tbpgGPRS.Name = "tbpgGPRS";
			this.tbpgGPRS.SelectBackColor = System.Drawing.Color.Empty;
			this.tbpgGPRS.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tbpgGPRS.SelectTextColor = System.Drawing.Color.Empty;
			this.tbpgGPRS.Size = new System.Drawing.Size(408, 351);
			this.tbpgGPRS.TabIndex = 4;
			this.tbpgGPRS.Title = "QOS";
			this.tbpgGPRS.ToolTip = "QOS related settings";
			this.tbpgGPRS.Visible = false;
			// 
			// chkDataCompr
			// 
			this.chkDataCompr.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkDataCompr.Location = new System.Drawing.Point(16, 72);
			this.chkDataCompr.Name = "chkDataCompr";
			this.chkDataCompr.Size = new System.Drawing.Size(320, 24);
			this.chkDataCompr.TabIndex = 15;
			this.chkDataCompr.Text = GUIContext.ActiveLang.getString(Common.EnableDataCompression);
			// 
			// chkHeaderCompr
			// 
			this.chkHeaderCompr.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkHeaderCompr.Location = new System.Drawing.Point(16, 24);
			this.chkHeaderCompr.Name = "chkHeaderCompr";
			this.chkHeaderCompr.Size = new System.Drawing.Size(320, 24);
			this.chkHeaderCompr.TabIndex = 12;
			this.chkHeaderCompr.Text = GUIContext.ActiveLang.getString(Common.EnableHeaderCompression);
			// 
			// imgButtonCancel
			// 
			this.imgButtonCancel.AutoSize = false;
			this.imgButtonCancel.BorderStyle = ImgButton.BorderMode.BorderNone;
			this.imgButtonCancel.Caption = "&Cancel";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(320, 440);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = true;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 15;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// imgButtonOk
			// 
			this.imgButtonOk.AutoSize = false;
			this.imgButtonOk.BorderStyle = ImgButton.BorderMode.BorderNone;
			this.imgButtonOk.Caption = "&OK";
			this.imgButtonOk.CaptionAtBottom = false;
			this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonOk.ImageOff = null;
			this.imgButtonOk.ImageOn = null;
			this.imgButtonOk.Location = new System.Drawing.Point(200, 440);
			this.imgButtonOk.Name = "imgButtonOk";
			this.imgButtonOk.ShowFocusRect = true;
			this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
			this.imgButtonOk.TabIndex = 14;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// FrmGPRSProf
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(432, 472);
			this.Controls.Add(this.imgButtonCancel);
			this.Controls.Add(this.imgButtonOk);
			this.Controls.Add(this.tbctrlSettings);
			this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmGPRSProf";
			this.Text = "FrmGPRSProf";
			this.Load += new System.EventHandler(this.FrmGPRSProf_Load);
			this.tbctrlSettings.ResumeLayout(false);
			this.tbpgGen.ResumeLayout(false);
			this.grpbxDialup.ResumeLayout(false);
			this.grpbxSec.ResumeLayout(false);
			this.tbpgTCPIP.ResumeLayout(false);
			this.grpbxWINS.ResumeLayout(false);
			this.grpbxDNS.ResumeLayout(false);
			this.tbpgGPRS.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Form Code
		/// <summary>
		/// Creates all control bindings. Most sources are sub-objects fetched by reflection through
		/// public instance property getters such as UserCredentials or TCPIPInformation. Each
		/// binding names a property of that sub-object, sometimes as a dotted path like
		/// "DNSInformation.AutoDNSEnabled". Runs from Load, after the constructor has finished its
		/// setup.
		/// </summary>
		private void GetObjectValues()
		{
			try
			{
				txtProfName.DataBindings.Add("Text",m_objProf,	"Name");
				txtUserName.DataBindings.Add("Text",m_objProf.GetType().InvokeMember("UserCredentials",(System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public),null,m_objProf,null),		"UserName");
				txtPassword.DataBindings.Add("Text",m_objProf.GetType().InvokeMember("UserCredentials",(System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public),null,m_objProf,null),		"Password");
				txtPhone.DataBindings.Add("Text",m_objProf.GetType().InvokeMember("DialupInformation",(System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public),null,m_objProf,null),		"Phone");
				txtDomain.DataBindings.Add("Text",m_objProf.GetType().InvokeMember("DialupInformation",(System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public),null,m_objProf,null),		"Domain");
				// Binds APN through a dotted path on the profile itself, not through a reflected
				// sub-object.
				txtAPN.DataBindings.Add("Text",m_objProf,	"NetworkInformation.APN");
				chkDataCompr.DataBindings.Add("Checked", m_objProf.GetType().InvokeMember("NetworkInformation",(System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public),null,m_objProf,null) ,"DataCompression");	
				chkHeaderCompr.DataBindings.Add("Checked", m_objProf.GetType().InvokeMember("NetworkInformation",(System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public),null,m_objProf,null) ,"HeaderCompression");	
				chkAutoDNS.DataBindings.Add("Checked", m_objProf.GetType().InvokeMember("TCPIPInformation",(System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public),null,m_objProf,null) ,"DNSInformation.AutoDNSEnabled");	
				txtPrimaryDNS.DataBindings.Add("Text", m_objProf.GetType().InvokeMember("TCPIPInformation",(System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public),null,m_objProf,null) ,"DNSInformation.PrimaryDNSServer");	
				txtSecondaryDNS.DataBindings.Add("Text",  m_objProf.GetType().InvokeMember("TCPIPInformation",(System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public),null,m_objProf,null) ,"DNSInformation.SecondaryDNSServer");	
				txtPrimaryWINS.DataBindings.Add("Text",  m_objProf.GetType().InvokeMember("TCPIPInformation",(System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public),null,m_objProf,null) ,"WINSInformation.PrimaryWINSServer");	
				txtSecondaryWINS.DataBindings.Add("Text",  m_objProf.GetType().InvokeMember("TCPIPInformation",(System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public),null,m_objProf,null) ,"WINSInformation.SecondaryWINSServer");
				// Auto-WINS has no binding; it is checked only when both WINS boxes are blank
				// after trimming. For example, primary "  " and secondary "" gives checked. The
				// resulting CheckedChanged event enables or disables the two WINS text boxes.
				if(txtPrimaryWINS.Text.Trim().Length == 0 && txtSecondaryWINS.Text.Trim().Length == 0)
					chkAutoWINS.Checked = true;
				else
					chkAutoWINS.Checked = false;
				// Selects every tab once and then settles on the general tab.
				foreach(Crownwood.DotNetMagic.Controls.TabPage tabpg in tbctrlSettings.TabPages)
					tbctrlSettings.SelectedTab = tabpg;
				tbctrlSettings.SelectedTab = tbpgGen;
				// The service provider is read only when the extension is a ProfileExtension1;
				// otherwise the box keeps its empty text.
				if (m_objProf.Extension != null && m_objProf.Extension is ProfileExtension1)
					txtServiceProvider.Text = ((ProfileExtension1)m_objProf.Extension).ServiceProvider;
			}
			catch(Exception err)
			{
				// Any exception is logged and swallowed; bindings after the failing line are then
				// never added.
				GUIContext.AppBugsHandler.Log(err,"CyreZo");
			}
		}

		/// <summary>
		/// Copies the values that are not bound back into the profile: it forces the GPRS
		/// connection type and stores the service provider in the extension.
		/// </summary>
		private void setObjectValues()
		{
			try
			{
				m_objProf.TypeOfVPN = VPNConnectionType.GPRS;
				// An existing extension is cast to ProfileExtension1; if it is some other type,
				// the cast throws and the catch below logs it.
				if (m_objProf.Extension != null)
					((ProfileExtension1)m_objProf.Extension).ServiceProvider = txtServiceProvider.Text;
				else
				{
					// A profile with no extension gets a new ProfileExtension1 so that the service
					// provider has somewhere to live.
					m_objProf.Extension = (ProfileExtension) new ProfileExtension1();
					((ProfileExtension1)m_objProf.Extension).ServiceProvider = txtServiceProvider.Text;
				}
			}
			catch(Exception err)
			{
				GUIContext.AppBugsHandler.Log(err,"CyreZo");
			}
		}

		/// <summary>
		/// Adds one item per enum name. The display text replaces underscores with spaces and the
		/// value keeps the raw name, so "Auto_Detect" shows as "Auto Detect".
		/// </summary>
		private void fillComboWithEnum(FlexComboBox objCombo, Type objType)
		{
			foreach(string strItem in Enum.GetNames(objType))
			{
				FlexListItem comItem = new FlexListItem(strItem.Replace("_"," "),strItem,null);
				objCombo.Items.Add(comItem); 
			}
		}

		/// <summary>
		/// Checks rules in order and stops at the first failure. Each failure shows a message,
		/// switches to the general tab and focuses the field if it is enabled, then the method
		/// returns false.
		/// </summary>
		private bool IsValid()
		{
			bool blnResult = true;
			// Matches any character that is not a letter, digit, whitespace, underscore or hyphen;
			// for example, "My.Prof" fails because of the '.'.
			Regex strRegEx = new Regex(@"[^a-zA-Z0-9\s_-]");
			if(txtProfName.Text.Trim().Length == 0)
			{
				DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.PleaseEnterProfName), 
					this, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
				if(txtProfName.Enabled)
				{
					tbctrlSettings.SelectedTab = tbpgGen;
					txtProfName.Focus();
				}
				blnResult = false;
			}
			else if(strRegEx.IsMatch(txtProfName.Text.Trim()))
			{
				DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.Profile_Error), 
					this, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
				if(txtProfName.Enabled)
				{
					tbctrlSettings.SelectedTab = tbpgGen;
					txtProfName.Focus();
				}
				blnResult = false;
			}
			else 
			{
				if(m_enAction == UserAction.New)
				{
					// Treats the name as taken if <ProfilesRootPath>\UserDefined\<network
					// type>\<name>.xml already exists.
					if(File.Exists(Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath,ProfileType.UserDefined.ToString()),strNetworkType),txtProfName.Text.Trim() + ".xml")))
					{
						DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.ProfileAlreadyExists), 
							this, 
							MessageBoxButtons.OK, 
							MessageBoxIcon.Warning);
						if(txtProfName.Enabled)
						{
							tbctrlSettings.SelectedTab = tbpgGen;
							txtProfName.Focus();
						}
						blnResult = false;
					}
				}
				else if(m_enAction == UserAction.Edit)
				{
					// When editing, the duplicate check runs only if the trimmed name differs from
					// the original.
					if(m_strOrigProfName != txtProfName.Text.Trim())
					{
						if(File.Exists(Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath,ProfileType.UserDefined.ToString()),strNetworkType),txtProfName.Text.Trim() + ".xml")))
						{
							DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.ProfileAlreadyExists), 
								this, 
								MessageBoxButtons.OK, 
								MessageBoxIcon.Warning);
							if(txtProfName.Enabled)
							{
								tbctrlSettings.SelectedTab = tbpgGen;
								txtProfName.Focus();
							}
							blnResult = false;
						}
					}
				}
				// Phone and APN are mandatory, but they are checked only after the name passes,
				// and only the first empty one is reported.
				if(blnResult)
				{
					if(txtPhone.Text.Trim().Length == 0)
					{
						DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.EnterMandatoryProfDet), 
							this, 
							MessageBoxButtons.OK, 
							MessageBoxIcon.Error);
						if(txtPhone.Enabled)
						{
							tbctrlSettings.SelectedTab = tbpgGen;
							txtPhone.Focus();
						}
						blnResult = false;
					}
					else if (txtAPN.Text.Trim().Length == 0)
					{
						DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.EnterMandatoryProfDet), 
							this, 
							MessageBoxButtons.OK, 
							MessageBoxIcon.Error);
						if(txtAPN.Enabled)
						{
							tbctrlSettings.SelectedTab = tbpgGen;
							txtAPN.Focus();
						}
						blnResult = false;
					}
				}
			}
			return blnResult;
		}
		#endregion

		#region Control Event
		/// <summary>
		/// Outside RestoreDefault, the dialog closes with OK only after validation passes and the
		/// non-bound values are written back. In RestoreDefault it closes as Cancel with no checks.
		/// </summary>
		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			if(m_enAction != UserAction.RestoreDefault)
			{
				if(IsValid())
				{
					setObjectValues();
					Tag = chkSetAsDefault.Checked;
					DialogResult = DialogResult.OK;
					Close();
				}
			}
			else
			{
				Tag = chkSetAsDefault.Checked;
				DialogResult = DialogResult.Cancel;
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
		/// Manual DNS servers are editable only while automatic DNS is off.
		/// </summary>
		private void chkAutoDNS_CheckedChanged(object sender, System.EventArgs e)
		{
			this.txtPrimaryDNS.Enabled = this.txtSecondaryDNS.Enabled = !(this.chkAutoDNS.Checked);
		}

		/// <summary>
		/// Manual WINS servers are editable only while automatic WINS is off.
		/// </summary>
		private void chkAutoWINS_CheckedChanged(object sender, System.EventArgs e)
		{
			this.txtPrimaryWINS.Enabled = this.txtSecondaryWINS.Enabled = !(this.chkAutoWINS.Checked);
		}

		/// <summary>
		/// Bindings are created here rather than in the constructor, so the bound values override
		/// the constructor's checkbox defaults.
		/// </summary>
		private void FrmGPRSProf_Load(object sender, System.EventArgs e)
		{
			GetObjectValues();
		}
		#endregion
	}
}
