// The cellular settings (Band Selection, Network Selection), the dial-up accounts of Account Credentials, the add-on
// plug-in acts of the menus and the technical log window, driven through the program's own classes. The main
// window is used without its frame (its constructor starts timers, device hooks and the tray): only the members
// a handler reads are given to it. The device is the stand-in of stubs/Devices; the add-ons are those of stubs/GUIPlugins.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Menus;
using Xunit;

namespace CyreZo.Tests
{
	public class SettingsActsLogsTests
	{
		private const string ModemWorld = "<World><WLANCard present='false'/><LANAdapter present='false'/>"
			+ "<DialupModem present='false'/><Modem present='true'><SIM present='true' pin='1234' pinEnabled='false'/>"
			+ "<Operator name='Vodafone' mcc='262' mnc='02' technology='UMTS' state='current' signal='4'/>"
			+ "<Operator name='T-Mobile' mcc='262' mnc='01' technology='EDGE' state='available' signal='3'/>"
			+ "<Operator name='E-Plus' mcc='262' mnc='03' technology='GPRS' state='forbidden' signal='2'/>"
			+ "<Band name='GSM 900/1800' selected='false'/><Band name='UMTS 2100' selected='true'/>"
			+ "<Band name='Automatic' selected='false'/></Modem></World>";

		private static MenuCommand item(MenuCommand menu, string text)
		{
			foreach (MenuCommand cmd in menu.MenuCommands)
				if (cmd.Text.Replace("&", "") == text)
					return cmd;
			return null;
		}

		// The plug-ins the manager knows (one instance per class of each folder it has read), kept aside while a test
		// gives it a folder of its own, then given back.
		private static ArrayList catalog()
		{
			return (ArrayList)JobContext.Field(PluginsManager.Instance, "m_arrCatalog");
		}

		private static ArrayList savedCatalog;
		private static string savedPathOfPlugins;

