// Enumerations of the connection profile model (profile kinds, editor actions, locations, WLAN security settings).
using System;

namespace CyreZo
{
	/// <summary>What an editor dialog is opened for; the dialogs test New, Edit and View.</summary>
	public enum UserAction
	{
		New,
		Edit,
		View,
		Delete,
		RestoreDefault,
		UserDefineFromPredefined
	}

	/// <summary>Where a profile lives: its folder name under the profiles root (PreDefined / UserDefined).</summary>
	public enum ProfileType
	{
		None,
		Normal,
		PreDefined,
		UserDefined
	}

	/// <summary>What happened to a profile file, for the location mapping.</summary>
	public enum ProfileAction
	{
		UPDATE,
		DELETE
	}

	public enum VPNConnectionType
	{
		NONE,
		UNKNOWN,
		GPRS,
		CiscoIPSec,
		JuniperSSL,
		VPNADAPTER,
		CUSTOMADAPTER,
		NotSupported
	}

	/// <summary>The three locations of the location profiles (slots O1-O3, H1-H3, R1-R3).</summary>
	public enum Locations
	{
		OFFICE,
		HOME,
		ROAMING
	}

	public enum WLANOpMode
	{
		Infrastructure,
		AdHoc
	}

	public enum WLANAuthMode
	{
		open,
		shared,
		WPA,
		WPA_None,
		WPA2,
		WPA2_None,
		NONE
	}

	public enum WLANDataEncr
	{
		disabled,
		WEP,
		TKIP,
		AES,
		WPA_TKIPAES,
		NONE
	}

	public enum WLANAuthType
	{
		None,
		Cisco,
		FAST,
		Gtc,
		Leap,
		PEAP,
		TLS,
		TTLS
	}

	public enum WLANKeySize
	{
		wepKeySize_40,
		wepKeySize_64,
		wepKeySize_104,
		wepKeySize_128
	}

	public enum WLANKeyIndex
	{
		index1,
		index2,
		index3,
		index4
	}

	public enum WLANKeyType
	{
		passphrase,
		hexKey
	}

	/// <summary>802.1x credentials: ask the user at connect time, or use the stored ones.</summary>
	public enum Dot1XCredMode
	{
		Prompt,
		UseNewCreds
	}

	public enum Dot1XPasswdMode
	{
		dontPrompt,
		enterPassword,
		TLSSmartcard
	}

	/// <summary>Inner (tunnelled) authentication of PEAP / TTLS.</summary>
	public enum Dot1xTunnelProtocol
	{
		PROTOCOL_NONE,
		PROTOCOL_PAP,
		PROTOCOL_CHAPHASH,
		UseWinLogonCredentials,
		MsChapV2,
		GenericTokenCard,
		Md5Challenge,
		TLS,
		SIM
	}

	public enum CertificateSystemStore
	{
		MachineStore,
		UserStore
	}
}
