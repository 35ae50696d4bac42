// The remoting object between the program and the ZMSCM service.
// The service publishes one at tcp://localhost:20000/SCMServer; SCMClient gets a proxy to it
// (Activator.GetObject) and hands it a handler of its own (RegisterClient) that the service calls back.
using System;
using System.Collections;

namespace CyreZo
{
	public class ServerCommHandler : MarshalByRefObject
	{
		private NotificationDelegate messageHandler = null;
		private ArrayList clients = new ArrayList();

		public ServerCommHandler()
		{
		}

		/// <summary>A handler whose messages go to messageHandler (on the program's side: SCMClient.OnServerEventOccurred).</summary>
		public ServerCommHandler(NotificationDelegate messageHandler)
		{
			this.messageHandler = messageHandler;
		}

		/// <summary>Lives as long as its process: no lease.</summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>Delivers a message to the owner of this handler.</summary>
		public virtual void SendMessage(SCMMessageCode messageCode, object messageValue)
		{
			if (messageHandler != null)
				messageHandler(messageCode, messageValue);
		}

		/// <summary>Delivers a message to the owner of this handler and returns its answer.</summary>
		public virtual object SendSyncMessage(SCMMessageCode messageCode, object messageValue)
		{
			SendMessage(messageCode, messageValue);
			return null;
		}

		/// <summary>Keeps the handler of a program so that the service can call it back.</summary>
		public virtual void RegisterClient(ServerCommHandler client)
		{
			if (client == null)
				return;
			lock (clients)
			{
				// by reference: Contains would call Equals on the proxies of programs that are gone (connection refused)
				foreach (object known in clients)
					if (object.ReferenceEquals(known, client))
						return;
				clients.Add(client);
			}
		}

		/// <summary>Sends a message to every registered program; drops the ones that no longer answer.
		/// Returns how many got it.</summary>
		public int NotifyClients(SCMMessageCode messageCode, object messageValue)
		{
			ArrayList current;
			int delivered = 0;
			lock (clients)
				current = new ArrayList(clients);

			foreach (ServerCommHandler client in current)
			{
				try
				{
					client.SendMessage(messageCode, messageValue);
					delivered++;
				}
				catch (Exception)
				{
					// by reference, as in RegisterClient: Remove would call Equals on the proxy of the program that is gone
					lock (clients)
						for (int i = clients.Count - 1; i >= 0; i--)
							if (object.ReferenceEquals(clients[i], client))
								clients.RemoveAt(i);
				}
			}
			return delivered;
		}
	}
}
