// STAND-IN for the real 2.5G/3G modem plug-in: the SIM, operators, APNs, numbers, bands and SMS of DevicesWorld.xml's
// <Modem>. The modem registers on the "current" (else first "available") operator once the SIM is usable, delivers
// each listed SMS once, and connects when the profile's APN (and its user/password when listed) and number are known.
// Connect failures carry dial-up error codes: 633 radio off, 651 SIM not usable, 679 no network, 619 unknown APN,
// 691 wrong APN user/password, 678 unknown number.
// Connected, it has the address of DevicesWorld.xml's <Modem>.
using System;
using System.Collections;
using System.Threading;

namespace CyreZo.Devices
{
	public class SimCellularPlugin : SimPluginBase, IConnection, INetworkState, INetworkSelection, ISIM, ISMS,
		ISwitchableNetwork, IRadio2, IWirelessNetworkState, IBandSelection, IDialupConnection
	{
		private static readonly NetworkTypes m_objTypes = new NetworkTypes(NetworkType.GPRS, NetworkType.EDGE, NetworkType.UMTS);
		private SIMState m_objSIM = new SIMState();
		private int m_intLastSIMCode = 0;
		private bool m_blnPinVerified = false;
		private int m_intPinTries = 3;
		private string m_strPinOverride = null;		// PIN changed / unblocked in this session
		private object m_objPinEnabledOverride = null;
		private bool m_blnRadio = true;
		private NetworkSelectionMode m_enMode = NetworkSelectionMode.Auto;
		private string m_strManualOperator = null;		// MCC+MNC chosen by hand
		private Gen25Network m_objRegistered = null;
		private bool m_blnConnected = false;
		private NetworkType m_enConnectedType = NetworkType.None;
		private long m_lngSent = 0, m_lngRecd = 0;
		private Hashtable m_htDelivered = new Hashtable();
		private BandsCollection m_objBands = null;

		private StateChangedDelegate m_dlgConnection, m_dlgSelected, m_dlgSIM, m_dlgSwitched;
		private NetworkStateChangedDelegate m_dlgState;
		private TrafficOccurredDelegate m_dlgTraffic;
		private SMSArrivedDelegate m_dlgSMS;
		private RadioStatusDelegate m_dlgRadio;
		private SignalStrengthDelegate m_dlgSignal;
		private DialupConStateChangedDelegate m_dlgDialup;

		public SimCellularPlugin()
		{
			SelectedDevice = new PCCardModem(World.Current.ModemName);
		}

		public override NetworkTypes SupportedNetworks { get { return m_objTypes; } }
		public override bool IsDevicePresent { get { return World.Current.ModemPresent; } }
		public override bool IsReady { get { return base.IsReady && m_blnRadio; } }
		public override Network Selected { get { return m_objRegistered; } }
		public override string IPAddress { get { return m_blnConnected ? World.Current.ModemAddress : string.Empty; } }

		protected override void onOpen(World world)
		{
			SelectedDevice = new PCCardModem(world.ModemName);
			foreach (NetworkType type in m_objTypes.ToArray())
				SelectedDevice.SupportedNetworks.setSupport(type, true);
			m_objBands = new BandsCollection();
			foreach (Band band in world.Bands)
				m_objBands.Add(band);
			m_intLastSIMCode = 0;
		}

		private static NetworkType typeOf(OperatorData op)
		{
			return op.Technology == "UMTS" || op.Technology == "HSDPA" || op.Technology == "3G" ? NetworkType.UMTS : NetworkType.GPRS;
		}

		private static string key(OperatorData op)
		{
			return op.MCC + op.MNC + "|" + op.Name;
		}

		private static Gen25Network toNetwork(OperatorData op)
		{
			Gen25Network net = typeOf(op) == NetworkType.UMTS ? new Gen3Network() : new Gen25Network();
			if (op.Technology == "EDGE")
				net.TypeOfNetwork = NetworkType.EDGE;
			net.Name = op.Name;
			net.MCC = op.MCC;
			net.MNC = op.MNC;
			net.SignalStrength = signal(op.Signal);
			net.State = op.State == "forbidden" ? NetworkStateType.Forbidden : (op.Signal <= 1 ? NetworkStateType.Weak : NetworkStateType.InRange);
			return net;
		}

		private string currentPin(World world)
		{
			return m_strPinOverride != null ? m_strPinOverride : world.SIMPin;
		}

		private bool pinEnabled(World world)
		{
			return m_objPinEnabledOverride != null ? (bool)m_objPinEnabledOverride : world.SIMPinEnabled;
		}

		private bool simUsable
		{
			get { return m_objSIM.getStatus(SIMStateType.Secured); }
		}

		/// <summary>Sets the SIM flags from the world and the PIN state; raises the SIM event when the state changed.</summary>
		private void refreshSIM(World world)
		{
			SIMStateType state;
			int code;
			if (!world.SIMPresent)
			{
				state = SIMStateType.NoSim;
				code = (int)DevConstants.SIMCodeNoSIM;
			}
			else
			{
				state = SIMStateType.SIM;
				if (pinEnabled(world))
					state |= SIMStateType.Locked;
				if (m_intPinTries <= 0)
				{
					state |= SIMStateType.PIN_REQUIRED | SIMStateType.PUK_REQUIRED;
					code = (int)DevConstants.SIMCodePUKRequired;
				}
				else if (pinEnabled(world) && !m_blnPinVerified)
				{
					state |= SIMStateType.PIN_REQUIRED;
					code = (int)DevConstants.SIMCodePINRequired;
				}
				else
				{
					state |= SIMStateType.Initialized | SIMStateType.Active | SIMStateType.Secured;
					code = (int)DevConstants.SIMCodeReady;
				}
			}
			m_objSIM.State = state;
			if (code != m_intLastSIMCode)
			{
				m_intLastSIMCode = code;
				raise(m_dlgSIM, NetworkType.UMTS, code, "SIM: " + state.ToString());
			}
		}

		/// <summary>Registers on the chosen (or best) operator; raises the network state / switch / signal events.</summary>
		private void register(World world)
		{
			OperatorData chosen = null;
			if (m_blnRadio && simUsable)
			{
				foreach (OperatorData op in world.Operators)
				{
					if (op.Signal <= 0 || op.State == "forbidden")
						continue;
					if (m_enMode == NetworkSelectionMode.Manual && m_strManualOperator != null)
					{
						if (key(op) == m_strManualOperator)
							chosen = op;
					}
					else if (chosen == null || (op.State == "current" && chosen.State != "current"))
						chosen = op;
				}
			}

			Gen25Network previous = m_objRegistered;
			if (chosen == null)
			{
				if (previous != null)
				{
					m_objRegistered = null;
					dropConnection("The network was lost.");
					raise(m_dlgState, typeOfNetwork(previous), (int)DevConstants.NetworkDownStatus, "No network.", NetworkStateType.Closed);
				}
				return;
			}

			Gen25Network net = toNetwork(chosen);
			if (previous == null || previous.MCC + previous.MNC + "|" + previous.Name != key(chosen) || previous.TypeOfNetwork != net.TypeOfNetwork)
			{
				if (previous != null && typeOfNetwork(previous) != typeOf(chosen))
				{
					dropConnection("The network changed.");
					// the network of the other type is left: it goes down before the new one comes up
					raise(m_dlgState, typeOfNetwork(previous), (int)DevConstants.NetworkDownStatus, previous.Name + " left.", NetworkStateType.Closed);
					raise(m_dlgSwitched, typeOf(chosen), (int)(m_enMode == NetworkSelectionMode.Auto ? DevConstants.NetworkSelectionAutomatic : DevConstants.NetworkSelectionManual),
						"Switched to " + chosen.Technology);
				}
				m_objRegistered = net;
				raise(m_dlgState, typeOf(chosen), (int)DevConstants.NetworkUpStatus, chosen.Name, net.State);
				raise(m_dlgSelected, typeOf(chosen), (int)DevConstants.SubscribeConnectionSelected, chosen.Name);
				raise(m_dlgSignal, typeOf(chosen), net.SignalStrength);
			}
			else if (previous.SignalStrength != net.SignalStrength)
			{
				previous.SignalStrength = net.SignalStrength;
				raise(m_dlgSignal, typeOf(chosen), net.SignalStrength);
			}
		}

		private static NetworkType typeOfNetwork(Gen25Network net)
		{
			return net is Gen3Network ? NetworkType.UMTS : NetworkType.GPRS;
		}

		private void dropConnection(string message)
		{
			if (!m_blnConnected)
				return;
			m_blnConnected = false;
			raise(m_dlgDialup, DialupConnectionState.Disconnected, (uint)628);
			raise(m_dlgConnection, m_enConnectedType, (int)ConnectionCode.ZM_INTERNETDISCONNECTED, message);
		}

		protected override void poll(World world, bool first)
		{
			if (first)
				onDeviceInitialized(NetworkType.UMTS, MessageType.InitializationSucceed, SelectedDevice.Name + " initialized.");
			refreshSIM(world);
			register(world);

			if (simUsable)
			{
				ArrayList arrived = new ArrayList();
				foreach (SMSData sms in world.SMS)
				{
					if (m_htDelivered.ContainsKey(sms.Key))
						continue;
					m_htDelivered[sms.Key] = true;
					arrived.Add(new SMSInfo(sms.From, sms.Time, sms.Text));
				}
				if (arrived.Count > 0)
					raise(m_dlgSMS, NetworkType.UMTS, (SMSInfo[])arrived.ToArray(typeof(SMSInfo)));
			}

			if (m_blnConnected)
			{
				m_lngSent += 900;
				m_lngRecd += 3600;
				raise(m_dlgTraffic, m_enConnectedType, (int)m_lngSent, (int)m_lngRecd);
			}
		}

		#region IConnection, IDialupConnection
		public override bool Connect(Profile profile)
		{
			lock (m_objSync)
			{
				Gen25NetworkProfile cellular = profile as Gen25NetworkProfile;
				if (cellular == null || !DeviceOpened)
					return false;
				if (m_blnConnected)
					Disconnect();
				ZMProfile = profile;
				World world = World.Current;
				refreshSIM(world);
				register(world);

				NetworkType type = m_objRegistered != null ? typeOfNetwork(m_objRegistered) : (profile is Gen3NetworkProfile ? NetworkType.UMTS : NetworkType.GPRS);
				string apn = cellular.NetworkInformation.APN;
				raise(m_dlgDialup, DialupConnectionState.Dialing, (uint)0);
				raise(m_dlgConnection, type, (int)ConnectionCode.ZM_CONN_ASSOCIATING, "Connecting to " + apn);
				Thread.Sleep(300);

				int error = 0;
				string message = null;
				APNData known = null;
				foreach (APNData a in world.APNs)
					if (string.Compare(a.Name, apn, true) == 0)
						known = a;
				string phone = cellular.DialupInformation.Phone;

				if (!m_blnRadio) { error = 633; message = "The radio of the modem is off."; }
				else if (!simUsable) { error = 651; message = "The SIM is missing or locked."; }
				else if (m_objRegistered == null) { error = 679; message = "No network."; }
				else if (known == null) { error = 619; message = "The access point name " + apn + " is not known."; }
				else if (phone.Length > 0 && world.ModemNumbers.Count > 0 && World.FindNumber(world.ModemNumbers, phone) == null)
				{
					error = 678;
					message = "The number " + phone + " did not answer.";
				}
				else if ((known.UserName.Length > 0 && known.UserName != cellular.UserCredentials.UserName)
					|| (known.Password.Length > 0 && known.Password != cellular.UserCredentials.Password))
				{
					error = 691;
					message = "Access was denied because the user name or password is not valid.";
				}
				if (error != 0)
				{
					raise(m_dlgDialup, DialupConnectionState.Disconnected, (uint)error);
					raise(m_dlgConnection, type, (int)ConnectionCode.ZM_CONN_ASSOCIATE_FAIL, error.ToString() + ": " + message);
					fail(error, message);
				}

				raise(m_dlgDialup, DialupConnectionState.Authenticating, (uint)0);
				m_blnConnected = true;
				m_enConnectedType = type;
				m_lngSent = m_lngRecd = 0;
				m_objRegistered.State = NetworkStateType.Connected;
				raise(m_dlgDialup, DialupConnectionState.Connected, (uint)0);
				raise(m_dlgConnection, type, (int)ConnectionCode.ZM_INTERNETCONNECTED, "Connected to " + m_objRegistered.Name + " (" + apn + ").");
				return true;
			}
		}

		public override bool Disconnect()
		{
			if (!m_blnConnected)
				return true;
			m_blnConnected = false;
			if (m_objRegistered != null)
				m_objRegistered.State = NetworkStateType.InRange;
			raise(m_dlgDialup, DialupConnectionState.Disconnected, (uint)0);
			raise(m_dlgConnection, m_enConnectedType, (int)ConnectionCode.ZM_INTERNETDISCONNECTED, "Disconnected.");
			return true;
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
		#endregion

		#region INetworkState, INetworkSelection, ISwitchableNetwork
		public NetworkStateType ActiveState
		{
			get
			{
				Gen25Network net = m_objRegistered;
				return net == null ? NetworkStateType.Closed : net.State;
			}
		}

		public NetworkSelectionMode ModeOfSelection
		{
			get { return m_enMode; }
			set
			{
				lock (m_objSync)
				{
					m_enMode = value;
					if (value == NetworkSelectionMode.Auto)
						m_strManualOperator = null;
					if (DeviceOpened)
						register(World.Current);
				}
			}
		}

		public Network[] ScanForNetworks()
		{
			ArrayList list = new ArrayList();
			if (m_blnRadio && simUsable)
				foreach (OperatorData op in World.Current.Operators)
					if (op.Signal > 0)
						list.Add(toNetwork(op));
			return (Network[])list.ToArray(typeof(Network));
		}

		public bool SelectNetwork(Network network)
		{
			Gen25Network wanted = network as Gen25Network;
			if (wanted == null || !m_blnRadio || !simUsable)
				return false;
			lock (m_objSync)
			{
				foreach (OperatorData op in World.Current.Operators)
				{
					if (op.MCC == wanted.MCC && op.MNC == wanted.MNC && op.Name == wanted.Name)
					{
						if (op.State == "forbidden" || op.Signal <= 0)
							return false;
						m_enMode = NetworkSelectionMode.Manual;
						m_strManualOperator = key(op);
						register(World.Current);
						return true;
					}
				}
			}
			return false;
		}

		public event StateChangedDelegate NetworkSelected
		{
			add { lock (this) m_dlgSelected += value; }
			remove { lock (this) m_dlgSelected -= value; }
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

		public event StateChangedDelegate NetworkSwitched
		{
			add { lock (this) m_dlgSwitched += value; }
			remove { lock (this) m_dlgSwitched -= value; }
		}
		#endregion

		#region ISIM
		public SIMState SIMStatus
		{
			get { return m_objSIM; }
		}

		public bool VerifyPIN(string pin)
		{
			lock (m_objSync)
			{
				World world = World.Current;
				if (!world.SIMPresent || m_intPinTries <= 0)
					return false;
				if (pin == currentPin(world))
				{
					m_blnPinVerified = true;
					m_intPinTries = 3;
				}
				else
					m_intPinTries--;
				refreshSIM(world);
				return m_blnPinVerified;
			}
		}

		public bool EnterPUK(string puk, string newPin)
		{
			lock (m_objSync)
			{
				World world = World.Current;
				if (!world.SIMPresent || puk != world.SIMPuk)
					return false;
				m_strPinOverride = newPin;
				m_blnPinVerified = true;
				m_intPinTries = 3;
				refreshSIM(world);
				return true;
			}
		}

		public bool EnablePIN(string pin, bool enable)
		{
			lock (m_objSync)
			{
				World world = World.Current;
				if (!world.SIMPresent || pin != currentPin(world))
					return false;
				m_objPinEnabledOverride = enable;
				m_blnPinVerified = true;
				refreshSIM(world);
				return true;
			}
		}

		public bool ChangePIN(string oldPin, string newPin)
		{
			lock (m_objSync)
			{
				World world = World.Current;
				if (!world.SIMPresent || oldPin != currentPin(world) || newPin == null || newPin.Length < 4)
					return false;
				m_strPinOverride = newPin;
				return true;
			}
		}

		public event StateChangedDelegate SIMSecurityEventOccurred
		{
			add { lock (this) m_dlgSIM += value; }
			remove { lock (this) m_dlgSIM -= value; }
		}
		#endregion

		#region ISMS
		public bool SendSMS(string phoneNo, string message)
		{
			return m_blnRadio && simUsable && m_objRegistered != null && phoneNo != null && phoneNo.Trim().Length > 0;
		}

		public event SMSArrivedDelegate SMSArrived
		{
			add { lock (this) m_dlgSMS += value; }
			remove { lock (this) m_dlgSMS -= value; }
		}
		#endregion

		#region IRadio2, IWirelessNetworkState, IBandSelection
		public bool Enabled
		{
			get { return m_blnRadio; }
			set
			{
				lock (m_objSync)
				{
					if (value == m_blnRadio)
						return;
					m_blnRadio = value;
					raise(m_dlgRadio, NetworkType.UMTS, value);
					if (DeviceOpened)
						register(World.Current);
				}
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

		public BandsCollection SupportedBands
		{
			get { return m_objBands; }
		}

		public bool SelectBand(Band band)
		{
			if (m_objBands == null || band == null || !((IList)m_objBands).Contains(band))
				return false;
			foreach (Band b in m_objBands)
				b.Selected = b == band;
			return true;
		}
		#endregion
	}
}
