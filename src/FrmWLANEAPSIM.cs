/*
 * Presents a small dialog for editing the EAP-SIM user identity stored in a profile's security
 * information. When the form loads, the current identity is read from the profile into a checkbox
 * and a text box. OK validates the input, writes the identity back and closes with
 * DialogResult.OK. Cancel, or closing the window, leaves the profile untouched and the result at
 * Cancel. The profile is reached only through reflection on a public SecurityInformation property,
 * whose authentication details must be an EAP-SIM object for reads and writes to succeed.
 */
namespace CyreZo
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Reflection;


	/// <summary>
    /// Summary description for FrmWLANEAPSIM.
	/// </summary>
    public class FrmWLANEAPSIM : CyreZo.RoundForm
	{
        private CyreZo.ImgButton imgButtonCancel;
        private CyreZo.ImgButton imgButtonOk;
        private CyreZo.ZMCheckBox chkUserIdentity;
        private CyreZo.ZMTextBox txtUserIdentity;
        private CyreZo.ZMLabel lblUserIdentity;
        /// <summary>
        /// Profile whose security information is read when the form loads and written back when OK
        /// is accepted.
        /// </summary>
        private Profile m_objProf;
        private UserAction m_enAction;
        
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public FrmWLANEAPSIM(Profile objProf, UserAction enAction)
		{
            
            InitializeComponent();
            this.m_objProf = objProf;
            m_enAction = enAction;

            // Preset so that closing the window any way other than through OK reports Cancel to
            // the caller.
            this.DialogResult = DialogResult.Cancel;
            this.Text = GUIContext.ActiveLang.getString(Common.EAPSIM);

            // Initialize the environment
            GUIFuncLib.initDialogImages(this, true, "Security and Authentication", 50, this.Height - 65);

            // Initialize the language strings
            imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Ok);
            imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Cancel);

            // Initialize the Display
            GUIFuncLib.initImgButton28(imgButtonOk);
            GUIFuncLib.initImgButton28(imgButtonCancel);
            
            this.chkUserIdentity.Font = this.lblUserIdentity.Font = GUIContext.ActiveSkin.FONTS_DATA;
            this.txtUserIdentity.Font = GUIContext.ActiveSkin.FONTS_DATA;

            this.chkUserIdentity.Text = GUIContext.ActiveLang.getString(Common.SpecEAPSIMUserId);
            this.lblUserIdentity.Text = GUIContext.ActiveLang.getString(Common.UserIdentity);
            
            // Initialize default values
            this.txtUserIdentity.Enabled = this.chkUserIdentity.Checked = false;
            // Default template shown in the disabled box; the Load handler later replaces it with
            // the profile's stored identity.
            this.txtUserIdentity.Text = "1{imsi}@mmc{mnc}.mcc{mcc}.owlan.org";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
            this.imgButtonCancel = new CyreZo.ImgButton();
            this.imgButtonOk = new CyreZo.ImgButton();
            this.chkUserIdentity = new CyreZo.ZMCheckBox();
            this.txtUserIdentity = new CyreZo.ZMTextBox();
            this.lblUserIdentity = new CyreZo.ZMLabel();
            
            this.SuspendLayout();
            
            // imgButtonCancel
            this.imgButtonCancel.AutoSize = false;
            this.imgButtonCancel.Caption = "&Cancel";
            this.imgButtonCancel.CaptionAtBottom = false;
            this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.imgButtonCancel.ImageOff = null;
            this.imgButtonCancel.ImageOn = null;
            this.imgButtonCancel.Location = new System.Drawing.Point(304, 152);
            this.imgButtonCancel.Name = "imgButtonCancel";
            this.imgButtonCancel.ShowFocusRect = true;
            this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
            this.imgButtonCancel.TabIndex = 10;
            this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
            
            // imgButtonOk
            this.imgButtonOk.AutoSize = false;
            this.imgButtonOk.Caption = "&OK";
            this.imgButtonOk.CaptionAtBottom = false;
            this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.imgButtonOk.ImageOff = null;
            this.imgButtonOk.ImageOn = null;
            this.imgButtonOk.Location = new System.Drawing.Point(192, 152);
            this.imgButtonOk.Name = "imgButtonOk";
            this.imgButtonOk.ShowFocusRect = true;
            this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
            this.imgButtonOk.TabIndex = 9;
            this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);

            this.chkUserIdentity.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkUserIdentity.Location = new System.Drawing.Point(36, 40);
            this.chkUserIdentity.Name = "chkUserIdentity";
            this.chkUserIdentity.Size = new System.Drawing.Size(344, 24);
            this.chkUserIdentity.TabIndex = 11;
            this.chkUserIdentity.Text = GUIFuncLib.ActiveLang.getString(Common.SpecEAPSIMUserId);
            this.chkUserIdentity.CheckedChanged += new System.EventHandler(this.chkUserIdentity_CheckedChanged);

            this.txtUserIdentity.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtUserIdentity.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtUserIdentity.Location = new System.Drawing.Point(192, 80);
            this.txtUserIdentity.MaxLength = 50;
            this.txtUserIdentity.Name = "txtUserIdentity";
            this.txtUserIdentity.Size = new System.Drawing.Size(192, 22);
            this.txtUserIdentity.TabIndex = 13;
            this.txtUserIdentity.Text = "";

            this.lblUserIdentity.Location = new System.Drawing.Point(32, 80);
            this.lblUserIdentity.Name = "lblUserIdentity";
            this.lblUserIdentity.Size = new System.Drawing.Size(152, 24);
            this.lblUserIdentity.TabIndex = 12;
            this.lblUserIdentity.Text = GUIContext.ActiveLang.getString(Common.UserIdentity);
            
            // FrmWLANEAPSIM
            this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
            this.ClientSize = new System.Drawing.Size(416, 184);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.txtUserIdentity, 
                                                                        this.lblUserIdentity, 
                                                                        this.chkUserIdentity,
                                                                        this.imgButtonCancel, 
                                                                        this.imgButtonOk});
            this.DockPadding.Top = 22;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FrmWLANEAPSIM";
            this.Text = "FrmWLANEAPSIM";
            this.Load += new System.EventHandler(this.FrmWLANEAPSIM_Load);

            this.Controls.SetChildIndex(this.imgButtonOk, 0);
            this.Controls.SetChildIndex(this.imgButtonCancel, 0);
            this.Controls.SetChildIndex(this.chkUserIdentity, 0);
            this.Controls.SetChildIndex(this.lblUserIdentity, 0);
            this.Controls.SetChildIndex(this.txtUserIdentity, 0);
            
            this.ResumeLayout(false);
        }
    #endregion

        private void GetObjectValues()
        {
            try
            {

                // Reads the SecurityInformation property by name through reflection, so the
                // profile object only needs a public instance property of that name returning a
                // WLANSecurityInfo.
                WLANSecurityInfo objWLANSecInfo = (WLANSecurityInfo)m_objProf.GetType().InvokeMember(
                                                    "SecurityInformation",
                                                     BindingFlags.GetProperty | BindingFlags.Public |
                                                     BindingFlags.Instance, null, m_objProf, null);
                // Checked is set before Text because changing Checked raises CheckedChanged, which
                // would clear the box or put the default template in it. The stored identity must
                // therefore be written afterwards. An empty stored identity leaves the box
                // unchecked and empty.
                this.chkUserIdentity.Checked = ((WLANAuthenticationEAPSIM)objWLANSecInfo.AuthenticationDetails).UserIdentity.Length > 0;
                this.txtUserIdentity.Text = ((WLANAuthenticationEAPSIM)objWLANSecInfo.AuthenticationDetails).UserIdentity;
            }
            catch (Exception ex)
            {
                // A missing property or authentication details of another type end up here; the
                // error is logged and the controls keep their defaults.
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }		
        }

        private void SetObjectValues()
        {
            try
            {

                // Fetches the same security object, updates its identity, then assigns it back
                // through the property setter so the profile sees the change.
                WLANSecurityInfo objWLANSecInfo = (WLANSecurityInfo)m_objProf.GetType().InvokeMember(
                                                    "SecurityInformation",
                                                     BindingFlags.GetProperty | BindingFlags.Public |
                                                     BindingFlags.Instance, null, m_objProf, null);
                // Unchecked means no explicit identity and is stored as an empty string; a checked
                // value is stored trimmed, so " a@b " becomes "a@b".
                if (this.chkUserIdentity.Checked)
                    ((WLANAuthenticationEAPSIM)objWLANSecInfo.AuthenticationDetails).UserIdentity = txtUserIdentity.Text.Trim();
                else
                    ((WLANAuthenticationEAPSIM)objWLANSecInfo.AuthenticationDetails).UserIdentity = "";

                m_objProf.GetType().InvokeMember("SecurityInformation",
                                                BindingFlags.SetProperty | BindingFlags.Public | BindingFlags.Instance,
                                                null, m_objProf, new object[] {objWLANSecInfo });


            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the OK handler still closes the dialog
                // with OK.
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private bool IsValid()
        {
            bool bIsValid = true;

            // Fails only when the checkbox is ticked and the box holds nothing but whitespace. In
            // that case it shows an error and moves focus to the box.
            if (this.chkUserIdentity.Checked && txtUserIdentity.Text.Trim().Length == 0)
            {
                DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.EnterMandatoryProfDet), this, MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtUserIdentity.Focus();
                bIsValid = false;
            }
                        
            return bIsValid;
        }

        private void imgButtonOk_Click(object sender, EventArgs e)
        {
            if (IsValid())
            {
                // Runs only after validation passes, so an empty identity is never saved while the
                // checkbox is ticked.
                SetObjectValues();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void imgButtonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void chkUserIdentity_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the text box editable only while the checkbox is ticked. Unticking discards
            // the typed text, and ticking again restores the default template rather than any
            // earlier entry.
            this.txtUserIdentity.Enabled = this.chkUserIdentity.Checked;

            if (!this.chkUserIdentity.Checked)
                this.txtUserIdentity.Clear();
            else
                this.txtUserIdentity.Text = "1{imsi}@mmc{mnc}.mcc{mcc}.owlan.org";
                
        }

        private void FrmWLANEAPSIM_Load(object sender, EventArgs e)
        {
            // Fills the controls from the profile once the form loads, overriding the defaults set
            // in the constructor.
            GetObjectValues();       
        }
	}
}
