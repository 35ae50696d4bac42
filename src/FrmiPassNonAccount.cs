/*
 * Shows two informational panels: the left one holds two headed descriptions marked by arrow
 * images, the right one three bulleted notes and a website link. InitializeComponent creates and
 * lays out the controls and fills their text from the active language. The constructor then
 * applies the active skin's colors, fonts and images and posts a status message on the main form.
 * Releasing the mouse over the link starts an external process with the link's text as its
 * argument, and any failure is logged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace CyreZo
{
	public class FrmiPassNonAccount : MDIClientForm
	{
		private flexInfoArcPanel flexPanelLeft;
		private System.Windows.Forms.Label lblPaying;
		private System.Windows.Forms.Label lblPayingDesc;
		private System.Windows.Forms.Label lblLocator;
		private System.Windows.Forms.Label lblLocatorDesc;
		private System.Windows.Forms.Label lblGetiPassAc;
		private System.Windows.Forms.Label lbliNote1;
		private System.Windows.Forms.Label lblNote2;
		private System.Windows.Forms.Label lblNote3;
		private System.Windows.Forms.Label lblVisit;
		private System.Windows.Forms.LinkLabel lnkWebsite;
		private System.Windows.Forms.PictureBox pbox1;
		private System.Windows.Forms.PictureBox pbox3;
		private System.Windows.Forms.PictureBox pbox2;
		private System.Windows.Forms.PictureBox pboxPaying;
		private System.Windows.Forms.PictureBox pboxLocator;
		private flexInfoArcPanel flexPanelRight;

		private System.ComponentModel.Container components = null;

		public FrmiPassNonAccount()
		{
			// Must come first, because every control field styled below stays null until it runs.
			this.InitializeComponent();

			// Set the Window Shapes
			this.MdiClientFormShape = MDIClientFormShape.Rectangular;
			this.ClientRegionColor = Color.White;

			// Set the Backgound Color
			this.BackColor = GUIFuncLib.ActiveSkin.COLORS_FILL_NEW_PANEL_BACKGROUND;

			// Set the Caption Images
			this.MdiCaptionProperty = MDIClientCaptionProperty.ImageText;
			this.CaptionBackgroundColor = GUIFuncLib.ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;
			this.MdiCaptionProperty = MDIClientCaptionProperty.ImageText;
			this.CaptionImage = GUIFuncLib.ActiveSkin.IMAGES_IPASS_NON_ACCOUNT_HEADER;
			this.CaptionTextColor = Color.Black;
			this.ClientCaptionFont = GUIFuncLib.ActiveSkin.FONTS_CAPTION_BOLD;

			this.ClientOffset = 10;

			// Set the Panel Curvature
			flexPanelLeft.Curvature = flexPanelRight.Curvature = 10;
			flexPanelLeft.BackColor = Color.White;
			// The chained assignment gives all five header properties of both panels the same
			// header background color.
			flexPanelRight.HeaderBackColor = flexPanelLeft.HeaderBackColor = flexPanelLeft.HeaderBorderColor = 
				flexPanelRight.HeaderBackColor = flexPanelRight.HeaderBorderColor = GUIFuncLib.ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;

			flexPanelLeft.HeaderCaptionImage = GUIFuncLib.ActiveSkin.IMAGES_IPASS_TIPS;
			flexPanelRight.HeaderCaptionImage = GUIFuncLib.ActiveSkin.IMAGES_IPASS_SIGNUP;

			// Set the Border Colors for the Panel
			flexPanelRight.BorderColor = flexPanelLeft.BorderColor = 
				flexPanelRight.BackColor = GUIFuncLib.ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;

			// Set the Font
			lblPayingDesc.Font = lbliNote1.Font = lblNote2.Font = lblNote3.Font = 
				lblLocatorDesc.Font = lblVisit.Font = lblPaying.Font = lblLocator.Font = lblGetiPassAc.Font = 
				lnkWebsite.Font = GUIFuncLib.ActiveSkin.FONTS_HEADER;
			// Blue sets the two headings apart from their description labels.
			lblLocator.ForeColor = Color.Blue;
			lblPaying.ForeColor = Color.Blue;
			flexPanelLeft.Font = flexPanelRight.Font = GUIFuncLib.ActiveSkin.FONTS_CAPTION_BOLD;

			// Set the images
			pbox2.Image = pbox3.Image = pbox1.Image =
				GUIFuncLib.ActiveSkin.IMAGES_BLUE_BULLET;

			pboxPaying.Image = pboxLocator.Image =
				GUIFuncLib.ActiveSkin.IMAGES_SUPPORT_ARROW;

			GUIContext.Instance.MainForm.StatusMesaages = GUIFuncLib.ActiveLang.getString(Common.IPassPageSelected);
			// This replaces the designer text, and lnkWebsite_MouseUp passes whatever text the
			// link holds as the process argument, so this string decides the address that opens.
			this.lnkWebsite.Text = GUIFuncLib.ActiveLang.getString(Common.Website);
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
		private void InitializeComponent()
		{
			this.flexPanelLeft = new flexInfoArcPanel();
			this.pboxLocator = new System.Windows.Forms.PictureBox();
			this.pboxPaying = new System.Windows.Forms.PictureBox();
			this.lblLocatorDesc = new System.Windows.Forms.Label();
			this.lblLocator = new System.Windows.Forms.Label();
			this.lblPayingDesc = new System.Windows.Forms.Label();
			this.lblPaying = new System.Windows.Forms.Label();
			this.flexPanelRight = new flexInfoArcPanel();
			this.pbox2 = new System.Windows.Forms.PictureBox();
			this.pbox3 = new System.Windows.Forms.PictureBox();
			this.pbox1 = new System.Windows.Forms.PictureBox();
			this.lnkWebsite = new System.Windows.Forms.LinkLabel();
			this.lblVisit = new System.Windows.Forms.Label();
			this.lblNote3 = new System.Windows.Forms.Label();
			this.lblNote2 = new System.Windows.Forms.Label();
			this.lbliNote1 = new System.Windows.Forms.Label();
			this.lblGetiPassAc = new System.Windows.Forms.Label();
			this.flexPanelLeft.SuspendLayout();
			this.flexPanelRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// flexPanelLeft
			// 
			this.flexPanelLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.flexPanelLeft.BorderWidth = 1F;
			this.flexPanelLeft.Controls.Add(this.pboxLocator);
			this.flexPanelLeft.Controls.Add(this.pboxPaying);
			this.flexPanelLeft.Controls.Add(this.lblLocatorDesc);
			this.flexPanelLeft.Controls.Add(this.lblLocator);
			this.flexPanelLeft.Controls.Add(this.lblPayingDesc);
			this.flexPanelLeft.Controls.Add(this.lblPaying);
			this.flexPanelLeft.HeaderCaptionImage = null;
			this.flexPanelLeft.HeaderCaptionText = null;
			this.flexPanelLeft.Location = new System.Drawing.Point(24, 56);
			this.flexPanelLeft.Name = "flexPanelLeft";
			this.flexPanelLeft.ShowHeader = false;
			this.flexPanelLeft.Size = new System.Drawing.Size(384, 344);
			this.flexPanelLeft.TabIndex = 44;
			// 
			// pboxLocator
			// 
			this.pboxLocator.Location = new System.Drawing.Point(24, 184);
			this.pboxLocator.Name = "pboxLocator";
			this.pboxLocator.Size = new System.Drawing.Size(24, 24);
			this.pboxLocator.TabIndex = 5;
			this.pboxLocator.TabStop = false;
			// 
			// pboxPaying
			// 
			this.pboxPaying.Location = new System.Drawing.Point(24, 72);
			this.pboxPaying.Name = "pboxPaying";
			this.pboxPaying.Size = new System.Drawing.Size(24, 24);
			this.pboxPaying.TabIndex = 4;
			this.pboxPaying.TabStop = false;
			// 
			// lblLocatorDesc
			// 
			this.lblLocatorDesc.Location = new System.Drawing.Point(56, 208);
			this.lblLocatorDesc.Name = "lblLocatorDesc";
			this.lblLocatorDesc.Size = new System.Drawing.Size(320, 64);
			this.lblLocatorDesc.TabIndex = 3;
			this.lblLocatorDesc.Text = GUIFuncLib.ActiveLang.getString(Common.Label_SearchingTheLocator);
			// 
			// lblLocator
			// 
			this.lblLocator.Location = new System.Drawing.Point(56, 184);
			this.lblLocator.Name = "lblLocator";
			this.lblLocator.Size = new System.Drawing.Size(312, 24);
			this.lblLocator.TabIndex = 2;
			this.lblLocator.Text = GUIFuncLib.ActiveLang.getString(Common.Label_UsingTheLocator);
			// 
			// lblPayingDesc
			// 
			this.lblPayingDesc.Location = new System.Drawing.Point(56, 96);
			this.lblPayingDesc.Name = "lblPayingDesc";
			this.lblPayingDesc.Size = new System.Drawing.Size(304, 48);
			this.lblPayingDesc.TabIndex = 1;
			this.lblPayingDesc.Text = GUIFuncLib.ActiveLang.getString(Common.Label_ConnectToPublicNetworks);
			// 
			// lblPaying
			// 
			this.lblPaying.Location = new System.Drawing.Point(56, 72);
			this.lblPaying.Name = "lblPaying";
			this.lblPaying.Size = new System.Drawing.Size(208, 24);
			this.lblPaying.TabIndex = 0;
			this.lblPaying.Text = GUIFuncLib.ActiveLang.getString(Common.Label_PayingForConnections);
			// 
			// flexPanelRight
			// 
			this.flexPanelRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.flexPanelRight.BorderWidth = 1F;
			this.flexPanelRight.Controls.Add(this.pbox2);
			this.flexPanelRight.Controls.Add(this.pbox3);
			this.flexPanelRight.Controls.Add(this.pbox1);
			this.flexPanelRight.Controls.Add(this.lnkWebsite);
			this.flexPanelRight.Controls.Add(this.lblVisit);
			this.flexPanelRight.Controls.Add(this.lblNote3);
			this.flexPanelRight.Controls.Add(this.lblNote2);
			this.flexPanelRight.Controls.Add(this.lbliNote1);
			this.flexPanelRight.Controls.Add(this.lblGetiPassAc);
			this.flexPanelRight.HeaderCaptionImage = null;
			this.flexPanelRight.HeaderCaptionText = null;
			this.flexPanelRight.Location = new System.Drawing.Point(430, 56);
			this.flexPanelRight.Name = "flexPanelRight";
			this.flexPanelRight.ShowHeader = false;
			this.flexPanelRight.Size = new System.Drawing.Size(322, 344);
			this.flexPanelRight.TabIndex = 45;
			// 
			// pbox2
			// 
			this.pbox2.Location = new System.Drawing.Point(25, 142);
			this.pbox2.Name = "pbox2";
			this.pbox2.Size = new System.Drawing.Size(16, 16);
			this.pbox2.TabIndex = 8;
			this.pbox2.TabStop = false;
			// 
			// pbox3
			// 
			this.pbox3.Location = new System.Drawing.Point(25, 162);
			this.pbox3.Name = "pbox3";
			this.pbox3.Size = new System.Drawing.Size(16, 16);
			this.pbox3.TabIndex = 7;
			this.pbox3.TabStop = false;
			// 
			// pbox1
			// 
			this.pbox1.Location = new System.Drawing.Point(25, 122);
			this.pbox1.Name = "pbox1";
			this.pbox1.Size = new System.Drawing.Size(16, 16);
			this.pbox1.TabIndex = 6;
			this.pbox1.TabStop = false;
			// 
			// lnkWebsite
			// 
			this.lnkWebsite.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lnkWebsite.Location = new System.Drawing.Point(57, 224);
			this.lnkWebsite.Name = "lnkWebsite";
			this.lnkWebsite.Size = new System.Drawing.Size(240, 16);
			this.lnkWebsite.TabIndex = 5;
			this.lnkWebsite.TabStop = true;
			this.lnkWebsite.Text = "http://portal.example";
			this.lnkWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkWebsite_LinkClicked);
			this.lnkWebsite.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lnkWebsite_MouseUp);
			// 
			// lblVisit
			// 
			this.lblVisit.Location = new System.Drawing.Point(18, 224);
			this.lblVisit.Name = "lblVisit";
			this.lblVisit.Size = new System.Drawing.Size(32, 16);
			this.lblVisit.TabIndex = 4;
			this.lblVisit.Text = GUIFuncLib.ActiveLang.getString(Common.Label_Visit) + ":";
			// 
			// lblNote3
			// 
			this.lblNote3.Location = new System.Drawing.Point(43, 154);
			this.lblNote3.Name = "lblNote3";
			this.lblNote3.Size = new System.Drawing.Size(168, 16);
			this.lblNote3.TabIndex = 3;
			this.lblNote3.Text = GUIFuncLib.ActiveLang.getString(Common.Label_DirectBillingToIntel);
			// 
			// lblNote2
			// 
			this.lblNote2.Location = new System.Drawing.Point(43, 133);
			this.lblNote2.Name = "lblNote2";
			this.lblNote2.Size = new System.Drawing.Size(277, 16);
			this.lblNote2.TabIndex = 2;
			this.lblNote2.Text = GUIFuncLib.ActiveLang.getString(Common.Label_AccessToOver);
			// 
			// lbliNote1
			// 
			this.lbliNote1.Location = new System.Drawing.Point(43, 112);
			this.lbliNote1.Name = "lbliNote1";
			this.lbliNote1.Size = new System.Drawing.Size(184, 16);
			this.lbliNote1.TabIndex = 1;
			this.lbliNote1.Text = GUIFuncLib.ActiveLang.getString(Common.Label_IntelNegotiatedRates);
			this.lbliNote1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblGetiPassAc
			// 
			this.lblGetiPassAc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblGetiPassAc.Location = new System.Drawing.Point(18, 80);
			this.lblGetiPassAc.Name = "lblGetiPassAc";
			this.lblGetiPassAc.Size = new System.Drawing.Size(200, 24);
			this.lblGetiPassAc.TabIndex = 0;
			this.lblGetiPassAc.Text = GUIFuncLib.ActiveLang.getString(Common.Label_GetAnIPassAccount);
			// 
			// FrmiPassNonAccount
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(776, 419);
			this.Controls.Add(this.flexPanelLeft);
			this.Controls.Add(this.flexPanelRight);
			this.DockPadding.Top = 22;
			this.Name = "FrmiPassNonAccount";
			this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_iPassAccountStatus);
			this.flexPanelLeft.ResumeLayout(false);
			this.flexPanelRight.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		private void lnkWebsite_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{

		}

		/// <summary>
		/// Handles MouseUp, which fires when any mouse button is released over the link.
		/// </summary>
		private void lnkWebsite_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				// sender is cast to LinkLabel, so this handler works only when attached to a link
				// label.
				System.Diagnostics.Process.Start("iexplore.exe", ((LinkLabel)sender).Text);
			}
			catch (Exception ex)
			{
				// Failures are logged under the "CyreZo" tag and are not shown to the user.
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}		
	}

}
