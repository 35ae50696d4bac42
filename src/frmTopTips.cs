/*
 * Shows a skinned tip dialog: a cost-ranking message, two star images beside lowest-cost and
 * highest-cost labels, a don't-show-again box and an Ok button. The constructor builds the
 * designer layout, then replaces its fonts, colors, images and icon with the active skin's. Ok
 * writes "FALSE" to the current user's TopTips registry value when the box is checked, then
 * closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CyreZo
{
	public class frmTopTips : RoundForm
	{
		#region "Members"
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.CheckBox chkDontShow;
		private ImgButton imgButtonOk;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lblTip;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.ComponentModel.Container components = null;
		#endregion
		
		#region "Constructors"
		public frmTopTips()
		{
			InitializeComponent();
			// Must follow InitializeComponent, since it reads the Height that the designer's
			// ClientSize sets.
			GUIFuncLib.initDialogImages((RoundForm)this,true,"",50,this.Height-65);	
			this.pictureBox1.Image = GUIFuncLib.ActiveSkin.IMAGES_MESSAGE_STAR5;
			this.pictureBox2.Image = GUIFuncLib.ActiveSkin.IMAGES_MESSAGE_STAR1;
			this.Icon = GUIFuncLib.ActiveSkin.ICON_MESSAGE_STAR;
			this.BackColor = Color.White;
			this.lblTip.Font = GUIFuncLib.ActiveSkin.FONTS_DATA;
			this.lblMessage.Font = GUIFuncLib.ActiveSkin.FONTS_DATA;
			this.label1.Font = GUIFuncLib.ActiveSkin.FONTS_DATA;
			this.label2.Font = GUIFuncLib.ActiveSkin.FONTS_DATA;
			this.chkDontShow.Font = GUIFuncLib.ActiveSkin.FONTS_DATA;
			// Overrides the Navy set in InitializeComponent, so all four labels end up black.
			this.label2.ForeColor = this.label1.ForeColor = this.lblTip.ForeColor = this.lblMessage.ForeColor = Color.Black;
			imgButtonOk.Caption = "&Ok";
			GUIFuncLib.initImgButton28(this.imgButtonOk);
			this.CenterToScreen();
		}
		#endregion
		#region "Methods"
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// InitializeComponent never assigns components, so it stays null and only the base
				// dispose runs.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		#region "Windows Form Designer generated code"
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmTopTips));
			this.imgButtonOk = new ImgButton();
			this.lblMessage = new System.Windows.Forms.Label();
			this.lblTip = new System.Windows.Forms.Label();
			this.chkDontShow = new System.Windows.Forms.CheckBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// imgButtonOk
			// 
			this.imgButtonOk.AutoSize = false;
			this.imgButtonOk.Caption = "";
			this.imgButtonOk.CaptionAtBottom = false;
			this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonOk.ImageOff = null;
			this.imgButtonOk.ImageOn = null;
			this.imgButtonOk.Location = new System.Drawing.Point(320, 192);
			this.imgButtonOk.Name = "imgButtonOk";
			this.imgButtonOk.ShowFocusRect = false;
			this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
			this.imgButtonOk.TabIndex = 14;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// lblMessage
			// 
			this.lblMessage.ForeColor = System.Drawing.Color.Navy;
			this.lblMessage.Location = new System.Drawing.Point(64, 24);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(328, 56);
			this.lblMessage.TabIndex = 1;
			this.lblMessage.Text = GUIContext.ActiveLang.getString(Common.Label_ConnectionRankedTermsCost);
			// 
			// lblTip
			// 
			this.lblTip.Location = new System.Drawing.Point(16, 24);
			this.lblTip.Name = "lblTip";
			this.lblTip.Size = new System.Drawing.Size(40, 23);
			this.lblTip.TabIndex = 2;
			this.lblTip.Text = GUIContext.ActiveLang.getString(Common.Label_Tip) + ":";
			// 
			// chkDontShow
			// 
			this.chkDontShow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkDontShow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkDontShow.Location = new System.Drawing.Point(16, 160);
			this.chkDontShow.Name = "chkDontShow";
			this.chkDontShow.Size = new System.Drawing.Size(168, 24);
			this.chkDontShow.TabIndex = 3;
			this.chkDontShow.Text = GUIFuncLib.ActiveLang.getString(Common.Label_DontShowTipAgain);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.pictureBox1.Location = new System.Drawing.Point(32, 96);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(96, 24);
			this.pictureBox1.TabIndex = 4;
			this.pictureBox1.TabStop = false;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.pictureBox2.Location = new System.Drawing.Point(96, 128);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(24, 24);
			this.pictureBox2.TabIndex = 15;
			this.pictureBox2.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.ForeColor = System.Drawing.Color.Navy;
			this.label1.Location = new System.Drawing.Point(136, 96);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(186, 16);
			this.label1.TabIndex = 16;
			this.label1.Text = GUIContext.ActiveLang.getString(Common.Label_LowestCost);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.ForeColor = System.Drawing.Color.Navy;
			this.label2.Location = new System.Drawing.Point(136, 128);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(195, 16);
			this.label2.TabIndex = 17;
			this.label2.Text = GUIContext.ActiveLang.getString(Common.Label_HighestCost);
			// 
			// frmTopTips
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 224);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label2,
																		  this.label1,
																		  this.pictureBox2,
																		  this.pictureBox1,
																		  this.chkDontShow,
																		  this.lblTip,
																		  this.lblMessage,
																		  this.imgButtonOk});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "frmTopTips";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_CyreZoTopTips);
			this.ResumeLayout(false);

		}
		#endregion
		#region "EventHandlers"
		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			// When unchecked, nothing is written and any stored value stays unchanged.
			if(this.chkDontShow.Checked)
				GUIContext.Instance.SetRegistryKey(Registry.CurrentUser,"Software\\CyreZo","TopTips","FALSE") ;
			this.Close() ;
		}
		#endregion
	}
}
