// The product's critical data (CriticalData.xml beside the program): edition, OEM flag, language, skin,
// product key, activation, dial-up account credentials, VPN settings and server (activation) details.
// The passwords are kept in the file encrypted for the user who saves them (DPAPI); see Protect.
// Activated is false unless the activation sets it: every shipped file and the default leave it false.
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace CyreZo
{
	public enum ZMEdition
	{
		STANDARD,
		PROFESSIONAL,
		STARTER,
		Lite,
		Melsatia_Lite,
		OEM,
		Consumer,
		Enterprise,
		Trial,
		Free,
		FREEMIUM,
		Standalone,
		VERSION6,
		Edition2,
		LumberTemplate,
		VALDAVIO,
		WMSERIAL
	}

	/// <summary>OEM variant of the product (None: the plain product).</summary>
	public enum OEMCard
	{
		None,
		AirCard8801,
		DORBEREL,
		DradeZa,
		EmbeddedSE,
		GARVAVEL,
		HP,
		Intel,
		KrquavilorXE0900,
		NETSURFER_V1,
		Novatel,
		SIERRA,
		STATUSPLUGIN,
		SURFMOBILE,
		TELVONOR,
		VALDAVIO,
		ZENLERA
	}

	/// <summary>Dial-up account credentials of one provider ("HOME", "NETWORK AGGREGATOR", "IPASS", ...).</summary>
	[Serializable]
	public class ProviderCollection
	{
		private string m_strProvider = "";
		private string m_strDialUserId = "";
		private string m_strDialPassword = "";
		private string m_strDialDomain = "";

		[XmlAttribute]
		public string Provider { get { return m_strProvider; } set { m_strProvider = value == null ? "" : value; } }
		public string DialUserId { get { return m_strDialUserId; } set { m_strDialUserId = value == null ? "" : value; } }
		[XmlIgnore]
		public string DialPassword { get { return m_strDialPassword; } set { m_strDialPassword = value == null ? "" : value; } }
		/// <summary>DialPassword as the file keeps it (CriticalData.Protect).</summary>
		[XmlElement("DialPassword")]
		public string StoredDialPassword { get { return CriticalData.Protect(m_strDialPassword); } set { DialPassword = CriticalData.Unprotect(value); } }
		public string DialDomain { get { return m_strDialDomain; } set { m_strDialDomain = value == null ? "" : value; } }
	}

	/// <summary>Dial-up accounts indexed by provider name (case-insensitive).</summary>
	[Serializable]
	public class DialAccountsData
	{
		private ArrayList m_arrAccounts = new ArrayList();

		public bool Contains(string strProvider)
		{
			return find(strProvider) != null;
		}

		[XmlIgnore]
		public ProviderCollection this[string strProvider]
		{
			get { return find(strProvider); }
			set
			{
				Remove(strProvider);
				Add(strProvider, value);
			}
		}

		public void Add(string strProvider, ProviderCollection objAccount)
		{
			if (objAccount == null)
				return;
			objAccount.Provider = strProvider;
			lock (m_arrAccounts)
			{
				ProviderCollection objOld = find(strProvider);
				if (objOld != null)
					m_arrAccounts.Remove(objOld);
				m_arrAccounts.Add(objAccount);
			}
		}

		public void Remove(string strProvider)
		{
			lock (m_arrAccounts)
			{
				ProviderCollection objOld = find(strProvider);
				if (objOld != null)
					m_arrAccounts.Remove(objOld);
			}
		}

		[XmlIgnore]
		public int Count { get { return m_arrAccounts.Count; } }

		/// <summary>The accounts, as stored in the file.</summary>
		[XmlElement("Account")]
		public ProviderCollection[] Accounts
		{
			get { lock (m_arrAccounts) return (ProviderCollection[])m_arrAccounts.ToArray(typeof(ProviderCollection)); }
			set
			{
				lock (m_arrAccounts)
				{
					m_arrAccounts.Clear();
					if (value != null)
						m_arrAccounts.AddRange(value);
				}
			}
		}

		private ProviderCollection find(string strProvider)
		{
			if (strProvider == null)
				return null;
			lock (m_arrAccounts)
				foreach (ProviderCollection objAccount in m_arrAccounts)
					if (string.Compare(objAccount.Provider, strProvider, true) == 0)
						return objAccount;
			return null;
		}
	}

	[Serializable]
	public class CriticalData
	{
		/// <summary>Details of the current connection kept by the main window.</summary>
		public struct ConnectionDetail
		{
			public NetworkType typeOfNetwork;
		}

		/// <summary>VPN settings: default tunnel, RAS VPN adapter account, custom VPN program.</summary>
		[Serializable]
		public class VPNDetail
		{
			private VPNConnectionType m_enDefaultVPN = VPNConnectionType.VPNADAPTER;
			private string m_strVPNUserName = "";
			private string m_strVPNPwd = "";
			private string m_strVPNAddress = "";
			private string m_strDomainName = "";
			private string m_strCustomVPNExe = "";

			public VPNConnectionType DefaultVPN { get { return m_enDefaultVPN; } set { m_enDefaultVPN = value; } }
			public string VPNUserName { get { return m_strVPNUserName; } set { m_strVPNUserName = value == null ? "" : value; } }
			[XmlIgnore]
			public string VPNPwd { get { return m_strVPNPwd; } set { m_strVPNPwd = value == null ? "" : value; } }
			/// <summary>VPNPwd as the file keeps it (CriticalData.Protect).</summary>
			[XmlElement("VPNPwd")]
			public string StoredVPNPwd { get { return CriticalData.Protect(m_strVPNPwd); } set { VPNPwd = CriticalData.Unprotect(value); } }
			public string VPNAddress { get { return m_strVPNAddress; } set { m_strVPNAddress = value == null ? "" : value; } }
			public string DomainName { get { return m_strDomainName; } set { m_strDomainName = value == null ? "" : value; } }
			public string CustomVPNExe { get { return m_strCustomVPNExe; } set { m_strCustomVPNExe = value == null ? "" : value; } }
		}

		/// <summary>What the activation server gave back (0: not activated on the server).</summary>
		[Serializable]
		public class ServerDetail
		{
			private int m_intActivationId;

			public int ActivationId { get { return m_intActivationId; } set { m_intActivationId = value; } }
		}

		private ZMEdition m_enEdition = ZMEdition.PROFESSIONAL;
		private OEMCard m_enOEMFlag = OEMCard.None;
		private string m_strGUILanguage = "en-US";
		private string m_strSkinName = "Default";
		private string m_strProductKey = "";
		private string m_strUserEmail = "";
		private bool m_blnActivated;
		private int m_intUsageTicks;
		private DialAccountsData m_objDialAccountCredentials = new DialAccountsData();
		private VPNDetail m_objVPNDetails = new VPNDetail();
		private ServerDetail m_objServerDetails = new ServerDetail();

		public ZMEdition Edition { get { return m_enEdition; } set { m_enEdition = value; } }
		public OEMCard OEMFlag { get { return m_enOEMFlag; } set { m_enOEMFlag = value; } }
		/// <summary>Culture name of the GUI language ("en-US").</summary>
		public string GUILanguage { get { return m_strGUILanguage; } set { m_strGUILanguage = value == null || value.Length == 0 ? "en-US" : value; } }
		/// <summary>Folder name of the skin under Skins/.</summary>
		public string SkinName { get { return m_strSkinName; } set { m_strSkinName = value == null || value.Length == 0 ? "Default" : value; } }
		public string ProductKey { get { return m_strProductKey; } set { m_strProductKey = value == null ? "" : value; } }
		public string UserEmail { get { return m_strUserEmail; } set { m_strUserEmail = value == null ? "" : value; } }
		/// <summary>Whether the product has been activated; the activation check runs while false.</summary>
		public bool Activated { get { return m_blnActivated; } set { m_blnActivated = value; } }
		/// <summary>Usage timer ticks counted while not activated.</summary>
		public int UsageTicks { get { return m_intUsageTicks; } set { m_intUsageTicks = value; } }
		public DialAccountsData DialAccountCredentials { get { return m_objDialAccountCredentials; } set { m_objDialAccountCredentials = value; } }
		public VPNDetail VPNDetails { get { return m_objVPNDetails; } set { m_objVPNDetails = value; } }
		public ServerDetail ServerDetails { get { return m_objServerDetails; } set { m_objServerDetails = value; } }

		/// <summary>A password as the file keeps it: encrypted for the current user (DPAPI), in base64; "" stays "".</summary>
		internal static string Protect(string strPassword)
		{
			if (strPassword == null || strPassword.Length == 0)
				return "";
			return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(strPassword), null, DataProtectionScope.CurrentUser));
		}

		/// <summary>A password read from the file. One kept in clear (a file written before the passwords were
		/// encrypted, or a VPN password written by hand) is taken as it is, and encrypted when the file is saved.</summary>
		internal static string Unprotect(string strStored)
		{
			if (strStored == null || strStored.Length == 0)
				return "";
			try
			{
				return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(strStored), null, DataProtectionScope.CurrentUser));
			}
			catch (FormatException)
			{
				return strStored;
			}
			catch (CryptographicException)
			{
				return strStored;
			}
		}
	}
}
