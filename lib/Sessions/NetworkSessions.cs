// Connection sessions: per network type the log of its sessions (GUISessionLogsData), kept in Sessions.zbn
// beside the program with the BinaryFormatter; and the records sent to the ZMSCM service at the beginning
// (SessionBeginData) and end (SessionEndData) of a session.
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;

namespace CyreZo
{
	/// <summary>Profile data of a session as kept in the log.</summary>
	[Serializable]
	public class GUISessionProfile
	{
		public string Domain = "";
		public string Phone = "";
		public string Network = "";
	}

	/// <summary>Profile data of a session as sent to the service.</summary>
	[Serializable]
	public class SessionProfile
	{
		public string Domain = "";
		public string Phone = "";
		public string Network = "";
	}

	/// <summary>One connection session (or a month's total in CurrentMonth / PreviousMonth).</summary>
	[Serializable]
	public class GUISessionLog
	{
		public DateTime BeganOn;
		public DateTime EndOn;
		public string HomeNetwork = "";
		public bool IsRoaming;
		public bool IsUMTS;
		public GUISessionProfile Profile;
		/// <summary>Id given by the service to the session begin record (0: not sent yet).</summary>
		public int SessionId;
		/// <summary>The end of the session has been sent to the service.</summary>
		public bool Logged;
		public bool UserDisconnected;
		public ArrayList LaunchedApps = new ArrayList();
		public bool InitVolLogged;
		public long InitVolumeRecd;
		public long InitVolumeSent;
		public long VolumeRecd;
		public long VolumeSent;

		public GUISessionLog()
		{
			BeganOn = EndOn = DateTime.Now;
		}

		/// <summary>Starts the log afresh (used for the monthly totals).</summary>
		public void Reset()
		{
			BeganOn = EndOn = DateTime.Now;
			VolumeRecd = VolumeSent = InitVolumeRecd = InitVolumeSent = 0;
			InitVolLogged = false;
			LaunchedApps.Clear();
		}
	}

	/// <summary>Sessions of one network type keyed by a growing number; LastKey is the current session.</summary>
	[Serializable]
	public class GUISessionLogs
	{
		private SortedList m_slSessions = new SortedList();
		private int m_intLastKey;

		public GUISessionLog this[int intKey]
		{
			get { return (GUISessionLog)m_slSessions[intKey]; }
			set { m_slSessions[intKey] = value; }
		}

		public void Add(int intKey, GUISessionLog objLog)
		{
			m_slSessions.Add(intKey, objLog);
			if (intKey > m_intLastKey)
				m_intLastKey = intKey;
		}

		public void Remove(int intKey)
		{
			m_slSessions.Remove(intKey);
			RefreshLastKey();
		}

		/// <summary>Key of the most recent session (0: none).</summary>
		public int LastKey
		{
			get { return m_intLastKey; }
		}

		/// <summary>Key for a new session.</summary>
		public int NewKey
		{
			get { return m_intLastKey + 1; }
		}

		public int Count
		{
			get { return m_slSessions.Count; }
		}

		public ICollection Keys
		{
			get { return m_slSessions.Keys; }
		}

		public void RefreshLastKey()
		{
			m_intLastKey = m_slSessions.Count == 0 ? 0 : (int)m_slSessions.GetKey(m_slSessions.Count - 1);
		}
	}

	/// <summary>Session log of one network type.</summary>
	[Serializable]
	public class GUISessionLogsData
	{
		public NetworkType TypeOfNetwork;
		/// <summary>Unit of the traffic volumes ("Bytes" / "Packets").</summary>
		public string VolumeUnit = "Bytes";
		public GUISessionLogs Sessions = new GUISessionLogs();
		public GUISessionLog CurrentMonth;
		public GUISessionLog PreviousMonth;
	}

	/// <summary>Session logs indexed by network type; LoadSessions / SaveSessions read and write Sessions.zbn.</summary>
	[Serializable]
	public class NetworkSessions
	{
		private Hashtable m_htSessions = new Hashtable();

		/// <summary>Log of a network type, null if there is none.</summary>
		public GUISessionLogsData this[NetworkType enNetwork]
		{
			get { return (GUISessionLogsData)m_htSessions[enNetwork]; }
			set { m_htSessions[enNetwork] = value; }
		}

		public void Add(NetworkType enNetwork, GUISessionLogsData objData)
		{
			m_htSessions.Add(enNetwork, objData);
		}

		public bool Contains(NetworkType enNetwork)
		{
			return m_htSessions.ContainsKey(enNetwork);
		}

		public void Remove(NetworkType enNetwork)
		{
			m_htSessions.Remove(enNetwork);
		}

		public int Count
		{
			get { return m_htSessions.Count; }
		}

		public ICollection Keys
		{
			get { return m_htSessions.Keys; }
		}

		public void Clear()
		{
			m_htSessions.Clear();
		}

		/// <summary>Reads the sessions file (encrypted with key/IV when blnEncrypted).</summary>
		public static NetworkSessions LoadSessions(string strFile, bool blnEncrypted, byte[] arrKey, byte[] arrIV)
		{
			using (FileStream fs = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				if (!blnEncrypted)
					return (NetworkSessions)new BinaryFormatter().Deserialize(fs);
				using (SymmetricAlgorithm alg = Rijndael.Create())
				using (CryptoStream cs = new CryptoStream(fs, alg.CreateDecryptor(arrKey, arrIV), CryptoStreamMode.Read))
					return (NetworkSessions)new BinaryFormatter().Deserialize(cs);
			}
		}

		/// <summary>Writes the sessions file (encrypted with key/IV when blnEncrypted).</summary>
		public static void SaveSessions(NetworkSessions objSessions, string strFile, bool blnEncrypted, byte[] arrKey, byte[] arrIV)
		{
			lock (objSessions)
			{
				using (FileStream fs = new FileStream(strFile, FileMode.Create, FileAccess.Write, FileShare.None))
				{
					if (!blnEncrypted)
					{
						new BinaryFormatter().Serialize(fs, objSessions);
						return;
					}
					using (SymmetricAlgorithm alg = Rijndael.Create())
					using (CryptoStream cs = new CryptoStream(fs, alg.CreateEncryptor(arrKey, arrIV), CryptoStreamMode.Write))
						new BinaryFormatter().Serialize(cs, objSessions);
				}
			}
		}
	}

	/// <summary>Beginning of a session, sent to the ZMSCM service (LogSessionBeginning).</summary>
	[Serializable]
	public class SessionBeginData
	{
		public string AlternateKey = "";
		public int ActivationId;
		public string HomeNetwork = "";
		public NetworkType TypeOfNetwork;
		public SessionProfile Profile;
		public DateTime SessionBeganOn;
		public string VolumeUnit = "";
		public bool IsRoaming;
	}

	/// <summary>End of a session, sent to the ZMSCM service (LogSessionEnd).</summary>
	[Serializable]
	public class SessionEndData
	{
		public int SessionId;
		public DateTime SessionEndedOn;
		public int VolumeReceived;
		public int VolumeSent;
		public string[] UsedApplications = new string[0];
	}
}
