// Stand-in for the ZMSCM Windows service (the product's service the program talks to over .NET remoting).
// It serves tcp://localhost:20000/SCMServer as SCMClient expects, writes every message it gets (session logs,
// disconnect, update answers, ...) to ZMSCM.log beside it, and offers the program the update described in
// ZMSCM-update.xml beside it: when the program says its window is up (MDIAreadyUp), and again at the time the
// user asked to be reminded. It downloads and installs nothing. StopSCM (or Ctrl+C) ends it.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using System.Xml;

namespace CyreZo
{
	public class SCMServer : ServerCommHandler
	{
		private enum OfferState
		{
			Idle,		// nothing outstanding: the next MDIAreadyUp (or a due reminder) offers the update
			Offered,	// sent, no answer yet
			Reminding,	// the user chose Remind: offered again at remindAt, not before
			Answered	// the user chose: download or no thanks
		}

		private readonly string folder;
		private readonly ManualResetEvent stopped = new ManualResetEvent(false);
		private readonly object stateLock = new object();
		private StreamWriter log;
		private OfferState offerState = OfferState.Idle;
		private DateTime remindAt = DateTime.MaxValue;
		private bool autoUpdatesEnabled = true;
		private int lastSessionId = 0;
		private Timer reminderTimer;

		public SCMServer(string folder)
		{
			this.folder = folder;
			log = new StreamWriter(Path.Combine(folder, "ZMSCM.log"), true);
			log.AutoFlush = true;
			reminderTimer = new Timer(new TimerCallback(onReminderTimer), null, 5000, 5000);
		}

		public static int Main(string[] args)
		{
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			SCMServer server = new SCMServer(folder);
			TcpChannel channel;
			try
			{
				BinaryServerFormatterSinkProvider serverProv = new BinaryServerFormatterSinkProvider();
				serverProv.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
				BinaryClientFormatterSinkProvider clientProv = new BinaryClientFormatterSinkProvider();

				IDictionary props = new Hashtable();
				props["port"] = 20000;
				props["bindTo"] = "127.0.0.1";
				props["typeFilterLevel"] = "Full";
				channel = new TcpChannel(props, clientProv, serverProv);
				ChannelServices.RegisterChannel(channel, false);

				RemotingServices.Marshal(server, "SCMServer", typeof(ServerCommHandler));
			}
			catch (Exception ex)
			{
				server.Log("Cannot serve tcp://localhost:20000/SCMServer: " + ex.Message);
				Console.Error.WriteLine("ZMSCM: cannot serve tcp://localhost:20000/SCMServer: " + ex.Message);
				return 1;
			}

			server.Log("ZMSCM stand-in serving tcp://localhost:20000/SCMServer");
			Console.WriteLine("ZMSCM stand-in serving tcp://localhost:20000/SCMServer (log: " + Path.Combine(folder, "ZMSCM.log") + ")");
			Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e) { e.Cancel = true; server.stopped.Set(); };

			server.stopped.WaitOne();
			ChannelServices.UnregisterChannel(channel);
			server.Log("ZMSCM stand-in stopped");
			Environment.Exit(0);	// the remoting listener threads would keep the process alive
			return 0;
		}

		#region Messages of the program

		public override void RegisterClient(ServerCommHandler client)
		{
			base.RegisterClient(client);
			Log("Program connected");
		}

		public override void SendMessage(SCMMessageCode messageCode, object messageValue)
		{
			Log(messageCode.ToString() + " " + describe(messageValue));
			handle(messageCode, messageValue);
		}

		public override object SendSyncMessage(SCMMessageCode messageCode, object messageValue)
		{
			object answer = null;

			switch (messageCode)
			{
				case SCMMessageCode.LogUnsentSessionBeginning:
					answer = Interlocked.Increment(ref lastSessionId);	// the id of the logged session
					break;
				case SCMMessageCode.GetPendingUpdatesState:
					answer = false;		// nothing downloaded, nothing to apply
					break;
				case SCMMessageCode.LogSessionEnd:
				case SCMMessageCode.StopSCM:
					answer = true;
					break;
			}

			Log(messageCode.ToString() + " " + describe(messageValue) + " (sync, answered " + describe(answer) + ")");
			handle(messageCode, messageValue);
			return answer;
		}

