/*
 * Shows the localized end user licence terms in a multiline text box and closes when the button is
 * clicked. The constructor builds the controls, applies the shared dialog images, then swaps in
 * the localized captions and text. The key handlers and the empty context menu keep the user from
 * editing the terms.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace CyreZo
{
	/// <summary>
	/// Dialog that shows the end user licence terms.
	/// </summary>
    public class FrmLicenceAgreement : RoundForm
	{
		public ZMTextBox txtErrorString;
		private ImgButton imgButtonClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmLicenceAgreement()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Runs after InitializeComponent because it needs the controls to exist.
			GUIFuncLib.initDialogImages(this, false);

			// The leading "&" makes the first letter of the caption the button's Alt access key.
			imgButtonClose.Caption = "&" + GUIContext.ActiveLang.getString(Common.SendSMS_Close);

			GUIFuncLib.initImgButton28(imgButtonClose);

			this.Text = GUIContext.ActiveLang.getString(Common.End_User_Licence);
			this.txtErrorString.Text = GUIContext.ActiveLang.getString(Common.LicenseTerms);
			// Puts the caret at the start so no text shows as selected.
			this.txtErrorString.Select(0,0);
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
            this.txtErrorString = new ZMTextBox();
            this.imgButtonClose = new ImgButton();
            this.SuspendLayout();
            // 
            // txtErrorString
            // 
            this.txtErrorString.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtErrorString.Location = new System.Drawing.Point(13, 26);
            this.txtErrorString.Multiline = true;
            this.txtErrorString.Name = "txtErrorString";
            this.txtErrorString.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtErrorString.Size = new System.Drawing.Size(555, 238);
            this.txtErrorString.TabIndex = 0;
            this.txtErrorString.Text = "";
            this.txtErrorString.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtErrorString_KeyPress);
            this.txtErrorString.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtErrorString_KeyDown);
            this.txtErrorString.ContextMenu = new System.Windows.Forms.ContextMenu();
            // 
            // imgButtonClose
            // 
            this.imgButtonClose.Caption = "";
            this.imgButtonClose.CaptionAtBottom = false;
            this.imgButtonClose.Cursor = System.Windows.Forms.Cursors.Default;
            this.imgButtonClose.Enabled = true;
            this.imgButtonClose.ImageOff = null;
            this.imgButtonClose.ImageOn = null;
            this.imgButtonClose.Location = new System.Drawing.Point(464, 284);
            this.imgButtonClose.Name = "imgButtonClose";
            this.imgButtonClose.ShowFocusRect = false;
            this.imgButtonClose.Size = new System.Drawing.Size(80, 24);
            this.imgButtonClose.TabIndex = 23;
            this.imgButtonClose.Click += new System.EventHandler(this.imgButtonClose_Click);
            // 
            // FrmLicenceAgreement
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(584, 320);
            this.Controls.Add(this.imgButtonClose);
            this.Controls.Add(this.txtErrorString);
            this.DockPadding.Top = 24;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FrmLicenceAgreement";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FrmLicenceAgreement";
            this.Controls.SetChildIndex(this.txtErrorString, 0);
            this.Controls.SetChildIndex(this.imgButtonClose, 0);
            this.ResumeLayout(false);

        }
		#endregion

		private void imgButtonClose_Click(object sender, System.EventArgs e)
		{
            Close();
		}

        private void txtErrorString_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Marking the key press handled stops typed characters from being inserted.
            e.Handled = true;
        }

        private void txtErrorString_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Stops keys that never raise KeyPress from being processed by the text box.
            e.Handled = true; ;
        }
	}
}
