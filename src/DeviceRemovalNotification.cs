/*
 * Shows a small centered dialog with a caption label and a title, both set by the constructor and
 * replaceable later through DisplayMessage and Title.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyreZo
{
	public class DeviceRemovalNotification : RoundForm
	{
		private Label lblCaption;
		private System.ComponentModel.Container components = null;

		public DeviceRemovalNotification(string strText , string strTitle)
		{
			InitializeComponent();
			CenterToScreen();
			// Overrides the localized title that InitializeComponent assigned.
			Text = strTitle;
			lblCaption.Text = strText;
			GUIFuncLib.initDialogImages(this,true,"", 50, Height  - 65);
			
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

		private void InitializeComponent()
		{
			this.lblCaption = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblCaption
			// 
			this.lblCaption.BackColor = System.Drawing.Color.Transparent;
			this.lblCaption.Location = new System.Drawing.Point(8, 24);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(380, 32);
			this.lblCaption.TabIndex = 0;
			this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// DeviceRemovalNotification
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(394, 96);
			this.ControlBox = false;
			this.Controls.Add(this.lblCaption);
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = GUIFuncLib.ActiveLang.getString(Common.DeviceRemovalNotification);
			this.Text =GUIFuncLib.ActiveLang.getString(Common.DeviceRemovalNotification);
			this.Activated += new EventHandler(DeviceRemovalNotification_Activated);
			this.ResumeLayout(false);

		}

		private void DeviceRemovalNotification_Activated(object sender , EventArgs e)
		{
			// Processes pending window messages each time the form is activated.
			Application.DoEvents();
		}

		public string DisplayMessage
		{
			get
			{
				return lblCaption.Text;
			}
			set
			{
				// A null value is ignored and the previous caption kept; Title follows the same
				// rule.
				if (value != null)
					lblCaption.Text = value;
			}
		}

		public string Title
		{
			get
			{
				return Text;
			}
			set
			{
				if (value != null)
					Text = value;
			}
		}
	}
}
