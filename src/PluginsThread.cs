/*
 * Loads network device plugins on a background thread, opens the active device of each network
 * type, and later closes those devices and unloads the plugins. BeginPluginsThread starts
 * loadPlugins. loadPlugins waits for the PluginsManager singleton to go idle, then waits a bounded
 * time for CanLoadPlugins, adds the Plugins folder to PATH, opens the devices in a fixed order and
 * raises PluginsLoaded through the manager's UI-thread dispatch. The StopPluginsThread overloads
 * close devices for all types or for one type, unload plugins, and then abort the loader thread.
 * Exceptions are logged and not rethrown.
 */
using System;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Threading;
using System.IO;
using System.Reflection;




namespace CyreZo
{
	public class PluginsThread
	{
		private Thread thrdPlugins = null;
		/// <summary>
		/// Write-only flag polled by loadPlugins. Setting it to true ends the bounded wait early;
		/// setting it after that wait has finished has no effect on the current load.
		/// </summary>
		private bool canLoadPlugins = false;
		private System.Collections.ArrayList arrlstDevs = null;

		public bool CanLoadPlugins
		{
			set { canLoadPlugins = value; }
		}

		/// <summary>
		/// Backing delegate for PluginsLoaded. The Synchronized accessors lock on this instance
		/// while they combine or remove handlers.
		/// </summary>
		private EventHandler pluginsLoadedHandler = null;
		public event EventHandler PluginsLoaded
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				pluginsLoadedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				pluginsLoadedHandler -= value;
			}
		}

		/// <summary>
		/// Thread body started by BeginPluginsThread. Any exception ends the sequence and is
		/// logged, so PluginsLoaded is raised only when every step before it has returned.
		/// </summary>
		private void loadPlugins()
		{
			try
			{
				this.arrlstDevs = new System.Collections.ArrayList();

				PluginsManager oPMgr = PluginsManager.Instance;
				
				oPMgr.LoadPlugins();
				// LoadPlugins may keep working asynchronously. This loop polls the manager's state
				// once a second until it reports AsyncNOP, with no upper limit on the wait.
				while(oPMgr.State != PluginsManagerActState.AsyncNOP)
					Thread.Sleep(1000);

				// Waits at most 20 one-second sleeps, about 20 seconds, for CanLoadPlugins to
				// become true. If it is already true the body never runs; if it never becomes
				// true, loading continues after the last sleep.
				for(int i = 0; canLoadPlugins == false && i < 20; i++)
					Thread.Sleep(1000);

				//Update PATH var
				try
				{
					// Builds the Plugins subfolder beside the running assembly, so an assembly in
					// folder D gives D\Plugins. The folder is appended to PATH only when that text
					// is not already present, so repeated loads do not add it twice; failures here
					// are logged and loading continues.
					string strPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Plugins");

					string oldPath = System.Environment.GetEnvironmentVariable("PATH");
					if(oldPath.IndexOf(strPath) == -1)
					{
						string newPath = oldPath + ";" + strPath;
						GUIWin32Lib.SetEnvironmentVariable("PATH", newPath);
					}
				}
				catch(Exception exc)
				{
					GUIContext.AppBugsHandler.Log(exc, "CyreZo");
				}

				// Devices open in a fixed order: UMTS, LAN, GPRS and INFOTINCACCESSCARD
				// synchronously one after another, then WLAN asynchronously. The completion log
				// and PluginsLoaded can therefore come before the WLAN open finishes.
				GUIContext.AppBugsHandler.Log(LogInfoLevel.LogTraceInfo, "Plugins load started",
					"CyreZo");

				//open 3G device
				openPluginDevice(oPMgr, NetworkType.UMTS, false);

				//open Ethernet device
				openPluginDevice(oPMgr, NetworkType.LAN, false);

				//open GSM device
				openPluginDevice(oPMgr, NetworkType.GPRS, false);

				//open Infothinc device
				openPluginDevice(oPMgr, NetworkType.INFOTINCACCESSCARD, false);

				//open WLAN device
				openPluginDevice(oPMgr, NetworkType.WLAN, true);

				GUIContext.AppBugsHandler.Log(LogInfoLevel.LogTraceInfo, "Plugins load completed", 
					"CyreZo");

				onPluginsLoaded();
			}
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
		}

		private void onPluginsLoaded()
		{
			if(pluginsLoadedHandler != null)
			{
				// Handlers are raised through the manager's RaiseOnUIThread with a null sender,
				// because this code runs on the background loader thread.
				PluginsManager.Instance.RaiseOnUIThread(pluginsLoadedHandler, null, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Opens the active plugin of one network type. The type must have a non-empty plugin list
		/// in the manager before GUIFuncLib.GetActivePlugin is asked, and a null active plugin is
		/// skipped. With callAsync false it blocks on OpenDevice; with true it starts OpenDevice
		/// through a delegate and returns at once, and onDeviceOpened logs the result.
		/// </summary>
		private void openPluginDevice(PluginsManager plgMgr, NetworkType enType, bool callAsync)
		{
			GUIContext.AppBugsHandler.Log(LogInfoLevel.LogTraceInfo, "Opening device for " + enType.ToString(), 
				"CyreZo");
			try
			{
				if(plgMgr.NetworkPlugins != null
					&& plgMgr.NetworkPlugins[enType] != null
					&& plgMgr.NetworkPlugins[enType].Count > 0)
				{
					GUIContext.AppBugsHandler.Log(LogInfoLevel.LogTraceInfo, "Getting device for " + enType.ToString(), 
						"CyreZo");

					// Modified in v1.4.1
					// Uses GUIFuncLib.GetActivePlugin function for getting Active plugin of give type
					DevicePlugin objDevice = GUIFuncLib.GetActivePlugin(enType);
					if(objDevice != null)
					{
						if(callAsync == false)
						{
							if(objDevice.OpenDevice())
								GUIContext.AppBugsHandler.TraceMessage("Device successfully opened by plugin.");
							else
								GUIContext.AppBugsHandler.TraceMessage("Device not opened by plugin.");
						}
						else
						{
							//v1.4.7 Changed to Async call.
							VoidMethodDelegate methodDelegate = new VoidMethodDelegate(objDevice.OpenDevice);
							// The delegate itself is passed as the async state so the callback can
							// call EndInvoke on the same instance.
							methodDelegate.BeginInvoke(new AsyncCallback(onDeviceOpened), methodDelegate);
						}
					}
				}
			}
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
		}

		/// <summary>
		/// Completion callback for the asynchronous open. EndInvoke returns the OpenDevice result
		/// or rethrows its exception, which is then logged.
		/// </summary>
		private void onDeviceOpened(IAsyncResult asyncState)
		{
			try
			{
                VoidMethodDelegate deleg = (VoidMethodDelegate)asyncState.AsyncState;
				if(deleg.EndInvoke(asyncState))
					GUIContext.AppBugsHandler.TraceMessage("Device successfully opened by plugin.");
				else
					GUIContext.AppBugsHandler.TraceMessage("Device not opened by plugin.");
			}
			catch(Exception exc)
			{
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
		}

		
		/// <summary>
		/// Closes the active device plugin of the given network type.
		/// </summary>
		private void closePluginDevice(PluginsManager plgMgr, NetworkType enType)
		{
			try
			{
				if(plgMgr.NetworkPlugins != null
					&& plgMgr.NetworkPlugins[enType] != null
					&& plgMgr.NetworkPlugins[enType].Count > 0)
				{
					// Modified in v1.4.1
					// Uses GUIFuncLib.GetActivePlugin function for getting Active plugin of give type
					DevicePlugin objDevice = GUIFuncLib.GetActivePlugin(enType);
					if(objDevice != null)
					{
						bool blnClosed = objDevice.CloseDevice();
						GUIContext.AppBugsHandler.TraceMessage("Close result for " + enType.ToString() + ": " + blnClosed.ToString());
					}
				}
			}
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
		}

		/// <summary>
		/// Unhooks the main form's device-init events before closing anything, then closes the
		/// types in the order LAN, UMTS, GPRS, INFOTINCACCESSCARD, WLAN. Each close catches its own
		/// errors, so one failure does not stop the rest.
		/// </summary>
		private void closePluginDevices()
		{
			PluginsManager plgMgr = PluginsManager.Instance;

			//v1.2.4 Unhook device init events first
			GUIContext.Instance.MainForm.UnhookFromDeviceInitEvents();
			
			GUIContext.AppBugsHandler.Log(LogInfoLevel.LogTraceInfo, "Closing Device Plugins",
				"CyreZo");

			closePluginDevice(plgMgr, NetworkType.LAN);

			closePluginDevice(plgMgr, NetworkType.UMTS);

			closePluginDevice(plgMgr, NetworkType.GPRS);

			closePluginDevice(plgMgr, NetworkType.INFOTINCACCESSCARD);

			closePluginDevice(plgMgr, NetworkType.WLAN);

			GUIContext.AppBugsHandler.Log(LogInfoLevel.LogTraceInfo, "All device plugins closed.",
				"CyreZo");
		}

		/// <summary>
		/// Single-type variant used by the two-argument StopPluginsThread. It makes the same
		/// argument-less unhook call as the full close.
		/// </summary>
		private void closePluginDevices(NetworkType m_networkType)
		{
			PluginsManager plgMgr = PluginsManager.Instance;

			//v1.2.4 Unhook device init events first
			GUIContext.Instance.MainForm.UnhookFromDeviceInitEvents();

			GUIContext.AppBugsHandler.Log(LogInfoLevel.LogTraceInfo, "Closing Device Plugins",
				"CyreZo");

			closePluginDevice(plgMgr, m_networkType);

			GUIContext.AppBugsHandler.Log(LogInfoLevel.LogTraceInfo, m_networkType.ToString() + " device plugins closed.",
				"CyreZo");
		}

		public PluginsThread()
		{
			canLoadPlugins = false;
		}

		public void BeginPluginsThread()
		{
			try
			{
				// A new loader thread is created only when none exists or the previous one has
				// finished, so repeated calls during a load do not start a second load. As a
				// background thread it does not keep the process alive.
				if(thrdPlugins == null || !thrdPlugins.IsAlive)
				{
					thrdPlugins = new Thread(new ThreadStart(loadPlugins));
					thrdPlugins.IsBackground = true;
					thrdPlugins.Start();
				}
			}
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
		}

		/// <summary>
		/// The order matters: devices are closed while the plugins are still loaded, then the
		/// manager unloads them, and only then is the loader thread aborted. The abort and a join
		/// of up to 2000 ms run even when closing failed or the loader has already finished.
		/// </summary>
		public void StopPluginsThread()
		{
			try
			{
				PluginsManager oPMgr = PluginsManager.Instance;

				closePluginDevices();

				oPMgr.UnloadPlugins();
			}
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}

			if(thrdPlugins != null)
			{
				try
				{
					GUIContext.AppBugsHandler.TraceMessage("Terminating load plugins thread...");
					thrdPlugins.Abort();
					thrdPlugins.Join(2000);
				}
				catch(Exception exc)
				{
					GUIContext.AppBugsHandler.Log(exc, "CyreZo");
				}
			}
		}

		/// <summary>
		/// Same sequence restricted to one network type and device name. It still aborts the single
		/// loader thread that is shared by all types.
		/// </summary>
		public void StopPluginsThread(NetworkType m_NetworkType, string deviceName)
		{
			try
			{
				PluginsManager oPMgr = PluginsManager.Instance;

				closePluginDevices(m_NetworkType);

				oPMgr.UnloadPlugins(m_NetworkType, deviceName);
			}
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}

			if(thrdPlugins != null)
			{
				try
				{
					GUIContext.AppBugsHandler.TraceMessage("Terminating load plugins thread...");
					thrdPlugins.Abort();
					thrdPlugins.Join(2000);
				}
				catch(Exception exc)
				{
					GUIContext.AppBugsHandler.Log(exc, "CyreZo");
				}
			}
		}
	}
}
