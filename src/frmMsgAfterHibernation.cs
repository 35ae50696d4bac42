/*
 * Shows a dialog after hibernation that asks whether to stay disconnected, the default, or resume
 * the previous connection. It passes the choice to the main form and then closes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CyreZo
{
	/// <summary>
	/// Summary description for frmMsgAfterHibernation.
	/// </summary>
	public class frmMsgAfterHibernation : RoundForm
	{
      
        private Label lblTopLabel;
        private RadioButton optDoNotConnect;
        private RadioButton optResumeConnection;
        private ImgButton imgButtonOk;
        bool isshown = false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        
        public frmMsgAfterHibernation()
        {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // These run after InitializeComponent, which sets Text to the form name and sets the
            // size that Height - 65 depends on.
            this.Text = "VALDAVIO Mobility Client";
            GUIFuncLib.initDialogImages(this, true , "", 50, this.Height - 65);
            GUIFuncLib.initImgButton28(imgButtonOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            

        }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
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
            this.lblTopLabel = new System.Windows.Forms.Label();
            this.optDoNotConnect = new System.Windows.Forms.RadioButton();
            this.optResumeConnection = new System.Windows.Forms.RadioButton();
            this.imgButtonOk = new ImgButton();

            this.SuspendLayout();
            // 
            // lblTopLabel
            // 
            this.lblTopLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblTopLabel.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblTopLabel.Location = new System.Drawing.Point(16, 51);
            this.lblTopLabel.Name = "lblTopLabel";
            this.lblTopLabel.Size = new System.Drawing.Size(416, 32);
            this.lblTopLabel.TabIndex = 4;
            this.lblTopLabel.Text = "Application is resuming after hibernation. \r\nPlease select....";

            this.optDoNotConnect.Checked = true;
            this.optDoNotConnect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.optDoNotConnect.Font = new System.Drawing.Font("Verdana", 8.75F);
            this.optDoNotConnect.Location = new System.Drawing.Point(24, 91);
            this.optDoNotConnect.Name = "optDoNotConnect";
            this.optDoNotConnect.Size = new System.Drawing.Size(352, 32);
            this.optDoNotConnect.TabIndex = 5;
            this.optDoNotConnect.TabStop = true;
            this.optDoNotConnect.Text = "&Do Not Connect";
            // 
            // optResumeConnection
            // 
            this.optResumeConnection.Checked = false;
            this.optResumeConnection.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.optResumeConnection.Font = new System.Drawing.Font("Verdana", 8.75F);
            this.optResumeConnection.Location = new System.Drawing.Point(24, 128);
            this.optResumeConnection.Name = "optDoNotConnect";
            this.optResumeConnection.Size = new System.Drawing.Size(352, 32);
            this.optResumeConnection.TabIndex = 6;
            this.optResumeConnection.TabStop = true;
            this.optResumeConnection.Text = "&Resume the previous connection";
            
            // 
            // imgButtonOk
            // 
            this.imgButtonOk.Location = new System.Drawing.Point(256, 185);
            this.imgButtonOk.AutoSize = false;
            this.imgButtonOk.Caption = "&OK";
            this.imgButtonOk.CaptionAtBottom = false;
            this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.imgButtonOk.ImageOff = null;
            this.imgButtonOk.ImageOn = null;
            this.imgButtonOk.Name = "imgButtonOk";
            this.imgButtonOk.ShowFocusRect = true;
            this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
            this.imgButtonOk.TabIndex = 16;
            this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
            // 
            // frmMsgAfterHibernation
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(376, 216);
            this.Controls.Add(this.imgButtonOk);
            this.Controls.Add(this.optResumeConnection);
            this.Controls.Add(this.optDoNotConnect);
            this.Controls.Add(this.lblTopLabel);
            this.DockPadding.Top = 22;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmMsgAfterHibernation";
            this.Text = "frmMsgAfterHibernation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Icon = GUIContext.ActiveSkin.IMAGES_ICON;

            this.Controls.SetChildIndex(this.lblTopLabel, 0);
            this.Controls.SetChildIndex(this.optDoNotConnect, 0);
            this.Controls.SetChildIndex(this.optResumeConnection, 0);
            this.Controls.SetChildIndex(this.imgButtonOk, 0);
            

            this.ResumeLayout(false);
        }
		#endregion

        /// <summary>
        /// Records that the connection choice was shown. Resuming sets ResumeConnection on the main
        /// form; otherwise the main form's controls are enabled again. Connectivity options, when
        /// present, are re-enabled either way before the dialog closes.
        /// </summary>
        private void imgButtonOk_Click(object sender, EventArgs e)
        {
            GUIContext.Instance.MainForm.IsConnectionOptionShown = true;

            if (optResumeConnection.Checked)
                 GUIContext.Instance.MainForm.ResumeConnection  = true;

            else
                 GUIContext.Instance.MainForm.enableDisableFormControls(true);

            if (GUIContext.Instance.MainForm.ConnectivityOptions != null)
                GUIContext.Instance.MainForm.ConnectivityOptions.EnableConnctivityOption(true);
            this.Close();
        }
    }
}
