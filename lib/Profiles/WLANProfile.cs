// The WLAN profile: general (SSID, mode), security (authentication, encryption, 802.1x method and its
// details) and WEP key information. The 802.1x details are one of the WLANAuthentication* classes.
using System;
using System.Xml.Serialization;

namespace CyreZo
{
	[Serializable]
	public class WLANGeneralInfo
	{
		/// <summary>
		/// Starts as "" and the SSID setter turns null into "", so validate can call Trim on it
		/// directly.
		/// </summary>
		private string m_strSSID = "";
		/// <summary>
		/// A new profile starts in infrastructure mode.
		/// </summary>
		private WLANOpMode m_enOperatingMode = WLANOpMode.Infrastructure;
		private bool m_blnOpenLandingPage;
		/// <summary>
		/// Created with the object, so a new profile already has TCP/IP settings. The setter stores
		/// whatever it is given.
		/// </summary>
		private TCPIPInfo m_objTCPIPInformation = new TCPIPInfo();

		/// <summary>
		/// Null maps to "", so this property only returns null if it is never set. The other string
		/// setters in this file follow the same rule.
		/// </summary>
		public string SSID { get { return m_strSSID; } set { m_strSSID = value == null ? "" : value; } }
		public WLANOpMode OperatingMode { get { return m_enOperatingMode; } set { m_enOperatingMode = value; } }
		public bool OpenLandingPage { get { return m_blnOpenLandingPage; } set { m_blnOpenLandingPage = value; } }
		public TCPIPInfo TCPIPInformation { get { return m_objTCPIPInformation; } set { m_objTCPIPInformation = value; } }
	}

	/// <summary>Pre-shared key of WPA / WPA2.</summary>
	[Serializable]
	public class WLANWPASecurityInfo
	{
		private string m_strKeyValue = "";
		/// <summary>
		/// New keys start as a passphrase.
		/// </summary>
		private WLANKeyType m_enTypeOfKey = WLANKeyType.passphrase;

		public string KeyValue { get { return m_strKeyValue; } set { m_strKeyValue = value == null ? "" : value; } }
		public WLANKeyType TypeOfKey { get { return m_enTypeOfKey; } set { m_enTypeOfKey = value; } }
	}

	[Serializable]
	public class WLANSecurityInfo
	{
		/// <summary>
		/// The defaults (open authentication, encryption disabled, 802.1x off, AuthenticationType
		/// None) pass validate's security checks unchanged. Is8021xEnabled is false, so
		/// AuthTypeRequired is skipped, and open authentication skips the WPA key check.
		/// </summary>
		private WLANAuthMode m_enNetworkAuthentication = WLANAuthMode.open;
		private WLANDataEncr m_enDataEncryption = WLANDataEncr.disabled;
		/// <summary>
		/// When true, validate requires AuthenticationType to be something other than None.
		/// </summary>
		private bool m_blnIs8021xEnabled;
		private WLANAuthType m_enAuthenticationType = WLANAuthType.None;
		/// <summary>
		/// Has no initializer, so it stays null until a method object is assigned. For
		/// XmlSerializer to write it, its runtime type must be one of the XmlInclude types listed
		/// on WLANAuthenticationBase.
		/// </summary>
		private WLANAuthenticationBase m_objAuthenticationDetails;
		private bool m_blnCiscoExtensionsEnabled;
		private bool m_blnCiscoMixedCells;
		private bool m_blnCiscoRadioSupport;
		/// <summary>
		/// Created eagerly, so WPASecurityInformation is non-null on a new profile.
		/// </summary>
		private WLANWPASecurityInfo m_objWPASecurityInformation = new WLANWPASecurityInfo();

