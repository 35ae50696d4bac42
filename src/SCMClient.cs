/*
 * Keeps one shared client that reaches a service over .NET Remoting TCP at localhost port 20000,
 * passes that service's notifications to GUI subscribers, and sends outgoing messages to it.
 * Connect sets up the callback channel, the remote proxy and a background worker. Disconnect stops
 * the worker and tears the connection down, so Connect can run again. Asynchronous messages go
 * into a queue, locked on itself, that the worker drains. Synchronous messages skip the queue and
 * call the proxy directly. Connect, Disconnect and event subscription all lock on the instance.
 */
using System;

using System.Windows.Forms;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Messaging;
using System.Threading;



namespace CyreZo
{
	public class SCMClient
	{
		/// <summary>
		/// The constructor is private, so this eagerly built object is the only instance.
		/// </summary>
		private static readonly SCMClient instance = new SCMClient();

		/// <summary>
		/// The worker loop breaks when this is true. Disconnect sets it back to false at its end so
		/// that a later worker is not stopped at once.
		/// </summary>
		private bool isDisconnectCalled;
		/// <summary>
		/// A null value means not connected. Connect, both send methods and Disconnect all check
		/// this field first.
		/// </summary>
		private ServerCommHandler scmHandler = null;
		private bool connected = false;
		private Queue messages;
		private Thread thrdMessageHandler = null;
		private bool continueRunning = false;
		/// <summary>
		/// Once set, a ManualResetEvent stays signaled. That is why Disconnect closes it and puts a
		/// fresh unset event in its place.
		/// </summary>
		private ManualResetEvent shutdownClient = null;

		private TcpChannel chan = null;
		private BinaryServerFormatterSinkProvider serverProv = null;
		private BinaryClientFormatterSinkProvider clientProv = null;

		private SCMClient()
		{
			messages = new Queue();
			this.isDisconnectCalled = continueRunning = false;
			shutdownClient = new ManualResetEvent(false);
		}

		public static SCMClient Instance
		{
			get
			{
				return instance;
			}
		}

		public bool IsConnected
		{
			get { return connected; }
		}

