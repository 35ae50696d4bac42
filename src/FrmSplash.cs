// The splash screen shown by GUIContext at start-up: the skin's banner, the version and "Loading...".
// It closes itself after a moment; GUIContext.onSplashFormClosed then shows the main window.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>
	/// Borderless, centred on screen and kept out of the taskbar, as set in InitializeComponent.
	/// </summary>
	public class FrmSplash : Form
	{
		/// <summary>
		/// Timer.Interval is in milliseconds, so the splash closes about three seconds after Load.
		/// </summary>
		private const int SPLASH_TIME = 3000;

		private System.Windows.Forms.PictureBox picBanner;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblLoading;
		private System.Windows.Forms.Timer tmrClose;
		private System.ComponentModel.IContainer components;

		public FrmSplash()
		{
			InitializeComponent();

			this.BackColor = GUIContext.ActiveSkin.COLORS_FILL_NEW_PANEL_BACKGROUND;
			this.Icon = GUIContext.ActiveSkin.IMAGES_ICON;
			this.Text = GUIContext.ActiveLang.getString(Common.ConnectionManager);
			picBanner.Image = GUIContext.ActiveSkin.IMAGES_ABOUTUS;
			lblVersion.Font = GUIContext.ActiveSkin.FONTS_DATA_BOLD;
			lblVersion.Text = this.Text + " " + GUIFuncLib.getZMVersion();
			lblLoading.Font = GUIContext.ActiveSkin.FONTS_DATA;
			lblLoading.Text = GUIContext.ActiveLang.getString(Common.Loading) + "...";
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
			this.components = new System.ComponentModel.Container();
			this.picBanner = new System.Windows.Forms.PictureBox();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblLoading = new System.Windows.Forms.Label();
			this.tmrClose = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// picBanner
			// 
			this.picBanner.Location = new System.Drawing.Point(0, 0);
			this.picBanner.Name = "picBanner";
			this.picBanner.Size = new System.Drawing.Size(400, 200);
			this.picBanner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picBanner.TabIndex = 0;
			this.picBanner.TabStop = false;
			// 
			// lblVersion
			// 
			this.lblVersion.BackColor = System.Drawing.Color.Transparent;
			this.lblVersion.Location = new System.Drawing.Point(16, 208);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(368, 20);
			this.lblVersion.TabIndex = 1;
			// 
			// lblLoading
			// 
			this.lblLoading.BackColor = System.Drawing.Color.Transparent;
			this.lblLoading.Location = new System.Drawing.Point(16, 232);
			this.lblLoading.Name = "lblLoading";
			this.lblLoading.Size = new System.Drawing.Size(368, 20);
			this.lblLoading.TabIndex = 2;
			// 
			// tmrClose
			// 
			this.tmrClose.Interval = SPLASH_TIME;
			this.tmrClose.Tick += new System.EventHandler(this.tmrClose_Tick);
			// 
			// FrmSplash
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(400, 264);
			this.Controls.Add(this.picBanner);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblLoading);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FrmSplash";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FrmSplash";
			this.Load += new System.EventHandler(this.FrmSplash_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void FrmSplash_Load(object sender, System.EventArgs e)
		{
			// The delay starts at Load, which runs just before the form first appears.
			tmrClose.Start();
		}

		private void tmrClose_Tick(object sender, System.EventArgs e)
		{
			// Stopping first prevents a second tick from calling Close again while the form is
			// closing.
			tmrClose.Stop();
			Close();
		}
	}
}
