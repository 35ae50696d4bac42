/*
 * Shows nearby wireless networks and the user's saved WLAN profiles in one MDI child form, and
 * lets the user connect, configure, add, edit, remove and reorder profiles. Network rows come from
 * the main form's ScannedAPs list, which tmrAutoScan copies into m_dtNetworks. Profile rows come
 * from the XML files in the UserDefined/WLAN folder under the profiles root, loaded into
 * m_dtProfiles in ProfileOrder order. The constructor builds both tables and a placeholder profile
 * row. Load starts tmrWLANMgr and wires the buttons; its first tick loads the real profiles and
 * starts tmrAutoScan, and Closing stops both timers and unwires the handlers. Grid events keep
 * m_intNetRowIndex, m_intRowIndex and m_strCurProfilePath current, and the action methods read
 * those fields rather than the grids.
 */
#region "USING_DIRECTIVES"
using System;
using System.Threading;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.ServiceProcess;
using System.IO;

using Crownwood.DotNetMagic.Common;
#endregion

namespace CyreZo
{
	/// <summary>
	/// Works as a child of the main form and reaches it through GUIContext.Instance.MainForm to
	/// connect, disconnect, report profile changes and read the scan results.
	/// </summary>
	public class FrmWLANMgr : MDIClientForm
	{	
		#region "PRIVATE_DECLARATIONS"
		private System.Windows.Forms.GroupBox grpbxCurStatus;
		private ZMLabel lblCurStatus;
		private ImgButton imgButtonCurStatus;
		private System.Windows.Forms.GroupBox grpbxNetworks;
		private ZMDataGrid dgNetworks;
		private ImgButton imgButtonConfigure;
		private ImgButton imgButtonNetDetails;
		private ImgButton imgButtonRefresh;
		private System.Windows.Forms.GroupBox grpbxProfiles;
		private ImgButton imgButtonConnect;
		private ImgButton imgButtonAddProf;
		private ImgButton imgButtonRemoveProf;
		private ImgButton imgButtonEditProf;
		private ZMPictureBox pctbxZMLogo;
		private System.Windows.Forms.GroupBox grpbxNetDetails;
		private FlexDatagrid dgProfiles;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer tmrWLANMgr;
		private ZMLabel lblSSID;
		private ZMLabel lblSSIDValue;
		private ZMLabel lblBandValue;
		private ZMLabel lblBand;
		private ZMLabel lblOpModeValue;
		private ZMLabel lblOpMode;
		private ZMLabel lblAuthValue;
		private ZMLabel lblAuthentication;
		private ZMLabel lblEncValue;
		private ZMLabel lblEncryption;
		private ZMLabel lblChannelValue;
		private ZMLabel lblChannel;
		private ZMLabel lblBSSIDValue;
		private ZMLabel lblBSSID;
		/// <summary>
		/// m_dtProfiles has ProfileName, Network, ProfilePath and ProfileOrder at positions 0 to 3.
		/// m_dtNetworks holds one row per scanned network, with the WLANNetwork object itself at
		/// position 5 (NetworkRef). The details, tooltip and configure code read that object back
		/// by this position.
		/// </summary>
		private DataTable m_dtProfiles, m_dtNetworks;
		/// <summary>
		/// Path of the profile last picked in the profile grid, or empty when none is picked.
		/// Connect, Properties and Remove all stop with a message while it is empty.
		/// </summary>
		private string m_strCurProfilePath;
		/// <summary>
		/// Positions of the picked profile row and the picked network row, with -1 for no pick.
		/// Only setCurrentProfPath and getProfiles write the first, and only setCurrentNetIndex
		/// writes the second.
		/// </summary>
		private int m_intRowIndex, m_intNetRowIndex;
		private System.Windows.Forms.Timer tmrAutoScan;
		private ZMLabel lblCurStatusValue;
		private System.Windows.Forms.ToolTip toolTipWLANMgr;
		/// <summary>
		/// Fixed slots filled by FillWLANImageList: 0-5 signal levels, 6-8 the a/b/g bands, 9 lock,
		/// 10 empty, 11 infrastructure and 12 ad hoc. The paint callbacks pick icons by these
		/// indexes.
		/// </summary>
		private Icon[] icons;
		/// <summary>
		/// Last network-grid cell under the mouse. The tooltip text is rebuilt only when the
		/// pointer enters a different cell.
		/// </summary>
		private int m_intHitRow, m_intHitCol;
		private Crownwood.DotNetMagic.Menus.PopupMenu	popMenu;
		private Crownwood.DotNetMagic.Menus.MenuCommand	menuCommandConfig;
		private Crownwood.DotNetMagic.Menus.MenuCommand	menuCommandOneTime;
		private Crownwood.DotNetMagic.Menus.MenuCommand	menuCommandDetails;
		/// <summary>
		/// Hit type of the latest mouse press on the network grid, written by dgNetworks_MouseDown
		/// and checked by the double-click handler.
		/// </summary>
		private System.Windows.Forms.DataGrid.HitTestType	m_LastClickHit;
		private ImgButton imgButtonUp;
		private ImgButton imgButtonDown;
		/// <summary>
		/// Highest ProfileOrder seen by getProfiles or handed out since. Each new profile takes the
		/// next number, so it sorts after all existing ones.
		/// </summary>
		private int m_intMaxProfOrderNo; 
		private MelsatiaPrefs zafariprefs;
		/// <summary>
		/// Starts true and nothing in this class changes it, so configureNetwork always looks for a
		/// saved profile with the selected SSID first.
		/// </summary>
		private bool isPreferenced = true;

		#endregion
		
