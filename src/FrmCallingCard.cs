/*
 * Shows a dialog for editing the dial sequence and PIN of a CallingCardOptions object. The
 * constructor stores the object, defaults the result to Cancel, builds the controls and applies
 * localized captions and skin fonts. On Load the textboxes are filled from the object. The Symbols
 * button opens a popup menu, and each choice appends one dial character to the sequence. OK checks
 * that both fields are filled in, writes them back and closes. Cancel closes without writing
 * anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Menus;

namespace CyreZo
{
	public class FrmCallingCard : RoundForm
	{
		private ImgButton imgButtonCancel;
		private ImgButton imgButtonOk;
		private ZMLabel lblPIN;
		private ZMLabel lblDialSequence;
		private ImgButton imgButtonSymbols;
		private ZMTextBox txtPIN;
		private ZMTextBox txtDialSeqence;
		/// <summary>
		/// Read on Load and overwritten only after OK passes validation, so a cancelled dialog
		/// leaves it untouched.
		/// </summary>
		private CallingCardOptions callingCard;
		/// <summary>
		/// Starts as Cancel and becomes OK only in imgButtonOk_Click, so closing the dialog any
		/// other way leaves Cancel.
		/// </summary>
		private System.Windows.Forms.DialogResult dlgResult;

		private System.ComponentModel.Container components = null;

		public FrmCallingCard(CallingCardOptions newCallingCard)
		{
			this.callingCard = newCallingCard;
			dlgResult = DialogResult.Cancel;			
			InitializeComponent();

			GUIFuncLib.initDialogImages((RoundForm)this, true, "", 50, this.Height);
			this.Text		= GUIContext.ActiveLang.getString(Common.FormTitle_CallingCards);			
			this.lblDialSequence.Font	= GUIContext.ActiveSkin.FONTS_DATA;
			this.lblDialSequence.Text	= GUIContext.ActiveLang.getString(Common.Label_DialSequence);
			this.lblPIN.Font				= GUIContext.ActiveSkin.FONTS_DATA;
			this.lblPIN.Text				= GUIContext.ActiveLang.getString(Common.Label_PIN);
			this.imgButtonOk.Caption		= GUIContext.ActiveLang.getString(Common.Ok);
			this.imgButtonCancel.Caption	= GUIContext.ActiveLang.getString(Common.Cancel);
			// This caption is a fixed literal rather than an ActiveLang lookup, so it stays the
			// same in every language.
			this.imgButtonSymbols.Caption   = "Symbols";
			GUIFuncLib.initImgButton28(this.imgButtonOk);
			GUIFuncLib.initImgButton28(this.imgButtonCancel);
			GUIFuncLib.initImgButton28(this.imgButtonSymbols);
		}
		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		#region InitializeComponent
		///<summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		///</summary>
		private void InitializeComponent()
		{
			this.txtPIN = new ZMTextBox();
			this.lblPIN = new ZMLabel();
			this.txtDialSeqence = new ZMTextBox();
			this.lblDialSequence = new ZMLabel();
			this.imgButtonCancel = new ImgButton();
			this.imgButtonOk = new ImgButton();
			this.imgButtonSymbols = new ImgButton();
			this.SuspendLayout();
			// 
			// txtPIN
			// 
			this.txtPIN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPIN.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtPIN.Location = new System.Drawing.Point(129, 88);
			this.txtPIN.MaxLength = 50;
			this.txtPIN.Name = "txtPIN";
			this.txtPIN.PasswordChar = '*';
			this.txtPIN.Size = new System.Drawing.Size(112, 22);
			this.txtPIN.TabIndex = 17;
			this.txtPIN.Text = "";
			// 
			// lblPIN
			// 
			this.lblPIN.AutoSize = true;
			this.lblPIN.Location = new System.Drawing.Point(36, 86);
			this.lblPIN.Name = "lblPIN";
			this.lblPIN.Size = new System.Drawing.Size(23, 16);
			this.lblPIN.TabIndex = 16;
			this.lblPIN.Text = GUIFuncLib.ActiveLang.getString(Common.Label_PIN);
			// 
			// txtDialSeqence
			// 
			this.txtDialSeqence.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDialSeqence.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtDialSeqence.Location = new System.Drawing.Point(129, 48);
			this.txtDialSeqence.MaxLength = 50;
			this.txtDialSeqence.Name = "txtDialSeqence";
			this.txtDialSeqence.Size = new System.Drawing.Size(209, 22);
			this.txtDialSeqence.TabIndex = 15;
			this.txtDialSeqence.Text = "";
			// 
			// lblDialSequence
			// 
			this.lblDialSequence.AutoSize = true;
			this.lblDialSequence.Location = new System.Drawing.Point(36, 48);
			this.lblDialSequence.Name = "lblDialSequence";
			this.lblDialSequence.Size = new System.Drawing.Size(78, 16);
			this.lblDialSequence.TabIndex = 14;
			this.lblDialSequence.Text = GUIContext.ActiveLang.getString(Common.Label_DialSequence);
			// 
			// imgButtonCancel
			// 
			this.imgButtonCancel.AutoSize = false;
			this.imgButtonCancel.Caption = "&Cancel";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(296, 144);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = true;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 21;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// imgButtonOk
			// 
			this.imgButtonOk.AutoSize = false;
			this.imgButtonOk.Caption = "&OK";
			this.imgButtonOk.CaptionAtBottom = false;
			this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonOk.ImageOff = null;
			this.imgButtonOk.ImageOn = null;
			this.imgButtonOk.Location = new System.Drawing.Point(200, 144);
			this.imgButtonOk.Name = "imgButtonOk";
			this.imgButtonOk.ShowFocusRect = true;
			this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
			this.imgButtonOk.TabIndex = 20;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// imgButtonSymbols
			// 
			this.imgButtonSymbols.AutoSize = false;
			this.imgButtonSymbols.Caption = "Symbols";
			this.imgButtonSymbols.CaptionAtBottom = false;
			this.imgButtonSymbols.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonSymbols.ImageOff = null;
			this.imgButtonSymbols.ImageOn = null;
			this.imgButtonSymbols.Location = new System.Drawing.Point(262, 88);
			this.imgButtonSymbols.Name = "imgButtonSymbols";
			this.imgButtonSymbols.ShowFocusRect = true;
			this.imgButtonSymbols.Size = new System.Drawing.Size(80, 24);
			this.imgButtonSymbols.TabIndex = 22;
			this.imgButtonSymbols.Click += new System.EventHandler(this.imgButtonSymbols_Click);
			// 
			// FrmCallingCard
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 184);
			this.Controls.Add(this.imgButtonSymbols);
			this.Controls.Add(this.imgButtonCancel);
			this.Controls.Add(this.imgButtonOk);
			this.Controls.Add(this.txtPIN);
			this.Controls.Add(this.lblPIN);
			this.Controls.Add(this.txtDialSeqence);
			this.Controls.Add(this.lblDialSequence);
			this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmCallingCard";
			this.Text = "FrmCallingCard";
			this.Load += new System.EventHandler(this.FrmCallingCard_Load);
			this.Controls.SetChildIndex(this.lblDialSequence, 0);
			this.Controls.SetChildIndex(this.txtDialSeqence, 0);
			this.Controls.SetChildIndex(this.lblPIN, 0);
			this.Controls.SetChildIndex(this.txtPIN, 0);
			this.Controls.SetChildIndex(this.imgButtonOk, 0);
			this.Controls.SetChildIndex(this.imgButtonCancel, 0);
			this.Controls.SetChildIndex(this.imgButtonSymbols, 0);
			this.ResumeLayout(false);
		}
		#endregion
		
		private void imgButtonSymbols_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Each item text starts with the dial character, followed by spaces and a
				// description. All twelve items share OnpopupMenuClick, which relies on that
				// leading character.
				MenuCommand [] commands = new MenuCommand[12]									
					{
						new MenuCommand("E        Country Code",				new System.EventHandler(this.OnpopupMenuClick)),
						new MenuCommand("F        Area Code",					new System.EventHandler(this.OnpopupMenuClick)),
						new MenuCommand("G        Phone Number",				new System.EventHandler(this.OnpopupMenuClick)),
						new MenuCommand("H        Card Number(PIN)",				new System.EventHandler(this.OnpopupMenuClick)),
						new MenuCommand("P        Pluse-dial subsequent numbers",     new System.EventHandler(this.OnpopupMenuClick)),
						new MenuCommand("T        Tone-dial subsequent numbers",     new System.EventHandler(this.OnpopupMenuClick)),
						new MenuCommand("W        Wait for second dial tone",     new System.EventHandler(this.OnpopupMenuClick)),
						new MenuCommand(",        Pause",					new System.EventHandler(this.OnpopupMenuClick)),
						new MenuCommand("!        Flash",					new System.EventHandler(this.OnpopupMenuClick)),
						new MenuCommand("@        Wait for quiet answer",     new System.EventHandler(this.OnpopupMenuClick)),
						new MenuCommand("$        Wait for calling card prompt tone",     new System.EventHandler(this.OnpopupMenuClick)),
						new MenuCommand("?        Wait for user input",     new System.EventHandler(this.OnpopupMenuClick))							
					};
				PopupMenu popupMenu = new PopupMenu();
				popupMenu.MenuCommands.AddRange(commands);

				if (popupMenu.MenuCommands.Count > 0)
					popupMenu.TrackPopup(Control.MousePosition);
			}
			catch(Exception exp)
			{
				GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
		}

		private void OnpopupMenuClick(object sender, EventArgs e)
		{		
			try
			{
				// Only the first character is appended, always at the end of the text. Choosing "W
				// Wait for second dial tone" turns "9," into "9,W".
				this.txtDialSeqence.Text = this.txtDialSeqence.Text +((MenuCommand)sender).Text.Substring(0,1);
			}
			catch(Exception exp)
			{
				GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
		}

		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The dial sequence is checked before the PIN, so only one error shows at a time.
				// Whitespace-only input counts as empty, but the values stored below keep their
				// untrimmed text.
				if (this.txtDialSeqence.Text.Trim().Length == 0)
				{
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.EnterDialSequence), this, MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.txtDialSeqence.Focus();
				}
					
				else if (this.txtPIN.Text.Trim().Length == 0)
				{
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.EnterPin), this, MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.txtPIN.Focus();
				}
					
				else
				{
					callingCard.DialSequence = this.txtDialSeqence.Text;
					callingCard.Pin = this.txtPIN.Text;
					// The result is set before Close so that it reads OK once the form has closed.
					this.dlgResult = DialogResult.OK;					
					this.Close();
				}
			}
			catch(Exception exp)
			{
				GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
		}	

		private void FrmCallingCard_Load(object sender, System.EventArgs e)
		{
			try
			{
				// With no options object the fields stay blank.
				if (this.callingCard != null)
				{
					this.txtDialSeqence.Text	= this.callingCard.DialSequence;
					this.txtPIN.Text			= this.callingCard.Pin;
				}
			}
			catch(Exception exp)
			{
				GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
		}

		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			// Closes without copying the fields into callingCard, so any edits are discarded and
			// dlgResult stays Cancel.
			this.Close();
		}
	}
}
