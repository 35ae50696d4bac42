// Available connections, connect and disconnect, VPN and auto-disconnect through the program's own
// classes as it joins them: the main window (FrmMDI) and its connectivity window (FrmConnectivity), the NetworkManager
// that fills the list, and the device stand-in loaded from a world the test writes. The dialogs the program opens are
// answered by a timer of the test's thread (it ticks in the dialog's own message loop), so none waits for a user.
// The device events (a card removed, a resume from hibernation) go through the same main window.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Microsoft.Win32;
using Xunit;

namespace CyreZo.Tests
{
	public class ConnectivityTests : IDisposable
	{
		private const string WORLD = "<World><WLANCard present='true'>"
			+ "<AccessPoint ssid='Office' mac='00-AA-00-00-00-01' signal='5' security='WPA2' key='office-key' bands='g'/>"
			+ "<AccessPoint ssid='Cafe' mac='00-AA-00-00-00-02' signal='3' security='open' bands='g'/>"
			+ "<AccessPoint ssid='Library' mac='00-AA-00-00-00-03' signal='2' security='WEP' key='1234567890' bands='b'/>"
			+ "</WLANCard><LANAdapter present='false'/><Modem present='false'/>"
			+ "<DialupModem present='true'><Number phone='0800 123 456'/></DialupModem></World>";

		private readonly string dir = Path.Combine(Path.GetTempPath(), "CyreZoConnectivity" + Guid.NewGuid().ToString("N"));
		private readonly string oldPlugins = PluginsManager.Instance.PathOfPlugins;
		private readonly string oldProfiles;
		private readonly object oldUIContext;
		private readonly ArrayList oldCatalog;
		private readonly Hashtable oldAssemblies;
		private readonly Dictionary<FieldInfo, object> oldHandlers;
		private readonly object oldNetworkManager;
		private readonly FrmMDI mdi;
		private readonly FrmConnectivity frm;
		private readonly DevicePlugin wlan;
		// files the main window writes beside the program (its window handle, the session log)
		private readonly ProgramFile[] programFiles;

		// The program as it stands once started: devices loaded from the plug-ins folder, the main window with its
		// connectivity window, a saved WLAN profile for "Office".
		public ConnectivityTests()
		{
			JobContext.Ensure();
			programFiles = new ProgramFile[] { new ProgramFile("Handle.txt"), new ProgramFile("Sessions.zbn") };
			Directory.CreateDirectory(dir);
			// the plug-ins manager keeps every plug-in it ever found: it gets back the ones it had when the test ends
			oldCatalog = new ArrayList((ArrayList)JobContext.Field(PluginsManager.Instance, "m_arrCatalog"));
			oldAssemblies = new Hashtable((Hashtable)JobContext.Field(PluginsManager.Instance, "m_htLoadedAssemblies"));
			// and the main window hooks to its device events: they get back the handlers they had
			oldHandlers = typeof(PluginsManager).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)).ToDictionary(f => f, f => f.GetValue(PluginsManager.Instance));
			string devices = typeof(CyreZo.Devices.SimWLANPlugin).Assembly.Location;
			File.Copy(devices, Path.Combine(dir, Path.GetFileName(devices)));
			File.WriteAllText(Path.Combine(dir, "DevicesWorld.xml"), WORLD);
			PluginsManager.Instance.PathOfPlugins = dir;
			PluginsManager.Instance.LoadPlugins();
			for (int i = 0; i < 100 && PluginsManager.Instance.State != PluginsManagerActState.AsyncNOP; i++)
				Thread.Sleep(100);
			// device events are raised on the test's thread, as on the program's window thread
			oldUIContext = JobContext.Field(PluginsManager.Instance, "m_objUIContext");
			JobContext.SetField(PluginsManager.Instance, "m_objUIContext", null);