		public WLANAuthMode NetworkAuthentication { get { return m_enNetworkAuthentication; } set { m_enNetworkAuthentication = value; } }
		public WLANDataEncr DataEncryption { get { return m_enDataEncryption; } set { m_enDataEncryption = value; } }
		public bool Is8021xEnabled { get { return m_blnIs8021xEnabled; } set { m_blnIs8021xEnabled = value; } }
		public WLANAuthType AuthenticationType { get { return m_enAuthenticationType; } set { m_enAuthenticationType = value; } }
		/// <summary>Details of the 802.1x method (null when 802.1x is off).</summary>
		public WLANAuthenticationBase AuthenticationDetails { get { return m_objAuthenticationDetails; } set { m_objAuthenticationDetails = value; } }
		public bool CiscoExtensionsEnabled { get { return m_blnCiscoExtensionsEnabled; } set { m_blnCiscoExtensionsEnabled = value; } }
		public bool CiscoMixedCells { get { return m_blnCiscoMixedCells; } set { m_blnCiscoMixedCells = value; } }
		public bool CiscoRadioSupport { get { return m_blnCiscoRadioSupport; } set { m_blnCiscoRadioSupport = value; } }
		public WLANWPASecurityInfo WPASecurityInformation { get { return m_objWPASecurityInformation; } set { m_objWPASecurityInformation = value; } }
	}

	/// <summary>WEP key of the profile.</summary>
	[Serializable]
	public class WLANEncryptionInfo
	{
		/// <summary>
		/// This WEP key text is the value validate checks for length when the profile uses WPA with
		/// encryption and without 802.1x.
		/// </summary>
		private string m_strKey = "";
		/// <summary>
		/// The defaults are key index 1, the 64-bit size and passphrase form.
		/// </summary>
		private WLANKeyIndex m_enKeyIndex = WLANKeyIndex.index1;
		private WLANKeySize m_enKeySize = WLANKeySize.wepKeySize_64;
		private WLANKeyType m_enKeyType = WLANKeyType.passphrase;

		public string Key { get { return m_strKey; } set { m_strKey = value == null ? "" : value; } }
		public WLANKeyIndex KeyIndex { get { return m_enKeyIndex; } set { m_enKeyIndex = value; } }
		public WLANKeySize KeySize { get { return m_enKeySize; } set { m_enKeySize = value; } }
		public WLANKeyType KeyType { get { return m_enKeyType; } set { m_enKeyType = value; } }
	}

	/// <summary>Base of the 802.1x method details.</summary>
	[Serializable]
	[XmlInclude(typeof(WLANAuthenticationTLS)), XmlInclude(typeof(WLANAuthenticationTTLS)), XmlInclude(typeof(WLANAuthenticationPEAP)),
	 XmlInclude(typeof(WLANAuthenticationLEAP)), XmlInclude(typeof(WLANAuthenticationMD5)), XmlInclude(typeof(WLANAuthenticationEAPSIM)),
	 XmlInclude(typeof(WLANAuthenticationEAPFAST))]
	public abstract class WLANAuthenticationBase
	{
		/// <summary>
		/// Every 802.1x method inherits these defaults: credentials are prompted for and the
		/// password is not.
		/// </summary>
		private Dot1XCredMode m_enCredentialsMode = Dot1XCredMode.Prompt;
		private Dot1XPasswdMode m_enPasswordMode = Dot1XPasswdMode.dontPrompt;

		public Dot1XCredMode CredentialsMode { get { return m_enCredentialsMode; } set { m_enCredentialsMode = value; } }
		public Dot1XPasswdMode PasswordMode { get { return m_enPasswordMode; } set { m_enPasswordMode = value; } }
	}

	/// <summary>EAP-TLS: client certificate (thumbprint as ushort[]), CA certificate, server name.</summary>
	[Serializable]
	public class WLANAuthenticationTLS : WLANAuthenticationBase
	{
		private UserSecurityInfo m_objUserCredentials = new UserSecurityInfo();
		/// <summary>
		/// The certificate is held as ushort[] next to its own length field. Nothing here derives
		/// one from the other, so set the array and its length together.
		/// </summary>
		private ushort[] m_arrClientCertificate;
		private int m_intClientCertificateLength;
		/// <summary>
		/// Follows the same array-plus-length pairing as the client certificate.
		/// </summary>
		private ushort[] m_arrCACertificate;
		private int m_intCACertificateLength;
		private bool m_blnIntermediateCertsAllowed;
		private bool m_blnSubDomainAllowed;
		private string m_strDot1xServerName = "";
		/// <summary>
		/// Certificates are looked up in the user store unless this is changed.
		/// </summary>
		private CertificateSystemStore m_enCertificateStore = CertificateSystemStore.UserStore;

