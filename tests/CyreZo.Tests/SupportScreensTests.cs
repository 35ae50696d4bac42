// Help, support, update and device-event screens, built as the program builds them and filled from the files the
// program ships (put for the test where the screens look: beside the running program); none is shown modally.
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CyreZo.Tests
{
	public class SupportScreensTests
	{
		/// <summary>Puts a data file the program ships (the build copies it beside the tests) where the screens look for
		/// it, beside the running program (here the test host), for the time of the test; gives back what was there.</summary>
		private static IDisposable shipped(string name)
		{
			ProgramFile file = new ProgramFile(name);
			Directory.CreateDirectory(Path.GetDirectoryName(file.FullName));
			string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
			if (Path.GetFullPath(file.FullName) != Path.GetFullPath(source))
				File.Copy(source, file.FullName, true);
			return file;
		}

		[Fact]
		public void AboutShowsVersionOwnerAndRegistrationFromTheData()
		{
			JobContext.Ensure();
			AppDataHandler data = AppDataHandler.Instance;
			string owner = data.ReadKey("KeyRegUser"), key = data.CriticalDetails.ProductKey;
			data.WriteKey("KeyRegUser", "Jane Tester");
			data.CriticalDetails.ProductKey = "ZM-1234-5678";
			try
			{
				using (FrmAboutUs frm = new FrmAboutUs())
				{
					string version = ((Control)JobContext.Field(frm, "lblVersionProdId")).Text;
					string user = ((Control)JobContext.Field(frm, "lblUserInfo")).Text;
					Assert.StartsWith(GUIFuncLib.getZMVersion(), version);
					Assert.Contains(JobContext.Text(Common.Copyright), version);
					Assert.Contains("Jane Tester", user);
					Assert.Contains("ZM-1234-5678", user);
					Assert.Contains((Control)JobContext.Field(frm, "imgButtonLicense"), frm.Controls.Cast<Control>());
				}
			}
			finally
			{
				data.WriteKey("KeyRegUser", owner);
				data.CriticalDetails.ProductKey = key;
			}
		}

		[Fact]
		public void SupportNumbersAreReadFromTheirFile()
		{
			JobContext.Ensure();
			using (shipped("SupportNumbers.txt"))
			using (FrmSupportNumbers frm = new FrmSupportNumbers())
			{
				ArrayList amr = (ArrayList)JobContext.Field(frm, "AMRList"), ger = (ArrayList)JobContext.Field(frm, "GERList");
				ArrayList gar = (ArrayList)JobContext.Field(frm, "GARList"), tollFree = (ArrayList)JobContext.Field(frm, "TollFreeList");
				Assert.Equal(new object[] { "United States,+1 800 555 0100", "Canada,+1 800 555 0101", "Brazil,+55 11 5555 0102" }, amr.ToArray());
				Assert.Equal(3, ger.Count);
				Assert.Equal(2, gar.Count);
				Assert.Equal("UK,0800 555 0198", tollFree[1]);
			}
		}

		[Fact]
		public void ClientHelpOpensTheHelpFileInTheDesktopsViewer()
		{
			JobContext.Ensure();
			string name = Path.Combine("Help", AppDataHandler.Instance.CriticalDetails.GUILanguage + "ZM_Help.chm");
			using (ProgramFile help = (ProgramFile)shipped(name))
			{
				// Help > Client Help
				JobContext.Call(JobContext.MainWindowWithoutFrame(), "menuCommandHelpTopics_Click", null, EventArgs.Empty);
				// the viewer the desktop's opener starts for the file: a process with the file in its command line and a window
				// on the screen (not the opener, nor the helpers such as xdg-mime that it runs on the file first)
				int[] viewers = new int[0];
				for (int i = 0; i < 100 && viewers.Length == 0; i++, Thread.Sleep(100))
					viewers = Process.GetProcesses().Select(p => p.Id).Where(delegate(int pid)
					{
						try { string windows; return File.ReadAllText("/proc/" + pid + "/cmdline").Split('\0').Contains(help.FullName) && StartTests.run("xdotool", "search --pid " + pid, out windows); }
						catch (IOException) { return false; }
					}).ToArray();
				Assert.NotEmpty(viewers);
				foreach (int pid in viewers)
					Process.GetProcessById(pid).Kill();
			}
		}

		[Fact]
		public void UpdateHistoryListsTheUpdatesNewestFirst()
		{
			JobContext.Ensure();
			using (shipped("UpdateHistory.zbn"))
			using (FrmUpdateHistory frm = new FrmUpdateHistory())
			{
				JobContext.Call(frm, "FrmUpdateHistory_Load", frm, EventArgs.Empty);
				DataView rows = (DataView)((ZMAdvanceDataGrid)JobContext.Field(frm, "grdUpdates")).DataSource;
				Assert.Equal(3, rows.Count);
				for (int i = 1; i < rows.Count; i++)
					Assert.True((DateTime)rows[i - 1]["Update Date"] > (DateTime)rows[i]["Update Date"]);
				// the newest is the last one of the file: its details are those of update 3
				Assert.Equal("3", rows[0]["Update Id"]);
				Assert.Equal("View Updates", rows[0]["Action"]);
			}
		}

		[Fact]
		public void RemindAnswerToAnOfferedUpdateReachesTheService()
		{
			JobContext.Ensure();
			// the service's end where SCMClient looks for it (tcp://localhost:20000/SCMServer), noting what it gets
			ArrayList got = ArrayList.Synchronized(new ArrayList());
			ServerCommHandler service = new ServerCommHandler(delegate(SCMMessageCode code, object value) { got.Add(new object[] { code, value }); });
			Hashtable props = new Hashtable();
			props["name"] = "ZMSCM";
			props["port"] = 20000;
			props["bindTo"] = "127.0.0.1";
			BinaryServerFormatterSinkProvider formatter = new BinaryServerFormatterSinkProvider();
			formatter.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
			TcpChannel channel = new TcpChannel(props, null, formatter);
			ChannelServices.RegisterChannel(channel, false);
			RemotingServices.Marshal(service, "SCMServer", typeof(ServerCommHandler));
			try
			{
				Assert.True(SCMClient.Instance.Connect());
				// the channel the service calls back on takes no connection from another address of this machine
				int port = new Uri(((ChannelDataStore)((TcpChannel)JobContext.Field(SCMClient.Instance, "chan")).ChannelData).ChannelUris[0]).Port;
				foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
					foreach (UnicastIPAddressInformation address in nic.GetIPProperties().UnicastAddresses)
						if (address.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(address.Address))
							Assert.Throws<SocketException>(() => new TcpClient().Connect(address.Address, port));
				UpdateStruct update = new UpdateStruct();
				update.UpdateId = 1;
				update.UpdateName = "CyreZo client";
				using (FrmUpdAvailable frm = new FrmUpdAvailable(new ArrayList(new object[] { new AUServerData(), update })))
				{
					// Remind, One week
					GUIFuncLib.FindByTextInFlexCombo((FlexComboBox)JobContext.Field(frm, "flexComboBoxReminder"), JobContext.Text(Common.OneWeek), true);
					DateTime asked = DateTime.Now;
					JobContext.Call(frm, "imgButtonRemind_Click", frm, EventArgs.Empty);
					for (int i = 0; i < 50 && got.Count == 0; i++)
						Thread.Sleep(100);
					object[] answer = (object[])Assert.Single(got);
					Assert.Equal(SCMMessageCode.scmmUpdateFormResponse, answer[0]);
					Assert.InRange((DateTime)answer[1], asked.AddDays(7), DateTime.Now.AddDays(7));
				}
			}
			finally
			{
				SCMClient.Instance.Disconnect();
				RemotingServices.Disconnect(service);
				ChannelServices.UnregisterChannel(channel);
			}
		}

		[Fact]
		public void TopTipsLegendGivesFiveStarsTheLowestCostAndOneStarTheHighest()
		{
			JobContext.Ensure();
			using (frmTopTips frm = new frmTopTips())
			{
				Assert.Equal(JobContext.Text(Common.Label_LowestCost), ((Label)JobContext.Field(frm, "label1")).Text);
				Assert.Equal(JobContext.Text(Common.Label_HighestCost), ((Label)JobContext.Field(frm, "label2")).Text);
			}
		}

		[Fact]
		public void UnsupportedCardShowsTheSupportedCellularCards()
		{
			JobContext.Ensure();
			// the screen makes GUIFuncLib keep the current skin, language and data (SetModuleReferences): given back after
			string[] kept = { "m_dataHandler", "m_activeLang", "m_activeSkin", "m_bugsHandler" };
			object[] before = new object[kept.Length];
			for (int i = 0; i < kept.Length; i++)
				before[i] = typeof(GUIFuncLib).GetField(kept[i], BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			try
			{
				using (shipped("supportDriver.xml"))
				using (frmSupportedDevices frm = new frmSupportedDevices())
				{
					DataTable cards = (DataTable)JobContext.Field(frm, "dt");
					string[] names = new string[cards.Rows.Count];
					for (int i = 0; i < names.Length; i++)
						names[i] = (string)cards.Rows[i][0];
					Assert.Equal(new string[] { "Simulated HSDPA/UMTS/GPRS Modem", "Sierra Wireless AirCard 875", "Option GlobeTrotter GT MAX", "Novatel Merlin U630" }, names);
					Assert.Same(GUIFuncLib.ActiveSkin.IMAGES_GREEN_YES, cards.Rows[0][1]);
					Assert.Same(GUIFuncLib.ActiveSkin.IMAGES_RED_NO, cards.Rows[1][1]);
				}
			}
			finally
			{
				for (int i = 0; i < kept.Length; i++)
					typeof(GUIFuncLib).GetField(kept[i], BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, before[i]);
			}
		}
	}
}