		#region "CONSTRUCTOR_&_DESTRUCTOR"
		/// <summary>
		/// Builds the two tables, the localised texts and the placeholder data. Button clicks are
		/// wired later, in Load, but grid selection events are wired here.
		/// </summary>
		public FrmWLANMgr()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// One try covers the whole setup, so an exception is logged and every step after it is
			// skipped, leaving the form partly initialised.
			try
			{
				zafariprefs = new MelsatiaPrefs();
				this.Text = GUIContext.ActiveLang.getString(Common.WLANMgr);
				this.Activated +=new System.EventHandler(this.FrmWLANMgr_Activated);
				this.Closing +=new System.ComponentModel.CancelEventHandler(this.FrmWLANMgr_Closing);
				m_strCurProfilePath = "";
				// -1 means nothing picked or hovered, for all four indexes.
				m_intRowIndex = m_intNetRowIndex = m_intHitRow = m_intHitCol = -1;
				m_LastClickHit = DataGrid.HitTestType.None;
				m_intMaxProfOrderNo = 0;

				// Column order matters: setCurrentProfPath reads the file path by position 2. The
				// table name "Profiles" must match the MappingName in setProfilesGridStyle.
				m_dtProfiles = new DataTable("Profiles");
				m_dtProfiles.Columns.Add(new DataColumn("ProfileName", typeof(System.String)));
				m_dtProfiles.Columns.Add(new DataColumn("Network", typeof(System.String)));
				m_dtProfiles.Columns.Add(new DataColumn("ProfilePath", typeof(System.String)));
				m_dtProfiles.Columns.Add(new DataColumn("ProfileOrder", typeof(System.Int32)));

				m_dtNetworks = new DataTable("Networks");
				// Positions 0 to 4 match the column styles built in setNetworksGridStyle, which
				// pass them to the icon callbacks. NetworkRef has no style, so the grid does not
				// show it.
				m_dtNetworks.Columns.Add(new DataColumn("Rssi", typeof(SignalStrengthType)));
				m_dtNetworks.Columns.Add(new DataColumn("OpMode", typeof(System.String)));
				m_dtNetworks.Columns.Add(new DataColumn("Secured", typeof(System.String)));
				m_dtNetworks.Columns.Add(new DataColumn("Bands", typeof(System.String)));
				m_dtNetworks.Columns.Add(new DataColumn("SSID", typeof(System.String)));
				m_dtNetworks.Columns.Add(new DataColumn("NetworkRef", typeof(WLANNetwork)));

				lblCurStatus.Text = GUIContext.ActiveLang.getString(Common.YouConnectedToWLANProf);
				// The same value is set in InitializeComponent. The timer does not run until Load
				// enables it.
				tmrWLANMgr.Interval = 1000;
				this.tmrWLANMgr.Tick += new System.EventHandler(this.tmrWLANMgr_Tick);
				this.dgProfiles.Click += new System.EventHandler(this.dgProfiles_Click);
				this.dgProfiles.CurrentCellChanged += new System.EventHandler(this.dgProfiles_CurrentCellChanged);
				this.dgNetworks.Click += new System.EventHandler(this.dgNetworks_Click);
				this.dgNetworks.DoubleClick += new System.EventHandler(this.dgNetworks_DoubleClick);
				this.dgNetworks.CurrentCellChanged += new System.EventHandler(this.dgNetworks_CurrentCellChanged);
				this.dgNetworks.MouseMove +=new System.Windows.Forms.MouseEventHandler(this.dgNetworks_MouseMove);
				this.dgNetworks.MouseDown +=new System.Windows.Forms.MouseEventHandler(this.dgNetworks_MouseDown);
				this.imgButtonAddProf.Caption = GUIContext.ActiveLang.getString(Common.Add);
				this.imgButtonConfigure.Caption = GUIContext.ActiveLang.getString(Common.Configure);
				this.imgButtonConnect.Caption = GUIContext.ActiveLang.getString(Common.Connect);
				this.imgButtonCurStatus.Caption = GUIContext.ActiveLang.getString(Common.Details);
				this.imgButtonEditProf.Caption = GUIContext.ActiveLang.getString(Common.Properties);
				this.imgButtonNetDetails.Caption = GUIContext.ActiveLang.getString(Common.Details);
				this.imgButtonRefresh.Caption = GUIContext.ActiveLang.getString(Common.Refresh);
				this.imgButtonRemoveProf.Caption = GUIContext.ActiveLang.getString(Common.Remove);
				this.imgButtonUp.Caption = GUIContext.ActiveLang.getString(Common.Up);
				this.imgButtonDown.Caption = GUIContext.ActiveLang.getString(Common.Down);
				grpbxCurStatus.Text = GUIContext.ActiveLang.getString(Common.CurrentStatus);
				grpbxNetDetails.Text = GUIContext.ActiveLang.getString(Common.Details);
				grpbxNetworks.Text = GUIContext.ActiveLang.getString(Common.Details);
				grpbxProfiles.Text = GUIContext.ActiveLang.getString(Common.Profiles);
				
				GUIFuncLib.initImgButton28(imgButtonAddProf);
				GUIFuncLib.initImgButton28(imgButtonConfigure);
				GUIFuncLib.initImgButton28(imgButtonConnect);
				GUIFuncLib.initImgButton28(imgButtonCurStatus);
				GUIFuncLib.initImgButton28(imgButtonEditProf);
				GUIFuncLib.initImgButton28(imgButtonNetDetails);
				GUIFuncLib.initImgButton28(imgButtonRefresh);
				GUIFuncLib.initImgButton28(imgButtonRemoveProf);
				GUIFuncLib.initImgButton28(imgButtonUp);
				GUIFuncLib.initImgButton28(imgButtonDown);
				pctbxZMLogo.Image = GUIContext.ActiveSkin.IMAGES_OTHER_LOGO;
				dgProfiles.Font = GUIContext.ActiveSkin.FONTS_DATA;
				dgNetworks.Font = GUIContext.ActiveSkin.FONTS_DATA;
				// Shows the current link state at once, before any plugin event arrives.
				setCurrentNetworkStatus();
				// Must run before any network row is painted, because every icon callback indexes
				// into the icons array.
				FillWLANImageList();
				// Starts the network list empty. Real rows arrive with the first tmrAutoScan tick.
				onNetworksAutoScanned(new Network[]{}, 11003, "Initialized networks list.");
				// Shows one blank profile row until the first tmrWLANMgr tick replaces it with the
				// saved profiles.
				getEmptyProfiles();
				initPopupMenu();
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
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
		#endregion
		#region "METHODS"
		/// <summary>
		/// Reads the skin's icons into the fixed slots. If a skin property throws, that slot and
		/// every later slot stay null.
		/// </summary>
		private void FillWLANImageList()
		{
			try
			{
				icons = new Icon[13];
				icons[0] = GUIContext.ActiveSkin.IMAGES_SIGNAL_0;
				icons[1] = GUIContext.ActiveSkin.IMAGES_SIGNAL_1;
				icons[2] = GUIContext.ActiveSkin.IMAGES_SIGNAL_2;
				icons[3] = GUIContext.ActiveSkin.IMAGES_SIGNAL_3;
				icons[4] = GUIContext.ActiveSkin.IMAGES_SIGNAL_4;
				icons[5] = GUIContext.ActiveSkin.IMAGES_SIGNAL_5;
				icons[6] = GUIContext.ActiveSkin.IMAGES_WLAN_A;
				icons[7] = GUIContext.ActiveSkin.IMAGES_WLAN_B;
				icons[8] = GUIContext.ActiveSkin.IMAGES_WLAN_G;
				icons[9] = GUIContext.ActiveSkin.IMAGES_WLAN_LOCK;
				icons[10] = GUIContext.ActiveSkin.IMAGES_EMPTY_ICON;
				icons[11] = GUIContext.ActiveSkin.IMAGES_INFRASTRUCTURE;
				icons[12] = GUIContext.ActiveSkin.IMAGES_ADHOC;
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Called from Load, so the buttons do nothing until the form has loaded. The plugin is
		/// checked for IConnection by interface name through reflection before the cast. The state
		/// subscription is skipped when no WLAN plugin is active or the plugin lacks that
		/// interface.
		/// </summary>
		private void hookToButtonsEvents()
		{
			try
			{
				DevicePlugin plgDevice = GUIFuncLib.GetActivePlugin(NetworkType.WLAN);
				if(plgDevice != null && plgDevice.GetType().GetInterface(typeof(IConnection).Name) != null)
					(plgDevice as IConnection).ConnectionStateChanged+=new StateChangedDelegate(this.onConnectionStateChanged);
				this.imgButtonRemoveProf.Click += new System.EventHandler(this.imgButtonRemoveProf_Click);
				this.imgButtonRefresh.Click += new System.EventHandler(this.imgButtonRefresh_Click);
				this.imgButtonNetDetails.Click += new System.EventHandler(this.imgButtonNetDetails_Click);
				this.imgButtonEditProf.Click += new System.EventHandler(this.imgButtonEditProf_Click);
				this.imgButtonCurStatus.Click += new System.EventHandler(this.imgButtonCurStatus_Click);
				this.imgButtonConnect.Click += new System.EventHandler(this.imgButtonConnect_Click);
				this.imgButtonConfigure.Click +=new System.EventHandler(this.imgButtonConfigure_Click);
				this.imgButtonAddProf.Click += new System.EventHandler(this.imgButtonAddProf_Click);
				this.imgButtonUp.Click +=new System.EventHandler(this.imgButtonUp_Click);
				this.imgButtonDown.Click +=new System.EventHandler(this.imgButtonDown_Click);
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Called from Closing. Removing a handler with a newly made delegate works because
		/// delegates compare equal by target and method.
		/// </summary>
		private void unhookFromButtonsEvents()
		{
			try
			{
				DevicePlugin plgDevice = GUIFuncLib.GetActivePlugin(NetworkType.WLAN);
				if(plgDevice != null && plgDevice.GetType().GetInterface(typeof(IConnection).Name) != null)
					(plgDevice as IConnection).ConnectionStateChanged-=new StateChangedDelegate(this.onConnectionStateChanged);
				this.imgButtonRemoveProf.Click -= new System.EventHandler(this.imgButtonRemoveProf_Click);
				this.imgButtonRefresh.Click -= new System.EventHandler(this.imgButtonRefresh_Click);
				this.imgButtonNetDetails.Click -= new System.EventHandler(this.imgButtonNetDetails_Click);
				this.imgButtonEditProf.Click -= new System.EventHandler(this.imgButtonEditProf_Click);
				this.imgButtonCurStatus.Click -= new System.EventHandler(this.imgButtonCurStatus_Click);
				this.imgButtonConnect.Click -= new System.EventHandler(this.imgButtonConnect_Click);
				this.imgButtonConfigure.Click -=new System.EventHandler(this.imgButtonConfigure_Click);
				this.imgButtonAddProf.Click -= new System.EventHandler(this.imgButtonAddProf_Click);
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Binds the profile grid to a table holding one blank row, so the grid has columns and
		/// style before any profile file is read.
		/// </summary>
		private void getEmptyProfiles()
		{
			try
			{
				ProfilesManager objProfMgr = GUIContext.DataHandler.ProfilesMgr;
				string strFilesPath = Path.Combine(Path.Combine(objProfMgr.ProfilesRootPath, "UserDefined"),"WLAN");
				// Throws if the folder is missing. The catch then logs it, and the grid is left
				// unbound.
				string[] arrProfiles = Directory.GetFiles(strFilesPath,"*.xml");
				// The folder stored in Tag is the directory that addProfile, editProfile and
				// removeProfile save to and build paths from.
				dgProfiles.Tag = strFilesPath;

				m_dtProfiles.Rows.Clear();
				DataRow dr = m_dtProfiles.NewRow();
				dr["ProfileName"] = "";
				dr["Network"] = "";
				dr["ProfilePath"] = ""; 
				// A null order keeps the placeholder row out of any order logic.
				dr["ProfileOrder"] = DBNull.Value;
				m_dtProfiles.Rows.Add(dr);
				// Hides the grid's append row.
				m_dtProfiles.DefaultView.AllowNew = false;
				dgProfiles.SetDataBinding(m_dtProfiles, "");
				setProfilesGridStyle();
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Rereads every WLAN profile file, orders the rows by ProfileOrder and rebinds the grid.
		/// It runs on the first timer tick and after each add, configure, remove or reorder.
		/// </summary>
		internal void getProfiles()
		{
			try
			{
				ProfilesManager objProfMgr = GUIContext.DataHandler.ProfilesMgr;
				string strFilesPath = Path.Combine(Path.Combine(objProfMgr.ProfilesRootPath, "UserDefined"),"WLAN");
				string[] arrProfiles = Directory.GetFiles(strFilesPath,"*.xml");
				ProfPriorities objProfPriorities = GUIContext.DataHandler.WLANOrderedProfiles;
				dgProfiles.Tag = strFilesPath;
				
				Profile objProfile;
				DataRow dr;

				if(m_intRowIndex > -1)
					dgProfiles.UnSelect(m_intRowIndex);	// (Mono's grid keeps its selected rows through a new binding)
				dgProfiles.DataSource = null;	// (Mono's grid cannot change rows any more once rows are added to its empty table)
				m_dtProfiles.Rows.Clear();
				// The row index is cleared, but m_strCurProfilePath is kept, so the last picked
				// profile stays the target of Connect, Properties and Remove.
				m_intRowIndex = -1;

				// A SortedList keyed by order number yields ascending rows; files with orders 3, 1
				// and 2 become rows 1, 2, 3. A duplicate order number makes Add throw, and the
				// inner catch logs it and gives that file no row.
				SortedList slProfiles = new SortedList();
				for(int i=0;i<arrProfiles.Length;i++)
				{
					// Each file has its own try, so one unreadable profile is logged and skipped
					// without stopping the rest.
					try
					{
						objProfile = objProfMgr.LoadProfile(Path.Combine(strFilesPath, arrProfiles[i]), typeof(WLANProfile));

						dr = m_dtProfiles.NewRow();
						dr["ProfileName"] = objProfile.Name;
						dr["Network"] = (objProfile as WLANProfile).GeneralInformation.SSID;
						dr["ProfilePath"] = arrProfiles[i]; 
						dr["ProfileOrder"] = (objProfile as WLANProfile).ProfileOrderNo;
						// The maximum is raised before the SortedList insert, so a file dropped as
						// a duplicate still counts toward it.
						if((objProfile as WLANProfile).ProfileOrderNo > m_intMaxProfOrderNo)
							m_intMaxProfOrderNo = (objProfile as WLANProfile).ProfileOrderNo;
						slProfiles.Add(int.Parse(dr["ProfileOrder"].ToString()), dr);
					}
					catch(Exception ee)
					{
						GUIContext.AppBugsHandler.Log(ee, "TRX");
					}
				}
				
				// Rows go in already sorted, so each row's table position equals its position in
				// the sorted view. The other methods rely on this when they index
				// m_dtProfiles.Rows with a grid row number.
				for(int i=0; i<slProfiles.Count; i++)
					m_dtProfiles.Rows.Add((DataRow)slProfiles.GetByIndex(i));

				m_dtProfiles.DefaultView.AllowNew = false;
				m_dtProfiles.DefaultView.Sort = "ProfileOrder";
				// Binds the view, not the table. The "Profiles" table style still applies because
				// a DataView reports its table's name as the list name.
				dgProfiles.SetDataBinding(m_dtProfiles.DefaultView, "");
				setProfilesGridStyle();
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Rebuilds the profile grid's column styles from scratch on every call, so repeated calls
		/// do not stack styles.
		/// </summary>
		private void setProfilesGridStyle()
		{
			try
			{
				if(dgProfiles.TableStyles.Count > 0)
					dgProfiles.TableStyles.Clear();
				
				DataGridTableStyle dtstyle = new DataGridTableStyle();
				dtstyle.MappingName = "Profiles";
				dtstyle.GridLineStyle = DataGridLineStyle.Solid;
				dtstyle.RowHeadersVisible = false;
				dtstyle.BackColor = Color.White;
				dtstyle.AllowSorting = false;
				dtstyle.HeaderFont = GUIContext.ActiveSkin.FONTS_HEADER_BOLD;
				dgProfiles.Font = GUIContext.ActiveSkin.FONTS_DATA;

				DataGridFlatTextBoxColumn textColumn;			
				textColumn = new DataGridFlatTextBoxColumn(0, "ProfileName", GUIContext.ActiveLang.getString(Common.ProfileName), 300, Color.White);
				textColumn.ReadOnly = true;
				// The name column ends up 200 pixels wide.
				textColumn.Width = 200;
				textColumn.TextBox.Enabled = false;
				textColumn.TextBox.Font = GUIContext.ActiveSkin.FONTS_DATA;
				// The format handler is shared with the network grid and colours rows by
				// m_intNetRowIndex.
				textColumn.FormatCellEvent += new FormatCellDelegate(dgftColumn_FormatCellEvent);
				dtstyle.GridColumnStyles.Add(textColumn);		

				textColumn = new DataGridFlatTextBoxColumn(1, "Network", GUIContext.ActiveLang.getString(Common.Network), 300, Color.White);
				textColumn.ReadOnly = true;
				textColumn.TextBox.Enabled = false;
				// The network column takes the rest of the grid width: with the designer width of
				// 392 it is 392 - 230 = 162 pixels.
				textColumn.Width = this.dgProfiles.Width - 230;
				textColumn.TextBox.Font = GUIContext.ActiveSkin.FONTS_DATA;
				textColumn.FormatCellEvent += new FormatCellDelegate(dgftColumn_FormatCellEvent);
				dtstyle.GridColumnStyles.Add(textColumn);		

				dgProfiles.TableStyles.Add(dtstyle);
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Turns the grid's current row into m_intRowIndex and m_strCurProfilePath. When
		/// CurrentRowIndex is -1 nothing changes, so the previous pick stays.
		/// </summary>
		private void setCurrentProfPath()
		{
			try
			{
				if(dgProfiles.CurrentRowIndex > -1)
				{
					dgProfiles.Select(dgProfiles.CurrentRowIndex);
					if(this.m_dtProfiles.Rows.Count > 0)
					{
						m_intRowIndex = dgProfiles.CurrentRowIndex;
						GUIContext.AppBugsHandler.TraceMessage("Rowindex=" + m_intRowIndex.ToString());
						// The grid row number indexes the table directly; this holds because
						// getProfiles and addProfile keep table order equal to view order.
						DataRow dr = m_dtProfiles.Rows[dgProfiles.CurrentRowIndex];
						// Position 2 is ProfilePath; on the blank placeholder row it yields an
						// empty path.
						m_strCurProfilePath = (String)dr.ItemArray[2];
					}
					else
					{
						m_intRowIndex = -1;
						m_strCurProfilePath = "";
					}
				}
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// After a reorder, makes the moved profile current and scrolls toward it in the direction
		/// it moved.
		/// </summary>
		private void selectDesiredRow(int selectedRow, bool upwards)
		{
			try
			{
				// If this raises CurrentCellChanged, its handler runs setCurrentProfPath, which
				// updates m_intRowIndex, and the scroll call below reads that field.
				dgProfiles.CurrentRowIndex = selectedRow;
				GUIContext.AppBugsHandler.TraceMessage("Scrolling to row " + selectedRow.ToString() + ".");
				if (upwards==true)
					dgProfiles.ScrollUpToRow(m_intRowIndex);
				else
					dgProfiles.ScrollDownToRow(m_intRowIndex);
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Connects to the network picked in the network grid. A saved profile whose SSID matches
		/// is used directly. Otherwise the user fills in a new profile, as a one-time connection or
		/// through the configure dialog, which may save it.
		/// </summary>
		private void configureNetwork(bool isExplicitOneTime)
		{
			try
			{
				FrmWLANProf objform;
				FrmWLANConfig objConfig;
				DialogResult res;
				WLANProfile objWLANProfile;
				// Reads the row stored in m_intNetRowIndex, so callers refresh that index first.
				WLANNetwork objNetwork = getSelectedNetwork();
				if(objNetwork == null)
				{
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.PleaseSelNetwork), this, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				objWLANProfile = null;
				if(isPreferenced)
					objWLANProfile = getProfileOfssid(objNetwork.SSID);
				// When a saved profile matches, the else branch connects with it at once, with no
				// dialog and no disconnect step. In this branch a temporary profile is built from
				// the scanned network's SSID, mode, authentication and encryption.
				if(objWLANProfile == null)
				{
					objWLANProfile = new WLANProfile();
					// The default-profile and notification paths below are built as Name + ".xml",
					// from the name the profile has after the dialog.
					objWLANProfile.Name = "ZMWLANProfile";
					(objWLANProfile as WLANProfile).GeneralInformation.SSID = objNetwork.SSID;
					(objWLANProfile as WLANProfile).GeneralInformation.OperatingMode = objNetwork.OperatingMode;
					(objWLANProfile as WLANProfile).SecurityInformation.NetworkAuthentication = objNetwork.AuthenticationMode;
					(objWLANProfile as WLANProfile).SecurityInformation.DataEncryption = objNetwork.DataEncryption;
				
					if(isExplicitOneTime)
					{
						objform = new FrmWLANProf(objWLANProfile, UserAction.New, GUIContext.ActiveLang.getString(Common.New));
						objform.Tag = "NoStd"; //On one time connection, there is no standard profile
						if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
							objform.TopMost = true;
						res = objform.ShowDialog((IWin32Window)GUIContext.Instance.MainForm);
						if(res==DialogResult.OK)
						{
							// Marks the profile as a one-time connection, so it is connected with
							// but not saved here.
							objWLANProfile.Extension= new ProfileExtension1();
							(objWLANProfile.Extension as ProfileExtension1).OneTimeConnection=true;
							//modified to disconnect live network...
							if (GUIContext.Instance.MainForm.IsConnected) GUIContext.Instance.MainForm.Disconnect();
							// The live connection is dropped first, so the new profile becomes the
							// only one.
							GUIContext.Instance.MainForm.ConnectWLANNetwork(objWLANProfile);
						}
					}
					else
					{
						objConfig = new FrmWLANConfig(objWLANProfile);
						if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
							objConfig.TopMost = true;
						res = objConfig.ShowDialog((IWin32Window)GUIContext.Instance.MainForm);
						if(res==DialogResult.OK)
						{
							if(!objConfig.IsOneTimeConnection)
							{
								// Takes the next order number, so the new profile sorts last. If
								// the highest existing order is 4, it gets 5.
								objWLANProfile.ProfileOrderNo = ++m_intMaxProfOrderNo;
								GUIContext.DataHandler.ProfilesMgr.SaveProfile(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"),"WLAN"), objWLANProfile, true);
								if(objConfig.SetAsDefault)
									GUIContext.DataHandler.ProfilesMgr.setStdProfile("WLAN",Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"),"WLAN"),objWLANProfile.Name + ".xml"), "UserDefined");
								else
									GUIContext.DataHandler.ProfilesMgr.unsetStdProfile("WLAN",Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"),"WLAN"),objWLANProfile.Name + ".xml"));

								GUIContext.Instance.MainForm.OnProfileInfoUpdated(UserAction.New,Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"),"WLAN"),objWLANProfile.Name + ".xml"),
									Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"),"WLAN"),objWLANProfile.Name + ".xml"),
									objWLANProfile);
								// Reloads the list from disk, so the saved profile appears in its
								// sorted place.
								getProfiles();
							}
							else
							{
								objWLANProfile.Extension= new ProfileExtension1();
								(objWLANProfile.Extension as ProfileExtension1).OneTimeConnection=true;
							}
							// A saved or one-time profile connects only after any live link is
							// dropped.
							if (GUIContext.Instance.MainForm.IsConnected) GUIContext.Instance.MainForm.Disconnect();
							GUIContext.Instance.MainForm.ConnectWLANNetwork(objWLANProfile);
						}
					}
				}
				else
					GUIContext.Instance.MainForm.ConnectWLANNetwork(objWLANProfile);
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Runs the new-profile dialog and, on OK, saves the profile, sets or clears it as the
		/// default WLAN profile, notifies the main form and appends a grid row without rereading
		/// the folder.
		/// </summary>
		private void addProfile()
		{
			Form objform;
			Profile objWLANProfile;
			DialogResult res;
			DataRow dr;
			string strDataDir;

			try
			{
				objWLANProfile = new WLANProfile();
				objform = new FrmWLANProf(objWLANProfile, UserAction.New, GUIContext.ActiveLang.getString(Common.New));
				if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
					objform.TopMost = true;
				res = objform.ShowDialog((IWin32Window)GUIContext.Instance.MainForm);
				if(res==DialogResult.OK)
				{
					// Tag holds the profile folder set by getProfiles or getEmptyProfiles.
					strDataDir = (string)dgProfiles.Tag;
					(objWLANProfile as WLANProfile).ProfileOrderNo = ++m_intMaxProfOrderNo;
					// The order number is set before saving, so it is stored in the file.
					GUIContext.DataHandler.ProfilesMgr.SaveProfile(strDataDir, objWLANProfile, true);

					// The dialog returns the "set as default" choice as its Tag text. Text other
					// than True or False makes Parse throw, and the catch logs it after the file
					// is already saved.
					if(Boolean.Parse(objform.Tag.ToString()))
						GUIContext.DataHandler.ProfilesMgr.setStdProfile("WLAN",Path.Combine(strDataDir,objWLANProfile.Name+".xml"), "UserDefined");
					else
						GUIContext.DataHandler.ProfilesMgr.unsetStdProfile("WLAN",Path.Combine(strDataDir,objWLANProfile.Name + ".xml"));
					GUIContext.Instance.MainForm.OnProfileInfoUpdated(UserAction.New,Path.Combine(strDataDir,objWLANProfile.Name+".xml"),Path.Combine(strDataDir,objWLANProfile.Name + ".xml"), objWLANProfile);
					// The new row has the highest order number, so appending it keeps table order
					// equal to sorted view order without a full reload.
					dr = m_dtProfiles.NewRow();
					dr["ProfileName"] = objWLANProfile.Name;
					dr["Network"] = (objWLANProfile as WLANProfile).GeneralInformation.SSID;
					dr["ProfilePath"] = Path.Combine(strDataDir,objWLANProfile.Name+".xml");
					dr["ProfileOrder"] = (objWLANProfile as WLANProfile).ProfileOrderNo;
					dgProfiles.DataSource = null;	// (as in getProfiles)
					m_dtProfiles.Rows.Add(dr);
					dgProfiles.SetDataBinding(m_dtProfiles.DefaultView, "");
				}
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
			finally
			{
				// Runs on success, cancel and failure alike, so the main form's toolbars always
				// reflect the current profiles.
				GUIContext.Instance.MainForm.checkSubToolbars();
			}
		}
		/// <summary>
		/// Edits the picked profile in place, renaming its file when the dialog changes the name,
		/// then updates the existing grid row.
		/// </summary>
		private void editProfile()
		{
			Form objform;
			Profile objWLANProfile;
			DialogResult res;
			DataRow dr;
			string strProfDataDir, strCurProfPath, strOldProfilePath;
			try
			{
				// Only an empty path stops here. The path may still point at a row the last reload
				// did not show.
				if(m_strCurProfilePath.Trim().Length==0)
				{
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.PleaseSelProfile), this, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				objWLANProfile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(m_strCurProfilePath,typeof(WLANProfile));
				Profile objConnectedProfile = GUIContext.Instance.MainForm.CurrentProfile;
				if(objConnectedProfile!=null && objConnectedProfile is WLANProfile)
				{
					// The connected profile counts as this one when both Name and TypeOfVPN match;
					// editing it is refused.
					if(objConnectedProfile.Name==objWLANProfile.Name && objConnectedProfile.TypeOfVPN == objWLANProfile.TypeOfVPN)
					{
						DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.CantEditConProfile), this, MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
				}

				objform = new FrmWLANProf(objWLANProfile, UserAction.Edit, GUIContext.ActiveLang.getString(Common.Edit));
				strOldProfilePath = m_strCurProfilePath;

				if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
					objform.TopMost = true;
				res = objform.ShowDialog((IWin32Window)GUIContext.Instance.MainForm);
				if(res==DialogResult.OK)
				{
					strProfDataDir = (string)dgProfiles.Tag;
					strCurProfPath = Path.Combine(strProfDataDir,objWLANProfile.Name+".xml");
					// The file is renamed before saving, so the save writes to the new name.
					// File.Move throws if the target name already exists, and the catch then ends
					// the edit unsaved.
					if(File.Exists(strOldProfilePath) && strOldProfilePath!=strCurProfPath)
						File.Move(strOldProfilePath, strCurProfPath);
					GUIContext.DataHandler.ProfilesMgr.SaveProfile(strCurProfPath,objWLANProfile, false);

					if(Boolean.Parse(objform.Tag.ToString()))
						GUIContext.DataHandler.ProfilesMgr.setStdProfile("WLAN",Path.Combine(strProfDataDir,objWLANProfile.Name+".xml"), "UserDefined");
					else
						GUIContext.DataHandler.ProfilesMgr.unsetStdProfile("WLAN",Path.Combine(strProfDataDir,objWLANProfile.Name + ".xml"));
					// The old path is passed with the new one, so the main form can match its
					// entry for the renamed profile.
					GUIContext.Instance.MainForm.OnProfileInfoUpdated(UserAction.Edit,strOldProfilePath,Path.Combine(strProfDataDir,objWLANProfile.Name + ".xml"), objWLANProfile);

					// ProfileOrder is untouched, so the row keeps its position and only its texts
					// change.
					dr = m_dtProfiles.Rows[m_intRowIndex];
					dr["ProfileName"] = objWLANProfile.Name;
					dr["Network"] = (objWLANProfile as WLANProfile).GeneralInformation.SSID;
					dr["ProfilePath"] = strCurProfPath;
					dgProfiles.Refresh();
				}
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
			finally
			{
				GUIContext.Instance.MainForm.checkSubToolbars();
			}
		}
		/// <summary>
		/// Deletes the picked profile file and closes the gap it leaves in the order numbers. The
		/// connected profile cannot be removed.
		/// </summary>
		private void removeProfile()
		{
			try
			{
				// The finally block restores the cursor on every exit, including the early
				// returns.
				this.Cursor = Cursors.WaitCursor;
				if(m_strCurProfilePath.Trim().Length==0)
				{
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.PleaseSelProfile), this, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				string path = m_strCurProfilePath;

				Profile objConnectedProfile = GUIContext.Instance.MainForm.CurrentProfile;
				if(objConnectedProfile!=null && objConnectedProfile is WLANProfile)
				{
					// The connected profile's path is rebuilt from its name in the grid's folder
					// and compared with the picked path as text.
					string strConnectedProfilePath = Path.Combine((string)dgProfiles.Tag, objConnectedProfile.Name + ".xml");
					if(strConnectedProfilePath == path)
					{
						DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.CantDeleteConProfile), this, MessageBoxButtons.OK, MessageBoxIcon.Information);
						this.Cursor = Cursors.Default;
						return;
					}
				}
				ProfilesManager objProfMgr = GUIContext.DataHandler.ProfilesMgr;
				// References to the profile are dropped (location lists, saved last profile,
				// default profile, main form) before the file itself is deleted.
				objProfMgr.deleteFromLocationProfiles(path);
				// If the removed profile was the last one used, the saved last bearer, location
				// and profile are all cleared together and written out.
				if(GUIContext.DataHandler.ReadKey("KeyLastProfile") == path)
				{
					GUIContext.DataHandler.WriteKey("KeyLastBearer","");
					GUIContext.DataHandler.WriteKey("KeyLastLocation","");
					GUIContext.DataHandler.WriteKey("KeyLastProfile","");
					GUIContext.DataHandler.UpdateGUIDataFile();
				}
				if(objProfMgr.getStdProfile("WLAN")==path)
					objProfMgr.deleteFromStdProfile("WLAN");
					 
				GUIContext.Instance.MainForm.OnProfileInfoUpdated(UserAction.Delete,path,path, null);

				File.Delete(path);

				//Now Assign new order numbers to files following this...
				string strFilePath;
				Profile objProfile;
				// Every later row moves up one order number and is saved. With orders 1, 2, 3, 4,
				// removing row 1 (order 2) turns orders 3 and 4 into 2 and 3. This relies on
				// m_intRowIndex still pointing at the removed row.
				for(int i = m_intRowIndex + 1; i < m_dtProfiles.Rows.Count; i++)
				{
					strFilePath = (string)(m_dtProfiles.Rows[i]["ProfilePath"]);
					objProfile = objProfMgr.LoadProfile(strFilePath, typeof(WLANProfile));
					(objProfile as WLANProfile).ProfileOrderNo = (objProfile as WLANProfile).ProfileOrderNo - 1;
					objProfMgr.SaveProfile(strFilePath, objProfile, false);
					(objProfile as WLANProfile).ProfileOrderNo = (objProfile as WLANProfile).ProfileOrderNo - 1;
				}
				// Reloads from disk, so the grid shows the new numbering without the deleted file.
				getProfiles();
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
			finally
			{
				this.Cursor = Cursors.Default;
				GUIContext.Instance.MainForm.checkSubToolbars();
			}
		}
		/// <summary>
		/// Fills the details panel from the network row in m_intNetRowIndex. With no pick or an
		/// empty list it does nothing.
		/// </summary>
		private void showCurNetDetails()
		{
			DataRow dr;
			try
			{
				if(m_intNetRowIndex > -1 && this.m_dtNetworks.Rows.Count > 0)
				{
					dr = m_dtNetworks.Rows[m_intNetRowIndex];
					WLANNetwork objNet = (WLANNetwork)dr.ItemArray[5];
					setNetworkDetails(objNet);
				}
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Writes one network's BSSID, bands, channel, SSID, authentication, encryption and mode
		/// into the details labels.
		/// </summary>
		private void setNetworkDetails(WLANNetwork objNetwork)
		{
			try
			{
				// The band text joins the supported letters; a network with b and g shows "bg".
				string strBand = "";
				if(objNetwork.SupportedNetworks.IsSupported(WLANNetworkType.Network_802_11a)) strBand += "a";
				if(objNetwork.SupportedNetworks.IsSupported(WLANNetworkType.Network_802_11b)) strBand += "b";
				if(objNetwork.SupportedNetworks.IsSupported(WLANNetworkType.Network_802_11g)) strBand += "g";
				lblBSSIDValue.Text = objNetwork.MACAddress;
				lblBandValue.Text =  strBand;
				lblChannelValue.Text = objNetwork.Channel.ToString();
				lblSSIDValue.Text = objNetwork.SSID;
				lblAuthValue.Text = objNetwork.AuthenticationMode.ToString();
				lblEncValue.Text = objNetwork.DataEncryption.ToString();
				lblOpModeValue.Text = objNetwork.OperatingMode.ToString();
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Rebuilds the network grid's styles: four fixed icon columns and a text column for the
		/// SSID.
		/// </summary>
		private void setNetworksGridStyle()
		{
			try
			{
				if(dgNetworks.TableStyles.Count > 0)
					dgNetworks.TableStyles.Clear();
				
				DataGridTableStyle dtstyle = new DataGridTableStyle();
				dtstyle.MappingName = "Networks";
				dtstyle.GridLineStyle = DataGridLineStyle.Solid;
				dtstyle.RowHeadersVisible = false;
				dtstyle.BackColor = Color.White;
				// The later None setting replaces the Solid set above.
				dtstyle.GridLineStyle = DataGridLineStyle.None;
				dtstyle.AllowSorting = false;
				dtstyle.HeaderFont = GUIContext.ActiveSkin.FONTS_HEADER_BOLD;
				dgNetworks.Font = GUIContext.ActiveSkin.FONTS_DATA;
				// The taller rows leave room for the icons.
				dtstyle.PreferredRowHeight = 22;

				DataGridIconColumn iconColumn;
				// The first argument is the table column position, which is passed back to the
				// paint callback to read the cell.
				iconColumn = new DataGridIconColumn(0, new CellIconDelegate(onRssiIconPaint));
				iconColumn.HeaderText = "";
				iconColumn.MappingName = "Rssi";
				iconColumn.Width = 40;
				dtstyle.GridColumnStyles.Add(iconColumn);		

				iconColumn = new DataGridIconColumn(1, new CellIconDelegate(onOpModeIconPaint));
				iconColumn.HeaderText = "";
				iconColumn.MappingName = "OpMode";
				iconColumn.Width = 30;
				dtstyle.GridColumnStyles.Add(iconColumn);		

				iconColumn = new DataGridIconColumn(2, new CellIconDelegate(onSecuredIconPaint));
				iconColumn.HeaderText = "";
				iconColumn.MappingName = "Secured";
				iconColumn.Width = 30;
				dtstyle.GridColumnStyles.Add(iconColumn);		

				iconColumn = new DataGridIconColumn(3, new CellIconDelegate(onBandIconPaint));
				iconColumn.HeaderText = "";
				iconColumn.MappingName = "Bands";
				iconColumn.Width = 30;
				dtstyle.GridColumnStyles.Add(iconColumn);		

				DataGridFlatTextBoxColumn textColumn;			
				textColumn = new DataGridFlatTextBoxColumn(4, "SSID", GUIContext.ActiveLang.getString(Common.NetworkName), dgNetworks.Width/4, Color.White);
				textColumn.ReadOnly = true;
				// The icon columns take 130 pixels. With the designer width of 448, the SSID
				// column is 448 - 160 = 288.
				textColumn.Width = this.dgNetworks.Width - 160;
				textColumn.TextBox.Enabled = false;
				textColumn.FormatCellEvent += new FormatCellDelegate(dgftColumn_FormatCellEvent);
				dtstyle.GridColumnStyles.Add(textColumn);		
				
				dgNetworks.TableStyles.Add(dtstyle);
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Only the single-letter strings "a", "b" and "g" set an icon. A multi-band value such as
		/// "bg" leaves the icon passed in unchanged.
		/// </summary>
		private void onBandIconPaint(int row, int column, ref System.Drawing.Icon icnPaint, ref bool stretch)
		{
			try
			{
				string strBand = (string)m_dtNetworks.Rows[row][column];
				if(strBand == "a")
					icnPaint = icons[6];
				else if(strBand == "b")
					icnPaint = icons[7];
				else if(strBand == "g")
					icnPaint = icons[8];
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		private void onSecuredIconPaint(int row, int column, ref System.Drawing.Icon icnPaint, ref bool stretch)
		{
			try
			{
				// The cell holds bool.ToString() text ("True" or "False"), written in
				// onNetworksAutoScanned.
				bool isSec = Boolean.Parse((string)m_dtNetworks.Rows[row][column]);
				if(isSec)
					icnPaint = icons[9];
				else
					icnPaint = icons[10];
				// The empty placeholder icon is stretched; the lock icon is drawn unstretched.
				if (!isSec) stretch = true;
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		private void onRssiIconPaint(int row, int column, ref Icon imgPaint, ref bool stretch)
		{
			try
			{
				// Levels 0 to 5 map to icons 0 to 5. Any other value shows the level-0 icon, so an
				// out-of-range reading never indexes past the signal slots.
				int rssi = (int)(m_dtNetworks.Rows[row][column]);
				if(rssi == 0)
					imgPaint = icons[0];
				else if(rssi == 1)
					imgPaint = icons[1];
				else if(rssi == 2)
					imgPaint = icons[2];
				else if(rssi == 3)
					imgPaint = icons[3];
				else if(rssi == 4)
					imgPaint = icons[4];
				else if(rssi == 5)
					imgPaint = icons[5];
				else
					imgPaint = icons[0];
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		private void onOpModeIconPaint(int row, int column, ref Icon imgPaint, ref bool stretch)
		{
			try
			{
				// The column holds the operating mode as its enum name text, so it is compared
				// with the enum names. A mode other than AdHoc or Infrastructure keeps the icon
				// passed in.
				string opMode = (string)(m_dtNetworks.Rows[row][column]);
				if(opMode == WLANOpMode.AdHoc.ToString())
					imgPaint = icons[12];
				else if(opMode == WLANOpMode.Infrastructure.ToString())
					imgPaint = icons[11];
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
	
		/// <summary>
		/// Copies the network grid's current row into m_intNetRowIndex.
		/// </summary>
		private void setCurrentNetIndex()
		{
			try
			{
				// The else belongs to the inner if. The index is reset to -1 only when the grid
				// reports a current row while the table is empty. When CurrentRowIndex is -1 the
				// old value stays.
				if(dgNetworks.CurrentRowIndex > -1)
					if(m_dtNetworks.Rows.Count > 0)
						m_intNetRowIndex = dgNetworks.CurrentCell.RowNumber;
					else
						m_intNetRowIndex = -1;
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Builds the right-click menu for the network grid: configure, one-time connect and
		/// details. dgNetworks_MouseDown shows it.
		/// </summary>
		private void initPopupMenu()
		{
			try
			{
				popMenu = new Crownwood.DotNetMagic.Menus.PopupMenu();
				menuCommandConfig = new Crownwood.DotNetMagic.Menus.MenuCommand(GUIContext.ActiveLang.getString(Common.Configure));
				menuCommandOneTime = new Crownwood.DotNetMagic.Menus.MenuCommand(GUIContext.ActiveLang.getString(Common.OneTimeConnect));
				menuCommandDetails = new Crownwood.DotNetMagic.Menus.MenuCommand(GUIContext.ActiveLang.getString(Common.Details));

				menuCommandConfig.Click +=new System.EventHandler(this.menuCommandConfig_Click);
				menuCommandOneTime.Click +=new System.EventHandler(this.menuCommandOneTime_Click);
				menuCommandDetails.Click +=new System.EventHandler(this.menuCommandDetails_Click);

				popMenu.MenuCommands.Add(menuCommandConfig);
				popMenu.MenuCommands.Add(menuCommandOneTime);
				popMenu.MenuCommands.Add(menuCommandDetails);
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Feeds the main form's current link into the same handler as plugin events, so the status
		/// area matches reality when the form opens.
		/// </summary>
		internal void setCurrentNetworkStatus()
		{
			try
			{
				if(GUIContext.Instance.MainForm.ConnectedNetwork == NetworkType.WLAN)
					onConnectionStateChanged(NetworkType.WLAN, StatusCode.BEARER_CONNECT,"Already connected.");
				else 
					onConnectionStateChanged(NetworkType.None, StatusCode.BEARER_DISCONNECT,"Not connected.");
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// DoEvents lets the labels repaint at once, even while the caller keeps the UI thread
		/// busy.
		/// </summary>
		internal void setConnectStatus(string strValue)
		{
			lblCurStatus.Text = strValue;
			lblCurStatusValue.Text =  "";
			Application.DoEvents();
		}
		#endregion

		#region "CONTROL_EVENTS"
		/// <summary>
		/// Designer layout. The fixed texts here are replaced by localised strings in the
		/// constructor, and tmrAutoScan's 2000 ms interval becomes 10000 after its first tick.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.grpbxCurStatus = new System.Windows.Forms.GroupBox();
			this.lblCurStatusValue = new CyreZo.ZMLabel();
			this.imgButtonCurStatus = new CyreZo.ImgButton();
			this.lblCurStatus = new CyreZo.ZMLabel();
			this.grpbxNetworks = new System.Windows.Forms.GroupBox();
			this.imgButtonRefresh = new CyreZo.ImgButton();
			this.imgButtonNetDetails = new CyreZo.ImgButton();
			this.imgButtonConfigure = new CyreZo.ImgButton();
			this.dgNetworks = new CyreZo.ZMDataGrid();
			this.dgProfiles = new CyreZo.FlexDatagrid();
			this.grpbxProfiles = new System.Windows.Forms.GroupBox();
			this.imgButtonDown = new CyreZo.ImgButton();
			this.imgButtonUp = new CyreZo.ImgButton();
			this.imgButtonEditProf = new CyreZo.ImgButton();
			this.imgButtonRemoveProf = new CyreZo.ImgButton();
			this.imgButtonAddProf = new CyreZo.ImgButton();
			this.imgButtonConnect = new CyreZo.ImgButton();
			this.pctbxZMLogo = new CyreZo.ZMPictureBox();
			this.grpbxNetDetails = new System.Windows.Forms.GroupBox();
			this.lblBSSIDValue = new CyreZo.ZMLabel();
			this.lblBSSID = new CyreZo.ZMLabel();
			this.lblChannelValue = new CyreZo.ZMLabel();
			this.lblChannel = new CyreZo.ZMLabel();
			this.lblEncValue = new CyreZo.ZMLabel();
			this.lblEncryption = new CyreZo.ZMLabel();
			this.lblAuthValue = new CyreZo.ZMLabel();
			this.lblAuthentication = new CyreZo.ZMLabel();
			this.lblOpModeValue = new CyreZo.ZMLabel();
			this.lblOpMode = new CyreZo.ZMLabel();
			this.lblBandValue = new CyreZo.ZMLabel();
			this.lblBand = new CyreZo.ZMLabel();
			this.lblSSIDValue = new CyreZo.ZMLabel();
			this.lblSSID = new CyreZo.ZMLabel();
			this.tmrWLANMgr = new System.Windows.Forms.Timer(this.components);
			this.tmrAutoScan = new System.Windows.Forms.Timer(this.components);
			this.toolTipWLANMgr = new System.Windows.Forms.ToolTip(this.components);
			this.grpbxCurStatus.SuspendLayout();
			this.grpbxNetworks.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgNetworks)).BeginInit();
			this.grpbxProfiles.SuspendLayout();
			this.grpbxNetDetails.SuspendLayout();
			this.SuspendLayout();

			this.grpbxCurStatus.Controls.Add(this.lblCurStatusValue);
			this.grpbxCurStatus.Controls.Add(this.imgButtonCurStatus);
			this.grpbxCurStatus.Controls.Add(this.lblCurStatus);
			this.grpbxCurStatus.Location = new System.Drawing.Point(24, 8);
			this.grpbxCurStatus.Name = "grpbxCurStatus";
			this.grpbxCurStatus.Size = new System.Drawing.Size(472, 100);
			this.grpbxCurStatus.TabIndex = 0;
			this.grpbxCurStatus.TabStop = false;
			this.grpbxCurStatus.Text = "Current Status";
			this.lblCurStatusValue.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
			this.lblCurStatusValue.Location = new System.Drawing.Point(280, 32);
			this.lblCurStatusValue.Name = "lblCurStatusValue";
			this.lblCurStatusValue.Size = new System.Drawing.Size(176, 23);
			this.lblCurStatusValue.TabIndex = 2;
			this.imgButtonCurStatus.AutoSize = false;
			this.imgButtonCurStatus.Caption = "Details";
			this.imgButtonCurStatus.CaptionAtBottom = false;
			this.imgButtonCurStatus.ImageOff = null;
			this.imgButtonCurStatus.ImageOn = null;
			this.imgButtonCurStatus.Location = new System.Drawing.Point(344, 64);
			this.imgButtonCurStatus.Name = "imgButtonCurStatus";
			this.imgButtonCurStatus.ShowFocusRect = false;
			this.imgButtonCurStatus.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCurStatus.TabIndex = 1;
			this.lblCurStatus.Location = new System.Drawing.Point(16, 32);
			this.lblCurStatus.Name = "lblCurStatus";
			this.lblCurStatus.Size = new System.Drawing.Size(264, 23);
			this.lblCurStatus.TabIndex = 0;
			this.grpbxNetworks.Controls.Add(this.imgButtonRefresh);
			this.grpbxNetworks.Controls.Add(this.imgButtonNetDetails);
			this.grpbxNetworks.Controls.Add(this.imgButtonConfigure);
			this.grpbxNetworks.Controls.Add(this.dgNetworks);
			this.grpbxNetworks.Location = new System.Drawing.Point(24, 112);
			this.grpbxNetworks.Name = "grpbxNetworks";
			this.grpbxNetworks.Size = new System.Drawing.Size(472, 160);
			this.grpbxNetworks.TabIndex = 2;
			this.grpbxNetworks.TabStop = false;
			this.grpbxNetworks.Text = "Available Networks";
			this.imgButtonRefresh.AutoSize = false;
			this.imgButtonRefresh.Caption = "Refresh";
			this.imgButtonRefresh.CaptionAtBottom = false;
			this.imgButtonRefresh.ImageOff = null;
			this.imgButtonRefresh.ImageOn = null;
			this.imgButtonRefresh.Location = new System.Drawing.Point(336, 120);
			this.imgButtonRefresh.Name = "imgButtonRefresh";
			this.imgButtonRefresh.ShowFocusRect = false;
			this.imgButtonRefresh.Size = new System.Drawing.Size(80, 24);
			this.imgButtonRefresh.TabIndex = 3;
			this.imgButtonNetDetails.AutoSize = false;
			this.imgButtonNetDetails.Caption = "Details";
			this.imgButtonNetDetails.CaptionAtBottom = false;
			this.imgButtonNetDetails.ImageOff = null;
			this.imgButtonNetDetails.ImageOn = null;
			this.imgButtonNetDetails.Location = new System.Drawing.Point(144, 120);
			this.imgButtonNetDetails.Name = "imgButtonNetDetails";
			this.imgButtonNetDetails.ShowFocusRect = false;
			this.imgButtonNetDetails.Size = new System.Drawing.Size(80, 24);
			this.imgButtonNetDetails.TabIndex = 2;
			this.imgButtonConfigure.AutoSize = false;
			this.imgButtonConfigure.Caption = "Configure";
			this.imgButtonConfigure.CaptionAtBottom = false;
			this.imgButtonConfigure.ImageOff = null;
			this.imgButtonConfigure.ImageOn = null;
			this.imgButtonConfigure.Location = new System.Drawing.Point(16, 120);
			this.imgButtonConfigure.Name = "imgButtonConfigure";
			this.imgButtonConfigure.ShowFocusRect = false;
			this.imgButtonConfigure.Size = new System.Drawing.Size(80, 24);
			this.imgButtonConfigure.TabIndex = 1;
			this.dgNetworks.AllowSorting = false;
			this.dgNetworks.BackgroundColor = System.Drawing.Color.White;
			this.dgNetworks.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dgNetworks.CaptionBackColor = System.Drawing.SystemColors.Control;
			this.dgNetworks.CaptionVisible = false;
			this.dgNetworks.DataMember = "";
			this.dgNetworks.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular);
			this.dgNetworks.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.dgNetworks.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgNetworks.Location = new System.Drawing.Point(8, 24);
			this.dgNetworks.Name = "dgNetworks";
			this.dgNetworks.ReadOnly = true;
			this.dgNetworks.RowHeadersVisible = false;
			this.dgNetworks.Size = new System.Drawing.Size(448, 88);
			this.dgNetworks.TabIndex = 0;
			this.grpbxProfiles.Controls.Add(this.imgButtonDown);
			this.grpbxProfiles.Controls.Add(this.imgButtonUp);
			this.grpbxProfiles.Controls.Add(this.imgButtonEditProf);
			this.grpbxProfiles.Controls.Add(this.imgButtonRemoveProf);
			this.grpbxProfiles.Controls.Add(this.imgButtonAddProf);
			this.grpbxProfiles.Controls.Add(this.imgButtonConnect);
			this.grpbxProfiles.Controls.Add(this.dgProfiles);
			this.grpbxProfiles.Location = new System.Drawing.Point(24, 272);
			this.grpbxProfiles.Name = "grpbxProfiles";
			this.grpbxProfiles.Size = new System.Drawing.Size(472, 144);
			this.grpbxProfiles.TabIndex = 3;
			this.grpbxProfiles.TabStop = false;
			this.grpbxProfiles.Text = "Profiles";
			this.imgButtonDown.AutoSize = false;
			this.imgButtonDown.Caption = "D";
			this.imgButtonDown.CaptionAtBottom = false;
			this.imgButtonDown.ImageOff = null;
			this.imgButtonDown.ImageOn = null;
			this.imgButtonDown.Location = new System.Drawing.Point(408, 72);
			this.imgButtonDown.Name = "imgButtonDown";
			this.imgButtonDown.ShowFocusRect = false;
			this.imgButtonDown.Size = new System.Drawing.Size(80, 24);
			this.imgButtonDown.TabIndex = 7;
			this.imgButtonUp.AutoSize = false;
			this.imgButtonUp.Caption = "U";
			this.imgButtonUp.CaptionAtBottom = false;
			this.imgButtonUp.ImageOff = null;
			this.imgButtonUp.ImageOn = null;
			this.imgButtonUp.Location = new System.Drawing.Point(408, 40);
			this.imgButtonUp.Name = "imgButtonUp";
			this.imgButtonUp.ShowFocusRect = false;
			this.imgButtonUp.Size = new System.Drawing.Size(80, 24);
			this.imgButtonUp.TabIndex = 6;
			this.imgButtonEditProf.AutoSize = false;
			this.imgButtonEditProf.Caption = "Properties";
			this.imgButtonEditProf.CaptionAtBottom = false;
			this.imgButtonEditProf.ImageOff = null;
			this.imgButtonEditProf.ImageOn = null;
			this.imgButtonEditProf.Location = new System.Drawing.Point(352, 112);
			this.imgButtonEditProf.Name = "imgButtonEditProf";
			this.imgButtonEditProf.ShowFocusRect = false;
			this.imgButtonEditProf.Size = new System.Drawing.Size(80, 24);
			this.imgButtonEditProf.TabIndex = 5;
			this.imgButtonRemoveProf.AutoSize = false;
			this.imgButtonRemoveProf.Caption = "Remove";
			this.imgButtonRemoveProf.CaptionAtBottom = false;
			this.imgButtonRemoveProf.ImageOff = null;
			this.imgButtonRemoveProf.ImageOn = null;
			this.imgButtonRemoveProf.Location = new System.Drawing.Point(248, 112);
			this.imgButtonRemoveProf.Name = "imgButtonRemoveProf";
			this.imgButtonRemoveProf.ShowFocusRect = false;
			this.imgButtonRemoveProf.Size = new System.Drawing.Size(80, 24);
			this.imgButtonRemoveProf.TabIndex = 4;
			this.imgButtonAddProf.AutoSize = false;
			this.imgButtonAddProf.Caption = "Add";
			this.imgButtonAddProf.CaptionAtBottom = false;
			this.imgButtonAddProf.ImageOff = null;
			this.imgButtonAddProf.ImageOn = null;
			this.imgButtonAddProf.Location = new System.Drawing.Point(136, 112);
			this.imgButtonAddProf.Name = "imgButtonAddProf";
			this.imgButtonAddProf.ShowFocusRect = false;
			this.imgButtonAddProf.Size = new System.Drawing.Size(80, 24);
			this.imgButtonAddProf.TabIndex = 3;
			this.imgButtonConnect.AutoSize = false;
			this.imgButtonConnect.Caption = "Connect";
			this.imgButtonConnect.CaptionAtBottom = false;
			this.imgButtonConnect.ImageOff = null;
			this.imgButtonConnect.ImageOn = null;
			this.imgButtonConnect.Location = new System.Drawing.Point(16, 112);
			this.imgButtonConnect.Name = "imgButtonConnect";
			this.imgButtonConnect.ShowFocusRect = false;
			this.imgButtonConnect.Size = new System.Drawing.Size(80, 24);
			this.imgButtonConnect.TabIndex = 2;
			this.dgProfiles.AllowSorting = false;
			this.dgProfiles.BackgroundColor = System.Drawing.Color.White;
			this.dgProfiles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dgProfiles.CaptionBackColor = System.Drawing.SystemColors.Control;
			this.dgProfiles.CaptionVisible = false;
			this.dgProfiles.DataMember = "";
			this.dgProfiles.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular);
			this.dgProfiles.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.dgProfiles.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgProfiles.Location = new System.Drawing.Point(8, 24);
			this.dgProfiles.Name = "dgProfiles";
			this.dgProfiles.ReadOnly = true;
			this.dgProfiles.RowHeadersVisible = false;
			this.dgProfiles.Size = new System.Drawing.Size(392, 80);
			this.dgProfiles.TabIndex = 1;
			this.pctbxZMLogo.Location = new System.Drawing.Point(552, 32);
			this.pctbxZMLogo.Name = "pctbxZMLogo";
			this.pctbxZMLogo.Size = new System.Drawing.Size(175, 175);
			this.pctbxZMLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pctbxZMLogo.TabIndex = 4;
			this.pctbxZMLogo.TabStop = false;
			this.grpbxNetDetails.Controls.Add(this.lblBSSIDValue);
			this.grpbxNetDetails.Controls.Add(this.lblBSSID);
			this.grpbxNetDetails.Controls.Add(this.lblChannelValue);
			this.grpbxNetDetails.Controls.Add(this.lblChannel);
			this.grpbxNetDetails.Controls.Add(this.lblEncValue);
			this.grpbxNetDetails.Controls.Add(this.lblEncryption);
			this.grpbxNetDetails.Controls.Add(this.lblAuthValue);
			this.grpbxNetDetails.Controls.Add(this.lblAuthentication);
			this.grpbxNetDetails.Controls.Add(this.lblOpModeValue);
			this.grpbxNetDetails.Controls.Add(this.lblOpMode);
			this.grpbxNetDetails.Controls.Add(this.lblBandValue);
			this.grpbxNetDetails.Controls.Add(this.lblBand);
			this.grpbxNetDetails.Controls.Add(this.lblSSIDValue);
			this.grpbxNetDetails.Controls.Add(this.lblSSID);
			this.grpbxNetDetails.Location = new System.Drawing.Point(504, 216);
			this.grpbxNetDetails.Name = "grpbxNetDetails";
			this.grpbxNetDetails.Size = new System.Drawing.Size(256, 200);
			this.grpbxNetDetails.TabIndex = 5;
			this.grpbxNetDetails.TabStop = false;
			this.grpbxNetDetails.Text = "Details";
			this.lblBSSIDValue.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblBSSIDValue.Location = new System.Drawing.Point(112, 168);
			this.lblBSSIDValue.Name = "lblBSSIDValue";
			this.lblBSSIDValue.Size = new System.Drawing.Size(136, 23);
			this.lblBSSIDValue.TabIndex = 13;
			this.lblBSSID.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblBSSID.Location = new System.Drawing.Point(8, 168);
			this.lblBSSID.Name = "lblBSSID";
			this.lblBSSID.Size = new System.Drawing.Size(88, 23);
			this.lblBSSID.TabIndex = 12;
			this.lblBSSID.Text = "BSSID";
			this.lblChannelValue.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblChannelValue.Location = new System.Drawing.Point(112, 144);
			this.lblChannelValue.Name = "lblChannelValue";
			this.lblChannelValue.Size = new System.Drawing.Size(136, 23);
			this.lblChannelValue.TabIndex = 11;
			this.lblChannel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblChannel.Location = new System.Drawing.Point(8, 144);
			this.lblChannel.Name = "lblChannel";
			this.lblChannel.Size = new System.Drawing.Size(88, 23);
			this.lblChannel.TabIndex = 10;
			this.lblChannel.Text = "Channel";
			this.lblEncValue.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblEncValue.Location = new System.Drawing.Point(112, 120);
			this.lblEncValue.Name = "lblEncValue";
			this.lblEncValue.Size = new System.Drawing.Size(136, 23);
			this.lblEncValue.TabIndex = 9;
			this.lblEncryption.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblEncryption.Location = new System.Drawing.Point(8, 120);
			this.lblEncryption.Name = "lblEncryption";
			this.lblEncryption.Size = new System.Drawing.Size(96, 23);
			this.lblEncryption.TabIndex = 8;
			this.lblEncryption.Text = "Encryption";
			this.lblAuthValue.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblAuthValue.Location = new System.Drawing.Point(112, 96);
			this.lblAuthValue.Name = "lblAuthValue";
			this.lblAuthValue.Size = new System.Drawing.Size(136, 23);
			this.lblAuthValue.TabIndex = 7;
			this.lblAuthentication.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblAuthentication.Location = new System.Drawing.Point(8, 96);
			this.lblAuthentication.Name = "lblAuthentication";
			this.lblAuthentication.Size = new System.Drawing.Size(112, 23);
			this.lblAuthentication.TabIndex = 6;
			this.lblAuthentication.Text = "Authentication";
			this.lblOpModeValue.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblOpModeValue.Location = new System.Drawing.Point(112, 72);
			this.lblOpModeValue.Name = "lblOpModeValue";
			this.lblOpModeValue.Size = new System.Drawing.Size(136, 23);
			this.lblOpModeValue.TabIndex = 5;
			this.lblOpMode.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblOpMode.Location = new System.Drawing.Point(8, 72);
			this.lblOpMode.Name = "lblOpMode";
			this.lblOpMode.Size = new System.Drawing.Size(112, 23);
			this.lblOpMode.TabIndex = 4;
			this.lblOpMode.Text = "Operating Mode";
			this.lblBandValue.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblBandValue.Location = new System.Drawing.Point(112, 48);
			this.lblBandValue.Name = "lblBandValue";
			this.lblBandValue.Size = new System.Drawing.Size(136, 23);
			this.lblBandValue.TabIndex = 3;
			this.lblBand.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblBand.Location = new System.Drawing.Point(8, 48);
			this.lblBand.Name = "lblBand";
			this.lblBand.Size = new System.Drawing.Size(88, 23);
			this.lblBand.TabIndex = 2;
			this.lblBand.Text = "Band";
			this.lblSSIDValue.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblSSIDValue.Location = new System.Drawing.Point(112, 24);
			this.lblSSIDValue.Name = "lblSSIDValue";
			this.lblSSIDValue.Size = new System.Drawing.Size(136, 23);
			this.lblSSIDValue.TabIndex = 1;
			this.lblSSID.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblSSID.Location = new System.Drawing.Point(8, 24);
			this.lblSSID.Name = "lblSSID";
			this.lblSSID.Size = new System.Drawing.Size(88, 23);
			this.lblSSID.TabIndex = 0;
			this.lblSSID.Text = "SSID";
			this.tmrWLANMgr.Interval = 1000;
			this.tmrAutoScan.Interval = 2000;
			this.tmrAutoScan.Tick += new System.EventHandler(this.tmrAutoScan_Tick);

			this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(775, 420);
			this.Controls.Add(this.grpbxNetDetails);
			this.Controls.Add(this.pctbxZMLogo);
			this.Controls.Add(this.grpbxProfiles);
			this.Controls.Add(this.grpbxNetworks);
			this.Controls.Add(this.grpbxCurStatus);
			this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular);
			this.Name = "FrmWLANMgr";
			this.Text = "FrmWLANScan";
			this.Load += new System.EventHandler(this.FrmWLANMgr_Load);
			this.grpbxCurStatus.ResumeLayout(false);
			this.grpbxNetworks.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgNetworks)).EndInit();
			this.grpbxProfiles.ResumeLayout(false);
			this.grpbxNetDetails.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Each menu handler refreshes the network index first, so the action uses the row the grid
		/// currently reports.
		/// </summary>
		private void menuCommandConfig_Click(object sender, EventArgs e)
		{
			setCurrentNetIndex();
			configureNetwork(false);
		}
		private void menuCommandOneTime_Click(object sender, EventArgs e)
		{
			setCurrentNetIndex();
			configureNetwork(true);
		}
		private void menuCommandDetails_Click(object sender, EventArgs e)
		{
			setCurrentNetIndex();
			showCurNetDetails();
		}
		/// <summary>
		/// Updates the status labels and buttons for a link-state code. Codes other than the three
		/// handled ones change no labels, but the finally block still updates the Connect button.
		/// </summary>
		private void onConnectionStateChanged(NetworkType network, int code, string message)
		{
			try
			{
				if(code == StatusCode.BEARER_CONNECT)
				{
					try
					{
						DevicePlugin plgDevice = GUIFuncLib.GetActivePlugin(NetworkType.WLAN);
						Network objNetwork = null;
						// The plugin is checked for INetworkSelection by interface name before the
						// cast. Without a plugin or that interface, objNetwork stays null and the
						// profile is shown as unknown.
						if(plgDevice != null && plgDevice.GetType().GetInterface(typeof(INetworkSelection).Name)!=null)
							objNetwork = (plgDevice as INetworkSelection).Selected;

						lblCurStatus.Text = GUIContext.ActiveLang.getString(Common.YouConnectedToWLANProf);

						// A selected network shows the plugin's profile name, in angle brackets
						// with a closing dot.
						if(objNetwork != null)
							lblCurStatusValue.Text =  "<" + plgDevice.ProfileName  + ">.";
						else 
							lblCurStatusValue.Text =  "<" + GUIContext.ActiveLang.getString(Common.UnknownProfile)  + ">.";
					}
					catch(Exception ee)
					{
						GUIContext.AppBugsHandler.Log(ee, "TRX");
					}
					// The status details button is enabled only after a successful connect and
					// disabled after a failure or a disconnect.
					imgButtonCurStatus.Enabled = true;
				}
				else if(code == StatusCode.BEARER_CONNECT_FAILED)
				{
					lblCurStatus.Text = GUIContext.ActiveLang.getString(Common.YouConnectedToWLANProf);
					lblCurStatusValue.Text =  "<" + GUIContext.ActiveLang.getString(Common.NoActiveProf) + ">.";
					imgButtonCurStatus.Enabled = false;
				}
				else if(code == StatusCode.BEARER_DISCONNECT)
				{
					lblCurStatus.Text = GUIContext.ActiveLang.getString(Common.YouConnectedToWLANProf);
					lblCurStatusValue.Text =  "<" + GUIContext.ActiveLang.getString(Common.NoActiveProf) + ">.";
					imgButtonCurStatus.Enabled = false;
				}
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
			finally
			{
				// Connect is enabled only while the link is LAN, DIALUP or none, so it stays
				// disabled during a WLAN connection.
				imgButtonConnect.Enabled = GUIContext.Instance.MainForm.ConnectedNetwork == NetworkType.LAN ||
					GUIContext.Instance.MainForm.ConnectedNetwork == NetworkType.None ||
					GUIContext.Instance.MainForm.ConnectedNetwork == NetworkType.DIALUP;
			}
		}
		/// <summary>
		/// Rebuilds the network table from a scan result. The grid is unbound first and rebound
		/// only when the code reports available networks. For any other code the rows are cleared
		/// and the grid is left unbound.
		/// </summary>
		private void onNetworksAutoScanned(Network[] networks, int code, string message)
		{
			try
			{
				dgNetworks.DataSource = null;	// (as in getProfiles)
				m_dtNetworks.Rows.Clear();
			
				if(code == StatusCode.IPC_SCAN_AVAILABLE)
				{
					imgButtonRefresh.Enabled = true;
				
					if(networks != null)
					{
						// An empty array disables Connect, Configure and Details. This runs on
						// every scan and overrides the Connect state set by
						// onConnectionStateChanged.
						this.imgButtonConnect.Enabled = 
						this.imgButtonConfigure.Enabled = 
						this.imgButtonNetDetails.Enabled = networks.Length>0;
						// The caption adds the count, for example the localised "available
						// networks" text followed by " [3]" for three networks.
						grpbxNetworks.Text = GUIContext.ActiveLang.getString(Common.AvailableNets) + " [" + networks.Length.ToString() + "]";
				
						DataRow dr;
						WLANNetwork objNetwork;
						string strBand;
						for(int i=0; i<networks.Length;i++)
						{
							dr = m_dtNetworks.NewRow();
							objNetwork = (WLANNetwork)networks[i];
							dr["Rssi"] = objNetwork.SignalStrength;
							dr["OpMode"] = objNetwork.OperatingMode;
							// Stored as "True" or "False" text, which onSecuredIconPaint parses
							// back.
							dr["Secured"] = objNetwork.IsSecured.ToString();

							strBand = "";
							if(objNetwork.SupportedNetworks.IsSupported(WLANNetworkType.Network_802_11a)) strBand += "a";
							if(objNetwork.SupportedNetworks.IsSupported(WLANNetworkType.Network_802_11b)) strBand += "b";
							if(objNetwork.SupportedNetworks.IsSupported(WLANNetworkType.Network_802_11g)) strBand += "g";
							dr["Bands"] = strBand;
							dr["SSID"] = objNetwork.SSID;
							// The network object is kept in the row, so later lookups by row need
							// no new scan.
							dr["NetworkRef"] = objNetwork;
							m_dtNetworks.Rows.Add(dr);
						}
						
					}
					else
					{
						this.imgButtonConnect.Enabled = 
						this.imgButtonConfigure.Enabled = 
						this.imgButtonNetDetails.Enabled = false;
					}
					m_dtNetworks.DefaultView.AllowNew = false;
					// Binds the table itself, unsorted, so grid rows follow the order of the scan
					// array.
					dgNetworks.SetDataBinding(m_dtNetworks, "");
					setNetworksGridStyle();
				}
				else if(code == StatusCode.IPC_SCANNING)
				{
					imgButtonRefresh.Enabled = false;
					grpbxNetworks.Text = "Searching...";
				}
			}
            catch(Exception ee)
			{
				imgButtonRefresh.Enabled = true;
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
			finally
			{
				// Runs after every branch, so Refresh is enabled whenever this method returns.
				imgButtonRefresh.Enabled = true;
			}
			
		}
		#endregion

		#region "CONTROLS_EVENTS"
		/// <summary>
		/// A one-shot timer: the first tick switches itself off, starts tmrAutoScan and replaces
		/// the placeholder row with the saved profiles.
		/// </summary>
		private void tmrWLANMgr_Tick(object sender, System.EventArgs e)
		{
			try
			{
				tmrWLANMgr.Enabled = false;
				tmrAutoScan.Enabled = true;
				this.Cursor = Cursors.WaitCursor;
				getProfiles();
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// Fills the row matching m_intNetRowIndex with the network grid's selection colour; both
		/// grids' text columns use it.
		/// </summary>
		private void dgftColumn_FormatCellEvent(object sender, DataGridFlatTextBoxEventArgs e)
		{
			if(e.Row == m_intNetRowIndex)
				e.FillColor = dgNetworks.SelectionBackColor;
		}
		/// <summary>
		/// The main form may not hide this child on connect while it is open; Closing allows it
		/// again.
		/// </summary>
		private void FrmWLANMgr_Load(object sender, System.EventArgs e)
		{
			GUIContext.Instance.MainForm.CanHideMDIClientOnCon = false;
			tmrWLANMgr.Enabled = true;
			hookToButtonsEvents();
		}
		void FrmWLANMgr_Activated(object sender, EventArgs e)
		{
			// Repaints the network grid when the form regains focus.
			this.dgNetworks.Refresh();
		}
		/// <summary>
		/// Stops and releases both timers before unwiring, so no tick runs against cleared tables.
		/// </summary>
		private void FrmWLANMgr_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if(this.tmrAutoScan != null)
				{ 
					tmrAutoScan.Enabled = false;
					(tmrAutoScan as IDisposable).Dispose();
				}
				if(tmrWLANMgr != null)
				{
					tmrWLANMgr.Enabled = false;
					(tmrWLANMgr as IDisposable).Dispose();
				}

				this.unhookFromButtonsEvents();
				GUIContext.Instance.MainForm.CanHideMDIClientOnCon = true;
				icons = null;
				(this.toolTipWLANMgr as IDisposable).Dispose();
			
				if(m_dtProfiles != null)
				{
					m_dtProfiles.Clear();
					(m_dtProfiles as IDisposable).Dispose();
				}
				if(m_dtNetworks != null)
				{
					m_dtNetworks.Clear();
					(m_dtNetworks as IDisposable).Dispose();
				}
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}			
		}
		private void imgButtonRemoveProf_Click(object sender, System.EventArgs e)
		{
			removeProfile();
		}
		/// <summary>
		/// Only disables the button. The next tmrAutoScan tick re-enables it through
		/// onNetworksAutoScanned's finally block.
		/// </summary>
		private void imgButtonRefresh_Click(object sender, System.EventArgs e)
		{
			imgButtonRefresh.Enabled = false;
		}
		private void imgButtonNetDetails_Click(object sender, System.EventArgs e)
		{
			showCurNetDetails();
		}
		/// <summary>
		/// Returns the WLANNetwork stored at position 5 of the picked row, or null when nothing is
		/// picked or the list is empty.
		/// </summary>
		private WLANNetwork getSelectedNetwork()
		{
			DataRow dr;
			WLANNetwork objNetwork = null;
			try
			{
				if(m_intNetRowIndex > -1 && this.m_dtNetworks.Rows.Count > 0)
				{
					dr = m_dtNetworks.Rows[m_intNetRowIndex];
					objNetwork = (WLANNetwork)dr.ItemArray[5];
				}
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
			return objNetwork;
		}
		private void imgButtonEditProf_Click(object sender, System.EventArgs e)
		{
			editProfile();
		}
		private void imgButtonCurStatus_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Opens the current-connection details as a child of the main form.
				GUIContext.Instance.MainForm.ShowMDIDialog(new FrmCurWLANInfo());
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Connects with the picked saved profile, reloaded from disk, after dropping any live
		/// link.
		/// </summary>
		private void imgButtonConnect_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(m_strCurProfilePath.Trim().Length==0)
				{
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.PleaseSelProfile), this, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				if(GUIContext.Instance.MainForm.IsConnected)
					GUIContext.Instance.MainForm.Disconnect();
				Profile objWLANProfile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(m_strCurProfilePath,typeof(WLANProfile));
				GUIContext.Instance.MainForm.ConnectWLANNetwork(objWLANProfile);
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		private void imgButtonConfigure_Click(object sender, System.EventArgs e)
		{
			configureNetwork(false);
		}
		private void imgButtonAddProf_Click(object sender, System.EventArgs e)
		{
			addProfile();
		}
		private void dgProfiles_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The row check stops a click on an empty grid from setting a path.
				if(dgProfiles.Enabled && this.m_dtProfiles.Rows.Count > 0)
					setCurrentProfPath();
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		private void dgProfiles_CurrentCellChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(dgProfiles.Enabled && this.m_dtProfiles.Rows.Count > 0)
					setCurrentProfPath();
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		private void dgNetworks_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(m_dtNetworks.Rows.Count > 0)
					setCurrentNetIndex();
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		private void dgNetworks_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				// The existing notes below explain why only a press on a cell counts.
				if(m_dtNetworks.Rows.Count > 0)
				{
					//doubleclick event occurs over row not over cell so hit type for cell is none
					//so onlt when it is true because the click is over row we should call config (dgNetworks_MouseDown sets this variable).
					if(m_LastClickHit == DataGrid.HitTestType.Cell)
					{
						setCurrentNetIndex();
						configureNetwork(false);
					}
				}
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		private void dgNetworks_CurrentCellChanged(object sender, System.EventArgs e)
		{
			setCurrentNetIndex();
		}
		/// <summary>
		/// Shows a tooltip for the hovered icon column, built from the row's network object.
		/// </summary>
		private void dgNetworks_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				if(this.m_dtNetworks.Rows.Count > 0)
				{
					DataGrid.HitTestInfo hti = dgNetworks.HitTest(e.X, e.Y);
					if(hti.Type == DataGrid.HitTestType.Cell)
					{
						if(this.m_intHitRow != hti.Row || m_intHitCol != hti.Column)
						{
							m_intHitRow = hti.Row;
							m_intHitCol = hti.Column;
							// The tooltip is turned off and back on around the text change, so the
							// new text is shown.
							if(this.toolTipWLANMgr != null && this.toolTipWLANMgr.Active)
								this.toolTipWLANMgr.Active = false;
							DataRow dr = m_dtNetworks.Rows[m_intHitRow];
							WLANNetwork objNetwork = (WLANNetwork)dr.ItemArray[5];
							switch(m_intHitCol)
							{
								case 0 :
									this.toolTipWLANMgr.SetToolTip(sender as Control, 
										GUIContext.ActiveLang.getString(Common.SignalStrength) + ": " + objNetwork.SignalStrength.ToString());
									break;
								case 1 :
									this.toolTipWLANMgr.SetToolTip(sender as Control, 
										GUIContext.ActiveLang.getString(Common.Network) + " (" + objNetwork.OperatingMode + ")");
									break;
								case 2 :
									this.toolTipWLANMgr.SetToolTip(sender as Control,
										objNetwork.IsSecured? "Secured network":"");
									break;
								case 3 :
									string ntk = GUIContext.ActiveLang.getString(Common.NetworkOperatesIn) + " (";
									if(objNetwork.SupportedNetworks.IsSupported(WLANNetworkType.Network_802_11a)) ntk += " 802.11a ";
									if(objNetwork.SupportedNetworks.IsSupported(WLANNetworkType.Network_802_11b)) ntk += " 802.11b ";
									if(objNetwork.SupportedNetworks.IsSupported(WLANNetworkType.Network_802_11g)) ntk += " 802.11g ";
									ntk += ") " + GUIContext.ActiveLang.getString(Common.Band);
									this.toolTipWLANMgr.SetToolTip(sender as Control, ntk);
									break;
								// The SSID column sets no text, so the tooltip keeps the last text
								// set.
								case 4 :
									break;
							}
							toolTipWLANMgr.Active = true;
						}
					}
					else
						this.toolTipWLANMgr.Active = false;
				}
			}
            catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		private void dgNetworks_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The hit test runs outside the try but only reads coordinates; its type is stored
			// only when rows exist.
			DataGrid.HitTestInfo hti = dgNetworks.HitTest(e.X, e.Y);
			try
			{
				if(this.m_dtNetworks.Rows.Count > 0)
				{	
					m_LastClickHit = hti.Type;
					if(e.Button == MouseButtons.Right && hti.Type == DataGrid.HitTestType.Cell)
					{
						setCurrentNetIndex();
						// The menu opens at the mouse's screen position, not at the grid-relative
						// event coordinates.
						popMenu.TrackPopup(new System.Drawing.Point(Control.MousePosition.X,  Control.MousePosition.Y),false);
					}
				}
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Copies the main form's latest scan into the grid; the first tick, 2 seconds after start,
		/// moves the timer to every 10 seconds.
		/// </summary>
		private void tmrAutoScan_Tick(object sender, System.EventArgs e)
		{
			try
			{
				if(tmrAutoScan.Interval != 10000)
					tmrAutoScan.Interval = 10000;
				Network[] objNets = GUIContext.Instance.MainForm.ScannedAPs;
				onNetworksAutoScanned(objNets,StatusCode.IPC_SCAN_AVAILABLE,"Networks found.");
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
		}
		/// <summary>
		/// Swaps order numbers with the row above and saves both files, then reloads the list and
		/// selects the row above. At the top row it only selects the row.
		/// </summary>
		private void imgButtonUp_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(m_intRowIndex > -1)
				{
					if(!dgProfiles.IsSelected(m_intRowIndex))
						dgProfiles.Select(m_intRowIndex);
					if(m_intRowIndex > 0)
					{
						ProfilesManager objProfMgr = GUIContext.DataHandler.ProfilesMgr;
						Profile objPrevProfile, objProfile;
						objPrevProfile = objProfMgr.LoadProfile((string)m_dtProfiles.Rows[m_intRowIndex-1]["ProfilePath"], typeof(WLANProfile));
						objProfile = objProfMgr.LoadProfile((string)m_dtProfiles.Rows[m_intRowIndex]["ProfilePath"], typeof(WLANProfile));
						// Example: the row at index 2 has order 3 and the row above has order 2.
						// After the swap it has 2 and sorts to index 1.
						int temp = ((WLANProfile)objProfile).ProfileOrderNo;
						((WLANProfile)objProfile).ProfileOrderNo = ((WLANProfile)objPrevProfile).ProfileOrderNo;
						((WLANProfile)objPrevProfile).ProfileOrderNo = temp;
						objProfMgr.SaveProfile((string)m_dtProfiles.Rows[m_intRowIndex-1]["ProfilePath"], objPrevProfile, false);
						objProfMgr.SaveProfile((string)m_dtProfiles.Rows[m_intRowIndex]["ProfilePath"], objProfile, false);
						int intRowIndex = m_intRowIndex - 1;
						this.Cursor = Cursors.WaitCursor;
						getProfiles();
						selectDesiredRow(intRowIndex, true);
					}
				}
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
			finally
            {
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Same as imgButtonUp_Click but with the row below. At the last row it only selects the
		/// row.
		/// </summary>
		private void imgButtonDown_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(m_intRowIndex > -1)
				{
					if(!dgProfiles.IsSelected(m_intRowIndex))
						dgProfiles.Select(m_intRowIndex);
					if(this.m_intRowIndex < this.m_dtProfiles.Rows.Count - 1)
					{
						ProfilesManager objProfMgr = GUIContext.DataHandler.ProfilesMgr;
						Profile objNextProfile, objProfile;
						objNextProfile = objProfMgr.LoadProfile((string)m_dtProfiles.Rows[m_intRowIndex+1]["ProfilePath"], typeof(WLANProfile));
						objProfile = objProfMgr.LoadProfile((string)m_dtProfiles.Rows[m_intRowIndex]["ProfilePath"], typeof(WLANProfile));
						int temp = ((WLANProfile)objProfile).ProfileOrderNo;
						((WLANProfile)objProfile).ProfileOrderNo = ((WLANProfile)objNextProfile).ProfileOrderNo;
						((WLANProfile)objNextProfile).ProfileOrderNo = temp;
						objProfMgr.SaveProfile((string)m_dtProfiles.Rows[m_intRowIndex+1]["ProfilePath"], objNextProfile, false);
						objProfMgr.SaveProfile((string)m_dtProfiles.Rows[m_intRowIndex]["ProfilePath"], objProfile, false);
						int intRowIndex = m_intRowIndex + 1;
						this.Cursor = Cursors.WaitCursor;
						getProfiles();
                        selectDesiredRow(intRowIndex, false);
					}
				}
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
			finally
            {
				this.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// Searches each folder named WLAN (case-insensitive) under UserDefined and returns the
		/// first profile whose SSID matches exactly. File order is left to Directory.GetFiles. If
		/// any file fails to load, the catch ends the search and null is returned.
		/// </summary>
		private WLANProfile getProfileOfssid(string strSSID)
		{
			string strProfilesDir;
			Profile objProfile = null;
			string[] arrFiles;

			try
			{
				strProfilesDir = Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath,"UserDefined");
				if(Directory.Exists(strProfilesDir))
				{
					string[] arrDirs = Directory.GetDirectories(strProfilesDir);
					for(int i=0;i<arrDirs.Length;i++)
					{
						if(Path.GetFileName(arrDirs[i]).ToUpper()=="WLAN"&&
							(File.GetAttributes(arrDirs[i]) & FileAttributes.Directory)==FileAttributes.Directory)
						{
							arrFiles = Directory.GetFiles(arrDirs[i],"*.xml");
							for(int j=0;j<arrFiles.Length;j++)
							{
								objProfile = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(arrFiles[j],typeof(WLANProfile));
								if(((WLANProfile)objProfile).GeneralInformation.SSID==strSSID)
									return (WLANProfile)objProfile;
							}
						}
					}
				}
			}
			catch(Exception ee)
			{
				GUIContext.AppBugsHandler.Log(ee, "TRX");
			}
			return null;
		}
		#endregion
	}
}
