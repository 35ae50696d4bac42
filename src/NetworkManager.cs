/*
 * Keeps a table of the connections that can currently be reached and pushes it to the main form's
 * connectivity view: LAN, WLAN, GPRS or EDGE, UMTS, CDMA and dial-up. A System.Timers.Timer calls
 * OnScanEvent on a worker thread. OnScanEvent copies the main form's latest scan results into
 * static fields and marshals fillNetworkTable onto the form thread. fillNetworkTable clears the
 * table, runs the row builders that apply to the current LAN and dial-up state, repaints the view
 * when a transport differs from what was last shown, and counts empty or weak passes to raise
 * support tips. The row builders look up matching profile files and pick skin images through the
 * image helpers, while StopScanning, ResumeScanning and StartScanning pause the timer around
 * dialogs and wizards and restart it.
 */
namespace CyreZo
{
	#region Namespace(s)
	using System;
	using System.IO;
	using System.Collections;
	using System.Data;
	using System.Drawing;
	using System.Threading;
	using System.Timers;
	using System.Globalization;
	using System.Windows.Forms;
	#endregion

    /// <summary>
    /// Most of the scan state is static while the instance is a singleton, so the static and
    /// instance fields together describe one scanner; the private constructor leaves the static
    /// constructor as the only place an instance is made.
    /// </summary>
    public class NetworkManager : IDisposable
	{				
		#region member variables
		/// <summary>
		/// Consecutive passes that end with zero rows, while the view exists, before the no-network
		/// tip is requested; at the 3000 ms default interval, seven passes take about 21 seconds.
		/// </summary>
		private const int MAX_NONETWORK_TRY = 7;
		/// <summary>
		/// Consecutive passes that have rows but no network at SignalStrengthType.Strongest or
		/// above before the low-signal tip is requested.
		/// </summary>
		private const int MAX_LOWSIGNEL_TRY = 2;
		private const int MAX_LAN_EVENT_TRY = 7;
        /// <summary>
        /// Backing table for the connectivity view. It is cleared and refilled on every pass and
        /// handed out by reference from GetCurrentNetworkTable, so holders of it see later rebuilds
        /// in the same object.
        /// </summary>
        private DataTable m_dtNetworks;        
        /// <summary>
        /// Bookmarked dial-up profiles last loaded by OnBookMarkedNetworks.
        /// </summary>
        private ArrayList m_arrProfilesNetwork;
		
		/// <summary>
		/// Set true before the wireless and cellular builders run. Any builder that meets a network
		/// at Strongest or above clears it, so it stays true only when no such network was seen in
		/// that pass.
		/// </summary>
		private bool m_isAllSignalStrengthVeryLow = false;
		/// <summary>
		/// True after a low-signal tip has been shown. It keeps the low-signal counter at zero
		/// until a builder sees a network at Strongest or above and clears it, so only one such tip
		/// is shown per weak-signal period.
		/// </summary>
		private bool m_isOnSignalStrengthRedirect = false;
		/// <summary>
		/// Latest LAN status copied from the main form. m_lanCurrNet holds the value last pushed to
		/// the view, and each scan/Curr pair below follows the same pattern for its own transport.
		/// </summary>
		private static LANStatus m_lanNet;
		private static LANStatus m_lanCurrNet;
		private static Network m_gprsNet;
		private static Network m_edgeNet;
		private static Network m_umtsNet;
		private static Network m_cdmaNet;
		private static Network m_gprsCurrNet;
		private static Network m_edgeCurrNet;
		private static Network m_umtsCurrNet;
		private static Network m_cdmaCurrNet;
		/// <summary>
		/// Scanned access points. These are compared with m_wlanCurrNet through objWLANComparer
		/// rather than by !=.
		/// </summary>
		private static Network [] m_wlanNet;
		private static Network [] m_wlanCurrNet;
		/// <summary>
		/// Dial-up networks returned by the dial wizard. While this is non-null and the LAN is
		/// disconnected, fillNetworkTable shows only dial-up rows in place of wireless and cellular
		/// ones.
		/// </summary>
		private static Network [] m_locDialupNet;
		private static Network [] m_locCurrDialupNet;
		/// <summary>
		/// Networks returned by the LAN wizard in OnBroadBandLANEvent. Each row builder that finds
		/// data, and the LAN path of fillNetworkTable, set this and its Curr partner back to null.
		/// </summary>
		private static Network [] m_locBroadNet;
		private static Network [] m_locCurrBroadNet;
		/// <summary>
		/// GPRS signal strength last pushed to the view, so a change in strength alone can trigger
		/// a repaint.
		/// </summary>
		private SignalStrengthType m_cellulerRssi = SignalStrengthType.Unknown;
		/// <summary>
		/// Timer period in milliseconds. ScanInterval changes it, but the timer only takes the new
		/// value in StartScanning or ResumeScanning.
		/// </summary>
		private static int m_scanInterval = 3000;
		/// <summary>
		/// Consecutive-pass counters for the support tips. They are reset by refreshCounterFlags,
		/// StartScanning, ResumeScanning, OnCancelSupport and whenever the view is absent.
		/// </summary>
		private static int m_CountNoNetwork;
		private static int m_CountLowSignel;
		private static int m_CountBroadBand;
		/// <summary>
		/// The single instance, built once by the static constructor and exposed through Instance.
		/// </summary>
		private static readonly NetworkManager instance;
		/// <summary>
		/// True while a support tip or the LAN wizard is in progress; both tip methods do nothing
		/// while it is set. OnCancelSupport and the finally block of OnBroadBandLANEvent clear it.
		/// </summary>
		private bool m_isSupportDialogOccure = false;
		/// <summary>
		/// Makes OnBroadBandLANEvent ignore a second call while its wizard is still open.
		/// </summary>
		private bool m_isBroadBandLANEventOccure = false;
		private bool m_isLANAutoOccure = false;
		/// <summary>
		/// Transport whose bookmarked profiles are on display. OnBookMarkedNetworks sets it to
		/// DIALUP, and the row builders set it back to None whenever their transport has scan data,
		/// so it lasts until the next pass that finds networks.
		/// </summary>
		private NetworkType m_currentBookMarkNetwork = NetworkType.None;
		/// <summary>
		/// Data set returned by the plugin in GetUniqueGISAccessPoint.
		/// </summary>
		private DataSet m_dsGISAccessPoint = null;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, not the form thread, which
        /// is why OnScanEvent marshals the table work through Invoke.
        /// </summary>
        private System.Timers.Timer tmrNetworkScan;
		/// <summary>
		/// Built with the property names SSID, SignalStrength, MACAddress and IsSecured.
		/// fillNetworkTable uses it to decide whether the scanned access points differ from those
		/// last shown.
		/// </summary>
		private ObjectComparer objWLANComparer;
        private bool bb = false;
        #endregion
		
		#region member functions
		/// <summary>
		/// Runs once before Instance is first read, so every caller shares one scanner, one table
		/// and one timer.
		/// </summary>
		static NetworkManager()
		{
			instance = new NetworkManager();
		}

        /// <summary>
        /// Builds the table and the timer but does not start the timer; scanning begins only when
        /// StartScanning or ResumeScanning is called.
        /// </summary>
        private NetworkManager()
        {
			string[] strarrComparables = new string[]{"SSID","SignalStrength","MACAddress","IsSecured"}; 
			objWLANComparer = new ObjectComparer(strarrComparables,new bool[]{true});
			
			m_CountNoNetwork = 0; 
			m_CountLowSignel = 0; 
			m_CountBroadBand = 0;
			m_locDialupNet = null;			
			m_locCurrDialupNet = null;			
			m_locBroadNet = null;			
			m_locCurrBroadNet = null;
			m_lanCurrNet =  LANStatus.Disconnected;
			m_wlanCurrNet = null;
			m_gprsCurrNet = null;
			m_edgeCurrNet = null;
			m_umtsCurrNet = null;
			m_cdmaCurrNet = null;			
			m_locCurrBroadNet = null;			
			m_currentBookMarkNetwork = NetworkType.None;

            // The table must exist before the first timer tick, because fillNetworkTable calls
            // Clear on it without a null check.
            createNetworkTable();
            tmrNetworkScan = new System.Timers.Timer(m_scanInterval);
			m_currentBookMarkNetwork =  NetworkType.None;
            // Elapsed is hooked last. AutoReset keeps its default of true, so once started the
            // timer fires again after every interval until it is stopped.
            tmrNetworkScan.Elapsed += new ElapsedEventHandler(OnScanEvent);
        }

        /// <summary>
        /// Defines the thirteen columns every row builder fills. If adding a column throws, the
        /// error is logged and the table keeps only the columns added so far, so later row writes
        /// to missing columns fail inside each builder's own catch.
        /// </summary>
        private void createNetworkTable()
        {
			try
			{
				m_dtNetworks = new DataTable("Networks");
                // The invariant culture makes the table's string comparisons and sorting
                // independent of the user's locale.
                m_dtNetworks.Locale = System.Globalization.CultureInfo .InvariantCulture ;
				// The row builders address every column by these exact names, so a rename here has
				// to be repeated in each builder; the image columns hold skin images, not codes.
				m_dtNetworks.Columns.Add(new DataColumn("Transport",typeof(System.Drawing.Image)));	
				m_dtNetworks.Columns.Add(new DataColumn("Secured",typeof(System.Drawing.Image)));	
				m_dtNetworks.Columns.Add(new DataColumn("RSSI",typeof(System.Drawing.Image)));	
				m_dtNetworks.Columns.Add(new DataColumn("IsBookMarked",typeof(System.Drawing.Image)));	
				m_dtNetworks.Columns.Add(new DataColumn("IsConnected",typeof(string)));	
				m_dtNetworks.Columns.Add(new DataColumn("Connected",typeof(System.Drawing.Image)));	
				m_dtNetworks.Columns.Add(new DataColumn("NetworkName",typeof(string)));	
				m_dtNetworks.Columns.Add(new DataColumn("ServiceProvider",typeof(string)));	
				m_dtNetworks.Columns.Add(new DataColumn("ProfileType",typeof(ProfileType)));
				m_dtNetworks.Columns.Add(new DataColumn("ProfileLocation",typeof(string)));
				// NetworkRef stores the Network object behind each row so it can be read back from
				// the table; NetworkType and Priority sit beside it as plain values.
				m_dtNetworks.Columns.Add(new DataColumn("NetworkRef",typeof(Network)));
				m_dtNetworks.Columns.Add(new DataColumn("NetworkType",typeof(NetworkType)));	
				m_dtNetworks.Columns.Add(new DataColumn("Priority",typeof(int)));	
			}
			catch(System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx,false);
			}
			finally
			{                
			}
        }