			oldProfiles = GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath;
			GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath = Path.Combine(dir, "Profiles");
			WLANProfile office = new WLANProfile();
			office.Name = "Office WLAN";
			office.Extension = new ProfileExtension1();
			((ProfileExtension1)office.Extension).ServiceProvider = "Corp";
			office.GeneralInformation.SSID = "Office";
			office.SecurityInformation.NetworkAuthentication = WLANAuthMode.WPA2;
			office.SecurityInformation.DataEncryption = WLANDataEncr.AES;
			office.SecurityInformation.WPASecurityInformation.KeyValue = "office-key";
			GUIFuncLib.DataHandler.ProfilesMgr.SaveProfile(Path.Combine(Path.Combine(dir, "Profiles"), Path.Combine("UserDefined", "WLAN")), office, true);

			GUIContext context = (GUIContext)FormatterServices.GetUninitializedObject(typeof(GUIContext));
			JobContext.SetStatic("instance", context);
			oldNetworkManager = JobContext.GetStatic("networkManager");
			JobContext.SetStatic("networkManager", networks);
			GUIContext.notifyIcon = new NotifyIcon();
			mdi = new FrmMDI();
			JobContext.SetField(context, "mdiForm", mdi);
			frm = new FrmConnectivity();
			JobContext.Call(frm, "FrmConnectivity_Load", frm, EventArgs.Empty);
			JobContext.SetField(mdi, "m_objFrmConnectivity", frm);