		private NotificationDelegate serverEventHandler = null;
		public event NotificationDelegate ServerEvent
		{
			// Synchronized on an instance accessor locks this object, the same lock Connect and
			// Disconnect take. Subscribing therefore waits while either of them runs.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			add
			{
				serverEventHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			remove
			{
				serverEventHandler -= value;
			}
		}
		
		private struct MessageReference
		{
			public SCMMessageCode MessageCode;
			public object MessageValue;

			public MessageReference(SCMMessageCode msgCode, object msgValue)
			{
				this.MessageCode = msgCode;
				this.MessageValue = msgValue;
			}
		};

		private void checkForNewMessages()
		{
			try
			{
				// WaitOne returns false after each 250 ms timeout, and true once Disconnect sets
				// the event. Only one message is sent per pass, so 8 queued messages take about 2
				// seconds.
				while(shutdownClient.WaitOne(250, false) == false)
				{
					try
					{
						if(isDisconnectCalled == true)
						{
							break;
						}

						//v1.0.2 -- Implemented Queue mechanism for managing multiple messages.
						if(messages != null && messages.Count > 0)
						{
							try
							{
								MessageReference msgRef;
								lock(messages)
								{
									msgRef = (MessageReference) messages.Dequeue();
								}
								// The message is already dequeued at this point. If the send
								// throws, it is logged and not retried.
								scmHandler.SendMessage(msgRef.MessageCode, msgRef.MessageValue);
							}
							catch(Exception exc)
							{
								// If any exception occurs show it.
								GUIContext.AppBugsHandler.Log(exc, "CyreZo");
							}
						}
					}
					catch(Exception exc)
					{
						// If any exception occurs show it.
						GUIContext.AppBugsHandler.Log(exc, "CyreZo");
					}
				}
			}
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
		}

		// Called from ServerCommHandler
		internal void OnServerEventOccurred(SCMMessageCode intRequestCode, object objValue)
		{
			try
			{
				GUIContext.AppBugsHandler.TraceMessage("Message received from SCM. Code: " + intRequestCode.ToString());
                // BeginInvoke runs each subscriber on the thread pool, so the remote callback
                // returns without waiting for GUI code. Subscriber results and exceptions never
                // come back here.
                if(serverEventHandler != null)
                    foreach(NotificationDelegate handler in serverEventHandler.GetInvocationList())
                        handler.BeginInvoke(intRequestCode, objValue, null, null);
            }
			catch(Exception exc)
			{
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
		}

		public bool Connect()
		{
			bool retValue = false;

			if(scmHandler == null)
			{
				Monitor.Enter(this);
				try
				{
					serverProv = new BinaryServerFormatterSinkProvider();
					serverProv.TypeFilterLevel = 
						System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;

					clientProv = new BinaryClientFormatterSinkProvider();

					System.Collections.IDictionary props = new System.Collections.Hashtable();
					props["typeFilterLevel"] = "Low";
					// Port 0 makes the system pick a free port for the callback listener.
					props["port"] = 0;
					// the service calls back from this machine: listen on loopback only, under the name that reaches it
					props["bindTo"] = "127.0.0.1";
					props["machineName"] = "localhost";
					props["useIpAddress"] = false;
					// The channel survives between calls. Disconnect unregisters it and nulls it,
					// so the next Connect builds a new one.
					if(chan == null)
					{
						chan = new TcpChannel(props, clientProv, serverProv);
						ChannelServices.RegisterChannel(chan);
					}

					// GetObject only builds a proxy. If the server is absent, the first remote
					// call, RegisterClient, throws. The catch then returns false with scmHandler
					// still null.
					ServerCommHandler newHandler = (ServerCommHandler)
						Activator.GetObject(typeof(ServerCommHandler), "tcp://localhost:20000/SCMServer");
					// The server calls OnServerEventOccurred back through the channel registered
					// above.
					newHandler.RegisterClient(new ServerCommHandler(new NotificationDelegate(OnServerEventOccurred)));
					scmHandler = newHandler;
					
					retValue = true;
					connected = true;
					// Disconnect nulls the worker, so each successful Connect after it starts a
					// new one with an empty queue.
					if(thrdMessageHandler == null)
					{
						lock(messages)
						{
							messages.Clear();
						}

						thrdMessageHandler = new Thread(new ThreadStart(checkForNewMessages));
						thrdMessageHandler.IsBackground = true;
						continueRunning = true;
						thrdMessageHandler.Start();
					}
				}
				catch(Exception exc)
				{
					// If any exception occurs show it.
					GUIContext.AppBugsHandler.Log(exc, "CyreZo");
				}
				finally
				{
					Monitor.Exit(this);
				}
			}

			return retValue;
		}

		public void Disconnect()
		{
			if(scmHandler != null)
			{	
				try
				{
					// Critical Section ------ start
					Monitor.Enter(this);
					continueRunning = false;
					connected = false;

					//v1.0.2 -- Clear message queue
					lock(messages)
					{
						messages.Clear();
					}
					isDisconnectCalled = true;
					try
					{
						// The worker is joined only if it was ever started.
						if((thrdMessageHandler.ThreadState & ThreadState.Unstarted) != ThreadState.Unstarted)
						{
							shutdownClient.Set();
							// The worker gets up to 5 seconds to notice the event, which it checks
							// every 250 ms. After that it is aborted.
							if(!thrdMessageHandler.Join(5000))
							{
								GUIContext.AppBugsHandler.Log(LogInfoLevel.LogTraceInfo, "Aborting Thread", "CyreZo");
								thrdMessageHandler.Abort();
								thrdMessageHandler.Join(5000);
							}
							else
								GUIContext.AppBugsHandler.Log(LogInfoLevel.LogTraceInfo, "Thread terminated normally", "CyreZo");
						}
					}
					catch(Exception exc)
					{
						GUIContext.AppBugsHandler.Log(exc, "CyreZo");
					}
					finally
					{
						thrdMessageHandler = null;
					}

					if(shutdownClient != null)
						shutdownClient.Close();
					shutdownClient = new ManualResetEvent(false);
					isDisconnectCalled = false;
					if(chan != null)
					{
						ChannelServices.UnregisterChannel(chan);
						chan = null;
					}
					scmHandler = null;
				}
				catch(Exception exc)
				{
					// If any exception occurs show it.
					GUIContext.AppBugsHandler.Log(exc, "CyreZo");
				}
				finally
				{
					// Critical Section ------ end
					Monitor.Exit(this);
				}
			}
		}

		public void SendMessageToSCM(SCMMessageCode intCodeValue, object objValue)
		{
			// While not connected, messages are dropped without any log entry. "Message sent."
			// below only means the message was queued.
			if(scmHandler != null)
			{
				try
				{
					GUIContext.AppBugsHandler.TraceMessage("Sending message to SCM. Code: " + intCodeValue.ToString());
					lock(messages)
					{
						messages.Enqueue(new MessageReference(intCodeValue, objValue));
					}
					GUIContext.AppBugsHandler.TraceMessage("Message sent.");
				}
				catch(Exception exc)
				{
					// If any exception occurs show it.
					GUIContext.AppBugsHandler.Log(exc, "CyreZo");
				}
				finally
				{
				}
			}
		}

		/// <summary>
		/// A null return covers three cases: not connected, a failed call, or a genuine null reply.
		/// </summary>
		public object SendSyncMessageToSCM(SCMMessageCode intCodeValue, object objValue)
		{
			object objReceivedFromSCM = null;

			if(scmHandler != null)
			{
				try
				{
					GUIContext.AppBugsHandler.TraceMessage("Sending sync message to SCM. Code: " + intCodeValue.ToString());
					objReceivedFromSCM = scmHandler.SendSyncMessage(intCodeValue, objValue);
				}
				catch(Exception exc)
				{
					// If any exception occurs show it.
					GUIContext.AppBugsHandler.Log(exc, "CyreZo");
				}
				finally
				{
				}
			}

			return objReceivedFromSCM;
		}
	}
}