		/// <summary>
		/// Adds the single LAN row when the LAN is connected. Other LAN states add nothing, and any
		/// failure is logged without adding a row.
		/// </summary>
		private void createLANrow()
		{
			DataRow drwNetRecord = null;
			try
			{
                Network ntwType = null;

                // Only the Connected status builds a row here.
                if (m_lanNet == LANStatus.Connected)
                {
                    m_currentBookMarkNetwork = NetworkType.None; //not opreational while LAN is scanning. 
                    m_locBroadNet = null;
                    m_locCurrBroadNet = null;

                    drwNetRecord = m_dtNetworks.NewRow();
                    drwNetRecord["Transport"] = onTransportImagePaint(NetworkType.LAN);
                    drwNetRecord["Secured"] = onSecuredImagePaint(false);
                    // Passing -1 makes onRssiImagePaint return the empty image, since a wired link
                    // has no signal bar.
                    drwNetRecord["RSSI"] = onRssiImagePaint(-1);
                    drwNetRecord["IsBookMarked"] = onBookMarkImagePaint(false);
                    drwNetRecord["NetworkName"] = "LAN";
                    drwNetRecord["IsConnected"] = "Connected";
                    drwNetRecord["Connected"] = onConnectImagePaint(true);


                    // The provider column gets a fixed name only when the main form's campus flag
                    // is set and neither a VPN nor the form's own dial-up is connected; otherwise
                    // it stays empty.
                    if (GUIContext.Instance.MainForm.IsIntelCampus && !GUIContext.Instance.MainForm.IsVPNConnected && !GUIContext.Instance.MainForm.IsMauiDialUpConnected)
                        drwNetRecord["ServiceProvider"] = "Intel";
                    else
                        drwNetRecord["ServiceProvider"] = "";
					drwNetRecord["ProfileType"] = ProfileType.Normal;
					drwNetRecord["ProfileLocation"] = "";
					// A fresh LANNetwork in the Closed state is created on every pass, so
					// NetworkRef for LAN never points at the object from an earlier pass.
					ntwType = new LANNetwork();
					ntwType.TypeOfNetwork = NetworkType.LAN;
					ntwType.VolumeUnit = "Packets";
					ntwType.State = NetworkStateType.Closed;
					drwNetRecord["NetworkRef"] = ntwType;

					drwNetRecord["NetworkType"] = NetworkType.LAN;
					// LAN and dial-up rows both use priority 1, the smallest value any builder
					// writes.
					drwNetRecord["Priority"] = 1; //LAN Always Top
					m_dtNetworks.Rows.Add(drwNetRecord);
    				GUIFuncLib.ActiveBugsHandler.Log(LogInfoLevel .Info ,"LAN Network found.", "CyreZo");
                }
				else if (m_lanNet == LANStatus.Connected)
				{
					m_currentBookMarkNetwork = NetworkType.None; //not opreational while LAN is scanning. 
                    m_locBroadNet = null;
                    m_locCurrBroadNet = null;
					drwNetRecord = m_dtNetworks.NewRow();
					drwNetRecord["Transport"] = onTransportImagePaint(NetworkType.LAN);
					drwNetRecord["Secured"] = onSecuredImagePaint(false);
					drwNetRecord["RSSI"] = onRssiImagePaint(-1);
					drwNetRecord["IsBookMarked"] = onBookMarkImagePaint(false);
					drwNetRecord["NetworkName"] = "LAN";

					drwNetRecord["IsConnected"] = "Idle";

					drwNetRecord["Connected"] = onConnectImagePaint(false);
					drwNetRecord["ServiceProvider"] = "";
					drwNetRecord["ProfileType"] = ProfileType.Normal;
					drwNetRecord["ProfileLocation"] = "";
					ntwType = new LANNetwork();
					ntwType.TypeOfNetwork = NetworkType.LAN;
					ntwType.VolumeUnit = "Packets";
					ntwType.State = NetworkStateType.Closed;
					drwNetRecord["NetworkRef"] = ntwType;

					drwNetRecord["NetworkType"] = NetworkType.LAN;
					drwNetRecord["Priority"] = 1; //LAN Always Top
					m_dtNetworks.Rows.Add(drwNetRecord);
					GUIFuncLib.ActiveBugsHandler.Log(LogInfoLevel .Info, "LAN Network found.", "CyreZo");
				}
			}
			catch (System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx,false);
			}
			finally
			{
			}
		}

		/// <summary>
		/// Adds one row per scanned access point, subject to the hidden-SSID preference. Each row
		/// is marked by comparing its MAC address with the network the WLAN plugin has selected.
		/// Any exception, including one from a missing plugin, is logged and ends the loop with the
		/// rows built so far.
		/// </summary>
		private void createWLANrows()
		{ 
			int intNetCounter = 0;
			string strMacAddr = null, strConnectedMacAddress = null;
			string strServiceProvider = string.Empty;
            ProfileType profType = ProfileType.None;
            string strProfileLoc = string.Empty;
			DataRow drwNetRecord = null; 
			Network ntwType = null; 
			WLANNetwork ntwrApn = null;
			bool hiddenSsidPresentOrNot = false;
			try
			{
				hiddenSsidPresentOrNot = false;
				if(m_wlanNet != null)
				{
					// Any scanned access-point list, even an empty one, ends bookmark display and
					// drops the LAN wizard results.
					m_currentBookMarkNetwork = NetworkType.None; //not opreational while LAN is scanning. 					
					m_locBroadNet = null;
                    m_locCurrBroadNet = null;
					if ( m_wlanNet.Length > 0)
					{
						strMacAddr = string.Empty;
						strConnectedMacAddress = string.Empty;
						// The WLAN plugin's Selected network decides which row is marked.
						// strMacAddr stays empty when nothing is selected, and
						// strConnectedMacAddress stays empty when the selection is neither
						// Connected nor Associated.
						ntwType = ((INetworkSelection)GUIFuncLib.GetActivePlugin(NetworkType.WLAN)).Selected;
						if(ntwType != null)
						{
							strMacAddr = ((WLANNetwork)ntwType).MACAddress;
							if(NetworkStateType.Connected ==  ntwType.State)
								strConnectedMacAddress = "Connected";
							else if(NetworkStateType.Associated ==  ntwType.State)
								strConnectedMacAddress = "Associated";
						}
						for(intNetCounter = 0;intNetCounter < m_wlanNet.Length;intNetCounter++)
						{
							// Every element of m_wlanNet is treated as a WLANNetwork; an element
							// of another type throws and ends the loop through the outer catch.
							ntwrApn = (WLANNetwork)m_wlanNet[intNetCounter];
							// With the preference off, access points with an empty SSID get no
							// row.
							if(GUIContext.DataHandler .ZMPreferences.MelsatiaPreferences .ShowNonBroadCastWiFi == false && ntwrApn.SSID == "")
							{
								continue;
							}
							// With the preference on, only the first empty-SSID access point gets
							// a row, because hiddenSsidPresentOrNot is set once that row is built.
							// Example: SSIDs "", "Office", "" give two rows, the first hidden one
							// and Office.
							if(GUIContext.DataHandler .ZMPreferences .MelsatiaPreferences .ShowNonBroadCastWiFi == true && ntwrApn.SSID == "" && hiddenSsidPresentOrNot != false)
							{
								continue;
							}							

							drwNetRecord = m_dtNetworks.NewRow();

							drwNetRecord["Transport"] = onTransportImagePaint(NetworkType.WLAN);
							drwNetRecord["Secured"] = onSecuredImagePaint(ntwrApn.IsSecured);

							// A single access point at Strongest or above is enough to cancel the
							// low-signal condition for the whole pass and to allow another
							// low-signal tip later.
							if(ntwrApn.SignalStrength >= SignalStrengthType.Strongest && m_isAllSignalStrengthVeryLow == true)
							{
								m_isAllSignalStrengthVeryLow = false;
								m_isOnSignalStrengthRedirect = false;
							}

							// The enum's numeric value selects the bar image; onRssiImagePaint
							// maps values above 5 to the zero-bar image.
							drwNetRecord["RSSI"] = onRssiImagePaint((int) ntwrApn.SignalStrength);
							drwNetRecord["IsBookMarked"] = onBookMarkImagePaint(false);
							drwNetRecord["NetworkName"] = ntwrApn.SSID;

                            if (ntwrApn.SSID != "")
                            {
                                bool strPiggybackMapperFlag = false;
                                    // Looks the SSID up in the PreDefined and then the UserDefined
                                    // WLAN profile folders. With no match, provider and location
                                    // come back empty and the type comes back None.
                                    getWlanProfileDetails(ntwrApn.SSID, out strServiceProvider, out profType, out strProfileLoc);
                                    if (strPiggybackMapperFlag && strServiceProvider.ToUpper() != "IPASS")
                                    {
                                        profType = ProfileType.None;
                                        strProfileLoc = "";
                                        strServiceProvider = "iPass";
                                        if (ntwrApn.Extension != null)
                                            ((NetworkExtension1)ntwrApn.Extension).ServiceProvider = strServiceProvider;
                                        else
                                        {
                                            ntwrApn.Extension = new NetworkExtension1();
                                            ((NetworkExtension1)ntwrApn.Extension).ServiceProvider = strServiceProvider;
                                        }
                                    }
                            }
                            else
                            {
                                // Hidden networks skip the profile lookup, since an empty SSID
                                // cannot identify a profile.
                                profType = ProfileType.None;
                                strProfileLoc = "";
                                strServiceProvider = "";
                                hiddenSsidPresentOrNot = true;
                            }
							drwNetRecord["ServiceProvider"] = strServiceProvider;
							drwNetRecord["ProfileType"] = profType;
							drwNetRecord["ProfileLocation"] = strProfileLoc;
							// A row is marked only when its MAC equals the selected network's MAC
							// and is non-empty, so with no selection no row matches. A matched
							// Connected state shows image 3; any other matched state shows image 4
							// and copies the state text, which is "Associated" or empty.
							if(strMacAddr == ntwrApn.MACAddress && ntwrApn .MACAddress !="" )
								if(strConnectedMacAddress == "Connected")
								{
									GUIContext.AppBugsHandler.Log(LogInfoLevel.Info , "Network Manger Connected SSID > " + ntwrApn.SSID + " Connected MAC > " + ntwrApn.MACAddress, "CyreZo");
									drwNetRecord["Connected"] = onConnectImagePaint(3);//"Connected";
									drwNetRecord["IsConnected"] = strConnectedMacAddress;
								}
								else
								{
									GUIContext.AppBugsHandler.Log(LogInfoLevel.Info , "Network Manger Connecting SSID > " + ntwrApn.SSID + " Connecting MAC > " + ntwrApn.MACAddress, "CyreZo");
									drwNetRecord["Connected"] = onConnectImagePaint(4);
                                    drwNetRecord["IsConnected"] = strConnectedMacAddress;
								}
							else
							{
								drwNetRecord["Connected"] = onConnectImagePaint(1);
								drwNetRecord["IsConnected"] = "Idle";
							}
							drwNetRecord["NetworkRef"] = ntwrApn;

							drwNetRecord["NetworkType"] = NetworkType.WLAN;
							// WLAN rows carry priority 5, the largest value any builder writes.
							drwNetRecord["Priority"] = 5;									
							m_dtNetworks.Rows.Add(drwNetRecord);
						}
					}
				}

			}
			catch (System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx,false);
			}
			finally
			{                
			}
		}

		/// <summary>
		/// Adds at most one cellular row for GPRS or EDGE, named through the MNC/MCC mapper and
		/// marked Connected when the plugin's selected network maps to the same name.
		/// </summary>
		private void createGen25row()
		{ 
			DataRow drwNetRecord = null; 
			Gen25Network gen25Ntw; 
			string strNetName;
			DevicePlugin dpg;
			string strCurrNetName,strServiceProvider;
            ProfileType profType = ProfileType.None;
			string strProfileLoc = string.Empty;
			try
			{
				// GPRS is used when present, EDGE otherwise, so both being scanned still gives one
				// row.
				if(m_gprsNet != null || m_edgeNet != null)
				{   // Invoke Connectivity Options from MDI
					if(GUIContext .Instance .MainForm .ConnectivityOptions !=null)
						GUIContext .Instance .MainForm .ConnectivityOptions .ChangeGridLayout(false);
					
					m_locBroadNet = null;					
					m_locCurrBroadNet = null;
					m_currentBookMarkNetwork = NetworkType.None;
					if(m_gprsNet != null)
						gen25Ntw = (Gen25Network)m_gprsNet;
					else
						gen25Ntw = (Gen25Network)m_edgeNet;

					// The mapper's display name loses its spaces and then every character other
					// than word characters, dots, @ and hyphens. For example, "My Net (2)" becomes
					// "MyNet2".
					strNetName = GUIFuncLib.DataHandler .MNCMCCMapper .GetNetworkName(gen25Ntw.Name , true).Replace(" ","");
					strNetName = System.Text.RegularExpressions.Regex.Replace(strNetName,@"[^\w\.@-]","")
						.Trim();

					drwNetRecord = m_dtNetworks.NewRow();
					drwNetRecord["Transport"] = onTransportImagePaint(gen25Ntw.TypeOfNetwork);
					drwNetRecord["Secured"] = onSecuredImagePaint(false);
  
					if(gen25Ntw.SignalStrength >= SignalStrengthType.Strongest  && m_isAllSignalStrengthVeryLow == true)
					{
						m_isAllSignalStrengthVeryLow = false;
						m_isOnSignalStrengthRedirect = false;
					}

					drwNetRecord["RSSI"] = onRssiImagePaint((int) gen25Ntw.SignalStrength);
					drwNetRecord["IsBookMarked"] = onBookMarkImagePaint(false);
					drwNetRecord["NetworkName"] = strNetName;
					// The standard profile for this transport supplies the provider, profile type
					// and file path for the row.
					getGen25Profile(gen25Ntw.TypeOfNetwork, out strServiceProvider, out profType, out strProfileLoc);
					drwNetRecord["ServiceProvider"] = strServiceProvider;
					drwNetRecord["ProfileType"] = profType;
					drwNetRecord["ProfileLocation"] = strProfileLoc;

					drwNetRecord["NetworkRef"] = gen25Ntw;

					drwNetRecord["NetworkType"] = gen25Ntw.TypeOfNetwork;
					// GPRS and EDGE rows carry priority 4.
					drwNetRecord["Priority"] = 4; 

					strCurrNetName = string.Empty;
					// The row is marked Connected only if the form's connected network is GPRS or
					// EDGE and the plugin's selected network maps to the same non-empty name.
					if((GUIContext .Instance .MainForm .ConnectedNetwork == NetworkType .GPRS || 
						GUIContext .Instance .MainForm .ConnectedNetwork == NetworkType .EDGE) )
					{                   
						dpg = GUIFuncLib.GetActivePlugin(gen25Ntw.TypeOfNetwork);
						if(dpg != null)
						{
							strCurrNetName = GUIFuncLib.DataHandler .MNCMCCMapper .GetNetworkName(((Gen25Network)((INetworkSelection)dpg).Selected).Name , true);
							// Both compared names come straight from the mapper without the
							// stripping above, so the compared name can differ from the one shown
							// in the row.
							strNetName = GUIFuncLib.DataHandler .MNCMCCMapper .GetNetworkName(gen25Ntw.Name , true);
							if(strCurrNetName != "" && strCurrNetName == strNetName)
							{
								drwNetRecord["Connected"] = onConnectImagePaint(true);
								drwNetRecord["IsConnected"] = "Connected";
							}
							else
							{
								drwNetRecord["Connected"] = onConnectImagePaint(false);
								drwNetRecord["IsConnected"] = "Idle";
							}
						}
						else
						{
							drwNetRecord["Connected"] = onConnectImagePaint(false);
							drwNetRecord["IsConnected"] = "Idle";
						}
					}
					else
					{
						drwNetRecord["Connected"] = onConnectImagePaint(false);
						drwNetRecord["IsConnected"] = "Idle";
					}                      
					m_dtNetworks.Rows.Add(drwNetRecord);
   					GUIFuncLib.ActiveBugsHandler.Log(LogInfoLevel .Info, gen25Ntw.TypeOfNetwork.ToString() +" Network found.", "CyreZo");
				}
			}
			catch (System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx,false);
			}
			finally
			{
			}
		}

		/// <summary>
		/// Adds at most one UMTS row, built the same way as the GPRS/EDGE row but with the Gen3
		/// profile lookup and its own connected test.
		/// </summary>
		private void createGen3row()
		{
			DataRow drwNetRecord=null; 
			Gen3Network gen3Ntw=null; 
			string strNetName;
			DevicePlugin dpg;
			string strCurrNetName,strServiceProvider;
            ProfileType profType = ProfileType.None;
            string strProfileLoc = string.Empty;
			try
			{
				if(m_umtsNet != null)
				{   // Invoke Connectivity Options from MDI
					if(GUIContext .Instance .MainForm .ConnectivityOptions !=null)
						GUIContext .Instance .MainForm .ConnectivityOptions .ShowBookMarkedRecord(false);
					
					m_locBroadNet = null;					
					m_locCurrBroadNet = null;
					m_currentBookMarkNetwork = NetworkType.None;

					if(m_gprsNet != null) 
						gen3Ntw = (Gen3Network) m_umtsNet;
					else
						gen3Ntw = (Gen3Network) m_umtsNet;

					// The name is not stripped of spaces or symbols here, unlike the GPRS/EDGE
					// row.
					strNetName =  GUIFuncLib.DataHandler .MNCMCCMapper .GetNetworkName(((Gen25Network)gen3Ntw).Name , true);

					drwNetRecord = m_dtNetworks.NewRow();
					drwNetRecord["Transport"] = onTransportImagePaint(gen3Ntw.TypeOfNetwork);
					drwNetRecord["Secured"] = onSecuredImagePaint(false);

					if(((Gen25Network)gen3Ntw).SignalStrength >= SignalStrengthType.Strongest && m_isAllSignalStrengthVeryLow == true)
					{
						m_isAllSignalStrengthVeryLow = false;
						m_isOnSignalStrengthRedirect = false;
					}

					drwNetRecord["RSSI"] = onRssiImagePaint((int) ((Gen25Network)gen3Ntw).SignalStrength);
					drwNetRecord["IsBookMarked"] = onBookMarkImagePaint(false);
					drwNetRecord["NetworkName"] = strNetName;
					// Looks up the standard UMTS profile and loads it as a Gen3NetworkProfile.
					getGen3Profile(gen3Ntw.TypeOfNetwork, out strServiceProvider, out profType, out strProfileLoc);
					drwNetRecord["ServiceProvider"] = strServiceProvider;
					drwNetRecord["ProfileType"] = profType;
					drwNetRecord["ProfileLocation"] = strProfileLoc;

					drwNetRecord["NetworkRef"] = gen3Ntw;
					drwNetRecord["NetworkType"] = gen3Ntw.TypeOfNetwork;
					// UMTS rows carry priority 2.
					drwNetRecord["Priority"] = 2; 


					strCurrNetName = string.Empty;
					// Marked Connected only while the form reports UMTS as the connected network
					// and the selected network's mapped name is non-empty and equal to this one's.
					if(GUIContext .Instance .MainForm .ConnectedNetwork == NetworkType .UMTS )
					{                   
						dpg = GUIFuncLib.GetActivePlugin(gen3Ntw.TypeOfNetwork);
						if(dpg != null)
						{
							strCurrNetName = GUIFuncLib.DataHandler .MNCMCCMapper .GetNetworkName(((Gen25Network)((INetworkSelection)dpg).Selected).Name , true);
							strNetName = GUIFuncLib.DataHandler .MNCMCCMapper .GetNetworkName(((Gen25Network)gen3Ntw).Name, true);
							if(strCurrNetName != "" && strCurrNetName == strNetName)
							{
								drwNetRecord["Connected"] = onConnectImagePaint(true);
								drwNetRecord["IsConnected"] = "Connected";
							}
							else
							{
								drwNetRecord["Connected"] = onConnectImagePaint(false);
								drwNetRecord["IsConnected"] = "Idle";
							}
						}
						else
						{
							drwNetRecord["Connected"] = onConnectImagePaint(false);
							drwNetRecord["IsConnected"] = "Idle";
						}
					}
					else
					{
						drwNetRecord["Connected"] = onConnectImagePaint(false);
						drwNetRecord["IsConnected"] = "Idle";
					}                      
					m_dtNetworks.Rows.Add(drwNetRecord);
   					GUIFuncLib.ActiveBugsHandler.Log(LogInfoLevel .Info, gen3Ntw.TypeOfNetwork.ToString() +" Network found.", "CyreZo");
				}
			}
			catch (System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx,false);
			}
			finally
			{
			}
		}

		/// <summary>
		/// Adds at most one CDMA row. The row skips the profile lookup, so its provider is empty
		/// and its profile type is Normal.
		/// </summary>
		private void createCDMArow()
		{
			DataRow drwNetRecord=null; 
			Gen3Network cdmaNet=null; 
			string strNetName;
			DevicePlugin dpg;
			string strCurrNetName;
			try
			{
				if(m_cdmaNet != null)
				{   // Invoke Connectivity Options from MDI
					if(GUIContext .Instance .MainForm .ConnectivityOptions !=null)
						GUIContext .Instance .MainForm .ConnectivityOptions .ShowBookMarkedRecord(false);
					
					m_locBroadNet = null;					
					m_locCurrBroadNet = null;
					m_currentBookMarkNetwork = NetworkType.None;
					cdmaNet = (Gen3Network)m_cdmaNet;
					strNetName = GUIFuncLib .DataHandler .MNCMCCMapper .GetNetworkName(((Gen25Network)cdmaNet).Name , true);

					drwNetRecord = m_dtNetworks.NewRow();
					drwNetRecord["Transport"] = onTransportImagePaint(cdmaNet.TypeOfNetwork);
					drwNetRecord["Secured"] = onSecuredImagePaint(false);

					if(((Gen3Network)cdmaNet).SignalStrength >= SignalStrengthType.Strongest  && m_isAllSignalStrengthVeryLow == true)
					{
						m_isAllSignalStrengthVeryLow = false;
						m_isOnSignalStrengthRedirect = false;
					}

					drwNetRecord["RSSI"] = onRssiImagePaint((int)((Gen3Network)cdmaNet).SignalStrength);
					drwNetRecord["IsBookMarked"] = onBookMarkImagePaint(false);
					drwNetRecord["NetworkName"] = strNetName;
					drwNetRecord["ServiceProvider"] = "";
					drwNetRecord["ProfileType"] = ProfileType.Normal;
					drwNetRecord["ProfileLocation"] = "";

					drwNetRecord["NetworkRef"] = cdmaNet;
					drwNetRecord["NetworkType"] = cdmaNet.TypeOfNetwork;
					// CDMA rows carry priority 3.
					drwNetRecord["Priority"] = 3;

					strCurrNetName = string.Empty;
					// Marked Connected only while the form reports CDMA as connected and the
					// plugin's selected network maps to the same non-empty name.
					if(GUIContext .Instance .MainForm .ConnectedNetwork == NetworkType .CDMA )
					{                   
						dpg = GUIFuncLib.GetActivePlugin(cdmaNet.TypeOfNetwork);
						if(dpg != null)
						{
							strCurrNetName = GUIFuncLib .DataHandler .MNCMCCMapper .GetNetworkName(((Gen25Network)((Gen3Network)((INetworkSelection)dpg).Selected)).Name , true);
							strNetName = GUIFuncLib.DataHandler .MNCMCCMapper .GetNetworkName(((Gen25Network)cdmaNet).Name, true);
							if(strCurrNetName != "" && strCurrNetName == strNetName)
							{
								drwNetRecord["Connected"] = onConnectImagePaint(true);
								drwNetRecord["IsConnected"] = "Connected";
							}
							else
							{
								drwNetRecord["Connected"] = onConnectImagePaint(false);
								drwNetRecord["IsConnected"] = "Idle";
							}
						}
						else
						{
							drwNetRecord["Connected"] = onConnectImagePaint(false);
							drwNetRecord["IsConnected"] = "Idle";
						}
					}
					else
					{
						drwNetRecord["Connected"] = onConnectImagePaint(false);
						drwNetRecord["IsConnected"] = "Idle";
					}                      
					m_dtNetworks.Rows.Add(drwNetRecord);
					GUIFuncLib.ActiveBugsHandler.Log(LogInfoLevel .Info,((Gen3Network)cdmaNet).TypeOfNetwork.ToString() +" Network found.", "CyreZo");
				}
			}
			catch (System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx,false);
			}
			finally
			{
			}
		}

		/// <summary>
		/// Adds one row per network in the dial-up list from the wizard, matching each to a profile
		/// by phone number and marking the one whose number equals the current connection's.
		/// </summary>
		private void createDialUprows()
		{ 
			int intNetCounter = 0;
			string strNetName = null, strConnectedNetName = null;
			string strProfileLoc = null;
			DataRow drwNetRecord = null;	
			Network ntwDialup = null;
			DevicePlugin dpg = null;
			ProfileType profType = ProfileType.None;
			string strServiceProvider = string.Empty;
			try
			{
				if(m_locDialupNet != null && m_locDialupNet.Length > 0)
				{
					GUIFuncLib.ActiveBugsHandler.Log(LogInfoLevel.Info ,"Locator Dialup Network found.", "CyreZo");
					strConnectedNetName = strNetName = string.Empty;
					m_currentBookMarkNetwork = NetworkType.None; //during Dialup Dosen't support Booking Preferances.
                    // The connected phone number is read from the main form's current profile only
                    // when dial-up is the connected network and the form is connected. Otherwise
                    // it stays empty and no row is marked.
                    if (GUIContext.Instance.MainForm.ConnectedNetwork == NetworkType.DIALUP &&
                        GUIContext.Instance.MainForm.IsConnected)
                    {
                        dpg = GUIFuncLib.GetActivePlugin(NetworkType.DIALUP);
                        if (dpg != null)
							strConnectedNetName =((DialupProfile) GUIContext.Instance.MainForm.CurrentProfile).DialupInformation.Phone ;
                    }

					for(intNetCounter = 0;intNetCounter < m_locDialupNet.Length;intNetCounter ++)
					{
						ntwDialup= m_locDialupNet[intNetCounter];						
						drwNetRecord = m_dtNetworks.NewRow();
						drwNetRecord["Transport"] = onTransportImagePaint(NetworkType.DIALUP); 
						drwNetRecord["Secured"] = onSecuredImagePaint(false);
						drwNetRecord["RSSI"] = onRssiImagePaint(-1);						
						// Each locator network must carry a NetworkExtension1 whose NetworkName is
						// the phone number. That number is both the row's name and the key for the
						// profile lookup.
						strNetName = ((NetworkExtension1)ntwDialup.Extension).NetworkName;
						drwNetRecord["NetworkName"] = strNetName;
						getDialupProfileDetails(strNetName, out strServiceProvider, out profType, out strProfileLoc);
						// With no matching profile, the locator's own provider is shown. A
						// user-defined match shows the bookmark check, and a predefined match
						// shows the profile's provider without a check.
						if(profType == ProfileType.None)
						{
							drwNetRecord["IsBookMarked"] = onBookMarkImagePaint(false);
							drwNetRecord["ServiceProvider"] = ((NetworkExtension1)ntwDialup.Extension).ServiceProvider;
							strServiceProvider = ((NetworkExtension1)ntwDialup.Extension).ServiceProvider;
						}
						else if(profType == ProfileType.UserDefined)
						{
							drwNetRecord["ServiceProvider"] = strServiceProvider;
							drwNetRecord["IsBookMarked"] = onBookMarkImagePaint(true);
						}
						else
						{
							drwNetRecord["ServiceProvider"] = strServiceProvider;
							drwNetRecord["IsBookMarked"] = onBookMarkImagePaint(false);
						}
						drwNetRecord["ProfileType"] = profType;
						drwNetRecord["ProfileLocation"] = strProfileLoc;

						if(strNetName != string.Empty && strNetName == strConnectedNetName)
						{
							drwNetRecord["Connected"] = onConnectImagePaint(true);
							drwNetRecord["IsConnected"] = "Connected";
						}
						else
						{
							drwNetRecord["Connected"] = onConnectImagePaint(false);
							drwNetRecord["IsConnected"] = "Idle";
						}

						drwNetRecord["NetworkRef"] = ntwDialup;

						drwNetRecord["NetworkType"] = NetworkType.DIALUP;
						// Dial-up rows share priority 1 with LAN.
						drwNetRecord["Priority"] = 1; 
						m_dtNetworks.Rows.Add(drwNetRecord);
					}
                }
			}
			catch (System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx,false);
			}
			finally
			{
			}
		}


		/// <summary>
		/// Rebuilds the table from the scan fields and decides whether the view needs a repaint and
		/// whether a support tip is due. It runs on the form thread, invoked from OnScanEvent, or
		/// directly from OnRefreshEvent.
		/// </summary>
		private void fillNetworkTable()
		{
            try
            {
                m_dtNetworks.Clear(); //Clear the network table everytime for notification

                // A connected LAN takes precedence over everything else: the dial-up and wizard
                // lists are dropped and only the LAN row is built.
                if (m_lanNet == LANStatus.Connected)
                {
					refreshCounterFlags();
                    //now the locator dialup network on LAN scanning is set to null
                    m_locCurrDialupNet = null;
                    m_locDialupNet = null;
                    m_locCurrBroadNet = null;
                    m_locBroadNet = null;
					if(GUIContext .Instance .MainForm .ConnectivityOptions != null)
						GUIContext .Instance .MainForm .ConnectivityOptions .ShowBookMarkedRecord(false);
                    createLANrow();
					// A LAN pass never counts as low signal, so the low-signal counter restarts
					// below.
					m_isAllSignalStrengthVeryLow = false;
                }

				else if (m_lanNet == LANStatus.Connected)
				{
					refreshCounterFlags();
                    if (GUIContext.Instance.MainForm.IsConnected)
                        GUIContext.Instance.MainForm.Disconnect();
                    //now the locator dialup network on LAN scanning is set to null
                    m_locCurrDialupNet = null;
                    m_locDialupNet = null;
                    m_locCurrBroadNet = null;
                    m_locBroadNet = null;
					if(GUIContext .Instance .MainForm .ConnectivityOptions != null)
						GUIContext .Instance .MainForm .ConnectivityOptions .ShowBookMarkedRecord(false);
                    createLANrow();
					m_isAllSignalStrengthVeryLow = false;
				}
				else if(m_lanNet  == LANStatus.Disconnected)
				{
					// With the LAN down, a dial-up list from the wizard replaces the wireless and
					// cellular rows. Without one, all four wireless and cellular builders run in
					// turn.
					if (m_locDialupNet == null)
					{
						// This is set before the builders so that any of them seeing a strong
						// network can clear it.
						m_isAllSignalStrengthVeryLow = true;
						createWLANrows();
						createGen25row();
						createGen3row();
						try
						{
							createCDMArow();
						}
						catch(System.Exception ex)
						{
							GUIContext.AppBugsHandler.Log(ex ,false);
						}
					}
					else
					{
						refreshCounterFlags();
						m_isAllSignalStrengthVeryLow = false;
						// A LAN status other than Connected or Disconnected adds no rows at all.
						createDialUprows();
					}
				}

				// The repaint chain below picks the first transport whose scan differs from what
				// was last shown. It repaints once with the whole table and records that
				// transport's value, so a pass with several changes repaints for one and leaves
				// the rest to following passes.
				if (GUIContext.Instance.MainForm.ConnectivityOptions != null)
				{
					if (m_lanNet != m_lanCurrNet)
					{
						// The second argument is the layout: 1 for dial-up and 0 otherwise, the
						// same codes GetCurrentLayout returns.
						GUIContext.Instance.MainForm.ConnectivityOptions.ShowNetworks(m_dtNetworks, 0, NetworkType.LAN);
						m_lanCurrNet = m_lanNet;
					}
					else if (m_locDialupNet != m_locCurrDialupNet)
					{
						if (m_locDialupNet != null)
							GUIContext.Instance.MainForm.ConnectivityOptions.ShowNetworks(m_dtNetworks, 1, NetworkType.DIALUP);
						else
							GUIContext.Instance.MainForm.ConnectivityOptions.ShowNetworks(m_dtNetworks, 0);
						m_locCurrDialupNet = m_locDialupNet;
					}
					else if (m_gprsNet != m_gprsCurrNet && m_locDialupNet == null)
					{
						GUIContext.Instance.MainForm.ConnectivityOptions.ShowNetworks(m_dtNetworks, 0, NetworkType.GPRS);
						m_gprsCurrNet = m_gprsNet;
					}
					else if (m_gprsNet != null && ((Gen25Network)m_gprsNet).SignalStrength != m_cellulerRssi && m_locDialupNet == null)
					{
						GUIContext.Instance.MainForm.ConnectivityOptions.ShowNetworks(m_dtNetworks, 0, NetworkType.GPRS);
						m_cellulerRssi = ((Gen25Network)m_gprsNet).SignalStrength;
					}
					else if (m_edgeNet != m_edgeCurrNet && m_locDialupNet == null)
					{
						GUIContext.Instance.MainForm.ConnectivityOptions.ShowNetworks(m_dtNetworks, 0, NetworkType.EDGE);
						m_edgeCurrNet = m_edgeNet;
					}
					else if (m_umtsNet != m_umtsCurrNet && m_locDialupNet == null)
					{
						GUIContext.Instance.MainForm.ConnectivityOptions.ShowNetworks(m_dtNetworks, 0, NetworkType.UMTS);
						m_umtsCurrNet = m_umtsNet;
					}
					else if (m_cdmaNet != m_cdmaCurrNet && m_locDialupNet == null)
					{
						GUIContext.Instance.MainForm.ConnectivityOptions.ShowNetworks(m_dtNetworks, 0, NetworkType.CDMA);
						m_cdmaCurrNet = m_cdmaNet;
					}
                    else if (!objWLANComparer.CompareArray(m_wlanNet, m_wlanCurrNet) && m_locDialupNet == null)
                    {
                        m_wlanCurrNet = m_wlanNet;
						GUIContext.Instance.MainForm.ConnectivityOptions.ShowNetworks(m_dtNetworks, 0, NetworkType.WLAN);
                        m_wlanCurrNet = m_wlanNet;                        
                    }
					else if (m_locBroadNet != m_locCurrBroadNet && m_locDialupNet == null)
					{
						// A change in the LAN wizard results repaints with the default layout and
						// no transport type.
						GUIContext.Instance.MainForm.ConnectivityOptions.ShowNetworks(m_dtNetworks, 0);
						m_locCurrBroadNet = m_locBroadNet;
					}
						//This below will prevent continues flooding of LAN and DIalup Connections.
					else if (m_dtNetworks.Rows.Count == 0)// lanNet=null and dialup=null, clear the dataGrid
					{
						GUIContext.Instance.MainForm.ConnectivityOptions.ShowNetworks(m_dtNetworks, 0);
						GUIContext.Instance.MainForm.ConnectivityOptions.Cursor = Cursors.Default;
					}
					else
						GUIContext.Instance.MainForm.ConnectivityOptions.Cursor = Cursors.Default;
					//whichever branch repainted, the list shows the WLAN rows of m_wlanNet
					m_wlanCurrNet = m_wlanNet;

					//the support tips, after scans that find no network or only networks of low signal
					if (m_dtNetworks.Rows.Count != 0)
						m_CountNoNetwork = 0;
					else if (++m_CountNoNetwork >= MAX_NONETWORK_TRY)
						OnNoNetworkSupportRedirect();
					// Low-signal counting needs rows, the all-weak flag still set and no
					// low-signal tip already shown; otherwise the count restarts. Example: two
					// consecutive passes with only weak WLAN rows reach MAX_LOWSIGNEL_TRY and call
					// OnLowSignelSupportRedirect.
					if (m_dtNetworks.Rows.Count == 0 || !m_isAllSignalStrengthVeryLow || m_isOnSignalStrengthRedirect)
						m_CountLowSignel = 0;
					else if (++m_CountLowSignel >= MAX_LOWSIGNEL_TRY)
						OnLowSignelSupportRedirect();
				}
				else
				{
					// Without the view, the tip counters and the shown values are reset, so the
					// first pass after the view appears repaints whatever has been scanned.
					m_CountNoNetwork = 0;
					m_CountLowSignel = 0;
					m_lanCurrNet = LANStatus.Disconnected;
					m_wlanCurrNet = null;
					m_gprsCurrNet = null;
					m_edgeCurrNet = null;
					m_umtsCurrNet = null;
					m_cdmaCurrNet = null;
					m_locCurrDialupNet = null;       
					m_locCurrBroadNet = null;
					m_locCurrBroadNet = null;
					m_currentBookMarkNetwork = NetworkType.None;
				}
            }
            catch (System.Exception ex)
            {
				GUIContext.AppBugsHandler.Log(ex ,false);
            }
        }

		/// <summary>
		/// Restarts all three pass counters. It is called on the LAN and dial-up paths, which do
		/// not raise tips.
		/// </summary>
		private void refreshCounterFlags()
		{
			m_CountNoNetwork = 0;
			m_CountLowSignel = 0;
			m_CountBroadBand= 0;
		}
        #endregion

		#region member functions for other class event handling

		/// <summary>
		/// Returns the layout code used with ShowNetworks: 1 while a dial-up list is held, 0
		/// otherwise.
		/// </summary>
		public int GetCurrentLayout()
		{
			if(m_locDialupNet != null)
				return 1;
			else
				return 0;
		}

        /// <summary>
        /// Returns the live table, not a snapshot; its rows are replaced on the form thread at
        /// every pass.
        /// </summary>
        public DataTable GetCurrentNetworkTable()
        {
            return m_dtNetworks;
        }

		/// <summary>
		/// Shows bookmarked dial-up profiles in place of the scan results. Scanning is paused while
		/// the table is rebuilt and resumed in finally, and the next timer pass clears the table
		/// again. Any type other than DIALUP only pauses and resumes scanning.
		/// </summary>
		public void OnBookMarkedNetworks(NetworkType netType)
		{
			try
			{
				StopScanning();
				if(netType == NetworkType.DIALUP)
				{
					try
					{
						m_currentBookMarkNetwork = NetworkType.DIALUP;
						m_arrProfilesNetwork = getDialupBookMarkProfile();
						// getDialupBookMarkProfile returns an empty list, not null, when no
						// profile is bookmarked, so the table is then cleared and an empty dial-up
						// layout is shown.
						if(m_arrProfilesNetwork != null)
						{
							m_dtNetworks.Clear();
							parseProfileInDialupNetwork(m_arrProfilesNetwork);
							if(GUIContext .Instance .MainForm .ConnectivityOptions	!=null)
								GUIContext .Instance .MainForm .ConnectivityOptions .ShowNetworks(m_dtNetworks, 1);
						}
					}
					catch
					{
					}
				}
			}
			catch (System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx,false);
			}
            finally
            {
                ResumeScanning();
            }
		}

		/// <summary>
		/// Rebuilds the table at once on the calling thread instead of waiting for the timer. The
		/// timer is stopped and the thread sleeps 500 ms before the scan results are read.
		/// </summary>
		public void OnRefreshEvent(bool fullRefresh)
		{
            this.StopScanning();
			Thread.Sleep(500);
			// A full refresh drops the LAN wizard results and the dial-up list, keeping the
			// dial-up list only while a dial-up connection is up.
			if(fullRefresh)
			{
				if( !GUIContext .Instance .MainForm .IsConnected || GUIContext .Instance .MainForm.ConnectedNetwork != NetworkType.DIALUP	)
					m_locDialupNet = null;
				m_locBroadNet = null;
			}			
			m_lanNet = GUIContext.Instance.MainForm.ScannedLAN;

			m_wlanNet = GUIContext.Instance.MainForm.ScannedAPs;

			m_gprsNet = GUIContext.Instance.MainForm.ScannedGPRS;
			
			m_edgeNet = GUIContext.Instance.MainForm.ScannedEDGE;
			
			m_umtsNet = GUIContext.Instance.MainForm.ScannedUMTS;
			
			m_cdmaNet = GUIContext.Instance.MainForm.ScannedCDMA;
			
			fillNetworkTable();
            // StartScanning resets the shown values, so the next tick repaints even though the
            // table was just filled.
            this.StartScanning();
		}

        /// <summary>
        /// Called when a support tip is dismissed. It clears the dialog flag so tips can fire again
        /// and restarts the timer that the tip stopped.
        /// </summary>
        internal void OnCancelSupport()
        {
            m_CountNoNetwork = 0;
            m_isSupportDialogOccure = false;
            this.ResumeScanning();
        }

		/// <summary>
		/// Shows the low-signal tip on the form thread. It requires that no other dialog is open,
		/// the main window is up and the table has rows. Scanning then stays stopped until
		/// OnCancelSupport or another resume.
		/// </summary>
		private void OnLowSignelSupportRedirect()
		{
			try
			{
				if(m_isSupportDialogOccure == false &&
                    GUIContext.Instance.MainForm.isMDIUP && m_dtNetworks.Rows.Count != 0)
				{					
					m_CountLowSignel = 0;
					m_isSupportDialogOccure	= true;
					// This keeps further low-signal tips away until a strong network appears and
					// clears the flag in a row builder.
					m_isOnSignalStrengthRedirect = true;
					StopScanning();
					// The static value is set before the invoke, because ShowTopTips is called
					// with no arguments.
					FrmMDI.supportInvoker = "LowSignal";
					// Invoke is synchronous, so this returns only after ShowTopTips has run on the
					// form thread.
					FrmMDI.Current.Invoke(new System.Windows.Forms.MethodInvoker(FrmMDI.Current.ShowTopTips));			
				}
			}
			catch (System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx,false);
			}
			finally
			{				
			}
		}

		/// <summary>
		/// Same sequence as the low-signal tip but for a table with no rows; it does not touch
		/// m_isOnSignalStrengthRedirect.
		/// </summary>
		private void OnNoNetworkSupportRedirect()
		{
			try
			{
				if(m_isSupportDialogOccure == false && 
                    GUIContext.Instance.MainForm.isMDIUP && m_dtNetworks.Rows.Count == 0)
				{                   
					m_CountNoNetwork = 0;
					m_isSupportDialogOccure = true;
					StopScanning();
					FrmMDI.supportInvoker = "NoSignal";
					FrmMDI.Current .Invoke(new System.Windows.Forms.MethodInvoker(FrmMDI.Current .ShowTopTips));			
					m_CountNoNetwork = 0;
				}
			}
			catch (System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx,false);
			}
			finally
			{				
			}
		}

		/// <summary>
		/// Opens the dial wizard through plugin action 100, but only when the main window is up and
		/// not minimized. In every case finally calls ResumeScanning, which does nothing if the
		/// timer is still running.
		/// </summary>
		public void OnDialUpEvent()
		{
			try
			{
				if(GUIContext.Instance .MainForm .WindowState .CompareTo(FormWindowState.Minimized)!=0 && GUIContext.Instance.MainForm.isMDIUP)
				{
					StopScanning();
					string strResult;
					// A non-empty result becomes the dial-up list, which fillNetworkTable shows
					// from the next pass with layout 1 while the LAN is down.
					m_locDialupNet = (Network[])GUIContext.Instance.MainForm.PerformPluginAct(100, 
                        new object[] { ("OPENDIALWIZARD") }, out strResult);
					if(m_locDialupNet == null)
					{
						m_CountNoNetwork = 2;
						if(GUIContext .Instance .MainForm .ConnectivityOptions != null)
							GUIContext .Instance .MainForm .ConnectivityOptions .OnAfterUseDialup();
					}
					else if(m_locDialupNet.Length == 0)
					{
						m_CountNoNetwork = 2;
						m_locDialupNet = null;                      
						if(GUIContext .Instance .MainForm .ConnectivityOptions != null)
							GUIContext .Instance .MainForm .ConnectivityOptions .OnAfterUseDialup();
					}
				}
			}
			catch (System.Exception erx)
			{
				// On failure the dial-up list is dropped, returning the view to wireless and
				// cellular rows.
				m_locDialupNet = null;
				GUIContext.AppBugsHandler.Log(erx,"CyreZo");
				if(GUIContext .Instance .MainForm .ConnectivityOptions != null)
					GUIContext .Instance .MainForm .ConnectivityOptions .OnAfterUseDialup();
			}
			finally
			{
				ResumeScanning();
			}
		}

		/// <summary>
		/// Runs the LAN wizard on the form thread and keeps its result in m_locBroadNet. Setting
		/// m_isSupportDialogOccure blocks the support tips meanwhile; finally clears both flags and
		/// resumes scanning whether or not the wizard succeeded.
		/// </summary>
		public void OnBroadBandLANEvent()
		{
			try
			{
				if (m_isBroadBandLANEventOccure == false)
				{
					m_isSupportDialogOccure = true;
					m_isBroadBandLANEventOccure = true;
					StopScanning();
					FrmMDI.Current.Invoke(new System.Windows.Forms.MethodInvoker(FrmMDI.Current.ShowLANWizard));
	    			// searchedNetworks is read after Invoke returns. A non-null value that is not
	    			// a Network array raises InvalidCastException, which is handled below.
	    			m_locBroadNet = (Network[])FrmMDI.Current.searchedNetworks;
					m_isLANAutoOccure = true;
				}
            }
            catch (InvalidCastException ice)
            {
                // A wrong result type leaves m_locBroadNet unchanged and puts a wait cursor back
                // to the default.
                m_isLANAutoOccure = true;
                GUIContext.AppBugsHandler.Log(ice, "CyreZo");
                if (GUIContext.Instance.MainForm.ConnectivityOptions != null && GUIContext.Instance.MainForm.ConnectivityOptions.Cursor == Cursors.WaitCursor)
                    GUIContext.Instance.MainForm.ConnectivityOptions.Cursor = Cursors.Default;
            }
			catch (System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx, "CyreZo");
				if(GUIContext .Instance .MainForm .ConnectivityOptions != null)
					if (GUIContext .Instance .MainForm .ConnectivityOptions.Cursor == Cursors .WaitCursor )
						GUIContext .Instance .MainForm .ConnectivityOptions .Cursor  = Cursors .Default;
			}
			finally
			{
				m_isBroadBandLANEventOccure = false;
				m_isSupportDialogOccure = false;
				ResumeScanning();
			}
		}

		#endregion 
		
		#region member function to handle scan events
		/// <summary>
		/// Timer callback on a thread-pool thread. lock(this) keeps overlapping ticks from
		/// interleaving the copy of the six scan results. Invoke then runs fillNetworkTable on the
		/// form thread and blocks until it finishes, so the lock is held for the whole rebuild.
		/// </summary>
		private void OnScanEvent(object source, ElapsedEventArgs e)
		{
            lock (this)
            {
                try
                {
                    m_lanNet = GUIContext.Instance.MainForm.ScannedLAN;

                    m_wlanNet = GUIContext.Instance.MainForm.ScannedAPs;

                    m_gprsNet = GUIContext.Instance.MainForm.ScannedGPRS;

                    m_edgeNet = GUIContext.Instance.MainForm.ScannedEDGE;

                    m_umtsNet = GUIContext.Instance.MainForm.ScannedUMTS;

                    m_cdmaNet = GUIContext.Instance.MainForm.ScannedCDMA;

                    // If the call to the form thread throws, the pass is logged and skipped, and
                    // the next tick tries again.
                    FrmMDI.Current.Invoke(new System.Windows.Forms.MethodInvoker(fillNetworkTable));
                }
                catch (System.Exception erx)
                {
					GUIContext.AppBugsHandler.Log(erx,false);
                }
            }
		}
		#endregion

		#region member "interface" functions
		/// <summary>
		/// Resets every shown value to its empty state, so the first tick repaints the view. It
		/// also zeroes the tip counters and starts the timer with the current ScanInterval.
		/// </summary>
		public void StartScanning()
		{
			try
			{
				m_lanCurrNet = LANStatus.Disconnected;
				m_wlanCurrNet = null;
				m_gprsCurrNet = null;
				m_edgeCurrNet = null;
				m_umtsCurrNet = null;
				m_cdmaCurrNet = null;
				m_locCurrDialupNet = null;
				m_locCurrBroadNet = null;
				tmrNetworkScan.Interval = m_scanInterval;
				m_CountNoNetwork = 0;
				m_CountLowSignel = 0;

				GUIFuncLib.ActiveBugsHandler.Log(LogInfoLevel .Info,"Starting Network Scanning....", "CyreZo");
				tmrNetworkScan.Start();
			}
			catch (System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx,false);
			}
		}
		/// <summary>
		/// Disables the timer; a tick whose handler is already running still completes its pass.
		/// </summary>
		public void StopScanning()
		{
			try
			{
				GUIFuncLib.ActiveBugsHandler.Log(LogInfoLevel .Info,"Stoping Network Scanning....", "CyreZo");
				tmrNetworkScan.Enabled = false;
				tmrNetworkScan.Stop();
			}
			catch (System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx,false);
			}
		}
		/// <summary>
		/// Does nothing while the timer is enabled, so repeated resumes do not reset the tip
		/// counters. Unlike StartScanning it keeps the shown values, so the view is repainted only
		/// for changes that happened while paused.
		/// </summary>
		public void ResumeScanning()
		{
			try
			{
				if (tmrNetworkScan.Enabled == false)
				{
					GUIFuncLib.ActiveBugsHandler.Log(LogInfoLevel .Info,"Resuming Network Scanning....", "CyreZo");
					m_CountNoNetwork = 0;
					m_CountLowSignel = 0;
					tmrNetworkScan.Interval = m_scanInterval;
					tmrNetworkScan.Enabled = true;
					tmrNetworkScan.Start();
				}
			}
			catch (System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx,false);
			}
		}
		#endregion

		#region properties
		internal static NetworkManager Instance
		{
			get
			{
				return instance;
			}
		}
		/// <summary>
		/// Changing this does not affect a running timer until StartScanning or ResumeScanning
		/// applies it.
		/// </summary>
		internal static int ScanInterval
		{
			get
			{
				return m_scanInterval;
			}
			set
			{
				m_scanInterval = value;
			}
		}
		/// <summary>
		/// Reflects the timer's Enabled flag, which StopScanning, ResumeScanning and Dispose
		/// change.
		/// </summary>
		internal bool IsScanning
		{
			get
			{				
				return tmrNetworkScan.Enabled;
			}
		}

		/// <summary>
		/// Reads DIALUP only between OnBookMarkedNetworks and the next pass whose builders find
		/// scan data.
		/// </summary>
		internal NetworkType CurrentBookMarkNetwork
		{
			get
			{
				return m_currentBookMarkNetwork;
			}
		}
		#endregion

		#region IDispose interface implementation

		/// <summary>
		/// Stops and releases the timer only; the table and the static scan fields are left as they
		/// are.
		/// </summary>
		public void Dispose()
		{
			tmrNetworkScan.Enabled = false; 
			tmrNetworkScan.Dispose();
		}
		#endregion

		#region property image support functions

		/// <summary>
		/// Maps a connection code to its status image: 1 idle, 2 connecting, 3 connected, 4
		/// associated, anything else empty. If the skin lookup throws, the error is logged and null
		/// is returned.
		/// </summary>
		private Image onConnectImagePaint(int colData)
		{
			Image objConnectImage = null;
			try
			{
				if(colData == 1)
					objConnectImage = GUIContext .ActiveSkin .IMAGES_IDLE;
				else if(colData == 2)
					objConnectImage = GUIContext .ActiveSkin .IMAGES_CONNECTING_TEXT;
				else if(colData == 3)
					objConnectImage = GUIContext .ActiveSkin .IMAGES_CONNECTED_TEXT;
				else if(colData == 4)
					objConnectImage = GUIContext .ActiveSkin .IMAGES_ASSOCIATED_TEXT;
				else
					objConnectImage = GUIContext .ActiveSkin .IMAGES_EMPTY;
			}
			catch(System.Exception erx)
			{
				GUIFuncLib.ActiveBugsHandler.Log(erx,false);
			}
			finally
			{
			}
			return objConnectImage;
		}

		/// <summary>
		/// Two-state version for rows that are either connected or idle; it returns null if the
		/// skin lookup throws.
		/// </summary>
		private Image onConnectImagePaint(bool colData)
		{
			Image objConnectImage = null;
			try
			{
				if(colData == true)
					objConnectImage = GUIContext .ActiveSkin .IMAGES_CONNECTED_TEXT;
				else
					objConnectImage = GUIContext .ActiveSkin .IMAGES_IDLE;
			}
			catch(System.Exception erx)
			{
				GUIFuncLib.ActiveBugsHandler.Log(erx,false);
			}
			finally
			{
			}
			return objConnectImage;
		}

		/// <summary>
		/// Orange check for bookmarked rows, empty image otherwise.
		/// </summary>
		private Image onBookMarkImagePaint(bool colData)
		{
			Image objBookMarkImage = null;
			try
			{
				if(colData == true)
					objBookMarkImage = GUIContext .ActiveSkin .IMAGES_ORANGECHECK;
				else
					objBookMarkImage = GUIContext .ActiveSkin .IMAGES_EMPTY;
			}
			catch(System.Exception erx)
			{
				GUIFuncLib.ActiveBugsHandler.Log(erx,false);
			}
			finally
			{
			}
			return objBookMarkImage;
		}

		/// <summary>
		/// A secured row loads its image from Skins/Default/Images under the start-up folder on
		/// every call rather than from the active skin; null comes back if that load throws.
		/// </summary>
		private Image onSecuredImagePaint(bool colData)
		{
			Image objSecuredImage = null;
			try
			{
				if(colData == true)
					objSecuredImage = Image .FromFile(Path .Combine (Path .Combine(Path .Combine(Path .Combine(Application .StartupPath,"Skins"),"Default"),"Images"),"wep.png")); //Just a place holder for SEC
				else
					objSecuredImage = GUIContext .ActiveSkin .IMAGES_EMPTY;
			}
			catch(System.Exception erx)
			{
				GUIFuncLib.ActiveBugsHandler.Log(erx,false);
			}
			finally
			{
			}
			return objSecuredImage;
		}

		/// <summary>
		/// Values of -1 or below give the empty image, used for LAN and dial-up rows. Values 0 to 5
		/// give SIG0 to SIG5, and larger values and any failure give SIG0.
		/// </summary>
		private Image onRssiImagePaint(int colData)
		{
			Image objRssiImage = null;
			try
			{
				// The inner chain's last else handles values above 5; the final else belongs to
				// this outer test.
				if(colData > -1 )
					if(colData == 0) objRssiImage = GUIContext .ActiveSkin .IMAGES_SIG0;
				else if(colData == 1) objRssiImage = GUIContext .ActiveSkin .IMAGES_SIG1;
				else if(colData == 2) objRssiImage = GUIContext .ActiveSkin .IMAGES_SIG2;
				else if(colData == 3) objRssiImage = GUIContext .ActiveSkin .IMAGES_SIG3;
				else if(colData == 4) objRssiImage = GUIContext .ActiveSkin .IMAGES_SIG4;
				else if(colData == 5) objRssiImage = GUIContext .ActiveSkin .IMAGES_SIG5;
				else
					objRssiImage = GUIContext .ActiveSkin .IMAGES_SIG0;
				else
					objRssiImage = GUIContext .ActiveSkin .IMAGES_EMPTY;
			}
			catch(System.Exception erx)
			{
				objRssiImage = GUIContext .ActiveSkin .IMAGES_SIG0;
				GUIFuncLib.ActiveBugsHandler.Log(erx,false);
			}
			finally
			{
			}
			return objRssiImage;
		}

		/// <summary>
		/// LAN, dial-up and GPRS images are loaded from Skins/Default/Images on each call. The
		/// other transports use the active skin, unknown types get the empty image, and a failed
		/// load returns null.
		/// </summary>
		private Image onTransportImagePaint(NetworkType colData)
		{
			Image objTransportImage = null;
			try
			{
				switch(colData)
				{
					case NetworkType.WLAN :
						objTransportImage = GUIContext .ActiveSkin .IMAGES_WIFI1;
						break;
					case NetworkType.LAN :
						objTransportImage = Image .FromFile(Path .Combine(Path .Combine(Path .Combine(Path .Combine(Application .StartupPath,"Skins"),"Default"),"Images"),"lan.png")); 
						break;
					case NetworkType.DIALUP :
						objTransportImage = Image .FromFile(Path .Combine(Path .Combine(Path .Combine(Path .Combine(Application .StartupPath,"Skins"),"Default"),"Images"),"dial.png")); 
						break;
					case NetworkType.CDMA :
						objTransportImage = GUIContext .ActiveSkin .IMAGES_EVDO;
						break;
					case NetworkType.UMTS :
						objTransportImage = GUIContext .ActiveSkin .IMAGES_UMTS;
						break;
					case NetworkType.EDGE :
						objTransportImage = GUIContext .ActiveSkin .IMAGES_EDGE;
						break;
					case NetworkType.GPRS :
						objTransportImage = Image.FromFile(Path.Combine(Path.Combine(Path.Combine(Path.Combine(Application.StartupPath, "Skins"), "Default"), "Images"), "gprs.png"));
						break;
					default:
						objTransportImage = GUIContext .ActiveSkin .IMAGES_EMPTY;
						break;
				}
			}
			catch(System.Exception erx)
			{
				GUIFuncLib.ActiveBugsHandler.Log(erx,false);
			}
			finally
			{
			}
			return objTransportImage;
		}

		private Image GetIntelPreferred(NetworkType colData,string additionalData,out int intPriority)
		{
			Image objTransportImage = null;
			intPriority = 9;
			try
			{
				switch(colData)
				{
					case NetworkType.LAN :
						if(GUIContext .Instance .MainForm .IsIntelCampus == true)
						{
							objTransportImage = GUIContext .ActiveSkin .IMAGES_STAR_5; // Lan Preferred [1]  
							intPriority = 1;
						}
						else
						{
							objTransportImage = GUIContext .ActiveSkin .IMAGES_STAR_4; // Lan Non Preferred [3]
							intPriority = 3;
						}
						break;
					case NetworkType.WLAN :
						if(additionalData.ToUpper() == "INTEL")
						{
							objTransportImage = GUIContext .ActiveSkin .IMAGES_STAR_5; // SSID Match - Preferred [2]
							intPriority = 2;
						}
						else if(additionalData.ToUpper() == "IPASS")
						{
							objTransportImage = GUIContext .ActiveSkin .IMAGES_STAR_3; // No SSID Match - Non Preferred [3]
							intPriority = 3;
						}
						else
						{
							objTransportImage = GUIContext .ActiveSkin .IMAGES_BLANK; // No SSID Match - Non Preferred [8]
							intPriority = 8;
						}
						break;
					case NetworkType.UMTS :
						objTransportImage = GUIContext .ActiveSkin .IMAGES_STAR_3; // Non Preferred [5]
						intPriority = 5;
						break;
					case NetworkType.EDGE :
						objTransportImage = GUIContext .ActiveSkin .IMAGES_STAR_3; // Non Preferred [5]
						intPriority = 5;
						break;
					case NetworkType.GPRS :
						objTransportImage = GUIContext .ActiveSkin .IMAGES_STAR_3; // Non Preferred [5]
						intPriority = 5;
						break;
					case NetworkType.DIALUP :
						if(additionalData.ToUpper() == "INTEL")
						{
							objTransportImage = GUIContext .ActiveSkin .IMAGES_STAR_2; // Preferred [7]
							intPriority = 7;
						}
						else
						{
							objTransportImage = GUIContext .ActiveSkin .IMAGES_STAR_1; // Non Preferred [8]
							intPriority = 8;
						}
						break;
					default:
						objTransportImage = GUIContext .ActiveSkin .IMAGES_BLANK;
						intPriority = 9;
						break;
				}
			}
			catch(System.Exception erx)
			{
				GUIFuncLib.ActiveBugsHandler.Log(erx,false);
			}
			finally
			{
			}
			return objTransportImage;
		}
		#endregion

		#region member functions for handiling profiles		
		private Profile[] getProfiles(NetworkType netType,string strServiceProvider)
		{
			Profile[] arrProfiles = null;
			ArrayList arrTemp;
			string [] arrFiles, arrDirs;
			string strPath;
			int counterDir, counterFile;
			Profile prfTemp = null;
			string strSP = string.Empty;
			try
			{
				arrTemp = new ArrayList();
				strPath =  Path.Combine (GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath,"PreDefined");
				if (Directory.Exists(strPath))
				{
					arrDirs = Directory.GetDirectories(strPath);
					for(counterDir = 0;counterDir < arrDirs.Length;counterDir ++)
					{
						if(arrDirs[counterDir].Substring(arrDirs[counterDir].LastIndexOf("\\") + 1).ToUpper() == netType.ToString() && 
							(File .GetAttributes (arrDirs[counterDir])  & FileAttributes.Directory ) == FileAttributes.Directory)
						{
							arrFiles = Directory.GetFiles(arrDirs[counterDir],"*.xml");
							for(counterFile = 0;counterFile < arrFiles.Length;counterFile ++)
							{
								try
								{
									prfTemp = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(arrFiles[counterFile], typeof(WLANProfile));
									if(strServiceProvider != "")
									{
										if(prfTemp .Extension != null)
										{
											strSP = ((ProfileExtension1)prfTemp .Extension).ServiceProvider;
											if(strSP == strServiceProvider)
												arrTemp.Add(prfTemp);
										}
									}
									else
										arrTemp.Add(prfTemp);
								}
								catch(System.Exception erx)
								{
									GUIContext.AppBugsHandler.Log(erx,false);
								}
							}
							break;
						}
					}
				}
				strPath = Path.Combine (GUIFuncLib.DataHandler .ProfilesMgr.ProfilesRootPath , "UserDefined");
				if (Directory.Exists (strPath ))
				{
					arrDirs = Directory .GetDirectories (strPath);
					for(counterDir = 0;counterDir < arrDirs.Length;counterDir ++)
					{
						if(arrDirs[counterDir].Substring(arrDirs[counterDir].LastIndexOf("\\") + 1).ToUpper() == netType.ToString() && 
							(File .GetAttributes (arrDirs[counterDir])  & FileAttributes.Directory ) == FileAttributes.Directory)
						{
							arrFiles = Directory.GetFiles(arrDirs[counterDir],"*.xml");
							for(counterFile = 0;counterFile < arrFiles.Length;counterFile ++)
							{
								try
								{
									prfTemp = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(arrFiles[counterFile], typeof(WLANProfile));
									if(strServiceProvider != "")
									{
										if(prfTemp .Extension != null)
										{
											strSP = ((ProfileExtension1)prfTemp .Extension).ServiceProvider;
											if(strSP == strServiceProvider)
												arrTemp.Add(prfTemp);
											}
									}
									else
										arrTemp.Add(prfTemp);
								}
								catch(System.Exception erx)
								{
									GUIContext.AppBugsHandler.Log(erx,false);
								}
							}
							break;
						}
					}
				}
				arrProfiles  = new Profile [arrTemp.Count];
				arrProfiles  = (Profile[])arrTemp .ToArray(typeof(Profile));
			}
			catch(System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx,false);
			}			
			return arrProfiles;
		}
		
		/// <summary>
		/// Searches PreDefined/WLAN and then UserDefined/WLAN under the profiles root for the first
		/// XML profile whose SSID equals strSsid. Both folders are searched even after a predefined
		/// match, so a user-defined match overrides it: an SSID present in both yields UserDefined
		/// with the user file's path. Files that fail to load are logged and skipped.
		/// </summary>
		private bool getWlanProfileDetails(string strSsid, out string serviceProvider, out ProfileType profType, out string strLocation)
		{
			string[] arrFiles;
			string strPath;
			int counter;
			bool blnFound = false;
			Profile prfTemp = null;
			profType = ProfileType.None;
			strLocation = "";
            serviceProvider = "";
			try
			{
				strPath = Path.Combine (Path.Combine (GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath ,"PreDefined"),"WLAN");
				// The attribute check confirms the path is a directory before its XML files are
				// listed.
				if (Directory.Exists(strPath) && (File .GetAttributes (strPath)  & FileAttributes.Directory ) == FileAttributes.Directory)
				{
					arrFiles = Directory.GetFiles(strPath,"*.xml");
					for(counter = 0;counter < arrFiles.Length;counter ++)
					{
						try
						{
							prfTemp = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(arrFiles[counter], typeof(WLANProfile));	
							if(((WLANProfile)prfTemp).GeneralInformation.SSID == strSsid)
							{
								blnFound = true;
								profType = ProfileType.PreDefined;
								// The full file path is kept as the row's ProfileLocation.
								strLocation = arrFiles[counter];		
								if(prfTemp .Extension != null)
									serviceProvider = ((ProfileExtension1)prfTemp.Extension).ServiceProvider;
								break;
							}
						}
						catch(System.Exception errxx)
						{
							GUIFuncLib.ActiveBugsHandler.Log(errxx,false);
						}
					}						
				}
				strPath = Path.Combine (Path.Combine (GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath,"UserDefined"),"WLAN");
				if (Directory.Exists(strPath) && (File .GetAttributes (strPath)  & FileAttributes.Directory ) == FileAttributes.Directory)
				{
					arrFiles = Directory.GetFiles(strPath,"*.xml");
					for(counter = 0;counter < arrFiles.Length;counter ++)
					{
						try
						{
							prfTemp = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(arrFiles[counter], typeof(WLANProfile));
							if(((WLANProfile)prfTemp).GeneralInformation.SSID == strSsid)
							{
								blnFound = true;
								if(((ProfileExtension1)prfTemp .Extension).IsBookmarkProfile  )
									profType = ProfileType.UserDefined;
								else
									profType = ProfileType.UserDefined;
								strLocation = arrFiles[counter];
                                if (prfTemp.Extension != null)
									serviceProvider = ((ProfileExtension1)prfTemp.Extension).ServiceProvider;
								break;
							}
						}
						catch(System.Exception errxx)
						{
							GUIFuncLib.ActiveBugsHandler.Log(errxx,false);
						}
					}						
				}							
			}
			catch(System.Exception erx)
			{
				GUIFuncLib.ActiveBugsHandler.Log(erx,false);
			}			
			return blnFound;
		}

		/// <summary>
		/// Same search as getWlanProfileDetails but in the DIALUP folders, matching on the
		/// profile's phone number; a user-defined match again overrides a predefined one.
		/// </summary>
		private bool getDialupProfileDetails(string strPhone, out string serviceProvider, out ProfileType profType, out string strLocation)
		{
			string[] arrFiles;
			string strPath;
			int counter;
			bool blnFound = false;
			Profile prfTemp = null;
			profType = ProfileType.None;
			strLocation = "";
			serviceProvider = "";
			try
			{
                strPath = Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "PreDefined"), "DIALUP");
				if (Directory.Exists(strPath) && (File .GetAttributes (strPath)  & FileAttributes.Directory ) == FileAttributes.Directory)
				{
					arrFiles = Directory.GetFiles(strPath,"*.xml");
					for(counter = 0;counter < arrFiles.Length;counter ++)
					{
						try
						{
							prfTemp = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(arrFiles[counter], typeof(DialupProfile));	
							if(((DialupProfile)prfTemp).DialupInformation.Phone == strPhone)
							{
								blnFound = true;
								profType = ProfileType.PreDefined;
								strLocation = arrFiles[counter];
								if(prfTemp .Extension != null)
									serviceProvider = ((ProfileExtension1)prfTemp .Extension).ServiceProvider;
								break;
							}
						}
						catch(System.Exception errxx)
						{
							GUIFuncLib.ActiveBugsHandler .Log(errxx, false);
						}
					}						
				}
                strPath = Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), "DIALUP");
				if (Directory.Exists(strPath) && (File .GetAttributes (strPath)  & FileAttributes.Directory ) == FileAttributes.Directory)
				{
					arrFiles = Directory.GetFiles(strPath,"*.xml");
					for(counter = 0;counter < arrFiles.Length;counter ++)
					{
						try
						{
							prfTemp = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(arrFiles[counter], typeof(DialupProfile));	
							if(((DialupProfile)prfTemp).DialupInformation.Phone == strPhone)
							{
								blnFound = true;
								if(((ProfileExtension1)prfTemp .Extension).IsBookmarkProfile  )
									profType = ProfileType.UserDefined;
								else
									profType = ProfileType.UserDefined;
								strLocation = arrFiles[counter];
								if(prfTemp .Extension != null)
									serviceProvider = ((ProfileExtension1)prfTemp .Extension).ServiceProvider;
								break;
							}
						}
						catch(System.Exception errxx)
						{
							GUIFuncLib.ActiveBugsHandler.Log(errxx, false);
						}
					}						
				}							
			}
			catch(System.Exception erx)
			{
				GUIFuncLib.ActiveBugsHandler.Log(erx, false);
			}			
			return blnFound;
		}
		/// <summary>
		/// Asks the profiles manager for the standard profile of the given transport name, where an
		/// empty path means none. The profile-type string "PreDefined" maps to PreDefined and any
		/// other value to UserDefined.
		/// </summary>
		private bool getGen25Profile(NetworkType ntype, out string serviceProvider, out ProfileType profType, out string strLocation)
		{
			bool blnFound = false;
			string strPath;
			Profile prfTemp = null;
			profType = ProfileType.None;
			strLocation = "";
			serviceProvider = "";
			try
			{
				string strProfileType = string.Empty;
				strPath = GUIFuncLib.DataHandler.ProfilesMgr.getStdProfile(ntype.ToString(), out strProfileType);
				if(strPath != "")
				{   
					prfTemp = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(strPath, typeof(Gen25NetworkProfile));
					if(prfTemp != null)
					{
						blnFound = true;
						if(strProfileType == "PreDefined")
							profType = ProfileType.PreDefined;
						else
							profType = ProfileType.UserDefined;
						strLocation = strPath;
						if(prfTemp .Extension != null)
							serviceProvider = ((ProfileExtension1)prfTemp .Extension).ServiceProvider;
					}
				}
			}
			catch(System.Exception erx)
			{
				GUIFuncLib.ActiveBugsHandler.Log(erx, false);
			}			
			return blnFound;
		}
        /// <summary>
        /// Same as getGen25Profile but loads the file as a Gen3NetworkProfile; the UMTS builder
        /// uses it.
        /// </summary>
        private bool getGen3Profile(NetworkType ntype, out string serviceProvider, out ProfileType profType, out string strLocation)
        {
            bool blnFound = false;
            string strPath;
            Profile prfTemp = null;
            profType = ProfileType.None;
            strLocation = "";
            serviceProvider = "";
            try
            {
                string strProfileType = string.Empty;
                strPath = GUIFuncLib.DataHandler.ProfilesMgr.getStdProfile(ntype.ToString(), out strProfileType);
                if (strPath != "")
                {
                    prfTemp = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(strPath, typeof(Gen3NetworkProfile));
                    if (prfTemp != null)
                    {
                        blnFound = true;
                        if (strProfileType == "PreDefined")
                            profType = ProfileType.PreDefined;
                        else
                            profType = ProfileType.UserDefined;
                        strLocation = strPath;
                        if (prfTemp.Extension != null)
                            serviceProvider = ((ProfileExtension1)prfTemp.Extension).ServiceProvider;
                    }
                }
            }
            catch (System.Exception erx)
            {
                GUIFuncLib.ActiveBugsHandler.Log(erx, false);
            }
            return blnFound;
        }

		private Profile getEDGEProfile()
		{
			string strPath;
			Profile prfTemp = null;
			try
			{   
				strPath = GUIFuncLib.DataHandler.ProfilesMgr.getStdProfile(NetworkType.EDGE.ToString());
				if(strPath != "")
				{
					prfTemp = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(strPath, typeof(Gen25NetworkProfile));
					return prfTemp;
				}
			}
			catch(System.Exception erx)
			{
				GUIFuncLib.ActiveBugsHandler.Log(erx,false);
			}
			return null;
		}

		private Profile getUMTSProfile()
		{
			string strPath;
			Profile prfTemp = null;
			try
			{   
				strPath = GUIFuncLib.DataHandler.ProfilesMgr.getStdProfile(NetworkType.UMTS.ToString());
				if(strPath != "")
				{
					prfTemp = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(strPath, typeof(Gen3NetworkProfile));
					return prfTemp;
				}
			}
			catch(System.Exception erx)
			{
				GUIFuncLib.ActiveBugsHandler.Log(erx,false);
			}
			return null;
		}

		/// <summary>
		/// Collects every dial-up profile flagged IsBookmarkProfile, user-defined ones first and
		/// predefined ones after, which becomes the row order in the bookmark view. The list is
		/// created before any folder is read, so callers get an empty list, not null, when nothing
		/// qualifies.
		/// </summary>
		private ArrayList getDialupBookMarkProfile()
		{
			string[] arrFiles;
			string strPath;
			int counter;						
			Profile prfTemp = null;
			ArrayList arrProfiles = null;
			try
			{
				arrProfiles = new ArrayList (); 
				strPath = Path.Combine (Path.Combine (GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath ,"UserDefined"),"DIALUP");
				if (Directory.Exists(strPath) && (File .GetAttributes (strPath)  & FileAttributes.Directory ) == FileAttributes.Directory)
				{
					arrFiles = Directory.GetFiles(strPath,"*.xml");
					for(counter = 0;counter < arrFiles.Length;counter ++)
					{
						try
						{
							prfTemp = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(arrFiles[counter], typeof(DialupProfile));	
						    if(((ProfileExtension1)prfTemp .Extension).IsBookmarkProfile )
						    	arrProfiles.Add (prfTemp);
						}
						catch{} //Some time it has been found that the profile while loading sets to null
					}						
				}
				strPath = Path.Combine (Path.Combine (GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath ,"PreDefined"),"DIALUP");
				if (Directory.Exists(strPath) && (File .GetAttributes (strPath)  & FileAttributes.Directory ) == FileAttributes.Directory)
				{
					arrFiles = Directory.GetFiles(strPath,"*.xml");
					for(counter = 0;counter < arrFiles.Length;counter ++)
					{
						try
						{
							prfTemp = GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(arrFiles[counter], typeof(DialupProfile));	
						    if(((ProfileExtension1)prfTemp .Extension).IsBookmarkProfile )
							    arrProfiles.Add (prfTemp);
						}
						catch{} //Some time it has been found that the profile while loading sets to null
					}						
				}
			}
			catch(System.Exception erx)
			{
				GUIFuncLib.ActiveBugsHandler.Log(erx,false);
			}
			return arrProfiles;
		}

		/// <summary>
		/// Turns each bookmarked profile into a new DialupNetwork and adds a bookmarked,
		/// user-defined row for it. The network's extension carries the phone number as its name
		/// plus the stored domain, password and user name. A profile that throws is logged and gets
		/// no row, while the others are still added.
		/// </summary>
		private void parseProfileInDialupNetwork(ArrayList arrProfiles)
		{
			int counter = 0;
			try
			{
				string strConnectedNetName = string.Empty,strNetName = string.Empty;
				DataRow drwNetRecord = null;
				string strServiceProvider;
				DevicePlugin dpg;
			    // The connected phone number is read only while dial-up is the connected network
			    // and the form is connected; otherwise no row is marked.
			    if (GUIContext.Instance.MainForm .ConnectedNetwork == NetworkType.DIALUP &&
                    GUIContext .Instance.MainForm .IsConnected)
			    {
                    dpg = GUIFuncLib.GetActivePlugin(NetworkType.DIALUP);
				    if(dpg != null)
						strConnectedNetName =((DialupProfile) GUIContext.Instance.MainForm.CurrentProfile) .DialupInformation.Phone ;
			    }

				// The array holds one entry per profile; an entry whose build throws can stay null
				// or half filled, and it gets no row.
				Network[] arrNetworks = new Network[arrProfiles.Count];
				for(counter =0;counter < arrProfiles.Count ;counter ++)
				{
					try
					{
						arrNetworks[counter] = new DialupNetwork();
						arrNetworks[counter].TypeOfNetwork = NetworkType.DIALUP; 
						arrNetworks[counter].VolumeUnit = Common.KB;
						arrNetworks[counter].State = NetworkStateType.Closed;
						arrNetworks[counter].Extension = new NetworkExtension1();
						strNetName = ((DialupProfile)arrProfiles[counter]).DialupInformation.Phone;
						((NetworkExtension1)arrNetworks[counter].Extension).NetworkName = strNetName;
						((NetworkExtension1)arrNetworks[counter].Extension).Domain = ((DialupProfile)arrProfiles[counter]).UserCredentials.Domain;
						((NetworkExtension1)arrNetworks[counter].Extension).PassWord = ((DialupProfile)arrProfiles[counter]).UserCredentials.Password;
						((NetworkExtension1)arrNetworks[counter].Extension).UserName = ((DialupProfile)arrProfiles[counter]).UserCredentials.UserName;

						drwNetRecord = m_dtNetworks.NewRow();
						drwNetRecord["Transport"] = onTransportImagePaint(NetworkType.DIALUP);
						drwNetRecord["Secured"] = onSecuredImagePaint(false);
						drwNetRecord["RSSI"] = onRssiImagePaint(-1);
			
						drwNetRecord["NetworkName"] = strNetName;
						drwNetRecord["IsBookMarked"] = onBookMarkImagePaint(true);
						if(((Profile)arrProfiles[counter]).Extension != null)
							strServiceProvider = ((ProfileExtension1)((Profile)arrProfiles[counter]).Extension).ServiceProvider;
						else
							strServiceProvider = "";
						drwNetRecord["ServiceProvider"] = strServiceProvider;
						
						drwNetRecord["ProfileType"] = ProfileType.UserDefined;
						// ProfileLocation is left empty for these rows even though each came from
						// a profile file.
						drwNetRecord["ProfileLocation"] = "";

						if(strNetName != string.Empty && strNetName == strConnectedNetName)
						{
							drwNetRecord["Connected"] = onConnectImagePaint(true);
							drwNetRecord["IsConnected"] = "Connected";
						}
						else
						{
							drwNetRecord["Connected"] = onConnectImagePaint(false);
							drwNetRecord["IsConnected"] = "Idle";
						}

						drwNetRecord["NetworkRef"] = arrNetworks[counter];

						drwNetRecord["NetworkType"] = NetworkType.DIALUP;
						drwNetRecord["Priority"] = 1; 
						m_dtNetworks.Rows.Add(drwNetRecord);                      
					}
					catch (System.Exception erx)
					{
						GUIFuncLib.ActiveBugsHandler.Log(erx,false);
					}
				}
			}
			catch(System.Exception erx)
			{
				GUIFuncLib.ActiveBugsHandler.Log(erx,false);
			}
		}

		#endregion

		#region others
		
		/// <summary>
		/// Asks plugin action 100 for GIS access points and keeps the first element of the returned
		/// array as a DataSet. A null result leaves the previous data set in place, and an
		/// exception is logged.
		/// </summary>
		public void GetUniqueGISAccessPoint()
		{
			object[] arrAPresult = null;
			try
			{
				arrAPresult = (object[])GUIContext .Instance .MainForm .PerformPluginAct(100, new object[]{("GETGISACCESSPOINT")});
				if(arrAPresult != null) m_dsGISAccessPoint = (DataSet)arrAPresult[0];
			}
			catch(System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx, "CyreZo");
			}
		}
		private bool IsIPassGISAccessPoint(string ssid)
		{
			bool blnFound = false;
			try
			{
				if(m_dsGISAccessPoint != null)
				{
					DataRow[] drSB = m_dsGISAccessPoint .Tables[0].Select("strSSID='" + (ssid ?? string.Empty).Replace("'", "''") + "'");      
					if(drSB != null && drSB.Length > 0) blnFound = true;
				}
			}
			catch(System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx, "CyreZo");
			}
			return blnFound;
		}

		private void GetConnectionDuration()
		{         
            try
			{
                TimeSpan tsObj = new TimeSpan(DateTime.Now.Ticks - GUIContext.Instance.MainForm.ConStarted.Ticks);
                if (tsObj.Seconds > 10 && bb == false) //bb is a hack, to control multiple thread signals
				{
                    bb = true;
                    Thread tSend = new Thread(new ThreadStart(this.OnAutoDisconnectInterval));
                    tSend.Start();
				}
			}
			catch(System.Exception erx)
			{
				GUIContext.AppBugsHandler.Log(erx, "CyreZo");
			}
		}

        private void OnAutoDisconnectInterval()
        {
            DialogResult result = DialogResult.Cancel;
            try
            {            
                result = DisplayMessage.Show(GUIContext .ActiveLang .getString(Common .WantToContinue), GUIContext.Instance.MainForm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
			}
			finally
			{
                lock (this)
                {
                    bb = false;
                    this.tmrNetworkScan.Enabled = true;
                }
			}
        }

		#endregion
	}
}
