// STAND-IN for the real WLAN card plug-in: scans report the access points of DevicesWorld.xml; a connect succeeds when
// the profile's SSID is in range and its security and key match the access point's. The profiles of the world's
// ProSetProfiles section are handed over as those the card's own utility keeps (IProfiles, for the PROSet import).
using System;
using System.Collections;
using System.Threading;

namespace CyreZo.Devices
{
	public class SimWLANPlugin : SimPluginBase, IConnection, IConnectionExtension, INetworkSelection, IAutoscanNetworks,
		INetworkState, IRadio2, IWirelessNetworkState, IHibernationStandBy, IProfiles
	{
		private static readonly NetworkTypes m_objTypes = new NetworkTypes(NetworkType.WLAN);
		private bool m_blnRadio = true;
		private bool m_blnHibernate = false;
		private NetworkSelectionMode m_enMode = NetworkSelectionMode.Auto;
		private WLANNetwork m_objConnected = null;		// the access point connected to
		private string m_strConnectedKey = null;
		private long m_lngSent = 0, m_lngRecd = 0;
		private SignalStrengthType m_enLastSignal = SignalStrengthType.Unknown;

		private StateChangedDelegate m_dlgConnection, m_dlgSelected;
		private NetworksAutoScannedDelegate m_dlgScanned;
		private NetworkStateChangedDelegate m_dlgState;
		private TrafficOccurredDelegate m_dlgTraffic;
		private RadioStatusDelegate m_dlgRadio;
		private SignalStrengthDelegate m_dlgSignal;

		public SimWLANPlugin()
		{
			World world = World.Current;
			SelectedDevice = new NetworkAdapter(world.WLANName, "PCI\\VEN_CYRZ&DEV_0001\\SIMWLAN", world.WLANMac);
		}

		public override NetworkTypes SupportedNetworks { get { return m_objTypes; } }
		public override bool IsDevicePresent { get { return World.Current.WLANPresent; } }
		public override bool IsReady { get { return base.IsReady && m_blnRadio; } }
		public override string StdUtilityName { get { return "Simulated WLAN utility"; } }
		public override Network Selected { get { return m_objConnected; } }

		public override string IPAddress
		{
			get
			{
				WLANNetwork ap = m_objConnected;
				return ap == null ? string.Empty : "192.168.0." + (100 + Math.Abs(ap.SSID.GetHashCode()) % 100);
			}
		}

		protected override void onOpen(World world)
		{
			SelectedDevice = new NetworkAdapter(world.WLANName, "PCI\\VEN_CYRZ&DEV_0001\\SIMWLAN", world.WLANMac);
			SelectedDevice.SupportedNetworks.setSupport(NetworkType.WLAN, true);
		}

		protected override void poll(World world, bool first)
		{
			if (first)
				onDeviceInitialized(NetworkType.WLAN, MessageType.InitializationSucceed, SelectedDevice.Name + " initialized.");
			if (!m_blnRadio)
				return;

			Network[] networks = scan(world);
			if (networks.Length > 0)
				raise(m_dlgScanned, NetworkType.WLAN, networks, (int)DevConstants.NetworkAvailable, networks.Length + " networks found.");
			else
				raise(m_dlgScanned, NetworkType.WLAN, networks, (int)DevConstants.NetworkUnavailable, "No networks found.");

			WLANNetwork connected = m_objConnected;
			if (connected == null)
				return;
			AccessPointData ap = world.FindAccessPoint(connected.SSID);
			if (ap == null || ap.MAC != connected.MACAddress || (ap.Key != m_strConnectedKey && ap.Security.ToLower() != "open"))
			{
				// the access point went out of range (or changed its key)
				m_objConnected = null;
				raise(m_dlgConnection, NetworkType.WLAN, (int)ConnectionCode.ZM_CONN_DISASSOCIATED, "Access point " + connected.SSID + " lost <<" + connected.MACAddress + ">>");
				raise(m_dlgConnection, NetworkType.WLAN, (int)ConnectionCode.ZM_INTERNETDISCONNECTED, "Disconnected <<" + connected.MACAddress + ">>");
				return;
			}
			SignalStrengthType sig = signal(ap.Signal);
			connected.SignalStrength = sig;
			if (sig != m_enLastSignal)
			{
				m_enLastSignal = sig;
				raise(m_dlgSignal, NetworkType.WLAN, sig);
			}
			m_lngSent += 1200 + ap.Signal * 300;
			m_lngRecd += 5200 + ap.Signal * 2100;
			raise(m_dlgTraffic, NetworkType.WLAN, (int)m_lngSent, (int)m_lngRecd);
		}

		private Network[] scan(World world)
		{
			ArrayList list = new ArrayList();
			WLANNetwork connected = m_objConnected;
			foreach (AccessPointData ap in world.AccessPoints)
			{
				if (ap.Signal <= 0)
					continue;
				WLANNetwork net = new WLANNetwork();
				net.SSID = ap.SSID;
				net.MACAddress = ap.MAC;
				net.Channel = ap.Channel;
				net.SignalStrength = signal(ap.Signal);
				net.OperatingMode = (WLANOpMode)enumValue(typeof(WLANOpMode), "Infrastructure");
				string security = ap.Security.ToUpper();
				net.IsSecured = security != "OPEN";
				if (security == "WEP")
				{
					net.AuthenticationMode = (WLANAuthMode)enumValue(typeof(WLANAuthMode), "open");
					net.DataEncryption = (WLANDataEncr)enumValue(typeof(WLANDataEncr), "WEP");
				}
				else if (security == "WPA")
				{
					net.AuthenticationMode = (WLANAuthMode)enumValue(typeof(WLANAuthMode), "WPA");
					net.DataEncryption = (WLANDataEncr)enumValue(typeof(WLANDataEncr), "TKIP");
				}
				else if (security == "WPA2")
				{
					net.AuthenticationMode = (WLANAuthMode)enumValue(typeof(WLANAuthMode), "WPA2");
					net.DataEncryption = (WLANDataEncr)enumValue(typeof(WLANDataEncr), "AES");
				}
				else
				{
					// an open access point: no authentication and no encryption (NONE), as FrmConnectivity.connect reads it
					net.AuthenticationMode = (WLANAuthMode)enumValue(typeof(WLANAuthMode), "NONE", "open");
					net.DataEncryption = (WLANDataEncr)enumValue(typeof(WLANDataEncr), "NONE", "disabled", "None");
				}
				foreach (char band in ap.Bands.ToLower())
				{
					if (band == 'a') net.SupportedNetworks.setSupport(WLANNetworkType.Network_802_11a, true);
					if (band == 'b') net.SupportedNetworks.setSupport(WLANNetworkType.Network_802_11b, true);
					if (band == 'g') net.SupportedNetworks.setSupport(WLANNetworkType.Network_802_11g, true);
				}
				if (connected != null && connected.MACAddress == ap.MAC)
					net.State = NetworkStateType.Connected;
				else
					net.State = ap.Signal == 1 ? NetworkStateType.Weak : NetworkStateType.InRange;
				list.Add(net);
			}
			return (Network[])list.ToArray(typeof(Network));
		}

		/// <summary>Why the profile cannot connect to the world's access point, or null when it can.</summary>
		private static string mismatch(AccessPointData ap, WLANProfile profile)
		{
			string security = ap.Security.ToUpper();
			WLANSecurityInfo sec = profile.SecurityInformation;
			string key = profile.EncryptionInformation.Key;
			if ((key == null || key.Length == 0) && sec.WPASecurityInformation != null)
				key = sec.WPASecurityInformation.KeyValue;

			if (security == "OPEN")
				return isEnum(sec.DataEncryption, "disabled", "NONE", "None") ? null : "The access point is open but the profile uses encryption.";
			if (security == "WEP")
			{
				if (!isEnum(sec.DataEncryption, "WEP"))
					return "The access point needs WEP.";
				return key == ap.Key ? null : "Wrong WEP key.";
			}
			if (!sec.NetworkAuthentication.ToString().ToUpper().StartsWith("WPA"))
				return "The access point needs " + ap.Security + ".";
			return key == ap.Key ? null : "Wrong " + ap.Security + " key.";
		}

		#region IConnection
		public override bool Connect(Profile profile)
		{
			lock (m_objSync)
			{
				WLANProfile wlanProfile = profile as WLANProfile;
				if (wlanProfile == null || !DeviceOpened)
					return false;
				if (m_objConnected != null)
					Disconnect();
				ZMProfile = profile;

				string ssid = wlanProfile.GeneralInformation.SSID;
				raise(m_dlgConnection, NetworkType.WLAN, (int)ConnectionCode.ZM_CONN_ASSOCIATING, "Associating with " + ssid);
				Thread.Sleep(300);

				World world = World.Current;
				AccessPointData ap = m_blnRadio ? world.FindAccessPoint(ssid) : null;
				string error = ap == null ? "Access point " + ssid + " is not in range." : mismatch(ap, wlanProfile);
				if (error != null)
				{
					raise(m_dlgConnection, NetworkType.WLAN, (int)ConnectionCode.ZM_CONN_ASSOCIATE_FAIL, error);
					return false;
				}

				WLANNetwork net = null;
				foreach (WLANNetwork n in scan(world))
					if (n.MACAddress == ap.MAC)
						net = n;
				net.State = NetworkStateType.Associated;
				m_objConnected = net;
				m_strConnectedKey = ap.Key;
				m_lngSent = m_lngRecd = 0;
				m_enLastSignal = net.SignalStrength;
				raise(m_dlgSelected, NetworkType.WLAN, (int)DevConstants.SubscribeConnectionSelected, ssid);
				raise(m_dlgConnection, NetworkType.WLAN, (int)ConnectionCode.ZM_CONN_ASSOCIATED, "Associated with " + ssid + " <<" + ap.MAC + ">>");
				Thread.Sleep(300);
				net.State = NetworkStateType.Connected;
				raise(m_dlgConnection, NetworkType.WLAN, (int)ConnectionCode.ZM_INTERNETCONNECTED, "Connected to " + ssid + " <<" + ap.MAC + ">>");
				return true;
			}
		}

		public bool Connect(Profile[] profiles, out Profile selected)
		{
			selected = null;
			if (profiles == null)
				return false;
			foreach (Profile profile in profiles)
			{
				if (Connect(profile))
				{
					selected = profile;
					return true;
				}
			}
			return false;
		}

		public override bool Disconnect()
		{
			lock (m_objSync)
			{
				WLANNetwork connected = m_objConnected;
				m_objConnected = null;
				if (connected != null)
					raise(m_dlgConnection, NetworkType.WLAN, (int)ConnectionCode.ZM_INTERNETDISCONNECTED, "Disconnected <<" + connected.MACAddress + ">>");
				return true;
			}
		}

		public event StateChangedDelegate ConnectionStateChanged
		{
			add { lock (this) m_dlgConnection += value; }
			remove { lock (this) m_dlgConnection -= value; }
		}
		#endregion

		#region INetworkSelection, IAutoscanNetworks, INetworkState
		public NetworkSelectionMode ModeOfSelection
		{
			get { return m_enMode; }
			set { m_enMode = value; }
		}

		public Network[] ScanForNetworks()
		{
			return m_blnRadio ? scan(World.Current) : new Network[0];
		}

		public bool SelectNetwork(Network network)
		{
			WLANNetwork wlan = network as WLANNetwork;
			return wlan != null && m_blnRadio && World.Current.FindAccessPoint(wlan.SSID) != null;
		}

		public NetworkStateType ActiveState
		{
			get
			{
				if (m_objConnected != null)
					return m_objConnected.State;
				if (!m_blnRadio || !DeviceOpened)
					return NetworkStateType.Closed;
				return World.Current.AccessPoints.Count > 0 ? NetworkStateType.InRange : NetworkStateType.Unknown;
			}
		}

		public event StateChangedDelegate NetworkSelected
		{
			add { lock (this) m_dlgSelected += value; }
			remove { lock (this) m_dlgSelected -= value; }
		}

		public event NetworksAutoScannedDelegate NetworksAutoScanned
		{
			add { lock (this) m_dlgScanned += value; }
			remove { lock (this) m_dlgScanned -= value; }
		}

		public event NetworkStateChangedDelegate NetworkStateChanged
		{
			add { lock (this) m_dlgState += value; }
			remove { lock (this) m_dlgState -= value; }
		}

		public event TrafficOccurredDelegate TrafficOccurred
		{
			add { lock (this) m_dlgTraffic += value; }
			remove { lock (this) m_dlgTraffic -= value; }
		}
		#endregion

		#region IProfiles
		/// <summary>The profiles of the world's ProSetProfiles section, security as for the access points.</summary>
		public Profile[] GetProfiles()
		{
			ArrayList list = new ArrayList();
			foreach (ProSetProfileData data in World.Current.ProSetProfiles)
			{
				WLANProfile profile = new WLANProfile();
				profile.Name = data.Name;
				profile.GeneralInformation.SSID = data.SSID;
				WLANSecurityInfo sec = profile.SecurityInformation;
				string security = data.Security.ToUpper();
				sec.NetworkAuthentication = security == "WPA" ? WLANAuthMode.WPA : security == "WPA2" ? WLANAuthMode.WPA2 : WLANAuthMode.open;
				sec.DataEncryption = security == "WEP" ? WLANDataEncr.WEP : security == "WPA" ? WLANDataEncr.TKIP
					: security == "WPA2" ? WLANDataEncr.AES : WLANDataEncr.disabled;
				WLANEncryptionInfo enc = profile.EncryptionInformation;
				enc.Key = data.Key;
				if (security == "WEP")
				{
					enc.KeyType = data.Key.Length == 10 || data.Key.Length == 26 ? WLANKeyType.hexKey : WLANKeyType.passphrase;
					enc.KeySize = data.Key.Length > 10 ? WLANKeySize.wepKeySize_128 : WLANKeySize.wepKeySize_64;
				}
				list.Add(profile);
			}
			return (Profile[])list.ToArray(typeof(Profile));
		}
		#endregion

		#region IRadio2, IWirelessNetworkState, IHibernationStandBy
		public bool Enabled
		{
			get { return m_blnRadio; }
			set
			{
				if (value == m_blnRadio)
					return;
				if (!value)
					Disconnect();
				m_blnRadio = value;
				raise(m_dlgRadio, NetworkType.WLAN, value);
				raise(m_dlgState, NetworkType.WLAN, (int)(value ? DevConstants.NetworkUpStatus : DevConstants.NetworkDownStatus),
					"Radio " + (value ? "on" : "off"), value ? NetworkStateType.InRange : NetworkStateType.Closed);
			}
		}

		public event RadioStatusDelegate RadioStatusChanged
		{
			add { lock (this) m_dlgRadio += value; }
			remove { lock (this) m_dlgRadio -= value; }
		}

		public event SignalStrengthDelegate SignalStrengthChanged
		{
			add { lock (this) m_dlgSignal += value; }
			remove { lock (this) m_dlgSignal -= value; }
		}

		public bool IsCallFromHibernate
		{
			get { return m_blnHibernate; }
			set { m_blnHibernate = value; }
		}
		#endregion
	}
}