		public UserSecurityInfo UserCredentials { get { return m_objUserCredentials; } set { m_objUserCredentials = value; } }
		public ushort[] ClientCertificate { get { return m_arrClientCertificate; } set { m_arrClientCertificate = value; } }
		public int ClientCertificateLength { get { return m_intClientCertificateLength; } set { m_intClientCertificateLength = value; } }
		public ushort[] CACertificate { get { return m_arrCACertificate; } set { m_arrCACertificate = value; } }
		public int CACertificateLength { get { return m_intCACertificateLength; } set { m_intCACertificateLength = value; } }
		public bool IntermediateCertsAllowed { get { return m_blnIntermediateCertsAllowed; } set { m_blnIntermediateCertsAllowed = value; } }
		public bool SubDomainAllowed { get { return m_blnSubDomainAllowed; } set { m_blnSubDomainAllowed = value; } }
		public string Dot1xServerName { get { return m_strDot1xServerName; } set { m_strDot1xServerName = value == null ? "" : value; } }
		public CertificateSystemStore CertificateStore { get { return m_enCertificateStore; } set { m_enCertificateStore = value; } }
	}

	/// <summary>EAP-TTLS: the TLS parts plus roaming identity and inner protocol.</summary>
	[Serializable]
	public class WLANAuthenticationTTLS : WLANAuthenticationTLS
	{
		/// <summary>
		/// TTLS and PEAP declare these two members separately, each on top of the TLS class, so a
		/// change to one class has to be repeated in the other.
		/// </summary>
		private string m_strRoamingUser = "";
		private Dot1xTunnelProtocol m_enTunnelAuthentication = Dot1xTunnelProtocol.PROTOCOL_NONE;

		public string RoamingUser { get { return m_strRoamingUser; } set { m_strRoamingUser = value == null ? "" : value; } }
		public Dot1xTunnelProtocol TunnelAuthentication { get { return m_enTunnelAuthentication; } set { m_enTunnelAuthentication = value; } }
	}

	/// <summary>PEAP: the TLS parts plus roaming identity and inner protocol.</summary>
	[Serializable]
	public class WLANAuthenticationPEAP : WLANAuthenticationTLS
	{
		private string m_strRoamingUser = "";
		private Dot1xTunnelProtocol m_enTunnelAuthentication = Dot1xTunnelProtocol.PROTOCOL_NONE;

		public string RoamingUser { get { return m_strRoamingUser; } set { m_strRoamingUser = value == null ? "" : value; } }
		public Dot1xTunnelProtocol TunnelAuthentication { get { return m_enTunnelAuthentication; } set { m_enTunnelAuthentication = value; } }
	}

	[Serializable]
	public class WLANAuthenticationLEAP : WLANAuthenticationBase
	{
		/// <summary>
		/// The credentials object exists from construction, like the TLS one.
		/// </summary>
		private UserSecurityInfo m_objUserCredentials = new UserSecurityInfo();
		private bool m_blnAllowCCKM;

		public UserSecurityInfo UserCredentials { get { return m_objUserCredentials; } set { m_objUserCredentials = value; } }
		public bool AllowCCKM { get { return m_blnAllowCCKM; } set { m_blnAllowCCKM = value; } }
	}

	[Serializable]
	public class WLANAuthenticationMD5 : WLANAuthenticationBase
	{
		private UserSecurityInfo m_objUserCredentials = new UserSecurityInfo();

		public UserSecurityInfo UserCredentials { get { return m_objUserCredentials; } set { m_objUserCredentials = value; } }
	}

	[Serializable]
	public class WLANAuthenticationEAPSIM : WLANAuthenticationBase
	{
		/// <summary>
		/// Starts as "", and the setter keeps it non-null.
		/// </summary>
		private string m_strUserIdentity = "";

		public string UserIdentity { get { return m_strUserIdentity; } set { m_strUserIdentity = value == null ? "" : value; } }
	}

