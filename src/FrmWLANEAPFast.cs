// The EAP-FAST settings of a WLAN profile: its password mode (prompt for the password, or not).
// FrmWLANProf opens it with no arguments after setting the profile's EAP-FAST details to dontPrompt; it reacts
// only to Cancel (which wipes the 802.1x details). The choice is kept in PasswordMode.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyreZo
{
	public class FrmWLANEAPFast : RoundForm
	{
		private System.Windows.Forms.GroupBox grpbxPassword;
		private ZMRadioButton radbtnDontPrompt;
		private ZMRadioButton radbtnPromptUser;
		private ImgButton imgButtonOk;
		private ImgButton imgButtonCancel;

		/// <summary>
		/// Holds the mode between showing and closing: the Load handler turns it into the checked
		/// radio button, OK writes the user's choice back, and Cancel leaves it untouched, so
		/// PasswordMode then returns whatever the caller set.
		/// </summary>
		private Dot1XPasswdMode m_enPasswordMode = Dot1XPasswdMode.dontPrompt;

		private System.ComponentModel.Container components = null;

		public FrmWLANEAPFast()
		{
			InitializeComponent();

			DialogResult = DialogResult.Cancel;
			this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_EAPFAST);
			GUIFuncLib.initDialogImages(this, true, "Security and Authentication", 50, this.Height - 65);
			GUIFuncLib.initImgButton28(imgButtonOk);
			GUIFuncLib.initImgButton28(imgButtonCancel);
			imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Ok);
			imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Cancel);

			grpbxPassword.Text = GUIContext.ActiveLang.getString(Common.Password);
			radbtnDontPrompt.Text = GUIContext.ActiveLang.getString(Common.Label_DontPromptForPassword);
			radbtnPromptUser.Text = GUIContext.ActiveLang.getString(Common.PromptUserPwd);
			// The chained assignment gives the group box and both radio buttons the same data font
			// of the active skin.
			grpbxPassword.Font = radbtnDontPrompt.Font = radbtnPromptUser.Font = GUIContext.ActiveSkin.FONTS_DATA;

			MaximizeBox = false;
			MinimizeBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
		}

		/// <summary>
		/// dontPrompt or enterPassword.
		/// </summary>
		public Dot1XPasswdMode PasswordMode
		{
			get { return m_enPasswordMode; }
			set { m_enPasswordMode = value; }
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
			this.grpbxPassword = new System.Windows.Forms.GroupBox();
			this.radbtnDontPrompt = new ZMRadioButton();
			this.radbtnPromptUser = new ZMRadioButton();
			this.imgButtonOk = new ImgButton();
			this.imgButtonCancel = new ImgButton();
			this.grpbxPassword.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpbxPassword
			// 
			this.grpbxPassword.Controls.Add(this.radbtnDontPrompt);
			this.grpbxPassword.Controls.Add(this.radbtnPromptUser);
			this.grpbxPassword.Location = new System.Drawing.Point(16, 64);
			this.grpbxPassword.Name = "grpbxPassword";
			this.grpbxPassword.Size = new System.Drawing.Size(392, 96);
			this.grpbxPassword.TabIndex = 0;
			this.grpbxPassword.TabStop = false;
			// 
			// radbtnDontPrompt
			// 
			this.radbtnDontPrompt.Checked = true;
			this.radbtnDontPrompt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnDontPrompt.Location = new System.Drawing.Point(16, 24);
			this.radbtnDontPrompt.Name = "radbtnDontPrompt";
			this.radbtnDontPrompt.Size = new System.Drawing.Size(360, 24);
			this.radbtnDontPrompt.TabIndex = 0;
			this.radbtnDontPrompt.TabStop = true;
			// 
			// radbtnPromptUser
			// 
			this.radbtnPromptUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnPromptUser.Location = new System.Drawing.Point(16, 56);
			this.radbtnPromptUser.Name = "radbtnPromptUser";
			this.radbtnPromptUser.Size = new System.Drawing.Size(360, 24);
			this.radbtnPromptUser.TabIndex = 1;
			// 
			// imgButtonOk
			// 
			this.imgButtonOk.AutoSize = false;
			this.imgButtonOk.Caption = "&OK";
			this.imgButtonOk.CaptionAtBottom = false;
			this.imgButtonOk.ImageOff = null;
			this.imgButtonOk.ImageOn = null;
			this.imgButtonOk.Location = new System.Drawing.Point(232, 176);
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
			this.imgButtonCancel.Location = new System.Drawing.Point(328, 176);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = true;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 2;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// FrmWLANEAPFast
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(424, 216);
			this.Controls.Add(this.grpbxPassword);
			this.Controls.Add(this.imgButtonOk);
			this.Controls.Add(this.imgButtonCancel);
			this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmWLANEAPFast";
			this.Text = "FrmWLANEAPFast";
			this.Load += new System.EventHandler(this.FrmWLANEAPFast_Load);
			this.grpbxPassword.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void FrmWLANEAPFast_Load(object sender, System.EventArgs e)
		{
			// Both buttons are set here, not only one, so exactly one is checked whatever the
			// designer default was; enterPassword checks Prompt user, and any other value,
			// dontPrompt included, checks Don't prompt.
			radbtnPromptUser.Checked = m_enPasswordMode == Dot1XPasswdMode.enterPassword;
			radbtnDontPrompt.Checked = !radbtnPromptUser.Checked;
		}

		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			// Only two results are possible: Prompt user checked gives enterPassword, anything
			// else gives dontPrompt, so a mode set before showing that is neither of these comes
			// back as dontPrompt after OK.
			m_enPasswordMode = radbtnPromptUser.Checked ? Dot1XPasswdMode.enterPassword : Dot1XPasswdMode.dontPrompt;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
