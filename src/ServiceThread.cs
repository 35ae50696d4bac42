/*
 * Starts local services needed by the application on a background thread and ends the SCM
 * connection at exit. BeginServices runs beginServices once. beginServices starts initWLANServices
 * asynchronously, waits two seconds, starts the SCM service if it is installed and connects the
 * SCMClient singleton. initWLANServices stops one Windows service, launches a hidden command that
 * starts another, and then sets CanLoadPlugins so the plugins thread can proceed. EndServices
 * disconnects the SCM client and aborts the startup thread.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.ServiceProcess;

namespace CyreZo
{
	/// <summary>
	/// Starts the wireless services and the SCM service in the background.
	/// </summary>
	public class ServiceThread
	{
		private Thread thrdServices = null;

		/// <summary>
		/// The command process is started but not waited on, so CanLoadPlugins is set right after
		/// it launches. If any earlier step throws, the flag stays unset and the plugins thread
		/// waits out its full bounded delay.
		/// </summary>
		private void initWLANServices()
		{
			try
			{
				try
				{
					GUIContext.StopService("WZCSVC");
				
					ProcessStartInfo pStartInfo = new ProcessStartInfo();
				
					pStartInfo.FileName = "CMD.Exe";
					pStartInfo.Arguments = "/C net start ndisuio";
					pStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
					pStartInfo.CreateNoWindow = true;

					Process myProcess = new Process();
					myProcess.StartInfo = pStartInfo;
					myProcess.Start();

					if(GUIContext.ThreadOfPlugins != null)
						GUIContext.ThreadOfPlugins.CanLoadPlugins = true;
				}
				catch(Exception exc)
				{
					// If any exception occurs show it.
					GUIContext.AppBugsHandler.Log(exc, "CyreZo");
				}
			}
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
		}

		private void connectSCM()
		{
            try
            {
                // Connect is attempted even when the service is missing. SCMClient logs any
                // connection failure and stays disconnected.
                if (GUIContext.ServiceExists("ZMSCMService"))
                    GUIContext.StartService("ZMSCMService");
                else
                    GUIContext.AppBugsHandler.Log(LogInfoLevel.LogTraceInfo, "SCM Service not found.", "CyreZo");
                SCMClient.Instance.Connect();
            }
            catch(Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
		}

		private void disconnectSCM()
		{
			SCMClient.Instance.Disconnect();
		}

		private void beginServices()
		{
			try
			{
				VoidMethodDelegate2 methodDelegate = new VoidMethodDelegate2(initWLANServices);
				methodDelegate.BeginInvoke(null, null);

				// The two-second pause gives the asynchronous WLAN step a head start before the
				// SCM connection; the two are not otherwise synchronised.
				Thread.Sleep(2000);

				connectSCM();
			}
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
		}

		public void BeginServices()
		{
			try
			{
				// Only the first call creates the thread. EndServices resets the field so that a
				// later call can start it again.
				if(thrdServices == null)
				{
					thrdServices = new Thread(new ThreadStart(beginServices));
					thrdServices.Name = "thrdServices";
					thrdServices.IsBackground = true;
					thrdServices.Start();
				}
			}
			catch(Exception exc)
			{
				// If any exception occurs show it.
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
		}

		public void EndServices()
		{
			try
			{
				disconnectSCM();
				// The SCM service is left running; it is restarted on the next launch.
				if(GUIContext.DonotStopZMSCMService == true)
				{
					GUIContext.AppBugsHandler.Log(LogInfoLevel.LogTraceInfo, "Skipping stopping of scm service...", "CyreZo");
				}

				if(thrdServices != null)
				{
					// Join has no timeout, so EndServices blocks until the aborted thread has
					// ended.
					thrdServices.Abort();
					thrdServices.Join();
					thrdServices = null;
				}
			}
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
		}
	}
}
