/*
 * Asks the user to confirm an account-related redirect through an OK button and a Cancel button,
 * and reports the choice through DialogResult. The constructor sets the result to Cancel first, so
 * closing the window without clicking a button reports Cancel. It then styles the dialog and
 * replaces the designer's message and button captions with localized strings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace CyreZo
{
	public class FrmiPassRedirectDlg : RoundForm
	{
		private ImgButton imgButtonCancel;
		private System.Windows.Forms.Label lblMessage;
		private ImgButton imgButtonOK;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmiPassRedirectDlg()
		{
			InitializeComponent();

			DialogResult = DialogResult.Cancel;

			this.BackColor = Color.White;
			GUIFuncLib.initDialogImages(this, true,"",50, this.Height-65);

			lblMessage.Font=GUIFuncLib.ActiveSkin.FONTS_DATA;
			// Joins two localized strings with a newline, replacing the single string set in
			// InitializeComponent.
			lblMessage.Text = GUIFuncLib.ActiveLang.getString(Common.Label_MustHaveIPassAccount)+Environment.NewLine+
				GUIFuncLib.ActiveLang.getString(Common.Label_ConnectToDialupByIPass);

			imgButtonOK.Caption=GUIContext.ActiveLang.getString(Common.TakeMeToIpass);
			GUIFuncLib.initImgButtonLong(imgButtonOK);
			imgButtonCancel.Caption=GUIContext.ActiveLang.getString(Common.Cancel);
			GUIFuncLib.initImgButton28(imgButtonCancel);

			CenterToParent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.imgButtonCancel = new ImgButton();
			this.lblMessage = new System.Windows.Forms.Label();
			this.imgButtonOK = new ImgButton();
			this.SuspendLayout();
			// 
			// imgButtonCancel
			// 
			this.imgButtonCancel.AutoSize = false;
			this.imgButtonCancel.Caption = "Cancel";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(289, 104);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = false;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 28);
			this.imgButtonCancel.TabIndex = 18;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// lblMessage
			// 
			this.lblMessage.ForeColor = System.Drawing.Color.Navy;
			this.lblMessage.Location = new System.Drawing.Point(72, 32);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(272, 40);
			this.lblMessage.TabIndex = 16;
			this.lblMessage.Text = GUIFuncLib.ActiveLang.getString(Common.Label_MustHaveAnIPassAccount);
			// 
			// imgButtonOK
			// 
			this.imgButtonOK.AutoSize = false;
			this.imgButtonOK.Caption = "OK";
			this.imgButtonOK.CaptionAtBottom = false;
			this.imgButtonOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonOK.ImageOff = null;
			this.imgButtonOK.ImageOn = null;
			this.imgButtonOK.Location = new System.Drawing.Point(25, 104);
			this.imgButtonOK.Name = "imgButtonOK";
			this.imgButtonOK.ShowFocusRect = false;
			this.imgButtonOK.Size = new System.Drawing.Size(250, 28);
			this.imgButtonOK.TabIndex = 19;
			this.imgButtonOK.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// FrmiPassRedirectDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(394, 152);
			this.Controls.Add(this.imgButtonOK);
			this.Controls.Add(this.imgButtonCancel);
			this.Controls.Add(this.lblMessage);
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "FrmiPassRedirectDlg";
			this.ShowInTaskbar = false;
			this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_iPassAccountNeeded);
			this.Load += new System.EventHandler(this.FrmiPassRedirectDlg_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult before Close lets a caller using ShowDialog read which button
			// was chosen.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void FrmiPassRedirectDlg_Load(object sender, System.EventArgs e)
		{
		
		}
	}
}
