// Device access layer: DevicesUtil (hardware detection, adapter IP data, the OS wireless settings window) and the
// small RAS/VPN and import helpers of the device layer.
using System;
using System.Collections;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace CyreZo
{
	public class DevicesUtil
	{
		private DevicesUtil()
		{
		}

		/// <summary>Adds the network adapters of the machine and of the loaded plug-ins to the list.</summary>
		public static void DetectNetworkAdapters(ArrayList devices)
		{
			try
			{
				foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
				{
					if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback || nic.NetworkInterfaceType == NetworkInterfaceType.Tunnel)
						continue;
					string name = nic.Description != null && nic.Description.Length > 0 ? nic.Description : nic.Name;
					if (findDevice(devices, name) == null)
						devices.Add(new NetworkAdapter(name, nic.Id, nic.GetPhysicalAddress().ToString()));
				}
			}
			catch (Exception exc)
			{
				log(exc);
			}
			addPluginDevices(devices, typeof(NetworkAdapter));
		}

		/// <summary>Adds the modems of the machine (WMI Win32_POTSModem, where there is WMI) and of the loaded plug-ins.</summary>
		public static void DetectModems(ArrayList devices)
		{
			try
			{
				using (System.Management.ManagementObjectSearcher searcher =
						   new System.Management.ManagementObjectSearcher("SELECT Name, PNPDeviceID, AttachedTo FROM Win32_POTSModem"))
				{
					foreach (System.Management.ManagementObject modem in searcher.Get())
					{
						string name = Convert.ToString(modem["Name"]);
						if (findDevice(devices, name) != null)
							continue;
						PCCardModem device = new PCCardModem(name);
						device.PlugNPlayID = Convert.ToString(modem["PNPDeviceID"]);
						device.AttachedTo = Convert.ToString(modem["AttachedTo"]);
						device.SupportedNetworks.setSupport(NetworkType.DIALUP, true);
						devices.Add(device);
					}
				}
			}
			catch (Exception exc)
			{
				// no WMI on this system
				log(exc);
			}
			addPluginDevices(devices, typeof(PCCardModem));
		}

		/// <summary>IP data of an adapter, by its name: ok is false when the adapter has no IPv4 address.</summary>
		public static void getDHCPData(string adapterName, out bool ok, out string message, out string ipAddress)
		{
			ok = false;
			message = "Adapter not found.";
			ipAddress = string.Empty;
			try
			{
				foreach (DevicePlugin plugin in PluginsManager.Instance.Plugins)
				{
					if (plugin.SelectedDevice != null && plugin.SelectedDevice.Name == adapterName && plugin.IPAddress.Length > 0)
					{
						ipAddress = plugin.IPAddress;
						ok = true;
						message = "Address assigned by DHCP.";
						return;
					}
				}
				foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
				{
					if (nic.Name != adapterName && nic.Description != adapterName)
						continue;
					IPInterfaceProperties props = nic.GetIPProperties();
					foreach (UnicastIPAddressInformation addr in props.UnicastAddresses)
					{
						if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
						{
							ipAddress = addr.Address.ToString();
							ok = true;
							break;
						}
					}
					bool dhcp = false;
					try { dhcp = props.GetIPv4Properties().IsDhcpEnabled; }
					catch (Exception) { }
					message = ok ? (dhcp ? "Address assigned by DHCP." : "Static address.") : "No address assigned.";
					return;
				}
			}
			catch (Exception exc)
			{
				message = exc.Message;
				log(exc);
			}
		}

		/// <summary>True when the machine has a working network connection.</summary>
		public static bool isInternetConnected()
		{
			try
			{
				foreach (DevicePlugin plugin in PluginsManager.Instance.Plugins)
					if (plugin.IPAddress.Length > 0)
						return true;
				return NetworkInterface.GetIsNetworkAvailable();
			}
			catch (Exception exc)
			{
				log(exc);
				return false;
			}
		}

		/// <summary>Opens the system's wireless network settings for the adapter.</summary>
		public static void ShowWLANWindow(string plugNPlayID)
		{
			try
			{
				if (Environment.OSVersion.Platform == PlatformID.Win32NT)
					Process.Start("rundll32.exe", "shell32.dll,Control_RunDLL ncpa.cpl");
				else
					Process.Start("nm-connection-editor");
			}
			catch (Exception exc)
			{
				log(exc);
			}
		}

		private static HardwareDevice findDevice(ArrayList devices, string name)
		{
			foreach (object obj in devices)
				if (obj is HardwareDevice && ((HardwareDevice)obj).Name == name)
					return (HardwareDevice)obj;
			return null;
		}

		private static void addPluginDevices(ArrayList devices, Type kind)
		{
			try
			{
				foreach (DevicePlugin plugin in PluginsManager.Instance.Plugins)
				{
					HardwareDevice device = plugin.SelectedDevice;
					if (device != null && kind.IsInstanceOfType(device) && findDevice(devices, device.Name) == null)
						devices.Add(device);
				}
			}
			catch (Exception exc)
			{
				log(exc);
			}
		}

		private static void log(Exception exc)
		{
			try { BugsHandler.Instance.Log(exc, "DevicesUtil"); }
			catch { }
		}
	}

	/// <summary>MTU handling of the dial-up connections.</summary>
	public class MTUSettings
	{
		/// <summary>When true the MTU of new connections is left as it is (set while the machine sleeps).</summary>
		public static bool IgnoreMTUSetting = false;
	}

	/// <summary>A RAS (VPN or dial-up) connection known to the MAUI client.</summary>
	[Serializable]
	public class RasConnData
	{
		public string ConnectionName = string.Empty;
		public string DeviceName = string.Empty;
		public string PhoneNumber = string.Empty;
		public string UserName = string.Empty;
		public string Password = string.Empty;
		public string Domain = string.Empty;
		public VPNConnectionType conType;
	}

	/// <summary>Settings of a VPN phone-book entry.</summary>
	[Serializable]
	public class VPNEntry
	{
		public int VPNStrategy = 0;
		public bool NoEncryption = false;
		public bool CHAP = false;
		public bool MSCHAP = false;
		public bool MSCHAPV2 = true;
		public bool OlderMSCHAP = false;
		public bool PAP = false;
		public bool SPAP = false;
		public bool UseLogonCredential = false;
	}

	/// <summary>A VPN connection through the system's RAS (rasdial); RAS error codes come back as ZMException codes.</summary>
	public class VPNConnection : IDisposable
	{
		private const int RAS_ERROR_VPN_FAILED = 800;
		private string m_strName;
		private VPNEntry m_objEntry;
		private string m_strConnectedEntry = null;
		private Process m_objDialing = null;
		private DialupConStateChangedDelegate m_dlgStateChanged = null;

		public VPNConnection(string name, VPNEntry entry)
		{
			m_strName = name;
			m_objEntry = entry;
		}

		public event DialupConStateChangedDelegate ConnectionStateChanged
		{
			add { lock (this) m_dlgStateChanged += value; }
			remove { lock (this) m_dlgStateChanged -= value; }
		}

		/// <summary>Dials the entry and returns once connected; throws ZMException(RAS error) otherwise.</summary>
		public void ConnectSync(string entryName, DialupInfo dialupInfo, UserSecurityInfo credentials)
		{
			onState(DialupConnectionState.Dialing, 0);
			int code;
			try
			{
				// "*": rasdial asks for the password, which goes to its input and not onto its command line
				string args = "\"" + entryName + "\" \"" + credentials.UserName + "\" *";
				if (dialupInfo.Domain != null && dialupInfo.Domain.Length > 0)
					args += " /domain:" + dialupInfo.Domain;
				if (dialupInfo.Phone != null && dialupInfo.Phone.Length > 0)
					args += " /phone:" + dialupInfo.Phone;
				ProcessStartInfo info = new ProcessStartInfo("rasdial", args);
				info.UseShellExecute = false;
				info.CreateNoWindow = true;
				info.RedirectStandardOutput = true;
				info.RedirectStandardInput = true;
				m_objDialing = Process.Start(info);
				m_objDialing.StandardInput.WriteLine(credentials.Password);
				m_objDialing.StandardInput.Close();
				m_objDialing.StandardOutput.ReadToEnd();
				m_objDialing.WaitForExit();
				code = m_objDialing.ExitCode;
			}
			catch (Exception exc)
			{
				onState(DialupConnectionState.Disconnected, RAS_ERROR_VPN_FAILED);
				throw new ZMException(RAS_ERROR_VPN_FAILED, "Remote access is not available: " + exc.Message);
			}
			finally
			{
				m_objDialing = null;
			}
			if (code != 0)
			{
				onState(DialupConnectionState.Disconnected, (uint)code);
				throw new ZMException(code, "VPN connection " + entryName + " failed.");
			}
			m_strConnectedEntry = entryName;
			onState(DialupConnectionState.Connected, 0);
		}

		public void Disconnect(bool waitForDisconnect)
		{
			if (m_strConnectedEntry == null)
				return;
			try
			{
				Process proc = Process.Start(new ProcessStartInfo("rasdial", "\"" + m_strConnectedEntry + "\" /disconnect"));
				if (waitForDisconnect)
					proc.WaitForExit();
			}
			finally
			{
				m_strConnectedEntry = null;
				onState(DialupConnectionState.Disconnected, 0);
			}
		}

		public void AbortConnect()
		{
			Process dialing = m_objDialing;
			if (dialing != null && !dialing.HasExited)
				dialing.Kill();
			onState(DialupConnectionState.Disconnected, 0);
		}

		public void Dispose()
		{
			try { Disconnect(false); }
			catch (Exception) { }
		}

		private void onState(DialupConnectionState state, uint error)
		{
			DialupConStateChangedDelegate handler = m_dlgStateChanged;
			if (handler != null)
				handler(state, error);
		}
	}

	/// <summary>Base of the import/export handlers.</summary>
	public abstract class ImportExportHandler
	{
		private DevicePlugin m_objPlugin = null;
		private PercentTaskCompleteDelegate m_dlgTaskCompleted = null;

		/// <summary>The device plug-in the data is read from / written to.</summary>
		public DevicePlugin RequiredPlugin
		{
			get { return m_objPlugin; }
			set { m_objPlugin = value; }
		}

		public event PercentTaskCompleteDelegate TaskCompleted
		{
			add { lock (this) m_dlgTaskCompleted += value; }
			remove { lock (this) m_dlgTaskCompleted -= value; }
		}

		/// <summary>Reports progress; returns true when the listener asked to cancel.</summary>
		protected bool onTaskCompleted(byte percent)
		{
			bool cancel = false;
			PercentTaskCompleteDelegate handler = m_dlgTaskCompleted;
			if (handler != null)
				handler(percent, ref cancel);
			return cancel;
		}

		public abstract object Import(Type collectionType, ImportExportTargetType target, object parameter);
	}

	/// <summary>Imports the profiles kept by a device (IProfiles) into a profiles collection (an IList, e.g. Profiles).</summary>
	public class ProfileImpExpHandler : ImportExportHandler
	{
		public override object Import(Type collectionType, ImportExportTargetType target, object parameter)
		{
			IProfiles source = RequiredPlugin as IProfiles;
			if (source == null)
				throw new ZMException(10000, "No device plug-in keeps profiles.");

			Profile[] profiles = source.GetProfiles();
			System.Collections.IList collection = (System.Collections.IList)Activator.CreateInstance(collectionType);
			for (int i = 0; profiles != null && i < profiles.Length; i++)
			{
				collection.Add(profiles[i]);
				if (onTaskCompleted((byte)((i + 1) * 100 / profiles.Length)))
					break;
			}
			if (profiles == null || profiles.Length == 0)
				onTaskCompleted(100);
			return collection;
		}
	}
}
