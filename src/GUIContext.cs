using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

using Microsoft.Win32;

namespace CyreZo
{
	/// <summary>
	/// CyreZo User Interface module.
	/// </summary>
	public class GUIContext : ApplicationContext
	{
		internal const string STR_SKINS_FOLDER = "Skins";
		internal const int INT_TRIAL_REMINDER_PERIOD = 7;
		internal const int INT_MAX_PROVIDERS = 10;
		private static IntPtr sysHandle;
		private static GUIContext instance;
		private FrmSplash splashForm;
		private FrmMDI mdiForm;
		private static NetworkManager networkManager;
		private static PluginsThread plgThread;
		private static ServiceThread srvThread;
		private static SkinResources skinRef;
		private static LanguageHandler langMgrRef;
		private static AppDataHandler dataHandler;
		private static ZMEdition edition;		
		private static OEMCard oemFlag;
		private static BugsHandler bugHandler;
		private static BinaryDataTable m_objBDT;
		private static bool m_blnSearchContinue;
		private static WiFiUniqueValuesType m_objUValues;
		private static bool m_blnInWiFiSearch;
		private static NetworkSessions m_objSessions;
		private static bool donotStopZMSCMService;
		private static bool firstTimeHide;


		private MelsatiaPrefs zafariprefs;
        public static System.Windows.Forms.NotifyIcon notifyIcon;