			wlan = GUIFuncLib.GetActivePlugin(NetworkType.WLAN);
			Assert.True(wlan.OpenDevice());
			((IConnection)wlan).ConnectionStateChanged += (StateChangedDelegate)Delegate.CreateDelegate(typeof(StateChangedDelegate), mdi, "OnConnectionStateChanged");
		}

		public void Dispose()
		{
			networks.StopScanning();
			((ConnectionHelper)typeof(ConnectionHelper).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).StopConnectionTimer();
			wlan.CloseDevice();
			((System.Threading.Timer)JobContext.Field(mdi, "m_tmrSendSMS")).Change(Timeout.Infinite, Timeout.Infinite);
			frm.Dispose();
			mdi.Dispose();
			JobContext.SetStatic("instance", null);
			JobContext.SetStatic("networkManager", oldNetworkManager);
			GUIContext.notifyIcon.Dispose();
			GUIContext.notifyIcon = null;
			GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath = oldProfiles;
			JobContext.SetField(PluginsManager.Instance, "m_objUIContext", oldUIContext);
			PluginsManager.Instance.UnloadPlugins();
			PluginsManager.Instance.PathOfPlugins = oldPlugins;
			JobContext.SetField(PluginsManager.Instance, "m_arrCatalog", oldCatalog);
			JobContext.SetField(PluginsManager.Instance, "m_htLoadedAssemblies", oldAssemblies);
			foreach (KeyValuePair<FieldInfo, object> handler in oldHandlers)
				handler.Key.SetValue(PluginsManager.Instance, handler.Value);
			try { Directory.Delete(dir, true); } catch (IOException) { }
			foreach (ProgramFile file in programFiles)
				file.Dispose();
		}

		private static NetworkManager networks
		{
			get { return (NetworkManager)typeof(NetworkManager).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
		}

		private UltraGrid grid
		{
			get { return (UltraGrid)JobContext.Field(frm, "dgNetworks"); }
		}

		private ImgButton connectButton
		{
			get { return (ImgButton)JobContext.Field(frm, "imgButtonConnectNetwork"); }
		}

		private UltraGridRow row(string network)
		{
			return grid.Rows.Cast<UltraGridRow>().First(r => (string)r.Cells["NetworkName"].Value == network);
		}

		// The card's scan reaches the main window, then the user presses Refresh List.
		private void scanAndRefresh()
		{
			JobContext.Call(mdi, "OnNetworksAutoScanned", NetworkType.WLAN, ((INetworkSelection)wlan).ScanForNetworks(), (int)DevConstants.NetworkAvailable, "found");
			JobContext.Call(frm, "imgButtonRefresh_MouseUp", frm, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			networks.StopScanning();
		}

		// The user picks a row and presses Connect (Disconnect when connected).
		private void pressConnect(string network)
		{
			grid.ActiveRow = row(network);
			JobContext.Call(frm, "dgNetworks_MouseUp", frm, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			JobContext.Call(frm, "imgButtonConnectNetwork_MouseUp", frm, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			networks.StopScanning();
		}

		private static void press(Form dialog, string handler)
		{
			JobContext.Call(dialog, handler, dialog, EventArgs.Empty);
		}

		[Fact]
		public void TheListShowsOneRowPerNetworkOfTheWorldWithItsProfileAndFollowsTheWorld()
		{
			scanAndRefresh();

			Assert.Equal(new[] { "Cafe", "Library", "Office" }, grid.Rows.Cast<UltraGridRow>().Select(r => (string)r.Cells["NetworkName"].Value).OrderBy(n => n));
			Assert.Equal("Corp", row("Office").Cells["ServiceProvider"].Value);
			Assert.Equal(ProfileType.UserDefined, (ProfileType)row("Office").Cells["ProfileType"].Value);
			Assert.Equal("", row("Cafe").Cells["ServiceProvider"].Value);
			Assert.True(((WLANNetwork)row("Library").Cells["NetworkRef"].Value).IsSecured);
			Assert.False(((WLANNetwork)row("Cafe").Cells["NetworkRef"].Value).IsSecured);
			Assert.Equal(SignalStrengthType.Strongest, ((WLANNetwork)row("Office").Cells["NetworkRef"].Value).SignalStrength);

			// the café's access point goes out of range
			File.WriteAllText(Path.Combine(dir, "DevicesWorld.xml"), WORLD.Replace("signal='3'", "signal='0'"));
			File.SetLastWriteTime(Path.Combine(dir, "DevicesWorld.xml"), DateTime.Now.AddSeconds(5));
			scanAndRefresh();
			Assert.Equal(2, grid.Rows.Count);
			Assert.DoesNotContain(grid.Rows.Cast<UltraGridRow>(), r => (string)r.Cells["NetworkName"].Value == "Cafe");
		}

		// The windows the user sees while the test goes on, noted every 100 ms.
		private static System.Windows.Forms.Timer watch(List<string> shown)
		{
			System.Windows.Forms.Timer screen = new System.Windows.Forms.Timer();
			screen.Interval = 100;
			screen.Tick += delegate { shown.AddRange(Application.OpenForms.Cast<Form>().Where(f => f.Visible).Select(f => f.GetType().Name)); };
			screen.Start();
			return screen;
		}

		[Fact]
		public void ARemovedCardShowsTheRemovalNotificationAndTakesItsAccessPointsWithIt()
		{
			scanAndRefresh();

			// the card is taken out: the device monitor's next pass (here on the test's thread) finds it gone, while the
			// user watches the screen and the log (the 3 s scans resume while the removed device is notified)
			PluginsManager.Instance.DeInitializeDeviceMonitor();
			File.WriteAllText(Path.Combine(dir, "DevicesWorld.xml"), WORLD.Replace("<WLANCard present='true'>", "<WLANCard present='false'>"));
			File.SetLastWriteTime(Path.Combine(dir, "DevicesWorld.xml"), DateTime.Now.AddSeconds(5));
			List<string> shown = new List<string>(), errors = new List<string>();
			LogEvent logged = delegate(LogInfoLevel level, string message, System.Drawing.Color color) { if (level == LogInfoLevel.Error) errors.Add(message); };
			BugsHandler.Instance.InfoLogged += logged;
			using (watch(shown))
			{
				JobContext.Call(PluginsManager.Instance, "checkDevices");
			}
			BugsHandler.Instance.InfoLogged -= logged;
			Assert.Contains("DeviceRemovalNotification", shown);
			Assert.Empty(errors);
			Assert.Equal(0, grid.Rows.Count);
		}

		[Fact]
		public void AfterHibernationTheProgramAsksAboutTheConnectionAndScansAgainOnceTheDevicesAreBack()
		{
			// what the plug-ins raise reaches the test's thread, as the program's window thread
			JobContext.SetField(PluginsManager.Instance, "m_objUIContext", new WindowsFormsSynchronizationContext());
			System.Timers.Timer scanning = (System.Timers.Timer)JobContext.Field(networks, "tmrNetworkScan");
			List<string> shown = new List<string>();
			using (watch(shown))
			{
				// the machine goes to standby and wakes up: the power broadcasts Windows sends the main window
				foreach (int power in new int[] { 0x0000, 0x0012 })
					JobContext.Call(mdi, "WndProc", Message.Create(mdi.Handle, 0x0218, (IntPtr)power, IntPtr.Zero));
				Assert.False(scanning.Enabled);
				// the devices are loaded again once the ZMSCM service lets them
				((PluginsThread)JobContext.GetStatic("plgThread")).CanLoadPlugins = true;
				for (int i = 0; i < 100 && !scanning.Enabled; i++)
				{
					Application.DoEvents();
					Thread.Sleep(100);
				}
			}
			bool resumed = scanning.Enabled;
			networks.StopScanning();
			Assert.Contains("frmMsgAfterHibernation", shown);
			Assert.True(resumed);
			Form question = Application.OpenForms.OfType<frmMsgAfterHibernation>().Single();
			press(question, "imgButtonOk_Click");
		}

		[Fact]
		public void WLANRadioOffRightAfterTheScansStartEmptiesTheWLANRows()
		{
			// a modem is put in and registers on Vodafone, the main window gets it; the card reports its access points
			File.WriteAllText(Path.Combine(dir, "DevicesWorld.xml"), WORLD.Replace("<Modem present='false'/>", "<Modem present='true'><SIM present='true'/>"
				+ "<Operator name='Vodafone' mcc='262' mnc='02' technology='UMTS' state='current' signal='4'/></Modem>"));
			File.SetLastWriteTime(Path.Combine(dir, "DevicesWorld.xml"), DateTime.Now.AddSeconds(5));
			PluginsManager.Instance.LoadPlugins();
			for (int i = 0; i < 100 && PluginsManager.Instance.State != PluginsManagerActState.AsyncNOP; i++)
				Thread.Sleep(100);
			DevicePlugin modem = GUIFuncLib.GetActivePlugin(NetworkType.UMTS);
			Assert.True(modem.OpenDevice());
			for (int i = 0; i < 100 && ((INetworkSelection)modem).Selected == null; i++)
				Thread.Sleep(100);
			JobContext.Call(mdi, "OnNetworkStateChanged", NetworkType.UMTS, (int)DevConstants.NetworkUpStatus, "Vodafone", NetworkStateType.InRange);
			JobContext.Call(mdi, "OnNetworksAutoScanned", NetworkType.WLAN, ((INetworkSelection)wlan).ScanForNetworks(), (int)DevConstants.NetworkAvailable, "found");
			// the scans start: the first shows Vodafone and the access points
			networks.StartScanning();
			networks.StopScanning();
			JobContext.Call(networks, "OnScanEvent", null, null);
			Assert.Equal(4, grid.Rows.Count);

			// Settings > Radio > Switch WLAN Radio Off (the menu follows the card's radio, as once the devices are opened)
			JobContext.Call(mdi, "CheckWLANRadio");
			JobContext.Call(mdi, "menuCommandWLANRadio_Click", null, EventArgs.Empty);
			JobContext.Call(networks, "OnScanEvent", null, null);
			Assert.Equal(new[] { "Vodafone" }, grid.Rows.Cast<UltraGridRow>().Select(r => (string)r.Cells["NetworkName"].Value));
			modem.CloseDevice();
		}

		[Fact]
		public void ScansWithNoNetworkOrOnlyWeakOnesShowTheTipsWhoseCancelResumesScanning()
		{
			string world = Path.Combine(dir, "DevicesWorld.xml");
			mdi.isMDIUP = true;
			List<string> tips = new List<string>();
			using (User user = new User().Answers("frmTopTipsDial", d => { tips.Add(FrmMDI.supportInvoker); press(d, "imgButtonCancel_Click"); }))
			{
				// every access point out of range: the seventh scan without a network shows the tip
				File.WriteAllText(world, WORLD.Replace("signal='5'", "signal='0'").Replace("signal='3'", "signal='0'").Replace("signal='2'", "signal='0'"));
				File.SetLastWriteTime(world, DateTime.Now.AddSeconds(5));
				scanAndRefresh();
				for (int i = 0; i < 7; i++)
					JobContext.Call(networks, "OnScanEvent", null, null);
				Assert.Equal(new[] { "NoSignal" }, tips);
				Assert.True(((System.Timers.Timer)JobContext.Field(networks, "tmrNetworkScan")).Enabled);
				networks.StopScanning();

				// only access points below full strength: the second scan shows the low-signal tip
				File.WriteAllText(world, WORLD.Replace("signal='5'", "signal='1'"));
				File.SetLastWriteTime(world, DateTime.Now.AddSeconds(10));
				scanAndRefresh();
				for (int i = 0; i < 2; i++)
					JobContext.Call(networks, "OnScanEvent", null, null);
				Assert.Equal(new[] { "NoSignal", "LowSignal" }, tips);
				networks.StopScanning();
			}
		}

		[Fact]
		public void ConnectWithTheSavedProfileThenDisconnect()
		{
			scanAndRefresh();
			JobContext.Call(frm, "FrmConnectivity_Activated", frm, EventArgs.Empty);
			networks.StopScanning();

			pressConnect("Office");
			Assert.True(mdi.IsConnected);
			Assert.Equal(NetworkType.WLAN, mdi.ConnectedNetwork);
			Assert.Equal("Office", ((WLANNetwork)((INetworkSelection)wlan).Selected).SSID);
			Assert.Equal("Office WLAN", mdi.CurrentProfile.Name);
			Assert.Equal(ZMConnectState.Connected, connectButton.Tag);
			Assert.Equal(JobContext.Text(Common.Disconnect), connectButton.Caption);
			Assert.Equal("Connected", row("Office").Cells["IsConnected"].Value);
			// the tray: its text and its Disconnect item
			Assert.Equal(JobContext.Text(Common.WLAN_Connected), ((NotifyIcon)JobContext.Field(mdi, "notifyIconMDI")).Text);
			Assert.True(((MenuItem)JobContext.Field(mdi, "menuItemDisconnect")).Enabled);

			pressConnect("Office");
			Assert.False(mdi.IsConnected);
			Assert.Null(((INetworkSelection)wlan).Selected);
			Assert.Equal(ZMConnectState.NotConnected, connectButton.Tag);
			Assert.Equal(JobContext.Text(Common.Connect), connectButton.Caption);
			Assert.False(((MenuItem)JobContext.Field(mdi, "menuItemDisconnect")).Enabled);
		}

		[Fact]
		public void ADialUpConnectionShowsOnlineThenOffline()
		{
			DevicePlugin dialup = GUIFuncLib.GetActivePlugin(NetworkType.DIALUP);
			((IConnection)dialup).ConnectionStateChanged += (StateChangedDelegate)Delegate.CreateDelegate(typeof(StateChangedDelegate), mdi, "OnConnectionStateChanged");
			DialupProfile profile = new DialupProfile();
			profile.Name = "Free call";
			profile.DialupInformation.Phone = "0800 123 456";
			Indicator status = (Indicator)JobContext.Field(mdi, "indicatorConnStatus");

			Assert.True(mdi.ConnectViaPlugin(NetworkType.DIALUP, profile));
			Assert.Same(GUIFuncLib.ActiveSkin.IMAGES_STATUS_NETWORKCONNECT, status.CaptionImage);
			mdi.DisconnectViaPlugin();
			Assert.False(mdi.IsConnected);
			Assert.Same(GUIFuncLib.ActiveSkin.IMAGES_STATUS_NETWORKDISCONNECT, status.CaptionImage);
		}

		[Fact]
		public void AWrongWEPKeyIsRefusedByTheDeviceAndTheErrorShown()
		{
			scanAndRefresh();
			JobContext.Call(frm, "FrmConnectivity_Activated", frm, EventArgs.Empty);
			networks.StopScanning();

			using (User user = new User().Answers("FrmWepKey", d => { ((Control)JobContext.Field(d, "txtEncKey")).Text = "0000000000"; press(d, "imgButtonOk_Click"); }))
			{
				pressConnect("Library");
				Assert.Equal(new[] { "FrmWepKey", JobContext.Text(Common.WLAN_AP_Problem) }, user.Seen);
			}
			Assert.False(mdi.IsConnected);
			Assert.Null(((INetworkSelection)wlan).Selected);
			Assert.Equal(ZMConnectState.NotConnected, connectButton.Tag);
		}

		[Fact]
		public void PropertiesOfANetworkWithAPredefinedProfileSavesWhatTheEditorAcceptsAsAUserDefinedProfile()
		{
			WLANProfile hotspot = new WLANProfile();
			hotspot.Name = "Cafe Hotspot";
			hotspot.GeneralInformation.SSID = "Cafe";
			string predefined = Path.Combine(Path.Combine(dir, "Profiles"), Path.Combine("PreDefined", "WLAN"));
			GUIFuncLib.DataHandler.ProfilesMgr.SaveProfile(predefined, hotspot, true);
			byte[] shipped = File.ReadAllBytes(Path.Combine(predefined, "Cafe Hotspot.xml"));
			scanAndRefresh();

			grid.ActiveRow = row("Cafe");
			JobContext.Call(frm, "dgNetworks_MouseUp", frm, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			using (User user = new User().Answers("FrmWLANProf", d => press(d, "imgButtonOk_Click")))
			{
				JobContext.Call(frm, "imgButtonProperties_MouseUp", frm, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
				networks.StopScanning();
				Assert.Equal(new[] { "FrmWLANProf" }, user.Seen);
			}
			string saved = Path.Combine(Path.Combine(Path.Combine(dir, "Profiles"), Path.Combine("UserDefined", "WLAN")), "Cafe Hotspot.xml");
			Assert.Equal("Cafe", ((WLANProfile)GUIFuncLib.DataHandler.ProfilesMgr.LoadProfile(saved, typeof(WLANProfile))).GeneralInformation.SSID);
			Assert.Equal(shipped, File.ReadAllBytes(Path.Combine(predefined, "Cafe Hotspot.xml")));
		}

		// A click on the list at that row's first cell, as the mouse gives it to the grid.
		private static void clickRow(DataGrid list, int index)
		{
			System.Drawing.Rectangle cell = list.GetCellBounds(index, 0);
			MouseEventArgs at = new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0);
			JobContext.Call(list, "OnMouseDown", at);
			JobContext.Call(list, "OnMouseUp", at);
			JobContext.Call(list, "OnClick", EventArgs.Empty);
		}

		[Fact]
		public void TheWLANManagerListsTheProfilesItAddsAndRemovesAndItsListTakesAClickAfterEach()
		{
			// a fresh install: no profile of the user's yet
			string folder = Path.Combine(Path.Combine(dir, "Profiles"), Path.Combine("UserDefined", "WLAN"));
			File.Delete(Path.Combine(folder, "Office WLAN.xml"));
			using (FrmWLANMgr mgr = new FrmWLANMgr())
			{
				mgr.Show();
				press(mgr, "tmrWLANMgr_Tick");
				DataGrid list = (DataGrid)JobContext.Field(mgr, "dgProfiles");
				Queue<string> names = new Queue<string>(new[] { "Home", "Cafe" });
				using (User user = new User().Answers("FrmWLANProf", d => { string name = names.Dequeue(); ProfileJobsTests.type(d, "txtProfName", name); ProfileJobsTests.type(d, "txtSSID", name + "Net"); press(d, "imgButtonOk_Click"); }))
				{
					press(mgr, "imgButtonAddProf_Click");
					press(mgr, "imgButtonAddProf_Click");
				}
				clickRow(list, 1);
				Assert.Equal(Path.Combine(folder, "Cafe.xml"), JobContext.Field(mgr, "m_strCurProfilePath"));

				press(mgr, "imgButtonRemoveProf_Click");
				Assert.False(File.Exists(Path.Combine(folder, "Cafe.xml")));
				clickRow(list, 0);
				Assert.Equal(Path.Combine(folder, "Home.xml"), JobContext.Field(mgr, "m_strCurProfilePath"));
				mgr.Close();
			}
		}

		// HKCU\Software\CyreZo LicensePending, read and written the way the program does (a key opened for each use)
		private static object licensePending
		{
			get
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\CyreZo"))
					return key.GetValue("LicensePending");
			}
			set
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\CyreZo"))
					if (value == null)
						key.DeleteValue("LicensePending", false);
					else
						key.SetValue("LicensePending", value);
			}
		}

		[Fact]
		public void TheVPNButtonShowsTheTermsWhileTheLicenceIsPending()
		{
			object pending = licensePending;
			try
			{
				licensePending = "TRUE";
				((TextBox)JobContext.Field(frm, "txtTunnelName")).Text = "vpn.example.com";
				MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);

				using (User user = new User().Answers("FrmTerms", d => press(d, "imgButtonReject_Click")))
				{
					JobContext.Call(frm, "imgButtonConnectVPN_MouseUp", frm, click);
					Assert.Equal(new[] { "FrmTerms" }, user.Seen);
				}
				Assert.Equal("TRUE", licensePending);

				using (User user = new User().Answers("FrmTerms", d => press(d, "imgButtonAccept_Click")))
				{
					JobContext.Call(frm, "imgButtonConnectVPN_MouseUp", frm, click);
					Assert.Equal(new[] { "FrmTerms" }, user.Seen);
				}
				Assert.Equal("FALSE", licensePending);

				// accepted once: the button goes on without the terms
				using (User user = new User())
				{
					JobContext.Call(frm, "imgButtonConnectVPN_MouseUp", frm, click);
					Assert.Empty(user.Seen);
				}
			}
			finally
			{
				licensePending = pending;
			}
		}

		[Fact]
		public void DisconnectingTheNetworkEndsTheVPNTunnel()
		{
			scanAndRefresh();
			JobContext.Call(frm, "FrmConnectivity_Activated", frm, EventArgs.Empty);
			networks.StopScanning();
			pressConnect("Office");
			// the tunnel as FrmConnectivity.connectVPNViaProfile starts it, the VPN client stand-in as its program
			RasConnData tunnel = new RasConnData();
			tunnel.conType = VPNConnectionType.CiscoIPSec;
			tunnel.DeviceName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ciscovpn");
			mdi.CurrentVPNManager = new VPNManager(tunnel.conType);
			mdi.CurrentVPNManager.VPNStateChanged += new StateChangedDelegate(mdi.onVPNStateChanged);
			mdi.CurrentVPNManager.Connect(tunnel);
			Assert.True(mdi.IsVPNConnected);
			System.Diagnostics.Process client = (System.Diagnostics.Process)JobContext.Field(mdi.CurrentVPNManager, "m_objNewProcess");
			try
			{
				pressConnect("Office");
				Assert.False(mdi.IsConnected);
				Assert.True(client.WaitForExit(5000));
				Assert.False(mdi.IsVPNConnected);

				// a VPN client that ends by itself takes the tunnel with it
				mdi.CurrentVPNManager = new VPNManager(tunnel.conType);
				mdi.CurrentVPNManager.VPNStateChanged += new StateChangedDelegate(mdi.onVPNStateChanged);
				mdi.CurrentVPNManager.Connect(tunnel);
				Assert.True(mdi.IsVPNConnected);
				client = (System.Diagnostics.Process)JobContext.Field(mdi.CurrentVPNManager, "m_objNewProcess");
				client.Kill();
				for (int i = 0; i < 50 && mdi.IsVPNConnected; i++)
				{
					Application.DoEvents();
					Thread.Sleep(100);
				}
				Assert.False(mdi.IsVPNConnected);
			}
			finally
			{
				if (!client.HasExited)
					client.Kill();
			}
		}

		[Fact]
		public void TheVPNAdapterTunnelGivesRasdialThePasswordOnItsInputNotOnItsCommandLine()
		{
			// rasdial as the tunnel runs it, noting its arguments and the line it reads
			string dir = Path.Combine(Path.GetTempPath(), "rasdial" + Guid.NewGuid().ToString("N")), rasdial = Path.Combine(dir, "rasdial");
			string path = Environment.GetEnvironmentVariable("PATH");
			Directory.CreateDirectory(dir);
			File.WriteAllText(rasdial, "#!/bin/sh\necho \"$@\" > \"$0.args\"\ntimeout 5 head -n 1 > \"$0.input\"\n");
			System.Diagnostics.Process.Start("chmod", "+x " + rasdial).WaitForExit();
			try
			{
				Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
				RasConnData tunnel = new RasConnData();
				tunnel.conType = VPNConnectionType.VPNADAPTER;
				tunnel.ConnectionName = "Office VPN";
				tunnel.UserName = "jdoe";
				tunnel.Password = "secret";
				VPNManager vpn = new VPNManager(tunnel.conType);
				vpn.Connect(tunnel);
				Assert.True(vpn.IsConnected);
				Assert.Equal("Office VPN jdoe *", File.ReadAllText(rasdial + ".args").Trim());
				Assert.Equal("secret", File.ReadAllText(rasdial + ".input").Trim());
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void AutoDisconnectYesKeepsTheConnectionNoOrTheTimeOutEndsIt()
		{
			scanAndRefresh();
			JobContext.Call(frm, "FrmConnectivity_Activated", frm, EventArgs.Empty);
			networks.StopScanning();
			pressConnect("Office");
			Assert.True(mdi.IsConnected);

			// the connection timer's call, as ConnectionHelper makes it when the AutoDisconnect.xml duration is over
			using (User user = new User().Answers("FrmAutoDisconnect", d => press(d, "imgButtonOk_Click")))
				JobContext.Call(mdi, "ShowAutoDisconnectDialog", 1);
			Assert.True(mdi.IsConnected);

			using (User user = new User().Answers("FrmAutoDisconnect", d => press(d, "imgButtonCancel_Click")))
			{
				JobContext.Call(mdi, "ShowAutoDisconnectDialog", 1);
				Assert.Equal(new[] { "FrmAutoDisconnect" }, user.Seen);
			}
			Assert.False(mdi.IsConnected);
			Assert.Null(((INetworkSelection)wlan).Selected);

			// unanswered, the dialog's countdown timer ends it from its own thread when the minutes are over
			pressConnect("Office");
			Assert.True(mdi.IsConnected);
			using (User user = new User().Answers("FrmAutoDisconnect", d => ThreadPool.QueueUserWorkItem(delegate { JobContext.Call(d, "CloseTimeBasedDialog", JobContext.Field(d, "objState")); })))
				JobContext.Call(mdi, "ShowAutoDisconnectDialog", 1);
			Assert.False(mdi.IsConnected);
		}
	}
}
