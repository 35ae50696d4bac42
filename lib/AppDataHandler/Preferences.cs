// User preferences (Preferences.xml beside the program): the general group (MelsatiaPrefs), power management
// (HibernatePreferences) and the toolkit group (logging, session logs, usage statistics, Wi-Fi providers).
using System;
using System.Xml.Serialization;

namespace CyreZo
{
	/// <summary>What to do when Windows asks to suspend.</summary>
	public enum PowerMgmtPrefs
	{
		Standby,
		Ignore
	}

	/// <summary>General preferences of the client.</summary>
	[Serializable]
	public class MelsatiaPrefs
	{
		private bool m_blnAlwaysOnTop;
		private bool m_blnShowNonBroadCastWiFi;
		private bool m_blnEnableAutoUpdates = true;
		private int m_intPurgeDuration = 30;
		private bool m_blnEnableLogs = true;
		private bool m_blnAutoConnectToVPN;
		private bool m_blnHostExclusionsEnabled;

		/// <summary>Keep the windows and dialogs of the client above other windows.</summary>
		public bool AlwaysOnTop { get { return m_blnAlwaysOnTop; } set { m_blnAlwaysOnTop = value; } }
		/// <summary>List Wi-Fi networks that do not broadcast their SSID.</summary>
		public bool ShowNonBroadCastWiFi { get { return m_blnShowNonBroadCastWiFi; } set { m_blnShowNonBroadCastWiFi = value; } }
		public bool EnableAutoUpdates { get { return m_blnEnableAutoUpdates; } set { m_blnEnableAutoUpdates = value; } }
		/// <summary>Days after which log files are deleted.</summary>
		public int PurgeDuration { get { return m_intPurgeDuration; } set { m_intPurgeDuration = value; } }
		public bool EnableLogs { get { return m_blnEnableLogs; } set { m_blnEnableLogs = value; } }
		public bool AutoConnectToVPN { get { return m_blnAutoConnectToVPN; } set { m_blnAutoConnectToVPN = value; } }
		public bool HostExclusionsEnabled { get { return m_blnHostExclusionsEnabled; } set { m_blnHostExclusionsEnabled = value; } }
	}

	[Serializable]
	public class HibernatePreferences
	{
		private PowerMgmtPrefs m_enPowerManagement = PowerMgmtPrefs.Standby;

		public PowerMgmtPrefs PowerManagement { get { return m_enPowerManagement; } set { m_enPowerManagement = value; } }
	}

	/// <summary>The preference groups of the client.</summary>
	[Serializable]
	public class ZMPreferences
	{
		private MelsatiaPrefs m_objMelsatiaPreferences = new MelsatiaPrefs();
		private HibernatePreferences m_objHibernatePreferences = new HibernatePreferences();

		public MelsatiaPrefs MelsatiaPreferences { get { return m_objMelsatiaPreferences; } set { m_objMelsatiaPreferences = value; } }
		public HibernatePreferences HibernatePreferences { get { return m_objHibernatePreferences; } set { m_objHibernatePreferences = value; } }
	}

	/// <summary>Toolkit preferences: technical logs, session logging, usage statistics, Wi-Fi providers.</summary>
	[Serializable]
	public class ZMToolkitPreferences
	{
		private bool m_blnEnableLog = true;
		private int m_intLogFrequency = 1;
		private bool m_blnEnableSessionLog = true;
		private bool m_blnEnableUsageStats = true;
		private string m_strWiFiProviders = "";

		public bool EnableLog { get { return m_blnEnableLog; } set { m_blnEnableLog = value; } }
		/// <summary>Days covered by one log file (1: a new log file every day).</summary>
		public int LogFrequency { get { return m_intLogFrequency; } set { m_intLogFrequency = value; } }
		/// <summary>Send session begin/end records to the ZMSCM service.</summary>
		public bool EnableSessionLog { get { return m_blnEnableSessionLog; } set { m_blnEnableSessionLog = value; } }
		public bool EnableUsageStats { get { return m_blnEnableUsageStats; } set { m_blnEnableUsageStats = value; } }
		/// <summary>Chosen Wi-Fi providers, each followed by "###".</summary>
		public string WiFiProviders { get { return m_strWiFiProviders; } set { m_strWiFiProviders = value == null ? "" : value; } }
	}

	/// <summary>Layout of Preferences.xml.</summary>
	[Serializable]
	[XmlRoot("Preferences")]
	public class PreferencesFile
	{
		public ZMPreferences ZMPreferences = new ZMPreferences();
		public ZMToolkitPreferences ZMToolkitPreferences = new ZMToolkitPreferences();
	}
}
