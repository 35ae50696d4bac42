// AppDataHandler: the program's data beside CyreZo.exe. Setting PathOfData reads Preferences.xml,
// CriticalData.xml, GUIData.xml (GUI data keys), Contacts.xml and MNCMCC.xml; the Update* methods write
// them back; CloseApplicationData saves what is kept in memory. Also holds the ProfilesManager.
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CyreZo
{
	/// <summary>A standard application of the toolbar (name logged in the session, program path).</summary>
	public class StdApplication
	{
		/// <summary>
		/// Name shown for the application; it is everything before the first '|' of the key value,
		/// or the whole value when there is no '|'.
		/// </summary>
		public string strAppName = "";
		public string strAppPath = "";
	}

	/// <summary>Standard applications, read from the GUI data keys "KeyStdCustomN" ("name|path").</summary>
	public class StdApplications
	{
		/// <summary>
		/// The owner is kept rather than a copy of the keys, so each GetItem reads the key's
		/// current value from the owner's key table.
		/// </summary>
		private AppDataHandler m_objOwner;

		internal StdApplications(AppDataHandler objOwner)
		{
			m_objOwner = objOwner;
		}

		/// <summary>
		/// A missing key reads as "", so both fields come back empty. For example,
		/// "Notes|C:\Tools\notes.exe" gives name "Notes" and path "C:\Tools\notes.exe". A value
		/// "a|b|c" splits only at the first '|', giving "a" and "b|c".
		/// </summary>
		public StdApplication GetItem(string strKey)
		{
			StdApplication objApp = new StdApplication();
			string strValue = m_objOwner.ReadKey(strKey);
			int intSep = strValue.IndexOf('|');
			objApp.strAppName = intSep < 0 ? strValue : strValue.Substring(0, intSep);
			objApp.strAppPath = intSep < 0 ? "" : strValue.Substring(intSep + 1);
			return objApp;
		}
	}

	/// <summary>
	/// Keeps in-memory copies of the data files. Every Update* call is a no-op until PathOfData
	/// holds a non-empty folder, because dataFile then returns null. Reads and writes of the keys,
	/// the loads and the saves all share m_objLock.
	/// </summary>
	public class AppDataHandler
	{
		public const string PREFERENCES_FILE = "Preferences.xml";
		public const string CRITICAL_DATA_FILE = "CriticalData.xml";
		public const string GUI_DATA_FILE = "GUIData.xml";
		public const string CONTACTS_FILE = "Contacts.xml";
		public const string MNCMCC_FILE = "MNCMCC.xml";

		/// <summary>
		/// Created lazily under instanceLock, so concurrent first calls still get one shared
		/// instance.
		/// </summary>
		private static AppDataHandler instance;
		private static readonly object instanceLock = new object();

		/// <summary>
		/// "" means no data folder. In that case loads fall back to defaults and saves write
		/// nothing.
		/// </summary>
		private string m_strPathOfData = "";
		/// <summary>
		/// loadAll replaces this object and m_objCriticalData with new ones. Callers that keep a
		/// reference from before a reload still hold the old objects, which later saves no longer
		/// write.
		/// </summary>
		private PreferencesFile m_objPreferences = new PreferencesFile();
		private CriticalData m_objCriticalData = new CriticalData();
		/// <summary>
		/// Together with m_arrKeyOrder this keeps one invariant: each key in the table appears once
		/// in the list. The list fixes the order in which keys are written to the file.
		/// </summary>
		private Hashtable m_htKeys = new Hashtable();
		private ArrayList m_arrKeyOrder = new ArrayList();
		private ContactsHandler m_objContactsHandler = new ContactsHandler();
		private MNCMCCMapper m_objMNCMCCMapper = new MNCMCCMapper();
		private ProfilesManager m_objProfilesMgr = new ProfilesManager();
		private StdApplications m_objStdApps;
		private readonly object m_objLock = new object();

		/// <summary>
		/// StdApplications is built here because it needs this instance as its owner.
		/// </summary>
		private AppDataHandler()
		{
			m_objStdApps = new StdApplications(this);
		}

		public static AppDataHandler Instance
		{
			get
			{
				lock (instanceLock)
				{
					if (instance == null)
						instance = new AppDataHandler();
					return instance;
				}
			}
		}

		/// <summary>Folder of the data files; setting it reads them (and points the profiles at its Profiles folder).</summary>
		public string PathOfData
		{
			get { return m_strPathOfData; }
			set
			{
				// Null is stored as "". Every assignment reloads all files, even when the folder
				// is unchanged, and the reload runs on the setter's thread.
				m_strPathOfData = value == null ? "" : value;
				loadAll();
			}
		}

		#region Data
		public ZMPreferences ZMPreferences
		{
			get { return m_objPreferences.ZMPreferences; }
		}

		public ZMToolkitPreferences ZMToolkitPreferences
		{
			get { return m_objPreferences.ZMToolkitPreferences; }
		}

		public CriticalData CriticalDetails
		{
			get { return m_objCriticalData; }
		}

		public ProfilesManager ProfilesMgr
		{
			get { return m_objProfilesMgr; }
		}

		/// <summary>The user's WLAN profiles in their order.</summary>
		public ProfPriorities WLANOrderedProfiles
		{
			// Asks the profiles manager on each access; no copy is cached here.
			get { return m_objProfilesMgr.getWLANOrderedProfiles(); }
		}

		public ContactsHandler ContactsHandler
		{
			get { return m_objContactsHandler; }
		}

		public MNCMCCMapper MNCMCCMapper
		{
			get { return m_objMNCMCCMapper; }
		}

		public StdApplications StandardApplications
		{
			get { return m_objStdApps; }
		}
		#endregion

		#region GUI data keys
		/// <summary>Value of a GUI data key; "" if the key is not there.</summary>
		public string ReadKey(string strKey)
		{
			lock (m_objLock)
			{
				// A null key and an absent key both yield "". Stored values are never null,
				// because WriteKey and loadKeys store only strings.
				string strValue = strKey == null ? null : (string)m_htKeys[strKey];
				return strValue == null ? "" : strValue;
			}
		}

		/// <summary>Sets a GUI data key in memory; UpdateGUIDataFile writes the keys.</summary>
		public void WriteKey(string strKey, string strValue)
		{
			if (strKey == null)
				return;
			lock (m_objLock)
			{
				// Only new keys are appended, so rewriting a key changes its value but keeps its
				// first position.
				if (!m_htKeys.ContainsKey(strKey))
					m_arrKeyOrder.Add(strKey);
				m_htKeys[strKey] = strValue == null ? "" : strValue;
			}
		}

		public void UpdateGUIDataFile()
		{
			string strFile = dataFile(GUI_DATA_FILE);
			if (strFile == null)
				return;
			lock (m_objLock)
			{
				// Writes <GUIData> with one <Key Name Value/> per key, in insertion order, which
				// is the layout loadKeys reads. With no keys the file holds only an empty root.
				// Errors from Save propagate to the caller.
				XmlDocument doc = new XmlDocument();
				doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
				XmlElement root = doc.CreateElement("GUIData");
				doc.AppendChild(root);
				foreach (string strKey in m_arrKeyOrder)
				{
					XmlElement elem = doc.CreateElement("Key");
					elem.SetAttribute("Name", strKey);
					elem.SetAttribute("Value", (string)m_htKeys[strKey]);
					root.AppendChild(elem);
				}
				doc.Save(strFile);
			}
		}
		#endregion

		#region Saving
		public void UpdateCriticalData()
		{
			string strFile = dataFile(CRITICAL_DATA_FILE);
			if (strFile != null)
				lock (m_objLock)
					writeXml(strFile, typeof(CriticalData), m_objCriticalData);
		}

		public void UpdatePreferences()
		{
			string strFile = dataFile(PREFERENCES_FILE);
			if (strFile != null)
				lock (m_objLock)
					writeXml(strFile, typeof(PreferencesFile), m_objPreferences);
		}

		public void UpdateContacts()
		{
			string strFile = dataFile(CONTACTS_FILE);
			if (strFile != null)
				lock (m_objLock)
					m_objContactsHandler.Save(strFile);
		}

		/// <summary>Saves the preferences and the GUI data keys when the program closes.</summary>
		public void CloseApplicationData()
		{
			try
			{
				// Both saves share one try block, so a failure in UpdatePreferences also skips
				// saving the keys; only the message is traced. Critical data and contacts are
				// saved only through their own Update calls.
				UpdatePreferences();
				UpdateGUIDataFile();
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("AppDataHandler.CloseApplicationData: " + e.Message);
			}
		}
		#endregion

		#region Loading
		private void loadAll()
		{
			lock (m_objLock)
			{
				// readXml returns null for a missing or unreadable file. Defaults are then used,
				// and missing groups are filled in, so ZMPreferences and ZMToolkitPreferences
				// never return null.
				PreferencesFile objPrefs = (PreferencesFile)readXml(dataFile(PREFERENCES_FILE), typeof(PreferencesFile));
				m_objPreferences = objPrefs != null ? objPrefs : new PreferencesFile();
				if (m_objPreferences.ZMPreferences == null)
					m_objPreferences.ZMPreferences = new ZMPreferences();
				if (m_objPreferences.ZMToolkitPreferences == null)
					m_objPreferences.ZMToolkitPreferences = new ZMToolkitPreferences();

				CriticalData objCritical = (CriticalData)readXml(dataFile(CRITICAL_DATA_FILE), typeof(CriticalData));
				m_objCriticalData = objCritical != null ? objCritical : new CriticalData();

				// loadKeys takes no lock of its own and relies on the lock held here.
				loadKeys();

				// Contacts and operator names each have their own catch, so one broken file does
				// not stop the other from loading.
				try
				{
					string strFile = dataFile(CONTACTS_FILE);
					if (strFile != null)
						m_objContactsHandler.Load(strFile);
				}
				catch (Exception e)
				{
					System.Diagnostics.Trace.WriteLine("AppDataHandler contacts: " + e.Message);
				}

				try
				{
					string strFile = dataFile(MNCMCC_FILE);
					if (strFile != null)
						m_objMNCMCCMapper.Load(strFile);
				}
				catch (Exception e)
				{
					System.Diagnostics.Trace.WriteLine("AppDataHandler MNC/MCC: " + e.Message);
				}
			}
			// Runs outside the lock and only for a non-empty folder. For example, "C:\App" gives
			// "C:\App\Profiles".
			if (m_strPathOfData.Length > 0)
				m_objProfilesMgr.ProfilesRootPath = Path.Combine(m_strPathOfData, "Profiles");
		}

		private void loadKeys()
		{
			// Cleared first, so a missing or broken file leaves no keys. A failure partway through
			// keeps the keys read up to that point.
			m_htKeys.Clear();
			m_arrKeyOrder.Clear();
			string strFile = dataFile(GUI_DATA_FILE);
			if (strFile == null || !File.Exists(strFile))
				return;
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(strFile);
				foreach (XmlElement elem in doc.DocumentElement.SelectNodes("Key"))
				{
					string strKey = elem.GetAttribute("Name");
					// Keys with an empty or missing Name are skipped. For a repeated Name, the
					// last Value wins but the key keeps its first position; a missing Value reads
					// as "".
					if (strKey.Length == 0)
						continue;
					if (!m_htKeys.ContainsKey(strKey))
						m_arrKeyOrder.Add(strKey);
					m_htKeys[strKey] = elem.GetAttribute("Value");
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("AppDataHandler GUI data: " + e.Message);
			}
		}

		private string dataFile(string strName)
		{
			// For example, "C:\App" with "GUIData.xml" gives "C:\App\GUIData.xml". Every caller
			// treats the null result as "skip this file".
			return m_strPathOfData.Length == 0 ? null : Path.Combine(m_strPathOfData, strName);
		}

		private static object readXml(string strFile, Type typ)
		{
			// A missing file returns null silently; only parse or read errors are traced.
			if (strFile == null || !File.Exists(strFile))
				return null;
			try
			{
				using (FileStream fs = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.Read))
					return new XmlSerializer(typ).Deserialize(fs);
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("AppDataHandler " + strFile + ": " + e.Message);
				return null;
			}
		}

		private static void writeXml(string strFile, Type typ, object obj)
		{
			// The folder must already exist; any I/O error reaches the Update* caller.
			using (FileStream fs = new FileStream(strFile, FileMode.Create, FileAccess.Write, FileShare.None))
				new XmlSerializer(typ).Serialize(fs, obj);
		}
		#endregion
	}
}
