// STAND-IN for the real device plug-ins (the devices cannot be had here): common part of the simulated devices.
// Each device polls DevicesWorld.xml every 2 seconds while opened (first poll 3 seconds after OpenDevice, when the
// program has hooked its handlers) and raises the events the real plug-ins raise. A static watcher raises the
// PluginsManager device events listed in the world file's <DeviceEvents>, and a standby and resume (<Hibernate />) as the
// power broadcasts Windows sends to the program's main window.
using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using Form = System.Windows.Forms.Form;
using Control = System.Windows.Forms.Control;
using Message = System.Windows.Forms.Message;
using MethodInvoker = System.Windows.Forms.MethodInvoker;
using Application = System.Windows.Forms.Application;

namespace CyreZo.Devices
{
	public abstract class SimPluginBase : DevicePlugin
	{
		private Timer m_tmrPoll = null;
		private bool m_blnFirstPoll = true;
		protected readonly object m_objSync = new object();

		private static Timer m_tmrWatcher = null;
		private static Hashtable m_htUnsupported = new Hashtable();
		private static Hashtable m_htUninstalled = new Hashtable();
		private static bool m_blnHibernated = false;

		private const int WM_POWERBROADCAST = 0x0218;
		private const int PBT_APMQUERYSUSPEND = 0x0000;
		private const int PBT_APMRESUMEAUTOMATIC = 0x0012;

		static SimPluginBase()
		{
			m_tmrWatcher = new Timer(new TimerCallback(watchDeviceEvents), null, 3000, 2000);
		}

		public override bool OpenDevice()
		{
			lock (m_objSync)
			{
				if (!IsDevicePresent)
					return false;
				if (DeviceOpened)
					return true;
				onOpen(World.Current);
				DeviceOpened = true;
				m_blnFirstPoll = true;
				m_tmrPoll = new Timer(new TimerCallback(tick), null, 3000, 2000);
				return true;
			}
		}

		public override bool CloseDevice()
		{
			lock (m_objSync)
			{
				if (m_tmrPoll != null)
				{
					m_tmrPoll.Dispose();
					m_tmrPoll = null;
				}
				if (DeviceOpened)
				{
					try { Disconnect(); }
					catch (Exception exc) { log(exc); }
				}
				DeviceOpened = false;
				return true;
			}
		}

		private void tick(object state)
		{
			if (!Monitor.TryEnter(m_objSync))
				return;
			try
			{
				if (!DeviceOpened)
					return;
				bool first = m_blnFirstPoll;
				m_blnFirstPoll = false;
				poll(World.Current, first);
			}
			catch (Exception exc)
			{
				log(exc);
			}
			finally
			{
				Monitor.Exit(m_objSync);
			}
		}

		/// <summary>Called under the lock when the device is opened.</summary>
		protected virtual void onOpen(World world)
		{
		}

		/// <summary>Called under the lock every 2 seconds while the device is opened.</summary>
		protected abstract void poll(World world, bool first);

		/// <summary>Fails a connect with a dial-up error code, the way the program's handlers read it (InnerException.Code).</summary>
		protected static void fail(int code, string message)
		{
			throw new ZMException(code, message, new ZMException(code, message));
		}

		/// <summary>A value of an enum of the profile model by the first of the names it defines.</summary>
		protected static object enumValue(Type enumType, params string[] names)
		{
			foreach (string name in names)
				foreach (string defined in Enum.GetNames(enumType))
					if (string.Compare(defined, name, true) == 0)
						return Enum.Parse(enumType, defined);
			return Enum.GetValues(enumType).GetValue(0);
		}

		protected static bool isEnum(object value, params string[] names)
		{
			foreach (string name in names)
				if (string.Compare(value.ToString(), name, true) == 0)
					return true;
			return false;
		}

		protected static SignalStrengthType signal(int bars)
		{
			if (bars < 0) return SignalStrengthType.Unknown;
			if (bars > 5) bars = 5;
			return (SignalStrengthType)bars;
		}

		protected static void raise(Delegate handler, params object[] args)
		{
			PluginsManager.Instance.RaiseOnUIThread(handler, args);
		}

		protected static void log(Exception exc)
		{
			try { BugsHandler.Instance.Log(exc, "Devices stand-in"); }
			catch { }
		}

		/// <summary>
		/// The machine goes to standby and wakes up 5 seconds later: the program's main window gets what Windows sends
		/// it, WM_POWERBROADCAST with PBT_APMQUERYSUSPEND, then with PBT_APMRESUMEAUTOMATIC.
		/// </summary>
		private static void hibernateAndResume()
		{
			Form main = null;
			foreach (Form form in new ArrayList(Application.OpenForms))
				if (form.GetType().Name == "FrmMDI")
					main = form;
			if (main == null)
				return;
			powerBroadcast(main, PBT_APMQUERYSUSPEND);
			Thread.Sleep(5000);
			powerBroadcast(main, PBT_APMRESUMEAUTOMATIC);
		}

		private static void powerBroadcast(Form form, int powerEvent)
		{
			MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance, null,
				new Type[] { typeof(Message).MakeByRefType() }, null);
			form.Invoke((MethodInvoker)delegate
			{
				wndProc.Invoke(form, new object[] { Message.Create(form.Handle, WM_POWERBROADCAST, (IntPtr)powerEvent, IntPtr.Zero) });
			});
		}

		private static void watchDeviceEvents(object state)
		{
			try
			{
				World world = World.Current;
				PluginsManager mgr = PluginsManager.Instance;
				foreach (string name in world.UnsupportedDevices)
				{
					if (m_htUnsupported.ContainsKey(name))
						continue;
					m_htUnsupported[name] = true;
					mgr.RaiseDeviceUnsupported(name + " is not supported by this version.");
				}
				foreach (string name in new ArrayList(m_htUnsupported.Keys))
				{
					if (world.UnsupportedDevices.Contains(name))
						continue;
					m_htUnsupported.Remove(name);
					mgr.RaiseDeviceUnsupportedRemoved(name + " removed.");
				}
				foreach (string name in world.UninstalledDevices)
				{
					if (m_htUninstalled.ContainsKey(name))
						continue;
					m_htUninstalled[name] = true;
					mgr.RaiseDeviceNotInstalled("The driver of " + name + " is not installed.");
				}
				foreach (string name in new ArrayList(m_htUninstalled.Keys))
					if (!world.UninstalledDevices.Contains(name))
						m_htUninstalled.Remove(name);
				if (world.Hibernate && !m_blnHibernated)
				{
					m_blnHibernated = true;
					hibernateAndResume();
				}
				else if (!world.Hibernate)
					m_blnHibernated = false;
			}
			catch (Exception exc)
			{
				log(exc);
			}
		}
	}
}
