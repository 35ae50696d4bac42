// Device access layer: short messages (SMS) delivered by a cellular modem, and their store under <app>\Messages.
using System;
using System.IO;
using System.Xml;

namespace CyreZo
{
	/// <summary>First octet of an SMS PDU.</summary>
	[Serializable]
	public class SMSFirstOctet
	{
		/// <summary>True for an SMS-DELIVER (received) message.</summary>
		public bool SMSDeliver = true;
	}

	/// <summary>Data coding scheme of an SMS.</summary>
	[Serializable]
	public class SMSDataCodingScheme
	{
		/// <summary>0 = GSM 7 bit, 4 = 8 bit data, 8 = UCS2.</summary>
		public int SMSDataEncoding = 0;
	}

	/// <summary>An SMS as the modem delivers it.</summary>
	[Serializable]
	public class SMSInfo
	{
		public string PhoneNo = string.Empty;
		public DateTime DateTimeStamp = DateTime.Now;
		public string Message = string.Empty;
		public SMSFirstOctet SMS_FirstOctet = new SMSFirstOctet();
		public SMSDataCodingScheme SMS_DataCodingScheme = new SMSDataCodingScheme();

		public SMSInfo()
		{
		}

		public SMSInfo(string phoneNo, DateTime stamp, string message)
		{
			PhoneNo = phoneNo;
			DateTimeStamp = stamp;
			Message = message;
		}
	}

	/// <summary>An SMS as the program stores it.</summary>
	[Serializable]
	public class ShortMessage
	{
		public string PhoneNo;
		public string ContactName;
		public DateTime DateTimeStamp;
		public int Status;
		public string Message;
		public string ServiceCenter;
		public string FirstOctet;
		public int DataEncoding;
		public string Reference;
		public string Folder;

		public ShortMessage()
		{
		}

		public ShortMessage(string phoneNo, string contactName, DateTime stamp, int status, string message,
			string serviceCenter, string firstOctet, int dataEncoding, string reference, string folder)
		{
			PhoneNo = phoneNo;
			ContactName = contactName;
			DateTimeStamp = stamp;
			Status = status;
			Message = message;
			ServiceCenter = serviceCenter;
			FirstOctet = firstOctet;
			DataEncoding = dataEncoding;
			Reference = reference;
			Folder = folder;
		}
	}

	/// <summary>Saves short messages: one XML file per folder (INBOX.xml, OUTBOX.xml...) in SMSFolderPath.</summary>
	public class SMSManager
	{
		private string m_strFolderPath = string.Empty;
		private SMSFolderType m_enFolder = SMSFolderType.INBOX;

		public string SMSFolderPath
		{
			get { return m_strFolderPath; }
			set { m_strFolderPath = value; }
		}

		public SMSFolderType MessagesFolder
		{
			get { return m_enFolder; }
			set { m_enFolder = value; }
		}

		private string FolderFile
		{
			get { return Path.Combine(m_strFolderPath, m_enFolder.ToString() + ".xml"); }
		}

		/// <summary>Appends the messages to the current folder.</summary>
		public void SaveMessage(ShortMessage[] messages)
		{
			if (messages == null)
				return;
			lock (typeof(SMSManager))
			{
				if (!Directory.Exists(m_strFolderPath))
					Directory.CreateDirectory(m_strFolderPath);

				XmlDocument doc = new XmlDocument();
				XmlElement root;
				if (File.Exists(FolderFile))
				{
					doc.Load(FolderFile);
					root = doc.DocumentElement;
				}
				else
				{
					root = doc.CreateElement("Messages");
					root.SetAttribute("Folder", m_enFolder.ToString());
					doc.AppendChild(root);
				}

				foreach (ShortMessage msg in messages)
				{
					if (msg == null)
						continue;
					XmlElement el = doc.CreateElement("Message");
					el.SetAttribute("PhoneNo", msg.PhoneNo);
					el.SetAttribute("ContactName", msg.ContactName);
					el.SetAttribute("DateTime", msg.DateTimeStamp.ToString("s"));
					el.SetAttribute("Status", ((SMSStatusType)msg.Status).ToString());
					el.SetAttribute("ServiceCenter", msg.ServiceCenter);
					el.SetAttribute("FirstOctet", msg.FirstOctet);
					el.SetAttribute("DataEncoding", msg.DataEncoding.ToString());
					el.SetAttribute("Reference", msg.Reference);
					el.InnerText = msg.Message;
					root.AppendChild(el);
				}
				doc.Save(FolderFile);
			}
		}
	}
}
