// STAND-IN for the real device plug-ins (the devices cannot be had here): the simulated world the stand-in devices see,
// read from DevicesWorld.xml in the plug-ins folder (PluginsManager.PathOfPlugins, else beside this assembly).
// The file is re-read whenever it changes, so a tester can edit it while the program runs.
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace CyreZo.Devices
{
	public class AccessPointData
	{
		public string SSID, MAC, Security, Key, Bands;
		public int Signal, Channel;
	}

	public class ProSetProfileData
	{
		public string Name, SSID, Security, Key;
	}

	public class OperatorData
	{
		public string Name, MCC, MNC, Technology, State;
		public int Signal;
	}

	public class APNData
	{
		public string Name, UserName, Password;
	}

	public class NumberData
	{
		public string Phone, UserName, Password;
		public bool Busy;
	}

	public class SMSData
	{
		public string From, Text, Key;
		public DateTime Time;
	}

	public class World
	{
		public const string FILE_NAME = "DevicesWorld.xml";

		// WLAN card
		public bool WLANPresent;
		public string WLANName = "Simulated 802.11a/b/g Wireless LAN Adapter", WLANMac = "00-16-6F-00-00-01";
		public ArrayList AccessPoints = new ArrayList();
		public ArrayList ProSetProfiles = new ArrayList();	// the profiles the card's own utility (Intel PROSet) keeps
		// LAN adapter
		public bool LANPresent, LANCable, LANInternet;
		public string LANName = "Simulated Ethernet Adapter", LANMac = "00-0C-29-00-00-01", LANAddress = "192.168.1.20";
		// cellular modem
		public bool ModemPresent, SIMPresent, SIMPinEnabled;
		public string ModemName = "Simulated HSDPA/UMTS/GPRS Modem", ModemAddress = "", SIMPin = "", SIMPuk = "";
		public ArrayList Operators = new ArrayList(), APNs = new ArrayList(), ModemNumbers = new ArrayList(),
			SMS = new ArrayList(), Bands = new ArrayList();
		// dial-up modem
		public bool DialupPresent, DialTone;
		public string DialupName = "Simulated 56K Data Fax Modem", DialupAddress = "";
		public ArrayList DialupNumbers = new ArrayList();
		// device events
		public ArrayList UnsupportedDevices = new ArrayList(), UninstalledDevices = new ArrayList();
		public bool Hibernate;

		private static World m_objCurrent = new World();
		private static string m_strLoadedFile = null;
		private static DateTime m_dtLoadedStamp = DateTime.MinValue;

		/// <summary>The world as the file says now (re-read when the file changed; an empty world without a file).</summary>
		public static World Current
		{
			get
			{
				lock (typeof(World))
				{
					string file = FilePath;
					try
					{
						if (file == null)
						{
							m_objCurrent = new World();
							m_strLoadedFile = null;
						}
						else
						{
							DateTime stamp = File.GetLastWriteTimeUtc(file);
							if (file != m_strLoadedFile || stamp != m_dtLoadedStamp)
							{
								m_objCurrent = Parse(file);
								m_strLoadedFile = file;
								m_dtLoadedStamp = stamp;
							}
						}
					}
					catch (Exception exc)
					{
						// a half written file: keep the last world
						try { BugsHandler.Instance.Log(exc, "DevicesWorld"); }
						catch { }
					}
					return m_objCurrent;
				}
			}
		}

		public static string FilePath
		{
			get
			{
				string path = Path.Combine(PluginsManager.Instance.PathOfPlugins == null ? "" : PluginsManager.Instance.PathOfPlugins, FILE_NAME);
				if (File.Exists(path))
					return path;
				path = Path.Combine(Path.GetDirectoryName(typeof(World).Assembly.Location), FILE_NAME);
				return File.Exists(path) ? path : null;
			}
		}

		public static World Parse(string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(file);
			XmlElement root = doc.DocumentElement;
			World w = new World();

			XmlElement el = (XmlElement)root.SelectSingleNode("WLANCard");
			if (el != null)
			{
				w.WLANPresent = flag(el, "present", true);
				w.WLANName = text(el, "name", w.WLANName);
				w.WLANMac = text(el, "mac", w.WLANMac);
				foreach (XmlElement ap in el.SelectNodes("AccessPoint"))
				{
					AccessPointData data = new AccessPointData();
					data.SSID = text(ap, "ssid", "");
					data.MAC = text(ap, "mac", "");
					data.Signal = number(ap, "signal", 3);
					data.Channel = number(ap, "channel", 6);
					data.Security = text(ap, "security", "open");
					data.Key = text(ap, "key", "");
					data.Bands = text(ap, "bands", "bg");
					w.AccessPoints.Add(data);
				}
				foreach (XmlElement prof in el.SelectNodes("ProSetProfiles/Profile"))
				{
					ProSetProfileData data = new ProSetProfileData();
					data.Name = text(prof, "name", "");
					data.SSID = text(prof, "ssid", "");
					data.Security = text(prof, "security", "open");
					data.Key = text(prof, "key", "");
					w.ProSetProfiles.Add(data);
				}
			}

			el = (XmlElement)root.SelectSingleNode("LANAdapter");
			if (el != null)
			{
				w.LANPresent = flag(el, "present", true);
				w.LANName = text(el, "name", w.LANName);
				w.LANMac = text(el, "mac", w.LANMac);
				w.LANCable = flag(el, "cable", false);
				w.LANInternet = flag(el, "internet", true);
				w.LANAddress = text(el, "address", w.LANAddress);
			}

			el = (XmlElement)root.SelectSingleNode("Modem");
			if (el != null)
			{
				w.ModemPresent = flag(el, "present", true);
				w.ModemName = text(el, "name", w.ModemName);
				w.ModemAddress = text(el, "address", w.ModemAddress);
				XmlElement sim = (XmlElement)el.SelectSingleNode("SIM");
				if (sim != null)
				{
					w.SIMPresent = flag(sim, "present", true);
					w.SIMPin = text(sim, "pin", "");
					w.SIMPinEnabled = flag(sim, "pinEnabled", w.SIMPin.Length > 0);
					w.SIMPuk = text(sim, "puk", "");
				}
				foreach (XmlElement op in el.SelectNodes("Operator"))
				{
					OperatorData data = new OperatorData();
					data.Name = text(op, "name", "");
					data.MCC = text(op, "mcc", "");
					data.MNC = text(op, "mnc", "");
					data.Technology = text(op, "technology", "UMTS").ToUpper();
					data.State = text(op, "state", "available").ToLower();
					data.Signal = number(op, "signal", 3);
					w.Operators.Add(data);
				}
				foreach (XmlElement apn in el.SelectNodes("APN"))
				{
					APNData data = new APNData();
					data.Name = text(apn, "name", "");
					data.UserName = text(apn, "user", "");
					data.Password = text(apn, "password", "");
					w.APNs.Add(data);
				}
				foreach (XmlElement num in el.SelectNodes("Number"))
					w.ModemNumbers.Add(number(num));
				foreach (XmlElement band in el.SelectNodes("Band"))
					w.Bands.Add(new Band(text(band, "name", ""), flag(band, "selected", false)));
				foreach (XmlElement sms in el.SelectNodes("SMS"))
				{
					SMSData data = new SMSData();
					data.From = text(sms, "from", "");
					data.Text = sms.InnerText;
					string time = text(sms, "time", "");
					data.Time = time.Length > 0 ? DateTime.Parse(time) : DateTime.Now;
					data.Key = text(sms, "id", data.From + "|" + time + "|" + data.Text);
					w.SMS.Add(data);
				}
			}

			el = (XmlElement)root.SelectSingleNode("DialupModem");
			if (el != null)
			{
				w.DialupPresent = flag(el, "present", true);
				w.DialupName = text(el, "name", w.DialupName);
				w.DialupAddress = text(el, "address", w.DialupAddress);
				w.DialTone = flag(el, "dialTone", true);
				foreach (XmlElement num in el.SelectNodes("Number"))
					w.DialupNumbers.Add(number(num));
			}

			el = (XmlElement)root.SelectSingleNode("DeviceEvents");
			if (el != null)
			{
				foreach (XmlElement dev in el.SelectNodes("UnsupportedDevice"))
					w.UnsupportedDevices.Add(text(dev, "name", ""));
				foreach (XmlElement dev in el.SelectNodes("UninstalledDevice"))
					w.UninstalledDevices.Add(text(dev, "name", ""));
				w.Hibernate = el.SelectSingleNode("Hibernate") != null;
			}
			return w;
		}

		public AccessPointData FindAccessPoint(string ssid)
		{
			foreach (AccessPointData ap in AccessPoints)
				if (ap.SSID == ssid && ap.Signal > 0)
					return ap;
			return null;
		}

		public static NumberData FindNumber(ArrayList numbers, string phone)
		{
			string wanted = digits(phone);
			foreach (NumberData num in numbers)
				if (digits(num.Phone) == wanted)
					return num;
			return null;
		}

		private static string digits(string phone)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (char c in phone == null ? "" : phone)
				if (char.IsDigit(c) || c == '*' || c == '#' || c == '+')
					sb.Append(c);
			return sb.ToString();
		}

		private static NumberData number(XmlElement el)
		{
			NumberData data = new NumberData();
			data.Phone = text(el, "phone", "");
			data.UserName = text(el, "user", null);
			data.Password = text(el, "password", null);
			data.Busy = flag(el, "busy", false);
			return data;
		}

		private static string text(XmlElement el, string name, string def)
		{
			return el.HasAttribute(name) ? el.GetAttribute(name) : def;
		}

		private static bool flag(XmlElement el, string name, bool def)
		{
			if (!el.HasAttribute(name))
				return def;
			string v = el.GetAttribute(name).Trim().ToLower();
			return v == "true" || v == "yes" || v == "1" || v == "on" || v == "plugged";
		}

		private static int number(XmlElement el, string name, int def)
		{
			int v;
			return el.HasAttribute(name) && int.TryParse(el.GetAttribute(name), out v) ? v : def;
		}
	}
}
