// Profiles: files saved and read back whole.
using System;
using System.IO;
using System.Xml.Serialization;
using Xunit;

namespace CyreZo.Tests
{
	/// <summary>
	/// Uses its own ProfilesManager instance rather than the shared one, rooted in a per-test temp
	/// folder that Dispose deletes.
	/// </summary>
	public class ProfilesTests : IDisposable
	{
		private readonly string m_strRoot;
		private readonly ProfilesManager m_objMgr;

		public ProfilesTests()
		{
			m_strRoot = Path.Combine(Path.GetTempPath(), "CyreZoProfiles" + Guid.NewGuid().ToString("N"));
			m_objMgr = new ProfilesManager();
			m_objMgr.ProfilesRootPath = m_strRoot;
		}

		public void Dispose()
		{
			if (Directory.Exists(m_strRoot))
				Directory.Delete(m_strRoot, true);
		}

		private string userDir(string strBearer)
		{
			return Path.Combine(Path.Combine(m_strRoot, "UserDefined"), strBearer);
		}

		/// <summary>
		/// Serializes with the profile's runtime type, so derived members are included. Comparing
		/// two such strings compares every serialized member without needing Equals on the profile
		/// classes.
		/// </summary>
		private static string toXml(Profile profile)
		{
			StringWriter sw = new StringWriter();
			new XmlSerializer(profile.GetType()).Serialize(sw, profile);
			return sw.ToString();
		}

		/// <summary>
		/// The file is saved in the bearer's user folder and read back from Name + ".xml". The
		/// loaded profile must have the same type and serialize to the same XML.
		/// </summary>
		private void assertRoundTrip(Profile profile, string strBearer)
		{
			m_objMgr.SaveProfile(userDir(strBearer), profile, true);
			Profile loaded = m_objMgr.LoadProfile(Path.Combine(userDir(strBearer), profile.Name + ".xml"), profile.GetType());
			Assert.NotNull(loaded);
			Assert.Equal(profile.GetType(), loaded.GetType());
			Assert.Equal(toXml(profile), toXml(loaded));
		}

		[Fact]
		public void EachKindOfProfileIsSavedAndLoadedBackWhole()
		{
			LANProfile lan = new LANProfile();
			lan.Name = "Office";
			lan.TCPIPInformation.IPInformation.DHCPEnabled = false;
			lan.TCPIPInformation.IPInformation.IPAddress = "10.0.0.5";
			lan.TCPIPInformation.IPInformation.SubnetMask = "255.255.255.0";
			lan.Extension.IsBookmarkProfile = true;
			assertRoundTrip(lan, "LAN");

			DialupProfile dial = new DialupProfile();
			dial.Name = "Home dial";
			dial.DialupInformation.Phone = "5550100";
			dial.DialupInformation.Options.CallingCard.Pin = "1234";
			dial.UserCredentials.UserName = "joe";
			assertRoundTrip(dial, "DIALUP");

			Gen25NetworkProfile gprs = new Gen25NetworkProfile();
			gprs.Name = "GPRS net";
			gprs.NetworkInformation.APN = "internet";
			gprs.NetworkInformation.DataCompression = true;
			((ProfileExtension1)gprs.Extension).ServiceProvider = "HOME";
			assertRoundTrip(gprs, "GPRS");

			Gen3NetworkProfile umts = new Gen3NetworkProfile();
			umts.Name = "UMTS net";
			umts.DialupInformation.Phone = "*99#";
			assertRoundTrip(umts, "UMTS");

			WLANProfile wlan = new WLANProfile();
			wlan.Name = "Corp";
			wlan.ProfileOrderNo = 3;
			wlan.GeneralInformation.SSID = "CorpNet";
			wlan.SecurityInformation.NetworkAuthentication = WLANAuthMode.WPA2;
			wlan.SecurityInformation.DataEncryption = WLANDataEncr.AES;
			wlan.SecurityInformation.Is8021xEnabled = true;
			wlan.SecurityInformation.AuthenticationType = WLANAuthType.PEAP;
			WLANAuthenticationPEAP peap = new WLANAuthenticationPEAP();
			peap.CredentialsMode = Dot1XCredMode.UseNewCreds;
			peap.UserCredentials.UserName = "joe";
			// The array and its separate length field are set independently here, and both must
			// come back as they were set.
			peap.CACertificate = new ushort[] { 1, 2, 3 };
			peap.CACertificateLength = 6;
			peap.TunnelAuthentication = Dot1xTunnelProtocol.PROTOCOL_PAP;
			wlan.SecurityInformation.AuthenticationDetails = peap;
			assertRoundTrip(wlan, "WLAN");
			// The loaded profile's original, after the round trip, still passes WLANProfile's
			// validation.
			Assert.True(WLANProfile.ValidateProfile(wlan));
		}
	}
}
