/*
 * A borderless log window that shows the most recent application log lines in a two-column grid,
 * newest first. The constructor binds an in-memory table to the grid and subscribes to the log
 * handler's InfoLogged event. Each logged line is moved onto the window's thread, inserted at the
 * top and trimmed back to 25 rows. InitializeRow then colours each row by its text. Focus events
 * decide whether a new entry may move the active row, closing unsubscribes, and the small picture
 * box only hides the window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
namespace CyreZo
{
	/// <summary>
    /// This is the implementation of the Logs window,it appears on the MainForm and is used to display app level error messages and it will be visible at all levels of the application.
	/// </summary>
	/// ********************************************************
	/// screen    : - FrmLogs.bmp
	/// remark    : -
	/// ********************************************************

	public class FrmLogs : System.Windows.Forms.Form
	{
 
        // this is used to drag form as border is disabled
        const int WM_NCLBUTTONDOWN = 0xA1; 
        const int HTCAPTION = 0x2; 
		/// <summary>
		/// Shows container through its DefaultView, so the view's sort order, not the table's row
		/// order, decides what the grid displays.
		/// </summary>
		private ZMAdvanceDataGrid zmAdvanceDataGrid1;
		private System.Data.DataTable container;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Reused for every incoming log line; it only holds the row being filled before it is
        /// inserted into container.
        /// </summary>
        System.Data.DataRow drContainer;
        #region Public Members
        /// <summary>
        /// Set by the owner so FrmLogs_Move knows where to snap the window. Until it is set, the
        /// value is 0.
        /// </summary>
        public int ParentTop
        {
            set { parentTop = value; }
            get { return parentTop; }
        }
        public int ParentLeft
        {
            set { parentLeft = value; }
            get { return parentLeft; }
        }

       
        public bool EnableTimer
        {
            set{ }
        }
        #endregion
        #region Private Members
        /// <summary>
        /// Backing fields for ParentTop and ParentLeft, read only by FrmLogs_Move.
        /// </summary>
        private int parentTop = 0;
        private int parentLeft = 0;
        /// <summary>
        /// True while the grid has keyboard focus, so new log lines don't move the row the user is
        /// looking at.
        /// </summary>
        private bool isFocus = false;
        #endregion

		//**************************************************************************
		///Method Name		: FrmLogs
		///============================================================================
		/// Functionality	: Constructor Method for FrmLogs form class.
		///============================================================================
		/// Parameters		: None
		/// Return Values	: Instance of FrmLogs
		/// History			: New
		///============================================================================
		public FrmLogs()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            
           
            
            //Sets the form's "TopMost" property according to the "OnTop" user preference.
            this.TopMost = GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
            // Attached after InitializeComponent so the snapping in FrmLogs_Move only runs on
            // moves after construction.
            this.Move += new EventHandler(this.FrmLogs_Move);

            // The table and its Date and Message columns must exist before binding and before the
            // log subscription, because the handler writes into them by name.
            container = new DataTable();
            initDataTable();
            zmAdvanceDataGrid1.DataSource = container.DefaultView;

            #region ZMB ADDEDBit - 26 - 05 - 07
            
            //Event Sunscripted to view all infolevel
            CreateHandle();     // lines logged on other threads are handed to this window's thread (AppBugsHandler_InfoLogged)
            // Subscribed only after CreateHandle, so InvokeRequired and BeginInvoke in the handler
            // have a window handle to use. Hiding the window leaves this subscription active, so
            // lines keep accumulating while hidden.
            GUIContext.AppBugsHandler.InfoLogged += new LogEvent(AppBugsHandler_InfoLogged);

            #endregion
            // Removes the InfoLogged subscription when the form closes.
            this.Closing += new CancelEventHandler(this.FrmLogs_Closing);


        }

        #region ZMB ADDEDBit - 26 - 05 - 07

        private Color logColor;
        private bool blnAddLog;
       
        #endregion

		//**************************************************************************
		///Method Name		: Dispose
		///============================================================================
		/// Functionality	: Default method for form class.
		///============================================================================
		/// Parameters		: None
		/// Return Values	: None
		/// History			: New
		///============================================================================

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
					components.Dispose();

			base.Dispose( disposing );
		}

		//**************************************************************************
		///Method Name		: InitializeComponent
		///============================================================================
		/// Functionality	: Default method to Initialize the component.
		///============================================================================
		/// Parameters		: None
		/// Return Values	: None
		/// History			: New Designer Implementation
		///============================================================================

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Date and Time");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Messages");
            Infragistics.Win.UltraWinGrid.RowLayout rowLayout3 = new Infragistics.Win.UltraWinGrid.RowLayout("loggerLayout");
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo5 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo("Date and Time", -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo rowLayoutColumnInfo6 = new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo("Messages", -1, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmLogs));
            this.zmAdvanceDataGrid1 = new CyreZo.ZMAdvanceDataGrid();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.zmAdvanceDataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // zmAdvanceDataGrid1
            // 
            this.zmAdvanceDataGrid1.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance1.BackColor = System.Drawing.Color.Transparent;
            appearance1.BackColor2 = System.Drawing.Color.Transparent;
            appearance1.BackColorDisabled = System.Drawing.Color.Transparent;
            appearance1.BackColorDisabled2 = System.Drawing.Color.Transparent;
            appearance1.BorderColor = System.Drawing.Color.Transparent;
            appearance1.ForeColor = System.Drawing.Color.Black;
            appearance1.ForeColorDisabled = System.Drawing.Color.Black;
            this.zmAdvanceDataGrid1.DisplayLayout.Appearance = appearance1;
            this.zmAdvanceDataGrid1.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn7.Header.VisiblePosition = 0;
            ultraGridColumn7.RowLayoutColumnInfo.OriginX = 0;
            ultraGridColumn7.RowLayoutColumnInfo.OriginY = 0;
            ultraGridColumn7.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(275, 0);
            ultraGridColumn7.Width = 166;
            ultraGridColumn8.Header.VisiblePosition = 1;
            ultraGridColumn8.RowLayoutColumnInfo.AllowCellSizing = Infragistics.Win.UltraWinGrid.RowLayoutSizing.Horizontal;
            ultraGridColumn8.RowLayoutColumnInfo.OriginX = 2;
            ultraGridColumn8.RowLayoutColumnInfo.OriginY = 0;
            ultraGridColumn8.Width = 544;
            ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn7,
            ultraGridColumn8});
            ultraGridBand2.ColHeadersVisible = false;
            ultraGridBand2.Override.AllowRowLayoutCellSizing = Infragistics.Win.UltraWinGrid.RowLayoutSizing.Horizontal;
            ultraGridBand2.Override.AllowRowLayoutLabelSizing = Infragistics.Win.UltraWinGrid.RowLayoutSizing.Horizontal;
            ultraGridBand2.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            ultraGridBand2.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            ultraGridBand2.RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.None;
            rowLayout3.ColumnInfos.AddRange(new Infragistics.Win.UltraWinGrid.RowLayoutColumnInfo[] {
            rowLayoutColumnInfo5,
            rowLayoutColumnInfo6});
            rowLayout3.RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.None;
            ultraGridBand2.RowLayouts.AddRange(new Infragistics.Win.UltraWinGrid.RowLayout[] {
            rowLayout3});
            ultraGridBand2.UseRowLayout = true;
            this.zmAdvanceDataGrid1.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.zmAdvanceDataGrid1.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
            appearance2.BackColor = System.Drawing.Color.Transparent;
            appearance2.BackColor2 = System.Drawing.Color.Transparent;
            appearance2.BackColorDisabled = System.Drawing.Color.Transparent;
            appearance2.BackColorDisabled2 = System.Drawing.Color.Transparent;
            appearance2.ForeColor = System.Drawing.Color.Black;
            appearance2.ForeColorDisabled = System.Drawing.Color.Black;
            this.zmAdvanceDataGrid1.DisplayLayout.CaptionAppearance = appearance2;
            this.zmAdvanceDataGrid1.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance3.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance3.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.BorderColor = System.Drawing.SystemColors.Window;
            this.zmAdvanceDataGrid1.DisplayLayout.GroupByBox.Appearance = appearance3;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.zmAdvanceDataGrid1.DisplayLayout.GroupByBox.BandLabelAppearance = appearance4;
            this.zmAdvanceDataGrid1.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
            this.zmAdvanceDataGrid1.DisplayLayout.GroupByBox.Hidden = true;
            appearance5.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance5.BackColor2 = System.Drawing.SystemColors.Control;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            appearance5.ForeColor = System.Drawing.SystemColors.GrayText;
            this.zmAdvanceDataGrid1.DisplayLayout.GroupByBox.PromptAppearance = appearance5;
            this.zmAdvanceDataGrid1.DisplayLayout.MaxColScrollRegions = 1;
            this.zmAdvanceDataGrid1.DisplayLayout.MaxRowScrollRegions = 1;
            appearance6.BackColor = System.Drawing.SystemColors.Window;
            appearance6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.ActiveCellAppearance = appearance6;
            appearance7.BackColor = System.Drawing.SystemColors.Highlight;
            appearance7.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.ActiveRowAppearance = appearance7;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.WithinGroup;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.WithinGroup;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance8.BackColor = System.Drawing.Color.Transparent;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.CardAreaAppearance = appearance8;
            appearance9.BackColor = System.Drawing.Color.Transparent;
            appearance9.BackColor2 = System.Drawing.Color.Transparent;
            appearance9.BackColorDisabled = System.Drawing.Color.Transparent;
            appearance9.BackColorDisabled2 = System.Drawing.Color.Transparent;
            appearance9.BorderColor = System.Drawing.Color.Transparent;
            appearance9.FontData.Name = "Microsoft Sans Serif";
            appearance9.FontData.SizeInPoints = 7.5F;
            appearance9.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.CellAppearance = appearance9;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.CellPadding = 3;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            appearance10.BackColor = System.Drawing.Color.Transparent;
            appearance10.BackColor2 = System.Drawing.Color.Transparent;
            appearance10.BackColorDisabled = System.Drawing.Color.Transparent;
            appearance10.BackColorDisabled2 = System.Drawing.Color.Transparent;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.FixedHeaderAppearance = appearance10;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.FixedRowIndicator = Infragistics.Win.UltraWinGrid.FixedRowIndicator.Button;
            appearance11.BackColor = System.Drawing.SystemColors.Control;
            appearance11.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance11.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            appearance11.BorderColor = System.Drawing.SystemColors.Window;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.GroupByRowAppearance = appearance11;
            appearance12.BackColor = System.Drawing.Color.Transparent;
            appearance12.BackColor2 = System.Drawing.Color.Transparent;
            appearance12.BackColorDisabled = System.Drawing.Color.Transparent;
            appearance12.BackColorDisabled2 = System.Drawing.Color.Transparent;
            appearance12.TextHAlign = Infragistics.Win.HAlign.Left;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.HeaderAppearance = appearance12;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance13.BackColor = System.Drawing.Color.Transparent;
            appearance13.BackColor2 = System.Drawing.Color.Transparent;
            appearance13.BackColorDisabled = System.Drawing.Color.Transparent;
            appearance13.BackColorDisabled2 = System.Drawing.Color.Transparent;
            appearance13.BorderColor = System.Drawing.Color.Transparent;
            appearance13.TextVAlign = Infragistics.Win.VAlign.Top;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.RowAppearance = appearance13;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            appearance14.BackColor = System.Drawing.Color.Transparent;
            appearance14.BackColor2 = System.Drawing.Color.Transparent;
            appearance14.BackColorDisabled = System.Drawing.Color.Transparent;
            appearance14.BackColorDisabled2 = System.Drawing.Color.Transparent;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.SelectedCellAppearance = appearance14;
            appearance15.BackColor = System.Drawing.Color.Transparent;
            appearance15.BackColor2 = System.Drawing.Color.Transparent;
            appearance15.BackColorDisabled = System.Drawing.Color.Transparent;
            appearance15.BackColorDisabled2 = System.Drawing.Color.Transparent;
            appearance15.BorderColor = System.Drawing.Color.Transparent;
            appearance15.ForeColor = System.Drawing.Color.Black;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.SelectedRowAppearance = appearance15;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            appearance16.BackColor = System.Drawing.SystemColors.ControlLight;
            this.zmAdvanceDataGrid1.DisplayLayout.Override.TemplateAddRowAppearance = appearance16;
            this.zmAdvanceDataGrid1.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.None;
            this.zmAdvanceDataGrid1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToBottom;
            this.zmAdvanceDataGrid1.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.zmAdvanceDataGrid1.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.Cell;
            this.zmAdvanceDataGrid1.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.zmAdvanceDataGrid1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.zmAdvanceDataGrid1.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.zmAdvanceDataGrid1_InitializeRow);
            this.zmAdvanceDataGrid1.Location = new System.Drawing.Point(24, 24);
            this.zmAdvanceDataGrid1.Name = "zmAdvanceDataGrid1";
            this.zmAdvanceDataGrid1.Size = new System.Drawing.Size(760, 88);
            this.zmAdvanceDataGrid1.TabIndex = 1;
            this.zmAdvanceDataGrid1.Text = "zmAdvanceDataGrid1";
            this.zmAdvanceDataGrid1.AfterRowInsert += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.zmAdvanceDataGrid1_AfterRowInsert);
            this.zmAdvanceDataGrid1.GotFocus += new System.EventHandler(this.zmAdvanceDataGrid1_GotFocus);
            this.zmAdvanceDataGrid1.LostFocus += new System.EventHandler(this.zmAdvanceDataGrid1_LostFocus);
            this.zmAdvanceDataGrid1.AfterRowInsert += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.zmAdvanceDataGrid1_AfterRowInsert);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox2.Location = new System.Drawing.Point(777, 3);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(11, 10);
            this.pictureBox2.TabIndex = 2;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            // 
            // FrmLogs
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(784, 120);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.zmAdvanceDataGrid1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmLogs";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FrmLogs_Load);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FrmLogs_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.zmAdvanceDataGrid1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion


        #region EventHandlers
#region Methods
	    /// <summary>
	    /// Snaps the window back to the parent position when its top lands just above or just below
	    /// ParentTop. Example: with ParentTop 100, a Top of 95 gives -5 and snaps, while a Top of
	    /// 120 gives 20 and stays put.
	    /// </summary>
	    private void FrmLogs_Move(object sender, System.EventArgs e)
        {
            int iHeightDiff;

            iHeightDiff = this.Top - ParentTop;

            // Both bounds are exclusive, so a difference of exactly -50 or 10 does not snap.
            if (iHeightDiff > (-50) && iHeightDiff < (10)) //Implicit Docking
            {
                this.Top = ParentTop;
                this.Left = ParentLeft;
            }

          
        }
                
        /// <summary>
        /// ZMB 26 - 05 - 07.
        /// Event Handler to display all Log Info Level. This event is called by AppBugsHandler class 
        /// on every Log call based on Delegates. The logged message and Color associated with its level
        /// is displayed here. If the containers rows count is more than 25, older messages are removed. 
        /// If Log window is not focused then the focus of the main grid is set to lastly added log messages.
        /// With the log messages the time is also stored and displayed. Finally the message is added to container.
        /// </summary>
        /// <param name="level"></param>
        /// <param name="message"></param>
        /// <param name="textColor"></param>
        private void AppBugsHandler_InfoLogged(LogInfoLevel level, string message, Color textColor)
        {
            if (InvokeRequired)
            {
                // Queues the same call with the same arguments on the window's thread and returns
                // at once, so the logging thread never waits for the grid.
                BeginInvoke(new LogEvent(AppBugsHandler_InfoLogged), new object[] { level, message, textColor });
                return;
            }
            lock (this)
            {
                try
                {
                    System.Windows.Forms.Application.DoEvents();
                    // Rebinds the grid if its data source was cleared since construction.
                    if (zmAdvanceDataGrid1.DataSource == null)
                        zmAdvanceDataGrid1.DataSource = container.DefaultView;
                    zmAdvanceDataGrid1.Invalidate();

                    drContainer = container.NewRow();
                    // The fixed-width, most-significant-first timestamp makes string order match
                    // time order, which the "Date DESC" sort relies on.
                    drContainer["Date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    drContainer["Message"] = message;
                    container.Rows.InsertAt(drContainer, 0); //InsertAt(0) used to display the latest log message first
                    
                    // Each call adds one row, so removing at most one keeps the table at 25.
                    // Example: at 26 rows the row at index 25 is deleted, leaving 25.
                    if (container.Rows.Count > 25) //Count variable used to display only 25 messages in the Log window
                    {
                        for (int Index = 25; Index <= container.Rows.Count; Index++)
                        {
                            if (container.Rows[Index] != null)
                            {
                                // The row was only added and never accepted, so Delete removes it
                                // from Rows at once, and Count drops by one.
                                container.Rows[Index].Delete();
                                // Jumping Index past the new Count ends the loop after one
                                // deletion. Example: Count falls to 25, Index becomes 27, and the
                                // loop exits.
                                Index = 26;
                            }
                        }
                    }
                    container.DefaultView.Sort = "Date DESC";

                    logColor = textColor;
                    // The grid is moved to the top only when the user isn't working in it.
                    if (!isFocus)
                    {
                        this.zmAdvanceDataGrid1.ActiveRow = this.zmAdvanceDataGrid1.ActiveRowScrollRegion.FirstRow;
                        // After the descending sort, Rows[0] is the newest entry. The check avoids
                        // indexing an empty grid.
                        if (this.zmAdvanceDataGrid1.Rows.Count > 0)
                            this.zmAdvanceDataGrid1.ActiveRow = this.zmAdvanceDataGrid1.Rows[0];
                    }
                }
                catch (Exception ex)
                {
                    // Failures while updating the grid are passed to the log handler instead of
                    // escaping the event.
                    GUIContext.AppBugsHandler.Log(ex, "CyreZo");
                
                }
            }

       }
        /// <summary>
        /// These names must match the strings used in AppBugsHandler_InfoLogged and in the "Date
        /// DESC" sort.
        /// </summary>
        private void initDataTable()
        {
            container.Columns.Add("Date", typeof(string));
            container.Columns.Add("Message", typeof(string));
        }
        //UNSUBSCRIBE FOR OFOR ON FORM CLOSING
        private void FrmLogs_Closing(object sender, CancelEventArgs e)
        {
            // Without this, the handler would keep a reference to the closed form and keep trying
            // to update it.
            GUIContext.AppBugsHandler.InfoLogged -= new LogEvent(AppBugsHandler_InfoLogged);
        }
#endregion
        

		/// <summary>
        /// Close button.The Form is made not visible. The positioning parameters are initialised. The showlogwindow flag is made false
		/// </summary>
        private void pictureBox2_Click(object sender, System.EventArgs e)
        {
            // Hide keeps the form, its rows and its log subscription alive. The position is reset
            // to just below the main form for the next time it is shown, and the main form's flags
            // are cleared.
            this.Hide();

            Left = GUIContext.Instance.MainForm.Left;
            Top = GUIContext.Instance.MainForm.Bottom;
            GUIContext.Instance.MainForm.isLogWindowShown = false;
            GUIContext.Instance.MainForm.resumeMDItoCentre = false;
        }

        private void FrmLogs_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // With no border there is no title bar. Releasing the mouse capture and sending
            // WM_NCLBUTTONDOWN with HTCAPTION makes Windows treat the press as a caption click and
            // start a normal window drag.
            if (e.Button == MouseButtons.Left)
            {
                Win32_API.ReleaseCapture();
                IntPtr m_hResult = Win32_API.SendMessage(this.Handle, WM_NCLBUTTONDOWN, HTCAPTION, IntPtr.Zero); 
            }
        }
        #region ZMB ADDED - 26 - 05 - 07

        /// <summary>
        /// FormLoad event to set the background images and formWidth
        /// </summary>
        private void FrmLogs_Load(object sender, System.EventArgs e)
        {
            // Matches the main form's width and applies the active skin's images each time the
            // form loads.
            this.Width = GUIContext.Instance.MainForm.Width;
            this.BackgroundImage = GUIContext.ActiveSkin.IMAGES_LOG;
            this.pictureBox2.BackgroundImage = GUIContext.ActiveSkin.IMAGES_LOG_QUIT;
        }

        /// <summary>
        /// Initialize Row event of the advanced DataGrid for Individual row formating.
        /// Messages containing "maui" are shown in red, all others in blue. 
        /// <see cref="FrmLogs.AppBugsHandler_InfoLogged"/> for the Suscribed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zmAdvanceDataGrid1_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            string temp = "";
            try
            {
                // Cells[1] is the second column, the message text. Matching ignores case, so any
                // message containing "maui" in any casing turns red and every other row is blue.
                if (this.zmAdvanceDataGrid1.Rows.Count > 0)
                {
                    Infragistics.Win.UltraWinGrid.UltraGridRow row = e.Row;
                    // Rows without an original value keep their current colour.
                    if (row.Cells[1].OriginalValue != null)
                    {
                        temp = (string)row.Cells[1].OriginalValue;
                        if (temp.ToLower().IndexOf("maui") >= 0)
                            row.Appearance.ForeColor = System.Drawing.Color.Red;
                        else
                            row.Appearance.ForeColor = System.Drawing.Color.Blue;
                    }
                }
            }
            catch (System.Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
      
        }
        #endregion
        #endregion

        private void FillLogsGrid()
        {
        }


        private void tmrFillLogs_Tick(object sender, System.EventArgs e)
        {
            
        }
     
        private void zmAdvanceDataGrid1_AfterRowInsert(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {

        }
        private void zmAdvanceDataGrid1_GotFocus(object sender, EventArgs e)
        {
            // Read by AppBugsHandler_InfoLogged to leave the active row alone while the user is in
            // the grid.
            isFocus = true;
        }

        private void zmAdvanceDataGrid1_LostFocus(object sender, EventArgs e)
        {
            isFocus = false;
        }
	}
	
}