	/// <summary>
	/// Has no members of its own, so only CredentialsMode and PasswordMode from the base apply.
	/// </summary>
	[Serializable]
	public class WLANAuthenticationEAPFAST : WLANAuthenticationBase
	{
	}

	[Serializable]
	public class WLANProfile : Profile
	{
		/// <summary>
		/// All three parts are created with the profile, so a new profile can be filled in without
		/// null checks.
		/// </summary>
		private WLANGeneralInfo m_objGeneralInformation = new WLANGeneralInfo();
		private WLANSecurityInfo m_objSecurityInformation = new WLANSecurityInfo();
		private WLANEncryptionInfo m_objEncryptionInformation = new WLANEncryptionInfo();
		/// <summary>
		/// Also exposed read-only as Priority. Priority is XmlIgnore, so only ProfileOrderNo is
		/// written.
		/// </summary>
		private int m_intProfileOrderNo;

		public WLANGeneralInfo GeneralInformation { get { return m_objGeneralInformation; } set { m_objGeneralInformation = value; } }
		public WLANSecurityInfo SecurityInformation { get { return m_objSecurityInformation; } set { m_objSecurityInformation = value; } }
		public WLANEncryptionInfo EncryptionInformation { get { return m_objEncryptionInformation; } set { m_objEncryptionInformation = value; } }

		/// <summary>Position of the profile in the ordered WLAN list (FrmWLANMgr, imports).</summary>
		public int ProfileOrderNo { get { return m_intProfileOrderNo; } set { m_intProfileOrderNo = value; } }

		/// <summary>Sort key for ProfilePriorityComparer("Priority"): the order number.</summary>
		[XmlIgnore]
		public int Priority { get { return m_intProfileOrderNo; } }

		/// <summary>
		/// The new modifier hides the base static method. It only forwards, so calling it through
		/// either class gives the same result.
		/// </summary>
		public static new bool ValidateProfile(Profile profile)
		{
			return Profile.ValidateProfile(profile);
		}

		/// <summary>
		/// Base checks run first, then the SSID, the 802.1x type and the WPA key. The first failing
		/// check throws an ApplicationException carrying a short code.
		/// </summary>
		protected override void validate()
		{
			base.validate();
			// Trimming comes before measuring. "  home  " counts as 4 characters, and an SSID of
			// only blanks becomes "" and throws SSIDRequired. SSID is never null through its
			// setter, so Trim needs no null check.
			string strSSID = GeneralInformation.SSID.Trim();
			if (strSSID.Length == 0)
				throw new ApplicationException("SSIDRequired");
			// The length is counted in characters after trimming. 32 passes; 33 throws
			// SSIDTooLong.
			if (strSSID.Length > 32)
				throw new ApplicationException("SSIDTooLong");
			if (SecurityInformation.Is8021xEnabled && SecurityInformation.AuthenticationType == WLANAuthType.None)
				throw new ApplicationException("AuthTypeRequired");
			// The key check applies only with WPA authentication, 802.1x off, and encryption
			// neither disabled nor NONE. Any other combination skips it.
			if (SecurityInformation.NetworkAuthentication == WLANAuthMode.WPA && !SecurityInformation.Is8021xEnabled
				&& SecurityInformation.DataEncryption != WLANDataEncr.disabled && SecurityInformation.DataEncryption != WLANDataEncr.NONE)
			{
				// pre-shared key: a passphrase of 8 to 63 characters or 64 hex digits
				string strKey = EncryptionInformation.Key;
				// Traced: 7 characters fails; 8 or 63 characters pass whatever they contain; 64
				// pass only if all are hex digits; 65 always fails.
				if (!(strKey.Length >= 8 && strKey.Length <= 63) && !(strKey.Length == 64 && isHex(strKey)))
					throw new ApplicationException("WPAKeyInvalid");
			}
		}

		/// <summary>
		/// An empty string returns true, but the only caller reaches it after confirming a length
		/// of 64.
		/// </summary>
		private static bool isHex(string strValue)
		{
			// Uri.IsHexDigit accepts 0-9, a-f and A-F, so mixed case passes.
			foreach (char c in strValue)
				if (!Uri.IsHexDigit(c))
					return false;
			return true;
		}
	}
}
