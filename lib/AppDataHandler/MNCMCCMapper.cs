// MNCMCCMapper: names of mobile operators by their MCC+MNC code, read from MNCMCC.xml beside the program
// (<MNCMCC><Network Code="310410" Name="..."/></MNCMCC>).
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace CyreZo
{
	public class MNCMCCMapper
	{
		private Hashtable m_htNames = new Hashtable();

		public void Load(string strFile)
		{
			Hashtable htNames = new Hashtable();
			if (File.Exists(strFile))
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(strFile);
				foreach (XmlElement elem in doc.DocumentElement.SelectNodes("Network"))
					htNames[elem.GetAttribute("Code").Trim()] = elem.GetAttribute("Name");
			}
			m_htNames = htNames;
		}

		/// <summary>
		/// Operator name of a network whose name is its MCC+MNC code ("310410" or "310 410").
		/// A name that is not a known code is returned as it is when blnKeepUnknown, else "".
		/// </summary>
		public string GetNetworkName(string strNetwork, bool blnKeepUnknown)
		{
			if (strNetwork == null)
				return "";
			string strCode = strNetwork.Replace(" ", "").Replace("-", "").Trim();
			string strName = (string)m_htNames[strCode];
			if (strName != null)
				return strName;
			return blnKeepUnknown ? strNetwork : "";
		}
	}
}
