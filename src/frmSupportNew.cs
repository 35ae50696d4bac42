// The support page of the main window (an MDI client, as FrmITSupport): shows <StartupPath>/Support/default.htm.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CyreZo
{
	public class frmSupportNew : MDIClientForm
	{
		private AxSHDocVw.AxWebBrowser axWebBrowserSupport;
		private string strSupportPath;
		/// <summary>
		/// Stays null and is passed by reference for each optional Navigate argument (flags, target
		/// frame, post data, headers), so none of them is given.
		/// </summary>
		private object objParam = null;

		private System.ComponentModel.Container components = null;

		public frmSupportNew()
		{
			InitializeComponent();
			// Built once from the program's folder; the page file name is added on load.
			strSupportPath = Path.Combine(Application.StartupPath, "Support");
			this.BackColor = GUIFuncLib.ActiveSkin.COLORS_FILL_NEW_PANEL_BACKGROUND;
			this.Text = GUIContext.ActiveLang.getString(Common.Support);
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
			this.axWebBrowserSupport = new AxSHDocVw.AxWebBrowser();
			this.SuspendLayout();
			// 
			// axWebBrowserSupport
			// 
			this.axWebBrowserSupport.Enabled = true;
			this.axWebBrowserSupport.Location = new System.Drawing.Point(0, 0);
			this.axWebBrowserSupport.Name = "axWebBrowserSupport";
			this.axWebBrowserSupport.Size = new System.Drawing.Size(736, 352);
			this.axWebBrowserSupport.TabIndex = 0;
			// 
			// frmSupportNew
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(736, 352);
			this.Controls.Add(this.axWebBrowserSupport);
			this.Name = "frmSupportNew";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "frmSupportNew";
			this.Resize += new System.EventHandler(this.frmSupportNew_Resize);
			this.Load += new System.EventHandler(this.frmSupportNew_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Keeps the browser covering the whole client area; the designer size already matches the
		/// starting client size of 736 by 352.
		/// </summary>
		private void frmSupportNew_Resize(object sender, System.EventArgs e)
		{
			this.axWebBrowserSupport.Top = 0;
			this.axWebBrowserSupport.Left = 0;
			this.axWebBrowserSupport.Width = this.ClientSize.Width;
			this.axWebBrowserSupport.Height = this.ClientSize.Height;
		}

		private void frmSupportNew_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Errors thrown by the browser control are logged, not shown.
				this.axWebBrowserSupport.Navigate(Path.Combine(strSupportPath, "default.htm"), ref objParam, ref objParam, ref objParam, ref objParam);
			}
			catch (Exception err)
			{
				GUIContext.AppBugsHandler.Log(err, "CyreZo");
			}
		}
	}
}
