// The phone book: Contact (public fields, shown by FrmPhoneBook through reflection in this order),
// the Contacts store keyed by ContactID, and ContactsHandler which keeps it in Contacts.xml beside the program.
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

namespace CyreZo
{
	/// <summary>
	/// XmlSerializer writes each public field as an element.
	/// </summary>
	[Serializable]
	public class Contact
	{
		public string ContactID;
		public ContactSourceType ContactType;
		public string Email;
		public string CompanyName;
		public string ContactName;
		public string PhoneNumber;

		public Contact()
		{
			// The "N" format is 32 hex digits without hyphens. XmlSerializer also runs this
			// constructor, so a file entry without a ContactID element keeps the new id.
			ContactID = Guid.NewGuid().ToString("N");
			ContactType = ContactSourceType.CyreZo;
			Email = CompanyName = ContactName = PhoneNumber = "";
		}
	}

	/// <summary>Contacts indexed by ContactID, in the order they were added.</summary>
	[Serializable]
	public class Contacts : IEnumerable
	{
		/// <summary>
		/// Invariant: an ID is in m_arrOrder exactly when it is a key of m_htContacts, so Count and
		/// enumeration agree with lookups.
		/// </summary>
		private ArrayList m_arrOrder = new ArrayList();
		private Hashtable m_htContacts = new Hashtable();

		public Contact this[string strContactID]
		{
			get { return (Contact)m_htContacts[strContactID]; }
			// Adds or replaces without throwing. A replaced contact keeps its position in the
			// order.
			set
			{
				if (!m_htContacts.ContainsKey(strContactID))
					m_arrOrder.Add(strContactID);
				m_htContacts[strContactID] = value;
			}
		}

		public void Add(string strContactID, Contact objContact)
		{
			// The check comes before any change, so a duplicate ID leaves the store as it was.
			if (m_htContacts.ContainsKey(strContactID))
				throw new ArgumentException("Contact already exists: " + strContactID);
			m_arrOrder.Add(strContactID);
			m_htContacts[strContactID] = objContact;
		}

		public void Remove(string strContactID)
		{
			// For an unknown ID both removes do nothing.
			m_arrOrder.Remove(strContactID);
			m_htContacts.Remove(strContactID);
		}

		public bool Contains(string strContactID)
		{
			return m_htContacts.ContainsKey(strContactID);
		}

		public int Count
		{
			get { return m_arrOrder.Count; }
		}

		/// <summary>True if a contact has this value in the named field (ContactName, PhoneNumber, Email ...).</summary>
		public bool ContainsAttribute(string strField, string strValue)
		{
			// GetField matches a public field by its exact, case-sensitive name; an unknown name
			// gives false. Values are compared by their ToString text, ordinal and case-sensitive,
			// so ContactType matches the enum name (for example "CyreZo"), and a null strValue
			// matches nothing.
			System.Reflection.FieldInfo field = typeof(Contact).GetField(strField);
			if (field == null)
				return false;
			foreach (Contact objContact in m_htContacts.Values)
			{
				object objValue = field.GetValue(objContact);
				if (objValue != null && objValue.ToString() == strValue)
					return true;
			}
			return false;
		}

		public void Clear()
		{
			m_arrOrder.Clear();
			m_htContacts.Clear();
		}

		/// <summary>Enumerates the Contact objects.</summary>
		public IEnumerator GetEnumerator()
		{
			// Works on a snapshot list, so contacts can be added or removed while the enumeration
			// is in progress.
			ArrayList arrContacts = new ArrayList();
			foreach (string strID in m_arrOrder)
				arrContacts.Add(m_htContacts[strID]);
			return arrContacts.GetEnumerator();
		}
	}

	/// <summary>Layout of Contacts.xml.</summary>
	[XmlRoot("Contacts")]
	public class ContactsFile
	{
		/// <summary>
		/// Each item becomes a &lt;Contact&gt; element directly under &lt;Contacts&gt;, with no
		/// wrapping element.
		/// </summary>
		[XmlElement("Contact")]
		public Contact[] Items = new Contact[0];
	}

	/// <summary>Holds the client's own contacts and reads/writes them.</summary>
	public class ContactsHandler
	{
		private Contacts m_objCyreZoContacts = new Contacts();

		public Contacts CyreZoContacts
		{
			get { return m_objCyreZoContacts; }
		}

		public void Load(string strFile)
		{
			// Cleared before the existence check, so a missing file leaves an empty store.
			// Deserialization errors propagate; AppDataHandler catches them.
			m_objCyreZoContacts.Clear();
			if (!File.Exists(strFile))
				return;
			ContactsFile objFile;
			using (FileStream fs = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.Read))
				objFile = (ContactsFile)new XmlSerializer(typeof(ContactsFile)).Deserialize(fs);
			// Skips null entries and entries with a null ContactID; for a repeated ID the first
			// entry is kept.
			if (objFile.Items != null)
				foreach (Contact objContact in objFile.Items)
					if (objContact != null && objContact.ContactID != null && !m_objCyreZoContacts.Contains(objContact.ContactID))
						m_objCyreZoContacts.Add(objContact.ContactID, objContact);
		}

		public void Save(string strFile)
		{
			ContactsFile objFile = new ContactsFile();
			ArrayList arrContacts = new ArrayList();
			// The enumerator keeps insertion order, so the file lists contacts in the order they
			// were added.
			foreach (Contact objContact in m_objCyreZoContacts)
				arrContacts.Add(objContact);
			objFile.Items = (Contact[])arrContacts.ToArray(typeof(Contact));
			using (FileStream fs = new FileStream(strFile, FileMode.Create, FileAccess.Write, FileShare.None))
				new XmlSerializer(typeof(ContactsFile)).Serialize(fs, objFile);
		}
	}
}
