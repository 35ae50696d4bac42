// STAND-IN for the real dial-up modem plug-in: a connect succeeds when the profile's number is one of
// DevicesWorld.xml's <DialupModem><Number> (and its user name / password match when the number lists them);
// otherwise it fails with the dial-up error code (680 no dial tone, 678 no answer, 676 busy, 691 access denied).
// Connected, it has the address of DevicesWorld.xml's <DialupModem>.
using System;
using System.Threading;

namespace CyreZo.Devices
{
	public class SimDialupPlugin : SimPluginBase, IConnection, IDialupConnection, IRas, INetworkState
	{
		private static readonly NetworkTypes m_objTypes = new NetworkTypes(NetworkType.DIALUP);
		private bool m_blnConnected = false;
		private string m_strNumber = null;
		private long m_lngSent = 0, m_lngRecd = 0;
		private StateChangedDelegate m_dlgConnection;
		private DialupConStateChangedDelegate m_dlgDialup;
		private NetworkStateChangedDelegate m_dlgState;
		private TrafficOccurredDelegate m_dlgTraffic;

		public SimDialupPlugin()
		{
			SelectedDevice = new PCCardModem(World.Current.DialupName);
		}

		public override NetworkTypes SupportedNetworks { get { return m_objTypes; } }
		public override bool IsDevicePresent { get { return World.Current.DialupPresent; } }
		public override string IPAddress { get { return m_blnConnected ? World.Current.DialupAddress : string.Empty; } }

		public override Network Selected
		{
			get
			{
				if (!m_blnConnected)
					return null;
				DialupNetwork net = new DialupNetwork();
				net.Name = m_strNumber;
				net.State = NetworkStateType.Connected;
				return net;
			}
		}

		protected override void onOpen(World world)
		{
			SelectedDevice = new PCCardModem(world.DialupName);
			SelectedDevice.SupportedNetworks.setSupport(NetworkType.DIALUP, true);
		}

		protected override void poll(World world, bool first)
		{
			if (first)
				onDeviceInitialized(NetworkType.DIALUP, MessageType.InitializationSucceed, SelectedDevice.Name + " initialized.");
			if (!m_blnConnected)
				return;
			if (!world.DialTone || World.FindNumber(world.DialupNumbers, m_strNumber) == null)
			{
				// line dropped
				m_blnConnected = false;
				raise(m_dlgDialup, DialupConnectionState.Disconnected, (uint)629);
				raise(m_dlgConnection, NetworkType.DIALUP, (int)ConnectionCode.ZM_INTERNETDISCONNECTED, "The connection was closed by the remote computer.");
				return;
			}
			m_lngSent += 600;
			m_lngRecd += 2400;
			raise(m_dlgTraffic, NetworkType.DIALUP, (int)m_lngSent, (int)m_lngRecd);
		}

		public override bool Connect(Profile profile)
		{
			lock (m_objSync)
			{
				DialupProfile dialup = profile as DialupProfile;
				// dialled through RAS: the program opens the 3G, LAN and WLAN devices but never the dial-up modem
				if (dialup == null || !IsDevicePresent)
					return false;
				if (m_blnConnected)
					Disconnect();
				ZMProfile = profile;
				World world = World.Current;
				string phone = dialup.DialupInformation.Phone;

				raise(m_dlgDialup, DialupConnectionState.OpenPort, (uint)0);
				raise(m_dlgConnection, NetworkType.DIALUP, (int)ConnectionCode.ZM_CONN_ASSOCIATING, "Dialing " + phone);
				Thread.Sleep(300);

				int error = 0;
				string message = null;
				NumberData number = World.FindNumber(world.DialupNumbers, phone);
				if (!world.DialTone) { error = 680; message = "There is no dial tone."; }
				else if (number == null) { error = 678; message = "There was no answer from " + phone + "."; }
				else if (number.Busy) { error = 676; message = "The line " + phone + " is busy."; }
				else
				{
					raise(m_dlgDialup, DialupConnectionState.Authenticating, (uint)0);
					if ((number.UserName != null && number.UserName != dialup.UserCredentials.UserName)
						|| (number.Password != null && number.Password != dialup.UserCredentials.Password))
					{
						error = 691;
						message = "Access was denied because the user name or password is not valid.";
					}
				}
				if (error != 0)
				{
					raise(m_dlgDialup, DialupConnectionState.Disconnected, (uint)error);
					raise(m_dlgConnection, NetworkType.DIALUP, (int)ConnectionCode.ZM_CONN_ASSOCIATE_FAIL, error.ToString() + ": " + message);
					fail(error, message);
				}

				m_blnConnected = true;
				m_strNumber = phone;
				m_lngSent = m_lngRecd = 0;
				raise(m_dlgDialup, DialupConnectionState.Connected, (uint)0);
				raise(m_dlgConnection, NetworkType.DIALUP, (int)ConnectionCode.ZM_INTERNETCONNECTED, "Connected to " + phone + ".");
				return true;
			}
		}

		public override bool Disconnect()
		{
			if (!m_blnConnected)
				return true;
			m_blnConnected = false;
			raise(m_dlgDialup, DialupConnectionState.Disconnected, (uint)0);
			raise(m_dlgConnection, NetworkType.DIALUP, (int)ConnectionCode.ZM_INTERNETDISCONNECTED, "Disconnected.");
			return true;
		}

		#region IRas: a connection the MAUI client dialled is handed over
		public Profile ConnectedProfile
		{
			get { return ZMProfile; }
			set { ZMProfile = value; }
		}

		public void RasInstance(IntPtr rasHandle)
		{
			m_blnConnected = ZMProfile != null;
			m_strNumber = ZMProfile is DialupProfile ? ((DialupProfile)ZMProfile).DialupInformation.Phone : "";
		}
		#endregion

		public NetworkStateType ActiveState
		{
			get { return m_blnConnected ? NetworkStateType.Connected : NetworkStateType.Closed; }
		}

		public event StateChangedDelegate ConnectionStateChanged
		{
			add { lock (this) m_dlgConnection += value; }
			remove { lock (this) m_dlgConnection -= value; }
		}

		public event DialupConStateChangedDelegate DialupStateChanged
		{
			add { lock (this) m_dlgDialup += value; }
			remove { lock (this) m_dlgDialup -= value; }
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
