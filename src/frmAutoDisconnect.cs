/*
 * Countdown dialog that asks whether to continue and closes itself after a set number of minutes.
 * A thread-pool timer ticks once a minute. Each tick raises the elapsed count and then either
 * passes the remaining minutes to the label on the UI thread or, once the count reaches the
 * display time, stops and disposes the timer and calls Close on the UI thread. Yes and No stop the
 * timer and set the dialog result. On closing, any result other than Yes becomes No, so a timeout
 * reads as No.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace CyreZo
{
	public class FrmAutoDisconnect : RoundForm
	{

        private ImgButton imgButtonCancel;
        private Label lblMessage;
        private ImgButton imgButtonOk;
		private Label lblElapseTime;
		private System.Threading.Timer tmrDisp;
		private int m_intDispTime = 0; // display time in mins.
		/// <summary>
		/// Counted up by CloseTimeBasedDialog, one step per tick, and compared with m_intDispTime.
		/// </summary>
		private int m_intElpsTime = 0; // Elapsed time.
        private AutoDisconnectTimerState objState;

        private System.ComponentModel.Container components = null;

		/// <summary>
		/// intDispTime is the number of minutes before the dialog closes itself, and it is also
		/// shown as the starting countdown value.
		/// </summary>
		public FrmAutoDisconnect(int intDispTime)
		{

			InitializeComponent();

			this.m_intDispTime = intDispTime;

			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.TopMost = true;

            this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_AutoDisconnect); ;
			this.DialogResult = DialogResult.None;

			GUIFuncLib.initDialogImages(this,true,"", 50, this.Height - 65);

			this.BackColor = Color.White;

			this.lblElapseTime.Font = GUIFuncLib.ActiveSkin.FONTS_DATA;
			this.lblMessage.Font = GUIFuncLib.ActiveSkin.FONTS_DATA;
			this.lblMessage.Text = GUIFuncLib.ActiveLang.getString(Common.WantToContinue);

			this.imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.No);
            this.imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Yes);


			GUIFuncLib.initImgButton28(this.imgButtonOk);
			GUIFuncLib.initImgButton28(this.imgButtonCancel);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(tmrDisp != null)
					tmrDisp.Dispose();
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.imgButtonCancel = new ImgButton();
            this.lblMessage = new System.Windows.Forms.Label();
            this.imgButtonOk = new ImgButton();
            this.lblElapseTime = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // imgButtonCancel
            // 
            this.imgButtonCancel.AutoSize = false;
            this.imgButtonCancel.Caption = "";
            this.imgButtonCancel.CaptionAlignment = false;
            this.imgButtonCancel.CaptionAtBottom = false;
            this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.imgButtonCancel.ImageOff = null;
            this.imgButtonCancel.ImageOn = null;
            this.imgButtonCancel.Location = new System.Drawing.Point(248, 112);
            this.imgButtonCancel.Name = "imgButtonCancel";
            this.imgButtonCancel.ShowFocusRect = false;
            this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
            this.imgButtonCancel.TabIndex = 18;
            this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.ForeColor = System.Drawing.Color.Navy;
            this.lblMessage.Location = new System.Drawing.Point(40, 23);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(288, 65);
            this.lblMessage.TabIndex = 16;
            this.lblMessage.Text = "Go to Short Term Interval ?";
            // 
            // imgButtonOk
            // 
            this.imgButtonOk.AutoSize = false;
            this.imgButtonOk.Caption = "";
            this.imgButtonOk.CaptionAlignment = false;
            this.imgButtonOk.CaptionAtBottom = false;
            this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.imgButtonOk.ImageOff = null;
            this.imgButtonOk.ImageOn = null;
            this.imgButtonOk.Location = new System.Drawing.Point(152, 112);
            this.imgButtonOk.Name = "imgButtonOk";
            this.imgButtonOk.ShowFocusRect = false;
            this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
            this.imgButtonOk.TabIndex = 17;
            this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
            // 
            // lblElapseTime
            // 
            this.lblElapseTime.ForeColor = System.Drawing.Color.Navy;
            this.lblElapseTime.Location = new System.Drawing.Point(8, 112);
            this.lblElapseTime.Name = "lblElapseTime";
            this.lblElapseTime.Size = new System.Drawing.Size(128, 29);
            this.lblElapseTime.TabIndex = 19;
            // 
            // FrmAutoDisconnect
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(344, 150);
            this.Controls.Add(this.lblElapseTime);
            this.Controls.Add(this.imgButtonCancel);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.imgButtonOk);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FrmAutoDisconnect";
            this.Text = "FrmAutoDisconnect";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmAutoDisconnect_Closing);
            this.Load += new System.EventHandler(this.FrmAutoDisconnect_Load);
            this.ResumeLayout(false);

        }
		#endregion

		private void FrmAutoDisconnect_Load(object sender, System.EventArgs e)
		{
			try
			{
                this.objState = new AutoDisconnectTimerState();
				// The first tick comes after one minute and then every minute after that, so the
				// state fields assigned just below are set well before the callback first reads
				// them.
				this.tmrDisp = new System.Threading.Timer(new TimerCallback(CloseTimeBasedDialog), this.objState, 60000, 60000);
				this.objState.TimerForm = this;
				this.objState.TimerOriginator = this.tmrDisp;
				this.objState.ElapseTime = 0;
                m_intElpsTime = 0;
                this.DialogResult = DialogResult.None;
				this.lblElapseTime.Text = " Elapse time " + m_intDispTime + " min";


			}
			catch (Exception ex)
			{
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}

		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			// Stopping the timer first prevents further ticks after the user has answered.
			this.DialogResult = DialogResult.No;
			if(this.tmrDisp != null)
				this.tmrDisp.Change(Timeout.Infinite, Timeout.Infinite);
			this.Close();
		}

		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Yes;
			if(this.tmrDisp != null)
				this.tmrDisp.Change(Timeout.Infinite, Timeout.Infinite);
			this.Close();
		}


		/// <summary>
		/// Runs on a thread-pool thread, so it touches controls only through Invoke. With a display
		/// time of 3, ticks 1 and 2 show 2 and 1 minutes left, and tick 3 closes the form. A
		/// display time of 0 or less closes the form on the first tick.
		/// </summary>
		private void CloseTimeBasedDialog(Object state)
		{
			AutoDisconnectTimerState objState = null;
            
			try
			{
				objState = (AutoDisconnectTimerState)state;
				if(objState != null)
				{
					m_intElpsTime ++;

					if(objState.TimerOriginator != null)
					{
						if(m_intElpsTime >= m_intDispTime)
						{
							objState.TimerOriginator.Change(Timeout.Infinite, Timeout.Infinite);
							objState.TimerOriginator.Dispose();
							if(objState.TimerForm != null)
								((Form)objState.TimerForm).Invoke(new MethodInvoker(((Form)objState.TimerForm).Close));
						}
						else
						{
                            ElapsedTimeDelegate objDelegate = new ElapsedTimeDelegate(OnLabelUpdate);
                            int tempElapsedTime = m_intDispTime - m_intElpsTime;
							// Invoke blocks this pool thread until the UI thread has set the label
							// text.
							this.lblElapseTime.Invoke(objDelegate, new object[] { tempElapsedTime.ToString() });							
						}
					}
				}
			}
			catch (Exception ex)
			{
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
			}
		}

		private delegate void ElapsedTimeDelegate(string elapseTime);

		private void OnLabelUpdate(string elapseTime)
		{
			this.lblElapseTime.Text = " Elapse time " + elapseTime + " min";
		}

		/// <summary>
		/// A timeout or a window close arrives here with a result other than Yes, which is turned
		/// into No before the main form's flag is reset.
		/// </summary>
		private void FrmAutoDisconnect_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            if (DialogResult != DialogResult.Yes)
                DialogResult = DialogResult.No;

            GUIContext.Instance.MainForm.AutoDisconnectCanShow = true;
		}
	}
	/// <summary>
	/// Carries the timer and its form into the timer callback as its state argument. The callback
	/// reads TimerOriginator and TimerForm from it, while the minute count lives in the form's own
	/// field.
	/// </summary>
	public class AutoDisconnectTimerState
	{
        public System.Threading.Timer TimerOriginator;
        public RoundForm TimerForm;
        public int ElapseTime = 0;
    }
}
