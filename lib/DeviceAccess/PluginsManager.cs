// Device access layer: the PluginsManager loads the device plug-ins (every non abstract DevicePlugin subclass in the
// assemblies of <app>\Plugins), hands them out per network type, and watches the devices: a monitor thread raises
// AddDeviceStarted for a device that is present but not loaded (also the devices present at start-up) and the removal
// events for a loaded device that went away. The program answers AddDeviceStarted by running the plug-ins thread
// (LoadPlugins, OpenDevice) and restarts the monitor with StartDeviceMonitorThread once it has handled an event.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;

namespace CyreZo
{
	/// <summary>The plug-ins per network type: NetworkPlugins[type] is a list (never null) of DevicePlugin, best first.</summary>
	public class NetworkPluginsTable
	{
		private Hashtable m_htPlugins = new Hashtable();

		public ArrayList this[NetworkType type]
		{
			get
			{
				lock (m_htPlugins)
				{
					ArrayList list = (ArrayList)m_htPlugins[type];
					if (list == null)
					{
						list = ArrayList.Synchronized(new ArrayList());
						m_htPlugins[type] = list;
					}
					return list;
				}
			}
		}

		/// <summary>Network types that have at least one plug-in.</summary>
		public NetworkType[] Types
		{
			get
			{
				ArrayList types = new ArrayList();
				lock (m_htPlugins)
				{
					foreach (DictionaryEntry entry in m_htPlugins)
						if (((ArrayList)entry.Value).Count > 0)
							types.Add(entry.Key);
				}
				types.Sort();
				return (NetworkType[])types.ToArray(typeof(NetworkType));
			}
		}

		internal void Clear()
		{
			lock (m_htPlugins)
				m_htPlugins.Clear();
		}
	}

	/// <summary>One line of the plug-ins map: which device (by name) is driven by which plug-in dll, for a network type.</summary>
	[Serializable]
	public class PersistentPluginsMapEntry
	{
		public NetworkType NetworkTypeOfPlugin;
		public string DeviceID1;
		public string DeviceID2;
		public string PluginDll;
		public string Category;
		public int Priority;

		public PersistentPluginsMapEntry()
		{
		}

		public PersistentPluginsMapEntry(NetworkType networkType, string deviceID1, string deviceID2, string pluginDll,
			string category, int priority)
		{
			NetworkTypeOfPlugin = networkType;
			DeviceID1 = deviceID1;
			DeviceID2 = deviceID2;
			PluginDll = pluginDll;
			Category = category;
			Priority = priority;
		}
	}

	[Serializable]
	public class PersistentPluginsMapEntries : CollectionBase
	{
		public int Add(PersistentPluginsMapEntry entry)
		{
			return List.Add(entry);
		}

		public PersistentPluginsMapEntry this[int index]
		{
			get { return (PersistentPluginsMapEntry)List[index]; }
		}
	}

	/// <summary>The plug-ins map, kept in PluginsMap.xml in the plug-ins folder (optional).</summary>
	public class PluginsMapper
	{
		public const string MAP_FILE = "PluginsMap.xml";
		private PersistentPluginsMapEntries m_entries = new PersistentPluginsMapEntries();

		public PersistentPluginsMapEntries MapEntries
		{
			get { return m_entries; }
		}

		/// <summary>Reads PluginsMap.xml from the folder; no file means an empty map.</summary>
		public void LoadPluginsMap(string pluginsPath)
		{
			PersistentPluginsMapEntries entries = new PersistentPluginsMapEntries();
			string file = Path.Combine(pluginsPath == null ? "" : pluginsPath, MAP_FILE);
			if (File.Exists(file))
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(file);
				foreach (XmlElement el in doc.DocumentElement.SelectNodes("Entry"))
				{
					NetworkType type;
					try { type = (NetworkType)Enum.Parse(typeof(NetworkType), el.GetAttribute("NetworkType"), true); }
					catch (ArgumentException) { continue; }
					int priority = 0;
					int.TryParse(el.GetAttribute("Priority"), out priority);
					entries.Add(new PersistentPluginsMapEntry(type, el.GetAttribute("DeviceID1"), el.GetAttribute("DeviceID2"),
						el.GetAttribute("PluginDll"), el.GetAttribute("Category"), priority));
				}
			}
			m_entries = entries;
		}

