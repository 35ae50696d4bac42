// Asks the user name, password and domain of a Cisco IPSec VPN tunnel (FrmConnectivity.ConnectToVPN shows it
// through FrmMDI.ShowMDIDialog). On OK they go into FrmConnectivity.Username / Password / Domain, which the
// connectivity window copies into the tunnel's RasConnData.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyreZo
{
	public class frmVPNCredentials : RoundForm
	{
		private ZMLabel lblUserName;
		private ZMTextBox txtUserName;
		private ZMLabel lblPassword;
		private ZMTextBox txtPassword;
		private ZMLabel lblDomain;
		private ZMTextBox txtDomain;
		private ImgButton imgButtonOk;
		private ImgButton imgButtonCancel;

		private System.ComponentModel.Container components = null;

		public frmVPNCredentials()
		{
			InitializeComponent();

			DialogResult = DialogResult.Cancel;
			this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_VPNCredentials);
			GUIFuncLib.initDialogImages(this, true, "VPN", 50, this.Height - 65);
			GUIFuncLib.initImgButton28(imgButtonOk);
			GUIFuncLib.initImgButton28(imgButtonCancel);
			imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Ok);
			imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Cancel);

			lblUserName.Text = GUIContext.ActiveLang.getString(Common.UserName);
			lblPassword.Text = GUIContext.ActiveLang.getString(Common.Password);
			lblDomain.Text = GUIContext.ActiveLang.getString(Common.Domain);
			lblUserName.Font = lblPassword.Font = lblDomain.Font =
				txtUserName.Font = txtPassword.Font = txtDomain.Font = GUIContext.ActiveSkin.FONTS_DATA;

			// User name and domain are pre-filled from the shared static fields, but the password
			// box starts empty, so the password has to be typed each time OK is used.
			txtUserName.Text = FrmConnectivity.Username;
			txtDomain.Text = FrmConnectivity.Domain;

			MaximizeBox = false;
			MinimizeBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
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
			this.lblUserName = new ZMLabel();
			this.txtUserName = new ZMTextBox();
			this.lblPassword = new ZMLabel();
			this.txtPassword = new ZMTextBox();
			this.lblDomain = new ZMLabel();
			this.txtDomain = new ZMTextBox();
			this.imgButtonOk = new ImgButton();
			this.imgButtonCancel = new ImgButton();
			this.SuspendLayout();
			// 
			// lblUserName
			// 
			this.lblUserName.Location = new System.Drawing.Point(24, 64);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(128, 24);
			this.lblUserName.TabIndex = 0;
			// 
			// txtUserName
			// 
			this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtUserName.Location = new System.Drawing.Point(160, 64);
			this.txtUserName.MaxLength = 50;
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(200, 22);
			this.txtUserName.TabIndex = 1;
			this.txtUserName.Text = "";
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(24, 100);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(128, 24);
			this.lblPassword.TabIndex = 2;
			// 
			// txtPassword
			// 
			this.txtPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPassword.Location = new System.Drawing.Point(160, 100);
			this.txtPassword.MaxLength = 50;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(200, 22);
			this.txtPassword.TabIndex = 3;
			this.txtPassword.Text = "";
			// 
			// lblDomain
			// 
			this.lblDomain.Location = new System.Drawing.Point(24, 136);
			this.lblDomain.Name = "lblDomain";
			this.lblDomain.Size = new System.Drawing.Size(128, 24);
			this.lblDomain.TabIndex = 4;
			// 
			// txtDomain
			// 
			this.txtDomain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDomain.Location = new System.Drawing.Point(160, 136);
			this.txtDomain.MaxLength = 50;
			this.txtDomain.Name = "txtDomain";
			this.txtDomain.Size = new System.Drawing.Size(200, 22);
			this.txtDomain.TabIndex = 5;
			this.txtDomain.Text = "";
			// 
			// imgButtonOk
			// 
			this.imgButtonOk.AutoSize = false;
			this.imgButtonOk.Caption = "&OK";
			this.imgButtonOk.CaptionAtBottom = false;
			this.imgButtonOk.ImageOff = null;
			this.imgButtonOk.ImageOn = null;
			this.imgButtonOk.Location = new System.Drawing.Point(184, 184);
			this.imgButtonOk.Name = "imgButtonOk";
			this.imgButtonOk.ShowFocusRect = true;
			this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
			this.imgButtonOk.TabIndex = 6;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// imgButtonCancel
			// 
			this.imgButtonCancel.AutoSize = false;
			this.imgButtonCancel.Caption = "&Cancel";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(280, 184);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = true;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 7;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// frmVPNCredentials
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(384, 228);
			this.Controls.Add(this.lblUserName);
			this.Controls.Add(this.txtUserName);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.lblDomain);
			this.Controls.Add(this.txtDomain);
			this.Controls.Add(this.imgButtonOk);
			this.Controls.Add(this.imgButtonCancel);
			this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "frmVPNCredentials";
			this.Text = "frmVPNCredentials";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The user name and the password are needed; returns the field to fill in first, or null.
		/// </summary>
		private Control getMissingField()
		{
			// The user name is checked trimmed, so one made only of spaces counts as missing; it
			// is checked first, so with both fields empty the focus goes to the user name.
			if (txtUserName.Text.Trim().Length == 0)
				return txtUserName;
			// The password is not trimmed: a password of spaces passes and is stored as typed.
			if (txtPassword.Text.Length == 0)
				return txtPassword;
			return null;
		}

		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			Control ctlMissing = getMissingField();
			if (ctlMissing != null)
			{
				DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.PleaseEnterValidValue), this,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				ctlMissing.Focus();
				return;
			}

			// Written only after both required fields pass; the domain may stay empty. User name
			// and domain are stored trimmed, the password verbatim.
			FrmConnectivity.Username = txtUserName.Text.Trim();
			FrmConnectivity.Password = txtPassword.Text;
			FrmConnectivity.Domain = txtDomain.Text.Trim();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel leaves the shared static fields as they were, including a password from an
			// earlier OK.
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
