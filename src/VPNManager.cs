/*
 * Manages one VPN link in a mode chosen at construction. VPNADAPTER dials a VPN entry through
 * VPNConnection using credentials from AppDataHandler or from a RasConnData. Any other type except
 * NONE, which Connect ignores, launches a configured executable and treats the process lifetime as
 * the connection. Connect, Disconnect and AbortConnect update IsConnected and report results
 * through VPNStateChanged as NetworkType.VPN with a numeric code and a message. Dial-up state
 * changes and the process exit are forwarded the same way. Failures are caught, logged and
 * reported as codes, not thrown.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace CyreZo
{
	/// <summary>
	/// VPN connection logic
	/// </summary>

	public class VPNManager
	{
		#region Class Constructor
		/// <summary>
		/// Entry settings fixed in the constructor: strategy 0, NoEncryption on, every listed
		/// authentication protocol off, and logon credentials used.
		/// </summary>
		private VPNEntry objVPNParameter=new VPNEntry();

		/// <summary>
		/// The dial-up connection object is created and hooked to VPNConnectionStateChanged for
		/// every type. Stored credentials are read only for VPNADAPTER, and the parameterless
		/// Connect relies on them in that mode.
		/// </summary>
		public VPNManager(VPNConnectionType objVPNConnectionType)
		{			
			m_blnConActInProgress=m_blnConnected=false;
			m_objBugHandler = BugsHandler.Instance;
			m_objVPN = objVPNConnectionType;
			objAppHandler=AppDataHandler.Instance;			
		
			objVPNParameter.VPNStrategy=0;
			objVPNParameter.NoEncryption=true;
			objVPNParameter.CHAP=false;
			objVPNParameter.MSCHAP=false;
			objVPNParameter.MSCHAPV2=false;
			objVPNParameter.OlderMSCHAP=false;
			objVPNParameter.PAP=false;
			objVPNParameter.SPAP=false;
			objVPNParameter.UseLogonCredential=true;

			m_objRASCon = new VPNConnection("Melsatia VPNDialup",objVPNParameter);			
			m_objRASCon.ConnectionStateChanged+= new DialupConStateChangedDelegate(VPNConnectionStateChanged);
			m_objBugHandler.Log(LogInfoLevel.LogTraceInfo,"Instance Created", "CyreZo");
			if(objVPNConnectionType==VPNConnectionType.VPNADAPTER)
			{
				strUserName=objAppHandler.CriticalDetails.VPNDetails.VPNUserName;
				strPassword= objAppHandler.CriticalDetails.VPNDetails.VPNPwd;
				strPhoneNumber= objAppHandler.CriticalDetails.VPNDetails.VPNAddress;
				strDomainName= objAppHandler.CriticalDetails.VPNDetails.DomainName;
			}
		}
		#endregion
		#region Private Functions
		/// <summary>
		/// Raises VPNStateChanged tagged NetworkType.VPN. With no subscribers the report is
		/// dropped.
		/// </summary>
		private void onConnectionStateChanged(int code, string message)
		{
			if(stateChangedHandler != null)
				stateChangedHandler(NetworkType.VPN, code, message);
		}
		#endregion
		#region Public Functions
		/// <summary>
		/// Adapter mode hangs up the dial-up connection; other modes kill the launched process and
		/// then detach its exit handler. If no process was ever started, the call throws and the
		/// catch reports code 10205.
		/// </summary>
		public void Disconnect()
		{
			try
			{
				if(m_objVPN==VPNConnectionType.VPNADAPTER)
				{
					m_objBugHandler.Log(LogInfoLevel.LogTraceInfo,"Trying to disconnect","CyreZo");
					m_objRASCon.Disconnect(true);
					m_blnConnected=false;
					onConnectionStateChanged(10204, "VPN Disconnected.");
				}
				else
				{
					m_objNewProcess.Kill();
					m_blnConnected=false;
					onConnectionStateChanged(10204, "VPN Disconnected.");
					m_objNewProcess.Exited -=new EventHandler(m_objNewProcess_Exited);
				}
			}
			catch(Exception ex)
			{
				m_blnConnected=false;
				onConnectionStateChanged(10205, "VPN disconnection error occurred.");
				GUIContext.AppBugsHandler.Log(ex,false);
			}
		}
		public void DisposeConnection()
		{
			if(m_objRASCon != null)
				m_objRASCon.Dispose();
		}
		/// <summary>
		/// Uses the credentials read in the constructor. In adapter mode, IsConnected is set and
		/// code 10202 reported only after ConnectSync returns without throwing. In process mode
		/// nothing happens when the configured path is blank or no file exists there; otherwise the
		/// same Process object is reused and started again.
		/// </summary>
		public void Connect()
		{
			try
			{
				if(m_objVPN==VPNConnectionType.NONE)
					return;
				if(m_objVPN==VPNConnectionType.VPNADAPTER)
				{
					m_objBugHandler.Log(LogInfoLevel.LogTraceInfo,"setting phonebook entry","CyreZo");
					m_objBugHandler.Log(LogInfoLevel.LogTraceInfo,"Dialing : " + strPhoneNumber,"CyreZo");
					DialupInfo dialUpInfo=new DialupInfo();
					UserSecurityInfo objUserSecurityInfo= new UserSecurityInfo();
					dialUpInfo.Phone = strPhoneNumber;
					dialUpInfo.Domain=strDomainName;
					objUserSecurityInfo.UserName=strUserName;
					objUserSecurityInfo.Password=strPassword;
					m_objRASCon.ConnectSync("ZMVPN",dialUpInfo,objUserSecurityInfo);
					m_blnConnected = true;
					onConnectionStateChanged(10202, "VPN Connected.");
				}
				else
				{
					string str = objAppHandler.CriticalDetails.VPNDetails.CustomVPNExe;
					if(str.Trim().Length>0 && File.Exists(str) == true)
					{
						if(m_objNewProcess == null)
							m_objNewProcess=new Process();
						// EnableRaisingEvents is needed for Exited to fire. The handler is
						// attached after Start and detached when the process exits or on
						// Disconnect.
						m_objNewProcess.EnableRaisingEvents=true;
						m_objNewProcess.StartInfo.FileName=str;
						m_objNewProcess.Start();
						m_objNewProcess.Exited +=new EventHandler(m_objNewProcess_Exited);
						m_blnConnected = true;
						onConnectionStateChanged(10202, "VPN Connected.");
					}
				}
			}
			catch(Exception exc)
			{
				// On failure, a ZMException reports its Code as the message text and any other
				// exception reports its Message, both under code 10203.
				m_blnConnected=false;
				if(exc is ZMException)
					onConnectionStateChanged(10203, ((ZMException)exc).Code.ToString());
				else
					onConnectionStateChanged(10203, exc.Message);
				m_objBugHandler.Log(exc,"CyreZo");
			}
		}
		/// <summary>
		/// Same flow as Connect, but the dial values and the entry name come from data, and in
		/// process mode data.DeviceName is used as the executable path.
		/// </summary>
		public void Connect(RasConnData data)
		{
			try
			{
				if(m_objVPN==VPNConnectionType.NONE)
					return;
				if(m_objVPN==VPNConnectionType.VPNADAPTER)
				{
					m_objBugHandler.Log(LogInfoLevel.LogTraceInfo,"setting phonebook entry","CyreZo");
					m_objBugHandler.Log(LogInfoLevel.LogTraceInfo,"Dialing : " + strPhoneNumber,"CyreZo");
					DialupInfo dialUpInfo=new DialupInfo();
					UserSecurityInfo objUserSecurityInfo= new UserSecurityInfo();
					dialUpInfo.Phone =  data.PhoneNumber;
					dialUpInfo.Domain = data.Domain;		
					objUserSecurityInfo.UserName = data.UserName;
					objUserSecurityInfo.Password = data.Password;		
					m_objRASCon.ConnectSync(data.ConnectionName, dialUpInfo, objUserSecurityInfo);
					m_blnConnected = true;
					onConnectionStateChanged(10202, "VPN Connected.");
				}
				else
				{
					string str = data.DeviceName;
					if(str.Trim().Length>0 && File.Exists(str) == true)
					{
						if(m_objNewProcess == null)
							m_objNewProcess=new Process();
						m_objNewProcess.EnableRaisingEvents=true;
						m_objNewProcess.StartInfo.FileName=str;
						m_objNewProcess.Start();
						m_objNewProcess.Exited +=new EventHandler(m_objNewProcess_Exited);
						m_blnConnected = true;
						onConnectionStateChanged(10202, "VPN Connected.");
					}
				}
			}
			catch(Exception exc)
			{
				m_blnConnected=false;
				if(exc is ZMException)
					onConnectionStateChanged(10203, ((ZMException)exc).Code.ToString());
				else
					onConnectionStateChanged(10203, exc.Message);
				m_objBugHandler.Log(exc, "CyreZo");
			}
		}
	
		/// <summary>
		/// Returns the same fixed text on every call.
		/// </summary>
		public String GetError()
		{
			String str = "VPN Error";
			return str;
		}
		/// <summary>
		/// Cancels a pending dial and reports code 10204; if the abort throws, code 10205 is
		/// reported instead. In either case IsConnected ends false.
		/// </summary>
		public void AbortConnect()
		{
			try
			{
				if(m_objRASCon!=null)
				{
					m_objRASCon.AbortConnect();
					m_blnConnected=false;
					onConnectionStateChanged(10204, "VPN Disconnected.");
				}	
			}
			catch(Exception ex)
			{
				m_objBugHandler.Log(ex,"CyreZo");
				m_blnConnected=false;
				onConnectionStateChanged(10205, "VPN disconnection error occurred.");
			}
			
		}
		#endregion
		#region Connection State
		public event StateChangedDelegate VPNStateChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			add
			{
				stateChangedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			remove
			{
				stateChangedHandler -= value;
			}
		}

		/// <summary>
		/// Set true only after a successful dial or process start, and false on every disconnect,
		/// abort, exit or failure path.
		/// </summary>
		private bool m_blnConnected;
		public bool IsConnected
		{
			get
			{
				return m_blnConnected;
			}			
		}
		private Process m_objNewProcess=null;
		private bool m_blnConActInProgress;
		private AppDataHandler objAppHandler = null;
		private StateChangedDelegate stateChangedHandler = null;
		private BugsHandler m_objBugHandler = null;
		private string strPhoneNumber = null;
		private string strPassword = null;
		private string strUserName = null;
		private string strDomainName = null;
		private VPNConnectionType m_objVPN;
		private VPNConnection m_objRASCon = null;
		/// <summary>
		/// Callback from the dial-up layer. Only Connected and Disconnected are forwarded, with the
		/// same codes that Connect and Disconnect use; all other states are only traced.
		/// </summary>
		private void VPNConnectionStateChanged(DialupConnectionState objDialUpState, uint intNumber)
		{
			GUIContext.AppBugsHandler.TraceMessage("VPN State: " + objDialUpState.ToString());
			if(objDialUpState==DialupConnectionState.Connected)
				onConnectionStateChanged(10202, "VPN Connected.");
			else if(objDialUpState==DialupConnectionState.Disconnected)
				onConnectionStateChanged(10204, "VPN disconnected.");
		}
		#endregion
		/// <summary>
		/// Runs when the launched executable exits. It clears IsConnected, reports code 10204 and
		/// detaches itself so a later Connect can attach it again.
		/// </summary>
		private void m_objNewProcess_Exited(object sender, EventArgs e)
		{
			m_blnConnected=false;
			onConnectionStateChanged(10204, "VPN Disconnected.");
			m_objNewProcess.Exited -=new EventHandler(m_objNewProcess_Exited);
		}
	}
}
