// Profiles, the WLAN manager, location profiles and the PROSet import through their screens, built as their callers
// build them: the connection profile manager and the profile editors (their refusals are answered through User, as a
// user answers them), the WLAN manager, the location profiles and the PROSet import from the device stand-in. Each test
// works in its own profiles folder and a main window that holds no connection (an FrmMDI whose constructor does not
// run: no timers, no device hooks).
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CyreZo.Tests
{
	public class ProfileJobsTests : IDisposable
	{
		/// <summary>
		/// Binding flags for the reflection lookup that checks whether a dialog has a txtPassword
		/// field; NonPublic is included because designer fields are private.
		/// </summary>
		private const BindingFlags ALL = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
		/// <summary>
		/// Temporary profiles root for this test: a fresh folder under the system temp path, named
		/// with a GUID in "N" form (32 hex digits, no hyphens), so no two runs share profile files.
		/// </summary>
		private readonly string m_strRoot;
		/// <summary>
		/// The manager is reached through the AppDataHandler singleton and outlives the test, so
		/// its earlier root is kept here and put back in Dispose.
		/// </summary>
		private readonly string m_strOldRoot;
		/// <summary>
		/// Answers every message with OK; the tests read its Last and Seen to learn what a screen
		/// reported and clear Seen between checks.
		/// </summary>
		private readonly User m_objUser;
		private readonly ProfilesManager m_objMgr;
		private readonly FrmMDI m_objMain;
		/// <summary>
		/// Set by devices and read by restore, so only tests that call devices touch the plugin
		/// manager's path.
		/// </summary>
		private string m_strOldPlugins;
		/// <summary>
		/// True only when devices found no active WLAN plugin and loaded the plugins itself, so
		/// restore unloads only what this test loaded.
		/// </summary>
		private bool m_blnLoaded;

		/// <summary>
		/// Order matters: the job context is ensured first, then the main window and a GUIContext
		/// are put in place, and only then is the profiles root redirected for this test.
		/// </summary>
		public ProfileJobsTests()
		{
			JobContext.Ensure();

			// the main window the screens talk to
			GUIContext context = (GUIContext)FormatterServices.GetUninitializedObject(typeof(GUIContext));
			m_objMain = JobContext.MainWindowWithoutFrame();
			// The GUIContext comes from GetUninitializedObject, so its constructor never ran and
			// its fields are null; SuppressFinalize keeps a finalizer from running on that object.
			GC.SuppressFinalize(context);
			JobContext.SetField(context, "mdiForm", m_objMain);
			// Puts the context in the static field named instance; Dispose sets it back to null.
			JobContext.SetStatic("instance", context);

			// Any code reading this same ProfilesMgr sees the redirected root until Dispose
			// restores it.
			m_objMgr = AppDataHandler.Instance.ProfilesMgr;
			m_strOldRoot = m_objMgr.ProfilesRootPath;
			m_strRoot = Path.Combine(Path.GetTempPath(), "CyreZoJobs" + Guid.NewGuid().ToString("N"));
			m_objMgr.ProfilesRootPath = m_strRoot;
			m_objUser = new User().AnswersMessages(DialogResult.OK);
		}

		/// <summary>
		/// Teardown runs in the reverse order of setup; the Exists check matters because a test
		/// that saves nothing never creates the folder, and Directory.Delete throws on a missing
		/// one.
		/// </summary>
		public void Dispose()
		{
			m_objUser.Dispose();
			JobContext.SetStatic("instance", null);
			m_objMgr.ProfilesRootPath = m_strOldRoot;
			if (Directory.Exists(m_strRoot))
				Directory.Delete(m_strRoot, true);
		}

		#region Helpers
		// An event handler of the screen, as a click calls it.
		private static void click(object obj, string handler)
		{
			// Passes the form as sender and EventArgs.Empty, the (object, EventArgs) shape that
			// WinForms handlers take.
			JobContext.Call(obj, handler, obj, EventArgs.Empty);
		}

		// Types into a field and leaves it, so its data binding writes the value to the profile.
		internal static void type(Form frm, string control, string text)
		{
			// Setting Text alone does not reach the bound profile until the control validates, so
			// each binding of the control is pushed with WriteValue.
			Control ctl = (Control)JobContext.Field(frm, control);
			ctl.Text = text;
			foreach (Binding binding in ctl.DataBindings)
				binding.WriteValue();
		}

		// The message of the last refusal, cleared.
		private string refusal()
		{
			// Clearing Seen after reading Last means the next call sees only messages raised after
			// this one; tests that expect no message assert that this returns null.
			string msg = m_objUser.Last;
			m_objUser.Seen.Clear();
			return msg;
		}

		private string folder(string kind, string bearer)
		{
			// For example, kind "UserDefined" and bearer "WLAN" give root/UserDefined/WLAN.
			return Path.Combine(Path.Combine(m_strRoot, kind), bearer);
		}

		private string save(Profile prof, string kind, string bearer)
		{
			// The returned path assumes the file is named after the profile, e.g. "Own" under
			// UserDefined/GPRS gives root/UserDefined/GPRS/Own.xml; tests use it for defaults,
			// existence checks and reloads.
			m_objMgr.SaveProfile(folder(kind, bearer), prof, true);
			return Path.Combine(folder(kind, bearer), prof.Name + ".xml");
		}

		/// <summary>
		/// Only name, SSID and order number are set; everything else keeps what the WLANProfile
		/// constructor gives.
		/// </summary>
		private static WLANProfile wlan(string name, string ssid, int order)
		{
			WLANProfile prof = new WLANProfile();
			prof.Name = name;
			prof.GeneralInformation.SSID = ssid;
			prof.ProfileOrderNo = order;
			return prof;
		}

		private static TreeNode node(TreeNodeCollection nodes, string text)
		{
			// Texts are compared after Trim, so padded tree labels still match; null is returned
			// when nothing matches, so a nested node(node(...)) call throws if an outer level is
			// missing.
			foreach (TreeNode n in nodes)
				if (n.Text.Trim() == text)
					return n;
			return null;
		}

		private static bool bold(TreeNode n)
		{
			// A node without a NodeFont of its own counts as not bold, whatever the tree's font
			// is.
			return n.NodeFont != null && n.NodeFont.Bold;
		}
		#endregion

		[Fact]
		public void ProfileManagerShowsEachBearerWithTheDefaultInBoldSetsDefaultAndDeletes()
		{
			// "Mobile" is saved under PreDefined/GPRS and made the GPRS default by its path; "Own"
			// is a user profile under UserDefined/GPRS that starts out not being the default.
			Gen25NetworkProfile pre = new Gen25NetworkProfile();
			pre.Name = "Mobile";
			m_objMgr.setStdProfile("GPRS", save(pre, "PreDefined", "GPRS"));
			Gen25NetworkProfile own = new Gen25NetworkProfile();
			own.Name = "Own";
			string strOwn = save(own, "UserDefined", "GPRS");

			// the default profile of each data network, as frmConnectionProfileManager shows it at first start
			using (frmConnectionProfileManager first = new frmConnectionProfileManager())
			{
				// The grid shows the profile's name, not its path, so the GPRS row's Profile
				// column must read Mobile.
				System.Data.DataTable defaults = (System.Data.DataTable)((DataGrid)JobContext.Field(first, "dgConnProfile")).DataSource;
				Assert.Equal("Mobile", defaults.Select("Network = 'GPRS'")[0]["Profile"]);
			}

			using (FrmProfiles frm = new FrmProfiles())
			{
				// The tree is filled by calling the timer's tick handler directly instead of
				// waiting for the timer.
				click(frm, "tmrGetDetails_Tick");
				TreeView tvw = (TreeView)JobContext.Field(frm, "tvwProfiles");
				TreeNode user = node(tvw.Nodes[0].Nodes, "User-Defined");
				// Every bearer in BEARERS must have a node under User-Defined, even though only
				// GPRS has a saved profile here.
				foreach (string bearer in ProfilesManager.BEARERS)
					Assert.NotNull(node(user.Nodes, bearer));
				TreeNode mobile = node(node(node(tvw.Nodes[0].Nodes, "Pre-Defined").Nodes, "GPRS").Nodes, "Mobile");
				Assert.True(bold(mobile));
				TreeNode nodeOwn = node(node(user.Nodes, "GPRS").Nodes, "Own");
				Assert.False(bold(nodeOwn));

				// The menu handlers act on m_tnodeLast, the node the context menu was opened on,
				// so it is set directly before each click.
				JobContext.SetField(frm, "m_tnodeLast", nodeOwn);
				click(frm, "menuItemSetDefault_Click");
				// The default is stored as the full file path of Own, and Own's node turns bold.
				Assert.Equal(strOwn, m_objMgr.getStdProfile("GPRS"));
				Assert.True(bold(nodeOwn));

				// the last profile used (FrmAskLoc keeps it) goes with its file
				AppDataHandler.Instance.WriteKey("KeyLastProfile", strOwn);
				JobContext.SetField(frm, "m_tnodeLast", nodeOwn);
				click(frm, "menuItemDelete_Click");
				Assert.False(File.Exists(strOwn));
				Assert.Null(node(node(user.Nodes, "GPRS").Nodes, "Own"));
				// After deletion the GPRS default reads as an empty string, not the old path.
				Assert.Equal("", m_objMgr.getStdProfile("GPRS"));
				Assert.Equal("", AppDataHandler.Instance.ReadKey("KeyLastProfile"));
			}
		}

		[Fact]
		public void TheProfileManagerOpenedFromTheFirstStartDialogClosesBackToTheProgram()
		{
			// Records whether FrmProfiles had hidden itself once its OK handler ran.
			bool left = false;
			JobContext.SetField(m_objMain, "indicatorTicker", new ZMTicker());	// the main window's status line
			// The handler registered for FrmProfiles gets the form, clicks OK and checks that the
			// form is no longer visible; if it is still shown, the handler closes it.
			m_objUser.Answers("FrmProfiles", delegate(Form profiles)
			{
				click(profiles, "imgButtonOK_Click");
				left = !profiles.Visible;
				if (!left)
					profiles.Close();	// the test does not stay caught in it
			});
			// the first start's frmConnectionProfileManager, its Configure button
			using (frmConnectionProfileManager first = new frmConnectionProfileManager())
				click(first, "btnConfigure_Click");
			// Last being "FrmProfiles" shows that the Configure button opened the profile manager.
			Assert.Equal("FrmProfiles", m_objUser.Last);
			Assert.True(left);
		}

		[Fact]
		public void WLANEditorRefusesBadNamesMissingSSIDAndShortWEPKeyAndTheManagerSavesWhatItAccepts()
		{
			// A saved "Existing" profile makes a new profile with that name a duplicate.
			save(wlan("Existing", "Elsewhere", 1), "UserDefined", "WLAN");
			using (FrmProfiles frm = new FrmProfiles())
			{
				click(frm, "tmrGetDetails_Tick");
				TreeNode bearer = node(node(((TreeView)JobContext.Field(frm, "tvwProfiles")).Nodes[0].Nodes, "User-Defined").Nodes, "WLAN");
				WLANProfile prof = new WLANProfile();
				// The checks fire one at a time, in this order: empty name, a name with '/', a
				// duplicate name, missing SSID, then a WEP key of the wrong length; each refusal
				// is read and cleared before the next input.
				using (FrmWLANProf ed = new FrmWLANProf(prof, UserAction.New, JobContext.Text(Common.New)))
				{
					ed.Show();	// not modal: the test is its user
					click(ed, "imgButtonOk_Click");
					Assert.Equal(JobContext.Text(Common.PleaseEnterProfName), refusal());
					type(ed, "txtProfName", "Cafe/2");
					click(ed, "imgButtonOk_Click");
					Assert.Equal(JobContext.Text(Common.Profile_Error), refusal());
					type(ed, "txtProfName", "Existing");
					click(ed, "imgButtonOk_Click");
					Assert.Equal(JobContext.Text(Common.ProfileAlreadyExists), refusal());
					type(ed, "txtProfName", "Cafe");
					click(ed, "imgButtonOk_Click");
					Assert.Equal(JobContext.Text(Common.EnterMandatoryProfDet), refusal());

					type(ed, "txtSSID", "CoffeeShop");
					// Encryption is chosen by the enum's name; "abc" has three characters and is
					// refused, while "abcde" has five ASCII characters, the 40-bit key of 64-bit
					// WEP, and is accepted.
					GUIFuncLib.FindByValueInFlexCombo((FlexComboBox)JobContext.Field(ed, "flexComboBoxEncryption"), WLANDataEncr.WEP.ToString(), true);
					type(ed, "txtEncKey", "abc");
					click(ed, "imgButtonOk_Click");
					Assert.Equal(JobContext.Text(Common.WEPKeyASCII64), refusal());
					// A refused OK leaves DialogResult unset to OK, so the editor stays open.
					Assert.NotEqual(DialogResult.OK, ed.DialogResult);

					type(ed, "txtEncKey", "abcde");
					click(ed, "imgButtonOk_Click");
					Assert.Null(refusal());
					Assert.Equal(DialogResult.OK, ed.DialogResult);

					// what FrmProfiles.newProfile does with an accepted profile
					JobContext.SetField(frm, "m_objProfile", prof);
					JobContext.SetField(frm, "m_tnodeSave", bearer);
					JobContext.SetField(frm, "m_typProfile", typeof(WLANProfile));
					JobContext.Call(frm, "saveProfile2", UserAction.New, bool.Parse(ed.Tag.ToString()));
				}
				// The profile is reloaded from Cafe.xml, so the checks prove that the typed SSID,
				// the WEP choice and the key went through data binding and were written to disk.
				WLANProfile saved = (WLANProfile)m_objMgr.LoadProfile(Path.Combine(folder("UserDefined", "WLAN"), "Cafe.xml"), typeof(WLANProfile));
				Assert.Equal("CoffeeShop", saved.GeneralInformation.SSID);
				Assert.Equal(WLANDataEncr.WEP, saved.SecurityInformation.DataEncryption);
				Assert.Equal("abcde", saved.EncryptionInformation.Key);
				Assert.NotNull(node(bearer.Nodes, "Cafe"));
			}
		}

		[Fact]
		public void Each8021xDialogRefusesMissingCredentialsAndKeepsGivenOnes()
		{
			// as FrmWLANProf's More... button sets up the authentication details and opens the dialog
			object[][] dialogs = new object[][] {
				new object[] { WLANAuthType.PEAP, new WLANAuthenticationPEAP(), typeof(FrmWLANPeap), "radbtnUseSpecUser" },
				new object[] { WLANAuthType.TTLS, new WLANAuthenticationTTLS(), typeof(FrmWLANTTLS), "radbtnUseSpecUser" },
				new object[] { WLANAuthType.Leap, new WLANAuthenticationLEAP(), typeof(FrmWLANLeap), "radbtnUseSpecUser" },
				new object[] { WLANAuthType.Cisco, new WLANAuthenticationMD5(), typeof(FrmWLANMD5), "radbtnUseSpecUser" },
				new object[] { WLANAuthType.TLS, new WLANAuthenticationTLS(), typeof(FrmWLANTLS), "radbtnClientCert" },
				new object[] { WLANAuthType.Gtc, new WLANAuthenticationEAPSIM(), typeof(FrmWLANEAPSIM), "chkUserIdentity" } };
			// Each row gives the auth type, its details object, the dialog class, and the control
			// that turns on user credentials (a certificate radio button for TLS, a checkbox for
			// EAP-SIM).
			foreach (object[] d in dialogs)
			{
				WLANProfile prof = wlan("Corp", "CorpNet", 1);
				prof.SecurityInformation.Is8021xEnabled = true;
				prof.SecurityInformation.AuthenticationType = (WLANAuthType)d[0];
				prof.SecurityInformation.AuthenticationDetails = (WLANAuthenticationBase)d[1];
				// EAP-SIM asks for a user identity instead of a user name, so this flag chooses
				// both the field to type into and the property checked at the end.
				bool sim = d[1] is WLANAuthenticationEAPSIM;
				string user = sim ? "txtUserIdentity" : "txtUserName";
				// CreateInstance needs a public constructor taking (WLANProfile, UserAction) on
				// each dialog class, or it throws MissingMethodException.
				using (Form dlg = (Form)Activator.CreateInstance((Type)d[2], prof, UserAction.New))
				{
					dlg.Show();
					// The Checked property is set by reflection because the control is a
					// RadioButton for some dialogs and a CheckBox for others.
					JobContext.Field(dlg, (string)d[3]).GetType().GetProperty("Checked").SetValue(JobContext.Field(dlg, (string)d[3]), true, null);
					// The user field is emptied first, so the first OK has to be refused as
					// missing details.
					type(dlg, user, "");
					click(dlg, "imgButtonOk_Click");
					Assert.Equal(JobContext.Text(Common.EnterMandatoryProfDet), refusal());
					type(dlg, user, "jdoe");
					// A password is typed only on dialogs whose class has a txtPassword field.
					if (dlg.GetType().GetField("txtPassword", ALL) != null)
						type(dlg, "txtPassword", "secret");
					click(dlg, "imgButtonOk_Click");
					Assert.Null(refusal());
					Assert.Equal(DialogResult.OK, dlg.DialogResult);
				}
				// Read after the dialog is disposed, to show the dialog wrote into the same
				// details object the profile holds; UserCredentials is read by reflection because
				// the detail classes are not handled through one type here.
				object details = prof.SecurityInformation.AuthenticationDetails;
				if (sim)
					Assert.Equal("jdoe", ((WLANAuthenticationEAPSIM)details).UserIdentity);
				else
					Assert.Equal("jdoe", ((UserSecurityInfo)details.GetType().GetProperty("UserCredentials").GetValue(details, null)).UserName);
			}
		}

		[Fact]
		public void TheTLSDialogOfAnExistingProfileTakesChangesAndViewLeavesItReadOnly()
		{
			// A TLS profile is opened in Edit mode; the registered handler checks the certificate
			// option and types the name only where those controls are enabled, then clicks OK.
			WLANProfile prof = wlan("Corp", "CorpNet", 1);
			prof.SecurityInformation.Is8021xEnabled = true;
			prof.SecurityInformation.AuthenticationType = WLANAuthType.TLS;
			prof.SecurityInformation.AuthenticationDetails = new WLANAuthenticationTLS();
			// the user switches to a client certificate for his name, where the dialog lets him
			m_objUser.Answers("FrmWLANTLS", delegate(Form dlg)
			{
				RadioButton cert = (RadioButton)JobContext.Field(dlg, "radbtnClientCert");
				if (cert.Enabled)
					cert.Checked = true;
				Control user = (Control)JobContext.Field(dlg, "txtUserName");
				if (user.Enabled)
					user.Text = "jdoe";
				click(dlg, "imgButtonOk_Click");
			});
			using (FrmWLANProf ed = new FrmWLANProf(prof, UserAction.Edit, JobContext.Text(Common.Edit)))
			{
				ed.Show();
				// TLS is chosen before More is clicked, so More opens FrmWLANTLS, which the
				// handler above answers.
				GUIFuncLib.FindByValueInFlexCombo((FlexComboBox)JobContext.Field(ed, "flexComboBoxAuthType"), WLANAuthType.TLS.ToString(), true);
				click(ed, "imgButtonMore_Click");
			}
			// The editor was disposed without its OK, so the user name can only have reached the
			// profile through the TLS dialog's own OK.
			Assert.Equal("jdoe", ((WLANAuthenticationTLS)prof.SecurityInformation.AuthenticationDetails).UserCredentials.UserName);

			using (FrmWLANTLS view = new FrmWLANTLS(prof, UserAction.View))
			{
				view.Show();
				// In View mode the certificate choice is disabled.
				Assert.False(((Control)JobContext.Field(view, "radbtnClientCert")).Enabled);
			}
		}

		[Fact]
		public void LANGPRSAndCallingCardEditorsRefuseWhatTheirChecksRefuse()
		{
			// A saved "Office" profile makes that name a duplicate; after that come an invalid
			// name with '#', and then missing addresses once DHCP is off.
			LANProfile existing = new LANProfile();
			existing.Name = "Office";
			save(existing, "UserDefined", "LAN");
			LANProfile lan = new LANProfile();
			using (FrmLANProf ed = new FrmLANProf(lan, UserAction.New, JobContext.Text(Common.New)))
			{
				ed.Show();
				type(ed, "txtProfName", "Office");
				click(ed, "imgButtonOk_Click");
				Assert.Equal(JobContext.Text(Common.ProfileAlreadyExists), refusal());
				type(ed, "txtProfName", "Lab#1");
				click(ed, "imgButtonOk_Click");
				Assert.Equal(JobContext.Text(Common.Profile_Error), refusal());
				type(ed, "txtProfName", "Lab");
				((CheckBox)JobContext.Field(ed, "chkDHCP")).Checked = false;
				click(ed, "imgButtonOk_Click");
				Assert.Equal(JobContext.Text(Common.EnterMandatoryProfDet), refusal());
				type(ed, "txtIPAddr", "10.0.0.5");
				type(ed, "txtSubnet", "255.255.255.0");
				type(ed, "txtGateway", "10.0.0.1");
				// the bookmark box is on the dialog and its tick reaches the profile
				CheckBox bookmark = (CheckBox)JobContext.Field(ed, "chkBookmark");
				// The checkbox must belong to the editor itself, not to another form.
				Assert.Same(ed, bookmark.FindForm());
				bookmark.Checked = true;
				// Setting Checked directly does not go through type(), so the bindings are written
				// here by hand.
				foreach (Binding binding in bookmark.DataBindings)
					binding.WriteValue();
				click(ed, "imgButtonOk_Click");
				Assert.Null(refusal());
				Assert.Equal(DialogResult.OK, ed.DialogResult);
			}
			// After OK, the profile object given to the editor holds the name, the static IP and
			// the bookmark flag.
			Assert.Equal("Lab", lan.Name);
			Assert.Equal("10.0.0.5", lan.TCPIPInformation.IPInformation.IPAddress);
			Assert.True(lan.Extension.IsBookmarkProfile);

			Gen25NetworkProfile gprs = new Gen25NetworkProfile();
			// The GPRS editor requires the phone number and then the APN, refusing each in turn,
			// and marks the profile's VPN type as GPRS.
			using (FrmGPRSProf ed = new FrmGPRSProf(gprs, UserAction.New, JobContext.Text(Common.New), "GPRS"))
			{
				ed.Show();
				type(ed, "txtProfName", "Vodafone web");
				click(ed, "imgButtonOk_Click");
				Assert.Equal(JobContext.Text(Common.EnterMandatoryProfDet), refusal());
				type(ed, "txtPhone", "*99#");
				click(ed, "imgButtonOk_Click");
				Assert.Equal(JobContext.Text(Common.EnterMandatoryProfDet), refusal());
				type(ed, "txtAPN", "web.vodafone.de");
				click(ed, "imgButtonOk_Click");
				Assert.Null(refusal());
				Assert.Equal(DialogResult.OK, ed.DialogResult);
			}
			Assert.Equal("web.vodafone.de", gprs.NetworkInformation.APN);
			Assert.Equal(VPNConnectionType.GPRS, gprs.TypeOfVPN);

			// the dial-up editor's Calling Card button opens it on a copy of the profile's card
			CallingCardOptions card = new CallingCardOptions();
			// The dialog works on this card object, so an accepted OK leaves the dial sequence and
			// PIN in it; it asks for the dial sequence first, then the PIN.
			using (FrmCallingCard dlg = new FrmCallingCard(card))
			{
				dlg.Show();
				click(dlg, "imgButtonOk_Click");
				Assert.Equal(JobContext.Text(Common.EnterDialSequence), refusal());
				type(dlg, "txtDialSeqence", "18005550100");
				click(dlg, "imgButtonOk_Click");
				Assert.Equal(JobContext.Text(Common.EnterPin), refusal());
				type(dlg, "txtPIN", "4321");
				click(dlg, "imgButtonOk_Click");
				Assert.Null(refusal());
			}
			Assert.Equal("18005550100", card.DialSequence);
			Assert.Equal("4321", card.Pin);
		}

		[Fact]
		public void WLANManagerOrdersMovesAndRemovesProfilesAndListsTheNetworksTheCardScans()
		{
			// Order numbers 2, 1 and 3 make the grid list Bravo, Alpha, Charlie.
			save(wlan("Alpha", "HomeNet", 2), "UserDefined", "WLAN");
			string strBravo = save(wlan("Bravo", "CoffeeShop", 1), "UserDefined", "WLAN");
			string strCharlie = save(wlan("Charlie", "OldOffice", 3), "UserDefined", "WLAN");
			// Two access points are given: HomeNet with a WPA2 key, used for the connection below,
			// and an open CoffeeShop.
			devices("<World><WLANCard present='true'>"
				+ "<AccessPoint ssid='HomeNet' mac='00-11-22-33-44-02' signal='5' security='WPA2' key='secret123' />"
				+ "<AccessPoint ssid='CoffeeShop' mac='00-11-22-33-44-01' signal='4' security='open' /></WLANCard></World>");
			// The active WLAN plugin is cast to INetworkSelection; the cast throws if the plugin
			// does not implement it.
			DevicePlugin card = PluginsManager.Instance.GetActivePlugin(NetworkType.WLAN);
			// what the card last reported to the main window
			JobContext.SetField(m_objMain, "wlanNetworks", ((INetworkSelection)card).ScanForNetworks());

			try
			{
				using (FrmWLANMgr mgr = new FrmWLANMgr())
				{
					mgr.Show();
					click(mgr, "tmrWLANMgr_Tick");
					System.Data.DataTable profiles = (System.Data.DataTable)JobContext.Field(mgr, "m_dtProfiles");
					DataGrid grid = (DataGrid)JobContext.Field(mgr, "dgProfiles");
					Assert.Equal(new string[] { "Bravo", "Alpha", "Charlie" }, names(profiles));

					// Row 2 is Charlie; Up swaps it with Alpha, and the new order number 2 is
					// written to Charlie's file.
					grid.CurrentRowIndex = 2;
					click(mgr, "imgButtonUp_Click");
					Assert.Equal(new string[] { "Bravo", "Charlie", "Alpha" }, names(profiles));
					Assert.Equal(2, ((WLANProfile)m_objMgr.LoadProfile(strCharlie, typeof(WLANProfile))).ProfileOrderNo);

					// Removing row 0, Bravo, deletes its file and renumbers the rest from 1, so
					// Charlie goes from 2 to 1.
					grid.CurrentRowIndex = 0;
					click(mgr, "imgButtonRemoveProf_Click");
					Assert.False(File.Exists(strBravo));
					Assert.Equal(new string[] { "Charlie", "Alpha" }, names(profiles));
					Assert.Equal(1, ((WLANProfile)m_objMgr.LoadProfile(strCharlie, typeof(WLANProfile))).ProfileOrderNo);

					// The scan tick fills m_dtNetworks from the networks set on the main window;
					// the test expects both access points, with HomeNet in the first row.
					click(mgr, "tmrAutoScan_Tick");
					System.Data.DataTable networks = (System.Data.DataTable)JobContext.Field(mgr, "m_dtNetworks");
					Assert.Equal(2, networks.Rows.Count);
					Assert.Equal("HomeNet", networks.Rows[0]["SSID"]);

					// connected with a profile, Details shows the connection
					WLANProfile home = wlan("Home", "HomeNet", 4);
					home.SecurityInformation.NetworkAuthentication = WLANAuthMode.WPA2;
					home.SecurityInformation.DataEncryption = WLANDataEncr.AES;
					home.EncryptionInformation.Key = "secret123";
					card.OpenDevice();
					Assert.True(card.Connect(home));
					// With the main window's profile set to Home, the info form shows its name,
					// the SSID, and HomeNet's MAC address in the last details row.
					JobContext.SetField(m_objMain, "m_objProfile", home);
					using (FrmCurWLANInfo info = new FrmCurWLANInfo())
					{
						Assert.Equal("Home", ((Control)JobContext.Field(info, "lblProfileV")).Text);
						Assert.Equal("HomeNet", ((Control)JobContext.Field(info, "lblNetworkV")).Text);
						System.Data.DataTable details = (System.Data.DataTable)((DataGrid)JobContext.Field(info, "dgDetails")).DataSource;
						Assert.Equal("00-11-22-33-44-02", details.Rows[details.Rows.Count - 1]["Value"]);
					}
					card.Disconnect();
					card.CloseDevice();
					mgr.Close();
				}
			}
			finally
			{
				// Runs in finally, so the plugin path is put back and loaded plugins are unloaded
				// even when an assert fails.
				restore();
			}
		}

		[Fact]
		public void WhileAWLANIsConnectedTheWLANManagerRemovesAnyProfileButTheConnectedOne()
		{
			// Cafe, order 2, is the connected profile, so it sits in grid row 1 and Home in row 0.
			string strHome = save(wlan("Home", "HomeNet", 1), "UserDefined", "WLAN");
			string strCafe = save(wlan("Cafe", "CoffeeShop", 2), "UserDefined", "WLAN");
			// connected with Cafe
			JobContext.SetField(m_objMain, "m_objProfile", m_objMgr.LoadProfile(strCafe, typeof(WLANProfile)));
			using (FrmWLANMgr mgr = new FrmWLANMgr())
			{
				mgr.Show();
				click(mgr, "tmrWLANMgr_Tick");
				DataGrid grid = (DataGrid)JobContext.Field(mgr, "dgProfiles");
				grid.CurrentRowIndex = 1;
				click(mgr, "imgButtonRemoveProf_Click");
				// Removing the connected profile is refused and its file stays; removing the other
				// one goes through with no message.
				Assert.Equal(JobContext.Text(Common.CantDeleteConProfile), refusal());
				Assert.True(File.Exists(strCafe));

				grid.CurrentRowIndex = 0;
				click(mgr, "imgButtonRemoveProf_Click");
				Assert.Null(refusal());
				Assert.False(File.Exists(strHome));
				mgr.Close();
			}
		}

		private static string[] names(System.Data.DataTable profiles)
		{
			ArrayList list = new ArrayList();
			// Names are returned in the table's row order, which is the order the grid shows.
			foreach (System.Data.DataRow row in profiles.Rows)
				list.Add(row["ProfileName"]);
			return (string[])list.ToArray(typeof(string));
		}

		[Fact]
		public void LocationProfilesKeepThreeSlotsPerLocationAndAskLocPicksOne()
		{
			string strHome = save(wlan("Home net", "HomeNet", 1), "UserDefined", "WLAN");
			string strOffice = save(wlan("Office net", "OldOffice", 2), "UserDefined", "WLAN");
			// These keys are saved because FrmAskLoc writes them; the finally block puts them
			// back.
			string strKeyLoc = AppDataHandler.Instance.ReadKey("KeyLastLocation"), strKeyProf = AppDataHandler.Instance.ReadKey("KeyLastProfile"),
				strKeyBearer = AppDataHandler.Instance.ReadKey("KeyLastBearer");
			try
			{
				// ToolKit > Location Profile Manager
				using (FrmLocProfile frm = new FrmLocProfile())
				{
					frm.Show();
					// Office slots O1 and O2 both get WLAN and the same profile, which is refused;
					// once O2 gets the other profile, OK is accepted.
					GUIFuncLib.FindByValueInFlexCombo((FlexComboBox)JobContext.Field(frm, "flexComboBoxOB1"), "WLAN", true);
					GUIFuncLib.FindByValueInFlexCombo((FlexComboBox)JobContext.Field(frm, "flexComboBoxOP1"), strHome, true);
					GUIFuncLib.FindByValueInFlexCombo((FlexComboBox)JobContext.Field(frm, "flexComboBoxOB2"), "WLAN", true);
					GUIFuncLib.FindByValueInFlexCombo((FlexComboBox)JobContext.Field(frm, "flexComboBoxOP2"), strHome, true);
					click(frm, "imgButtonOk_Click");
					Assert.Equal(JobContext.Text(Common.Loc_ProfileAlreadySelected), refusal());
					GUIFuncLib.FindByValueInFlexCombo((FlexComboBox)JobContext.Field(frm, "flexComboBoxOP2"), strOffice, true);
					click(frm, "imgButtonOk_Click");
					Assert.Null(refusal());
				}
				bool blnExists = false;
				// Location profiles are reloaded from disk before they are read; an unset slot
				// such as O3 gives an empty path.
				m_objMgr.loadLocationProfiles();
				Assert.Equal(strHome, m_objMgr.getLocationProfilePath(Locations.OFFICE, "O1", ref blnExists));
				Assert.Equal("WLAN", m_objMgr.getLocationProfileBearer(Locations.OFFICE, "O1"));
				Assert.Equal(strOffice, m_objMgr.getLocationProfilePath(Locations.OFFICE, "O2", ref blnExists));
				Assert.Equal("", m_objMgr.getLocationProfilePath(Locations.OFFICE, "O3", ref blnExists));
				using (FrmLocProfile frm = new FrmLocProfile())
				{
					frm.Show();
					// A reopened form preselects the saved path in O1's combo.
					Assert.Equal(strHome, ((FlexListItem)((FlexComboBox)JobContext.Field(frm, "flexComboBoxOP1")).SelectedItem).ItemValue);
				}

				// the tray's Location Profiles: Office, then its profile
				using (FrmAskLoc ask = new FrmAskLoc())
				{
					ask.Show();
					Crownwood.DotNetMagic.Menus.PopupMenu office = (Crownwood.DotNetMagic.Menus.PopupMenu)JobContext.Field(ask, "popmnuOffice");
					// Office has profiles and its button is enabled; Roaming has none here and
					// stays disabled.
					Assert.True(((Control)JobContext.Field(ask, "imgButtonOffice")).Enabled);
					Assert.False(((Control)JobContext.Field(ask, "imgButtonRoaming")).Enabled);
					// The first command of the Office popup is slot O1, which picks Home and
					// records the location and the profile path.
					JobContext.Call(ask, "menuCommandProf_Click", office.MenuCommands[0], EventArgs.Empty);
				}
				Assert.Equal("OFFICE", AppDataHandler.Instance.ReadKey("KeyLastLocation"));
				Assert.Equal(strHome, AppDataHandler.Instance.ReadKey("KeyLastProfile"));
				// The settings file stores the slot's path relative to the profiles root, with
				// forward slashes, and marks the slot as selected.
				Assert.Contains("Slot=\"O1\" Bearer=\"WLAN\" Path=\"UserDefined/WLAN/Home net.xml\" Selected=\"true\"",
					File.ReadAllText(Path.Combine(m_strRoot, ProfilesManager.SETTINGS_FILE)));
			}
			finally
			{
				AppDataHandler.Instance.WriteKey("KeyLastLocation", strKeyLoc);
				AppDataHandler.Instance.WriteKey("KeyLastProfile", strKeyProf);
				AppDataHandler.Instance.WriteKey("KeyLastBearer", strKeyBearer);
				// The restored keys are written back to the data file as well, not only held in
				// memory.
				AppDataHandler.Instance.UpdateGUIDataFile();
			}
		}

		// Loads the device stand-in from a folder of its own with this world (restore() puts things back).
		private void devices(string world)
		{
			// Copies the plugin assembly and the world XML into root/Plugins and points the
			// manager there; File.Copy does not overwrite, so this can run once per test.
			PluginsManager manager = PluginsManager.Instance;
			m_strOldPlugins = manager.PathOfPlugins;
			string dir = Path.Combine(m_strRoot, "Plugins");
			Directory.CreateDirectory(dir);
			string assembly = typeof(CyreZo.Devices.SimWLANPlugin).Assembly.Location;
			File.Copy(assembly, Path.Combine(dir, Path.GetFileName(assembly)));
			File.WriteAllText(Path.Combine(dir, "DevicesWorld.xml"), world);
			manager.PathOfPlugins = dir;
			// Plugins are loaded only if no WLAN plugin is active yet, and that fact is kept for
			// restore.
			m_blnLoaded = manager.GetActivePlugin(NetworkType.WLAN) == null;
			if (m_blnLoaded)
				manager.LoadPlugins();
			// Waits at most 100 × 100 ms, about ten seconds, for the manager to reach AsyncNOP;
			// after that the loop just ends without failing.
			for (int i = 0; i < 100 && manager.State != PluginsManagerActState.AsyncNOP; i++)
				Thread.Sleep(100);
		}

		private void restore()
		{
			// Unloads only if devices loaded the plugins, then points the manager back at its
			// earlier path.
			if (m_blnLoaded)
				PluginsManager.Instance.UnloadPlugins();
			PluginsManager.Instance.PathOfPlugins = m_strOldPlugins;
		}

		[Fact]
		public void ProSetImportSavesTheCardsProfilesAfterTheLastOrderNumber()
		{
			// "Mine" holds order number 4, the highest, so imported profiles must follow it.
			save(wlan("Mine", "Elsewhere", 4), "UserDefined", "WLAN");
			devices("<World><WLANCard present='true'><ProSetProfiles>"
				+ "<Profile name='PROSet Home' ssid='HomeNet' security='WPA2' key='secret123' />"
				+ "<Profile name='PROSet Lab' ssid='OldOffice' security='WEP' key='0123456789' />"
				+ "</ProSetProfiles></WLANCard></World>");
			try
			{
				// File > Import Proset Profiles, then its Import button
				using (FrmImpExpProfile frm = new FrmImpExpProfile())
					click(frm, "imgButtonCancel_Click");
				// The message is the count of imported profiles followed by the ProfilesImported
				// text, e.g. "2" for two profiles.
				Assert.Equal("2" + JobContext.Text(Common.ProfilesImported), refusal());
			}
			finally
			{
				restore();
			}
			WLANProfile home = (WLANProfile)m_objMgr.LoadProfile(Path.Combine(folder("UserDefined", "WLAN"), "PROSet Home.xml"), typeof(WLANProfile));
			WLANProfile lab = (WLANProfile)m_objMgr.LoadProfile(Path.Combine(folder("UserDefined", "WLAN"), "PROSet Lab.xml"), typeof(WLANProfile));
			// The two PROSet profiles get 5 and 6, after Mine's 4, and keep their security
			// settings and key.
			Assert.Equal(5, home.ProfileOrderNo);
			Assert.Equal(6, lab.ProfileOrderNo);
			Assert.Equal(WLANAuthMode.WPA2, home.SecurityInformation.NetworkAuthentication);
			Assert.Equal("secret123", home.EncryptionInformation.Key);
			Assert.Equal(WLANDataEncr.WEP, lab.SecurityInformation.DataEncryption);
		}
	}
}
