/*
 * A dialog for editing the MD5 user credential settings of a wireless profile. On load,
 * GetObjectValues reads the profile's SecurityInformation property through reflection. It then
 * selects a radio button and fills the text fields from the credentials mode. Each radio button's
 * change handler calls checkControls, which enables the fields or clears them. On OK, IsValid
 * checks the input, then SetObjectValues writes the mode and trimmed fields into the security info
 * and sets that property back on the profile. The constructor presets DialogResult to Cancel, so
 * any close that doesn't go through a successful OK reports Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace CyreZo
{
	/// <summary>
	/// Authentication Type as MD5 challenge
	/// </summary>
	public class FrmWLANMD5 : RoundForm
	{
		#region CONTROLS
		private ZMTextBox txtUserName;
		private ZMLabel lblUserName;
		private ZMTextBox txtPassword;
		private ZMLabel lblPassword;
		private ZMTextBox txtDomain;
		private ZMLabel lblDomain;
		private ImgButton imgButtonCancel;
		private ImgButton imgButtonOk;
		private ZMRadioButton radbtnPromptUser;
		private ZMRadioButton radbtnUseSpecUser;
		/// <summary>
		/// Profile whose SecurityInformation is read on load and written on OK; both accessors
		/// reach that property by reflection, not through a typed member.
		/// </summary>
		private Profile m_objProf = null;
		private UserAction m_enAction;
		private System.ComponentModel.Container components = null;
		#endregion

		#region CONSTRUCTOR
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="objProf">Profile Object</param>
		/// <param name="enAction">Current User Action</param>
		public FrmWLANMD5(Profile objProf,UserAction enAction)
		{
			// Must run first, since it creates every control the lines below touch; the localized
			// strings set after it replace the designer's captions and texts.
			InitializeComponent();
			
			m_objProf = objProf;
			m_enAction = enAction;
			
			//set the value of the this windows
			this.DialogResult = DialogResult.Cancel;
			this.Text = GUIContext.ActiveLang.getString(Common.MD5);

			//load images on the form...
            GUIFuncLib.initDialogImages(this, true, "Security and Authentication", 50, (this.Height - 65));
			
			//set the text	for Ok and cancel button
			this.imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Ok);
			this.imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Cancel);

			//initalizes the Image button
			GUIFuncLib.initImgButton28(this.imgButtonOk);
			GUIFuncLib.initImgButton28(this.imgButtonCancel);

			//set the required font for labels and textboxes and radio buttons
			this.lblUserName.Font = this.lblDomain.Font = this.lblPassword.Font =radbtnPromptUser.Font=
				this.radbtnUseSpecUser.Font = GUIContext.ActiveSkin.FONTS_DATA;

			this.txtDomain.Font = this.txtUserName.Font = this.txtPassword.Font = GUIContext.ActiveSkin.FONTS_DATA;

			this.radbtnPromptUser.Text = GUIContext.ActiveLang.getString(Common.PromptUserPwd);
			this.radbtnUseSpecUser.Text = GUIContext.ActiveLang.getString(Common.UseUsernamePwd);
			this.lblUserName.Text = GUIContext.ActiveLang.getString(Common.UserName);
			this.lblDomain.Text = GUIContext.ActiveLang.getString(Common.Domain);
			this.lblPassword.Text = GUIContext.ActiveLang.getString(Common.Password);

			// The three fields start disabled; checkControls enables them once the specified-user
			// option is checked, including when GetObjectValues selects it on load.
			this.txtPassword.PasswordChar = '*';
			//initally set the controls uneditable
			this.txtPassword.Enabled=this.txtUserName.Enabled=this.txtDomain.Enabled=false;
		}
		#endregion

		#region DISPOSE
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null) components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
	
		#region Component Designer generated code
		/// <summary>
		/// The prompt option starts checked, so the form shows prompt mode until Load reads the
		/// profile; MaxLength caps user name and domain at 50 characters and password at 25.
		/// </summary>
		private void InitializeComponent()
		{
			this.radbtnPromptUser = new ZMRadioButton();
			this.radbtnUseSpecUser = new ZMRadioButton();
			this.txtUserName = new ZMTextBox();
			this.lblUserName = new ZMLabel();
			this.txtPassword = new ZMTextBox();
			this.lblPassword = new ZMLabel();
			this.txtDomain = new ZMTextBox();
			this.lblDomain = new ZMLabel();
			this.imgButtonCancel = new ImgButton();
			this.imgButtonOk = new ImgButton();
			this.SuspendLayout();
			// 
			// radbtnPromptUser
			// 
			this.radbtnPromptUser.Checked = true;
			this.radbtnPromptUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnPromptUser.Location = new System.Drawing.Point(16, 40);
			this.radbtnPromptUser.Name = "radbtnPromptUser";
			this.radbtnPromptUser.Size = new System.Drawing.Size(392, 24);
			this.radbtnPromptUser.TabIndex = 4;
			this.radbtnPromptUser.TabStop = true;
			this.radbtnPromptUser.Text = GUIFuncLib.ActiveLang.getString(Common.Label_PromptForUserNameAndPassword);
			this.radbtnPromptUser.CheckedChanged += new System.EventHandler(this.radbtnPromptUser_CheckedChanged);
			// 
			// radbtnUseSpecUser
			// 
			this.radbtnUseSpecUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radbtnUseSpecUser.Location = new System.Drawing.Point(16, 72);
			this.radbtnUseSpecUser.Name = "radbtnUseSpecUser";
			this.radbtnUseSpecUser.Size = new System.Drawing.Size(392, 24);
			this.radbtnUseSpecUser.TabIndex = 5;
			this.radbtnUseSpecUser.Text = GUIFuncLib.ActiveLang.getString(Common.Label_UseFollowingUserNameAndPassword); 
			this.radbtnUseSpecUser.CheckedChanged += new System.EventHandler(this.radbtnUseSpecUser_CheckedChanged);
			// 
			// txtUserName
			// 
			this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtUserName.Location = new System.Drawing.Point(192, 112);
			this.txtUserName.MaxLength = 50;
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(192, 22);
			this.txtUserName.TabIndex = 7;
			this.txtUserName.Text = "";
			// 
			// lblUserName
			// 
			this.lblUserName.Location = new System.Drawing.Point(32, 112);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(136, 24);
			this.lblUserName.TabIndex = 6;
			this.lblUserName.Text = GUIContext.ActiveLang.getString(Common.UserName);
			// 
			// txtPassword
			// 
			this.txtPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtPassword.Location = new System.Drawing.Point(192, 144);
			this.txtPassword.MaxLength = 25;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(192, 22);
			this.txtPassword.TabIndex = 9;
			this.txtPassword.Text = "";
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(32, 144);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(136, 24);
			this.lblPassword.TabIndex = 8;
			this.lblPassword.Text = GUIContext.ActiveLang.getString(Common.Password);
			// 
			// txtDomain
			// 
			this.txtDomain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDomain.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtDomain.Location = new System.Drawing.Point(192, 176);
			this.txtDomain.MaxLength = 50;
			this.txtDomain.Name = "txtDomain";
			this.txtDomain.Size = new System.Drawing.Size(192, 22);
			this.txtDomain.TabIndex = 11;
			this.txtDomain.Text = "";
			// 
			// lblDomain
			// 
			this.lblDomain.Location = new System.Drawing.Point(32, 176);
			this.lblDomain.Name = "lblDomain";
			this.lblDomain.Size = new System.Drawing.Size(136, 24);
			this.lblDomain.TabIndex = 10;
			this.lblDomain.Text = GUIContext.ActiveLang.getString(Common.Domain);
			// 
			// imgButtonCancel
			// 
			this.imgButtonCancel.AutoSize = false;
			this.imgButtonCancel.Caption = "&Cancel";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(312, 240);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = true;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 13;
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
			this.imgButtonOk.Location = new System.Drawing.Point(192, 240);
			this.imgButtonOk.Name = "imgButtonOk";
			this.imgButtonOk.ShowFocusRect = true;
			this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
			this.imgButtonOk.TabIndex = 12;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// FrmWLANMD5
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
			this.ClientSize = new System.Drawing.Size(424, 272);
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
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmWLANMD5";
			this.Text = "FrmWLANMD5";
			this.Load += new System.EventHandler(this.FrmWLANMD5_Load);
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
			this.ResumeLayout(false);

		}
		#endregion

		#region METHODS
		/// <summary>
		/// Method to Retrive Object Values into Components
		/// </summary>
		private void GetObjectValues()
		{
			// The property value is cast to WLANSecurityInfo; a missing property or a different
			// type throws, is logged, and leaves the designer's prompt default.
			try
			{
				//get the Wireless Specific Information of the profile
				WLANSecurityInfo objWlanSecurity = (WLANSecurityInfo) m_objProf.GetType().InvokeMember("SecurityInformation" , BindingFlags.GetProperty | BindingFlags.Instance  | BindingFlags.Public , null ,m_objProf , null );
				
				// Setting Checked raises CheckedChanged and so runs checkControls; in the
				// UseNewCreds branch that enables the fields before they are filled. Any mode
				// other than UseNewCreds ends in prompt mode.
				if(objWlanSecurity.AuthenticationDetails.CredentialsMode == Dot1XCredMode.Prompt)
					this.radbtnPromptUser.Checked = true;

				//if user credentials specified
				else if(objWlanSecurity.AuthenticationDetails.CredentialsMode == Dot1XCredMode.UseNewCreds)
				{
					//enable username and password
					this.radbtnUseSpecUser.Checked=true;

					//set username and password
					this.txtUserName.Text = ((WLANAuthenticationMD5)objWlanSecurity.AuthenticationDetails).UserCredentials.UserName;
					// The details are cast to WLANAuthenticationMD5 to reach the credentials; if
					// they are another type the cast throws after the radio button has already
					// switched.
					this.txtPassword.Text = ((WLANAuthenticationMD5)objWlanSecurity.AuthenticationDetails).UserCredentials.Password ;
					this.txtDomain.Text =((WLANAuthenticationMD5)objWlanSecurity.AuthenticationDetails).UserCredentials.Domain;
				}
				//by default
				else this.radbtnPromptUser.Checked = true; 
			}
			catch (Exception objEx)
			{
				// Errors are only logged; the form stays open with whatever was set before the
				// failure.
				GUIContext.AppBugsHandler.Log(objEx, "CyreZo");
			}
		}
		/// <summary>
		/// Method to Set Object Values from Components
		/// </summary>
		private void SetObjectValues()
		{
			try
			{
				//get the Wireless Specific Information of the profile
				WLANSecurityInfo objWlanSecurity = (WLANSecurityInfo) m_objProf.GetType().InvokeMember("SecurityInformation" , BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public , null ,m_objProf , null );

				//if user prompt mode prompt if 
				if(this.radbtnPromptUser.Checked)
				{
					// Prompt mode blanks the stored user name, password and domain, so earlier
					// credentials don't stay in the profile.
					objWlanSecurity.AuthenticationDetails.CredentialsMode = Dot1XCredMode.Prompt;
					((WLANAuthenticationMD5)objWlanSecurity.AuthenticationDetails).UserCredentials.UserName = "";
					((WLANAuthenticationMD5)objWlanSecurity.AuthenticationDetails).UserCredentials.Password = "";
					((WLANAuthenticationMD5)objWlanSecurity.AuthenticationDetails).UserCredentials.Domain ="";
				}
				else
					//if specified credentials then get the username and password
					if (this.radbtnUseSpecUser.Checked)
					{
						// Values are trimmed, so " bob " is stored as "bob"; IsValid has already
						// rejected an empty user name or password.
						objWlanSecurity.AuthenticationDetails.CredentialsMode = Dot1XCredMode.UseNewCreds;
						//get the User Creditinals....
						((WLANAuthenticationMD5)objWlanSecurity.AuthenticationDetails).UserCredentials.UserName =  this.txtUserName.Text.Trim();
						((WLANAuthenticationMD5)objWlanSecurity.AuthenticationDetails).UserCredentials.Password = this.txtPassword.Text.Trim();
						((WLANAuthenticationMD5)objWlanSecurity.AuthenticationDetails).UserCredentials.Domain = this.txtDomain.Text.Trim();	
					}
				
				//set the security information back into the profile
				m_objProf.GetType().InvokeMember("SecurityInformation" , BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public , null , m_objProf , new object[] {objWlanSecurity} );
				
			}
			catch (Exception objEx)
			{
				// Failures are only logged and nothing is returned, so imgButtonOk_Click still
				// sets OK and closes.
				GUIContext.AppBugsHandler.Log(objEx, "CyreZo");
			}
		}

		/// <summary>
		/// Method to check User Input Data
		/// </summary>
		/// <returns>
		/// True for Valid
		/// </returns>
		private bool IsValid()
		{
			bool isValid = true;

			// Only the specified-user mode needs input, and domain may stay empty; whitespace-only
			// text counts as empty because it is trimmed first.
			if(this.radbtnUseSpecUser.Checked)
				if(this.txtUserName.Text.Trim().Length ==0 || this.txtPassword.Text.Trim().Length  ==0)
				{	
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.EnterMandatoryProfDet), this, MessageBoxButtons.OK, MessageBoxIcon.Error);
					//set the focus to the user name...
					this.txtUserName.Focus();
					isValid = false;
				}
			
			return isValid;
		}
		/// <summary>
		/// Method to enable or disable controls
		/// </summary>
		private void checkControls()
		{
			// The fields follow the specified-user option: they are enabled when it is checked and
			// disabled otherwise.
			this.txtDomain.Enabled=this.txtPassword.Enabled=this.txtUserName.Enabled = this.radbtnUseSpecUser.Checked;

			//if prompt user is checked
			if(this.radbtnPromptUser.Checked)
			{
				// Switching to prompt discards typed text, so choosing the specified-user option
				// again starts with empty fields.
				this.txtDomain.Clear();
				this.txtUserName.Clear();
				this.txtPassword.Clear();
			}
		}
		#endregion

		#region EVENTS
		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			//if valid data then set into the profile object
			if(this.IsValid())
			{
				this.SetObjectValues();
				// OK is set only after IsValid passes and the save has run, so the caller can tell
				// from the result that values were written.
				this.DialogResult =DialogResult.OK;
				this.Close();
			}
		}
		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult =DialogResult.Cancel;
			this.Close();
		}
		/// <summary>
		/// User changed the radiobutton
		/// </summary>
		private void radbtnPromptUser_CheckedChanged(object sender, System.EventArgs e)
		{
			// Both radio handlers call checkControls; its result depends only on the current
			// checked states, so running it for each button in a switch gives the same end state.
			this.checkControls();
		}
		/// <summary>
		/// uer loaded the form..
		/// </summary>
		private void FrmWLANMD5_Load(object sender, System.EventArgs e)
		{
			// This runs after the constructor, so the localized texts and disabled fields are in
			// place before the profile values are filled in.
			this.GetObjectValues();
		}		

		private void radbtnUseSpecUser_CheckedChanged(object sender, System.EventArgs e)
		{
			this.checkControls();
		}
		#endregion
	}
}
