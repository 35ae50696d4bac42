// The connection profile model: the base Profile, its extensions, the TCP/IP and dial-up parts,
// and the LAN, dial-up, 2.5G and 3G profiles. Saved as XML by ProfilesManager (XmlSerializer);
// the editors bind to these properties by path and reflection.
using System;
using System.Collections;
using System.Net;
using System.Xml.Serialization;

namespace CyreZo
{
	/// <summary>
	/// Base of every connection profile. ValidateProfile throws an ApplicationException whose message
	/// is a language key suffix (the editors show Common.WLAN + "_" + message); otherwise returns true.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(LANProfile)), XmlInclude(typeof(DialupProfile)), XmlInclude(typeof(Gen25NetworkProfile)),
	 XmlInclude(typeof(Gen3NetworkProfile)), XmlInclude(typeof(WLANProfile))]
	public abstract class Profile
	{
		/// <summary>
		/// Backing value of Name. The setter turns null into "", so this is never null and validate
		/// can call Trim on it without a check.
		/// </summary>
		private string m_strName = "";
		/// <summary>
		/// Each new profile starts with a ProfileExtension1 rather than the bare base class. The
		/// setter passes any value through unchanged, null included.
		/// </summary>
		private ProfileExtension m_objExtension = new ProfileExtension1();
		/// <summary>
		/// NONE until a subclass or a loaded file sets it; Gen25NetworkProfile sets GPRS in its
		/// constructor.
		/// </summary>
		private VPNConnectionType m_enTypeOfVPN = VPNConnectionType.NONE;
		private bool m_blnIsLocationProfile;
		private bool m_blnInternetPublicationProf;

		public string Name
		{
			get { return m_strName; }
			set { m_strName = value == null ? "" : value; }
		}

		public ProfileExtension Extension
		{
			get { return m_objExtension; }
			set { m_objExtension = value; }
		}

		public VPNConnectionType TypeOfVPN
		{
			get { return m_enTypeOfVPN; }
			set { m_enTypeOfVPN = value; }
		}

		public bool IsLocationProfile
		{
			get { return m_blnIsLocationProfile; }
			set { m_blnIsLocationProfile = value; }
		}

		/// <summary>The profile connects to a public internet network (corporate host checks apply).</summary>
		public bool InternetPublicationProf
		{
			get { return m_blnInternetPublicationProf; }
			set { m_blnInternetPublicationProf = value; }
		}

		/// <summary>Checks a profile before it is saved or used; throws with a language key suffix.</summary>
		public static bool ValidateProfile(Profile profile)
		{
			if (profile == null)
				throw new ArgumentNullException("profile");
			// Calls the virtual validate, so the checks that run are those of the profile's
			// runtime class. A DialupProfile passed to this base method is still checked for its
			// phone and TCP/IP. A failing profile never returns false; it throws an
			// ApplicationException whose message is the key suffix.
			profile.validate();
			return true;
		}

		protected virtual void validate()
		{
			// Trim makes a name of only spaces count as missing: "   " trims to length 0 and
			// throws "ProfileNameRequired".
			if (Name.Trim().Length == 0)
				throw new ApplicationException("ProfileNameRequired");
		}

		internal static bool IsIPAddress(string strValue)
		{
			IPAddress ip;
			if (strValue == null)
				return false;
			string[] parts = strValue.Trim().Split('.');
			return parts.Length == 4 && IPAddress.TryParse(strValue.Trim(), out ip);
		}

		internal static void validateTCPIP(TCPIPInfo info)
		{
			// A null TCPIPInfo is taken as nothing to check.
			if (info == null)
				return;
			// With DHCP on, the static address fields are ignored whatever they hold.
			if (!info.IPInformation.DHCPEnabled)
			{
				// Checks run in this order and stop at the first failure, so a profile with both a
				// bad address and a bad mask reports only "InvalidIPAddress".
				if (!IsIPAddress(info.IPInformation.IPAddress))
					throw new ApplicationException("InvalidIPAddress");
				if (!IsIPAddress(info.IPInformation.SubnetMask))
					throw new ApplicationException("InvalidSubnetMask");
				// The gateway is optional: blank or spaces pass, while anything else must be a
				// dotted four-part address.
				if (info.IPInformation.DefaultGateway.Trim().Length > 0 && !IsIPAddress(info.IPInformation.DefaultGateway))
					throw new ApplicationException("InvalidGateway");
			}
			// DNS is checked apart from DHCP, so manual DNS with an automatic IP address is
			// allowed. Both servers are optional, and either one being wrong gives the same
			// "InvalidDNS" key.
			if (!info.DNSInformation.AutoDNSEnabled)
			{
				if (info.DNSInformation.PrimaryDNSServer.Trim().Length > 0 && !IsIPAddress(info.DNSInformation.PrimaryDNSServer))
					throw new ApplicationException("InvalidDNS");
				if (info.DNSInformation.SecondaryDNSServer.Trim().Length > 0 && !IsIPAddress(info.DNSInformation.SecondaryDNSServer))
					throw new ApplicationException("InvalidDNS");
			}
		}
	}

	/// <summary>
	/// XmlInclude lets XmlSerializer write and read a ProfileExtension1 held in the Extension
	/// property, which is typed as this base class.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(ProfileExtension1))]
	public class ProfileExtension
	{
		private bool m_blnIsBookmarkProfile;

		public bool IsBookmarkProfile
		{
			get { return m_blnIsBookmarkProfile; }
			set { m_blnIsBookmarkProfile = value; }
		}
	}

	[Serializable]
	public class ProfileExtension1 : ProfileExtension
	{
		private string m_strServiceProvider = "";
		private bool m_blnIsWindowsAuthEnabled;
		private bool m_blnOneTimeConnection;
		private string m_strEKU = "";

		public string ServiceProvider
		{
			get { return m_strServiceProvider; }
			set { m_strServiceProvider = value == null ? "" : value; }
		}

		public bool IsWindowsAuthEnabled
		{
			get { return m_blnIsWindowsAuthEnabled; }
			set { m_blnIsWindowsAuthEnabled = value; }
		}

		/// <summary>The profile was made for one connection only and is not kept as a user profile.</summary>
		public bool OneTimeConnection
		{
			get { return m_blnOneTimeConnection; }
			set { m_blnOneTimeConnection = value; }
		}

		/// <summary>Enhanced key usage (OID) of the client certificate used by EAP-TLS.</summary>
		public string EKU
		{
			get { return m_strEKU; }
			set { m_strEKU = value == null ? "" : value; }
		}
	}

	[Serializable]
	public class IPInfo
	{
		/// <summary>
		/// DHCP is on by default. DNSInfo also starts with automatic DNS on, so a freshly made
		/// TCPIPInfo passes validateTCPIP untouched.
		/// </summary>
		private bool m_blnDHCPEnabled = true;
		private string m_strIPAddress = "";
		private string m_strSubnetMask = "";
		private string m_strDefaultGateway = "";

		public bool DHCPEnabled { get { return m_blnDHCPEnabled; } set { m_blnDHCPEnabled = value; } }
		/// <summary>
		/// Like the other string properties of these parts, the setter maps null to "". This lets
		/// the validators call Trim without null checks.
		/// </summary>
		public string IPAddress { get { return m_strIPAddress; } set { m_strIPAddress = value == null ? "" : value; } }
		public string SubnetMask { get { return m_strSubnetMask; } set { m_strSubnetMask = value == null ? "" : value; } }
		public string DefaultGateway { get { return m_strDefaultGateway; } set { m_strDefaultGateway = value == null ? "" : value; } }
	}

	[Serializable]
	public class DNSInfo
	{
		private bool m_blnAutoDNSEnabled = true;
		private string m_strPrimaryDNSServer = "";
		private string m_strSecondaryDNSServer = "";

		public bool AutoDNSEnabled { get { return m_blnAutoDNSEnabled; } set { m_blnAutoDNSEnabled = value; } }
		public string PrimaryDNSServer { get { return m_strPrimaryDNSServer; } set { m_strPrimaryDNSServer = value == null ? "" : value; } }
		public string SecondaryDNSServer { get { return m_strSecondaryDNSServer; } set { m_strSecondaryDNSServer = value == null ? "" : value; } }
	}

	[Serializable]
	public class WINSInfo
	{
		private bool m_blnAutoWINSEnabled = true;
		private string m_strPrimaryWINSServer = "";
		private string m_strSecondaryWINSServer = "";

		public bool AutoWINSEnabled { get { return m_blnAutoWINSEnabled; } set { m_blnAutoWINSEnabled = value; } }
		public string PrimaryWINSServer { get { return m_strPrimaryWINSServer; } set { m_strPrimaryWINSServer = value == null ? "" : value; } }
		public string SecondaryWINSServer { get { return m_strSecondaryWINSServer; } set { m_strSecondaryWINSServer = value == null ? "" : value; } }
	}

	[Serializable]
	public class TCPIPInfo
	{
		/// <summary>
		/// The three parts are created with the object, so a new profile's path such as
		/// TCPIPInformation.IPInformation.DHCPEnabled can be read at once by the editors.
		/// </summary>
		private IPInfo m_objIPInformation = new IPInfo();
		private DNSInfo m_objDNSInformation = new DNSInfo();
		private WINSInfo m_objWINSInformation = new WINSInfo();

		public IPInfo IPInformation { get { return m_objIPInformation; } set { m_objIPInformation = value; } }
		public DNSInfo DNSInformation { get { return m_objDNSInformation; } set { m_objDNSInformation = value; } }
		public WINSInfo WINSInformation { get { return m_objWINSInformation; } set { m_objWINSInformation = value; } }
	}

	/// <summary>User name, password and domain of a connection or an 802.1x method.</summary>
	[Serializable]
	public class UserSecurityInfo
	{
		private string m_strUserName = "";
		private string m_strPassword = "";
		private string m_strDomain = "";

		public string UserName { get { return m_strUserName; } set { m_strUserName = value == null ? "" : value; } }
		public string Password { get { return m_strPassword; } set { m_strPassword = value == null ? "" : value; } }
		public string Domain { get { return m_strDomain; } set { m_strDomain = value == null ? "" : value; } }
	}

	[Serializable]
	public class CallingCardOptions
	{
		private string m_strDialSequence = "";
		private string m_strPin = "";

		public string DialSequence { get { return m_strDialSequence; } set { m_strDialSequence = value == null ? "" : value; } }
		public string Pin { get { return m_strPin; } set { m_strPin = value == null ? "" : value; } }
	}

	[Serializable]
	public class DialupOptions
	{
		private string m_strPrefix = "";
		private string m_strSuffix = "";
		private string m_strOutsideLineNumber = "";
		/// <summary>
		/// Calling card options exist from construction, so Options.CallingCard is not null on a
		/// new DialupOptions.
		/// </summary>
		private CallingCardOptions m_objCallingCard = new CallingCardOptions();

		public string Prefix { get { return m_strPrefix; } set { m_strPrefix = value == null ? "" : value; } }
		public string Suffix { get { return m_strSuffix; } set { m_strSuffix = value == null ? "" : value; } }
		public string OutsideLineNumber { get { return m_strOutsideLineNumber; } set { m_strOutsideLineNumber = value == null ? "" : value; } }
		public CallingCardOptions CallingCard { get { return m_objCallingCard; } set { m_objCallingCard = value; } }
	}

	[Serializable]
	public class DialupInfo
	{
		private string m_strPhone = "";
		private string m_strDomain = "";
		private DialupOptions m_objOptions = new DialupOptions();

		public string Phone { get { return m_strPhone; } set { m_strPhone = value == null ? "" : value; } }
		public string Domain { get { return m_strDomain; } set { m_strDomain = value == null ? "" : value; } }
		public DialupOptions Options { get { return m_objOptions; } set { m_objOptions = value; } }
	}

	/// <summary>Access point and compression of a packet data (2.5G / 3G) connection.</summary>
	[Serializable]
	public class Gen25NetworkInfo
	{
		private string m_strAPN = "";
		private bool m_blnDataCompression;
		private bool m_blnHeaderCompression;

		public string APN { get { return m_strAPN; } set { m_strAPN = value == null ? "" : value; } }
		public bool DataCompression { get { return m_blnDataCompression; } set { m_blnDataCompression = value; } }
		public bool HeaderCompression { get { return m_blnHeaderCompression; } set { m_blnHeaderCompression = value; } }
	}

	[Serializable]
	public class LANProfile : Profile
	{
		private TCPIPInfo m_objTCPIPInformation = new TCPIPInfo();

		public TCPIPInfo TCPIPInformation { get { return m_objTCPIPInformation; } set { m_objTCPIPInformation = value; } }

		/// <summary>
		/// The new modifier hides the base static, which this simply forwards to. The runtime type
		/// of the argument, not this class, still chooses the checks: LANProfile.ValidateProfile
		/// given a DialupProfile still demands a phone.
		/// </summary>
		public static new bool ValidateProfile(Profile profile)
		{
			return Profile.ValidateProfile(profile);
		}

		protected override void validate()
		{
			base.validate();
			// Base checks run first, so a missing name is reported before any TCP/IP error.
			validateTCPIP(TCPIPInformation);
		}
	}

	[Serializable]
	public class DialupProfile : Profile
	{
		/// <summary>
		/// Every part is created with the profile, so editors binding by path find phone,
		/// credentials and TCP/IP objects on a new profile.
		/// </summary>
		private DialupInfo m_objDialupInformation = new DialupInfo();
		private UserSecurityInfo m_objUserCredentials = new UserSecurityInfo();
		private TCPIPInfo m_objTCPIPInformation = new TCPIPInfo();

		public DialupInfo DialupInformation { get { return m_objDialupInformation; } set { m_objDialupInformation = value; } }
		public UserSecurityInfo UserCredentials { get { return m_objUserCredentials; } set { m_objUserCredentials = value; } }
		public TCPIPInfo TCPIPInformation { get { return m_objTCPIPInformation; } set { m_objTCPIPInformation = value; } }

		public static new bool ValidateProfile(Profile profile)
		{
			return Profile.ValidateProfile(profile);
		}

		protected override void validate()
		{
			base.validate();
			// A phone of only spaces counts as empty. Because the phone is checked before TCP/IP,
			// "PhoneRequired" wins over any address error.
			if (DialupInformation.Phone.Trim().Length == 0)
				throw new ApplicationException("PhoneRequired");
			validateTCPIP(TCPIPInformation);
		}
	}

	/// <summary>Profile of a 2.5G (GPRS / EDGE / CDMA 1x) packet data connection.</summary>
	[Serializable]
	public class Gen25NetworkProfile : Profile
	{
		private UserSecurityInfo m_objUserCredentials = new UserSecurityInfo();
		private DialupInfo m_objDialupInformation = new DialupInfo();
		private Gen25NetworkInfo m_objNetworkInformation = new Gen25NetworkInfo();
		private TCPIPInfo m_objTCPIPInformation = new TCPIPInfo();

		public Gen25NetworkProfile()
		{
			// On load, XmlSerializer runs this constructor before assigning the stored properties,
			// so a TypeOfVPN in the file replaces GPRS. A profile made in code starts as GPRS, and
			// Gen3NetworkProfile inherits this.
			TypeOfVPN = VPNConnectionType.GPRS;
		}

		public UserSecurityInfo UserCredentials { get { return m_objUserCredentials; } set { m_objUserCredentials = value; } }
		public DialupInfo DialupInformation { get { return m_objDialupInformation; } set { m_objDialupInformation = value; } }
		public Gen25NetworkInfo NetworkInformation { get { return m_objNetworkInformation; } set { m_objNetworkInformation = value; } }
		public TCPIPInfo TCPIPInformation { get { return m_objTCPIPInformation; } set { m_objTCPIPInformation = value; } }

		public static new bool ValidateProfile(Profile profile)
		{
			return Profile.ValidateProfile(profile);
		}

		protected override void validate()
		{
			base.validate();
			// Packet data profiles need DialupInformation.Phone as well, so an empty phone fails
			// even when an APN is set.
			if (DialupInformation.Phone.Trim().Length == 0)
				throw new ApplicationException("PhoneRequired");
			validateTCPIP(TCPIPInformation);
		}
	}

	/// <summary>Profile of a 3G (UMTS / HSDPA / CDMA EV-DO) connection; same parts as 2.5G.</summary>
	[Serializable]
	public class Gen3NetworkProfile : Gen25NetworkProfile
	{
		/// <summary>
		/// Gen3NetworkProfile has no validate override, so it gets exactly the 2.5G checks: name,
		/// then phone, then TCP/IP.
		/// </summary>
		public static new bool ValidateProfile(Profile profile)
		{
			return Profile.ValidateProfile(profile);
		}
	}

	/// <summary>A list of profiles (what an import hands over).</summary>
	[Serializable]
	public class Profiles : CollectionBase
	{
		public Profile this[int index]
		{
			get { return (Profile)List[index]; }
			set { List[index] = value; }
		}

		public int Add(Profile profile)
		{
			// Returns the zero-based index where the profile was appended.
			return List.Add(profile);
		}

		public void Remove(Profile profile)
		{
			// CollectionBase throws ArgumentException when the profile is not in the list, rather
			// than ignoring it.
			List.Remove(profile);
		}

		public bool Contains(Profile profile)
		{
			// Profile does not override Equals, so this matches only the same object, not an equal
			// copy loaded from the same file.
			return List.Contains(profile);
		}
	}
}
