/*
 * Shows Wi-Fi location search results in a data grid on an MDI child form. The caller stores the
 * criteria with setSearchParams. Load then starts a one-second timer, and its first tick calls
 * GUIContext.OpenWiFiDB and fetchResults. fetchResults turns the stored criteria into a DataView
 * row filter over GUIContext.WiFiDB, applies four column styles and sizes the columns to their
 * text. The view in m_objDV is shared with printing: DGPrinter and OnPrintPage draw the grid page
 * by page, and clicking a location link opens a detail dialog for that row.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;

namespace CyreZo 
{
	public class FrmWiFiSearchRes : MDIClientForm
	{
		private FlexPanel flexPanelContainer;		
		private ZMLabel lblSearchResults;
		private ZMLabel lblPrintResults;
		private ZMLabel lblNewSearch;
		private ZMDataGrid dgResults;		
	
		private ZMLabel lblCopyright;		
		private System.ComponentModel.IContainer components;
		private MelsatiaPrefs zafariprefs;
		/// <summary>
		/// Search criteria; in fetchResults an empty string or "~" means the criterion is left out
		/// of the filter, and "~" in the zip code or provider also selects the filter mode.
		/// </summary>
		private string m_strZipCode;
		private string m_strLocation;		
		private string m_strCity;
		private string m_strCountry;
		private string m_strProvider;
		private string m_strPrevCon;
		private string m_strLocType;		
		private PrintDialog pdlgResults;
		private System.Windows.Forms.Timer tmrResults;
		/// <summary>
		/// Created on the first print and then reused, so it stays bound to the table of m_objDV at
		/// that time.
		/// </summary>
		private DGPrinter m_objDGPrint;
		private System.Drawing.Printing.PrintDocument m_objPDoc;
		/// <summary>
		/// The view currently bound to the grid; printing reads its Table.
		/// </summary>
		private System.Data.DataView m_objDV;
		/// <summary>
		/// Running total of the widths of every column except the last, built by AutoSizeCol and
		/// used to stretch the last column.
		/// </summary>
		private int m_intColWidth;
		/// <summary>
		/// Set by fetchResults to "G" for the zip-code filter path and "P" for the provider path.
		/// </summary>
		private string m_strLastMode;//G,P

		public FrmWiFiSearchRes()
		{
			InitializeComponent();			
			zafariprefs = new MelsatiaPrefs();
          
			lblCopyright.Text = GUIContext.ActiveLang.getString(Common.Copyright);
			lblSearchResults.Text = this.Text = GUIContext.ActiveLang.getString(Common.SearchResults);
			lblPrintResults.Text = GUIContext.ActiveLang.getString(Common.PrintResults);
            lblNewSearch.Text = GUIContext.ActiveLang.getString(Common.NewSearch);

			// Starting from empty strings lets fetchResults compare against string.Empty even if
			// setSearchParams is never called.
			m_strZipCode = m_strLocation = m_strCity= m_strCountry= m_strProvider = m_strPrevCon = m_strLocType = "";
			
		}
			
		/// <summary>
		/// Must run before the first timer tick, because fetchResults reads these fields then.
		/// </summary>
		public void setSearchParams(string strCountry,string strCity, string strZipCode,	string strLocation, string strProvider, string strPrevCon, string strLocType)
		{
			
			m_strZipCode = strZipCode;
			m_strLocation = strLocation;			
			m_strCountry = strCountry;
			m_strCity = strCity;
			m_strCountry = strCountry;
			m_strProvider = strProvider;			
			m_strPrevCon = strPrevCon;		
			m_strLocType = strLocType;		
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
			this.flexPanelContainer = new FlexPanel();
			this.lblCopyright = new ZMLabel();
			this.dgResults = new ZMDataGrid();
			this.lblNewSearch = new ZMLabel();
			this.lblPrintResults = new ZMLabel();
			this.lblSearchResults = new ZMLabel();
			this.tmrResults = new System.Windows.Forms.Timer(this.components);
			this.pdlgResults = new System.Windows.Forms.PrintDialog();
			this.flexPanelContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgResults)).BeginInit();
			this.SuspendLayout();
			// 
			// flexPanelContainer
			// 
			this.flexPanelContainer.BorderColor = System.Drawing.SystemColors.Control;
			this.flexPanelContainer.Controls.Add(this.lblCopyright);
			this.flexPanelContainer.Controls.Add(this.dgResults);
			this.flexPanelContainer.Controls.Add(this.lblNewSearch);
			this.flexPanelContainer.Controls.Add(this.lblPrintResults);
			this.flexPanelContainer.Controls.Add(this.lblSearchResults);
			this.flexPanelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flexPanelContainer.DrawImage = null;
			this.flexPanelContainer.Location = new System.Drawing.Point(0, 0);
			this.flexPanelContainer.Name = "flexPanelContainer";
			this.flexPanelContainer.PanelShape = FlexPanelShape.Rectangle;
			this.flexPanelContainer.Size = new System.Drawing.Size(778, 419);
			this.flexPanelContainer.TabIndex = 0;
			// 
			// lblCopyright
			// 
			this.lblCopyright.BackColor = System.Drawing.Color.Transparent;
			this.lblCopyright.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCopyright.ForeColor = System.Drawing.Color.White;
			this.lblCopyright.Location = new System.Drawing.Point(496, 376);
			this.lblCopyright.Name = "lblCopyright";
			this.lblCopyright.Size = new System.Drawing.Size(272, 31);
			this.lblCopyright.TabIndex = 18;
			this.lblCopyright.Text = "Copyright 2002-2004 Wi-Fi Alliance. All rights reserved. ";
			// 
			// dgResults
			// 
			this.dgResults.AlternatingBackColor = System.Drawing.Color.Lavender;
			this.dgResults.BackColor = System.Drawing.Color.WhiteSmoke;
			this.dgResults.BackgroundColor = System.Drawing.Color.LightGray;
			this.dgResults.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgResults.CaptionBackColor = System.Drawing.Color.LightSteelBlue;
			this.dgResults.CaptionForeColor = System.Drawing.Color.MidnightBlue;
			this.dgResults.DataMember = "";
			this.dgResults.FlatMode = true;
			this.dgResults.Font = new System.Drawing.Font("Tahoma", 8F);
			this.dgResults.ForeColor = System.Drawing.Color.MidnightBlue;
			this.dgResults.GridLineColor = System.Drawing.Color.Gainsboro;
			this.dgResults.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.dgResults.HeaderBackColor = System.Drawing.Color.MidnightBlue;
			this.dgResults.HeaderFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.dgResults.HeaderForeColor = System.Drawing.Color.WhiteSmoke;
			this.dgResults.LinkColor = System.Drawing.Color.Teal;
			this.dgResults.Location = new System.Drawing.Point(88, 56);
			this.dgResults.Name = "dgResults";
			this.dgResults.ParentRowsBackColor = System.Drawing.Color.Gainsboro;
			this.dgResults.ParentRowsForeColor = System.Drawing.Color.MidnightBlue;
			this.dgResults.SelectionBackColor = System.Drawing.Color.CadetBlue;
			this.dgResults.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
			this.dgResults.Size = new System.Drawing.Size(680, 312);
			this.dgResults.TabIndex = 3;
			// 
			// lblNewSearch
			// 
			this.lblNewSearch.BackColor = System.Drawing.Color.Transparent;
			this.lblNewSearch.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblNewSearch.ForeColor = System.Drawing.Color.White;
			this.lblNewSearch.Location = new System.Drawing.Point(296, 384);
			this.lblNewSearch.Name = "lblNewSearch";
			this.lblNewSearch.Size = new System.Drawing.Size(184, 23);
			this.lblNewSearch.TabIndex = 2;
			this.lblNewSearch.Text = "New Search";
			this.lblNewSearch.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblNewSearch.Click += new System.EventHandler(this.lblNewSearch_Click);
			this.lblNewSearch.MouseEnter += new System.EventHandler(OnLabelMouseEnter);
			this.lblNewSearch.MouseLeave += new System.EventHandler(OnLabelMouseLeave);
			// 
			// lblPrintResults
			// 
			this.lblPrintResults.BackColor = System.Drawing.Color.Transparent;
			this.lblPrintResults.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPrintResults.ForeColor = System.Drawing.Color.White;
			this.lblPrintResults.Location = new System.Drawing.Point(96, 384);
			this.lblPrintResults.Name = "lblPrintResults";
			this.lblPrintResults.Size = new System.Drawing.Size(184, 23);
			this.lblPrintResults.TabIndex = 1;
			this.lblPrintResults.Text = "Print Results";
			this.lblPrintResults.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblPrintResults.Click += new System.EventHandler(this.lblPrintResults_Click);
			this.lblPrintResults.MouseEnter += new System.EventHandler(OnLabelMouseEnter);
			this.lblPrintResults.MouseLeave += new System.EventHandler(OnLabelMouseLeave);
			// 
			// lblSearchResults
			// 
			this.lblSearchResults.BackColor = System.Drawing.Color.Transparent;
			this.lblSearchResults.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSearchResults.ForeColor = System.Drawing.Color.White;
			this.lblSearchResults.Location = new System.Drawing.Point(96, 11);
			this.lblSearchResults.Name = "lblSearchResults";
			this.lblSearchResults.Size = new System.Drawing.Size(304, 23);
			this.lblSearchResults.TabIndex = 0;
			this.lblSearchResults.Text = "Search Results";
			this.lblSearchResults.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tmrResults
			// 
			this.tmrResults.Interval = 1000;
			this.tmrResults.Tick += new System.EventHandler(this.tmrResults_Tick);
			// 
			// FrmWiFiSearchRes
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(778, 419);
			this.Controls.Add(this.flexPanelContainer);
			this.Name = "FrmWiFiSearchRes";
			this.Text = "FrmWiFiSearchRes";
			this.Load += new System.EventHandler(this.FrmWiFiSearchRes_Load);
			this.flexPanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgResults)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Doubles single quotes so the value can sit inside a quoted RowFilter literal, e.g.
		/// O'Hare becomes O''Hare; null becomes empty.
		/// </summary>
		private static string escapeFilterValue(string strValue)
		{
			if (strValue == null)
				return string.Empty;

			return strValue.Replace("'", "''");
		}

		/// <summary>
		/// Prepares a value for a RowFilter LIKE pattern: each [, ], * and % is wrapped in brackets
		/// so it matches literally, and quotes are doubled; e.g. 12*4 becomes 12[*]4.
		/// </summary>
		private static string escapeLikeValue(string strValue)
		{
			if (strValue == null)
				return string.Empty;

			StringBuilder strEscaped = new StringBuilder();
			foreach (char chValue in strValue)
			{
				if (chValue == '[' || chValue == ']' || chValue == '*' || chValue == '%')
					strEscaped.Append("[").Append(chValue).Append("]");
				else if (chValue == '\'')
					strEscaped.Append("''");
				else
					strEscaped.Append(chValue);
			}
			return strEscaped.ToString();
		}

		/// <summary>
		/// A zip code other than "~" selects the zip-code path, which ANDs a postal-code prefix,
		/// location type, provider, city and country. A "~" zip code with a provider other than "~"
		/// selects the provider path, which uses country, provider and location type only when
		/// m_strPrevCon is empty. Each criterion that is empty or "~" is skipped. Errors are
		/// logged, not shown.
		/// </summary>
		private void fetchResults()
		{
			DataView objDV= null;			
			StringBuilder strFilter = new StringBuilder();

			try
			{
				if(m_strZipCode != "~")
				{	//extended where clause!
					m_strLastMode = "G";
					// A prefix match: zip "90" gives strPostalCode like '90%'.
					if (m_strZipCode != string.Empty && m_strZipCode != "~")
						strFilter.Append(" strPostalCode like '" + escapeLikeValue(m_strZipCode) + "%'");

					if (m_strLocType != string.Empty && m_strLocType != "~")
					{
						// " and " is added only after an earlier clause, so the filter never
						// begins with it.
						if (strFilter.Length > 0)
							strFilter.Append(" and ");
						
						strFilter.Append("LocType = '" + escapeFilterValue(m_strLocType) + "'");
					}

					if (m_strProvider != string.Empty && m_strProvider != "~")
					{
						if (strFilter.Length > 0)
							strFilter.Append(" and ");
						
						strFilter.Append("strProvider = '" + escapeFilterValue(m_strProvider) + "'");
					} 

					if (m_strCity != string.Empty  && m_strCity != "~")
					{
						if (strFilter.Length > 0)
							strFilter.Append(" and ");

						strFilter.Append("strCity = '" + escapeFilterValue(m_strCity) + "'");
					}

					if (m_strCountry != string.Empty && m_strCountry != "~")
					{
						if (strFilter.Length > 0)
							strFilter.Append(" and ");
						
						strFilter.Append("strCountry = '" + escapeFilterValue(m_strCountry) + "'");
					}
					// An empty filter string applies no filter, so every row is shown, sorted by
					// strLocation.
					objDV = new DataView(GUIContext.WiFiDB ,strFilter.ToString(),"strLocation",DataViewRowState.CurrentRows);
				} 
				else
				{	//Provider Based
					if(m_strProvider != "~")
					{
						m_strLastMode = "P";
						if (m_strPrevCon != string.Empty)
						{
						}
						else
						{	
							//no country was selected in prev connect
							if (m_strCountry != string.Empty && m_strCountry != "~")
							{
								if (strFilter.Length > 0)
									strFilter.Append(" and ");

								strFilter.Append("strCountry = '" + escapeFilterValue(m_strCountry) + "'");
							}
							
							if(m_strProvider != string.Empty && m_strProvider != "~")
							{
								if (strFilter.Length > 0)
									strFilter.Append(" and ");

								strFilter.Append("strProvider = '" + escapeFilterValue(m_strProvider) + "'");
							}

							if (m_strLocType != string.Empty && m_strLocType != "~")
							{
								if (strFilter.Length > 0)
									strFilter.Append(" and ");
						
								strFilter.Append("LocType = '" + escapeFilterValue(m_strLocType) + "'");
							}

						}
						objDV = new DataView(GUIContext.WiFiDB , strFilter.ToString() ,"strLocation",DataViewRowState.CurrentRows);
					} 
				}

				// Makes the view read-only so the grid cannot change the shared table.
				objDV.AllowDelete = objDV.AllowEdit = objDV.AllowNew =false;
				m_objDV = objDV;
				// The localized text holds a ~N~ token that is replaced by the number of matching
				// rows.
				dgResults.CaptionText = GUIContext.ActiveLang.getString(Common.FoundNLocs).Replace("~N~",objDV.Count.ToString());
				// Lets the new caption paint before the slower binding and column sizing.
				Application.DoEvents();

				setGridStyle(objDV);
				dgResults.DataSource = objDV;
				// Must be zeroed before AutoSizeTable, since AutoSizeCol only adds to it.
				m_intColWidth = 0;//reset col width
				AutoSizeTable();
				// Stretches the last column only when the space left exceeds the other columns'
				// total. With a client width of 680, a 17-pixel scroll bar and 250 for the other
				// columns, 250 < 413, so the last column becomes 413 wide.
				if (m_intColWidth < dgResults.ClientSize.Width - System.Windows.Forms.SystemInformation.VerticalScrollBarWidth - m_intColWidth)
					dgResults.TableStyles[0].GridColumnStyles[dgResults.TableStyles[0].GridColumnStyles.Count -1].Width = 
						dgResults.ClientSize.Width - System.Windows.Forms.SystemInformation.VerticalScrollBarWidth - m_intColWidth;	

				dgResults.Refresh();
			} 
			catch (Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "JCM");
			}
		}

		/// <summary>
		/// Replaces any existing style with one whose MappingName is the view's table name, which
		/// the DataGrid needs in order to apply it. The column order (location link, city, state,
		/// street address) fixes the indexes AutoSizeCol uses and makes the street address the
		/// column that gets stretched.
		/// </summary>
		private void setGridStyle(DataView objDV)
		{			
			if(dgResults.TableStyles.Count > 0)
				dgResults.TableStyles.Clear();
			
			System.Windows.Forms.DataGridTableStyle tabStyle = new System.Windows.Forms.DataGridTableStyle();			
			tabStyle.MappingName = objDV.Table.TableName;

			//link
			DataGridLinkColumn dgLinkCol;
			dgLinkCol = new DataGridLinkColumn(1);
			dgLinkCol.MappingName = "strLocation";			
			dgLinkCol.HeaderText = GUIContext.ActiveLang.getString(Common.CompanyDet);					
			dgLinkCol.Width = 200;
			tabStyle.GridColumnStyles.Add(dgLinkCol);
			// A click on a location link is handled by OnLinkClicked.
			dgLinkCol.LinkClicked += new LinkLabelLinkClickedEventHandler(OnLinkClicked); 


			//location
			System.Windows.Forms.DataGridTextBoxColumn dgTextCol;				
			dgTextCol = new DataGridTextBoxColumn();				
			dgTextCol.MappingName = "strCity";
			dgTextCol.HeaderText = GUIContext.ActiveLang.getString(Common.Location);			
			dgTextCol.Width = 200;
			tabStyle.GridColumnStyles.Add(dgTextCol);

			//state
			dgTextCol = new DataGridTextBoxColumn();				
			dgTextCol.MappingName = "strState";
			dgTextCol.HeaderText = GUIContext.ActiveLang.getString(Common.State);		
			dgTextCol.Width = 200;
			tabStyle.GridColumnStyles.Add(dgTextCol);

			//street address
			dgTextCol = new DataGridTextBoxColumn();				
			dgTextCol.MappingName = "strAddress1";
			dgTextCol.HeaderText = GUIContext.ActiveLang.getString(Common.StreetAddr);						
			dgTextCol.Width = 200;
			tabStyle.GridColumnStyles.Add(dgTextCol);
	

			tabStyle.BackColor = System.Drawing.Color.White;		
			tabStyle.LinkColor = System.Drawing.Color.Green;
			tabStyle.AlternatingBackColor = System.Drawing.Color.FromArgb(230,230,230);
			tabStyle.HeaderBackColor = System.Drawing.Color.DarkBlue;

			tabStyle.HeaderForeColor = System.Drawing.Color.White;
			tabStyle.GridLineColor = System.Drawing.Color.LightBlue;

			dgResults.TableStyles.Add(tabStyle);
		}
		
		/// <summary>
		/// Requires setGridStyle to have added style 0 and the DataSource to be set, as
		/// fetchResults does first.
		/// </summary>
		public void AutoSizeTable()
		{
			int intTotCols = dgResults.TableStyles[0].GridColumnStyles.Count;

			for (int intCounter = 0; intCounter < intTotCols; intCounter++)
				AutoSizeCol(intCounter,intTotCols);
		}

		/// <summary>
		/// Measures each cell of the column through the grid indexer, with a 500-pixel layout
		/// width, and keeps the widest. The header width plus 25 is the minimum: with a 60-pixel
		/// header and a widest cell of 70, the width becomes 85.
		/// </summary>
		public void AutoSizeCol(int col,int intTotCols )
		{
			float intMax = 0;
			float intX = 0;

			// Relies on fetchResults having bound a DataView; any other DataSource fails this
			// cast.
			int intRows = ((DataView)dgResults.DataSource).Count;

			// Get a Graphics object we'll need to use GraphicsObject.MeasureString
			Graphics gWindow = Graphics.FromHwnd(dgResults.Handle);

			StringFormat Format = new StringFormat(StringFormat.GenericTypographic);

			// Measure the width of all the rows in that column and store the largest value found
			for (int row = 0; row < intRows; row ++)
			{
				SizeF s1 = gWindow.MeasureString(dgResults[row, col].ToString(), dgResults.Font,500,Format);
				if (s1.Width > intMax)
					intMax = s1.Width;
			}

			intX = gWindow.MeasureString(dgResults.TableStyles[0].GridColumnStyles[col].HeaderText, dgResults.Font,500,Format).Width;
			gWindow.Dispose();
     
			// Add in a small offset
			if (intMax < intX + 25)	// +25 pixels seems to produce a good looking result
				intMax = intX + 25;

			// Set the new column style Width for the column specified
			dgResults.TableStyles[0].GridColumnStyles[col].Width = (int)intMax;

			//add to running total	
			if (col < intTotCols-1)//not last col	
				m_intColWidth += (int)intMax;
		}
		
		/// <summary>
		/// The link data carries the clicked DataRowView. Twelve columns of its row are passed to
		/// FrmWiFiLoc, which is shown modally over the main form. A missing column throws an
		/// exception, which is caught and logged.
		/// </summary>
		private void OnLinkClicked (object sender, LinkLabelLinkClickedEventArgs e)
		{			
			DataRowView dvRowToOpen;
			try
			{
				dvRowToOpen = (DataRowView)((GridLinkData)(e.Link.LinkData)).Value;
				
				FrmWiFiLoc objFrmWiFiLoc = new FrmWiFiLoc(dvRowToOpen.Row["strProvider"].ToString(),
					dvRowToOpen.Row["strLocation"].ToString(),
					dvRowToOpen.Row["LocType"].ToString(),
					dvRowToOpen.Row["strAddress1"].ToString(),
					dvRowToOpen.Row["strAddress2"].ToString(),
					dvRowToOpen.Row["strCity"].ToString(),
					dvRowToOpen.Row["strState"].ToString(),
					dvRowToOpen.Row["strPostalCode"].ToString(),
					dvRowToOpen.Row["strCountryName"].ToString(),
					dvRowToOpen.Row["strEmail"].ToString(),
					dvRowToOpen.Row["strPhone"].ToString(),
					dvRowToOpen.Row["strCoverage"].ToString());

				if(GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
					objFrmWiFiLoc.TopMost = true;

				objFrmWiFiLoc.ShowDialog(GUIContext.Instance.MainForm);
			} 
			catch (Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "JCM");
			}
		}


		/// <summary>
		/// The PrintDocument and its PrintPage handler are wired once. Resetting the page number
		/// and row count on each click makes every print start from the first row. Printing before
		/// any results exist fails on m_objDV, and the catch block shows the printing error
		/// message.
		/// </summary>
		private void lblPrintResults_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(m_objPDoc == null)
				{
					m_objPDoc = new System.Drawing.Printing.PrintDocument();					
					m_objPDoc.PrintPage += new PrintPageEventHandler(OnPrintPage);		
					pdlgResults.Document = m_objPDoc;
				}
				if(m_objDGPrint == null)
					m_objDGPrint = new DGPrinter (dgResults, m_objPDoc, m_objDV.Table);
							
				m_objDGPrint.PageNumber = 1;// reset the page number
				m_objDGPrint.RowCount = 0;
					
				if(pdlgResults.ShowDialog()==DialogResult.OK)
					m_objPDoc.Print();
			}
			catch (Exception ee)
			{
				DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.ErrorInPrinting), this);
				GUIContext.AppBugsHandler.Log(ee, "JCM");
			}
		}

	
		/// <summary>
		/// DrawDataGrid returning true means rows are left, so HasMorePages makes PrintDocument
		/// raise this event again for the next page number.
		/// </summary>
		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			Graphics g = e.Graphics;
			if(m_objDGPrint.DrawDataGrid(g))
			{
				e.HasMorePages = true;
				m_objDGPrint.PageNumber ++;
			}
		}


		private void OnLabelMouseLeave(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Default;
		}

		private void OnLabelMouseEnter(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Hand;
		}
		
		private void lblNewSearch_Click(object sender, System.EventArgs e)
		{
			GUIContext.Instance.MainForm.PerformPluginAct(100, new object[] { "OPEN" });
		}

		/// <summary>
		/// Disabling the timer first makes it fire only once. The finally block clears the wait
		/// cursor set in Load, even when loading fails.
		/// </summary>
		private void tmrResults_Tick(object sender, System.EventArgs e)
		{
			try
			{
				tmrResults.Enabled = false;
				
				dgResults.CaptionText = GUIContext.ActiveLang.getString(Common.Please_Wait) + "...";
				Application.DoEvents();
				GUIContext.OpenWiFiDB();
				fetchResults();
			}
			catch (Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "JCM");
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Clears GUIContext.IsWiFiSearchOn and defers the fetch to the first tick, one second
		/// later, instead of running it inside Load.
		/// </summary>
		private void FrmWiFiSearchRes_Load(object sender, System.EventArgs e)
		{
			GUIContext.IsWiFiSearchOn = false;
			tmrResults.Enabled=true;
			this.Cursor = Cursors.WaitCursor;
		}

	}
}
