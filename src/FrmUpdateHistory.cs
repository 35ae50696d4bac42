/*
 * Displays a dialog listing the updates applied so far, read from a binary file in the
 * executable's folder. On load, LoadXml calls LoadData to deserialize an AUHistory object through
 * a binder that limits which types may appear. It then parses the object's XML text into xDoc,
 * turns each UpdateHistory child of the root into a grid row with CreateDataSourceForGrid, and
 * binds the rows newest first. Activating a cell that reads "View Updates" opens a modal
 * FrmUpdates for that row's Update Id.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlTypes;
using System.Xml;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

namespace CyreZo
{
	/// <summary>
	/// Shows the history of the applied updates.
	/// </summary>
	public class FrmUpdateHistory : RoundForm
	{
		#region Private Members

		/// <summary>
		/// Filled by LoadXml from the deserialized history text; each load replaces its previous
		/// content.
		/// </summary>
		private XmlDocument xDoc;
		private System.Windows.Forms.Label lblCaption;
		
		private ZMAdvanceDataGrid grdUpdates;
		private ImgButton btnClose;
		private flexInfoArcPanel panelCardsList;

		/// <summary>
		/// Reference to the BugsHandler Component
		/// </summary>
		private BugsHandler bugHandler;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		public FrmUpdateHistory()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//init Components
			xDoc = new XmlDocument();
			
			// Shared logger that LoadXml and LoadData use to record a missing history and read
			// failures.
			bugHandler = BugsHandler.Instance ;

			panelCardsList.Curvature = 10;
			GUIFuncLib.initDialogImages(this, true);

			lblCaption.Font = GUIContext.ActiveSkin.FONTS_DATA_BOLD;
			lblCaption.ForeColor = GUIContext.ActiveSkin.COLORS_FORE_MESSAGE_TEXT;
			lblCaption.Text = GUIContext.ActiveLang.getString(Common.FormTitle_UpdateHistory);
						
			GUIFuncLib.initImgButton28(btnClose);
			
			MinimizeBox = false;
			MaximizeBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			btnClose.Caption = "Close";
			StartPosition = FormStartPosition.CenterScreen;
			//Set the Title of the Form
			this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_UpdateHistory);

			//Set the Icon
			this.Icon = GUIContext.ActiveSkin.IMAGES_ICON;

			// theme datagrid
			panelCardsList.BackColor = GUIFuncLib.ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;
			grdUpdates.Font = GUIContext.ActiveSkin.FONTS_DATA;
			grdUpdates.DisplayLayout.Override.SelectedRowAppearance.BackColor = Color.White;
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
			Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand5 = new Infragistics.Win.UltraWinGrid.UltraGridBand("UpdateHistory", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Update Id");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn14 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Update Date");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn15 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Action");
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
			this.panelCardsList = new flexInfoArcPanel();
			this.grdUpdates = new ZMAdvanceDataGrid();
			this.lblCaption = new System.Windows.Forms.Label();
			this.btnClose = new ImgButton();
			this.panelCardsList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grdUpdates)).BeginInit();
			this.SuspendLayout();
			// 
			// panelCardsList
			// 
			this.panelCardsList.BackColor = System.Drawing.Color.NavajoWhite;
			this.panelCardsList.BorderWidth = 1F;
			this.panelCardsList.Controls.Add(this.grdUpdates);
			this.panelCardsList.HeaderCaptionImage = null;
			this.panelCardsList.HeaderCaptionText = null;
			this.panelCardsList.Location = new System.Drawing.Point(8, 32);
			this.panelCardsList.Name = "panelCardsList";
			this.panelCardsList.ShowHeader = false;
			this.panelCardsList.Size = new System.Drawing.Size(664, 352);
			this.panelCardsList.TabIndex = 22;
			// 
			// grdUpdates
			// 
			appearance.BackColor = System.Drawing.SystemColors.Window;
			appearance.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.grdUpdates.DisplayLayout.Appearance = appearance;
			this.grdUpdates.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			ultraGridColumn13.AutoEdit = false;
			ultraGridColumn13.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			ultraGridColumn13.Header.Fixed = true;
			ultraGridColumn13.Header.VisiblePosition = 0;
			ultraGridColumn13.Width = 145;
			ultraGridColumn14.AutoEdit = false;
			ultraGridColumn14.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			ultraGridColumn14.Header.Fixed = true;
			ultraGridColumn14.Header.VisiblePosition = 1;
			ultraGridColumn14.Width = 299;
			ultraGridColumn15.AutoEdit = false;
			ultraGridColumn15.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			appearance4.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance4.FontData.UnderlineAsString = "True";
			appearance4.ForeColor = System.Drawing.Color.Blue;
			ultraGridColumn15.CellAppearance = appearance4;
			ultraGridColumn15.Header.Fixed = true;
			ultraGridColumn15.Header.VisiblePosition = 2;
			ultraGridColumn15.ShowInkButton = Infragistics.Win.ShowInkButton.Always;
			ultraGridColumn15.Width = 170;
			ultraGridBand5.Columns.AddRange(new object[] {
															 ultraGridColumn13,
															 ultraGridColumn14,
															 ultraGridColumn15});
			ultraGridBand5.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.grdUpdates.DisplayLayout.BandsSerializer.Add(ultraGridBand5);
			this.grdUpdates.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grdUpdates.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance5.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance5.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance5.BorderColor = System.Drawing.SystemColors.Window;
			this.grdUpdates.DisplayLayout.GroupByBox.Appearance = appearance5;
			appearance6.ForeColor = System.Drawing.SystemColors.GrayText;
			this.grdUpdates.DisplayLayout.GroupByBox.BandLabelAppearance = appearance6;
			this.grdUpdates.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance7.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance7.BackColor2 = System.Drawing.SystemColors.Control;
			appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance7.ForeColor = System.Drawing.SystemColors.GrayText;
			this.grdUpdates.DisplayLayout.GroupByBox.PromptAppearance = appearance7;
			this.grdUpdates.DisplayLayout.MaxColScrollRegions = 1;
			this.grdUpdates.DisplayLayout.MaxRowScrollRegions = 1;
			appearance8.BackColor = System.Drawing.SystemColors.Window;
			appearance8.ForeColor = System.Drawing.SystemColors.ControlText;
			this.grdUpdates.DisplayLayout.Override.ActiveCellAppearance = appearance8;
			appearance9.BackColor = System.Drawing.SystemColors.Highlight;
			appearance9.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.grdUpdates.DisplayLayout.Override.ActiveRowAppearance = appearance9;
			this.grdUpdates.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.WithinGroup;
			this.grdUpdates.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
			this.grdUpdates.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.WithinGroup;
			this.grdUpdates.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
			this.grdUpdates.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.grdUpdates.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance10.BackColor = System.Drawing.SystemColors.Window;
			this.grdUpdates.DisplayLayout.Override.CardAreaAppearance = appearance10;
			appearance11.BorderColor = System.Drawing.Color.Silver;
			appearance11.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.grdUpdates.DisplayLayout.Override.CellAppearance = appearance11;
			this.grdUpdates.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Default;
			this.grdUpdates.DisplayLayout.Override.CellPadding = 0;
			this.grdUpdates.DisplayLayout.Override.FixedRowIndicator = Infragistics.Win.UltraWinGrid.FixedRowIndicator.Default;
			appearance12.BackColor = System.Drawing.SystemColors.Control;
			appearance12.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance12.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance12.BorderColor = System.Drawing.SystemColors.Window;
			this.grdUpdates.DisplayLayout.Override.GroupByRowAppearance = appearance12;
			appearance13.TextHAlign = Infragistics.Win.HAlign.Left;
			this.grdUpdates.DisplayLayout.Override.HeaderAppearance = appearance13;
			this.grdUpdates.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
			this.grdUpdates.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance14.BackColor = System.Drawing.SystemColors.Window;
			appearance14.BorderColor = System.Drawing.Color.Silver;
			this.grdUpdates.DisplayLayout.Override.RowAppearance = appearance14;
			this.grdUpdates.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.grdUpdates.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.grdUpdates.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.grdUpdates.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.grdUpdates.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.ResetIcon;
			appearance15.BackColor = System.Drawing.SystemColors.ControlLight;
			this.grdUpdates.DisplayLayout.Override.TemplateAddRowAppearance = appearance15;
			this.grdUpdates.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.grdUpdates.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.grdUpdates.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.grdUpdates.Location = new System.Drawing.Point(24, 16);
			this.grdUpdates.Name = "grdUpdates";
			this.grdUpdates.Size = new System.Drawing.Size(616, 320);
			this.grdUpdates.TabIndex = 5;
			this.grdUpdates.Text = "ultraGrid1";
			this.grdUpdates.AfterCellActivate += new System.EventHandler(this.grdUpdates_AfterCellActivate);
			// 
			// lblCaption
			// 
			this.lblCaption.AutoSize = true;
			this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.lblCaption.Location = new System.Drawing.Point(216, 8);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(109, 20);
			this.lblCaption.TabIndex = 4;
			this.lblCaption.Text = GUIContext.ActiveLang.getString(Common.FormTitle_UpdateHistory);
			// 
			// btnClose
			// 
			this.btnClose.AutoSize = false;
			this.btnClose.Caption = "";
			this.btnClose.CaptionAtBottom = false;
			this.btnClose.ImageOff = null;
			this.btnClose.ImageOn = null;
			this.btnClose.Location = new System.Drawing.Point(600, 408);
			this.btnClose.Name = "btnClose";
			this.btnClose.ShowFocusRect = false;
			this.btnClose.Size = new System.Drawing.Size(72, 24);
			this.btnClose.TabIndex = 6;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// FrmUpdateHistory
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(682, 440);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.lblCaption);
			this.Controls.Add(this.panelCardsList);
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmUpdateHistory";
			this.Text = "FrmUpdateHistory";
			this.Load += new System.EventHandler(this.FrmUpdateHistory_Load);
			this.panelCardsList.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grdUpdates)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Private Methods

		/// <summary>
		/// The grid stays unbound when the file can't be read or when the root element has no
		/// UpdateHistory children.
		/// </summary>
		private void LoadXml()
		{
			XmlElement rootNode;
			XmlNodeList xnlUpdates;

			DataTable dtUpdateHistory;

			AUHistory updHistory;

			//get data from file
			updHistory = LoadData();

			if (updHistory == null)
			{
				bugHandler.Log(LogInfoLevel.Info, "No Update history available.", "CyreZo");
				return;
			}

			xDoc.LoadXml(updHistory.strXml);
			rootNode = xDoc.DocumentElement;
  
			// The relative path selects only direct children of the root, in document order, and
			// that order fixes each row's Update Id.
			xnlUpdates = rootNode.SelectNodes("UpdateHistory");

			//no history exists
			if (xnlUpdates.Count == 0)
			{
				return;
			}

			//create datatable from history xml-list
			dtUpdateHistory = CreateDataSourceForGrid(xnlUpdates);
			
			//no available datasource
			if(dtUpdateHistory == null)
				return;

			//If all ok, sort the records and bind to grid
			dtUpdateHistory.DefaultView.Sort = "[Update Date] DESC";

			// Binding the sorted view rather than the table puts the newest date first, while each
			// Update Id still gives the entry's position in the file.
			grdUpdates.DataSource = dtUpdateHistory.DefaultView;
		}

		/// <summary>
		/// Builds a three-column table with one row per node. Update Id is the node's 1-based
		/// position as a string, so the third node gets "3".
		/// </summary>
		private DataTable CreateDataSourceForGrid(XmlNodeList lstNodes)
		{
			const string UPDATE_ID = "Update Id";
			const string UPDATE_DATE = "Update Date";
			const string ACTION = "Action";

			DataTable tbl = null;
			DataColumn dtCol = null;
			DataRow dtRow = null;

			//create the table
			tbl = new DataTable("Updates");
			//add Update Id column
			dtCol = new DataColumn(UPDATE_ID);
			tbl.Columns.Add(dtCol);
			//add Updated Date column
			dtCol = new DataColumn(UPDATE_DATE, typeof(System.DateTime));
			// A DateTime column makes the date sort chronological instead of textual.
			tbl.Columns.Add(dtCol);
			//add [action - view updates] column
			dtCol = new DataColumn(ACTION);
			tbl.Columns.Add(dtCol);

			//add rows
			for(int i=0; i<lstNodes.Count; i++)
			{
				int j = i + 1;
				//create empty row
				dtRow = tbl.NewRow();

				//fill data
				dtRow[UPDATE_ID] = j.ToString();
				// Parsed with the current culture; a node without a Date attribute makes the
				// indexer return null, and reading its Value then throws.
				dtRow[UPDATE_DATE] = DateTime.Parse(lstNodes[i].Attributes["Date"].Value);
				// The activation handler compares cell text against this value, ignoring case, to
				// decide whether to open the details dialog.
				dtRow[ACTION] = "View Updates";

				//add the row to collection
				tbl.Rows.Add(dtRow);
			}

			return tbl;
		}

		/// <summary>
		/// Logs the failure and returns null if any step fails, such as a missing file, denied
		/// access or a rejected type.
		/// </summary>
		private AUHistory LoadData()
		{
			IFormatter bFormatter;
			Stream mStream = null;
			AUHistory updHistory = null;

			try
			{
				bFormatter = new BinaryFormatter();
				// The binder must be set before Deserialize so that every type named in the stream
				// is checked by BindToType.
				bFormatter.Binder = new UpdateHistoryBinder();

				// FileShare.None makes the open fail while another handle has the file open.
				mStream = new FileStream(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "UpdateHistory.zbn"), FileMode.Open, FileAccess.Read, FileShare.None);
				
				updHistory = (AUHistory) bFormatter.Deserialize(mStream);
			}
			catch(Exception ex)
			{
				bugHandler.Log(ex, "CyreZo");
			}
			finally
			{
				// Runs even when deserialization throws, so the file handle is released on every
				// path.
				if(mStream != null)
					mStream.Close();
			}

			return updHistory;
		}

		#endregion

		#region Events

		private void grdUpdates_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
		{
		
		}

		#endregion

		private void FrmUpdateHistory_Load(object sender, System.EventArgs e)
		{
			LoadXml();
		}

		private void grdUpdates_AfterCellActivate(object sender, System.EventArgs e)
		{
			FrmUpdates frmUpdates;

			// No active cell, or an empty one, means there is nothing to act on.
			if(grdUpdates.ActiveCell == null || grdUpdates.ActiveCell.Value == null)
				return;

			//if action was selected
			if(grdUpdates.ActiveCell.Value.ToString().ToLower() == "view updates")
			{
				// The id comes from the same row's Update Id cell, which is the file position and
				// not the sorted display position.
				frmUpdates = new FrmUpdates();
				
				//get the update id for update node
				frmUpdates.UpdateId = int.Parse(grdUpdates.ActiveRow.Cells["Update Id"].Value.ToString());

				frmUpdates.ShowDialog(this);
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Restricts the types read from the update history file.
		/// </summary>
		private sealed class UpdateHistoryBinder : SerializationBinder
		{
			/// <summary>
			/// Accepts AUHistory by full name in any assembly. Other types are resolved and their
			/// array layers unwrapped, so string[][] is checked as string. Only primitives, string,
			/// DateTime, decimal, TimeSpan, Guid and arrays of these pass. Anything else, including
			/// names that can't be resolved, throws, and LoadData turns that into null.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(AUHistory).FullName)
					return typeof(AUHistory);

				// Passing false makes GetType return null instead of throwing, so unknown names
				// reach the exception below.
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				Type elementType = type;
				while (elementType != null && elementType.IsArray)
					elementType = elementType.GetElementType();

				if (elementType != null && (elementType.IsPrimitive || elementType == typeof(string) || elementType == typeof(DateTime) || elementType == typeof(decimal) || elementType == typeof(TimeSpan) || elementType == typeof(Guid)))
					return type;

				throw new SerializationException("Unexpected type in update history: " + typeName);
			}
		}
	}
}
