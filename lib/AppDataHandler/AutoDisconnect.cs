// AutoDisconnect: connection time limits per network type, read from AutoDisconnect.xml:
// <AutoDisconnect PopupDuration="1"><Network Type="GPRS" Duration="30"/>...</AutoDisconnect>
// (minutes; Duration 0 = no automatic disconnection).
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace CyreZo
{
	public class AutoDisconnect
	{
		private static Hashtable m_htDurations = new Hashtable();
		private static int m_intPopupDuration;
		private static readonly object m_objLock = new object();

		private AutoDisconnect()
		{
		}

		/// <summary>Reads the limits; a missing or broken file means no limits.</summary>
		public static void LoadXml(string strPath)
		{
			lock (m_objLock)
			{
				m_htDurations = new Hashtable();
				m_intPopupDuration = 0;
				if (strPath == null || !File.Exists(strPath))
					return;
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(strPath);
					m_intPopupDuration = toInt(doc.DocumentElement.GetAttribute("PopupDuration"));
					foreach (XmlElement elem in doc.DocumentElement.SelectNodes("Network"))
						m_htDurations[elem.GetAttribute("Type").ToUpper()] = toInt(elem.GetAttribute("Duration"));
				}
				catch (Exception e)
				{
					System.Diagnostics.Trace.WriteLine("AutoDisconnect: " + e.Message);
				}
			}
		}

		/// <summary>Minutes a connection of this network type may last (0: no limit).</summary>
		public static int GetDuration(NetworkType enNetwork)
		{
			lock (m_objLock)
			{
				object objValue = m_htDurations[enNetwork.ToString().ToUpper()];
				return objValue == null ? 0 : (int)objValue;
			}
		}

		/// <summary>Minutes the auto-disconnect warning stays before disconnecting.</summary>
		public static int GetPopupDuration()
		{
			lock (m_objLock)
				return m_intPopupDuration;
		}

		public static void UnLoadXml()
		{
			lock (m_objLock)
			{
				m_htDurations = new Hashtable();
				m_intPopupDuration = 0;
			}
		}

		private static int toInt(string strValue)
		{
			int intValue;
			return int.TryParse(strValue, out intValue) && intValue > 0 ? intValue : 0;
		}
	}
}
