/*
 * Shows help pages from a Support folder under the application's startup directory in an embedded
 * web browser control. The constructor builds that folder path, each activation loads default.htm,
 * and each resize stretches the browser over the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace CyreZo
{
	public class FrmITSupport : MDIClientForm
	{
		private string strHelpPath;
		private AxSHDocVw.AxWebBrowser axWebBrowserUser;
		/// <summary>
		/// Passed by reference as every optional Navigate argument and left null.
		/// </summary>
		private object objParam = null;

		private System.ComponentModel.Container components = null;

		public FrmITSupport()
		{
			InitializeComponent();
			// The trailing separator lets ShowHelp append a bare file name, so a startup folder
			// C:\App yields C:\App\Support\default.htm.
			strHelpPath = System.IO.Path.Combine(Application.StartupPath, "Support") + System.IO.Path.DirectorySeparatorChar;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmITSupport));
			this.axWebBrowserUser = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowserUser)).BeginInit();
			this.SuspendLayout();
			// 
			// axWebBrowserUser
			// 
			this.axWebBrowserUser.Enabled = true;
			this.axWebBrowserUser.Location = new System.Drawing.Point(59, 45);
			this.axWebBrowserUser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowserUser.OcxState")));
			this.axWebBrowserUser.Size = new System.Drawing.Size(572, 243);
			this.axWebBrowserUser.TabIndex = 35;
			// 
			// FrmITSupport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(736, 352);
			this.Controls.Add(this.axWebBrowserUser);
			this.Name = "FrmITSupport";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "FrmITSupport";
			this.Resize += new System.EventHandler(this.FrmITSupport_Resize);
			this.Activated += new System.EventHandler(this.FrmITSupport_Activated);
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowserUser)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void FrmITSupport_Resize(object sender, System.EventArgs e)
		{
			this.axWebBrowserUser.Top = 0;
			this.axWebBrowserUser.Left = 0;
			// Sized from the form's outer Width and Height rather than its client size.
			this.axWebBrowserUser.Width = this.Width;
			this.axWebBrowserUser.Height = this.Height;
		}

		private void FrmITSupport_Activated(object sender, System.EventArgs e)
		{
			// Runs on every activation, so returning to this form reloads the default page.
			ShowHelp("default.htm");
		}

		private void ShowHelp(string strFileName)
		{
			try
			{
				// Any exception from Navigate is caught and dropped, so a missing page raises no
				// error here.
				this.axWebBrowserUser.Navigate(strHelpPath + strFileName, ref objParam, ref objParam, ref objParam, ref objParam);
			}
			catch{}
		}
	}
}
