// Device access layer: the networks a device reports (scans, selected network) and their extension data.
using System;

namespace CyreZo
{
	/// <summary>A network seen or used by a device.</summary>
	[Serializable]
	public class Network
	{
		private NetworkType m_enType = NetworkType.None;
		private NetworkStateType m_enState = NetworkStateType.Unknown;
		private SignalStrengthType m_enSignal = SignalStrengthType.Unknown;
		private string m_strName = string.Empty;
		private string m_strVolumeUnit = "Bytes";
		private object m_objExtension = null;

		public NetworkType TypeOfNetwork
		{
			get { return m_enType; }
			set { m_enType = value; }
		}

		public NetworkStateType State
		{
			get { return m_enState; }
			set { m_enState = value; }
		}

		public SignalStrengthType SignalStrength
		{
			get { return m_enSignal; }
			set { m_enSignal = value; }
		}

		/// <summary>Network name (operator name, SSID, phone number...).</summary>
		public string Name
		{
			get { return m_strName; }
			set { m_strName = value == null ? string.Empty : value; }
		}

		/// <summary>Unit of the traffic counters ("Bytes", "Packets", "KB").</summary>
		public string VolumeUnit
		{
			get { return m_strVolumeUnit; }
			set { m_strVolumeUnit = value; }
		}

		/// <summary>Extra data the program attaches (NetworkExtension1).</summary>
		public object Extension
		{
			get { return m_objExtension; }
			set { m_objExtension = value; }
		}

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>Extra data attached to a network: provider, dial-up account and dialling rules.</summary>
	[Serializable]
	public class NetworkExtension1
	{
		public string ServiceProvider = string.Empty;
		public string NetworkName = string.Empty;
		public string UserName = string.Empty;
		public string PassWord = string.Empty;
		public string Domain = string.Empty;
		/// <summary>Name of the dial-up account (profile) the row stands for.</summary>
		public string Parm1 = string.Empty;
		public string Prefix = string.Empty;
		public string Suffix = string.Empty;
		public string CountryCode = string.Empty;
		public string AreaCode = string.Empty;
	}

	/// <summary>The 802.11 variants an access point offers.</summary>
	[Serializable]
	public class WLANNetworkTypes
	{
		private System.Collections.ArrayList m_arrTypes = new System.Collections.ArrayList();

		public void setSupport(WLANNetworkType type, bool supported)
		{
			if (supported && !m_arrTypes.Contains(type))
				m_arrTypes.Add(type);
			else if (!supported)
				m_arrTypes.Remove(type);
		}

		public bool IsSupported(WLANNetworkType type)
		{
			return m_arrTypes.Contains(type);
		}
	}

	/// <summary>A wireless LAN access point.</summary>
	[Serializable]
	public class WLANNetwork : Network
	{
		private string m_strMAC = string.Empty;
		private int m_intChannel = 0;
		private WLANAuthMode m_enAuth;
		private WLANDataEncr m_enEncr;
		private WLANOpMode m_enOpMode;
		private bool m_blnSecured = false;
		private WLANNetworkTypes m_objSupported = new WLANNetworkTypes();

		public WLANNetwork()
		{
			TypeOfNetwork = NetworkType.WLAN;
		}

		public string SSID
		{
			get { return Name; }
			set { Name = value; }
		}

		public string MACAddress
		{
			get { return m_strMAC; }
			set { m_strMAC = value == null ? string.Empty : value; }
		}

		public int Channel
		{
			get { return m_intChannel; }
			set { m_intChannel = value; }
		}

		public bool IsSecured
		{
			get { return m_blnSecured; }
			set { m_blnSecured = value; }
		}

		public WLANAuthMode AuthenticationMode
		{
			get { return m_enAuth; }
			set { m_enAuth = value; }
		}

		public WLANDataEncr DataEncryption
		{
			get { return m_enEncr; }
			set { m_enEncr = value; }
		}

		public WLANOpMode OperatingMode
		{
			get { return m_enOpMode; }
			set { m_enOpMode = value; }
		}

		public WLANNetworkTypes SupportedNetworks
		{
			get { return m_objSupported; }
		}
	}

	/// <summary>A 2.5G (GPRS/EDGE) operator network.</summary>
	[Serializable]
	public class Gen25Network : Network
	{
		private string m_strMCC = string.Empty;
		private string m_strMNC = string.Empty;

		public Gen25Network()
		{
			TypeOfNetwork = NetworkType.GPRS;
		}

		/// <summary>Mobile country code.</summary>
		public string MCC
		{
			get { return m_strMCC; }
			set { m_strMCC = value; }
		}

		/// <summary>Mobile network code.</summary>
		public string MNC
		{
			get { return m_strMNC; }
			set { m_strMNC = value; }
		}
	}

	/// <summary>A 3G (UMTS) operator network.</summary>
	[Serializable]
	public class Gen3Network : Gen25Network
	{
		public Gen3Network()
		{
			TypeOfNetwork = NetworkType.UMTS;
		}
	}

	/// <summary>A dial-up connection (a phone number).</summary>
	[Serializable]
	public class DialupNetwork : Network
	{
		public DialupNetwork()
		{
			TypeOfNetwork = NetworkType.DIALUP;
		}
	}

	/// <summary>The wired LAN.</summary>
	[Serializable]
	public class LANNetwork : Network
	{
		public LANNetwork()
		{
			TypeOfNetwork = NetworkType.LAN;
		}
	}

	/// <summary>Data kept when a WLAN connect goes out of range (non broadcast SSID connects).</summary>
	public class OutOfRangeNetworkInfo
	{
		private bool m_blnNonbroadcast = false;

		public bool IsNonbroadcastssid
		{
			get { return m_blnNonbroadcast; }
			set { m_blnNonbroadcast = value; }
		}
	}
}
