// Device access layer: DevicePlugin, the base class of every device plug-in (loaded from <app>\Plugins by the
// PluginsManager), and the capability interfaces the program tests with GetType().GetInterface(typeof(I).Name).
using System;

namespace CyreZo
{
	/// <summary>Base class of the device plug-ins: one instance drives one device (WLAN card, LAN adapter, modem...).</summary>
	public abstract class DevicePlugin
	{
		private HardwareDevice m_objDevice = null;
		private Profile m_objProfile = null;
		private bool m_blnOpened = false;
		private StateChangedDelegate m_dlgInitialized = null;

		/// <summary>Network types the plug-in serves (it is listed under each in PluginsManager.NetworkPlugins).</summary>
		public abstract NetworkTypes SupportedNetworks { get; }

		/// <summary>True while the plug-in's hardware is in the machine. The PluginsManager's device monitor polls it.</summary>
		public virtual bool IsDevicePresent
		{
			get { return true; }
		}

		/// <summary>Order among plug-ins of one network type: lower comes first.</summary>
		public virtual int Priority
		{
			get { return 100; }
		}

		/// <summary>The hardware device the plug-in drives.</summary>
		public HardwareDevice SelectedDevice
		{
			get { return m_objDevice; }
			protected set { m_objDevice = value; }
		}

		/// <summary>True once OpenDevice succeeded and until CloseDevice.</summary>
		public bool DeviceOpened
		{
			get { return m_blnOpened; }
			protected set { m_blnOpened = value; }
		}

		/// <summary>True when the device is opened and can be used.</summary>
		public virtual bool IsReady
		{
			get { return m_blnOpened && IsDevicePresent; }
		}

		/// <summary>The profile of the current (or last) connection.</summary>
		public Profile ZMProfile
		{
			get { return m_objProfile; }
			protected set { m_objProfile = value; }
		}

		public string ProfileName
		{
			get { return m_objProfile == null ? string.Empty : m_objProfile.Name; }
		}

		/// <summary>IPv4 address the device got on its current connection, or "" (DevicesUtil.getDHCPData).</summary>
		public virtual string IPAddress
		{
			get { return string.Empty; }
		}

		/// <summary>Name of the vendor/OS utility that otherwise manages the card (used to hand the card back on disconnect).</summary>
		public virtual string StdUtilityName
		{
			get { return string.Empty; }
		}

		/// <summary>The network the device is currently on (access point, operator), or null.</summary>
		public virtual Network Selected
		{
			get { return null; }
		}

		/// <summary>Raised with MessageType codes while the device initializes or its configuration changes.</summary>
		public event StateChangedDelegate DeviceInitialized
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { m_dlgInitialized += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { m_dlgInitialized -= value; }
		}

		public abstract bool OpenDevice();
		public abstract bool CloseDevice();
		public abstract bool Connect(Profile profile);
		public abstract bool Disconnect();

		protected void onDeviceInitialized(NetworkType network, int code, string message)
		{
			StateChangedDelegate handler = m_dlgInitialized;
			if (handler != null)
				handler(network, code, message);
		}

		public override string ToString()
		{
			return GetType().Name + (m_objDevice != null ? " (" + m_objDevice.Name + ")" : "");
		}
	}

	/// <summary>Network up/down and traffic counters.</summary>
	public interface INetworkState
	{
		NetworkStateType ActiveState { get; }
		event NetworkStateChangedDelegate NetworkStateChanged;
		event TrafficOccurredDelegate TrafficOccurred;
	}

	/// <summary>Operator (or access point) scan and selection.</summary>
	public interface INetworkSelection
	{
		Network Selected { get; }
		NetworkSelectionMode ModeOfSelection { get; set; }
		Network[] ScanForNetworks();
		bool SelectNetwork(Network network);
		event StateChangedDelegate NetworkSelected;
	}

	/// <summary>The device scans by itself and reports what it finds (DevConstants.NetworkAvailable / NetworkUnavailable).</summary>
	public interface IAutoscanNetworks
	{
		event NetworksAutoScannedDelegate NetworksAutoScanned;
	}

	/// <summary>Connect with a profile; state changes are reported with ConnectionCode codes.</summary>
	public interface IConnection
	{
		bool Connect(Profile profile);
		bool Disconnect();
		event StateChangedDelegate ConnectionStateChanged;
	}

	/// <summary>Connect with the first of several profiles that works (non broadcast SSIDs).</summary>
	public interface IConnectionExtension
	{
		bool Connect(Profile[] profiles, out Profile selected);
	}

	public interface IDialupConnection
	{
		event DialupConStateChangedDelegate DialupStateChanged;
	}

	/// <summary>The SIM of a cellular modem.</summary>
	public interface ISIM
	{
		SIMState SIMStatus { get; }
		bool VerifyPIN(string pin);
		bool EnterPUK(string puk, string newPin);
		bool EnablePIN(string pin, bool enable);
		bool ChangePIN(string oldPin, string newPin);
		event StateChangedDelegate SIMSecurityEventOccurred;
	}

	/// <summary>Short messages of a cellular modem.</summary>
	public interface ISMS
	{
		bool SendSMS(string phoneNo, string message);
		event SMSArrivedDelegate SMSArrived;
	}

	/// <summary>The device switches between networks (e.g. 2.5G and 3G) by itself.</summary>
	public interface ISwitchableNetwork
	{
		event StateChangedDelegate NetworkSwitched;
	}

	public interface IRadio
	{
		bool Enabled { get; set; }
	}

	public interface IRadio2 : IRadio
	{
		event RadioStatusDelegate RadioStatusChanged;
	}

	public interface IWirelessNetworkState
	{
		event SignalStrengthDelegate SignalStrengthChanged;
	}

	/// <summary>Cable (media) attached / detached, with MediaCode codes.</summary>
	public interface IMediaState
	{
		event StateChangedDelegate MediaStateChanged;
	}

	/// <summary>A RAS connection made outside the plug-in (by the MAUI client) handed to it.</summary>
	public interface IRas
	{
		Profile ConnectedProfile { get; set; }
		void RasInstance(IntPtr rasHandle);
	}

	public interface IHibernationStandBy
	{
		bool IsCallFromHibernate { get; set; }
	}

	public interface IBandSelection
	{
		BandsCollection SupportedBands { get; }
		bool SelectBand(Band band);
	}

	/// <summary>Profiles kept by the device's own utility, for import.</summary>
	public interface IProfiles
	{
		Profile[] GetProfiles();
	}

	/// <summary>SIM state flags (ISIM.SIMStatus).</summary>
	public class SIMState
	{
		private SIMStateType m_enState = SIMStateType.NoSim;

		public bool getStatus(SIMStateType state)
		{
			lock (this)
				return (m_enState & state) == state;
		}

		public SIMStateType State
		{
			get { lock (this) return m_enState; }
			set { lock (this) m_enState = value; }
		}

		public override string ToString()
		{
			return State.ToString();
		}
	}
}
