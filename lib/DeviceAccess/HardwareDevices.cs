// Device access layer: the hardware devices (adapters, modems) the plug-ins drive, and the network types they carry.
using System;
using System.Collections;

namespace CyreZo
{
	/// <summary>The network types a device or a plug-in supports.</summary>
	[Serializable]
	public class NetworkTypes
	{
		private ArrayList m_arrTypes = new ArrayList();

		public NetworkTypes()
		{
		}

		public NetworkTypes(params NetworkType[] types)
		{
			foreach (NetworkType type in types)
				setSupport(type, true);
		}

		public void setSupport(NetworkType type, bool supported)
		{
			lock (m_arrTypes)
			{
				if (supported && !m_arrTypes.Contains(type))
					m_arrTypes.Add(type);
				else if (!supported)
					m_arrTypes.Remove(type);
			}
		}

		public bool IsSupported(NetworkType type)
		{
			lock (m_arrTypes)
				return m_arrTypes.Contains(type);
		}

		/// <summary>The supported types, in the order they were added.</summary>
		public NetworkType[] ToArray()
		{
			lock (m_arrTypes)
				return (NetworkType[])m_arrTypes.ToArray(typeof(NetworkType));
		}
	}

	/// <summary>A hardware device found on the machine.</summary>
	[Serializable]
	public class HardwareDevice
	{
		private string m_strName = string.Empty;
		private NetworkTypes m_objSupported = new NetworkTypes();

		public HardwareDevice()
		{
		}

		public HardwareDevice(string name)
		{
			Name = name;
		}

		public string Name
		{
			get { return m_strName; }
			set { m_strName = value == null ? string.Empty : value; }
		}

		public NetworkTypes SupportedNetworks
		{
			get { return m_objSupported; }
			set { m_objSupported = value == null ? new NetworkTypes() : value; }
		}

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>A network adapter (LAN or WLAN card).</summary>
	[Serializable]
	public class NetworkAdapter : HardwareDevice
	{
		public string PlugNPlayID = string.Empty;
		public string MACAddress = string.Empty;

		public NetworkAdapter()
		{
		}

		public NetworkAdapter(string name, string pnpID, string macAddress) : base(name)
		{
			PlugNPlayID = pnpID;
			MACAddress = macAddress;
		}
	}

	/// <summary>A WLAN adapter with Cisco compatible extensions.</summary>
	[Serializable]
	public class CCXNetworkAdapter : NetworkAdapter
	{
		public string CCXVersion = string.Empty;
		public string CurrentPower = string.Empty;
		public string AvailablePowerLevels = string.Empty;
	}

	/// <summary>A modem (PC card, USB or built in: cellular or phone line).</summary>
	[Serializable]
	public class PCCardModem : HardwareDevice
	{
		public string PlugNPlayID = string.Empty;
		public string AttachedTo = string.Empty;

		public PCCardModem()
		{
		}

		public PCCardModem(string name) : base(name)
		{
		}
	}

	/// <summary>A radio band a cellular modem can use.</summary>
	[Serializable]
	public class Band
	{
		private string m_strName;
		private bool m_blnSelected;

		public Band(string name, bool selected)
		{
			m_strName = name;
			m_blnSelected = selected;
		}

		public string Name
		{
			get { return m_strName; }
		}

		public bool Selected
		{
			get { return m_blnSelected; }
			set { m_blnSelected = value; }
		}

		public override string ToString()
		{
			return m_strName;
		}
	}

	/// <summary>The bands of a modem.</summary>
	[Serializable]
	public class BandsCollection : CollectionBase
	{
		public int Add(Band band)
		{
			return List.Add(band);
		}

		public Band this[int index]
		{
			get { return (Band)List[index]; }
		}
	}
}