		/// <summary>Map priority of a plug-in for a network type (by its dll and device name), or -1 when not mapped.</summary>
		internal int PriorityOf(DevicePlugin plugin, NetworkType type)
		{
			string dll = Path.GetFileName(plugin.GetType().Assembly.Location);
			string device = plugin.SelectedDevice == null ? "" : plugin.SelectedDevice.Name;
			foreach (PersistentPluginsMapEntry entry in m_entries)
			{
				if (entry.NetworkTypeOfPlugin != type)
					continue;
				bool dllMatch = entry.PluginDll != null && string.Compare(entry.PluginDll, dll, true) == 0;
				bool devMatch = (entry.DeviceID1 != null && entry.DeviceID1.Length > 0 && device.IndexOf(entry.DeviceID1) >= 0)
					|| (entry.DeviceID2 != null && entry.DeviceID2.Length > 0 && device.IndexOf(entry.DeviceID2) >= 0);
				if (dllMatch || devMatch)
					return entry.Priority;
			}
			return -1;
		}
	}

	public class PluginsManager
	{
		private static PluginsManager m_objInstance = null;
		private static readonly object m_objInstanceLock = new object();

		private string m_strPathOfPlugins;
		private PluginsManagerActState m_enState = PluginsManagerActState.AsyncNOP;
		private NetworkPluginsTable m_objNetworkPlugins = new NetworkPluginsTable();
		private PluginsMapper m_objMapper = new PluginsMapper();
		private ArrayList m_arrCatalog = new ArrayList();		// every plug-in instance created, present or not
		private ArrayList m_arrLoaded = new ArrayList();		// plug-ins handed out in NetworkPlugins
		private ArrayList m_arrArrived = new ArrayList();		// arrivals announced, waiting for LoadPlugins
		private string m_strArrivedDeviceName = string.Empty;
		private Hashtable m_htLoadedAssemblies = new Hashtable();

		private Thread m_thrdMonitor = null;
		private bool m_blnMonitoring = false;
		private bool m_blnMonitorExit = false;
		private int m_intMonitorInterval = 2000;
		private int m_intMonitorStartDelay = 5000;

		private ActivityOccurredDelegate m_dlgAddStarted, m_dlgAddCompleted, m_dlgRemoveStarted, m_dlgRemoveCompleted;
		private StopSMSThreadsDelegate m_dlgStopSMS;
		private DeviceUnsupportedDelegate m_dlgUnsupported, m_dlgUnsupportedRemoved;
		private DeviceNotInstalledDelegate m_dlgNotInstalled;
		private PluginsRemovedDelegate m_dlgPluginsRemoved;

		/// <summary>The thread of the program's windows, where the device events are handled (the main window
		/// creates this manager); null when there is none, then events are raised on the caller's thread.</summary>
		private SynchronizationContext m_objUIContext;

		private PluginsManager()
		{
			m_strPathOfPlugins = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");
			m_objUIContext = SynchronizationContext.Current;
		}

		/// <summary>
		/// Raises a device or plug-in event on the thread of the program's windows, in the order raised, as the
		/// program's handlers expect (they show windows and pump messages); each handler's failure is logged.
		/// </summary>
		public void RaiseOnUIThread(Delegate handler, params object[] args)
		{
			if (handler == null)
				return;
			foreach (Delegate d in handler.GetInvocationList())
			{
				Delegate target = d;
				SendOrPostCallback call = delegate(object state)
				{
					try { target.DynamicInvoke(args); }
					catch (Exception exc) { log(exc.InnerException != null ? exc.InnerException : exc); }
				};
				if (m_objUIContext == null || m_objUIContext == SynchronizationContext.Current)
					call(null);
				else
					m_objUIContext.Post(call, null);
			}
		}

		public static PluginsManager Instance
		{
			get
			{
				lock (m_objInstanceLock)
				{
					if (m_objInstance == null)
						m_objInstance = new PluginsManager();
					return m_objInstance;
				}
			}
		}

		#region Properties
		/// <summary>Folder of the device plug-in assemblies (the program sets &lt;app&gt;\Plugins).</summary>
		public string PathOfPlugins
		{
			get { return m_strPathOfPlugins; }
			set
			{
				// the plug-ins known are those of this folder
				if (value != m_strPathOfPlugins)
					lock (m_arrCatalog)
						m_arrCatalog.Clear();
				m_strPathOfPlugins = value;
			}
		}

		/// <summary>AsyncLoading / AsyncUnloading while LoadPlugins / UnloadPlugins work, AsyncNOP otherwise.</summary>
		public PluginsManagerActState State
		{
			get { return m_enState; }
		}

		public NetworkPluginsTable NetworkPlugins
		{
			get { return m_objNetworkPlugins; }
		}

		public PluginsMapper Mapper
		{
			get { return m_objMapper; }
		}

		/// <summary>Names of the devices that arrived (loaded by the last LoadPlugins).</summary>
		public string ArrivedDeviceName
		{
			get { return m_strArrivedDeviceName; }
		}

		/// <summary>Every loaded plug-in.</summary>
		public DevicePlugin[] Plugins
		{
			get { lock (m_arrLoaded) return (DevicePlugin[])m_arrLoaded.ToArray(typeof(DevicePlugin)); }
		}
		#endregion

		#region Handing out plug-ins
		/// <summary>The plug-in to use for a network type: the first ready one, else the first one; null when none.</summary>
		public DevicePlugin GetActivePlugin(NetworkType type)
		{
			ArrayList list = m_objNetworkPlugins[type];
			lock (list.SyncRoot)
			{
				foreach (DevicePlugin plugin in list)
					if (plugin.IsReady)
						return plugin;
				return list.Count > 0 ? (DevicePlugin)list[0] : null;
			}
		}

		/// <summary>The plug-in that implements a capability interface (ISIM, IBandSelection...): ready ones first; null when none.</summary>
		public DevicePlugin GetActivePlugin(Type capability)
		{
			DevicePlugin found = null;
			foreach (DevicePlugin plugin in Plugins)
			{
				if (!capability.IsAssignableFrom(plugin.GetType()))
					continue;
				if (plugin.IsReady)
					return plugin;
				if (found == null)
					found = plugin;
			}
			return found;
		}
		#endregion

		#region Loading
		/// <summary>Loads the plug-ins of the devices present, in the background: State is AsyncLoading until done.</summary>
		public void LoadPlugins()
		{
			lock (this)
			{
				if (m_enState == PluginsManagerActState.AsyncLoading)
					return;
				m_enState = PluginsManagerActState.AsyncLoading;
			}
			Thread thrd = new Thread(new ThreadStart(loadPluginsWorker));
			thrd.IsBackground = true;
			thrd.Name = "PluginsManager.LoadPlugins";
			thrd.Start();
		}

		private void loadPluginsWorker()
		{
			ArrayList arrived = new ArrayList();
			try
			{
				try { m_objMapper.LoadPluginsMap(m_strPathOfPlugins); }
				catch (Exception exc) { log(exc); }

				buildCatalog();

				ArrayList names = new ArrayList();
				foreach (DevicePlugin plugin in catalog())
				{
					bool present;
					try { present = plugin.IsDevicePresent; }
					catch (Exception exc) { log(exc); present = false; }
					if (!present || isLoaded(plugin))
						continue;

					addPlugin(plugin);
					if (plugin.SelectedDevice != null)
						names.Add(plugin.SelectedDevice.Name);
					arrived.Add(plugin);
				}
				m_strArrivedDeviceName = String.Join(", ", (string[])names.ToArray(typeof(string)));
			}
			catch (Exception exc)
			{
				log(exc);
			}
			finally
			{
				lock (this)
					m_enState = PluginsManagerActState.AsyncNOP;
			}

			// announce the completion of the arrivals the monitor reported
			lock (m_arrArrived)
			{
				foreach (DevicePlugin plugin in arrived)
				{
					if (m_arrArrived.Contains(plugin))
					{
						m_arrArrived.Remove(plugin);
						raiseActivity(m_dlgAddCompleted, MessageType.DeviceArrived, deviceName(plugin));
					}
				}
				// arrivals this pass did not load may be announced again
				m_arrArrived.Clear();
			}
		}

		/// <summary>Unloads every plug-in (the program closes the devices first).</summary>
		public void UnloadPlugins()
		{
			m_enState = PluginsManagerActState.AsyncUnloading;
			try
			{
				foreach (DevicePlugin plugin in Plugins)
					removePlugin(plugin);
				m_objNetworkPlugins.Clear();
			}
			finally
			{
				m_enState = PluginsManagerActState.AsyncNOP;
			}
			raisePluginsRemoved("All device plug-ins unloaded.");
		}

		/// <summary>Unloads the plug-ins of one network type driving the named device (any device when the name is empty).</summary>
		public void UnloadPlugins(NetworkType type, string deviceName)
		{
			m_enState = PluginsManagerActState.AsyncUnloading;
			try
			{
				foreach (DevicePlugin plugin in (DevicePlugin[])m_objNetworkPlugins[type].ToArray(typeof(DevicePlugin)))
				{
					if (deviceName == null || deviceName.Length == 0 || deviceName == this.deviceName(plugin))
						removePlugin(plugin);
				}
			}
			finally
			{
				m_enState = PluginsManagerActState.AsyncNOP;
			}
			raisePluginsRemoved(type.ToString() + " device plug-ins unloaded: " + deviceName);
		}

		private void addPlugin(DevicePlugin plugin)
		{
			lock (m_arrLoaded)
				m_arrLoaded.Add(plugin);
			foreach (NetworkType type in plugin.SupportedNetworks.ToArray())
			{
				ArrayList list = m_objNetworkPlugins[type];
				lock (list.SyncRoot)
				{
					// place by map priority, then by the plug-in's own priority
					int index = 0;
					while (index < list.Count && compare((DevicePlugin)list[index], plugin, type) <= 0)
						index++;
					list.Insert(index, plugin);
				}
			}
		}

		private int compare(DevicePlugin a, DevicePlugin b, NetworkType type)
		{
			int pa = m_objMapper.PriorityOf(a, type), pb = m_objMapper.PriorityOf(b, type);
			if (pa != pb)
			{
				if (pa < 0) return 1;
				if (pb < 0) return -1;
				return pa.CompareTo(pb);
			}
			return a.Priority.CompareTo(b.Priority);
		}

		private void removePlugin(DevicePlugin plugin)
		{
			lock (m_arrLoaded)
				m_arrLoaded.Remove(plugin);
			foreach (NetworkType type in plugin.SupportedNetworks.ToArray())
				m_objNetworkPlugins[type].Remove(plugin);
		}

		private bool isLoaded(DevicePlugin plugin)
		{
			lock (m_arrLoaded)
				return m_arrLoaded.Contains(plugin);
		}

		private DevicePlugin[] catalog()
		{
			lock (m_arrCatalog)
				return (DevicePlugin[])m_arrCatalog.ToArray(typeof(DevicePlugin));
		}

		/// <summary>Loads each new assembly of the plug-ins folder and creates one instance of each plug-in class in it.</summary>
		private void buildCatalog()
		{
			if (m_strPathOfPlugins == null || !Directory.Exists(m_strPathOfPlugins))
				return;

			string[] files = Directory.GetFiles(m_strPathOfPlugins, "*.dll");
			Array.Sort(files);
			foreach (string file in files)
			{
				string fullPath = Path.GetFullPath(file);
				lock (m_htLoadedAssemblies)
				{
					if (m_htLoadedAssemblies.ContainsKey(fullPath))
						continue;
					m_htLoadedAssemblies[fullPath] = true;
				}

				Assembly asm;
				Type[] types;
				try
				{
					// a copy of an assembly the program already has (the lib itself...) holds no plug-in of its own
					string name = AssemblyName.GetAssemblyName(fullPath).Name;
					if (isAlreadyLoaded(name))
						continue;
					asm = Assembly.LoadFrom(fullPath);
					types = asm.GetTypes();
				}
				catch (BadImageFormatException)
				{
					continue;		// native helper dll
				}
				catch (Exception exc)
				{
					log(exc);
					continue;
				}

				foreach (Type type in types)
				{
					if (!type.IsClass || type.IsAbstract || !typeof(DevicePlugin).IsAssignableFrom(type) || inCatalog(type))
						continue;
					try
					{
						DevicePlugin plugin = (DevicePlugin)Activator.CreateInstance(type);
						lock (m_arrCatalog)
							m_arrCatalog.Add(plugin);
					}
					catch (Exception exc)
					{
						log(exc);
					}
				}
			}
		}

		private bool inCatalog(Type type)
		{
			lock (m_arrCatalog)
			{
				foreach (DevicePlugin plugin in m_arrCatalog)
					if (plugin.GetType() == type)
						return true;
				return false;
			}
		}

		private static bool isAlreadyLoaded(string assemblyName)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (string.Compare(asm.GetName().Name, assemblyName, true) != 0)
					continue;
				// an already loaded plug-in assembly (e.g. referenced by the tests) is used as it is
				foreach (Type type in safeTypes(asm))
					if (type.IsClass && !type.IsAbstract && typeof(DevicePlugin).IsAssignableFrom(type))
						return false;
				return true;
			}
			return false;
		}

		private static Type[] safeTypes(Assembly asm)
		{
			try { return asm.GetTypes(); }
			catch (ReflectionTypeLoadException exc) { return new Type[0]; }
		}
		#endregion

		#region Device monitor
		/// <summary>Starts watching the devices (called when the main window hooks to the device events).</summary>
		public void hookToPublicEvents()
		{
			lock (this)
			{
				if (m_thrdMonitor == null)
					StartDeviceMonitorThread();
			}
		}

		/// <summary>Starts (or resumes) the device monitor.</summary>
		public void StartDeviceMonitorThread()
		{
			lock (this)
			{
				m_blnMonitoring = true;
				m_blnMonitorExit = false;
				if (m_thrdMonitor == null || !m_thrdMonitor.IsAlive)
				{
					m_thrdMonitor = new Thread(new ThreadStart(monitorDevices));
					m_thrdMonitor.IsBackground = true;
					m_thrdMonitor.Name = "PluginsManager.DeviceMonitor";
					m_thrdMonitor.Start();
				}
			}
		}

		/// <summary>Stops the device monitor (before the machine sleeps).</summary>
		public void DeInitializeDeviceMonitor()
		{
			lock (this)
			{
				m_blnMonitoring = false;
				m_blnMonitorExit = true;
				m_thrdMonitor = null;
			}
		}

		/// <summary>Prepares device notifications after a resume: the monitor polls, so it only rescans the folder.</summary>
		public void StartRegisterWindowThread()
		{
			lock (m_htLoadedAssemblies)
				m_htLoadedAssemblies.Clear();
		}

		private void monitorDevices()
		{
			Thread.Sleep(m_intMonitorStartDelay);
			while (true)
			{
				lock (this)
				{
					if (m_blnMonitorExit || Thread.CurrentThread != m_thrdMonitor)
						return;
				}
				try
				{
					if (m_blnMonitoring && m_enState == PluginsManagerActState.AsyncNOP)
						checkDevices();
				}
				catch (Exception exc)
				{
					log(exc);
				}
				Thread.Sleep(m_intMonitorInterval);
			}
		}

		/// <summary>One pass of the monitor: an event raised pauses it until StartDeviceMonitorThread.</summary>
		private void checkDevices()
		{
			buildCatalog();
			foreach (DevicePlugin plugin in catalog())
			{
				bool present;
				try { present = plugin.IsDevicePresent; }
				catch (Exception exc) { log(exc); present = false; }

				if (present && !isLoaded(plugin))
				{
					lock (m_arrArrived)
					{
						if (m_arrArrived.Contains(plugin))
							continue;
						m_arrArrived.Add(plugin);
					}
					m_blnMonitoring = false;
					raiseActivity(m_dlgAddStarted, MessageType.DeviceArrived, deviceName(plugin));
					return;
				}
				if (!present && isLoaded(plugin))
				{
					m_blnMonitoring = false;
					removeDevice(plugin);
					return;
				}
			}
		}

		private void removeDevice(DevicePlugin plugin)
		{
			string name = deviceName(plugin);
			raiseActivityAndWait(m_dlgRemoveStarted, MessageType.DeviceRemoved, name);
			if (plugin is ISMS)
				RaiseOnUIThread(m_dlgStopSMS, true);
			try { plugin.CloseDevice(); }
			catch (Exception exc) { log(exc); }
			removePlugin(plugin);
			raisePluginsRemoved(name);
			raiseActivity(m_dlgRemoveCompleted, MessageType.DeviceRemoved, name);
		}

		private string deviceName(DevicePlugin plugin)
		{
			return plugin.SelectedDevice != null ? plugin.SelectedDevice.Name : plugin.GetType().Name;
		}
		#endregion

		#region Device events raised by the plug-ins
		/// <summary>A plug-in saw a device it cannot drive (the program offers the supported devices page).</summary>
		public void RaiseDeviceUnsupported(string message)
		{
			RaiseOnUIThread(m_dlgUnsupported, message);
		}

		/// <summary>The unsupported device went away.</summary>
		public void RaiseDeviceUnsupportedRemoved(string message)
		{
			RaiseOnUIThread(m_dlgUnsupportedRemoved, message);
		}

		/// <summary>A plug-in saw a device whose driver is not installed.</summary>
		public void RaiseDeviceNotInstalled(string message)
		{
			RaiseOnUIThread(m_dlgNotInstalled, message);
		}
		#endregion

		#region Events
		public event ActivityOccurredDelegate AddDeviceStarted
		{
			add { lock (this) m_dlgAddStarted += value; }
			remove { lock (this) m_dlgAddStarted -= value; }
		}

		public event ActivityOccurredDelegate AddDeviceCompleted
		{
			add { lock (this) m_dlgAddCompleted += value; }
			remove { lock (this) m_dlgAddCompleted -= value; }
		}

		public event ActivityOccurredDelegate RemoveDeviceStarted
		{
			add { lock (this) m_dlgRemoveStarted += value; }
			remove { lock (this) m_dlgRemoveStarted -= value; }
		}

		public event ActivityOccurredDelegate RemoveDeviceCompleted
		{
			add { lock (this) m_dlgRemoveCompleted += value; }
			remove { lock (this) m_dlgRemoveCompleted -= value; }
		}

		public event StopSMSThreadsDelegate StopSMSThread
		{
			add { lock (this) m_dlgStopSMS += value; }
			remove { lock (this) m_dlgStopSMS -= value; }
		}

		public event DeviceUnsupportedDelegate DeviceUnSupported
		{
			add { lock (this) m_dlgUnsupported += value; }
			remove { lock (this) m_dlgUnsupported -= value; }
		}

		public event DeviceUnsupportedDelegate DeviceUnSupportedRemoved
		{
			add { lock (this) m_dlgUnsupportedRemoved += value; }
			remove { lock (this) m_dlgUnsupportedRemoved -= value; }
		}

		public event DeviceNotInstalledDelegate DeviceNotInstalled
		{
			add { lock (this) m_dlgNotInstalled += value; }
			remove { lock (this) m_dlgNotInstalled -= value; }
		}

		public event PluginsRemovedDelegate PluginsRemoved
		{
			add { lock (this) m_dlgPluginsRemoved += value; }
			remove { lock (this) m_dlgPluginsRemoved -= value; }
		}

		private void raiseActivity(ActivityOccurredDelegate handler, int code, string message)
		{
			RaiseOnUIThread(handler, code, message);
		}

		/// <summary>
		/// As raiseActivity, but waits until the handlers have run: they pump messages, and the removal must not
		/// complete (a later event) before the program has put up its removal notification.
		/// </summary>
		private void raiseActivityAndWait(ActivityOccurredDelegate handler, int code, string message)
		{
			if (handler == null || m_objUIContext == null || m_objUIContext == SynchronizationContext.Current)
				raiseActivity(handler, code, message);
			else
				m_objUIContext.Send(delegate(object state)
				{
					foreach (Delegate d in handler.GetInvocationList())
					{
						try { d.DynamicInvoke(code, message); }
						catch (Exception exc) { log(exc.InnerException != null ? exc.InnerException : exc); }
					}
				}, null);
		}

		private void raisePluginsRemoved(string message)
		{
			RaiseOnUIThread(m_dlgPluginsRemoved, message);
		}
		#endregion

		private static void log(Exception exc)
		{
			try { BugsHandler.Instance.Log(exc, "PluginsManager"); }
			catch { }
		}
	}
}
