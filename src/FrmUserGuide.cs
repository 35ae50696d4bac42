/*
 * Hosts an embedded web browser in an MDI child form to show the user guide. The guide folder path
 * is built once at construction, and each activation navigates to the guide's contents page. Each
 * resize stretches the browser over the form's full size.
 */
namespace CyreZo
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;


	/// <summary>
	/// Summary description for UserGuide.
	/// </summary>
	public class FrmUserGuide : MDIClientForm
	{
		private AxSHDocVw.AxWebBrowser axWebBrowserUser;		
		private object objParam=null;
		private string strHelpPath;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmUserGuide()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The trailing separator lets ShowHelp add a bare file name directly.
			strHelpPath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Guide") + System.IO.Path.DirectorySeparatorChar;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmUserGuide));
			this.axWebBrowserUser = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowserUser)).BeginInit();
			this.SuspendLayout();
			// 
			// axWebBrowserUser
			// 
			this.axWebBrowserUser.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(148)), ((System.Byte)(178)), ((System.Byte)(206)));
			this.axWebBrowserUser.Enabled = true;
			this.axWebBrowserUser.Location = new System.Drawing.Point(120, 40);
			this.axWebBrowserUser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowserUser.OcxState")));
			this.axWebBrowserUser.Size = new System.Drawing.Size(527, 236);
			this.axWebBrowserUser.TabIndex = 36;
			// 
			// FrmUserGuide
			// 
											this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(148)), ((System.Byte)(178)), ((System.Byte)(206)));
			this.ClientSize = new System.Drawing.Size(824, 376);
			this.Controls.Add(this.axWebBrowserUser);
			this.Name = "FrmUserGuide";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "FrmUserGuide";
			this.Resize += new System.EventHandler(this.FrmUserGuide_Resize);
			this.Activated += new System.EventHandler(this.FrmUserGuide_Activated);
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowserUser)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// objParam stays null and is passed by reference for each of Navigate's four optional
		/// arguments. Any navigation error is ignored, so a missing file leaves the browser
		/// unchanged.
		/// </summary>
		private void ShowHelp(string strFileName)
		{
			try
			{
				
				axWebBrowserUser.Navigate(strHelpPath + strFileName,ref objParam, ref objParam, ref objParam, ref objParam); 
		
			}
			catch {;}
		}

		private void axWebBrowserUser_Enter(object sender, System.EventArgs e)
		{
		}

		private void FrmUserGuide_Resize(object sender, System.EventArgs e)
		{
			axWebBrowserUser.Top = 0;
			axWebBrowserUser.Left = 0;
			// Uses the form's outer Width and Height rather than its client size.
			axWebBrowserUser.Width = this.Width;
			axWebBrowserUser.Height = this.Height;
		}

		private void FrmUserGuide_Activated(object sender, System.EventArgs e)
		{
            // Activation fires each time the form gains focus, so the contents page reloads every
            // time.
            ShowHelp("enguidecontent.htm");
		}
	}
}
