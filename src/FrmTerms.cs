/*
 * Shows the license text in a panel with Accept and Reject buttons. Accept closes the form with
 * DialogResult OK and Reject with Cancel, so a caller can tell which was chosen. After
 * InitializeComponent, the constructor overrides the panel's colours, border and curvature, the
 * label colour and the button captions.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace CyreZo
{
	public class FrmTerms : RoundForm
	{
		#region "Members"
		private ImgButton imgButtonAccept;
		private ImgButton imgButtonReject;
		private flexInfoArcPanel panel1;
		private System.Windows.Forms.Label lblHeader;
		private System.Windows.Forms.Label lblTerms;
		private System.Windows.Forms.RichTextBox rtbAggrement;
		private System.ComponentModel.Container components = null;
		#endregion

		public FrmTerms()
		{
			InitializeComponent();
			panel1.Curvature = 10;
			panel1.BorderStyle = BorderStyle.FixedSingle;
			panel1.BorderWidth = 2f;
			panel1.BackColor = Color.FromArgb(254, 231, 189);
			panel1.BorderColor = Color.FromArgb(247,148,10);
			imgButtonAccept.Caption = "Accept";
			imgButtonReject.Caption = "Reject";
			this.lblTerms.BackColor = Color.FromArgb(193, 188, 178);
			this.rtbAggrement.Text = GUIContext.ActiveLang.getString(Common.VPNLicense);
			this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_ZMWLANTermsAndConditions);
			this.lblHeader.Text = GUIFuncLib.ActiveLang.getString(Common.Label_ReadTheTermsAndConditions);
			this.lblTerms.Font = this.lblHeader.Font = GUIContext.ActiveSkin.FONTS_MENU_BOLD;
			GUIFuncLib.initImgButton2(this.imgButtonAccept);
			GUIFuncLib.initImgButton2(this.imgButtonReject);
			// Placed after InitializeComponent because it reads this.Height, which only takes its
			// value once ClientSize is set there; the y value sits 65 pixels above that height.
			GUIFuncLib.initDialogImages((RoundForm)this,true,"",50,this.Height-65);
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
			this.imgButtonAccept = new ImgButton();
			this.imgButtonReject = new ImgButton();
			this.panel1 = new flexInfoArcPanel();
			this.lblHeader = new System.Windows.Forms.Label();
			this.rtbAggrement = new System.Windows.Forms.RichTextBox();
			this.lblTerms = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// imgButtonAccept
			// 
			this.imgButtonAccept.AutoSize = false;
			this.imgButtonAccept.Caption = "";
			this.imgButtonAccept.CaptionAtBottom = false;
			this.imgButtonAccept.ImageOff = null;
			this.imgButtonAccept.ImageOn = null;
			this.imgButtonAccept.Location = new System.Drawing.Point(232, 320);
			this.imgButtonAccept.Name = "imgButtonAccept";
			this.imgButtonAccept.ShowFocusRect = false;
			this.imgButtonAccept.Size = new System.Drawing.Size(80, 24);
			this.imgButtonAccept.TabIndex = 4;
			this.imgButtonAccept.Click += new System.EventHandler(this.imgButtonAccept_Click);
			// 
			// imgButtonReject
			// 
			this.imgButtonReject.AutoSize = false;
			this.imgButtonReject.Caption = "";
			this.imgButtonReject.CaptionAtBottom = false;
			this.imgButtonReject.ImageOff = null;
			this.imgButtonReject.ImageOn = null;
			this.imgButtonReject.Location = new System.Drawing.Point(336, 320);
			this.imgButtonReject.Name = "imgButtonReject";
			this.imgButtonReject.ShowFocusRect = false;
			this.imgButtonReject.Size = new System.Drawing.Size(80, 24);
			this.imgButtonReject.TabIndex = 5;
			this.imgButtonReject.Click += new System.EventHandler(this.imgButtonReject_Click);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(128)));
			this.panel1.BorderWidth = 1F;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.lblTerms,
																				 this.rtbAggrement});
			this.panel1.HeaderCaptionImage = null;
			this.panel1.HeaderCaptionText = null;
			this.panel1.Location = new System.Drawing.Point(32, 64);
			this.panel1.Name = "panel1";
			this.panel1.ShowHeader = false;
			this.panel1.Size = new System.Drawing.Size(368, 232);
			this.panel1.TabIndex = 6;
			// 
			// lblHeader
			// 
			this.lblHeader.Location = new System.Drawing.Point(24, 24);
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.Size = new System.Drawing.Size(392, 32);
			this.lblHeader.TabIndex = 7;
			// 
			// rtbAggrement
			// 
			this.rtbAggrement.Location = new System.Drawing.Point(16, 40);
			this.rtbAggrement.Name = "rtbAggrement";
			this.rtbAggrement.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
			this.rtbAggrement.Size = new System.Drawing.Size(336, 176);
			this.rtbAggrement.TabIndex = 0;
			this.rtbAggrement.Text = "";
			// 
			// lblTerms
			// 
			this.lblTerms.BackColor = System.Drawing.Color.AliceBlue;
			this.lblTerms.Location = new System.Drawing.Point(16, 17);
			this.lblTerms.Name = "lblTerms";
			this.lblTerms.Size = new System.Drawing.Size(336, 23);
			this.lblTerms.TabIndex = 1;
			this.lblTerms.Text = GUIContext.ActiveLang.getString(Common.Label_TermsAndConditions);
			this.lblTerms.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FrmTerms
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(434, 352);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblHeader,
																		  this.panel1,
																		  this.imgButtonReject,
																		  this.imgButtonAccept});
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "FrmTerms";
			this.Text = "FrmTerms";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region "Methods&EventHandlers"

		private void imgButtonAccept_Click(object sender, System.EventArgs e)
		{
			// Set before Close so the result is in place when the form shuts.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void imgButtonReject_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		#endregion
	}
}
