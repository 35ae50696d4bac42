/*
 * Edits the user name, password and domain stored for each dial-up account. The constructor
 * localizes the captions, applies the skin font, wires the combo's selection handler and fills the
 * combo with a placeholder plus two fixed account names. Each selection change looks up the combo
 * text in the shared DialAccountCredentials collection under
 * GUIContext.DataHandler.CriticalDetails, then loads or clears the three text boxes. Saving writes
 * the boxes back into that collection under the same key and asks the data handler to persist it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>
	/// Summary description for FrmDialSettings.
	/// </summary>
	public class FrmDialSettings : RoundForm
	{
		private ZMLabel lblLoginId;
		private ZMLabel lblPassword;
		private ZMLabel lblDomain;
		private ZMTextBox txtLoginId;
		private ZMTextBox txtPassword;
		private ZMTextBox txtDomain;
		private ImgButton imgButtonCancel;
		private ImgButton imgButtonOk;
		private ZMLabel lblServiceProvider;
		
		private FlexComboBox flexComboBoxServiceProvider;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmDialSettings()
		{
			// This must run first, because the steps below set properties on the controls it
			// creates and read the form Height that its ClientSize produces.
			InitializeComponent();
			this.Text = GUIContext.ActiveLang.getString(Common.DialupACSettings);
			GUIFuncLib.initDialogImages(this,true,"",50,this.Height-65);
			imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Close);
			imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Save);
			GUIFuncLib.initImgButton28(imgButtonCancel);
			GUIFuncLib.initImgButton28(imgButtonOk);
			GUIFuncLib.initCombo(this.flexComboBoxServiceProvider);
			
			
			//language stuff
			lblLoginId.Text = GUIContext.ActiveLang.getString(Common.UserName);
			lblPassword.Text = GUIContext.ActiveLang.getString(Common.Password);
			lblDomain.Text = GUIContext.ActiveLang.getString(Common.Domain);
			
			//init. fonts
			lblServiceProvider.Font = lblLoginId.Font = txtLoginId.Font = lblPassword.Font = 
			txtPassword.Font = lblDomain.Font = txtDomain.Font = this.Font = GUIFuncLib.ActiveSkin.FONTS_DATA;
			
			// Subscribing before the fill lets the initial selection set inside
			// FillServiceProviderList reach this handler.
			this.flexComboBoxServiceProvider.SelectedIndexChanged += new EventHandler(this.flexComboBoxServiceProvider_SelectedIndexChanged);
			this.FillServiceProviderList();
			
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.lblLoginId = new ZMLabel();
			this.lblPassword = new ZMLabel();
			this.lblDomain = new ZMLabel();
			this.txtLoginId = new ZMTextBox();
			this.txtPassword = new ZMTextBox();
			this.txtDomain = new ZMTextBox();
			this.imgButtonCancel = new ImgButton();
			this.imgButtonOk = new ImgButton();
			this.lblServiceProvider = new ZMLabel();
			this.flexComboBoxServiceProvider = new FlexComboBox();
			this.SuspendLayout();
			// 
			// lblLoginId
			// 
			this.lblLoginId.Location = new System.Drawing.Point(32, 88);
			this.lblLoginId.Name = "lblLoginId";
			this.lblLoginId.TabIndex = 4;
			this.lblLoginId.Text = GUIContext.ActiveLang.getString(Common.Label_LoginID);
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(32, 128);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.TabIndex = 5;
			this.lblPassword.Text = GUIContext.ActiveLang.getString(Common.Password);
			// 
			// lblDomain
			// 
			this.lblDomain.Location = new System.Drawing.Point(32, 168);
			this.lblDomain.Name = "lblDomain";
			this.lblDomain.TabIndex = 6;
			this.lblDomain.Text = GUIContext.ActiveLang.getString(Common.Domain);
			// 
			// txtLoginId
			// 
			this.txtLoginId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtLoginId.Location = new System.Drawing.Point(176, 88);
			this.txtLoginId.MaxLength = 50;
			this.txtLoginId.Name = "txtLoginId";
			this.txtLoginId.Size = new System.Drawing.Size(184, 23);
			this.txtLoginId.TabIndex = 7;
			this.txtLoginId.Text = "";
			// 
			// txtPassword
			// 
			this.txtPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtPassword.Location = new System.Drawing.Point(176, 128);
			this.txtPassword.MaxLength = 25;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(184, 23);
			this.txtPassword.TabIndex = 8;
			this.txtPassword.Text = "";
			// 
			// txtDomain
			// 
			this.txtDomain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDomain.Location = new System.Drawing.Point(176, 168);
			this.txtDomain.MaxLength = 50;
			this.txtDomain.Name = "txtDomain";
			this.txtDomain.Size = new System.Drawing.Size(184, 23);
			this.txtDomain.TabIndex = 9;
			this.txtDomain.Text = "";
			// 
			// imgButtonCancel
			// 
			this.imgButtonCancel.AutoSize = false;
			this.imgButtonCancel.Caption = "";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(288, 240);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = false;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 11;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// imgButtonOk
			// 
			this.imgButtonOk.AutoSize = false;
			this.imgButtonOk.Caption = "";
			this.imgButtonOk.CaptionAtBottom = false;
			this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonOk.ImageOff = null;
			this.imgButtonOk.ImageOn = null;
			this.imgButtonOk.Location = new System.Drawing.Point(200, 240);
			this.imgButtonOk.Name = "imgButtonOk";
			this.imgButtonOk.ShowFocusRect = false;
			this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
			this.imgButtonOk.TabIndex = 10;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// lblServiceProvider
			// 
			this.lblServiceProvider.AutoSize = true;
			this.lblServiceProvider.Location = new System.Drawing.Point(32, 48);
			this.lblServiceProvider.Name = "lblServiceProvider";
			this.lblServiceProvider.Size = new System.Drawing.Size(114, 19);
			this.lblServiceProvider.TabIndex = 12;
			this.lblServiceProvider.Text = GUIContext.ActiveLang.getString(Common.Label_ServiceProvider);
			// 
			// flexComboBoxServiceProvider
			// 
			this.flexComboBoxServiceProvider.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxServiceProvider.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxServiceProvider.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxServiceProvider.CaptionImage = null;
			this.flexComboBoxServiceProvider.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxServiceProvider.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxServiceProvider.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxServiceProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxServiceProvider.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxServiceProvider.HorizontalItemMargin = 0;
			this.flexComboBoxServiceProvider.ImageWidth = 0;
			this.flexComboBoxServiceProvider.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxServiceProvider.ItemSelectionMode = FlexListBoxSelMode.TextOnly;
			this.flexComboBoxServiceProvider.Location = new System.Drawing.Point(176, 48);
			this.flexComboBoxServiceProvider.Name = "flexComboBoxServiceProvider";
			this.flexComboBoxServiceProvider.Size = new System.Drawing.Size(184, 24);
			this.flexComboBoxServiceProvider.TabIndex = 38;
			this.flexComboBoxServiceProvider.VerticalItemMargin = 0;

			// 
			// FrmDialSettings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
			this.ClientSize = new System.Drawing.Size(378, 272);
			this.Controls.Add(this.flexComboBoxServiceProvider);
			this.Controls.Add(this.lblServiceProvider);
			this.Controls.Add(this.imgButtonCancel);
			this.Controls.Add(this.imgButtonOk);
			this.Controls.Add(this.txtDomain);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.txtLoginId);
			this.Controls.Add(this.lblDomain);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.lblLoginId);
			this.DockPadding.Top = 22;
			this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmDialSettings";
			this.Text = "FrmDialSettings";
			this.ResumeLayout(false);

		}
		#endregion

		private void flexComboBoxServiceProvider_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				DialAccountsData dialAccountCredentials = GUIContext.DataHandler.CriticalDetails.DialAccountCredentials;
				
				// The combo text is the lookup key. Any text with no stored entry clears all three
				// boxes, so values from a previously selected provider never linger.
				if ( dialAccountCredentials.Contains(flexComboBoxServiceProvider.Text) )
				{
					txtLoginId.Text = dialAccountCredentials[flexComboBoxServiceProvider.Text].DialUserId;
					txtPassword.Text = dialAccountCredentials[flexComboBoxServiceProvider.Text].DialPassword;
					txtDomain.Text = dialAccountCredentials[flexComboBoxServiceProvider.Text].DialDomain;
				}
				else
					ClearFields();
			}
			catch(Exception ex)
			{
				// Lookup failures are only logged, leaving the boxes as they were.
				GUIFuncLib.ActiveBugsHandler.Log(ex, "CyreZo");
			}
		}
		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			DialAccountsData dialAccountCredentials = GUIContext.DataHandler.CriticalDetails.DialAccountCredentials;
			try
			{
				// Index 0 is the placeholder and -1 means nothing is selected. Both make Save
				// return silently, with no message.
				if (flexComboBoxServiceProvider.SelectedIndex <= 0)
					return;
				ProviderCollection dialProvider;
				// An existing entry is updated in place, and a missing one starts as a new
				// ProviderCollection.
				if (!dialAccountCredentials.Contains(flexComboBoxServiceProvider.Text) )
					dialProvider = new ProviderCollection();
				else
					dialProvider = dialAccountCredentials[flexComboBoxServiceProvider.Text];
			
				dialProvider.DialUserId = txtLoginId.Text;
				dialProvider.DialPassword = txtPassword.Text;
				dialProvider.DialDomain = txtDomain.Text;

				// Remove followed by Add stores dialProvider under the provider name, replacing
				// any earlier entry for that name.
				dialAccountCredentials.Remove(flexComboBoxServiceProvider.Text);
				dialAccountCredentials.Add(flexComboBoxServiceProvider.Text, dialProvider);
				
				// The collection is assigned back and then persisted. The confirmation message
				// appears only if UpdateCriticalData returns without throwing.
				GUIContext.DataHandler.CriticalDetails.DialAccountCredentials = dialAccountCredentials;
				GUIContext.DataHandler.UpdateCriticalData();
				DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.DialupCredentials) + 
							 flexComboBoxServiceProvider.Text + GUIContext.ActiveLang.getString(Common.Saved), this, 
							 MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			catch(Exception ex)
			{
				// On any failure the error is logged, no confirmation is shown and the dialog
				// stays open.
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}

		private void imgButtonCancel_Click(object sender, EventArgs e)
		{
			try
			{
				// Closing saves nothing, so unsaved edits in the boxes are dropped.
				Close();
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex,false);
			}
		}

		private void FillServiceProviderList()
		{
			flexComboBoxServiceProvider.Items.Clear();
			try
			{
				flexComboBoxServiceProvider.BeginUpdate();

				// Add blank item
				FlexListItem itemBlank = new FlexListItem("Select Account...", "", null, null);			
				flexComboBoxServiceProvider.Items.Add(itemBlank);

				// Add "HOME" item
				FlexListItem itemHome = new FlexListItem("HOME", "HOME", null, null);			
				flexComboBoxServiceProvider.Items.Add(itemHome);

				// Add "Network Aggregator" item
				FlexListItem itemNA = new FlexListItem("NETWORK AGGREGATOR", "NETWORK AGGREGATOR", null, null);			
				flexComboBoxServiceProvider.Items.Add(itemNA);

				// set default selN index as blank
				flexComboBoxServiceProvider.SelectedIndex = 0;

				// Calling the handler directly loads the boxes for the placeholder whether or not
				// the assignment above raised SelectedIndexChanged.
				flexComboBoxServiceProvider_SelectedIndexChanged(null, EventArgs.Empty);
			}
			
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
			finally
			{
				// EndUpdate sits in finally so the combo resumes drawing even when adding items
				// throws.
				flexComboBoxServiceProvider.EndUpdate();
			}
		}

		/// <summary>
		/// Used whenever the selected provider has no stored credentials.
		/// </summary>
		private void ClearFields()
		{
			txtLoginId.Text = "";
			txtPassword.Text = "";
			txtDomain.Text = "";
		}
	}
}
