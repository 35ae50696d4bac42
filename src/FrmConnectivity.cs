/*
 * Shows the detected networks in a grid bound to a local DataTable and keeps the grid's status
 * cells and the form's buttons in step with connection events. The Load handler creates and binds
 * the table, and the ShowNetworks overloads refill it by copying rows from a table supplied by the
 * network handler. OnConnectionStateChanged turns numeric state codes into row status text (Idle,
 * Associated, Connected) and button states. The shared state is the grid and its buttons, the
 * isLoaded flag set on the first activation, isFullSearch and the refresh timer. Automatic
 * follow-up actions in the three-argument ShowNetworks only run after the form has been activated
 * once.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;
using System.Net.Sockets;
using System.Threading;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System.Linq;


namespace CyreZo
{
    /// <summary>
    /// Form showing the available networks and the connectivity options.
    /// </summary>
    public partial class FrmConnectivity : MDIClientForm
    {
        /// <summary>
        /// To maintain the maximum number of attemps for autoconnect
        /// </summary>
        private const int    MAX_TRY_AUTOCONNECT        = 1;

        /// <summary>
        /// to maintain the row index of the connected window
        /// </summary>
        private int m_intRowIndex;

        /// <summary>
        /// to maintain the maximum order no from profile.xml
        /// </summary>
        private int maxProfileOrderNo;

        /// <summary>
        /// Current grid layout code.
        /// </summary>
        private int m_currentdgLayout;
        
        /// <summary>
        /// Tooltip Object for the form
        /// </summary>
        private ToolTip m_tooltip;

        /// <summary>
        /// Holds the Connection Data
        /// </summary>
        private DataTable                   m_dtBindedTable = null;
        
        /// <summary>
        /// Currency Manager
        /// </summary>
        private CurrencyManager          m_currencyManager = null;

        /// <summary>
        /// Timer to check end BB checking.
        /// </summary>
        private System.Windows.Forms.Timer tmrRefresh = null;

        /// <summary>
        /// Timer to check connect response for BB expired Case.
        /// </summary>
        private System.Windows.Forms.Timer tmrConnect = null;

        private ZMContextMenu ctMenuProfile;
        private MenuItem menuItemViewProfile;

        /// <summary>
        /// to maintain the profile grid menu item
        /// to enable and disable add new profile table item
        /// </summary>
        private MenuItem menuItemAddProfile;

        /// <summary>
        /// to maintain the profile grid menu item
        /// to enable and disable edit profile table item
        /// </summary>
        private MenuItem menuItemEditProfile;


        /// <summary>
        /// Connect Composite Control
        /// </summary>
        private ImgButton imgButtonProperties;
        /// <summary>
        /// Button states are recomputed by the handlers below. Properties follows whether the grid
        /// has rows and is off in bookmark view. Connect Network is hidden when the first row is a
        /// VPN. More is enabled on connected or limited connectivity and disabled on disconnect or
        /// a failed disconnect.
        /// </summary>
        private ImgButton imgButtonRefresh;
        private ImgButtonAdvance imgButtonUseDialup;
        private ImgButton imgButtonConnectNetwork;
        private ImgButton imgButtonMore;
        
        /// <summary>
        /// Connect Composite composite control
        /// </summary>
        private ImgButton imgButtonConnectVPN;
        /// <summary>
        /// Bound to m_dtBindedTable in the Load handler. Its rows carry NetworkType, NetworkName,
        /// NetworkRef, Connected and IsConnected cells, which are read and written below.
        /// IsConnected holds the text Idle, Associated or Connected, and Connected holds the
        /// matching skin image.
        /// </summary>
        private ZMAdvanceDataGrid dgNetworks;
        private Label lblTunnelInfo;
        private TextBox txtTunnelName;
        private flexInfoArcPanel flexInfoPanelTop;
        private flexInfoArcPanel flexInfoPanelBottom;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        // This class instance is used for RAS Connection
        private RasConnData rasData;

        // Shared varaibles for Dial
        private static string password;
        /// <summary>
        /// username and domain, like password above, are static, so a single value is shared by
        /// every instance of this form.
        /// </summary>
        private static string username;
        private static string domain;
        /// <summary>
        /// Starts true and is set to false in OnConnectionStateChanged just before tmrRefresh is
        /// enabled.
        /// </summary>
        private bool isFullSearch = true;
        /// <summary>
        /// Stays false until the first Activated event. The three-argument ShowNetworks only runs
        /// its non-broadcast WLAN and dial-up follow-up once this is true, so refills before the
        /// first activation trigger neither.
        /// </summary>
        private bool isLoaded = false;
        private bool bDialIntelType = false;

        #region NetworkDetails

        // Connectivity Details in the Selected Networks (Basic Info)

        private Network m_selectedNetwork   = null;
        private Network m_contextNetwork = null;

        // Current Network Details

        private NetworkType m_selectedNetworkType       = 0;
        private NetworkType m_contextNetworkType    = 0;

        private ProfileType m_seletedNetworkProfile = 0;

        //Dialup variables

        private string m_selectedNetworkName        = String.Empty;
        private string m_contextNetworkName         = String.Empty;
        private string m_contextDialupName          = String.Empty;
        private string m_SelectDialupName           = String.Empty;
        private string m_contextDialupServiceProvider = String.Empty;
        private string m_contextDialupAreacode      = String.Empty;
        private string m_contextDialupCountrycode   = String.Empty;
        private string m_contextDialupDialupscript  = String.Empty;
        private string m_contextDialupUsername      = String.Empty;
        private string m_contextDialupPassword      = String.Empty;
        private string m_contextDialupDomain        = String.Empty;
        private string m_contextDialupPrefix        = String.Empty;
        private string m_contextDialupSuffix        = String.Empty;
        private string m_selectDialupPrefix         = String.Empty;
        private string m_selectDialupSuffix         = String.Empty;
        private string m_recommendedTunnel          = String.Empty;

        #endregion


        
        
        #region Constructor and Destructor

        public  FrmConnectivity()
        {
            // InitializeComponent must come first, because the font and layout lines below
            // dereference the designer-created controls. Any exception after it is logged rather
            // than rethrown, so the form can still be constructed in a partly set-up state.
            InitializeComponent();

            try
            {
                this.Load += new EventHandler(this.FrmConnectivity_Load);
                this.Activated += new EventHandler(this.FrmConnectivity_Activated);

                m_tooltip = new ToolTip();

                // The current grid layout code is read before the settings helpers run. Later it
                // is compared in ShowNetworks so that the layout is only switched when the code
                // changes.
                m_currentdgLayout = GUIContext.NetworkHandler.GetCurrentLayout();
                InitializeComponentSettings();
                InitializeFormSettings();

                // This is a chained assignment: both Connect buttons receive the same button font.
                this.imgButtonConnectVPN.Font         =
                this.imgButtonConnectNetwork.Font       = ActiveSkin.FONTS_BUTTON;
                this.dgNetworks.DisplayLayout.Override.WrapHeaderText = DefaultableBoolean.True;
                this.txtTunnelName.Font = ActiveSkin.FONTS_DATA;
                this.BackColor = ActiveSkin.COLORS_FILL_NEW_PANEL_BACKGROUND;

            }
            catch (System.Exception exep)
            {
                GUIContext.AppBugsHandler.Log(exep, "CyreZo");
            }
        }

        #endregion // Constructor and Destructor

       

        #region Methods

        #region Public methods

        /// <summary>
        /// Fires when form is loaded
        /// </summary>
        private void FrmConnectivity_Load(object sender, EventArgs e)
        {
            try
            {
                // createNetworkTable must run first. m_dtBindedTable is null until it does, and
                // the data source, currency manager and sort below all use it.
                createNetworkTable();
                this.dgNetworks.DataSource = m_dtBindedTable;

                // The CurrencyManager is taken from the form's BindingContext using the same data
                // source and member as the grid, so it tracks the same list position the grid
                // shows.
                m_currencyManager = (CurrencyManager)this.BindingContext[this.dgNetworks.DataSource, this.dgNetworks.DataMember];
                
                // The ColumnName lookup yields the text Priority, so the sort becomes "Priority
                // asc" and the default view lists rows by rising priority. A missing Priority
                // column makes the indexer return null, and this line then throws into the catch.
                m_dtBindedTable.DefaultView.Sort = m_dtBindedTable.Columns["Priority"].ColumnName + " asc";

                // The initial fill uses the one-argument overload, which neither switches layout
                // nor starts any automatic connect.
                ShowNetworks(GUIContext.NetworkHandler.GetCurrentNetworkTable());
            }
            catch (System.Exception excep)
            {
                GUIContext.AppBugsHandler.Log(excep, "CyreZo");
            }
        }

        /// <summary>
        /// Fires when the form is activated
        /// </summary>
        private void FrmConnectivity_Activated(object sender, EventArgs e)
        {
            try
            {
                // DoEvents lets pending window messages run before the main form's state is read.
                Application.DoEvents();
                // Dial-up can only be chosen while the main form is neither associated nor
                // connected.
                if (GUIContext.Instance.MainForm.IsAssociated || GUIContext.Instance.MainForm.IsConnected)
                    imgButtonUseDialup.Enabled = false;
                else
                    imgButtonUseDialup.Enabled = true;

                // On every activation this asks the network handler for a refresh with false,
                // re-reads the current network index and reapplies the always-on-top preference to
                // the main form.
                GUIContext.NetworkHandler.OnRefreshEvent(false);

                setCurrentNetIndex();
                ((Form)GUIContext.Instance.MainForm).TopMost = GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;

                // With rows present and no connection, the connect button is reset to its
                // not-connected state. While connected, it keeps whatever state the connection
                // handler set.
                if (!GUIContext.Instance.MainForm.IsConnected && dgNetworks.Rows.Count > 0)
                    setConnectButtonState(imgButtonConnectNetwork, 1, ZMConnectState.NotConnected);

                // From here on, the three-argument ShowNetworks may start a non-broadcast WLAN
                // connect or the dial-up follow-up.
                isLoaded = true;
                EnableDisableVPNControls();
            }
            catch (System.Exception excep)
            {
                GUIFuncLib.ActiveBugsHandler.Log(excep, "CyreZo");
            }
        }
        
        /// <summary>
        /// Method to Enable Networks for UseDialup connections.
        /// </summary>
        public void EnableNetworksForDialup()
        {
            // Called from OnConnectionStateChanged on a dial-up connection, on disconnect and on a
            // failed WLAN disconnect. It restores the normal cursor and re-enables the grid and
            // its buttons. Use Dialup stays off only while connected over dial-up itself;
            // connected over WLAN, for example, it is turned on.
            Application.DoEvents();
            this.Cursor = Cursors.Default;
            imgButtonConnectNetwork.Enabled = true;
            dgNetworks.Enabled = true;
            imgButtonProperties.Enabled = true;
            imgButtonRefresh.Enabled = true;
            if (GUIContext.Instance.MainForm.IsConnected)
            {
                if (GUIContext.Instance.MainForm.ConnectedNetwork != NetworkType.DIALUP)
                    imgButtonUseDialup.Enabled = true;
                else
                    imgButtonUseDialup.Enabled = false;
            }
            else
                imgButtonUseDialup.Enabled = true;
        }
        
        /// <summary>
        /// Method to show bookmarked records in the grid
        /// </summary>
        internal void ShowBookMarkedRecord(bool bEnable)
        {
            try
            {
                // Picks the bookmark layout when true and the default layout when false.
                // Properties is then enabled only in the default view.
                if (bEnable) // Show Bookmarked Records
                    setDisplayLayout((int)GridLayout.Bookmark);
                else // Show All Records
                    setDisplayLayout((int)GridLayout.Default);

                this.imgButtonProperties.Enabled = !bEnable;

                // Dialup and Refresh are only disabled in the case of over LAN.
                if (GUIContext.Instance.MainForm.ScannedLAN == LANStatus.Disconnected)
                {
                    // Example with no LAN scan: connected over dial-up gives Dialup off and
                    // Refresh off; connected over WLAN gives Dialup off and Refresh on; neither
                    // connected nor associated gives both on.
                    if (GUIContext.Instance.MainForm.IsConnected || GUIContext.Instance.MainForm.IsAssociated)
                    {
                        imgButtonUseDialup.Enabled = false;

                        // Refresh is disabled when connected via dialup
                        if (GUIContext.Instance.MainForm.ConnectedNetwork == NetworkType.DIALUP)
                            imgButtonRefresh.Enabled = false;
                        else
                            imgButtonRefresh.Enabled = true;
                    }
                    else
                    {
                        imgButtonUseDialup.Enabled = true;
                        imgButtonRefresh.Enabled = true;
                    }
                }
                else // When it is scanned through LAN
                {
                    imgButtonUseDialup.Enabled = false;
                    imgButtonRefresh.Enabled = false;
                }

            }
            catch (System.Exception excep)
            {
                GUIContext.AppBugsHandler.Log(excep, false);
            }
        }

        /// <summary>
        /// Method to full or non-bookmarked grid layout
        /// </summary>
        /// <param name="bEnable"></param>
        internal void ChangeGridLayout(bool bEnable)
        {
            try
            {
                // Performs the same layout switch as ShowBookMarkedRecord but leaves every button
                // state untouched.
                if (bEnable)
                    setDisplayLayout((int)GridLayout.Bookmark);
                else
                    setDisplayLayout((int)GridLayout.Default);
            }
            catch (System.Exception excep)
            {
                GUIContext.AppBugsHandler.Log(excep, false);
            }
        }

        /// <summary>
        /// Method to Disable the connectivity option
        /// </summary>
        /// <param name="blnEnable"></param>
        internal void EnableConnctivityOption(bool blnEnable)
        {
            try
            {
                Application.DoEvents();
                // Only the top panel is toggled; the bottom panel keeps its current enabled state.
                this.flexInfoPanelTop.Enabled = blnEnable;
            }
            catch (System.Exception excep)
            {
                GUIContext.AppBugsHandler.Log(excep, "CyreZo");
            }
        }

        /// <summary>
        /// Method to Disable the Use dialog border
        /// </summary>
        /// <param name="isBorder"></param>
        internal void ShowDialupBorder(bool isBorder)
        {
            // Only the border drawing changes. Each ShowNetworks overload clears the border again
            // whenever it shows rows.
            this.imgButtonUseDialup.ShowBorderRect = isBorder;
        }

        /// <summary>
        /// Method to show the given networks in the grid
        /// </summary>
        internal void ShowNetworks(DataTable dtable)
        {
            // Defaults to the first row when the grid had no active row before the refill.
            int intRowIndex=0;

            try
            {
                // The active index is read before the table is cleared, because clearing removes
                // the rows it refers to.
                if (dgNetworks.ActiveRow != null)
                    intRowIndex = dgNetworks.ActiveRow.Index;

                // Rows are cleared and re-imported between BeginUpdate and EndUpdate, so the grid
                // repaints once rather than once per row. ImportRow copies each source row, so the
                // caller's table is never bound to the grid itself.
                dgNetworks.BeginUpdate();
                this.m_dtBindedTable.Rows.Clear();

                for (int intTemp = 0; intTemp < dtable.Rows.Count; intTemp++)
                    m_dtBindedTable.ImportRow(dtable.Rows[intTemp]);

                dgNetworks.EndUpdate();

                if (dgNetworks.Rows.Count > 0)
                {
                    imgButtonProperties.Enabled = true;
                    // Button states are decided by the first grid row only. A VPN row hides
                    // Connect Network and disables Refresh. Otherwise Connect is shown and Refresh
                    // enabled, except that a dial-up first row while already connected over
                    // dial-up leaves Refresh as it was.
                    if ((NetworkType)dgNetworks.Rows[0].Cells["NetworkType"].OriginalValue == NetworkType.VPN) // check for vpn
                    {
                        this.imgButtonConnectNetwork.Visible = false;
                        this.imgButtonRefresh.Enabled = false;
                    }
                    else
                    {
                        this.imgButtonConnectNetwork.Visible = true;
                        if (!((NetworkType)dgNetworks.Rows[0].Cells["NetworkType"].OriginalValue == NetworkType.DIALUP &&
                                GUIContext.Instance.MainForm.ConnectedNetwork == NetworkType.DIALUP))
                            imgButtonRefresh.Enabled = true;
                    }
                    
                    // Select the row again after refreshing
                    if (intRowIndex < dgNetworks.Rows.Count)
                    {
                        // Example: if row 5 was active and the new table has 3 rows, the index is
                        // out of range, so the last row (index 2) is selected instead.
                        dgNetworks.Rows[intRowIndex].Selected = true;
                        dgNetworks.ActiveRow = dgNetworks.Rows[intRowIndex];
                    }
                    else
                    {
                        dgNetworks.Rows[dgNetworks.Rows.Count - 1].Selected = true;
                        dgNetworks.ActiveRow = dgNetworks.Rows[dgNetworks.Rows.Count - 1];
                    }
                    // setCurrentNetIndex runs after the active row is restored, so it sees the
                    // restored selection.
                    setCurrentNetIndex();
                    imgButtonProperties.Enabled     = true;
                    imgButtonUseDialup.ShowBorderRect = false;
                }
                else
                {
                    // With an empty table, a status message is shown, dial-up and refresh are
                    // offered, Properties is disabled and the connect button is put in its
                    // disabled state.
                    GUIContext.Instance.MainForm.StatusMesaages = GUIContext.ActiveLang.getString(Common.ConnectivityOptionAppear);
                    imgButtonUseDialup.Enabled      = true;
                    imgButtonProperties.Enabled       = false ;
                    this.imgButtonConnectNetwork.Visible = true;
                    imgButtonRefresh.Enabled = true;
                    setConnectButtonState(imgButtonConnectNetwork, 1, ZMConnectState.Disabled);
                }
            }
            catch (System.Exception excep)
            {
                GUIFuncLib.ActiveBugsHandler.Log(excep, false);
            }
            finally
            {
                // Only a wait cursor is reset, so any other cursor the form had is left as it was.
                if (this.Cursor == Cursors.WaitCursor)
                    this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Method to get the number of rows in the networks grid
        /// </summary>
        public int GetNATableRows()
        {
            // Reads the grid's row collection rather than m_dtBindedTable.
            return dgNetworks.Rows.Count;
        }
        /// <summary>
        /// Performs the same refill and button logic as the one-argument overload, with a layout
        /// switch added first.
        /// </summary>
        internal void ShowNetworks(DataTable dtable, int layoutCode)
        {
            int intRowIndex=0;

            try
            {
                if (dgNetworks.ActiveRow != null)
                    intRowIndex = dgNetworks.ActiveRow.Index;

                // setDisplayLayout runs only when the code differs from m_currentdgLayout, and the
                // new code is then stored. Passing the same code twice in a row therefore costs no
                // relayout.
                if (layoutCode != m_currentdgLayout)
                    setDisplayLayout(layoutCode);

                m_currentdgLayout = layoutCode;

                dgNetworks.BeginUpdate();
                this.m_dtBindedTable.Rows.Clear();

                for (int intTemp = 0; intTemp < dtable.Rows.Count; intTemp++)
                    m_dtBindedTable.ImportRow(dtable.Rows[intTemp]);

                dgNetworks.EndUpdate();

                if (dgNetworks.Rows.Count > 0)
                {
                    imgButtonProperties.Enabled = true;
                    if ((NetworkType)dgNetworks.Rows[0].Cells["NetworkType"].OriginalValue == NetworkType.VPN) // check for vpn
                    {
                        this.imgButtonConnectNetwork.Visible = false;
                        this.imgButtonRefresh.Enabled = false;
                    }
                    else
                    {
                        this.imgButtonConnectNetwork.Visible = true;
                        if (!((NetworkType)dgNetworks.Rows[0].Cells["NetworkType"].OriginalValue == NetworkType.DIALUP &&
                                GUIContext.Instance.MainForm.ConnectedNetwork == NetworkType.DIALUP))
                            imgButtonRefresh.Enabled = true;
                    }
                    
                    // Select the row again after refreshing
                    if (intRowIndex < dgNetworks.Rows.Count)
                    {
                        dgNetworks.Rows[intRowIndex].Selected = true;
                        dgNetworks.ActiveRow = dgNetworks.Rows[intRowIndex];
                    }
                    else
                    {
                        dgNetworks.Rows[dgNetworks.Rows.Count - 1].Selected = true;
                        dgNetworks.ActiveRow = dgNetworks.Rows[dgNetworks.Rows.Count - 1];
                    }
                    setCurrentNetIndex();
                    imgButtonProperties.Enabled     = true;
                    imgButtonUseDialup.ShowBorderRect = false;
                }
                else
                {
                    GUIContext.Instance.MainForm.StatusMesaages = GUIContext.ActiveLang.getString(Common.ConnectivityOptionAppear);
                    imgButtonUseDialup.Enabled      = true;
                    imgButtonProperties.Enabled       = false ;
                    this.imgButtonConnectNetwork.Visible = true;
                    imgButtonRefresh.Enabled = true;
                    setConnectButtonState(imgButtonConnectNetwork, 1, ZMConnectState.Disabled);
                }
            }
            catch (System.Exception excep)
            {
                GUIFuncLib.ActiveBugsHandler.Log(excep, false);
            }
            finally
            {
                if (this.Cursor == Cursors.WaitCursor)
                    this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// This is the fullest refill. It adds the layout switch and always enables Connect Network
        /// for a non-VPN first row. When empty, it reports that no transport was detected. Once the
        /// form is loaded, it follows up on the kind of network change given in netchange.
        /// </summary>
        internal void ShowNetworks(DataTable dtable, int layoutCode, NetworkType netchange)
        {
            
            int intRowIndex = 0;
            NetworkType netType = NetworkType.None;
            try
            {
                if (dgNetworks.ActiveRow != null)
                    intRowIndex = dgNetworks.ActiveRow.Index;

                if (layoutCode != m_currentdgLayout)
                    setDisplayLayout(layoutCode);

                m_currentdgLayout = layoutCode;

                dgNetworks.BeginUpdate();
                this.m_dtBindedTable.Rows.Clear();

                for (int intTemp = 0; intTemp < dtable.Rows.Count; intTemp++)
                    m_dtBindedTable.ImportRow(dtable.Rows[intTemp]);

                dgNetworks.EndUpdate();

                if (dgNetworks.Rows.Count > 0)
                {
                    // The first row's type is read once and reused by both checks below.
                    netType = (NetworkType)dgNetworks.Rows[0].Cells["NetworkType"].OriginalValue;

                    if (netType == NetworkType.VPN) // check for vpn
                    {
                        this.imgButtonConnectNetwork.Visible = false;
                        this.imgButtonRefresh.Enabled = false;
                    }
                    else
                    {
                        this.imgButtonConnectNetwork.Visible = true;
                        this.imgButtonConnectNetwork.Enabled = true;
                        if (!(netType == NetworkType.DIALUP &&
                                GUIContext.Instance.MainForm.ConnectedNetwork == NetworkType.DIALUP))
                            imgButtonRefresh.Enabled = true;
                    }

                    if (intRowIndex < dgNetworks.Rows.Count)
                    {
                        dgNetworks.Rows[intRowIndex].Selected = true;
                        dgNetworks.ActiveRow = dgNetworks.Rows[intRowIndex];
                    }
                    else
                    {
                        dgNetworks.Rows[dgNetworks.Rows.Count - 1].Selected = true;
                        dgNetworks.ActiveRow = dgNetworks.Rows[dgNetworks.Rows.Count - 1];
                    }
                    setCurrentNetIndex();
                    imgButtonProperties.Enabled = true;
                    imgButtonUseDialup.ShowBorderRect = false;
                }
                else
                {
                    // Unlike the other overloads, the empty case here uses the
                    // no-transport-detected text rather than the connectivity-option text.
                    GUIContext.Instance.MainForm.StatusMesaages = GUIContext.ActiveLang.getString(Common.InfoStatus_NoTransportDetacted);
                    this.imgButtonConnectNetwork.Visible = true;
                    imgButtonProperties.Enabled = false;
                    imgButtonUseDialup.Enabled = true;
                    imgButtonRefresh.Enabled = true;
                    setConnectButtonState(imgButtonConnectNetwork, 1, ZMConnectState.Disabled);
                }

                // The follow-up runs only with rows present and after the first Activated event.
                // Other netchange values do nothing here.
                if (dgNetworks.Rows.Count > 0 && isLoaded)
                {
                    if (netchange == NetworkType.WLAN)
                    {
                        // A non-broadcast connect starts only when all of these hold: the main
                        // form is neither associated nor connected, its MDI is up, the
                        // preferred-network dialog flag is set, no non-broadcast run is active,
                        // and NonBroadcastCounter is still below 1.
                        if (GUIContext.Instance.MainForm.IsAssociated == false &&
                            GUIContext.Instance.MainForm.IsConnected == false &&
                            GUIContext.Instance.MainForm.NonBroadcastCounter < 1 &&
                            GUIContext.Instance.MainForm.isMDIUP &&
                            GUIContext.Instance.MainForm.blnShowIntelPreferredDlg &&
                            GUIContext.Instance.MainForm.IsNonbroadcastRunning == false)
                        {
                            // The first WLAN row whose NetworkName is blank after trimming starts
                            // the connect, and break limits it to one attempt per call.
                            for (int checkidel = 0; checkidel < dgNetworks.Rows.Count; checkidel++)
                            {
                                if ((NetworkType)dgNetworks.Rows[checkidel].Cells["NetworkType"].OriginalValue == NetworkType.WLAN)
                                {
                                    if (((string)dgNetworks.Rows[checkidel].Cells["NetworkName"].OriginalValue).Trim() == "")
                                    {
                                        GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Start Nonbroadcast connect process.", "CyreZo");
                                        // Raising the counter to 1 or more makes the guard above
                                        // fail, so later refills skip this block while the counter
                                        // stays there.
                                        GUIContext.Instance.MainForm.NonBroadcastCounter += 1;
                                        Application.DoEvents();
                                        // Use Dialup is disabled before connectNonbroadcastWLAN
                                        // runs, so it cannot be picked during the attempt.
                                        this.imgButtonUseDialup.Enabled = false;
                                        connectNonbroadcastWLAN();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (netchange == NetworkType.DIALUP)
                    {
                        // A DIALUP change hands off to OnAfterUseDialup instead of the WLAN scan.
                        OnAfterUseDialup();
                    }
                }
            }
            catch (System.Exception excep)
            {
                GUIFuncLib.ActiveBugsHandler.Log(excep, false);
            }
            finally
            {
                if (this.Cursor == Cursors.WaitCursor)
                    this.Cursor = Cursors.Default;
            }
        }
        
        /// <summary>
        /// Method to indicate that the Connection state is changed
        /// This Method is called from MainForm OnConnectionStateChanged()
        /// </summary>
        /// <param name="networkType"></param>
        internal void OnConnectionStateChanged(NetworkType networkType, int code, string message)
        {
            // Each handled code updates grid cells and buttons. Any other code changes nothing. In
            // every case, the finally block resumes scanning, even when a branch throws.
            try
            {
                if (code == 10209) // Limited Connectivity
                {
                    if (dgNetworks.Rows.Count > 0 && networkType.Equals(NetworkType.WLAN))
                    {
                        try
                        {
                            imgButtonMore.Enabled = true;
                            imgButtonUseDialup.Enabled = false;
                            // The MAC is the text between "<<" and ">>". Example: for
                            // "x<<AA:BB>>", "<<" is at 1, so the start is 3; ">>" is at 8, so the
                            // length is 5, giving "AA:BB". If ">>" is missing or comes first, the
                            // length is negative, Substring throws, and the inner catch logs it.
                            string tempMAC = message.Substring(message.IndexOf("<<") + 2, (message.IndexOf(">>") - (message.IndexOf("<<") + 2)));
                            GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Event messages MAC " + tempMAC, "CyreZo");
                            // Only WLAN rows are examined. The row whose MAC matches becomes
                            // Associated, and every other WLAN row not already Idle is reset to
                            // Idle.
                            for (int rowCount = 0; rowCount < dgNetworks.Rows.Count; rowCount++)
                            {
                                UltraGridRow tempRowTemp = dgNetworks.Rows[rowCount];
                                if ((NetworkType)tempRowTemp.Cells["NetworkType"].OriginalValue == NetworkType.WLAN)
                                {
                                    WLANNetwork tempWLANNetworkTemp = (WLANNetwork)tempRowTemp.Cells["NetworkRef"].OriginalValue;
                                    // Both MAC strings are trimmed here, whereas the connected
                                    // branch below compares them exactly.
                                    if (tempWLANNetworkTemp.MACAddress.Trim() == tempMAC.Trim())
                                    {
                                        GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "WLAN Connecting with " + tempWLANNetworkTemp.SSID + " and current MAC-address " + tempWLANNetworkTemp.MACAddress, "CyreZo");
                                        tempRowTemp.Cells["Connected"].Value = GUIFuncLib.ActiveSkin.IMAGES_ASSOCIATED_TEXT;
                                        tempRowTemp.Cells["IsConnected"].Value = "Associated";
                                        // Refresh repaints the changed cells immediately instead
                                        // of waiting for the next grid redraw.
                                        tempRowTemp.Cells["Connected"].Refresh();
                                        tempRowTemp.Cells["IsConnected"].Refresh();
                                    }
                                    else if ((tempRowTemp.Cells["IsConnected"].Value).ToString() != "Idle")
                                    {
                                        GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "WLAN changing to Idle while connecting Changed ssid is " + tempWLANNetworkTemp.SSID + " and Idle MAC-address " + tempWLANNetworkTemp.MACAddress, "CyreZo");
                                        tempRowTemp.Cells["Connected"].Value = GUIFuncLib.ActiveSkin.IMAGES_IDLE;
                                        tempRowTemp.Cells["IsConnected"].Value = "Idle";
                                        tempRowTemp.Cells["Connected"].Refresh();
                                        tempRowTemp.Cells["IsConnected"].Refresh();
                                    }
                                }
                            }
                        }
                        catch (System.Exception exp)
                        {
                            GUIFuncLib.ActiveBugsHandler.Log(exp, false);
                        }
                    }
                    // Limited connectivity still sets the connect button to its Connected state
                    // and shows a literal caption rather than a language-table string.
                    setConnectButtonState(imgButtonConnectNetwork, 1, ZMConnectState.Connected);
                    GUIContext.Instance.MainForm.indicatorTicker.Caption = "Limited or no connectivity";

                    // Each handled state except a failed disconnect sets isFullSearch to false and
                    // enables tmrRefresh, which starts this Windows Forms timer.
                    isFullSearch = false;
                    tmrRefresh.Enabled = true;
                }
                else if (code == 10202) // Connected 
                {
                    imgButtonUseDialup.Enabled = false;
                    imgButtonMore.Enabled = true;
                    if (dgNetworks.Rows.Count > 0)
                    {
                        // setBestConnection and the VPN control update run before the row status
                        // cells are rewritten.
                        setBestConnection();
                        EnableDisableVPNControls();
                        if (networkType.Equals(NetworkType.WLAN))
                        {
                            try
                            {
                                // The MAC is extracted the same way as in the limited-connectivity
                                // branch; a message without a well-formed "<<...>>" pair throws
                                // into the inner catch, and the rows stay unchanged.
                                string tempMAC = message.Substring(message.IndexOf("<<") + 2, (message.IndexOf(">>") - (message.IndexOf("<<") + 2)));
                                GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Event messages MAC " + tempMAC, "CyreZo");
                                for (int rowCount = 0; rowCount < dgNetworks.Rows.Count; rowCount++)
                                {
                                    UltraGridRow tempRowTemp = dgNetworks.Rows[rowCount];
                                    if ((NetworkType)tempRowTemp.Cells["NetworkType"].OriginalValue == NetworkType.WLAN)
                                    {
                                        WLANNetwork tempWLANNetworkTemp = (WLANNetwork)tempRowTemp.Cells["NetworkRef"].OriginalValue;
                                        // An exact comparison is used: a MAC with surrounding
                                        // spaces on either side will not match, so that row falls
                                        // through to the Idle check.
                                        if (tempWLANNetworkTemp.MACAddress == tempMAC)
                                        {
                                            GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "WLAN Connected with " + tempWLANNetworkTemp.SSID + " and current MAC-address " + tempWLANNetworkTemp.MACAddress, "CyreZo");
                                            tempRowTemp.Cells["Connected"].Value = GUIFuncLib.ActiveSkin.IMAGES_CONNECTED_TEXT;
                                            tempRowTemp.Cells["IsConnected"].Value = "Connected";
                                            tempRowTemp.Cells["Connected"].Refresh();
                                            tempRowTemp.Cells["IsConnected"].Refresh();
                                        }
                                        else if ((tempRowTemp.Cells["IsConnected"].Value).ToString() != "Idle")
                                        {
                                            GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "WLAN changing to Idle while connecting Changed ssid is " + tempWLANNetworkTemp.SSID + " and Idle MAC-address " + tempWLANNetworkTemp.MACAddress, "CyreZo");
                                            tempRowTemp.Cells["Connected"].Value = GUIFuncLib.ActiveSkin.IMAGES_IDLE;
                                            tempRowTemp.Cells["IsConnected"].Value = "Idle";
                                            tempRowTemp.Cells["Connected"].Refresh();
                                            tempRowTemp.Cells["IsConnected"].Refresh();
                                        }
                                    }
                                }
                            }
                            catch (System.Exception exp)
                            {
                                GUIFuncLib.ActiveBugsHandler.Log(exp, false);
                            }
                        }
                        else // This is done when selection of network is changed nd the connected network is not wlan
                        {
                            try
                            {
                                // For a non-WLAN connection, the row at m_intRowIndex is marked
                                // Connected, but only if it currently reads Idle. An index past
                                // the grid's end throws, and the inner catch logs it.
                                UltraGridRow tempRowTemp = dgNetworks.Rows[m_intRowIndex];
                                string current = tempRowTemp.Cells["IsConnected"].Text.Trim();
                                if (current == "Idle")
                                {
                                    tempRowTemp.Cells["Connected"].Value = GUIFuncLib.ActiveSkin.IMAGES_CONNECTED_TEXT;
                                    tempRowTemp.Cells["IsConnected"].Value = "Connected";
                                    tempRowTemp.Cells["Connected"].Refresh();
                                    tempRowTemp.Cells["IsConnected"].Refresh();
                                }
                            }
                            catch (System.Exception exp)
                            {
                                GUIFuncLib.ActiveBugsHandler.Log(exp, false);
                            }
                        }
                    }
                    setConnectButtonState(imgButtonConnectNetwork, 1, ZMConnectState.Connected);
                    GUIContext.Instance.MainForm.indicatorTicker.Caption = GUIContext.ActiveLang.getString(Common.ConnectivityOptionAfterConnection);
                    // A dial-up connection re-enables the grid and buttons; Use Dialup stays off
                    // because the connected network is dial-up.
                    if (networkType.Equals(NetworkType.DIALUP))
                        EnableNetworksForDialup();

                    isFullSearch = false;
                    tmrRefresh.Enabled = true;
                    
                }
                else if (code == 10204) // Disconnected
                {
                    imgButtonUseDialup.Enabled = true;
                    imgButtonMore.Enabled = false;
                    if (dgNetworks.Rows.Count > 0)
                    {
                        // On disconnect, every row not already Idle is reset, whatever its network
                        // type.
                        for (int rowCount = 0; rowCount < dgNetworks.Rows.Count; rowCount++)
                        {
                            UltraGridRow tempRowTemp = dgNetworks.Rows[rowCount];
                            string current = tempRowTemp.Cells["IsConnected"].Text;
                            if (current != "Idle")
                            {
                                tempRowTemp.Cells["Connected"].Value = GUIFuncLib.ActiveSkin.IMAGES_IDLE;
                                tempRowTemp.Cells["IsConnected"].Value = "Idle";
                                tempRowTemp.Cells["Connected"].Refresh();
                                tempRowTemp.Cells["IsConnected"].Refresh();
                            }
                        }
                        // The grid-fill status message is shown only when the grid has rows.
                        GUIContext.Instance.MainForm.StatusMesaages = GUIContext.ActiveLang.getString(Common.ConnectivityOptionGridFill);
                    }
                    setConnectButtonState(imgButtonConnectNetwork, 1, ZMConnectState.NotConnected);

                    // Re-enables the grid and buttons after the connect button has been set to not
                    // connected.
                    EnableNetworksForDialup();

                    isFullSearch = false;
                    tmrRefresh.Enabled = true;
                    tmrRefresh.Start();
                }
                else if (code == 10203) // DisConnect Failed
                {
                    // A failed disconnect leaves the refresh timer and isFullSearch untouched;
                    // only a WLAN failure re-enables the grid and buttons.
                    imgButtonMore.Enabled = false;
                    GUIContext.Instance.MainForm.indicatorTicker.Caption = GUIContext.ActiveLang.getString(Common.ConnectivityOptionGridFill);
                    if (networkType.Equals(NetworkType.WLAN))
                        EnableNetworksForDialup();
                }
            }
            catch (System.Exception excep)
            {
                GUIFuncLib.ActiveBugsHandler.Log(excep, "CyreZo");
            }
            finally
            {
                // Scanning resumes after every call, including unhandled codes and caught
                // exceptions.
                GUIContext.NetworkHandler.ResumeScanning();
            }
        }
        #endregion    // Public methods

        #endregion  // Methods
    }
}