		private void handle(SCMMessageCode messageCode, object messageValue)
		{
			switch (messageCode)
			{
				case SCMMessageCode.MDIAreadyUp:
					lock (stateLock)
					{
						if (offerState == OfferState.Offered)
						{
							// sent back by the program when an offer came while its window was not up
							offerState = OfferState.Idle;
							return;
						}
					}
					offerUpdate();
					break;

				case SCMMessageCode.IntializeAutoUpdate:
					offerUpdate();
					break;

				case SCMMessageCode.EnableAU:
					if (messageValue is bool)
						autoUpdatesEnabled = (bool)messageValue;
					break;

				case SCMMessageCode.scmmUpdateFormResponse:
					lock (stateLock)
					{
						if (messageValue is DateTime)
						{
							remindAt = (DateTime)messageValue;
							offerState = OfferState.Reminding;
							Log("The update will be offered again at " + remindAt.ToString("yyyy-MM-dd HH:mm:ss"));
						}
						else
						{
							remindAt = DateTime.MaxValue;
							offerState = OfferState.Answered;
						}
					}
					break;

				case SCMMessageCode.scmmAutoUpdStart:
					lock (stateLock)
					{
						remindAt = DateTime.MaxValue;
						offerState = OfferState.Answered;
					}
					Log("Download asked for; the stand-in downloads nothing.");
					break;

				case SCMMessageCode.StopSCM:
					ThreadPool.QueueUserWorkItem(delegate { Thread.Sleep(500); stopped.Set(); });
					break;
			}
		}

		#endregion

		#region Update offer

		private void onReminderTimer(object state)
		{
			bool due;
			lock (stateLock)
			{
				due = offerState == OfferState.Reminding && DateTime.Now >= remindAt;
				if (due)
					offerState = OfferState.Idle;
			}
			if (due)
				offerUpdate();
		}

		/// <summary>
		/// Offers the update of ZMSCM-update.xml to the program (scmmUpdateAvailable), on a pool thread.
		/// </summary>
		private void offerUpdate()
		{
			ArrayList offer;
			lock (stateLock)
			{
				if (offerState != OfferState.Idle || !autoUpdatesEnabled)
					return;
				offer = readUpdates();
				if (offer == null)
					return;
				offerState = OfferState.Offered;
				remindAt = DateTime.MaxValue;
			}

			ThreadPool.QueueUserWorkItem(delegate
			{
				int delivered = NotifyClients(SCMMessageCode.scmmUpdateAvailable, offer);
				Log("Offered " + (offer.Count - 1).ToString() + " update(s) to " + delivered.ToString() + " program(s)");
				if (delivered == 0)
					lock (stateLock)
						offerState = OfferState.Idle;
			});
		}

		/// <summary>
		/// The offer as FrmUpdAvailable reads it: [0] AUServerData, [1..] UpdateStruct. Null when there is none.
		/// </summary>
		private ArrayList readUpdates()
		{
			string path = Path.Combine(folder, "ZMSCM-update.xml");
			if (!File.Exists(path))
				return null;

			ArrayList offer = new ArrayList();
			offer.Add(new AUServerData());
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(path);
				foreach (XmlElement node in doc.SelectNodes("/Updates/Update"))
				{
					UpdateStruct update = new UpdateStruct();
					update.UpdateId = int.Parse(node.GetAttribute("Id"));
					update.UpdateName = node.GetAttribute("Name");
					update.Version = node.GetAttribute("Version");
					update.SizeofFile = node.HasAttribute("Size") ? long.Parse(node.GetAttribute("Size")) : 0;
					update.Remarks = node.GetAttribute("Remarks");
					update.PriorityOfUpdate = node.GetAttribute("Priority").ToLower() == "critical" ? UpdatePriority.upCritical : UpdatePriority.upNormal;
					offer.Add(update);
				}
			}
			catch (Exception ex)
			{
				Log("Cannot read " + path + ": " + ex.Message);
				return null;
			}
			return offer.Count > 1 ? offer : null;
		}

		#endregion

		#region Log

		internal void Log(string line)
		{
			lock (log)
				log.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + line);
		}

		/// <summary>A message value as text: public fields and properties of the session records, items of lists.</summary>
		private static string describe(object value)
		{
			return describe(value, 0);
		}

		private static string describe(object value, int depth)
		{
			if (value == null)
				return "(null)";
			if (value is string || value.GetType().IsPrimitive || value is Enum)
				return value.ToString();
			if (value is DateTime)
				return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
			if (depth > 2)
				return value.ToString();
			if (value is ICollection)
			{
				ArrayList items = new ArrayList();
				foreach (object item in (ICollection)value)
					items.Add(describe(item, depth + 1));
				return "[" + string.Join(", ", (string[])items.ToArray(typeof(string))) + "]";
			}

			ArrayList members = new ArrayList();
			foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				members.Add(field.Name + "=" + describe(field.GetValue(value), depth + 1));
			foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.GetIndexParameters().Length > 0 || !property.CanRead)
					continue;
				object propertyValue;
				try { propertyValue = property.GetValue(value, null); }
				catch (Exception) { continue; }
				members.Add(property.Name + "=" + describe(propertyValue, depth + 1));
			}
			return value.GetType().Name + " {" + string.Join(", ", (string[])members.ToArray(typeof(string))) + "}";
		}

		#endregion
	}
}
