/*
 * Shows a dialog that lists available updates and sends the user's answer to the SCM client. The
 * constructor applies skin and language text, fills the reminder combo with tick durations and
 * stores the update list. The list is laid out in the scrolling inner panel when the form loads.
 * Download and Remind send their message, set msgSentToSCM and close the form. The Closing handler
 * sends a plain response only when no button has sent one, so each close produces at most one
 * message while connected.
 */
namespace CyreZo
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.ServiceProcess;



	public class FrmUpdAvailable : RoundForm
	{
		private ZMLabel lblCaption;
		private ZMPanel pnlOuter;
		private ZMPanel pnlInner;
		private ImgButton imgButtonDownload;
		private FlexComboBox flexComboBoxReminder;
		
		/// <summary>
		/// Holds UpdateStruct entries; it is set by the constructor and read when the form loads.
		/// </summary>
		System.Collections.ArrayList updates;
		private ZMLabel lblReminder;
		private ImgButton imgButtonRemind;
		private System.Windows.Forms.Timer tmrTimeout;
		private System.ComponentModel.IContainer components;
		private bool activated = false;
		/// <summary>
		/// Set once a button has sent a response, so FrmUpdAvailable_Closing does not send a second
		/// message.
		/// </summary>
		bool msgSentToSCM = false;
		private MelsatiaPrefs zafariprefs = new MelsatiaPrefs();
		public FrmUpdAvailable(System.Collections.ArrayList newUpdates)
		{
			InitializeComponent();

			this.Text = GUIContext.ActiveLang.getString(Common.AutoUpdates);
			
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmUpdAvailable_Closing);

			GUIFuncLib.initDialogImages(this, true);

			if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
				this.TopMost = true;

			//Setting all objects as per skins and language
			lblCaption.Font = GUIContext.ActiveSkin.FONTS_DATA;
			lblCaption.ForeColor = GUIContext.ActiveSkin.COLORS_FORE_MESSAGE_TEXT;
			lblCaption.Text = GUIContext.ActiveLang.getString(Common.AutoUpdateAvailable);
			imgButtonDownload.Caption = GUIContext.ActiveLang.getString(Common.DownLoad);
			imgButtonRemind.Caption = GUIContext.ActiveLang.getString(Common.Remind);

			//Buttons Title font color & background Color initialization Fuction call
			GUIFuncLib.initImgButton28(imgButtonDownload);
			GUIFuncLib.initImgButton28(imgButtonRemind);

			this.imgButtonDownload.Click += new System.EventHandler(this.imgButtonDownload_Click);
			this.imgButtonRemind.Click += new System.EventHandler(this.imgButtonRemind_Click);
			
			lblReminder.Text = GUIContext.ActiveLang.getString(Common.Remind);
			GUIFuncLib.initCombo(flexComboBoxReminder);
			fillCombo();
			// Assigning here is early enough because fillUpdateControls runs from the Load event,
			// which fires after construction.
			updates = newUpdates;

			this.TopMost = true;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			// With no control box the title bar has no close button, but any close that still
			// happens goes through FrmUpdAvailable_Closing.
			this.ControlBox = false;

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
			this.components = new System.ComponentModel.Container();
			this.lblCaption = new ZMLabel();
			this.pnlOuter = new ZMPanel();
			this.pnlInner = new ZMPanel();
			this.imgButtonDownload = new ImgButton();
			this.flexComboBoxReminder = new FlexComboBox();
			this.lblReminder = new ZMLabel();
			this.imgButtonRemind = new ImgButton();
			this.tmrTimeout = new System.Windows.Forms.Timer(this.components);
			this.pnlOuter.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblCaption
			// 
			this.lblCaption.Location = new System.Drawing.Point(16, 16);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(504, 32);
			this.lblCaption.TabIndex = 4;
            this.lblCaption.Text = GUIContext.ActiveLang.getString(Common.Label_UpdatesAvailable);
			// 
			// pnlOuter
			// 
			this.pnlOuter.AutoScroll = true;
			this.pnlOuter.Controls.Add(this.pnlInner);
			this.pnlOuter.DockPadding.All = 2;
			this.pnlOuter.Location = new System.Drawing.Point(8, 72);
			this.pnlOuter.Name = "pnlOuter";
			this.pnlOuter.Size = new System.Drawing.Size(512, 56);
			this.pnlOuter.TabIndex = 5;
			// 
			// pnlInner
			// 
			this.pnlInner.Location = new System.Drawing.Point(8, 8);
			this.pnlInner.Name = "pnlInner";
			this.pnlInner.Size = new System.Drawing.Size(488, 16);
			this.pnlInner.TabIndex = 0;
			// 
			// imgButtonDownload
			// 
			this.imgButtonDownload.AutoSize = false;
			this.imgButtonDownload.Caption = "";
			this.imgButtonDownload.CaptionAtBottom = false;
			this.imgButtonDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonDownload.ImageOff = null;
			this.imgButtonDownload.ImageOn = null;
			this.imgButtonDownload.Location = new System.Drawing.Point(432, 160);
			this.imgButtonDownload.Name = "imgButtonDownload";
			this.imgButtonDownload.ShowFocusRect = false;
			this.imgButtonDownload.Size = new System.Drawing.Size(80, 24);
			this.imgButtonDownload.TabIndex = 13;
			// 
			// flexComboBoxReminder
			// 
			this.flexComboBoxReminder.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxReminder.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxReminder.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxReminder.CaptionImage = null;
			this.flexComboBoxReminder.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxReminder.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxReminder.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.flexComboBoxReminder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxReminder.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.flexComboBoxReminder.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxReminder.HorizontalItemMargin = 0;
			this.flexComboBoxReminder.ImageWidth = 0;
			this.flexComboBoxReminder.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxReminder.ItemSelectionMode = FlexListBoxSelMode.SingleSelection;
			this.flexComboBoxReminder.Location = new System.Drawing.Point(384, 96);
			this.flexComboBoxReminder.Name = "flexComboBoxReminder";
			this.flexComboBoxReminder.Size = new System.Drawing.Size(136, 23);
			this.flexComboBoxReminder.TabIndex = 15;
			this.flexComboBoxReminder.VerticalItemMargin = 0;
			// 
			// lblReminder
			// 
			this.lblReminder.Location = new System.Drawing.Point(240, 96);
			this.lblReminder.Name = "lblReminder";
			this.lblReminder.Size = new System.Drawing.Size(136, 24);
			this.lblReminder.TabIndex = 16;
			this.lblReminder.Text = GUIContext.ActiveLang.getString(Common.Label_RemindMe);
			this.lblReminder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// imgButtonRemind
			// 
			this.imgButtonRemind.AutoSize = false;
			this.imgButtonRemind.Caption = "";
			this.imgButtonRemind.CaptionAtBottom = false;
			this.imgButtonRemind.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonRemind.ImageOff = null;
			this.imgButtonRemind.ImageOn = null;
			this.imgButtonRemind.Location = new System.Drawing.Point(320, 160);
			this.imgButtonRemind.Name = "imgButtonRemind";
			this.imgButtonRemind.ShowFocusRect = false;
			this.imgButtonRemind.Size = new System.Drawing.Size(80, 24);
			this.imgButtonRemind.TabIndex = 17;
			// 
			// FrmUpdAvailable
			// 
													this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
			this.ClientSize = new System.Drawing.Size(544, 192);
			this.Controls.Add(this.imgButtonRemind);
			this.Controls.Add(this.lblReminder);
			this.Controls.Add(this.flexComboBoxReminder);
			this.Controls.Add(this.imgButtonDownload);
			this.Controls.Add(this.pnlOuter);
			this.Controls.Add(this.lblCaption);
			this.DockPadding.Top = 22;
														this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmUpdAvailable";
			this.Text = "FrmUpdAvailable";
			this.Load += new System.EventHandler(this.FrmUpdAvailable_Load);
			this.Activated += new System.EventHandler(this.FrmUpdAvailable_Activated);
			this.pnlOuter.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// Each item's value is a duration in DateTime ticks (10,000,000 per second) stored as a
		/// string, which imgButtonRemind_Click parses back with long.Parse.
		/// </summary>
		void fillCombo()
		{
			try
			{
                // One hour is 3600 s × 10,000,000 = 36,000,000,000 ticks; the day and week values
                // are 24 and 168 times that.
                this.flexComboBoxReminder.Items.Add(new FlexListItem(GUIContext.ActiveLang.getString(Common.OneHour), (36000000000).ToString(), null));
                this.flexComboBoxReminder.Items.Add(new FlexListItem(GUIContext.ActiveLang.getString(Common.OneDay), (864000000000).ToString(), null));
                this.flexComboBoxReminder.Items.Add(new FlexListItem(GUIContext.ActiveLang.getString(Common.OneWeek), (6048000000000).ToString(), null));
                // Preselects the one-hour entry by its display text, so Remind works without the
                // user choosing a duration.
                GUIFuncLib.FindByTextInFlexCombo(flexComboBoxReminder, GUIContext.ActiveLang.getString(Common.OneHour), true);
			}
			catch(Exception ex)
			{
				// A failure is only logged, which can leave the combo partly filled or with
				// nothing selected.
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}
		
		/// <summary>
		/// Builds one row for an update: a checkbox, a name/version label, a size label and a
		/// smaller remarks line underneath. Controls are named by UpdateId and the checkbox's Tag
		/// holds the update.
		/// </summary>
		void addUpdateControls(int index, UpdateStruct update)
		{
			System.Windows.Forms.CheckBox chkSelect = new System.Windows.Forms.CheckBox();
			// A critical update keeps its checkbox checked and disabled, so it cannot be
			// deselected.
			chkSelect.Checked = true;
			if(update.PriorityOfUpdate == UpdatePriority.upCritical)
				chkSelect.Enabled = false;
			chkSelect.Name = "chkSelect" + update.UpdateId.ToString();
			chkSelect.Width = 45;
			chkSelect.Text = "";
			chkSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			chkSelect.Font = pnlInner.Font;
			pnlInner.Controls.Add(chkSelect);
			// Each row is two checkbox heights tall; with a 24-pixel checkbox and pnlInner.Top of
			// 8, row 2 starts at 8 + 2 × 48 = 104.
			chkSelect.Top = pnlInner.Top + index * chkSelect.Height * 2;
			chkSelect.Left = pnlInner.Left + 5;
			chkSelect.Tag = update;

			System.Windows.Forms.Label lblNameVer = new System.Windows.Forms.Label();
			lblNameVer.Name = "lblNameVer" + update.UpdateId.ToString();
			lblNameVer.Font = pnlInner.Font;
			lblNameVer.Text = update.UpdateName + " " + update.Version;
			if(update.PriorityOfUpdate == UpdatePriority.upCritical)
				lblNameVer.ForeColor = System.Drawing.Color.Red;
			lblNameVer.Width = 300;
			pnlInner.Controls.Add(lblNameVer);
			lblNameVer.Top = chkSelect.Top + 5;
			lblNameVer.Left = pnlInner.Left + 50;

			System.Windows.Forms.Label lblSize = new System.Windows.Forms.Label();
			lblSize.Name = "lblSize" + update.UpdateId.ToString();
			lblSize.Font = pnlInner.Font;
			// Sizes of 1024 or more are divided by 1024 and shown in KB, so 2048 shows as "2 KB";
			// smaller sizes are shown in bytes.
			if(update.SizeofFile >= 1024)
			{
				string strSize = (update.SizeofFile/1024).ToString();
				
				lblSize.Text = strSize + " " + GUIContext.ActiveLang.getString(Common.KB);
			}
			else
			{
				string strSize = update.SizeofFile.ToString();
				
				lblSize.Text = strSize + " " + GUIContext.ActiveLang.getString(Common.Bytes);
			}
			if(update.PriorityOfUpdate == UpdatePriority.upCritical)
				lblSize.ForeColor = System.Drawing.Color.Red;
			lblSize.Width = 138;
			pnlInner.Controls.Add(lblSize);
			lblSize.Top = lblNameVer.Top;
			lblSize.Left = pnlInner.Left + 350;

			System.Windows.Forms.Label lblRemarks = new System.Windows.Forms.Label();
			lblRemarks.Name = "lblRemarks" + update.UpdateId.ToString();
			// Remarks use the panel's font family at two points smaller than the panel font.
			lblRemarks.Font = new System.Drawing.Font(pnlInner.Font.FontFamily.Name, pnlInner.Font.Size - 2);
			lblRemarks.Text = update.Remarks;
			if(update.PriorityOfUpdate == UpdatePriority.upCritical)
				lblRemarks.ForeColor = System.Drawing.Color.Red;
			lblRemarks.Width = 400;
			lblRemarks.Height = chkSelect.Height;
			pnlInner.Controls.Add(lblRemarks);
			lblRemarks.Top = lblNameVer.Top + lblNameVer.Height;
			lblRemarks.Left = pnlInner.Left + 50;
			

			// Adds one row height to the inner panel whenever the new row's bottom, doubled,
			// reaches the panel height, so the outer panel's AutoScroll can reach the new rows.
			if(pnlInner.Height <= (chkSelect.Top + chkSelect.Height) * 2)
				pnlInner.Height= pnlInner.Height + chkSelect.Height * 2;
		}

		void fillUpdateControls()
		{
			try
			{
				// Starts at index 1, so updates[0] is not shown and updates[1] goes in row 0.
				for(int indx = 1; indx < updates.Count ; indx ++)
				{
					addUpdateControls(indx-1, (UpdateStruct)updates[indx]);
				}
			}
			catch(Exception ex)
			{
				// An exception stops the loop, and any rows not yet added are not shown.
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}

		private void FrmUpdAvailable_Load(object sender, System.EventArgs e)
		{
			fillUpdateControls();
		}

		private void FrmUpdAvailable_Activated(object sender, System.EventArgs e)
		{
			if(!activated)
			{
				activated = true;
			}
		}

		private void imgButtonCancel_Click(object sender, EventArgs e)
		{
			try
			{
				GUIContext.AppBugsHandler.Log(LogInfoLevel.Info, "Update notification response cancel.", "CyreZo");
				// The response is sent only while connected, but msgSentToSCM is set either way so
				// closing does not try again.
				if (SCMClient.Instance.IsConnected)
					SCMClient.Instance.SendMessageToSCM(SCMMessageCode.scmmUpdateFormResponse, null);
				msgSentToSCM = true;
				this.Close();
			}
			catch (Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}
		private void imgButtonDownload_Click(object sender, System.EventArgs e)
		{
			try
			{
				GUIContext.AppBugsHandler.Log(LogInfoLevel.Info, "Update notification response download.", "CyreZo");
				System.Collections.ArrayList arrSelected = null;

				if (SCMClient.Instance.IsConnected)
					SCMClient.Instance.SendMessageToSCM(SCMMessageCode.scmmAutoUpdStart, arrSelected);
				msgSentToSCM = true;
				this.Close();
			}
			catch (Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}

		private void imgButtonRemind_Click(object sender, System.EventArgs e)
		{
			try
			{
				// SelectedItem is null when nothing is selected, and the user is then told to
				// choose a duration instead of the form closing.
				FlexListItem flsel = (FlexListItem)this.flexComboBoxReminder.SelectedItem;
				if( flsel != null)
				{
					GUIContext.AppBugsHandler.Log(LogInfoLevel.Info, "Update notification response remind.", "CyreZo");
					string strValue = (string)flsel.ItemValue;
					// The reminder time is now plus the selected tick count; with "one day" that
					// is 864,000,000,000 ticks, 24 hours ahead.
					System.DateTime dtReminder = System.DateTime.Now.AddTicks(long.Parse(strValue));
					
					if (SCMClient.Instance.IsConnected)
					SCMClient.Instance.SendMessageToSCM(SCMMessageCode.scmmUpdateFormResponse, dtReminder);
					msgSentToSCM = true;
					this.Close();
				}
                else
                    DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.SelectReminderDuration), this, MessageBoxButtons.OK, MessageBoxIcon.Information, 5000);
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		
		}

		private void tmrTimeout_Tick(object sender, System.EventArgs e)
		{
			try
			{
				tmrTimeout.Enabled = false;
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		
		}

		/// <summary>
		/// Runs on every close, including after a button click. It detaches and disposes the timer,
		/// then sends a null response only if no button has already answered.
		/// </summary>
		private void FrmUpdAvailable_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if(tmrTimeout != null)
				{
					tmrTimeout.Tick-=new System.EventHandler(this.tmrTimeout_Tick);
					tmrTimeout.Enabled = false;
					tmrTimeout.Dispose();
				}
				if(!msgSentToSCM)
				if (SCMClient.Instance.IsConnected)
					SCMClient.Instance.SendMessageToSCM(SCMMessageCode.scmmUpdateFormResponse, null);
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}
	}
}
