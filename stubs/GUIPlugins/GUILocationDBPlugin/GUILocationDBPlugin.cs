// Stand-in for the add-on GUI plug-in CyreZo.GUILocationDBPlugin: the locator and its hotspot database (act 100).
// OPEN shows a search screen whose Search shows the program's own FrmWiFiSearchRes through the controller, as the
// locator does; the dial-up wizard (OPENDIALWIZARD) answers the dial-up numbers of the device stand-in's world, the LAN
// wizard no networks, GETGISACCESSPOINT no known access points; UPDATEPROFILEDATA needs nothing here.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace CyreZo
{
	public class GUILocationDBPlugin : GUIPluginStandIn, IGUIPluginExtension
	{
		public GUILocationDBPlugin() : base(100)
		{
		}

		protected override object[] performAct(int actCode, string request, object[] arguments)
		{
			switch (request)
			{
				case "OPEN":
					if (!showLocatorSearch())
						showActWindow(actCode, arguments);
					return null;

				case "OPENLANWIZARD":
					// the wizards answer the networks they found (NetworkManager casts the answer to Network[])
					showActWindow(actCode, arguments);
					return new Network[0];

				case "OPENDIALWIZARD":
					return dialupNumbers();

				case "GETGISACCESSPOINT":
					// NetworkManager looks the SSIDs up in Tables[0].strSSID of the DataSet in answer[0]
					DataSet accessPoints = new DataSet("GISAccessPoints");
					accessPoints.Tables.Add("AccessPoints").Columns.Add("strSSID", typeof(string));
					return new object[] { accessPoints };

				case "UPDATEPROFILEDATA":
					return null;
			}

			showActWindow(actCode, arguments);
			return null;
		}

		/// <summary>
		/// The dial-up wizard's answer, the access numbers it found: the numbers of the dial-up modem in the device
		/// stand-in's world (Plugins/DevicesWorld.xml), each a DialupNetwork as NetworkManager reads it.
		/// </summary>
		private static Network[] dialupNumbers()
		{
			ArrayList found = new ArrayList();
			try
			{
				System.Xml.XmlDocument world = new System.Xml.XmlDocument();
				world.Load(Path.Combine(Path.Combine(Application.StartupPath, "Plugins"), "DevicesWorld.xml"));
				foreach (System.Xml.XmlElement number in world.SelectNodes("/World/DialupModem/Number"))
				{
					NetworkExtension1 extension = new NetworkExtension1();
					extension.NetworkName = number.GetAttribute("phone");
					DialupNetwork network = new DialupNetwork();
					network.Name = extension.NetworkName;
					network.Extension = extension;
					found.Add(network);
				}
			}
			catch (Exception)
			{
			}
			return (Network[])found.ToArray(typeof(Network));
		}

		/// <summary>
		/// The locator's search screen, an MDI client of the main window named "FrmLocationSearch" as the main window
		/// knows it: country, city, ZIP code, provider and location type of the hotspot database (WLANLocator/ZM.WDB),
		/// blank for any. Search shows the program's FrmWiFiSearchRes with those values, as the locator does.
		/// </summary>
		private bool showLocatorSearch()
		{
			Type resultsType = controller == null ? null : controller.GetType().Assembly.GetType("CyreZo.FrmWiFiSearchRes");
			if (resultsType == null)
				return false;

			BinaryDataTable db = null;
			try
			{
				db = BinaryDataTable.Load(Path.Combine(Path.Combine(Application.StartupPath, "WLANLocator"), "ZM.WDB"), true);
			}
			catch (Exception)
			{
			}

			MDIClientForm screen = newScreen("FrmLocationSearch", "Find Access - search for Wi-Fi locations");
			string[] labels = { "Country", "City", "ZIP / postal code", "Provider", "Location type" };
			string[] columns = { "strCountry", "strCity", "strPostalCode", "strProvider", "LocType" };
			ComboBox[] fields = new ComboBox[labels.Length];
			for (int i = 0; i < labels.Length; i++)
			{
				Label label = new Label();
				label.Text = labels[i];
				label.SetBounds(24, 48 + i * 32, 140, 22);
				fields[i] = new ComboBox();
				fields[i].SetBounds(170, 46 + i * 32, 220, 22);
				fields[i].Items.Add("");
				if (db != null)
				{
					string unused1, unused2, unused3;
					ArrayList values = new ArrayList(BinaryDataTable.getDistinctValues(db, columns[i], columns[i], "", out unused1, out unused2, out unused3).Keys);
					values.Sort();
					fields[i].Items.AddRange(values.ToArray());
				}
				screen.Controls.Add(label);
				screen.Controls.Add(fields[i]);
			}

			addButton(screen, "&Search", 170, 48 + labels.Length * 32, delegate
			{
				Form results = (Form)Activator.CreateInstance(resultsType);
				// setSearchParams(country, city, zip, location, provider, previous connection, location type)
				resultsType.GetMethod("setSearchParams").Invoke(results, new object[] { fields[0].Text.Trim(), fields[1].Text.Trim(),
					fields[2].Text.Trim(), "", fields[3].Text.Trim(), "", fields[4].Text.Trim() });
				controller.ShowMDIClient(results);
			});
			controller.ShowMDIClient(screen);
			return true;
		}
	}
}