		// Loads the device stand-in with the world given, as the program loads Plugins\, and opens the modem.
		private static DevicePlugin openModem(string world)
		{
			string dir = Path.Combine(Path.GetTempPath(), "CyreZoPlugins" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string assembly = typeof(CyreZo.Devices.SimCellularPlugin).Assembly.Location;
			File.Copy(assembly, Path.Combine(dir, Path.GetFileName(assembly)));
			File.WriteAllText(Path.Combine(dir, "DevicesWorld.xml"), world);

			PluginsManager manager = PluginsManager.Instance;
			manager.UnloadPlugins();
			savedCatalog = new ArrayList(catalog());
			catalog().Clear();
			savedPathOfPlugins = manager.PathOfPlugins;
			manager.PathOfPlugins = dir;
			manager.LoadPlugins();
			for (int i = 0; i < 100 && manager.State != PluginsManagerActState.AsyncNOP; i++)
				Thread.Sleep(100);
			DevicePlugin modem = manager.GetActivePlugin(NetworkType.UMTS);
			Assert.NotNull(modem);
			Assert.True(modem.OpenDevice());
			// the SIM and the operator are known from the first poll of the device
			for (int i = 0; i < 100 && !((ISIM)modem).SIMStatus.getStatus(SIMStateType.Secured); i++)
				Thread.Sleep(100);
			return modem;
		}

		private static void closeModem(DevicePlugin modem)
		{
			modem.CloseDevice();
			PluginsManager.Instance.UnloadPlugins();
			catalog().Clear();
			catalog().AddRange(savedCatalog);
			PluginsManager.Instance.PathOfPlugins = savedPathOfPlugins;
		}

		[Fact]
		public void BandChosenInBandSelectionMenuIsSelectedOnTheModem()
		{
			JobContext.Ensure();
			DevicePlugin modem = openModem(ModemWorld);
			try
			{
				FrmMDI mdi = JobContext.MainWindowWithoutFrame();
				JobContext.SetField(mdi, "menuCommandBandSelection", new MenuCommand("Band Selection"));
				JobContext.Call(mdi, "createBandsSubmenu");
				MenuCommand bands = (MenuCommand)JobContext.Field(mdi, "menuCommandBandSelection");

				// the bands the modem supports, the selected one checked
				Assert.Equal(3, bands.MenuCommands.Count);
				Assert.Equal("GSM 900/1800", bands.MenuCommands[0].Text);
				Assert.True(bands.MenuCommands[1].Checked);

				JobContext.Call(mdi, "menuBand_Click", bands.MenuCommands[0], EventArgs.Empty);

				foreach (Band band in ((IBandSelection)modem).SupportedBands)
					Assert.Equal(band.Name == "GSM 900/1800", band.Selected);
				Assert.True(bands.MenuCommands[0].Checked);
				Assert.False(bands.MenuCommands[1].Checked);
				Assert.False(bands.MenuCommands[2].Checked);
			}
			finally
			{
				closeModem(modem);
			}
		}

		[Fact]
		public void NetworkSelectionListsTheOperatorsAndGoesBackToAutomaticWhenTheModemRefuses()
		{
			JobContext.Ensure();
			DevicePlugin modem = openModem(ModemWorld);
			try
			{
				// as Settings > Cellular Settings > Network Selection builds it
				using (FrmNetworkSel frm = new FrmNetworkSel())
				{
					JobContext.Call(frm, "imgButtonQuery_Click", frm, EventArgs.Empty);
					DataTable networks = (DataTable)JobContext.Field(frm, "m_dtSource");
					Assert.Equal(3, networks.Rows.Count);
					Assert.Equal("T-Mobile", networks.Rows[1][0]);
					Assert.Equal(NetworkStateType.Forbidden.ToString(), networks.Rows[2][2]);

					// T-Mobile's row chosen, then the modem cannot take it (its radio went off):
					// no message, the modem is put back to automatic selection
					DataGrid grid = (DataGrid)JobContext.Field(frm, "dgNetworks");
					Assert.NotEqual(IntPtr.Zero, grid.Handle);
					grid.CurrentCell = new DataGridCell(1, 0);
					JobContext.Call(frm, "dgNetworks_Click", frm, EventArgs.Empty);
					Assert.Equal("T-Mobile", ((Gen25Network)JobContext.Field(frm, "m_objSelNetwork")).Name);

					// sorted by name (a click on the header), the first row chosen is the operator it shows
					networks.DefaultView.Sort = networks.Columns[0].ColumnName;
					grid.CurrentCell = new DataGridCell(0, 0);
					JobContext.Call(frm, "dgNetworks_Click", frm, EventArgs.Empty);
					Assert.Equal("E-Plus", ((Gen25Network)JobContext.Field(frm, "m_objSelNetwork")).Name);
					grid.CurrentCell = new DataGridCell(1, 0);
					JobContext.Call(frm, "dgNetworks_Click", frm, EventArgs.Empty);
					((IRadio)modem).Enabled = false;
					JobContext.Call(frm, "imgButtonSelect_Click", frm, EventArgs.Empty);
					Assert.Equal(NetworkSelectionMode.Auto, ((INetworkSelection)modem).ModeOfSelection);
				}
			}
			finally
			{
				closeModem(modem);
			}
		}

		// The add-on plug-ins given, loaded as the program loads them: copied into <app>\GUIPlugins, then
		// FrmMDI.loadGUIPlugins. unloadAddOns closes their windows and removes the copies.
		private static ProgramFile[] loadAddOns(FrmMDI mdi, params Type[] plugins)
		{
			ProgramFile[] copies = new ProgramFile[plugins.Length];
			Directory.CreateDirectory(Path.Combine(Application.StartupPath, "GUIPlugins"));
			for (int i = 0; i < plugins.Length; i++)
			{
				copies[i] = new ProgramFile(Path.Combine("GUIPlugins", Path.GetFileName(plugins[i].Assembly.Location)));
				File.Copy(plugins[i].Assembly.Location, copies[i].FullName, true);
			}
			JobContext.SetField(mdi, "guiPlugins", new ArrayList());
			JobContext.Call(mdi, "loadGUIPlugins");
			return copies;
		}

		private static void unloadAddOns(FrmMDI mdi, ProgramFile[] copies)
		{
			JobContext.Call(mdi, "unloadGUIPlugins");
			foreach (ProgramFile copy in copies)
				copy.Dispose();
		}

		[Fact]
		public void ANetworkChosenInNetworkSelectionReplacesTheOldOperatorInTheList()
		{
			JobContext.Ensure();
			DevicePlugin modem = openModem(ModemWorld);
			FrmMDI mdi = JobContext.MainWindowWithoutFrame();
			NetworkStateChangedDelegate state = (NetworkStateChangedDelegate)Delegate.CreateDelegate(typeof(NetworkStateChangedDelegate), mdi, "OnNetworkStateChanged");
			((INetworkState)modem).NetworkStateChanged += state;
			try
			{
				// the modem's registration on Vodafone, as the main window got it
				state(NetworkType.UMTS, (int)DevConstants.NetworkUpStatus, "Vodafone", NetworkStateType.InRange);
				Assert.Equal("Vodafone", ((Gen25Network)JobContext.Field(mdi, "m_umtsNetwork")).Name);

				using (User user = new User())
				using (FrmNetworkSel frm = new FrmNetworkSel())
				{
					JobContext.Call(frm, "imgButtonQuery_Click", frm, EventArgs.Empty);
					DataGrid grid = (DataGrid)JobContext.Field(frm, "dgNetworks");
					Assert.NotEqual(IntPtr.Zero, grid.Handle);
					grid.CurrentCell = new DataGridCell(1, 0);
					JobContext.Call(frm, "dgNetworks_Click", frm, EventArgs.Empty);
					JobContext.Call(frm, "imgButtonSelect_Click", frm, EventArgs.Empty);
				}
				// the list's cellular networks: T-Mobile only
				Assert.Null(JobContext.Field(mdi, "m_umtsNetwork"));
				Assert.Equal("T-Mobile", ((Gen25Network)JobContext.Field(mdi, "m_gprsNetwork")).Name);
			}
			finally
			{
				((INetworkState)modem).NetworkStateChanged -= state;
				closeModem(modem);
			}
		}

		[Fact]
		public void AddOnPluginsEnableTheirMenusAndGetTheirActs()
		{
			JobContext.Ensure();
			FrmMDI mdi = JobContext.MainWindowWithoutFrame();
			foreach (string menu in new string[] { "menuCommandFile", "menuCommandSettings", "menuCommandTools" })
				JobContext.SetField(mdi, menu, new MenuCommand(menu));
			JobContext.Call(mdi, "createFileMenuMenus");
			JobContext.Call(mdi, "createSettingsMenus");
			JobContext.Call(mdi, "createProfileMgrMenus");
			MenuCommand file = (MenuCommand)JobContext.Field(mdi, "menuCommandFile");
			// the contacts submenus come before Disconnect and Exit, which stays last; off until their plug-in is there
			Assert.Equal("Disconnect and Exit", file.MenuCommands[file.MenuCommands.Count - 1].Text.Replace("&", ""));
			Assert.False(item(item(file, "Import Contacts"), "From File").Enabled);

			ProgramFile[] addOns = loadAddOns(mdi, typeof(GUIImpExpContactsPlugin), typeof(GUIElementPlugin));
			try
			{
				Assert.True(item(item(file, "Import Contacts"), "From File").Enabled);
				Assert.True(item(item(file, "Export Contacts"), "To File").Enabled);
				item(item(file, "Export Contacts"), "To File").OnClick(EventArgs.Empty);
				Assert.Equal(500, GUIImpExpContactsPlugin.LastActCode);
				Assert.Equal(new object[] { "OPENEXPTOFILE" }, GUIImpExpContactsPlugin.LastActArguments);

				// Help > Logs > Email Technical Logs
				JobContext.Call(mdi, "menuCommandLogMails_Click", null, EventArgs.Empty);
				Assert.Equal(1000, GUIElementPlugin.LastActCode);
				Assert.Equal(new object[] { "OPENLOGS" }, GUIElementPlugin.LastActArguments);
			}
			finally
			{
				unloadAddOns(mdi, addOns);
			}
		}

		[Fact]
		public void ChangeDeviceOpensTheDeviceManager()
		{
			JobContext.Ensure();
			FrmMDI mdi = JobContext.MainWindowWithoutFrame();
			JobContext.SetField(mdi, "menuCommandSettings", new MenuCommand("Settings"));
			JobContext.Call(mdi, "createSettingsMenus");
			ProgramFile[] addOns = loadAddOns(mdi, typeof(GUIDevMgrPlugin));
			try
			{
				MenuCommand settings = (MenuCommand)JobContext.Field(mdi, "menuCommandSettings");
				item(item(settings, "Cellular Settings"), "Change Device").OnClick(EventArgs.Empty);
				Assert.Equal(2000, GUIDevMgrPlugin.LastActCode);
				Assert.Equal(new object[] { "OPENDEVICEMANAGER" }, GUIDevMgrPlugin.LastActArguments);
			}
			finally
			{
				unloadAddOns(mdi, addOns);
			}
		}

		[Fact]
		public void SimPinCommandAsksTheSimPluginToEnableOrDisableByTheSimLock()
		{
			JobContext.Ensure();
			DevicePlugin modem = openModem(ModemWorld);
			FrmMDI mdi = JobContext.MainWindowWithoutFrame();
			SimPlugin plugin = new SimPlugin();
			plugin.SetControllerRef(mdi);
			JobContext.SetField(mdi, "guiPlugins", new ArrayList(new object[] { plugin }));
			try
			{
				JobContext.Call(mdi, "menuCommandEnableSIMPIN_Click", null, EventArgs.Empty);
				Assert.Equal(800, SimPlugin.LastActCode);
				Assert.Equal(new object[] { Common.Enable }, SimPlugin.LastActArguments);

				// the PIN lock switched on: the same command asks to disable it
				Assert.True(((ISIM)modem).EnablePIN("1234", true));
				JobContext.Call(mdi, "menuCommandEnableSIMPIN_Click", null, EventArgs.Empty);
				Assert.Equal(new object[] { Common.Disable }, SimPlugin.LastActArguments);

				JobContext.Call(mdi, "menuCommandChangeSIMPIN_Click", null, EventArgs.Empty);
				Assert.Equal(800, SimPlugin.LastActCode);
				Assert.Equal(new object[] { Common.Change }, SimPlugin.LastActArguments);
			}
			finally
			{
				plugin.UnloadMenus();
				closeModem(modem);
			}
		}

		[Fact]
		public void DialAccountsSavedAreReadBackByAccountCredentials()
		{
			JobContext.Ensure();
			AppDataHandler data = AppDataHandler.Instance;
			string oldPath = data.PathOfData;
			string dir = Path.Combine(Path.GetTempPath(), "CyreZoData" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				data.PathOfData = dir;
				// each account saved through Settings > Account Credentials' Save (its "saved" box answered)
				string[,] accounts = { { "HOME", "homeuser", "homepw", "HOMEDOM" }, { "NETWORK AGGREGATOR", "nauser", "napw", "" } };
				using (new User())
				using (FrmDialSettings frm = new FrmDialSettings())
					for (int i = 0; i < 2; i++)
					{
						((FlexComboBox)JobContext.Field(frm, "flexComboBoxServiceProvider")).SelectedIndex = i + 1;
						((Control)JobContext.Field(frm, "txtLoginId")).Text = accounts[i, 1];
						((Control)JobContext.Field(frm, "txtPassword")).Text = accounts[i, 2];
						((Control)JobContext.Field(frm, "txtDomain")).Text = accounts[i, 3];
						JobContext.Call(frm, "imgButtonOk_Click", null, EventArgs.Empty);
					}

				// the file keeps no password in clear; one kept in clear by an older file is still read
				string file = Path.Combine(dir, AppDataHandler.CRITICAL_DATA_FILE), text = File.ReadAllText(file);
				Assert.DoesNotContain(">homepw<", text);
				int last = text.LastIndexOf("<DialPassword>");
				File.WriteAllText(file, text.Substring(0, last) + "<DialPassword>napw" + text.Substring(text.IndexOf("</DialPassword>", last)));

				// read again from the file, as the next start does, and shown by Settings > Account Credentials
				data.PathOfData = dir;
				using (FrmDialSettings frm = new FrmDialSettings())
				{
					FlexComboBox providers = (FlexComboBox)JobContext.Field(frm, "flexComboBoxServiceProvider");
					for (int i = 0; i < 2; i++)
					{
						providers.SelectedIndex = i + 1;
						Assert.Equal(accounts[i, 0], providers.Text);
						Assert.Equal(accounts[i, 1], ((Control)JobContext.Field(frm, "txtLoginId")).Text);
						Assert.Equal(accounts[i, 2], ((Control)JobContext.Field(frm, "txtPassword")).Text);
						Assert.Equal(accounts[i, 3], ((Control)JobContext.Field(frm, "txtDomain")).Text);
					}
					// no account chosen: empty fields
					providers.SelectedIndex = 0;
					Assert.Equal("", ((Control)JobContext.Field(frm, "txtLoginId")).Text);
				}
			}
			finally
			{
				data.PathOfData = oldPath;
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void LoggedLinesReachTheTechnicalLogWindowNewestFirst()
		{
			JobContext.Ensure();
			// as the main window's constructor creates it
			FrmLogs logs = new FrmLogs();
			try
			{
				DataTable lines = (DataTable)JobContext.Field(logs, "container");
				for (int i = 1; i <= 30; i++)
					BugsHandler.Instance.Log(LogInfoLevel.Info, "line " + i.ToString(), "Test");
				Assert.Equal(25, lines.Rows.Count);
				Assert.Equal("Test: line 30", lines.Rows[0]["Message"]);

				// a line logged on another thread (the network scan, the devices) reaches the window on its own thread
				int addedOn = 0;
				lines.RowChanged += delegate(object sender, DataRowChangeEventArgs e)
				{
					if (e.Action == DataRowAction.Add && (string)e.Row["Message"] == "Test: from the scan")
						addedOn = Thread.CurrentThread.ManagedThreadId;
				};
				Thread logger = new Thread(delegate() { BugsHandler.Instance.Log(LogInfoLevel.Info, "from the scan", "Test"); });
				logger.Start();
				logger.Join();
				for (int i = 0; i < 50 && lines.Select("Message = 'Test: from the scan'").Length == 0; i++)
				{
					Application.DoEvents();
					Thread.Sleep(20);
				}
				Assert.Single(lines.Select("Message = 'Test: from the scan'"));
				Assert.Equal(Thread.CurrentThread.ManagedThreadId, addedOn);
			}
			finally
			{
				logs.Close();
				logs.Dispose();
			}
		}
	}
}
