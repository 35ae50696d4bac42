// STAND-IN for the real LAN adapter plug-in: the cable and internet of DevicesWorld.xml's <LANAdapter> are reported as
// media events (attached / attached without internet / detached); a connect succeeds while the cable is plugged.
using System;

namespace CyreZo.Devices
{
	public class SimLANPlugin : SimPluginBase, IConnection, IMediaState, INetworkState
	{
		private static readonly NetworkTypes m_objTypes = new NetworkTypes(NetworkType.LAN);
		private int m_intLastMedia = 0;
		private bool m_blnConnected = false;
		private long m_lngSent = 0, m_lngRecd = 0;
		private StateChangedDelegate m_dlgConnection, m_dlgMedia;
		private NetworkStateChangedDelegate m_dlgState;
		private TrafficOccurredDelegate m_dlgTraffic;

		public SimLANPlugin()
		{
			World world = World.Current;
			SelectedDevice = new NetworkAdapter(world.LANName, "PCI\\VEN_CYRZ&DEV_0002\\SIMLAN", world.LANMac);
		}

		public override NetworkTypes SupportedNetworks { get { return m_objTypes; } }
		public override bool IsDevicePresent { get { return World.Current.LANPresent; } }

		public override string IPAddress
		{
			get
			{
				World world = World.Current;
				return world.LANCable && world.LANInternet ? world.LANAddress : string.Empty;
			}
		}

		protected override void onOpen(World world)
		{
			SelectedDevice = new NetworkAdapter(world.LANName, "PCI\\VEN_CYRZ&DEV_0002\\SIMLAN", world.LANMac);
			SelectedDevice.SupportedNetworks.setSupport(NetworkType.LAN, true);
			m_intLastMedia = 0;
		}

		protected override void poll(World world, bool first)
		{
			if (first)
				onDeviceInitialized(NetworkType.LAN, MessageType.InitializationSucceed, SelectedDevice.Name + " initialized.");

			int media;
			string message;
			if (!world.LANCable)
			{
				media = (int)MediaCode.ZM_NETWORKMEDIADETACHED;
				message = "Network cable unplugged.";
			}
			else if (!world.LANInternet)
			{
				media = (int)MediaCode.ZM_LANNETWORKMEDIADISCONNECTEDWITHNOINTERNET;
				message = "Network cable plugged, no internet.";
			}
			else
			{
				media = (int)MediaCode.ZM_NETWORKMEDIAATTACHED;
				message = "Network cable plugged.";
			}
			// nothing to say at start when no cable is plugged
			if (media != m_intLastMedia && !(first && media == (int)MediaCode.ZM_NETWORKMEDIADETACHED))
			{
				if (media != (int)MediaCode.ZM_NETWORKMEDIAATTACHED)
					m_blnConnected = false;
				raise(m_dlgMedia, NetworkType.LAN, media, message);
			}
			m_intLastMedia = media;

			if (m_blnConnected)
			{
				m_lngSent += 4096;
				m_lngRecd += 16384;
				raise(m_dlgTraffic, NetworkType.LAN, (int)m_lngSent, (int)m_lngRecd);
			}
		}

		public override bool Connect(Profile profile)
		{
			lock (m_objSync)
			{
				World world = World.Current;
				if (!DeviceOpened || !world.LANCable)
					return false;
				ZMProfile = profile;
				m_blnConnected = true;
				m_lngSent = m_lngRecd = 0;
				return true;
			}
		}

		public override bool Disconnect()
		{
			m_blnConnected = false;
			return true;
		}

		public NetworkStateType ActiveState
		{
			get { return m_blnConnected ? NetworkStateType.Connected : (World.Current.LANCable ? NetworkStateType.InRange : NetworkStateType.Closed); }
		}

		public event StateChangedDelegate ConnectionStateChanged
		{
			add { lock (this) m_dlgConnection += value; }
			remove { lock (this) m_dlgConnection -= value; }
		}

		public event StateChangedDelegate MediaStateChanged
		{
			add { lock (this) m_dlgMedia += value; }
			remove { lock (this) m_dlgMedia -= value; }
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
	}
}
