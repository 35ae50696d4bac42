// The phone book (FrmPhoneBook and the contacts store), the session log (FrmMDI's session methods and Sessions.zbn)
// and the Wi-Fi search results (FrmWiFiSearchRes over WLANLocator/ZM.WDB), driven through the program's own classes.
using System;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace CyreZo.Tests
{
	public class PhoneBookTests
	{
		// Save (imgButtonDone_Click) ends with a message box, the refusal's or the success's: it is answered with OK as a
		// user does, and its text is what Save said.
		private static string save(FrmPhoneBook frm)
		{
			using (User user = new User().AnswersMessages(DialogResult.OK))
			{
				JobContext.Call(frm, "imgButtonDone_Click", frm, EventArgs.Empty);
				return user.Last;
			}
		}

		// The user's typing in the grid: rows 1, 3, 5, 7 are the values of Email, CompanyName, ContactName, PhoneNumber.
		private static void type(FrmPhoneBook frm, string email, string company, string name, string phone)
		{
			DataTable grid = (DataTable)JobContext.Field(frm, "dtContact");
			grid.Rows[1]["Value"] = email;
			grid.Rows[3]["Value"] = company;
			grid.Rows[5]["Value"] = name;
			grid.Rows[7]["Value"] = phone;
		}

		private static TreeNode group(FrmPhoneBook frm)
		{
			// The tree's first root holds the contact groups. Its first child is the CyreZo group,
			// as the first assert checks.
			return ((TreeView)JobContext.Field(frm, "tvwContacts")).Nodes[0].Nodes[0];
		}

		private static void select(FrmPhoneBook frm, TreeNode node)
		{
			((TreeView)JobContext.Field(frm, "tvwContacts")).SelectedNode = node;
			// The handler is called after SelectedNode is set, so the grid holds the node's
			// contact before the test types.
			JobContext.Call(frm, "tvwContacts_AfterSelect", frm, new TreeViewEventArgs(node));
		}

		[Fact]
		public void ContactsAddedEditedDeletedAndReadBackAndRefusedOnesNotKept()
		{
			JobContext.Ensure();
			ContactsHandler store = AppDataHandler.Instance.ContactsHandler;
			string file = Path.Combine(AppDataHandler.Instance.PathOfData, AppDataHandler.CONTACTS_FILE);
			// The shipped Contacts.xml is kept as text and written back in finally, so the
			// contacts made here do not stay for other tests or runs.
			string shipped = File.ReadAllText(file);
			try
			{
				// Loaded first, so the count and the tree start from the file, not from whatever
				// an earlier test left in the store.
				store.Load(file);
				int before = store.CyreZoContacts.Count;
				using (FrmPhoneBook frm = new FrmPhoneBook())
				{
					Assert.Equal(ContactSourceType.CyreZo.ToString(), group(frm).Text);
					// One tree node per contact in the store.
					Assert.Equal(before, group(frm).Nodes.Count);

					// Add, then Save: two new contacts
					JobContext.Call(frm, "imgButtonExport_Click", frm, EventArgs.Empty);
					type(frm, "alice@example.com", "", "Alice Smith", "+441234567");
					Assert.Equal(JobContext.Text(Common.NewContactSuccess), save(frm));
					JobContext.Call(frm, "imgButtonExport_Click", frm, EventArgs.Empty);
					// An empty e-mail and an empty company are accepted. Only a malformed e-mail
					// is refused below.
					type(frm, "", "", "Carol White", "5550100");
					save(frm);
					Assert.Equal(before + 2, store.CyreZoContacts.Count);
					Assert.Equal(before + 2, group(frm).Nodes.Count);

					// refused: a phone number with letters, an e-mail without domain, no name
					JobContext.Call(frm, "imgButtonExport_Click", frm, EventArgs.Empty);
					// Each refusal is met by fixing only that field, so the next Save runs into
					// the next check.
					type(frm, "", "", "Bob Brown", "12ab");
					Assert.Equal(JobContext.Text(Common.PhoneNumber), save(frm));
					type(frm, "bob@", "", "Bob Brown", "5550199");
					Assert.Equal(JobContext.Text(Common.InvalidContactEmail), save(frm));
					// A name of only a space counts as no name.
					type(frm, "", "", " ", "5550199");
					Assert.Equal(JobContext.Text(Common.ContactNameMust), save(frm));
					Assert.Equal(before + 2, store.CyreZoContacts.Count);
					// None of the three refused tries was kept.
					Assert.False(store.CyreZoContacts.ContainsAttribute("PhoneNumber", "5550199"));

					// edit Alice
					TreeNode alice = group(frm).Nodes[before];
					select(frm, alice);
					Assert.Equal("Alice Smith", ((DataTable)JobContext.Field(frm, "dtContact")).Rows[5]["Value"]);
					type(frm, "alice@example.com", "Acme Ltd", "Alice Jones", "+441234567");
					Assert.Equal(JobContext.Text(Common.ContactUpdateSuccess), save(frm));
					// The same node object takes the new name. It is updated in place, not
					// replaced.
					Assert.Equal("Alice Jones", alice.Text);

					// delete Carol (right-click > Delete Contact)
					select(frm, group(frm).Nodes[before + 1]);
					JobContext.Call(frm, "menuCommandDelete_Click", frm, EventArgs.Empty);
					Assert.Equal(before + 1, group(frm).Nodes.Count);
				}

				// read back from Contacts.xml, as start-up does, into a new phone book
				store.Load(file);
				using (FrmPhoneBook frm = new FrmPhoneBook())
				{
					Assert.Equal(before + 1, group(frm).Nodes.Count);
					Contact kept = (Contact)group(frm).Nodes[before].Tag;
					Assert.Equal("Alice Jones", kept.ContactName);
					Assert.Equal("Acme Ltd", kept.CompanyName);
					Assert.Equal("alice@example.com", kept.Email);
					Assert.Equal("+441234567", kept.PhoneNumber);
					Assert.False(store.CyreZoContacts.ContainsAttribute("ContactName", "Carol White"));

					// a contact added while Alice is selected, then saved again: the second Save changes the new contact
					select(frm, group(frm).Nodes[before]);
					JobContext.Call(frm, "imgButtonExport_Click", frm, EventArgs.Empty);
					type(frm, "", "", "Dave Green", "5550111");
					save(frm);
					type(frm, "", "", "Dave Green", "5550112");
					Assert.Equal(JobContext.Text(Common.ContactUpdateSuccess), save(frm));
					Assert.Equal("Alice Jones", kept.ContactName);
					Assert.True(store.CyreZoContacts.ContainsAttribute("PhoneNumber", "5550112"));
				}
			}
			finally
			{
				// Put the shipped file back and reload, so the store matches it again.
				File.WriteAllText(file, shipped);
				store.Load(file);
			}
		}

		[Fact]
		public void SmsArrivingFromTheModemIsSavedInTheInbox()
		{
			JobContext.Ensure();
			FrmMDI mdi = JobContext.MainWindowWithoutFrame();
			Indicator unread = new Indicator();
			// The unread counter starts at 0 and must read 1 after one SMS.
			unread.Caption = "0";
			JobContext.SetField(mdi, "indicatorSMS", unread);
			using (ProgramFile inbox = new ProgramFile(Path.Combine("Messages", "INBOX.xml")))
			{
				// the modem's SMSArrived event, to which FrmMDI.hookToSMSEvents subscribes OnSMSArrived
				SMSInfo sms = new SMSInfo("+491720000000", new DateTime(2024, 1, 15, 10, 30, 0), "Your data plan is active.");
				JobContext.Call(mdi, "OnSMSArrived", NetworkType.UMTS, new SMSInfo[] { sms });
				XmlDocument saved = new XmlDocument();
				saved.Load(inbox.FullName);
				// The new message is appended as the last child of the root.
				XmlElement last = (XmlElement)saved.DocumentElement.LastChild;
				Assert.Equal("+491720000000", last.GetAttribute("PhoneNo"));
				// The time is stored in sortable form, seconds included, with no zone.
				Assert.Equal("2024-01-15T10:30:00", last.GetAttribute("DateTime"));
				Assert.Equal("Your data plan is active.", last.InnerText);
				Assert.Equal("1", unread.Caption);
			}
		}

		[Fact]
		public void EmptyContactsGridLeftForTheTreeDoesNotFail()
		{
			JobContext.Ensure();
			using (FrmPhoneBook frm = new FrmPhoneBook())
			{
				// Shown first, as focus moves only between controls of a visible form.
				frm.Show();
				// the user clicks the empty contacts grid, then the contacts tree
				((Control)JobContext.Field(frm, "dgExportContacts")).Focus();
				TreeView tree = (TreeView)JobContext.Field(frm, "tvwContacts");
				tree.Focus();
				Assert.True(tree.Focused);
			}
		}
	}

	public class SessionsTests
	{
		[Fact]
		public void ConnectAndDisconnectLeaveOneSessionInSessionsFile()
		{
			JobContext.Ensure();
			// The test assumes usage stats are enabled and stops here if they are not.
			Assert.True(AppDataHandler.Instance.ZMToolkitPreferences.EnableUsageStats);
			ProgramFile savedSessions = new ProgramFile("Sessions.zbn");
			string sessionsFile = savedSessions.FullName;
			// The program's static session log is kept and put back in finally, since the test
			// sets it to null.
			object savedLog = JobContext.GetStatic("m_objSessions");

			// the sessions file an earlier run leaves: a log per data network, here the LAN one, no session yet
			NetworkSessions earlier = new NetworkSessions();
			earlier.Add(NetworkType.LAN, new GUISessionLogsData());
			earlier[NetworkType.LAN].TypeOfNetwork = NetworkType.LAN;
			earlier[NetworkType.LAN].VolumeUnit = "Packets";

			// the main window's session state, without its windows (its constructor builds the whole frame)
			FrmMDI mdi = JobContext.MainWindowWithoutFrame();
			JobContext.SetField(mdi, "sessionLoadControl", new object());
			JobContext.SetField(mdi, "m_NetworkName", "");
			try
			{
				// Written first, with the static log cleared, so loadSessions has to read this
				// file.
				NetworkSessions.SaveSessions(earlier, sessionsFile, false, null, null);
				JobContext.SetStatic("m_objSessions", null);

				// connected (ZM_INTERNETCONNECTED: startConTimer loads the sessions and begins one)
				JobContext.SetField(mdi, "m_enConnectedNetwork", NetworkType.LAN);
				JobContext.Call(mdi, "loadSessions");
				JobContext.Call(mdi, "logSessionBeginning", false);
				// traffic reported by the device: the first report is the base of the session's volumes
				JobContext.Call(mdi, "OnTrafficOccurred", NetworkType.LAN, 1000, 4000);
				// Volumes count from the first report: 1900 - 1000 = 900 sent, and 7600 - 4000 =
				// 3600 received.
				JobContext.Call(mdi, "OnTrafficOccurred", NetworkType.LAN, 1900, 7600);
				// disconnected (ZM_INTERNETDISCONNECTED)
				JobContext.Call(mdi, "logSessionEnd", false);
				JobContext.Call(mdi, "saveSessions", true);
				JobContext.SetField(mdi, "m_enConnectedNetwork", NetworkType.None);

				// saveSessions(true) both writes the file and drops the static log.
				Assert.Null(JobContext.GetStatic("m_objSessions"));
				NetworkSessions kept = NetworkSessions.LoadSessions(sessionsFile, false, null, null);
				GUISessionLogsData lan = kept[NetworkType.LAN];
				Assert.Equal(1, lan.Sessions.Count);
				GUISessionLog session = lan.Sessions[lan.Sessions.LastKey];
				Assert.Equal(900, session.VolumeSent);
				Assert.Equal(3600, session.VolumeRecd);
				Assert.True(session.UserDisconnected);
				Assert.True(session.EndOn >= session.BeganOn);
				// The month total gets the same 900, as this is its only session.
				Assert.Equal(900, lan.CurrentMonth.VolumeSent);
			}
			finally
			{
				JobContext.SetField(mdi, "m_enConnectedNetwork", NetworkType.None);
				Thread.Sleep(1000);	// logSessionBeginning's look for unsent logs runs on; it stops when disconnected
				JobContext.SetStatic("m_objSessions", savedLog);
				savedSessions.Dispose();
			}
		}
	}

	public class WiFiSearchTests
	{
		private static string[] search(string country, string city, string zip, string provider)
		{
			using (FrmWiFiSearchRes frm = new FrmWiFiSearchRes())
			{
				// A blank string leaves that criterion out.
				frm.setSearchParams(country, city, zip, "", provider, "", "");
				JobContext.Call(frm, "fetchResults");
				DataView found = (DataView)((DataGrid)JobContext.Field(frm, "dgResults")).DataSource;
				string[] names = new string[found.Count];
				for (int i = 0; i < found.Count; i++)
					names[i] = found[i]["strLocation"].ToString();
				return names;
			}
		}

		[Fact]
		public void SearchByCityOrProviderListsJustTheMatchingHotspots()
		{
			JobContext.Ensure();
			// The static hotspot table is swapped for the one shipped beside the tests, and
			// restored in finally.
			object savedDB = JobContext.GetStatic("m_objBDT");
			JobContext.SetStatic("m_objBDT", BinaryDataTable.Load(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WLANLocator"), "ZM.WDB"), true));
			try
			{
				Assert.Equal(new string[] { "Grand Royal Hotel", "Kings Cross Station", "Riverside Cafe" }, search("", "London", "", ""));
				Assert.Equal(new string[] { "Cafe des Arts", "Kings Cross Station", "Midtown Library", "Tegel Business Center" }, search("", "", "", "CityLink"));
				// A country narrows the provider search: one of its four hotspots is in the US.
				Assert.Equal(new string[] { "Midtown Library" }, search("US", "", "", "CityLink"));
				// "~" for the ZIP code: the provider search, which leaves the city out
				Assert.Equal(new string[] { "JFK Terminal 4", "Pier Hotel" }, search("US", "Paris", "~", "SkyNet Hotspots"));
				// Criteria combine: London with an unknown provider matches nothing.
				Assert.Empty(search("", "London", "", "No Such Provider"));
			}
			finally
			{
				JobContext.SetStatic("m_objBDT", savedDB);
			}
		}
	}
}
