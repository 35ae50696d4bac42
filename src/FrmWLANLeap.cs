/*
 * Shows a dialog for editing a wireless profile's LEAP sign-in settings. On load it reads the
 * profile's SecurityInformation by reflection and sets the radio buttons, the credential boxes and
 * the CCKM check box from it. OK validates the input, writes the choices into that same object,
 * assigns it back to the property and closes with DialogResult.OK. Both radio buttons' change
 * handlers call checkControls, which keeps the text boxes in step with the chosen mode.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;

namespace CyreZo
{
	public class FrmWLANLeap : RoundForm
	{		
		private ImgButton imgButtonCancel;
		private ImgButton imgButtonOk;
		private ZMTextBox txtDomain;
		private ZMLabel lblDomain;
		private ZMTextBox txtPassword;
		private ZMLabel lblPassword;
		private ZMTextBox txtUserName;
		private ZMLabel lblUserName;		
		private ZMCheckBox chkCCKM;
		private ZMRadioButton radbtnPromptUser;
		private ZMRadioButton radbtnUseSpecUser;
		/// <summary>
		/// Profile whose SecurityInformation property is read on load and written back when OK is
		/// pressed, so it is changed in place.
		/// </summary>
		private Profile m_objProf;
		private UserAction m_enAction;
		private System.ComponentModel.Container components = null;		

		#region Constructor / Destructor
		public FrmWLANLeap(Profile objProf, UserAction enAction)
		{
			InitializeComponent();
			m_objProf = objProf;
			m_enAction = enAction;

			// Defaults to Cancel, so any close other than a successful OK reports Cancel to the
			// caller.
			this.DialogResult = DialogResult.Cancel;
			this.Text = GUIContext.ActiveLang.getString(Common.LEAP);
			GUIFuncLib.initDialogImages(this, true, "Security and Authentication", 50, this.Height - 65);
			imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Cancel);
			imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Ok);
			GUIFuncLib.initImgButton28(imgButtonCancel);			
			GUIFuncLib.initImgButton28(imgButtonOk);
			chkCCKM.Font = radbtnPromptUser.Font = radbtnUseSpecUser.Font = lblPassword.Font = lblDomain.Font =
						lblUserName.Font = GUIContext.ActiveSkin.FONTS_DATA;
			txtPassword.Font = txtUserName.Font = txtDomain.Font = GUIContext.ActiveSkin.FONTS_DATA;
			radbtnPromptUser.Text = GUIContext.ActiveLang.getString(Common.PromptUserPwd);
			radbtnUseSpecUser.Text = GUIContext.ActiveLang.getString(Common.UseUsernamePwd);
			lblUserName.Text = GUIContext.ActiveLang.getString(Common.UserName);
			lblDomain.Text = GUIContext.ActiveLang.getString(Common.Domain);
			lblPassword.Text = GUIContext.ActiveLang.getString(Common.Password);
			chkCCKM.Text = GUIContext.ActiveLang.getString(Common.EnableCCKM);
			txtPassword.PasswordChar = '*';
			// Disabled here because the designer checks radbtnPromptUser before its CheckedChanged
			// handler is attached, so checkControls has not run yet.
			txtPassword.Enabled = txtUserName.Enabled = txtDomain.Enabled = false;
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
		#endregion
		
		#region WinForms Designer generated code
		private void InitializeComponent()
		{
			this.imgButtonCancel = new ImgButton();
			this.imgButtonOk = new ImgButton();
			this.txtDomain = new ZMTextBox();
			this.lblDomain = new ZMLabel();
			this.txtPassword = new ZMTextBox();
			this.lblPassword = new ZMLabel();
			this.txtUserName = new ZMTextBox();
			this.lblUserName = new ZMLabel();
			this.radbtnUseSpecUser = new ZMRadioButton();
			this.radbtnPromptUser = new ZMRadioButton();
			this.chkCCKM = new ZMCheckBox();
			this.SuspendLayout();
			// 
			// imgButtonCancel
			// 
			this.imgButtonCancel.AutoSize = false;
			this.imgButtonCancel.Caption = "&Cancel";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(312, 296);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = true;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 23;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// imgButtonOk
			// 
			this.imgButtonOk.AutoSize = false;
			this.imgButtonOk.Caption = "&OK";
			this.imgButtonOk.CaptionAtBottom = false;
			this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonOk.ImageOff = null;
			this.imgButtonOk.ImageOn = null;
			this.imgButtonOk.Location = new System.Drawing.Point(192, 296);
			this.imgButtonOk.Name = "imgButtonOk";
			this.imgButtonOk.ShowFocusRect = true;
			this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
			this.imgButtonOk.TabIndex = 22;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// txtDomain
			// 
			this.txtDomain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDomain.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtDomain.Location = new System.Drawing.Point(192, 176);
			this.txtDomain.MaxLength = 50;
			this.txtDomain.Name = "txtDomain";
			this.txtDomain.Size = new System.Drawing.Size(192, 26);
			this.txtDomain.TabIndex = 21;
			this.txtDomain.Text = "";
			// 
			// lblDomain
			// 
			this.lblDomain.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDomain.Location = new System.Drawing.Point(32, 176);
			this.lblDomain.Name = "lblDomain";
			this.lblDomain.Size = new System.Drawing.Size(136, 24);
			this.lblDomain.TabIndex = 20;
			this.lblDomain.Text = GUIContext.ActiveLang.getString(Common.Domain);
			// 
			// txtPassword
			// 
			this.txtPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtPassword.Location = new System.Drawing.Point(192, 144);
			this.txtPassword.MaxLength = 50;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.Size = new System.Drawing.Size(192, 26);
			this.txtPassword.TabIndex = 19;
			this.txtPassword.Text = "";
			// 
			// lblPassword
			// 
			this.lblPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPassword.Location = new System.Drawing.Point(32, 144);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(136, 24);
			this.lblPassword.TabIndex = 18;
			this.lblPassword.Text = GUIContext.ActiveLang.getString(Common.Password);
			// 
			// txtUserName
			// 
			this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtUserName.Location = new System.Drawing.Point(192, 112);
			this.txtUserName.MaxLength = 50;
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(192, 26);
			this.txtUserName.TabIndex = 17;
			this.txtUserName.Text = "";
			// 
			// lblUserName
			// 
			this.lblUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblUserName.Location = new System.Drawing.Point(32, 112);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(136, 24);
			this.lblUserName.TabIndex = 16;
			this.lblUserName.Text = GUIContext.ActiveLang.getString(Common.UserName);
			// 
			// radbtnUseSpecUser
			// 
			this.radbtnUseSpecUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnUseSpecUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radbtnUseSpecUser.Location = new System.Drawing.Point(16, 72);
			this.radbtnUseSpecUser.Name = "radbtnUseSpecUser";
			this.radbtnUseSpecUser.Size = new System.Drawing.Size(392, 24);
			this.radbtnUseSpecUser.TabIndex = 15;
			this.radbtnUseSpecUser.CheckedChanged += new System.EventHandler(this.radbtnUseSpecUser_CheckedChanged);
			this.radbtnUseSpecUser.Text = GUIFuncLib.ActiveLang.getString(Common.Label_UseFollowingUserNameAndPassword);
			// 
			// radbtnPromptUser
			// 
			this.radbtnPromptUser.Checked = true;
			this.radbtnPromptUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnPromptUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radbtnPromptUser.Location = new System.Drawing.Point(16, 40);
			this.radbtnPromptUser.Name = "radbtnPromptUser";
			this.radbtnPromptUser.Size = new System.Drawing.Size(392, 24);
			this.radbtnPromptUser.TabIndex = 14;
			this.radbtnPromptUser.TabStop = true;
			this.radbtnPromptUser.CheckedChanged += new System.EventHandler(this.radbtnPromptUser_CheckedChanged);
			this.radbtnPromptUser.Text = GUIFuncLib.ActiveLang.getString(Common.Label_PromptForUserNameAndPassword);
			// 
			// chkCCKM
			// 
			this.chkCCKM.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkCCKM.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkCCKM.Location = new System.Drawing.Point(32, 224);
			this.chkCCKM.Name = "chkCCKM";
			this.chkCCKM.Size = new System.Drawing.Size(376, 24);
			this.chkCCKM.TabIndex = 24;
			this.chkCCKM.Text = GUIFuncLib.ActiveLang.getString(Common.EnableCCKM);
			// 
			// FrmWLANLeap
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(424, 328);
			this.Controls.Add(this.chkCCKM);
			this.Controls.Add(this.imgButtonCancel);
			this.Controls.Add(this.imgButtonOk);
			this.Controls.Add(this.txtDomain);
			this.Controls.Add(this.lblDomain);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtUserName);
			this.Controls.Add(this.lblUserName);
			this.Controls.Add(this.radbtnUseSpecUser);
			this.Controls.Add(this.radbtnPromptUser);
			this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmWLANLeap";
			this.Text = "FrmWLANLeap";
			this.Load += new System.EventHandler(this.FrmWLANLeap_Load);
			this.Controls.SetChildIndex(this.radbtnPromptUser, 0);
			this.Controls.SetChildIndex(this.radbtnUseSpecUser, 0);
			this.Controls.SetChildIndex(this.lblUserName, 0);
			this.Controls.SetChildIndex(this.txtUserName, 0);
			this.Controls.SetChildIndex(this.lblPassword, 0);
			this.Controls.SetChildIndex(this.txtPassword, 0);
			this.Controls.SetChildIndex(this.lblDomain, 0);
			this.Controls.SetChildIndex(this.txtDomain, 0);
			this.Controls.SetChildIndex(this.imgButtonOk, 0);
			this.Controls.SetChildIndex(this.imgButtonCancel, 0);
			this.Controls.SetChildIndex(this.chkCCKM, 0);
			this.ResumeLayout(false);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Copies the profile's LEAP settings into the controls. Any mode other than UseNewCreds
		/// falls back to the prompt option.
		/// </summary>
		private void GetObjectValues()
		{
			bool bCCKM = true;
			try
			{
				WLANSecurityInfo objSecInfo = (WLANSecurityInfo)(m_objProf.GetType().InvokeMember("SecurityInformation", 
					(BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Instance), null, 
					m_objProf, null));

				if(objSecInfo.AuthenticationDetails.CredentialsMode == Dot1XCredMode.Prompt)
					radbtnPromptUser.Checked = true;
				else if(objSecInfo.AuthenticationDetails.CredentialsMode == Dot1XCredMode.UseNewCreds)
				{
					// The radio is set before the boxes are filled, because the change handlers
					// run checkControls, which toggles and can clear these boxes.
					radbtnUseSpecUser.Checked = true;
					txtUserName.Text = ((WLANAuthenticationLEAP)objSecInfo.AuthenticationDetails).UserCredentials.UserName;
					txtPassword.Text = ((WLANAuthenticationLEAP)objSecInfo.AuthenticationDetails).UserCredentials.Password;
					txtDomain.Text = ((WLANAuthenticationLEAP)objSecInfo.AuthenticationDetails).UserCredentials.Domain;
				}
				else
					radbtnPromptUser.Checked = true;

				// bCCKM is always true, so the box simply mirrors AllowCCKM. If the details are
				// not WLANAuthenticationLEAP, the cast throws, the error is logged and the
				// controls keep their defaults.
				chkCCKM.Checked = (((WLANAuthenticationLEAP)objSecInfo.AuthenticationDetails).AllowCCKM == bCCKM) ? true : false;
			}
			catch(Exception Ex)
			{
				GUIContext.AppBugsHandler.Log(Ex, "CyreZo");
			}
		}

		/// <summary>
		/// Writes the controls into the profile. Prompt mode blanks the stored credentials, while
		/// specified-user mode stores the trimmed text. If neither radio is checked, only the CCKM
		/// flag changes.
		/// </summary>
		private void SetObjectValues()
		{
			try
			{
				WLANSecurityInfo objSecInfo = (WLANSecurityInfo)(m_objProf.GetType().InvokeMember("SecurityInformation", 
					(BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Instance), null, 
					m_objProf, null));

				if(radbtnPromptUser.Checked)
				{
					objSecInfo.AuthenticationDetails.CredentialsMode = Dot1XCredMode.Prompt;
					((WLANAuthenticationLEAP)objSecInfo.AuthenticationDetails).UserCredentials.UserName = "";
					((WLANAuthenticationLEAP)objSecInfo.AuthenticationDetails).UserCredentials.Password = "";
					((WLANAuthenticationLEAP)objSecInfo.AuthenticationDetails).UserCredentials.Domain = "";
				}
				else if(radbtnUseSpecUser.Checked)
				{
					objSecInfo.AuthenticationDetails.CredentialsMode = Dot1XCredMode.UseNewCreds;
					((WLANAuthenticationLEAP)objSecInfo.AuthenticationDetails).UserCredentials.UserName = (txtUserName.Text.Trim());
					((WLANAuthenticationLEAP)objSecInfo.AuthenticationDetails).UserCredentials.Password = (txtPassword.Text.Trim());
					((WLANAuthenticationLEAP)objSecInfo.AuthenticationDetails).UserCredentials.Domain = (txtDomain.Text.Trim());
				}

				((WLANAuthenticationLEAP)objSecInfo.AuthenticationDetails).AllowCCKM = chkCCKM.Checked;
				//Commit the changes
				m_objProf.GetType().InvokeMember("SecurityInformation", 
					(BindingFlags.SetProperty | BindingFlags.Public | BindingFlags.Instance), null, 
					m_objProf, new object[]{objSecInfo});

			}
			catch(Exception Ex)
			{
				GUIContext.AppBugsHandler.Log(Ex, "CyreZo");
			}
		}

		/// <summary>
		/// Only specified-user mode is checked. The user name and password must be non-blank after
		/// trimming, so "  " is rejected, but the domain may be empty.
		/// </summary>
		private bool IsValid()
		{
			bool bValid = true;

			if(radbtnUseSpecUser.Checked)
			{
				if(txtUserName.Text.Trim().Length == 0 || txtPassword.Text.Trim().Length == 0)
				{
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.EnterMandatoryProfDet), this,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					txtUserName.Focus();
					bValid = false;
				}
			}

			return bValid;
		}

		/// <summary>
		/// Enables the three boxes only for specified-user mode. In prompt mode it also empties
		/// them, so stale credentials are not shown.
		/// </summary>
		private void checkControls()
		{
			txtUserName.Enabled = txtPassword.Enabled = txtDomain.Enabled = radbtnUseSpecUser.Checked ? true : false;
			if(radbtnPromptUser.Checked)
			{
				txtDomain.Clear();
				txtUserName.Clear();
				txtPassword.Clear();
			}
		}
		#endregion
		#region Event Handlers
		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			if(IsValid())
			{
				// SetObjectValues logs and swallows its own errors, so the dialog still closes
				// with OK even if the write-back failed.
				SetObjectValues();
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void radbtnPromptUser_CheckedChanged(object sender, System.EventArgs e)
		{
			checkControls();
		}

		private void radbtnUseSpecUser_CheckedChanged(object sender, System.EventArgs e)
		{
			checkControls();
		}

		private void FrmWLANLeap_Load(object sender, System.EventArgs e)
		{
			// Runs after the constructor has set captions and disabled the boxes. Checking a radio
			// here fires checkControls, which can re-enable them.
			GetObjectValues();
		}
		#endregion
    }
}
