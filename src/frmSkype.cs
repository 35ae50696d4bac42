// The VoIP window of the main window (an MDI client, opened by ShowSkype when Skype is installed): calls a
// Skype name or phone number through the Skype program named in HKCU\Software\Skype\Phone\SkypePath,
// or just starts Skype when nothing is entered.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CyreZo
{
	public class frmSkype : MDIClientForm
	{
		private flexInfoArcPanel flexPanelVoIP;
		private ZMLabel lblCallTo;
		private ZMTextBox txtCallTo;
		private ImgButton imgButtonCall;

		private System.ComponentModel.Container components = null;

		public frmSkype()
		{
			InitializeComponent();

			this.BackColor = GUIFuncLib.ActiveSkin.COLORS_FILL_NEW_PANEL_BACKGROUND;
			this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_VoIP);

			flexPanelVoIP.Curvature = 10;
			flexPanelVoIP.BackColor = Color.White;
			flexPanelVoIP.BorderColor = flexPanelVoIP.HeaderBackColor = flexPanelVoIP.HeaderBorderColor =
				GUIFuncLib.ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;
			// Runs after the title is localized, so the panel header repeats the localized title
			// rather than the designer text.
			flexPanelVoIP.HeaderCaptionText = this.Text;
			flexPanelVoIP.Font = GUIFuncLib.ActiveSkin.FONTS_CAPTION_BOLD;

			lblCallTo.Text = GUIContext.ActiveLang.getString(Common.PhoneNumber);
			lblCallTo.Font = txtCallTo.Font = GUIFuncLib.ActiveSkin.FONTS_DATA;
			imgButtonCall.Caption = GUIContext.ActiveLang.getString(Common.Label_Call);
			GUIFuncLib.initImgButton28(imgButtonCall);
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
			this.flexPanelVoIP = new flexInfoArcPanel();
			this.lblCallTo = new ZMLabel();
			this.txtCallTo = new ZMTextBox();
			this.imgButtonCall = new ImgButton();
			this.flexPanelVoIP.SuspendLayout();
			this.SuspendLayout();
			// 
			// flexPanelVoIP
			// 
			this.flexPanelVoIP.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.flexPanelVoIP.BorderWidth = 1F;
			this.flexPanelVoIP.Controls.Add(this.lblCallTo);
			this.flexPanelVoIP.Controls.Add(this.txtCallTo);
			this.flexPanelVoIP.Controls.Add(this.imgButtonCall);
			this.flexPanelVoIP.HeaderCaptionImage = null;
			this.flexPanelVoIP.Location = new System.Drawing.Point(8, 8);
			this.flexPanelVoIP.Name = "flexPanelVoIP";
			this.flexPanelVoIP.ShowHeader = true;
			this.flexPanelVoIP.Size = new System.Drawing.Size(720, 336);
			this.flexPanelVoIP.TabIndex = 0;
			// 
			// lblCallTo
			// 
			this.lblCallTo.Location = new System.Drawing.Point(24, 56);
			this.lblCallTo.Name = "lblCallTo";
			this.lblCallTo.Size = new System.Drawing.Size(160, 24);
			this.lblCallTo.TabIndex = 0;
			// 
			// txtCallTo
			// 
			this.txtCallTo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtCallTo.Location = new System.Drawing.Point(192, 56);
			this.txtCallTo.MaxLength = 100;
			this.txtCallTo.Name = "txtCallTo";
			this.txtCallTo.Size = new System.Drawing.Size(240, 22);
			this.txtCallTo.TabIndex = 1;
			this.txtCallTo.Text = "";
			// 
			// imgButtonCall
			// 
			this.imgButtonCall.AutoSize = false;
			this.imgButtonCall.Caption = "Call";
			this.imgButtonCall.CaptionAtBottom = false;
			this.imgButtonCall.ImageOff = null;
			this.imgButtonCall.ImageOn = null;
			this.imgButtonCall.Location = new System.Drawing.Point(448, 55);
			this.imgButtonCall.Name = "imgButtonCall";
			this.imgButtonCall.ShowFocusRect = true;
			this.imgButtonCall.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCall.TabIndex = 2;
			this.imgButtonCall.Click += new System.EventHandler(this.imgButtonCall_Click);
			// 
			// frmSkype
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(736, 352);
			this.Controls.Add(this.flexPanelVoIP);
			this.Name = "frmSkype";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "frmSkype";
			this.flexPanelVoIP.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The Skype program, from HKCU\Software\Skype\Phone\SkypePath; null when it is not installed.
		/// </summary>
		private static string getSkypePath()
		{
			// Opened read-only; the result is null when the key is absent, which callers take as
			// Skype not being installed.
			RegistryKey objKey = Registry.CurrentUser.OpenSubKey(@"Software\Skype\Phone");
			if (objKey == null)
				return null;
			try
			{
				// A missing value also gives null; the finally block closes the key on every path,
				// including a throw from GetValue.
				object objPath = objKey.GetValue("SkypePath");
				return objPath == null ? null : objPath.ToString();
			}
			finally
			{
				objKey.Close();
			}
		}

		private void imgButtonCall_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Read on every click, so a Skype installed or removed while this window is open
				// is noticed at the next click.
				string strSkype = getSkypePath();
				if (strSkype == null)
				{
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.InfoMessages_SkypeNotAvailable), this,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				// Input is trimmed first, so spaces alone count as empty and just start Skype;
				// otherwise "  echo 123 " becomes the single argument "/callto:echo 123", the
				// quotes keeping the inner space inside one argument.
				if (txtCallTo.Text.Trim().Length == 0)
					Process.Start(strSkype);
				else
					Process.Start(strSkype, "\"/callto:" + txtCallTo.Text.Trim() + "\"");
			}
			catch (Exception err)
			{
				// Failures, such as Process.Start not finding the registered program, are only
				// logged; the user sees no message.
				GUIContext.AppBugsHandler.Log(err, "CyreZo");
			}
		}
	}
}
