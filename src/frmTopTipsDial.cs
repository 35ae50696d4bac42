/*
 * A modal tip dialog tells the user they appear to have limited connectivity and offers a way to
 * the Support page. It also has a checkbox to stop the tip from showing again. The caller string
 * given to the constructor decides which flag under the current user's Software\CyreZo registry
 * key is set to FALSE when that box is checked. Both buttons and the form's Closing handler go
 * through savePref. isBtnPress stops the preference from being saved twice when a button closes
 * the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CyreZo
{
	public class frmTopTipsDial : RoundForm
	{
		//----------------------------------------------------------------------------------
		// Lets us know which branch of code was used to open this dialog
		//----------------------------------------------------------------------------------
		private string invoker = null;

		//----------------------------------------------------------------------------------
		// personal
		//----------------------------------------------------------------------------------
		private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.CheckBox chkDontShow;
        private ImgButton imgButtonOk;
		private System.Windows.Forms.Label lblTip;
		private ImgButton imgButtonCancel;
        private System.ComponentModel.Container components = null;


		/// <summary>
		/// Each button handler sets this before calling Close, so the Closing handler does not call
		/// savePref a second time.
		/// </summary>
		private bool isBtnPress;

        public frmTopTipsDial(string caller)
        {
			invoker = caller;
            InitializeComponent();
            // This default means that closing the window without either button reports Cancel to
            // the caller.
            DialogResult = DialogResult.Cancel;
            isBtnPress = false;
            GUIFuncLib.initDialogImages(this, true, "", 50, this.Height - 65);
            
            this.BackColor = Color.White;
            lblTip.Font = GUIFuncLib.ActiveSkin.FONTS_DATA;
            lblMessage.Font = GUIFuncLib.ActiveSkin.FONTS_DATA;
            chkDontShow.Font = GUIFuncLib.ActiveSkin.FONTS_DATA;
            
            // imgButtonCancel carries the Ok caption and imgButtonOk carries the TakeMeThere
            // caption, so only the TakeMeThere choice returns DialogResult.OK.
            imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Ok);
			imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.TakeMeThere);

            GUIFuncLib.initImgButton28(this.imgButtonOk);
            GUIFuncLib.initImgButton28(this.imgButtonCancel);
            this.Icon = GUIFuncLib.ActiveSkin.ICON_MESSAGE_STAR;

            // This replaces the localized text set in InitializeComponent with a fixed English
            // message.
            lblMessage.Text = "You appear to have limited connectivity options" + Environment.NewLine
				+ "Use the Support page to submit feedback to us " + Environment.NewLine
				+ "about your current location so we can work to " + Environment.NewLine
				+ "improve the connectivity in this area.";
            CenterToParent();
        }
        protected override void Dispose( bool disposing )
        {
            if( disposing )
                {
                    if( components != null )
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmTopTipsDial));
			this.imgButtonOk = new ImgButton();
			this.lblMessage = new System.Windows.Forms.Label();
			this.lblTip = new System.Windows.Forms.Label();
			this.chkDontShow = new System.Windows.Forms.CheckBox();
			this.imgButtonCancel = new ImgButton();
			this.SuspendLayout();
			// 
			// imgButtonOk
			// 
			this.imgButtonOk.AutoSize = false;
			this.imgButtonOk.Caption = "";
			this.imgButtonOk.CaptionAtBottom = false;
			this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonOk.ImageOff = null;
			this.imgButtonOk.ImageOn = null;
			this.imgButtonOk.Location = new System.Drawing.Point(296, 160);
			this.imgButtonOk.Name = "imgButtonOk";
			this.imgButtonOk.ShowFocusRect = false;
			this.imgButtonOk.Size = new System.Drawing.Size(104, 24);
			this.imgButtonOk.TabIndex = 14;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// lblMessage
			// 
			this.lblMessage.ForeColor = System.Drawing.Color.Navy;
			this.lblMessage.Location = new System.Drawing.Point(64, 24);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(328, 96);
			this.lblMessage.TabIndex = 1;
			this.lblMessage.Text = GUIContext.ActiveLang.getString(Common.Label_LimitedConnectivityOptions);
			// 
			// lblTip
			// 
			this.lblTip.Location = new System.Drawing.Point(16, 24);
			this.lblTip.Name = "lblTip";
			this.lblTip.Size = new System.Drawing.Size(40, 23);
			this.lblTip.TabIndex = 2;
			this.lblTip.Text = GUIContext.ActiveLang.getString(Common.Label_Tip) + ":";
			// 
			// chkDontShow
			// 
			this.chkDontShow.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkDontShow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkDontShow.Location = new System.Drawing.Point(16, 136);
			this.chkDontShow.Name = "chkDontShow";
			this.chkDontShow.Size = new System.Drawing.Size(168, 24);
			this.chkDontShow.TabIndex = 3;
			this.chkDontShow.Text = GUIFuncLib.ActiveLang.getString(Common.Label_DontShowTipAgain);
			// 
			// imgButtonCancel
			// 
			this.imgButtonCancel.AutoSize = false;
			this.imgButtonCancel.Caption = "";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(200, 160);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = false;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 15;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// frmTopTipsDial
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 192);
			this.Controls.Add(this.imgButtonCancel);
			this.Controls.Add(this.chkDontShow);
			this.Controls.Add(this.lblTip);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.imgButtonOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "frmTopTipsDial";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = GUIContext.ActiveLang.getString(Common.GUI_FormTitle_SupportToolTip);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmTopTipsDial_Closing);
			this.ResumeLayout(false);

		}
		#endregion



		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			try
			{
                // The flag must be set before Close, because Close raises the Closing event, and
                // that handler checks it.
                isBtnPress = true;
                savePref();
                DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception exp) {GUIFuncLib.ActiveBugsHandler.Log(exp, "CyreZo");}
		}


		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
                isBtnPress = true;
                savePref();
				DialogResult = DialogResult.Cancel;
				this.Close();
			}
			catch (Exception exp) {GUIFuncLib.ActiveBugsHandler.Log(exp, "CyreZo");}

		}

        private void frmTopTipsDial_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // This covers closes that do not come from a button, such as the title-bar close
                // box, so the checkbox choice is still kept.
                if (!isBtnPress) savePref();
            }
            catch (Exception exp) { GUIFuncLib.ActiveBugsHandler.Log(exp, "CyreZo"); }
        }

        private void savePref()
        {
            try
            {
                // Nothing is written when the box is unchecked, or when invoker is anything other
                // than LowSignal or NoSignal, including null. For example, caller "NoSignal" with
                // the box checked sets ShowDialTips to FALSE.
                if (chkDontShow.Checked)
					if (invoker == "LowSignal")
						GUIContext.Instance.SetRegistryKey(Registry.CurrentUser, @"Software\CyreZo", "ShowLowSignalTip", "FALSE");
					else if (invoker == "NoSignal")
						GUIContext.Instance.SetRegistryKey(Registry.CurrentUser, @"Software\CyreZo", "ShowDialTips", "FALSE");
            }
            catch (Exception exp) { GUIFuncLib.ActiveBugsHandler.Log(exp, "CyreZo"); }
        }
    }
}