		#region Interop calls
		[System.Runtime.InteropServices.DllImport("Kernel32.dll", SetLastError= true, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);
			
		[System.Runtime.InteropServices.DllImport("Kernel32.dll", SetLastError= true, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		static extern bool SetEvent(IntPtr hEvent);
		
		[System.Runtime.InteropServices.DllImport("User32.dll", SetLastError= true, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		static extern int SendMessage(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam);
		#endregion
		

		

		/// <summary>
		/// Don't send stop scanning message to ZMSCM service.
		/// </summary>
		internal static bool DonotStopZMSCMService
		{
			get { return donotStopZMSCMService;	}
			set	{ donotStopZMSCMService = value; }
		}

		/// <summary>
		/// Gets/Sets shared NetworkSessions object.
		/// </summary>
		internal static NetworkSessions GUINetSessions
		{
			get { return m_objSessions; }
			set { m_objSessions = value; }
		}

		/// <summary>
		/// Gets a reference to BugsHandler instance.
		/// </summary>
		internal static BugsHandler AppBugsHandler
		{
			get { return bugHandler; }
		}

		#region GUIContext Properties
		/// <summary>
		/// Gets the singleton instance.
		/// </summary>
		internal static GUIContext Instance
		{
			get	{ return instance; }
		}

		/// <summary>
		/// Gets currently active skin.
		/// </summary>
		internal static SkinResources ActiveSkin
		{
			get	{ return skinRef; }
		}

		/// <summary>
		/// Gets currently active language manager instance.
		/// </summary>
		internal static LanguageHandler ActiveLang
		{
			get	{ return langMgrRef; }
		}

		/// <summary>
		/// Gets a reference to application data handler class instance.
		/// </summary>
		internal static AppDataHandler DataHandler
		{
			get	{ return dataHandler; }
		}

		/// <summary>
		/// Gets the current Zafari Edition.
		/// </summary>
		internal static ZMEdition MelsatiaEdition
		{
			get	{ return edition; }
		}

		/// <summary>
		/// Gets the OEM Flag set for Zafari.
		/// </summary>
		internal static OEMCard MelsatiaOEMCard
		{
			get	{ return oemFlag; }
		}

		/// <summary>
		/// Gets a reference to the thread, which started plugins.
		/// </summary>
		internal static PluginsThread ThreadOfPlugins
		{
			get	{ return plgThread; }
		}


		internal static bool IsWiFiSearchOn
		{
			get { return m_blnInWiFiSearch;	}
			set	{ m_blnInWiFiSearch = value; }
		}

		internal static WiFiUniqueValuesType WiFiValues
		{
			get { return m_objUValues; }
			set { m_objUValues = value; }
		}

		internal static bool SearchContinue
		{
			get { return m_blnSearchContinue; }
			set	{ m_blnSearchContinue = value;	}
		}

		internal static BinaryDataTable WiFiDB
		{
			get { return m_objBDT;}
		}

		internal FrmMDI MainForm
		{
			get	{ return mdiForm; }
		}

		internal static bool FirstTimeHide
		{
			get { return firstTimeHide; }
			set	{ firstTimeHide = value; }
		}

		internal static NetworkManager NetworkHandler
		{
			get	{ return networkManager; }
			set	{ networkManager = value; }
		}
		#endregion GUIContext Properties

		#region Constructor
		/// <summary>
		/// Restrict object creation.
		/// </summary>
		private GUIContext()
		{
			// Order matters here: the data handler is created before the logging settings read its
			// preferences, and the skin must be loaded before any form is built.
			try
			{
                if (System.IO.File.Exists(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), Path.Combine(Path.Combine(Path.Combine("Skins", "Default"), "Images"), "grey_globe16.ico"))))
                {
                    Icon icon = new Icon(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Path.Combine(Path.Combine(Path.Combine("Skins", "Default"), "Images"), "grey_globe16.ico")));
                    GUIContext.notifyIcon = new NotifyIcon();
                    GUIContext.notifyIcon.Icon = icon;
                    GUIContext.notifyIcon.Visible = true;
                }

				zafariprefs = new MelsatiaPrefs();
				dataHandler = AppDataHandler.Instance;
				dataHandler.PathOfData = Application.StartupPath;
				bool blnEnableLog = dataHandler.ZMToolkitPreferences.EnableLog;
				
				// Instantiate Bugs Handler.
				bugHandler = BugsHandler.Instance;
				BugsHandler.EncryptLogs = false;	// Do not encrypt GUI logs.
				EncDecHandler.Instance.Open(Path.GetDirectoryName(Application.ExecutablePath), false);
				BugsHandler.LogEnabled = blnEnableLog;
				BugsHandler.DebugTrace = true;
				BugsHandler.UIVersion = GUIFuncLib.getZMVersion();
				// Set log file path.
				BugsHandler.LogFilePath = Path.Combine(Path.Combine(Application.StartupPath, "Logs"), GUIFuncLib.getLogFileName(dataHandler.ZMToolkitPreferences.LogFrequency, DateTime.Today));
                // delete logs
                BugsHandler.Instance.DeleteLogs(AppDataHandler.Instance.ZMPreferences.MelsatiaPreferences.PurgeDuration);
                
                LogTargetCollection locTargets = null;
				locTargets = BugsHandler.Targets;
				if (AppDataHandler.Instance.ZMPreferences.MelsatiaPreferences.EnableLogs)
				{
					locTargets.EnableTargets(LogTargets.ConsoleError);
					locTargets.EnableTargets(LogTargets.File);
				}
				else
				{
					locTargets.DisableTargets(LogTargets.ConsoleError);
					locTargets.DisableTargets(LogTargets.File);
				}

				setContextProperties();
				// Services are started here.
				initServicesThread();
								
				bugHandler.TraceMessage("Setting other module properties...");
				setOtherModulesProperties();
				// GUI elements are initialized.
				loadGUIElements();
				
				// Initialize instance of network manager.
				networkManager = NetworkManager.Instance;

				// Wait till the skin is loaded.
				waitForLoadingGUIElements();

				// Pass control to MDI only if Skin has been loaded.
				// Else close Zafari GUI.
				if (skinRef != null)
					{
						// Forms are created only after the skin exists, because their constructors
						// read the skin and language through GUIFuncLib.
						GUIFuncLib.SetModuleReferences();
						splashForm = new FrmSplash();
						splashForm.Closed += new EventHandler(onSplashFormClosed);
						// Default scan interval of 3 seconds.
						NetworkManager.ScanInterval = 3000;
						mdiForm = new FrmMDI();
						mdiForm.Closed += new EventHandler(onMDIFormClosed);
						// Prepare Plugins.
						mdiForm.loadGUIPlugins();
                        //read the preferences
                        if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
                            splashForm.TopMost = true;
                        
						splashForm.Show();
						// Hooks plugin events only after loadGUIPlugins has run.
						mdiForm.hookToPluginsEvents();
					}
				else
					throw new ApplicationException("ZMSKN: An error occurred.");
			}
			catch(Exception e)
			{
				// Rethrows after reporting, so InitalizeApplication leaves instance null and Main
				// never calls Application.Run.
				MessageBox.Show(e.Message + "\n" + e.StackTrace );
				bugHandler.Log(e.Message);
				throw;
			}
		}

		/// <summary>
		/// Any failure leaves instance null. Main then exits without starting the message loop.
		/// </summary>
		private static void InitalizeApplication()
		{
			try
			{
				instance = new GUIContext();
				donotStopZMSCMService = false;
			}
			catch(Exception)
			{				
				instance = null;
			}
		}
		#endregion Constructor

		#region Private Utility Functions
		private static void getWiFiValues()
		{
			OpenWiFiDB();
			// Must equal the number of BeginInvoke queries below (six). It is set before the first
			// one so that endOfGetWiFiValues compares against it from the first callback. Change
			// both together if a query is added or removed.
			BinaryDataTable.MaxCallers = 6;
			m_objUValues = new WiFiUniqueValuesType();
			WiFiAsyncProcDelegate del = new WiFiAsyncProcDelegate(BinaryDataTable.getDistinctValues);
			
			// 1 - Find unique states
			string strAttribute;
			string strFilterAttrib;
			string strModifier;
			// The out arguments passed to BeginInvoke are not filled; their values only come back
			// through EndInvoke in the callback.
			del.BeginInvoke(m_objBDT, "strState", "strCountry", "", out strAttribute, out strFilterAttrib, out strModifier, new AsyncCallback(endOfGetWiFiValues), del);
			
			// 2 - Find unique locations
			del = new WiFiAsyncProcDelegate(BinaryDataTable.getDistinctValues);
			del.BeginInvoke(m_objBDT, "strLocation", "strLocation", "", out strAttribute, out strFilterAttrib, out strModifier, new AsyncCallback(endOfGetWiFiValues), del);

			// 3 - Find unique cities
			del = new WiFiAsyncProcDelegate(BinaryDataTable.getDistinctValues);
			del.BeginInvoke(m_objBDT, "strCity", "strCountry", "", out strAttribute, out strFilterAttrib, out strModifier, new AsyncCallback(endOfGetWiFiValues), del);				
			
			// 4 - Find unique countries
			del = new WiFiAsyncProcDelegate(BinaryDataTable.getDistinctValues);
			del.BeginInvoke(m_objBDT, "strCountryName", "strCountry", "", out strAttribute, out strFilterAttrib, out strModifier, new AsyncCallback(endOfGetWiFiValues), del);
			
			// 5 - Find unique providers
			del = new WiFiAsyncProcDelegate(BinaryDataTable.getDistinctValues);
			del.BeginInvoke(m_objBDT, "strProvider", "strCountry", "", out strAttribute, out strFilterAttrib, out strModifier, new AsyncCallback(endOfGetWiFiValues), del);	
	
			// 6 - Find unique LocTypes
			del = new WiFiAsyncProcDelegate(BinaryDataTable.getDistinctValues);
			del.BeginInvoke(m_objBDT, "LocType", "LocType", "", out strAttribute, out strFilterAttrib, out strModifier, new AsyncCallback(endOfGetWiFiValues), del);				
		}

		/// <summary>
		/// Runs on a thread-pool thread once per query. The attribute returned by EndInvoke selects
		/// which collection the result goes into.
		/// </summary>
		private static void endOfGetWiFiValues(IAsyncResult objResult)
		{
			Hashtable idhValues;
			string strAttribute, strFilterAttrib, strModifier;
			WiFiAsyncProcDelegate del = (WiFiAsyncProcDelegate)objResult.AsyncState;
			idhValues = del.EndInvoke(out strAttribute, out strFilterAttrib, out strModifier, objResult);
			AppBugsHandler.TraceMessage("GUIContext endOfGetWiFiValues", "Retrieved " + idhValues.Count.ToString() + " values for "+ strAttribute);
			// An attribute not listed here is dropped without error.
			switch(strAttribute)
			{
				case "strCity":
					m_objUValues.Cities = idhValues;
					break;
				case "strLocation":
					m_objUValues.Locations = idhValues;
					break;
				case "strCountryName":
					m_objUValues.Countries = idhValues;
					break;
				case "strState":
					m_objUValues.States = idhValues;
					break;
				case "strProvider":
					m_objUValues.Providers = idhValues;
					break;
				case "LocType":
					m_objUValues.LocTypes = idhValues;
					break;
			}
			// Closes the shared table once every query has reported. Resetting MaxCallers to 0
			// keeps a later comparison from matching again.
			if(BinaryDataTable.CurrentCallers == BinaryDataTable.MaxCallers)
			{
				CloseWiFiDB();
				BinaryDataTable.MaxCallers = 0;
			}
		}
		
		/// <summary>
		/// Makes connections between properties of this private assembly and public properties
		/// of AppHandler.
		/// </summary>
		private void setOtherModulesProperties()
		{			
			dataHandler.ProfilesMgr.ProfilesRootPath = Path.Combine(Application.StartupPath, "Profiles");
		}
		
		/// <summary>
		/// Initializes readonly properties.
		/// </summary>
		private void setContextProperties()
		{
			edition = dataHandler.CriticalDetails.Edition;
			oemFlag = dataHandler.CriticalDetails.OEMFlag;
		}

		/// <summary>
		/// Reads the stored skin and initializes all GUI elements.
		/// </summary>
		private void loadGUIElements()
		{
			langMgrRef = LanguageHandler.Instance;
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(dataHandler.CriticalDetails.GUILanguage);
			langMgrRef.SelectedCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			
			// Zafari executes the appropriate xml skin file.
			SkinResources.ReadSkin(Path.Combine(Path.Combine( Application.StartupPath, STR_SKINS_FOLDER), dataHandler.CriticalDetails.SkinName));
			skinRef = SkinResources.GetSkin();
		}

		/// <summary>
		/// Unloads skin related elements.
		/// </summary>
		private void unloadGUIElements()
		{
			// Requires a loaded skin; skinRef is null afterwards.
			skinRef.DisposeSkin();
			skinRef = null;
		}

		/// <summary>
		/// Function waits till the skin details get loaded. 
		/// </summary>
		private void waitForLoadingGUIElements()
		{
			int count = 0;
			bugHandler.TraceMessage("Waiting for skin to be loaded...");
			// Polls every 500 ms and gives up after 25 tries (about 12.5 s), returning with
			// skinRef possibly still null; the constructor then throws instead of showing any
			// form.
			while(skinRef == null)
			{
				Thread.Sleep(500);
				count++;
				if(count == 25)
				{
					return;
				}
			}
		}

		/// <summary>
		/// This functions is used to close Zafari MDI form and any other active forms.
		/// </summary>
		private void performCloseTasks()
		{
			try
			{
				// Services stop first and the log closes last, so every earlier step can still
				// trace. Failures are logged only if the bugs handler exists.
				bugHandler.TraceMessage("Performing Close Tasks...");
				if(srvThread!=null)
					srvThread.EndServices();
				bugHandler.TraceMessage("Unloading GUI elements...");
				unloadGUIElements();
				// Close Plugins thread.
				bugHandler.TraceMessage("Unloading plugins...");
				if(plgThread != null)
					plgThread.StopPluginsThread();
				dataHandler.CloseApplicationData();
				bugHandler.TraceMessage("Closing ZM...");
				bugHandler.Close();
			}
			catch(Exception e)
			{
				if(bugHandler != null)
					bugHandler.Log(e, false);
			}
		}
		#endregion Private Utility Functions

		#region Private Event Handler
		private void onSplashFormClosed(object sender, EventArgs e)
		{
			splashForm.Closed -= new EventHandler(onSplashFormClosed);
			splashForm.Dispose();
			// The MDI is kept hidden when FirstTimeHide is set, but the notification icon hook
			// still runs.
			if (! FirstTimeHide && mdiForm != null)
            {
                if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
                    mdiForm.TopMost = true;
                mdiForm.Show();
			}
            
            mdiForm.HookToNotificationIcon();
			bugHandler.TraceMessage("Showing MDI..");
			System.Windows.Forms.Application.DoEvents();
		}

		private void onMDIFormClosed(object sender, EventArgs e)
		{
            // Scanning is stopped before the services and the data handler are torn down.
            networkManager.StopScanning();
            performCloseTasks();
            mdiForm.Closed -= new EventHandler(onMDIFormClosed);
            mdiForm.Dispose();
            mdiForm = null;
            splashForm = null;
            Application.DoEvents();
            GC.Collect();
            // Ends the Application.Run loop started in Main.
            Application.Exit();
        }
		#endregion Private Event Handler

		#region Private Utility Functions
		public void SetRegistryKey(RegistryKey regKey,  string subkey, string key, string Val) 
		{ 
			
			try 
			{ 
				RegistryKey rk = regKey; 
				// A missing subkey is created and then reopened for writing, because the value
				// must be set through a writable handle.
				RegistryKey sk1 = rk.OpenSubKey(subkey, true); 
				if ( sk1 == null ) 
				{ 
					rk.CreateSubKey( subkey ); 
					sk1 = rk.OpenSubKey(subkey, true); 
				} 
				sk1.SetValue(key, Val); 
				sk1.Close(); 
			} 
			catch(Exception exc) 
			{ 
				GUIFuncLib.ActiveBugsHandler.Log( exc , "CyreZo"); 
			} 
		} 
		
		/// <summary>
		/// Writes "TRUE" only when the value is absent, so an existing value is never overwritten.
		/// </summary>
		public void SetRegistryKey(RegistryKey regKey,  string subkey, string key) 
		{ 
			try 
			{ 
				RegistryKey rk = regKey; 
				RegistryKey sk1 = rk.OpenSubKey(subkey, true); 
				if ( sk1 != null ) 
				{ 
					if ( sk1.GetValue(key) == null ) 
						SetRegistryKey(regKey,subkey,key,"TRUE"); 
				} 
				else 
					SetRegistryKey(regKey,subkey,key,"TRUE"); 
				
			} 
			catch(Exception exc) 
			{ 
				GUIFuncLib.ActiveBugsHandler.Log(exc , "CyreZo"); 
			} 
		} 
		
		/// <summary>
		/// Returns null when the subkey or the value is missing, or when any error occurs.
		/// </summary>
		public string ReadRegistryKey(RegistryKey regKey, string subkey, string key) 
		{ 
			try 
			{ 
				RegistryKey rk = regKey; 
				RegistryKey sk1 = rk.OpenSubKey(subkey, true); 
				string Val; 
				if ( sk1 != null ) 
				{ 
					if ( sk1.GetValue(key) != null ) 
					{ 
						Val = sk1.GetValue(key).ToString(); 
						sk1.Close(); 
					}
					else
						Val = null;
				} 
				else 
					Val = null;
				return Val; 
			} 
			catch(Exception exc) 
			{ 
				GUIFuncLib.ActiveBugsHandler.Log(exc , "CyreZo"); 
				return null; 
			} 
		} 

		private static void readFromHandle()
		{
			TextReader reader = null;
			try
			{
				if(File.Exists(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath) , "Handle.txt")))
				{					
					reader = new StreamReader(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath) , "Handle.txt"));
					// The file must hold one decimal integer. If parsing fails, a message is shown
					// and sysHandle keeps its previous value.
					int mainHandle=Convert.ToInt32(reader.ReadToEnd().Trim());
					sysHandle = (IntPtr)mainHandle;
					reader.Close();
				}
				else
					GUIContext.sysHandle = System.IntPtr.Zero;
			}
			catch(Exception exc)
			{
				if(reader!=null)
					reader.Close();
				MessageBox.Show(exc.Message);
			}
		}

		/// <summary>
		/// Check for existance of service of given name.
		/// </summary>
		/// <param name="strServName">Name of the Service.</param>
		internal static bool ServiceExists(string strServName)
		{
			bool objRetValue = false;
			try 
			{
				foreach (ServiceController service in ServiceController.GetServices())  
					if (service.ServiceName.ToUpper().Trim() == strServName.ToUpper().Trim())
					{
						objRetValue = true;
						break;
					}
			}
			catch(Exception ex)
			{
				bugHandler.Log(ex, false);
			}
			return objRetValue;
		}
		/// <summary>
		/// This method is used to Start the service of given name.
		/// </summary>
		/// <param name="strServName">Serivce Name.</param>
		internal static void StartService(string strServName)
		{
			ServiceController ObjSCont = new ServiceController();
			try
			{				
				if (!ServiceExists(strServName))
					throw new ApplicationException(strServName + " service does not exist.");
				ObjSCont.ServiceName=strServName ;	
				bugHandler.Log("GUIContext StopService", "Current status of " + strServName + " " + ObjSCont.Status.ToString());
				ObjSCont.Start();
				// new TimeSpan(10000) is 10,000 ticks of 100 ns each, which is 1 ms. A timeout
				// raises an exception that is logged below.
				ObjSCont.WaitForStatus(ServiceControllerStatus.Running,new TimeSpan(10000));
			}
			catch(Exception ex)
			{
				bugHandler.Log(ex, false); 
			}
			finally
			{
				ObjSCont.Close();
				ObjSCont.Dispose();
			}
		}

		/// <summary>
		/// This method is used to stop the service of given name.
		/// </summary>
		/// <param name="strServName">Serivce Name.</param>
		internal static void StopService(string strServName)
		{
			ServiceController ObjSCont = new ServiceController();
			try
			{				
				if (!ServiceExists(strServName))
					throw new ApplicationException(strServName + " service does not exist.");
				ObjSCont.ServiceName=strServName ;	
				bugHandler.Log("GUIContext StopService", "Current status of " + strServName + " " + ObjSCont.Status.ToString());
				ObjSCont.Stop();
				// The same 10,000-tick (1 ms) wait as in StartService.
				ObjSCont.WaitForStatus(ServiceControllerStatus.Stopped,new TimeSpan(10000));
			}
			catch(Exception ex)
			{
				bugHandler.Log(ex, false);
			}
			finally
			{
				ObjSCont.Close();
				ObjSCont.Dispose();
			}
		}

		/// <summary>
		/// This method is used to start the exe file with the specified arguments.
		/// </summary>
		/// <param name="strProcName">Name of the Process to be started.</param>
		/// <param name="isHidden">True if the process should starts in hidden mode.</param>
		/// <param name="isAsyn">Will wait for the process to be exited depending on the value.</param>
		/// <param name="args">Arguments which needs to be passed for the process to start.</param>
		internal static  void StartProcessExe(string strProcName, bool isHidden, bool isAsyn, string args)
		{
			try
			{				
				ProcessStartInfo start = new ProcessStartInfo(strProcName); 
				if(isHidden)
				{
					start.WindowStyle = ProcessWindowStyle.Hidden; 
					start.CreateNoWindow = true;
				}
				// An empty string leaves Arguments unset.
				if(args!= "")
					start.Arguments = args;
				Process proc = Process.Start(start);
				// When isAsyn is false, the caller blocks until the child process exits.
				if (!isAsyn)
					proc.WaitForExit();
			}
			catch(Exception e)
			{
				bugHandler.Log(e, false); 
			}
		}

		/// <summary>
		/// Start main ZM Services thread.
		/// </summary>
		internal static void initServicesThread()
		{
			try
			{
				srvThread = new ServiceThread();
				srvThread.BeginServices();
			}
			catch(Exception e)
			{
				bugHandler.Log(e, false); 
			}
		}

	

		/// <summary>
		/// This method returns if the GUI is already running.
		/// </summary>
		/// <returns>The Process if the exe is running.</returns>
		public static Process GetRunningGUI()
		{
			Process current = Process.GetCurrentProcess(); 
			Process []allProcesses = Process.GetProcessesByName(current.ProcessName); 
			Process RunningProcess = null;
			foreach(Process process in allProcesses) 
			{ 
				if(process.Id != current.Id) 
				{ 
					if(process.ProcessName.Trim() == current.ProcessName.Trim()) 
					{ 
						readFromHandle();
						// Sends message 41251 to the window handle read from Handle.txt, then
						// returns the other process so that Main exits instead of starting a
						// second GUI.
						SendMessage(GUIContext.sysHandle, 41251, IntPtr.Zero, IntPtr.Zero); 
						RunningProcess = process; 
						break; 
					} 
				} 
			}
			return RunningProcess;
		}

		/// <summary>
		/// This method will start the plugins.
		/// </summary>
		internal static void RunPluginsThread()
		{
			PluginsManager.Instance.PathOfPlugins = Path.Combine(Application.StartupPath, "Plugins");
			plgThread = new PluginsThread();
			plgThread.BeginPluginsThread();
		}

		/// <summary>
		/// This method will read the stored SSID's.
		/// </summary>
		/// <returns>Array of SSID's which are stored.</returns>
		internal static string[] GetPrevCons()
		{
			// Entries are separated by "###". Regex.Split turns "A###B###" into "A", "B" and a
			// trailing empty string.
			return Regex.Split(DataHandler.ReadKey("KeyWiFiLastSSIDs"), "###");
		}

		/// <summary>
		/// This method will retrieve the list of providrs to display in SSIDHopping tab.
		/// </summary>
		/// <returns>Array of providers if there are any else null.</returns>
		internal static string[] GetWiFiProviders()
		{
			if(DataHandler.ZMToolkitPreferences.WiFiProviders != null)
				return Regex.Split(DataHandler.ZMToolkitPreferences.WiFiProviders, "###");
			else
				return null;
		}

		/// <summary>
		/// This method will set the indexes of the providers checked.
		/// </summary>
		/// <param name="chklstbxProvs">Checked List box which will be used directly.</param>
		internal static void SetWiFiProviders(System.Windows.Forms.CheckedListBox chklstbxProvs)
		{
			StringBuilder sb = new StringBuilder();
			CheckedListBox.CheckedItemCollection chkIndices = chklstbxProvs.CheckedItems;
			if(chkIndices!=null && chkIndices.Count>0)
			{
				int i=0;
				// Stores at most INT_MAX_PROVIDERS (10) names. Each name is followed by "###",
				// e.g. "A###B###". An empty selection stores an empty string.
				foreach(int index in chklstbxProvs.CheckedIndices)
				{
					if(i==INT_MAX_PROVIDERS)
					{
						break;
					}
					if(chklstbxProvs.GetItemCheckState(index) == CheckState.Checked )
					{
						sb.Append(((FlexListItem)chklstbxProvs.Items[index]).ItemText).Append("###");
						i++;
					}
				}
			}
			//always add with a "###"
			DataHandler.ZMToolkitPreferences.WiFiProviders = sb.ToString();
		}

		/// <summary>
		/// Instantiates BinaryDataTable object
		/// </summary>
		internal static void OpenWiFiDB()
		{
			// Loads the table only once; later calls reuse the open instance.
			if(m_objBDT == null)
				m_objBDT = BinaryDataTable.Load(Path.Combine(Path.Combine(Application.StartupPath, "WLANLocator"), "ZM.WDB"), true);
		}

		/// <summary>
		/// Closes WiFi DB and marks the BinaryDataTable instance for GC.
		/// </summary>
		internal static void CloseWiFiDB()
		{
			// Requires an open table; m_objBDT is null afterwards, so OpenWiFiDB will load it
			// again.
			m_objBDT.Dispose();
			m_objBDT = null;
		}

		#endregion Private Utility Functions

		#region Public Functions
		/// <summary>
		/// This function is used to close Zafari MDI form and any other active forms.
		/// </summary>
		internal void ShutdownApp()
		{
			performCloseTasks();
			Application.Exit();
		}
		#endregion Public Functions

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			bool blnGuiStartValidArg = false;
            blnGuiStartValidArg = false;
			try
			{
				// The first argument must be "zmstart" or "zm2", in any letter case; otherwise the
				// process exits.
				if (args != null && args.Length > 0)
					if (args[0].ToLower() == "zmstart" ||
					    args[0].ToLower() == "zm2")
						blnGuiStartValidArg = true;

				if (!blnGuiStartValidArg)
				{
					MessageBox.Show("You are trying to execute invalid program.", "CyreZo", MessageBoxButtons.OK); 
					System.Environment.Exit(0);
				}
				else if(GetRunningGUI( ) == null)
				{
					InitalizeApplication();
					if (Instance != null)
						Application.Run(Instance);
				}
				else
					System.Environment.Exit(0);
			}
			catch(Exception e ) 
			{ 
				MessageBox.Show("Main Msg: " + e.Message);
				MessageBox.Show("Main StkTrc: " + e.ToString());
				MessageBox.Show("This application is already running!","CyreZo Client");
				Application.Exit(); 
			}
		}

        private void RunProcess(string commandLine)
        {
            Process Process1 = new Process();
            ProcessStartInfo startinfo = new ProcessStartInfo();
            if (commandLine.StartsWith("http://"))
            {
                startinfo.FileName = "iexplore.exe";
                startinfo.Arguments = commandLine;
            }
            else
            {
                FileInfo fInfo = new FileInfo("commandLine.bat");
                StreamWriter sWriter = fInfo.CreateText();
                sWriter.WriteLine(commandLine);
                sWriter.Write(sWriter.NewLine);
                sWriter.Flush();
                sWriter.Close();
                startinfo.FileName = "commandLine.bat";
            }
            startinfo.CreateNoWindow = true;
            Process1.StartInfo = startinfo;
            Process1.Start();
            // Waits at most 25 s. Close releases the handle but does not end a process that is
            // still running.
            Process1.WaitForExit(25000);
            Process1.Close();
        }        
	}
}
