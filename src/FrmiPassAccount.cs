/*
 * An information form shown inside a multiple-document parent: two rounded panels hold text about
 * the account and links to web pages. The constructor first builds the controls through
 * InitializeComponent and then restyles them from ActiveSkin, replacing designer colours, fonts
 * and images. It also sets the main window's status message and the link texts from the active
 * language. Releasing the mouse over a link starts a browser process with that link's text as the
 * address, and any failure is logged instead of raised.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyreZo
{
	public class FrmiPassAccount :  MDIClientForm
	{
        private flexInfoArcPanel flexPanelLeft;
        private Label lblPaying;
        private Label lblPayingDesc;
        private Label lblLocator;
        private PictureBox pboxPaying;
        private PictureBox pboxLocator;
        private Label lblResetPwd;
        private Label lblVisit;
        private Label lblNote1;
        private LinkLabel lnkLblInvoicing;
        private Label lblGlobalAccess;
        private Label lblGA;
        private PictureBox pctBoxGA;
        private Label lblVisit1;
        private Label lblVisit2;
        private LinkLabel lnkWebsite;
        private LinkLabel LinkLabel1;
        private flexInfoArcPanel flexPanelRight;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run before the styling below, because every control field is
		/// still null until it has been created there.
		/// </summary>
		public FrmiPassAccount()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            MdiClientFormShape = MDIClientFormShape.Rectangular;
            ClientRegionColor = Color.White;
            BackColor = ActiveSkin.COLORS_FILL_NEW_PANEL_BACKGROUND;
            //Set the Caption Properties
            MdiCaptionProperty = MDIClientCaptionProperty.ImageText;
            CaptionBackgroundColor = ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;
            CaptionImage = ActiveSkin.IMAGES_IPASS_ACCOUNT_HEADER;
            CaptionTextColor = Color.Black;
            ClientCaptionFont = ActiveSkin.FONTS_CAPTION_BOLD;
            ClientOffset = 10;
            // Chained assignment gives both panels the same value; here both get a curvature of
            // 10.
            flexPanelLeft.Curvature =  flexPanelRight.Curvature = 10;
            flexPanelLeft.BackColor = Color.White;
            flexPanelLeft.HeaderBackColor = flexPanelRight.HeaderBackColor =  flexPanelLeft.HeaderBorderColor = flexPanelRight.HeaderBorderColor = ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;
            flexPanelLeft.HeaderCaptionImage = ActiveSkin.IMAGES_IPASS_ACCOUNT_HOLDER;
            flexPanelRight.HeaderCaptionImage = ActiveSkin.IMAGES_IPASS_RESET_PASSWORD;
            flexPanelLeft.ForeColor = flexPanelRight.ForeColor = Color.Black;
            flexPanelLeft.BorderColor = flexPanelRight.BorderColor = ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;

            // This overrides the font the designer set on the three link labels, so the skin
            // decides how they look.
            lnkLblInvoicing.Font = lnkWebsite.Font = lblResetPwd.Font = LinkLabel1.Font = lblGA.Font = ActiveSkin.FONTS_HEADER;
            lblVisit2.Font = lblVisit1.Font = lblVisit.Font = lblPayingDesc.Font =  lblNote1.Font = ActiveSkin.FONTS_HEADER;
            lblPaying.Font = lblLocator.Font = lblGlobalAccess.Font = ActiveSkin.FONTS_CAPTION;   
            lblGlobalAccess.ForeColor = lblPaying.ForeColor = lblLocator.ForeColor = ActiveSkin.COLORS_FILL_NEW_PANEL_BACKGROUND;

            // The three arrow boxes share one image object from the skin.
            pboxPaying.Image = pboxLocator.Image = pctBoxGA.Image = ActiveSkin.IMAGES_SUPPORT_ARROW;
                 
            flexPanelRight.Font = flexPanelLeft.Font = ActiveSkin.FONTS_CAPTION_BOLD;
            
            // This writes to the main form's status bar, so GUIContext.Instance.MainForm must
            // already exist when this form is built.
            GUIContext.Instance.MainForm.StatusMesaages = GUIFuncLib.ActiveLang.getString(Common.IPassPageSelected);
            // These texts replace the designer text, and the MouseUp handlers pass each link's
            // text as the address, so the localized string becomes the opened address;
            // lnkLblInvoicing keeps its designer text.
            lnkWebsite.Text = GUIFuncLib.ActiveLang.getString(Common.Website);
            LinkLabel1.Text = GUIFuncLib.ActiveLang.getString(Common.WebPassword);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose, while the base class is
			// disposed either way.
			if( disposing )
				if ( components != null )
					components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.flexPanelLeft = new flexInfoArcPanel();
            this.lblVisit1 = new System.Windows.Forms.Label();
            this.pctBoxGA = new System.Windows.Forms.PictureBox();
            this.lblGA = new System.Windows.Forms.Label();
            this.lblGlobalAccess = new System.Windows.Forms.Label();
            this.lnkLblInvoicing = new System.Windows.Forms.LinkLabel();
            this.lblNote1 = new System.Windows.Forms.Label();
            this.lblVisit = new System.Windows.Forms.Label();
            this.lnkWebsite = new System.Windows.Forms.LinkLabel();
            this.pboxLocator = new System.Windows.Forms.PictureBox();
            this.pboxPaying = new System.Windows.Forms.PictureBox();
            this.lblLocator = new System.Windows.Forms.Label();
            this.lblPayingDesc = new System.Windows.Forms.Label();
            this.lblPaying = new System.Windows.Forms.Label();
            this.flexPanelRight = new flexInfoArcPanel();
            this.lblVisit2 = new System.Windows.Forms.Label();
            this.lblResetPwd = new System.Windows.Forms.Label();
            this.LinkLabel1 = new System.Windows.Forms.LinkLabel();
            this.flexPanelLeft.SuspendLayout();
            this.flexPanelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // flexPanelLeft
            // 
            this.flexPanelLeft.BorderColor = System.Drawing.SystemColors.Control;
            this.flexPanelLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flexPanelLeft.BorderWidth = 1F;
            this.flexPanelLeft.Controls.Add(this.lblVisit1);
            this.flexPanelLeft.Controls.Add(this.pctBoxGA);
            this.flexPanelLeft.Controls.Add(this.lblGA);
            this.flexPanelLeft.Controls.Add(this.lblGlobalAccess);
            this.flexPanelLeft.Controls.Add(this.lnkLblInvoicing);
            this.flexPanelLeft.Controls.Add(this.lblNote1);
            this.flexPanelLeft.Controls.Add(this.lblVisit);
            this.flexPanelLeft.Controls.Add(this.lnkWebsite);
            this.flexPanelLeft.Controls.Add(this.pboxLocator);
            this.flexPanelLeft.Controls.Add(this.pboxPaying);
            this.flexPanelLeft.Controls.Add(this.lblLocator);
            this.flexPanelLeft.Controls.Add(this.lblPayingDesc);
            this.flexPanelLeft.Controls.Add(this.lblPaying);
            this.flexPanelLeft.HeaderCaptionImage = null;
            this.flexPanelLeft.HeaderCaptionText = null;
            this.flexPanelLeft.Location = new System.Drawing.Point(24, 56);
            this.flexPanelLeft.Name = "flexPanelLeft";
            this.flexPanelLeft.ShowHeader = true;
            this.flexPanelLeft.Size = new System.Drawing.Size(384, 312);
            this.flexPanelLeft.TabIndex = 44;
            // 
            // lblVisit1
            // 
            this.lblVisit1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblVisit1.Location = new System.Drawing.Point(56, 144);
            this.lblVisit1.Name = "lblVisit1";
            this.lblVisit1.Size = new System.Drawing.Size(32, 16);
            this.lblVisit1.TabIndex = 23;
            this.lblVisit1.Text = GUIContext.ActiveLang.getString(Common.Label_Visit) + ":";
            this.lblVisit1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pctBoxGA
            // 
            this.pctBoxGA.Location = new System.Drawing.Point(24, 177);
            this.pctBoxGA.Name = "pctBoxGA";
            this.pctBoxGA.Size = new System.Drawing.Size(24, 24);
            this.pctBoxGA.TabIndex = 22;
            this.pctBoxGA.TabStop = false;
            // 
            // lblGA
            // 
            this.lblGA.Location = new System.Drawing.Point(56, 201);
            this.lblGA.Name = "lblGA";
            this.lblGA.Size = new System.Drawing.Size(304, 55);
            this.lblGA.TabIndex = 21;
            this.lblGA.Text = GUIContext.ActiveLang.getString(Common.Label_YourAccountAllowsYou);
            // 
            // lblGlobalAccess
            // 
            this.lblGlobalAccess.Location = new System.Drawing.Point(56, 177);
            this.lblGlobalAccess.Name = "lblGlobalAccess";
            this.lblGlobalAccess.Size = new System.Drawing.Size(208, 24);
            this.lblGlobalAccess.TabIndex = 20;
            this.lblGlobalAccess.Text = GUIContext.ActiveLang.getString(Common.Label_GlobalAccess);
            // 
            // lnkLblInvoicing
            // 
            this.lnkLblInvoicing.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lnkLblInvoicing.Location = new System.Drawing.Point(95, 144);
            this.lnkLblInvoicing.Name = "lnkLblInvoicing";
            this.lnkLblInvoicing.Size = new System.Drawing.Size(256, 16);
            this.lnkLblInvoicing.TabIndex = 19;
            this.lnkLblInvoicing.TabStop = true;
            this.lnkLblInvoicing.Text = "http://www.iPass.com";
            this.lnkLblInvoicing.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkLblInvoicing_LinkClicked);
            this.lnkLblInvoicing.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lnkLblInvoicing_MouseUp);
            // 
            // lblNote1
            // 
            this.lblNote1.Location = new System.Drawing.Point(56, 128);
            this.lblNote1.Name = "lblNote1";
            this.lblNote1.Size = new System.Drawing.Size(312, 16);
            this.lblNote1.TabIndex = 18;
            this.lblNote1.Text = GUIFuncLib.ActiveLang.getString(Common.Label_CheckYourPreviousInvoice);
            // 
            // lblVisit
            // 
            this.lblVisit.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblVisit.Location = new System.Drawing.Point(56, 283);
            this.lblVisit.Name = "lblVisit";
            this.lblVisit.Size = new System.Drawing.Size(32, 16);
            this.lblVisit.TabIndex = 17;
            this.lblVisit.Text = GUIContext.ActiveLang.getString(Common.Label_Visit) + ":";
            this.lblVisit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lnkWebsite
            // 
            this.lnkWebsite.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lnkWebsite.Location = new System.Drawing.Point(95, 283);
            this.lnkWebsite.Name = "lnkWebsite";
            this.lnkWebsite.Size = new System.Drawing.Size(240, 16);
            this.lnkWebsite.TabIndex = 16;
            this.lnkWebsite.TabStop = true;
            this.lnkWebsite.Text = "http://connect.example";
            this.lnkWebsite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkWebsite_LinkClicked);
            this.lnkWebsite.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lnkWebsite_MouseUp);
            // 
            // pboxLocator
            // 
            this.pboxLocator.Location = new System.Drawing.Point(24, 260);
            this.pboxLocator.Name = "pboxLocator";
            this.pboxLocator.Size = new System.Drawing.Size(24, 24);
            this.pboxLocator.TabIndex = 5;
            this.pboxLocator.TabStop = false;
            // 
            // pboxPaying
            // 
            this.pboxPaying.Location = new System.Drawing.Point(24, 48);
            this.pboxPaying.Name = "pboxPaying";
            this.pboxPaying.Size = new System.Drawing.Size(24, 24);
            this.pboxPaying.TabIndex = 4;
            this.pboxPaying.TabStop = false;
            // 
            // lblLocator
            // 
            this.lblLocator.Location = new System.Drawing.Point(56, 260);
            this.lblLocator.Name = "lblLocator";
            this.lblLocator.Size = new System.Drawing.Size(312, 24);
            this.lblLocator.TabIndex = 2;
            this.lblLocator.Text = GUIContext.ActiveLang.getString(Common.Label_NeedMoreInformation);
            // 
            // lblPayingDesc
            // 
            this.lblPayingDesc.Location = new System.Drawing.Point(56, 72);
            this.lblPayingDesc.Name = "lblPayingDesc";
            this.lblPayingDesc.Size = new System.Drawing.Size(304, 48);
            this.lblPayingDesc.TabIndex = 1;
            this.lblPayingDesc.Text = GUIFuncLib.ActiveLang.getString(Common.Label_NetworksAvailableThroughIPass);
            // 
            // lblPaying
            // 
            this.lblPaying.Location = new System.Drawing.Point(56, 48);
            this.lblPaying.Name = "lblPaying";
            this.lblPaying.Size = new System.Drawing.Size(208, 24);
            this.lblPaying.TabIndex = 0;
            this.lblPaying.Text = GUIFuncLib.ActiveLang.getString(Common.Label_DirectBillingToIntel);
            // 
            // flexPanelRight
            // 
            this.flexPanelRight.BorderColor = System.Drawing.SystemColors.Control;
            this.flexPanelRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flexPanelRight.BorderWidth = 1F;
            this.flexPanelRight.Controls.Add(this.lblVisit2);
            this.flexPanelRight.Controls.Add(this.lblResetPwd);
            this.flexPanelRight.Controls.Add(this.LinkLabel1);
            this.flexPanelRight.HeaderBackColor2 = System.Drawing.SystemColors.Menu;
            this.flexPanelRight.HeaderCaptionImage = null;
            this.flexPanelRight.HeaderCaptionText = "";
            this.flexPanelRight.Location = new System.Drawing.Point(430, 56);
            this.flexPanelRight.Name = "flexPanelRight";
            this.flexPanelRight.ShowHeader = true;
            this.flexPanelRight.Size = new System.Drawing.Size(312, 120);
            this.flexPanelRight.TabIndex = 45;
            // 
            // lblVisit2
            // 
            this.lblVisit2.Location = new System.Drawing.Point(24, 72);
            this.lblVisit2.Name = "lblVisit2";
            this.lblVisit2.Size = new System.Drawing.Size(32, 16);
            this.lblVisit2.TabIndex = 7;
            this.lblVisit2.Text = GUIFuncLib.ActiveLang.getString(Common.Label_Visit) + ":";
            this.lblVisit2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblResetPwd
            // 
            this.lblResetPwd.Location = new System.Drawing.Point(24, 50);
            this.lblResetPwd.Name = "lblResetPwd";
            this.lblResetPwd.Size = new System.Drawing.Size(248, 22);
            this.lblResetPwd.TabIndex = 6;
            this.lblResetPwd.Text = GUIFuncLib.ActiveLang.getString(Common.Label_ResetYourPassword);
            // 
            // LinkLabel1
            // 
            this.LinkLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LinkLabel1.Location = new System.Drawing.Point(61, 72);
            this.LinkLabel1.Name = "LinkLabel1";
            this.LinkLabel1.Size = new System.Drawing.Size(227, 16);
            this.LinkLabel1.TabIndex = 5;
            this.LinkLabel1.TabStop = true;
            this.LinkLabel1.Text = "http://connect.example";
            this.LinkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabel1_LinkClicked);
            this.LinkLabel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LinkLabel1_MouseUp);
            // 
            // FrmiPassAccount
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(776, 419);
            this.Controls.Add(this.flexPanelLeft);
            this.Controls.Add(this.flexPanelRight);
            this.DockPadding.Top = 22;
            this.Name = "FrmiPassAccount";
            this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_iPassAccountStatus);
            this.flexPanelLeft.ResumeLayout(false);
            this.flexPanelRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void LinkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
         
        }

        private void lnkLblInvoicing_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
          
        }

        private void lnkWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
         
        }

        /// <summary>
        /// MouseUp fires for any mouse button released over the label, not only a left click on the
        /// link text.
        /// </summary>
        private void LinkLabel1_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // The sender is cast to LinkLabel, so this handler only works when it is attached
                // to a link label.
                System.Diagnostics.Process.Start("iexplore.exe", ((LinkLabel)sender).Text);
            }
            catch (Exception ex)
            {
                // Failures such as a missing executable are logged under this tag and swallowed,
                // so the form stays open.
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }
        /// <summary>
        /// This uses the same pattern as LinkLabel1_MouseUp, applied to the invoicing link.
        /// </summary>
        private void lnkLblInvoicing_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("iexplore.exe", ((LinkLabel)sender).Text);
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }
        /// <summary>
        /// This uses the same pattern again, and the address it opens is the localized text
        /// assigned in the constructor.
        /// </summary>
        private void lnkWebsite_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("iexplore.exe", ((LinkLabel)sender).Text);
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

    }
}
