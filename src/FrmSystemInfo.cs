/*
 * Shows the machine name, operating system, CLR version and user with domain, each under a
 * localized label, in a multiline text box filled once in the constructor. Edits are blocked by
 * the key handlers and by an empty context menu.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyreZo
{
	public class FrmSystemInfo : RoundForm
	{
		public ZMTextBox txtErrorString;
		private ImgButton imgButtonClose;
		private System.ComponentModel.Container components = null;

		public FrmSystemInfo()
		{
			System.Text.StringBuilder errorString = new System.Text.StringBuilder();

			InitializeComponent();
			GUIFuncLib.initDialogImages((RoundForm)this,false);
			
			imgButtonClose.Caption = "&" + GUIContext.ActiveLang.getString(Common.SendSMS_Close);
			GUIFuncLib.initImgButton28(imgButtonClose);
			this.Text = GUIContext.ActiveLang.getString(Common.System_Info);
			
			// Get machine name.
			errorString.Append(GUIContext.ActiveLang.getString(Common.MachineName) + ": ").Append(Environment.MachineName).Append("\r\n");

			// Get OS info.
			errorString.Append(GUIContext.ActiveLang.getString(Common.OperatingSystem) + ": ").Append(Environment.OSVersion).Append("\r\n");

			// Get CLR version.
			errorString.Append(GUIContext.ActiveLang.getString(Common.NetCLRVer) + ": ").Append(Environment.Version).Append("\r\n");

			// Get user info.
			errorString.Append(GUIContext.ActiveLang.getString(Common.User_Domain) + ": ").Append(Environment.UserName).Append("/").Append(Environment.UserDomainName).Append("\r\n");

			txtErrorString.Text = errorString.ToString();
			
			// Leaves the caret at the start with nothing selected.
			txtErrorString.Select(0,0);
			
		}	

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region "Windows Form Designer generated code"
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
			System.Windows.Forms.ContextMenu c = new ContextMenu();
			this.txtErrorString.ContextMenu = c;
			// 
			// imgButtonClose
			// 
			this.imgButtonClose.Caption = "";
			this.imgButtonClose.CaptionAtBottom = false;
			this.imgButtonClose.ImageOff = null;
			this.imgButtonClose.ImageOn = null;
			this.imgButtonClose.Location = new System.Drawing.Point(464, 284);
			this.imgButtonClose.Name = "imgButtonClose";
			this.imgButtonClose.ShowFocusRect = false;
			this.imgButtonClose.Size = new System.Drawing.Size(80, 24);
			this.imgButtonClose.TabIndex = 23;
			this.imgButtonClose.Click += new System.EventHandler(this.imgButtonClose_Click);
			// 
			// FrmSystemInfo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(584, 320);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.imgButtonClose,
																		  this.txtErrorString});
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
			this.Close();
		}
		/// <summary>
		/// Marking every key press handled stops typed characters from reaching the text.
		/// </summary>
		private void txtErrorString_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// Also swallows key-down, so keys such as Delete and paste shortcuts have no effect
		/// either.
		/// </summary>
		private void txtErrorString_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			e.Handled = true;
		}

	}
	
	
}
