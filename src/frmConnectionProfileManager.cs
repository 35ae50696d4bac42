/*
 * Shows a read-only grid that lists each data network next to the name of its standard profile,
 * then lets the user close the form or hand over to FrmProfiles. getStdProfiles builds a table
 * named "StdProfiles" from GUIFuncLib's network list and ProfilesMgr, binds it, and calls
 * setStdGridStyle to map it onto two flat text columns. A second group of members styles and
 * drives a hierarchical property table held in m_dtSource, with Level, DataType, Display and Value
 * columns. The shared format handler only acts while m_dtSource is non-null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyreZo
{
	//Form will be used to view selected profiles but cannot be modified		
	public class frmConnectionProfileManager : RoundForm
	{
		/// <summary>
		/// Rows are looked up by grid row number, so grid order must match table order; ItemArray
		/// position 0 is read as Level and position 1 as DataType.
		/// </summary>
		private System.Data.DataTable m_dtSource;
		
		#region "GUI Design"
		private ImgButton btnConfigure;
		private ImgButton btnCancel;
		private ZMDataGrid dgConnectionProfile;
		private System.Windows.Forms.DataGridTableStyle dgstyleProfiles;
		private FlexPanel panel2;
		private CustomDataGrid dgConnProfile;
		private ZMLabel lblMessage;
		#endregion

		private MelsatiaPrefs zafariprefs;

		private System.ComponentModel.Container components = null;

		public frmConnectionProfileManager()
		{
			// Must run first, because every following line sets properties on controls that it
			// creates.
			InitializeComponent();
			
			this.zafariprefs = new MelsatiaPrefs(); 
			GUIFuncLib.initDialogImages(this, true,"Profile Manager",50,this.Height - 65);
			
			GUIFuncLib.initImgButton28(this.btnConfigure);
			GUIFuncLib.initImgButton28(this.btnCancel);

            this.btnConfigure.Caption = GUIContext.ActiveLang.getString(Common.Configure);
            this.btnCancel.Caption = GUIContext.ActiveLang.getString(Common.Close);
			this.Text = GUIContext.ActiveLang.getString(Common.ConnectionProfileManager); 
			this.lblMessage.Text = GUIContext.ActiveLang.getString(Common.ConfigurationManagerMessage);
			// setStdGridStyle, reached through getStdProfiles at the end of the constructor,
			// overwrites this caption with the DefConProfile text.
			this.dgConnProfile.CaptionText =GUIContext.ActiveLang.getString(Common.Bearer) ;
			this.dgConnProfile.BackColor = Color.White;
            this.dgConnProfile.Font = GUIContext.ActiveSkin.FONTS_DATA;
			// The chained assignment gives the label and the grid the same skin data font.
			this.lblMessage.Font = this.dgConnProfile.Font = GUIContext.ActiveSkin.FONTS_DATA;

			this.panel2.BackColor = Color.White;
			this.panel2.BorderColor = GUIContext.ActiveSkin.COLORS_BORDER_CONTROL;
			// Called last, after the grid's font is set, so the column text boxes created in
			// setStdGridStyle see the final grid state.
			this.getStdProfiles();
		}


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
		private void InitializeComponent()
		{
			this.dgConnectionProfile = new ZMDataGrid();
			this.btnConfigure = new ImgButton();
			this.btnCancel = new ImgButton();
			this.panel2 = new FlexPanel();
			this.dgConnProfile = new CustomDataGrid();
			this.lblMessage = new ZMLabel();
			((System.ComponentModel.ISupportInitialize)(this.dgConnectionProfile)).BeginInit();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgConnProfile)).BeginInit();
			this.SuspendLayout();
			// 
			// dgConnectionProfile
			// 
			this.dgConnectionProfile.DataMember = "";
			this.dgConnectionProfile.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgConnectionProfile.Location = new System.Drawing.Point(0, 0);
			this.dgConnectionProfile.Name = "dgConnectionProfile";
			this.dgConnectionProfile.TabIndex = 0;
			// 
			// btnConfigure
			// 
			this.btnConfigure.AutoSize = false;
			this.btnConfigure.Caption = "";
			this.btnConfigure.CaptionAtBottom = false;
			this.btnConfigure.ImageOff = null;
			this.btnConfigure.ImageOn = null;
			this.btnConfigure.Location = new System.Drawing.Point(240, 424);
			this.btnConfigure.Name = "btnConfigure";
			this.btnConfigure.ShowFocusRect = false;
			this.btnConfigure.Size = new System.Drawing.Size(80, 24);
			this.btnConfigure.TabIndex = 5;
			this.btnConfigure.Click += new System.EventHandler(this.btnConfigure_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.AutoSize = false;
			this.btnCancel.Caption = "";
			this.btnCancel.CaptionAtBottom = false;
			this.btnCancel.ImageOff = null;
			this.btnCancel.ImageOn = null;
			this.btnCancel.Location = new System.Drawing.Point(352, 424);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.ShowFocusRect = false;
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// panel2
			// 
			this.panel2.BorderColor = System.Drawing.SystemColors.Control;
			this.panel2.Controls.Add(this.lblMessage);
			this.panel2.Controls.Add(this.dgConnProfile);
			this.panel2.Location = new System.Drawing.Point(24, 32);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(440, 368);
			this.panel2.TabIndex = 7;
			this.panel2.PanelShape = FlexPanelShape.Rectangle;
			// 
			// dgConnProfile
			// 
			this.dgConnProfile.BackgroundColor = System.Drawing.Color.White;
			this.dgConnProfile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dgConnProfile.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dgConnProfile.CaptionText = GUIContext.ActiveLang.getString(Common.DefConProfile);
			this.dgConnProfile.ColumnHeadersVisible = false;
			this.dgConnProfile.DataMember = "";
			this.dgConnProfile.DisableTAB = true;
			this.dgConnProfile.FlatMode = true;
			this.dgConnProfile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dgConnProfile.GridLineColor = System.Drawing.Color.Black;
			this.dgConnProfile.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.dgConnProfile.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgConnProfile.Location = new System.Drawing.Point(8, 8);
			this.dgConnProfile.Name = "dgConnProfile";
			this.dgConnProfile.SelectionBackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.dgConnProfile.SelectionForeColor = System.Drawing.Color.Black;
			this.dgConnProfile.Size = new System.Drawing.Size(424, 256);
			this.dgConnProfile.TabIndex = 0;
		    // 
			// lblMessage
			// 			
			this.lblMessage.Location = new System.Drawing.Point(11, 280);
			this.lblMessage.Name="lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(416, 80);
			this.lblMessage.TabIndex = 9;
			// 
			// ConnectionProfileManager
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(488, 464);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnConfigure);
		    this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "frmConnectionProfileManager";
			this.Text = "frmConfigurationManager";
			((System.ComponentModel.ISupportInitialize)(this.dgConnectionProfile)).EndInit();
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgConnProfile)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region "StdProfile Grid"
		/// <summary>
		/// The table name "StdProfiles" must equal the MappingName set in setStdGridStyle, or the
		/// table style will not apply to the bound table.
		/// </summary>
		private void getStdProfiles()
		{
			try
			{
				System.Data.DataTable dt = new System.Data.DataTable("StdProfiles");
				dt.Columns.Add("Network", System.Type.GetType("System.String"));
				dt.Columns.Add("Profile", System.Type.GetType("System.String"));

				System.Data.DataRow dr;
				string[] arr_networks = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
				
				for(int i =0;i<arr_networks.Length;i++)
				{
                    // In trial editions on these OEM cards, the LAN, DIALUP and UMTS entries are
                    // blanked in place so the empty-string check below skips them. The two checks
                    // read the edition and OEM flag from different sources.
                    if(GUIContext.MelsatiaEdition == ZMEdition.Trial && GUIContext.MelsatiaOEMCard == OEMCard.DradeZa)
						if(arr_networks[i] == Common.LAN || arr_networks[i] == Common.DIALUP || arr_networks[i] == Common.UMTS)
							arr_networks[i] = "";
					if(GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.Trial && GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.EmbeddedSE)
						if(arr_networks[i] == Common.LAN || arr_networks[i] == Common.DIALUP || arr_networks[i] == Common.UMTS)
							arr_networks[i] = "";

					if(arr_networks[i] != string.Empty)
					{
						dr = dt.NewRow();
						dr["Network"] = arr_networks[i];
						// An empty ID means no default profile is set for this network, and the
						// row shows the NoDefSelected text instead of a name.
						string strProfileID = GUIContext.DataHandler.ProfilesMgr.getStdProfile(arr_networks[i]);
						if(strProfileID == string.Empty)
							dr["Profile"] = GUIContext.ActiveLang.getString(Common.NoDefSelected );
						else
						{
							// A profile that fails to load is logged and shown as having no
							// default, so one bad profile does not stop the remaining rows from
							// being built.
							try
							{
								dr["Profile"] = GUIContext.DataHandler.ProfilesMgr.LoadProfile(strProfileID, 
									GUIFuncLib.GetNetworkProfileType(arr_networks[i])).Name;
							}
							catch(Exception ex)
							{
								GUIContext.AppBugsHandler.Log(ex,"CyreZo");
								dr["Profile"] = GUIContext.ActiveLang.getString(Common.NoDefSelected );
							}
						}
						dt.Rows.Add(dr);
					}
				}
				
				if(dt != null)
				{
					// AllowNew false keeps the grid from showing an empty append row. Binding with
					// an empty data member binds the table itself.
					dt.DefaultView.AllowNew = false;
					this.dgConnProfile.SetDataBinding(dt,"");
					dgConnProfile.Tag = "StdProfiles";
					setStdGridStyle();
				}
			}
			catch(Exception ex)
			{
				// Any other failure is only logged, and the grid keeps whatever binding it had
				// before.
				GUIContext.AppBugsHandler.Log(ex,"CyreZo");
			}
		}

		/// <summary>
		/// Clears existing styles first, because a DataGrid rejects a second table style with the
		/// same MappingName.
		/// </summary>
		private void setStdGridStyle()
		{
			if(this.dgConnProfile.TableStyles.Count > 0)
				this.dgConnProfile.TableStyles.Clear();

			dgstyleProfiles = new DataGridTableStyle();
			dgstyleProfiles.MappingName = "StdProfiles";
			dgstyleProfiles.GridLineStyle = System.Windows.Forms.DataGridLineStyle.Solid;
			dgstyleProfiles.RowHeadersVisible = false;
			dgstyleProfiles.BackColor = Color.White;
			
			// The Network column takes half the grid width: with the designer width of 424 this is
			// 212.
			DataGridFlatTextBoxColumn textCol = new DataGridFlatTextBoxColumn(0, "Network", GUIContext.ActiveLang.getString(Common.Network),dgConnProfile.Width/2,Color.White);
			textCol.ReadOnly = true;
			textCol.TextBox.Enabled = false;
			textCol.TextBox.Font = GUIContext.ActiveSkin.FONTS_DATA;
			textCol.FormatCellEvent += new FormatCellDelegate(dgftColumn_FormatCellEvent);

			dgstyleProfiles.GridColumnStyles.Add(textCol);

			// The Profile column is 20 narrower than the Network column: 192 at a grid width of
			// 424.
			textCol = new DataGridFlatTextBoxColumn(1, "Profile",GUIContext.ActiveLang.getString(Common.Profile),dgConnProfile.Width/2-20,Color.White);
			textCol.ReadOnly = true;
			textCol.TextBox.Enabled = false;
			textCol.TextBox.Font = GUIContext.ActiveSkin.FONTS_DATA;
			textCol.FormatCellEvent += new FormatCellDelegate(dgftColumn_FormatCellEvent);
			
			dgstyleProfiles.GridColumnStyles.Add(textCol);

			this.dgConnProfile.CaptionText = GUIContext.ActiveLang.getString(Common.DefConProfile);
			this.dgConnProfile.TableStyles.Add(dgstyleProfiles);
		}
		#endregion

		#region "Profiles Grid"
		/// <summary>
		/// Builds the style for a table named "Profile". Level and DataType are given width 0, so
		/// they stay bound but hidden. The Value column is an editable combo when blnViewOnly is
		/// false and a disabled read-only text box when it is true.
		/// </summary>
		private void setGridStyle(bool blnViewOnly)
		{
			if(this.dgConnProfile.TableStyles.Count > 0)
				this.dgConnProfile.TableStyles.Clear();

			dgstyleProfiles = new DataGridTableStyle();
			dgstyleProfiles.MappingName = "Profile";
			dgstyleProfiles.GridLineStyle = System.Windows.Forms.DataGridLineStyle.Solid;
			dgstyleProfiles.RowHeadersVisible = false;
			dgstyleProfiles.BackColor = Color.White;

			DataGridTextBoxColumn textCol = new DataGridTextBoxColumn();
			textCol.MappingName = "Level";
			textCol.HeaderText = "Level";
			textCol.Width = 0;
			textCol.TextBox.Font = GUIContext.ActiveSkin.FONTS_DATA;
			textCol.TextBox.BackColor = Color.White ;
			dgstyleProfiles.GridColumnStyles.Add(textCol);

			textCol = new DataGridTextBoxColumn();
			textCol.MappingName = "DataType";
			textCol.HeaderText = "DataType";
			textCol.ReadOnly = true;
			textCol.Width = 0;
			textCol.TextBox.Font = GUIContext.ActiveSkin.FONTS_DATA;
			textCol.TextBox.BackColor = Color.White ;
			dgstyleProfiles.GridColumnStyles.Add(textCol);

			DataGridComboBoxColumn comCol;
			DataGridFlatTextBoxColumn ftCol = new DataGridFlatTextBoxColumn(2,"Display",GUIContext.ActiveLang.getString(Common.Property),200,Color.White);
			ftCol.ReadOnly = true;
			ftCol.TextBox.Enabled = false;
			textCol.TextBox.Font = GUIContext.ActiveSkin.FONTS_DATA;
			ftCol.FormatCellEvent += new FormatCellDelegate(dgftColumn_FormatCellEvent);
			dgstyleProfiles.GridColumnStyles.Add(ftCol);
			

			if(!blnViewOnly)
			{
				comCol = new DataGridComboBoxColumn(3);
				comCol.MappingName = "Value";
				comCol.HeaderText = GUIContext.ActiveLang.getString(Common.Value);
				// At a grid width of 424 the combo column is 199 wide; the read-only text column
				// below is 204.
				comCol.Width = this.dgConnProfile.Width-225;
				comCol.CellComboBox.Font = this.dgConnProfile.Font;
				comCol.ComboBoxFill += new ComboFillDelegate(this.dgCom_ComboBoxFill);
				comCol.ComboSelectControl += new ComboControlSelectDelegate(this.dgCom_ComboSelectControl);
				dgstyleProfiles.GridColumnStyles.Add(comCol);
				// TAB is disabled on the grid in edit mode and enabled in view-only mode.
				dgConnProfile.DisableTAB = true;
			}
			else
			{
				textCol = new DataGridTextBoxColumn();
				textCol.MappingName = "Value";
				textCol.HeaderText = GUIContext.ActiveLang.getString(Common.Value);
				textCol.Width = this.dgConnProfile.Width-220;
				textCol.TextBox.BackColor = Color.White;
				textCol.TextBox.TabIndex = 0; 
				textCol.ReadOnly = true ;
				textCol.TextBox.Font = GUIContext.ActiveSkin.FONTS_DATA;
				textCol.TextBox.Enabled = false;
				textCol.TextBox.KeyPress +=new KeyPressEventHandler(TextBox_KeyPress);
				dgstyleProfiles.GridColumnStyles.Add(textCol);
				dgConnProfile.DisableTAB = false;
			}
			this.dgConnProfile.TableStyles.Add(dgstyleProfiles);
		}
		/// <summary>
		/// Swallows keystrokes on rows whose Level reads "0" and whose DataType is not
		/// System.String. All other rows accept typing.
		/// </summary>
		private void TextBox_KeyPress(object sender,KeyPressEventArgs e)
		{
			if (m_dtSource.Rows[dgConnProfile.CurrentCell.RowNumber].ItemArray.GetValue(0).ToString()=="0")
				if (m_dtSource.Rows[dgConnProfile.CurrentCell.RowNumber].ItemArray.GetValue(1).ToString()!="System.String")
					e.Handled = true;
		}
		
		/// <summary>
		/// Moves focus off columns 0 to 2 onto the Value column (3). If the next row's Level is
		/// lower than the one after it, focus goes to the next row. Example: current row 2, Levels
		/// at rows 3 and 4 of 1 and 2, so focus goes to cell (3,3). The last two rows stay on their
		/// own row. Because the new cell is in column 3, the event raised again does not redirect a
		/// second time.
		/// </summary>
		private void dgConnProfile_CurrentCellChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(m_dtSource != null)
					if(dgConnProfile.CurrentCell.ColumnNumber == 0
						|| dgConnProfile.CurrentCell.ColumnNumber == 1
						|| dgConnProfile.CurrentCell.ColumnNumber == 2)
					{
						if(dgConnProfile.CurrentCell.RowNumber < m_dtSource.Rows.Count - 2)
						{
							if(int.Parse(m_dtSource.Rows[dgConnProfile.CurrentCell.RowNumber + 1]["Level"].ToString()) <
								int.Parse(m_dtSource.Rows[dgConnProfile.CurrentCell.RowNumber + 2]["Level"].ToString()))
								dgConnProfile.CurrentCell = new DataGridCell(dgConnProfile.CurrentCell.RowNumber + 1,3);
							else
								dgConnProfile.CurrentCell = new DataGridCell(dgConnProfile.CurrentCell.RowNumber,3);
						}
						else
						{
							dgConnProfile.CurrentCell = new DataGridCell(dgConnProfile.CurrentCell.RowNumber,3);
						}
					}
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex,false);
			}
		}

		/// <summary>
		/// Sets blnCtrl true for enum and Boolean types, so the combo is used. Other types fall
		/// back to the text box with the key filter.
		/// </summary>
		private void dgCom_ComboSelectControl(int intRow, int intCol, out bool blnCtrl, TextBox txtCtrl)
		{
			Type type = Type.GetType(m_dtSource.Rows[intRow]["DataType"].ToString());
			if(type.IsEnum || type == Type.GetType("System.Boolean"))
				blnCtrl = true;
			else
				blnCtrl = false;

			if(!blnCtrl)
			{
				// Removing the handler before adding it keeps a reused text box from collecting
				// duplicate KeyPress subscriptions.
				txtCtrl.KeyPress -=new KeyPressEventHandler(TextBox_KeyPress);
				txtCtrl.KeyPress +=new KeyPressEventHandler(TextBox_KeyPress);
			}
		}

		private void txtCtrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		
		}

		/// <summary>
		/// Enum types list every member name as both text and value, and bool lists True and False.
		/// Any other type leaves the list empty after the clear.
		/// </summary>
		private void dgCom_ComboBoxFill(FlexComboBox cmb)
		{
			Type type = Type.GetType(m_dtSource.Rows[dgConnProfile.CurrentCell.RowNumber]["DataType"].ToString());
			cmb.Items.Clear();
			if(type.IsEnum)
			{
				string[] arr_data = Enum.GetNames(type);
				for(int i=0;i<arr_data.Length;i++)
				{
					FlexListItem item = new FlexListItem(arr_data[i],arr_data[i],null);
					cmb.Items.Add(item);
				}
			}
			else if(type == typeof(bool))
			{
				FlexListItem item1 = new FlexListItem("True","True",null);
				cmb.Items.Add(item1);
				FlexListItem item2 = new FlexListItem("False","False",null);
				cmb.Items.Add(item2);
			}
		}

		private void dgftColumn_FormatCellEvent(object sender, DataGridFlatTextBoxEventArgs e)
		{
			if(m_dtSource != null)
			{
				// Column 0 holds the row's Level, which is used below as indent space.
				int level = int.Parse(m_dtSource.Rows[e.Row].ItemArray[0].ToString());
				int nextlevel;
				// The first and last rows use a next level of 1.
				if(e.Row > 0 && e.Row < m_dtSource.Rows.Count - 1)
					nextlevel = int.Parse(m_dtSource.Rows[e.Row +1].ItemArray[0].ToString());
				else
					nextlevel = 1;
				// The Display column (2) is bold on row 0 and on any row followed by a deeper row.
				// Example: row 3 has Level 1 and row 4 has Level 2, so row 3 is bold.
				if(e.Col == 2)
					if(level < nextlevel || e.Row == 0)
						e.CellFont = new Font(dgConnProfile.Font.Name, dgConnProfile.Font.Size, System.Drawing.FontStyle.Bold);
				e.PrefixSpace = level;
			}
		}
		#endregion

		#region "Form Events"
		/// <summary>
		/// Hides this form, shows FrmProfiles modally with this form as owner, and closes this form
		/// once that dialog returns, so it does not reappear.
		/// </summary>
		private void btnConfigure_Click(object sender, System.EventArgs e)
		{
			this.Hide();
			FrmProfiles profiles = new FrmProfiles();
			profiles.StartPosition = FormStartPosition.CenterScreen;
			// FrmProfiles is kept on top only when the AlwaysOnTop preference is set.
			if(GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
				profiles.TopMost = true;
			profiles.ShowDialog(this);
			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		#endregion
	}
}
