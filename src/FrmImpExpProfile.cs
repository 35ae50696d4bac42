/*
 * Runs a small dialog whose single button first starts an import of WLAN profiles and then, once
 * its caption is switched to the cancel text, asks for cancellation. The click handler calls
 * beginImport on the UI thread. The import handler reports progress through
 * onPercentTaskCompleted, which pumps messages so a Cancel click can be handled and passes
 * cancelProcess back. Imported profiles get order numbers that continue after the highest one
 * getMaxOrderNo finds, and are saved under the UserDefined WLAN folder. The isProcessing flag
 * blocks closing until the import ends, after which the form closes itself.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace CyreZo
{
	/// <summary>
	/// Dialog for importing WLAN profiles.
	/// </summary>
	public class FrmImpExpProfile : RoundForm
	{
		private ZMLabel lblStatus;
		private ProgressBar prgbarStatus;
		private ImgButton imgButtonCancel;
		private bool isExport;
		private ImportExportHandler impexpHandler;
		/// <summary>
		/// Set while beginImport runs; FrmImpExpProfile_Closing cancels any close request while it
		/// is true.
		/// </summary>
		private bool isProcessing;
		/// <summary>
		/// Set by the button during an import and handed to the import handler on each progress
		/// callback.
		/// </summary>
		private bool cancelProcess;
		private SaveFileDialog dlgExport;
		private OpenFileDialog dlgImport;
		private ZMLabel lblDirection;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmImpExpProfile()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			impexpHandler = null;
			isProcessing = false;
			cancelProcess = false;
						
			impexpHandler = new ProfileImpExpHandler(); 
			impexpHandler.RequiredPlugin = GUIFuncLib.GetActivePlugin(typeof(IProfiles));
			// Progress reports from the handler arrive at onPercentTaskCompleted, which also
			// returns the current cancel request.
			impexpHandler.TaskCompleted += new PercentTaskCompleteDelegate(onPercentTaskCompleted);
			this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_ImportProsetProfiles);
			GUIFuncLib.initDialogImages(this,true);

			this.Closing += new CancelEventHandler(FrmImpExpProfile_Closing);
			this.lblDirection.Text = GUIContext.ActiveLang.getString(Common.ClickOnImpExp);
			//Init the import button
			this.imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Import);
			GUIFuncLib.initImgButton28(imgButtonCancel);
			// The same button serves as Import and Cancel, and the click handler tells them apart
			// by its caption.
			this.imgButtonCancel.Click += new EventHandler(imgButtonCancel_Click);	
			this.imgButtonCancel.Enabled = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			this.lblStatus = new ZMLabel();
			this.prgbarStatus = new System.Windows.Forms.ProgressBar();
			this.imgButtonCancel = new ImgButton();
			this.dlgExport = new System.Windows.Forms.SaveFileDialog();
			this.dlgImport = new System.Windows.Forms.OpenFileDialog();
			this.lblDirection = new ZMLabel();
			this.SuspendLayout();
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(8, 64);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(320, 23);
			this.lblStatus.TabIndex = 4;
			// 
			// prgbarStatus
			// 
			this.prgbarStatus.Location = new System.Drawing.Point(8, 88);
			this.prgbarStatus.Name = "prgbarStatus";
			this.prgbarStatus.Size = new System.Drawing.Size(328, 16);
			this.prgbarStatus.TabIndex = 5;
			// 
			// imgButtonCancel
			// 
			this.imgButtonCancel.AutoSize = false;
			this.imgButtonCancel.Caption = "&Cancel";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.Enabled = false;
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(232, 144);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = false;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 32);
			this.imgButtonCancel.TabIndex = 10;
			// 
			// dlgExport
			// 
			this.dlgExport.DefaultExt = "*.txt";
			// 
			// lblDirection
			// 
			this.lblDirection.Location = new System.Drawing.Point(8, 32);
			this.lblDirection.Name = "lblDirection";
			this.lblDirection.Size = new System.Drawing.Size(328, 23);
			this.lblDirection.TabIndex = 12;
			this.lblDirection.Text = "Click on the Export button to specify the location of the file to export to.";
			// 
			// FrmImpExpProfile
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
			this.ClientSize = new System.Drawing.Size(344, 184);
			this.Controls.Add(this.lblDirection);
			this.Controls.Add(this.imgButtonCancel);
			this.Controls.Add(this.prgbarStatus);
			this.Controls.Add(this.lblStatus);
			this.DockPadding.Top = 22;
			this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmImpExpProfile";
			this.Text = "Export Contacts";
			this.Controls.SetChildIndex(this.lblStatus, 0);
			this.Controls.SetChildIndex(this.prgbarStatus, 0);
			this.Controls.SetChildIndex(this.imgButtonCancel, 0);
			this.Controls.SetChildIndex(this.lblDirection, 0);
			this.ResumeLayout(false);

		}
		#endregion

		#region Import
		private void beginImport()
		{
			try
			{			
				// Both flags are reset together so that a cancel request left from an earlier run
				// does not stop this one.
				lock(this) 
				{
					this.isProcessing = true;
					this.cancelProcess = false;
				}
				
				Profiles prfsColl = null;
				prfsColl = (Profiles) ((ProfileImpExpHandler)impexpHandler).Import(typeof(Profiles),
					ImportExportTargetType.Unknown,null);

				// A null result skips saving and the message, and the form still closes through
				// the finally block.
				if(prfsColl != null)
				{

				    int count = prfsColl.Count;
					string toPath = null;
					toPath = Path.Combine(
										 Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath,
										 "UserDefined"),
										 Common.WLAN
														);

					//Get the max order no;
					int maxOrderNo = getMaxOrderNo();
                
					//Update the order no:
					for (int i = 0; i < count; i++)
					{						
						((WLANProfile)prfsColl[i]).ProfileOrderNo = ++maxOrderNo;
						// Each profile gets an order number above the current maximum before it is
						// saved, so with an existing maximum of 4, three imported profiles get 5,
						// 6 and 7.
						GUIContext.DataHandler.ProfilesMgr.SaveProfile(toPath,prfsColl[i],true);
					}
					
					DisplayMessage.Show(prfsColl.Count.ToString() +
										GUIContext.ActiveLang.getString(Common.ProfilesImported),this,
										MessageBoxButtons.OK,MessageBoxIcon.Information);
				}

				// Clearing the flag before Close in the finally block matters, because Closing
				// would otherwise cancel the close.
				isProcessing = false;

			}
			catch(Exception exc)
			{ 
				GUIContext.AppBugsHandler.Log(exc,"CyreZo");
				isProcessing = false;
			}
			finally
			{                
				// Runs on success, on a null result, and after a logged exception.
				this.Close();
			}
		}
		#endregion

        /// <summary>
        /// Returns the highest Profile Order No. among the existing WLAN profiles.
        /// Returns 0, in case there are no profiles in the WLAN profile folder.
        /// </summary>
        /// <returns></returns>
        private int getMaxOrderNo()
        {
            int max = 0;
            try
            {
                string ProfileType = Common.WLAN;
                string fromPath = null;
                
                fromPath = Path.Combine(
                  Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath,
                  "UserDefined"),
                  ProfileType
                 );
                // Only .xml files directly in the folder are read; if the folder is missing, the
                // exception is logged and the maximum stays 0.
                string[] fileList = Directory.GetFiles(fromPath, "*.xml");
                for (int i = 0; i < fileList.Length; i++)
                {
                    // A file that fails to load or cast is logged and skipped, so one bad profile
                    // does not stop the scan.
                    try
                    {
						WLANProfile aProfile = (WLANProfile) GUIContext.DataHandler.ProfilesMgr.LoadProfile(
						fileList[i],typeof(WLANProfile));
                        if (aProfile.ProfileOrderNo > max)
                            max = aProfile.ProfileOrderNo;
                    }
                    catch (Exception ex)
                    {
						GUIContext.AppBugsHandler.Log(ex,"CyreZo");
                    }
                }
            }
            catch (Exception exc)
            {
				GUIContext.AppBugsHandler.Log(exc,"CyreZo");
            }
            return max;
        }

		#region Event Handlers
		private void onPercentTaskCompleted(byte percentDone, ref bool cancelTask)
		{
			// The import runs on the UI thread, so pumping messages around the update keeps the
			// form painting and lets a Cancel click set cancelProcess.
			Application.DoEvents();
			this.prgbarStatus.Value = percentDone;
			Application.DoEvents();
			// Assigning through the ref parameter hands the current cancel request back to the
			// handler.
			cancelTask = this.cancelProcess;
		}

		private void imgButtonCancel_Click(object sender,EventArgs e)
		{
			// The cancel caption must match exactly, while the import caption is checked by
			// containment.
			if(this.imgButtonCancel.Caption == GUIContext.ActiveLang.getString(Common.Cancel))
			{
				if(this.isProcessing)
					this.cancelProcess = true;
				this.lblStatus.Text = GUIContext.ActiveLang.getString(Common.Cancelling);
				this.imgButtonCancel.Enabled = false;
			}
			else if(this.imgButtonCancel.Caption.IndexOf(GUIContext.ActiveLang.getString(Common.Import)) >= 0)
			{
				this.lblStatus.Text = GUIContext.ActiveLang.getString(Common.ImportStatus_Importing);
				this.imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Cancel);
				// Lets the new status text and caption paint before beginImport blocks the thread.
				Application.DoEvents();
				this.beginImport();
			}
		}

		#endregion

		private void FrmImpExpProfile_Closing(object sender, CancelEventArgs e)
		{
			// Closing is refused for as long as an import is running.
			e.Cancel = isProcessing;
		}
	}
}
