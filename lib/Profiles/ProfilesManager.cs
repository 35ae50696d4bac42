// ProfilesManager: loads and saves profile XML files under <ProfilesRootPath>/PreDefined|UserDefined/<BEARER>/,
// and keeps the standard (default) profile of each bearer and the location slots O1..O3, H1..H3, R1..R3
// in ProfileSettings.xml beside the profiles. ProfPriorities: the WLAN user profiles in their order.
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CyreZo
{
	public class ProfilesManager
	{
		public const string SETTINGS_FILE = "ProfileSettings.xml";
		/// <summary>Bearer folders created under PreDefined and UserDefined.</summary>
		public static readonly string[] BEARERS = new string[] { "WLAN", "LAN", "DIALUP", "GPRS", "EDGE", "UMTS", "CDMA" };

		private class LocationSlot
		{
			public string Bearer = "";
			public string Path = "";
			public bool Selected;
		}

		private class StdProfile
		{
			public string Path = "";
			public string Type = "";
		}

		private string m_strRootPath = "";
		private Hashtable m_htStdProfiles = new Hashtable();		// BEARER -> StdProfile
		private Hashtable m_htLocations = new Hashtable();			// "O1" -> LocationSlot
		private readonly object m_objLock = new object();

		/// <summary>Folder holding PreDefined and UserDefined; setting it creates the bearer folders and reads the settings.</summary>
		public string ProfilesRootPath
		{
			get { return m_strRootPath; }
			set
			{
				m_strRootPath = value == null ? "" : value;
				if (m_strRootPath.Length == 0)
					return;
				try
				{
					foreach (string strKind in new string[] { ProfileType.PreDefined.ToString(), ProfileType.UserDefined.ToString() })
						foreach (string strBearer in BEARERS)
						{
							string strDir = Path.Combine(Path.Combine(m_strRootPath, strKind), strBearer);
							if (!Directory.Exists(strDir))
								Directory.CreateDirectory(strDir);
						}
				}
				catch (Exception e)
				{
					System.Diagnostics.Trace.WriteLine("ProfilesManager: " + e.Message);
				}
				loadSettings();
			}
		}

		#region Profile files
		/// <summary>Reads a profile file. The root element names the class; null if the file is missing or unreadable.</summary>
		public Profile LoadProfile(string strPath, Type typProfile)
		{
			if (strPath == null || strPath.Length == 0 || !File.Exists(strPath))
				return null;
			try
			{
				Type typ = typProfile;
				using (XmlTextReader reader = new XmlTextReader(strPath))
				{
					reader.MoveToContent();
					Type typFile = profileTypeByName(reader.LocalName);
					if (typFile != null)
						typ = typFile;
				}
				if (typ == null || !typeof(Profile).IsAssignableFrom(typ) || typ.IsAbstract)
					return null;
				using (FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.Read))
					return (Profile)new XmlSerializer(typ).Deserialize(fs);
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("ProfilesManager.LoadProfile " + strPath + ": " + e.Message);
				return null;
			}
		}

		/// <summary>
		/// Saves a profile. blnIsFolder true: strPath is a folder and the file is Name + ".xml" in it;
		/// false: strPath is the file itself (overwritten).
		/// </summary>
		public void SaveProfile(string strPath, Profile profile, bool blnIsFolder)
		{
			if (profile == null)
				throw new ArgumentNullException("profile");
			string strFile = blnIsFolder ? Path.Combine(strPath, profile.Name + ".xml") : strPath;
			string strDir = Path.GetDirectoryName(strFile);
			if (strDir != null && strDir.Length > 0 && !Directory.Exists(strDir))
				Directory.CreateDirectory(strDir);
			XmlSerializer ser = new XmlSerializer(profile.GetType());
			using (FileStream fs = new FileStream(strFile, FileMode.Create, FileAccess.Write, FileShare.None))
				ser.Serialize(fs, profile);
		}

		/// <summary>Full paths of the profiles of a bearer: the predefined ones (true) or the user's (false).</summary>
		public string[] getBearerProfiles(string strBearer, bool blnPreDefined)
		{
			if (strBearer == null || strBearer.Length == 0 || m_strRootPath.Length == 0)
				return new string[0];
			string strDir = Path.Combine(Path.Combine(m_strRootPath, blnPreDefined ? ProfileType.PreDefined.ToString() : ProfileType.UserDefined.ToString()), strBearer.ToUpper());
			if (!Directory.Exists(strDir))
				return new string[0];
			string[] arrFiles = Directory.GetFiles(strDir, "*.xml");
			Array.Sort(arrFiles);
			return arrFiles;
		}

		/// <summary>True when a predefined WLAN profile (with blnIncludeUserDefined also a user one) has this SSID.</summary>
		public bool IsSSIDPreDefined(string strSSID, bool blnIncludeUserDefined, Type typProfile)
		{
			ArrayList arrFiles = new ArrayList(getBearerProfiles("WLAN", true));
			if (blnIncludeUserDefined)
				arrFiles.AddRange(getBearerProfiles("WLAN", false));
			foreach (string strFile in arrFiles)
			{
				WLANProfile prof = LoadProfile(strFile, typProfile) as WLANProfile;
				if (prof != null && prof.GeneralInformation.SSID == strSSID)
					return true;
			}
			return false;
		}
		#endregion

		#region Standard profiles
		/// <summary>Full path of the standard profile of a bearer, "" if none.</summary>
		public string getStdProfile(string strBearer)
		{
			string strType;
			return getStdProfile(strBearer, out strType);
		}

		/// <summary>Full path of the standard profile of a bearer and its kind ("PreDefined" / "UserDefined").</summary>
		public string getStdProfile(string strBearer, out string strProfileType)
		{
			strProfileType = "";
			if (strBearer == null)
				return "";
			lock (m_objLock)
			{
				StdProfile std = (StdProfile)m_htStdProfiles[strBearer.ToUpper()];
				if (std == null || std.Path.Length == 0)
					return "";
				strProfileType = std.Type;
				return toFullPath(std.Path);
			}
		}

		public void setStdProfile(string strBearer, string strPath)
		{
			setStdProfile(strBearer, strPath, kindOfPath(strPath));
		}

		/// <summary>Makes a profile the standard one of its bearer and saves the settings.</summary>
		public void setStdProfile(string strBearer, string strPath, string strProfileType)
		{
			if (strBearer == null || strBearer.Length == 0)
				return;
			lock (m_objLock)
			{
				StdProfile std = new StdProfile();
				std.Path = toRelativePath(strPath);
				std.Type = strProfileType == null || strProfileType.Length == 0 ? kindOfPath(strPath) : strProfileType;
				m_htStdProfiles[strBearer.ToUpper()] = std;
			}
			saveSettings();
		}

		/// <summary>Clears the standard profile of a bearer if it is this profile.</summary>
		public void unsetStdProfile(string strBearer, string strPath)
		{
			if (strBearer == null)
				return;
			if (samePath(getStdProfile(strBearer), strPath))
				deleteFromStdProfile(strBearer);
		}

		/// <summary>Clears the standard profile of a bearer.</summary>
		public void deleteFromStdProfile(string strBearer)
		{
			if (strBearer == null)
				return;
			lock (m_objLock)
				m_htStdProfiles.Remove(strBearer.ToUpper());
			saveSettings();
		}
		#endregion

		#region Location profiles
		/// <summary>Re-reads the standard and location settings from the settings file.</summary>
		public void loadLocationProfiles()
		{
			loadSettings();
		}

		/// <summary>Writes the standard and location settings to the settings file.</summary>
		public void saveLocationProfiles()
		{
			saveSettings();
		}

		public string getLocationProfileBearer(Locations enLocation, string strSlot)
		{
			LocationSlot slot = getSlot(strSlot);
			return slot == null ? "" : slot.Bearer;
		}

		/// <summary>Full path of the profile in a slot ("" if empty); blnExists tells whether the file is there.</summary>
		public string getLocationProfilePath(Locations enLocation, string strSlot, ref bool blnExists)
		{
			LocationSlot slot = getSlot(strSlot);
			string strPath = slot == null ? "" : toFullPath(slot.Path);
			blnExists = strPath.Length > 0 && File.Exists(strPath);
			return strPath;
		}

		/// <summary>Fills a slot in memory (saveLocationProfiles writes them); empty bearer/path clears it.</summary>
		public void setLocationProfile(Locations enLocation, string strSlot, string strBearer, string strPath, bool blnSelected)
		{
			if (strSlot == null || strSlot.Length == 0)
				return;
			LocationSlot slot = new LocationSlot();
			slot.Bearer = strBearer == null ? "" : strBearer;
			slot.Path = toRelativePath(strPath);
			slot.Selected = blnSelected && slot.Path.Length > 0;
			lock (m_objLock)
				m_htLocations[strSlot.ToUpper()] = slot;
		}

		/// <summary>
		/// The three slots of a location as "bearer" + separator + "path"; an empty slot is the separator alone.
		/// With blnExistingOnly a slot whose profile file is gone counts as empty.
		/// </summary>
		public string[] getLocationProfiles(Locations enLocation, bool blnExistingOnly, string strSeparator)
		{
			string[] arrResult = new string[3];
			for (int i = 0; i < 3; i++)
			{
				LocationSlot slot = getSlot(slotName(enLocation, i + 1));
				string strPath = slot == null ? "" : toFullPath(slot.Path);
				if (strPath.Length == 0 || (blnExistingOnly && !File.Exists(strPath)))
					arrResult[i] = strSeparator;
				else
					arrResult[i] = slot.Bearer + strSeparator + strPath;
			}
			return arrResult;
		}

		/// <summary>Marks one slot of a location as the chosen one and saves.</summary>
		public void setDefaultLocationProfile(Locations enLocation, string strSlot)
		{
			lock (m_objLock)
			{
				for (int i = 1; i <= 3; i++)
				{
					string strName = slotName(enLocation, i);
					LocationSlot slot = (LocationSlot)m_htLocations[strName];
					if (slot != null)
						slot.Selected = string.Compare(strName, strSlot, true) == 0 && slot.Path.Length > 0;
				}
			}
			saveSettings();
		}

		/// <summary>Slot name of a location: "O1".."R3".</summary>
		public static string slotName(Locations enLocation, int intIndex)
		{
			return enLocation.ToString().Substring(0, 1) + intIndex.ToString();
		}

		/// <summary>Empties every slot (and the standard entries) that hold this profile; saves.</summary>
		public void deleteFromLocationProfiles(string strPath)
		{
			updateLocProfiles(strPath, "", ProfileAction.DELETE);
		}

		/// <summary>
		/// A profile file was renamed (UPDATE: old path becomes new path) or deleted (DELETE) :
		/// the location slots and standard profiles follow. True if a location slot changed.
		/// </summary>
		public bool updateLocProfiles(string strOldPath, string strNewPath, ProfileAction enAction)
		{
			bool blnLocChanged = false, blnChanged = false;
			lock (m_objLock)
			{
				foreach (LocationSlot slot in m_htLocations.Values)
				{
					if (slot.Path.Length > 0 && samePath(toFullPath(slot.Path), strOldPath))
					{
						if (enAction == ProfileAction.DELETE)
						{
							slot.Bearer = slot.Path = "";
							slot.Selected = false;
						}
						else
							slot.Path = toRelativePath(strNewPath);
						blnLocChanged = true;
					}
				}
				ArrayList arrBearers = new ArrayList(m_htStdProfiles.Keys);
				foreach (string strBearer in arrBearers)
				{
					StdProfile std = (StdProfile)m_htStdProfiles[strBearer];
					if (samePath(toFullPath(std.Path), strOldPath))
					{
						if (enAction == ProfileAction.DELETE)
							m_htStdProfiles.Remove(strBearer);
						else
							std.Path = toRelativePath(strNewPath);
						blnChanged = true;
					}
				}
			}
			if (blnLocChanged || blnChanged)
				saveSettings();
			return blnLocChanged;
		}
		#endregion

		/// <summary>The user's WLAN profiles, ordered by their order number.</summary>
		public ProfPriorities getWLANOrderedProfiles()
		{
			ProfPriorities objPriorities = new ProfPriorities();
			SortedList slProfiles = new SortedList();
			foreach (string strFile in getBearerProfiles("WLAN", false))
			{
				WLANProfile prof = LoadProfile(strFile, typeof(WLANProfile)) as WLANProfile;
				if (prof == null)
					continue;
				int intKey = prof.ProfileOrderNo;
				while (slProfiles.ContainsKey(intKey))
					intKey++;
				slProfiles.Add(intKey, strFile);
			}
			foreach (string strFile in slProfiles.Values)
				objPriorities.Add(strFile);
			return objPriorities;
		}

		#region Settings file
		private string settingsFile
		{
			get { return m_strRootPath.Length == 0 ? "" : Path.Combine(m_strRootPath, SETTINGS_FILE); }
		}

		private void loadSettings()
		{
			lock (m_objLock)
			{
				m_htStdProfiles.Clear();
				m_htLocations.Clear();
				string strFile = settingsFile;
				if (strFile.Length == 0 || !File.Exists(strFile))
					return;
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(strFile);
					foreach (XmlElement elem in doc.DocumentElement.SelectNodes("StdProfile"))
					{
						StdProfile std = new StdProfile();
						std.Path = elem.GetAttribute("Path");
						std.Type = elem.GetAttribute("Type");
						if (std.Type.Length == 0)
							std.Type = kindOfPath(toFullPath(std.Path));
						m_htStdProfiles[elem.GetAttribute("Bearer").ToUpper()] = std;
					}
					foreach (XmlElement elem in doc.DocumentElement.SelectNodes("Location"))
					{
						LocationSlot slot = new LocationSlot();
						slot.Bearer = elem.GetAttribute("Bearer");
						slot.Path = elem.GetAttribute("Path");
						slot.Selected = string.Compare(elem.GetAttribute("Selected"), "true", true) == 0;
						m_htLocations[elem.GetAttribute("Slot").ToUpper()] = slot;
					}
				}
				catch (Exception e)
				{
					System.Diagnostics.Trace.WriteLine("ProfilesManager settings: " + e.Message);
				}
			}
		}

		private void saveSettings()
		{
			string strFile = settingsFile;
			if (strFile.Length == 0)
				return;
			lock (m_objLock)
			{
				XmlDocument doc = new XmlDocument();
				doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
				XmlElement root = doc.CreateElement("ProfileSettings");
				doc.AppendChild(root);
				ArrayList arrKeys = new ArrayList(m_htStdProfiles.Keys);
				arrKeys.Sort();
				foreach (string strBearer in arrKeys)
				{
					StdProfile std = (StdProfile)m_htStdProfiles[strBearer];
					XmlElement elem = doc.CreateElement("StdProfile");
					elem.SetAttribute("Bearer", strBearer);
					elem.SetAttribute("Type", std.Type);
					elem.SetAttribute("Path", std.Path);
					root.AppendChild(elem);
				}
				foreach (Locations enLoc in new Locations[] { Locations.OFFICE, Locations.HOME, Locations.ROAMING })
					for (int i = 1; i <= 3; i++)
					{
						LocationSlot slot = (LocationSlot)m_htLocations[slotName(enLoc, i)];
						if (slot == null)
							continue;
						XmlElement elem = doc.CreateElement("Location");
						elem.SetAttribute("Slot", slotName(enLoc, i));
						elem.SetAttribute("Bearer", slot.Bearer);
						elem.SetAttribute("Path", slot.Path);
						elem.SetAttribute("Selected", slot.Selected ? "true" : "false");
						root.AppendChild(elem);
					}
				doc.Save(strFile);
			}
		}
		#endregion

		#region Helpers
		private LocationSlot getSlot(string strSlot)
		{
			if (strSlot == null)
				return null;
			lock (m_objLock)
				return (LocationSlot)m_htLocations[strSlot.ToUpper()];
		}

		private static Type profileTypeByName(string strName)
		{
			switch (strName)
			{
				case "WLANProfile": return typeof(WLANProfile);
				case "LANProfile": return typeof(LANProfile);
				case "DialupProfile": return typeof(DialupProfile);
				case "Gen25NetworkProfile": return typeof(Gen25NetworkProfile);
				case "Gen3NetworkProfile": return typeof(Gen3NetworkProfile);
			}
			return null;
		}

		/// <summary>"PreDefined" or "UserDefined", from the folder the file is in.</summary>
		private string kindOfPath(string strPath)
		{
			string strRel = toRelativePath(strPath);
			if (strRel.StartsWith(ProfileType.PreDefined.ToString() + "/", StringComparison.OrdinalIgnoreCase))
				return ProfileType.PreDefined.ToString();
			return ProfileType.UserDefined.ToString();
		}

		/// <summary>Path below the root with '/' separators (kept as given when outside the root).</summary>
		private string toRelativePath(string strPath)
		{
			if (strPath == null || strPath.Length == 0)
				return "";
			if (m_strRootPath.Length > 0)
			{
				string strRoot = m_strRootPath.TrimEnd(Path.DirectorySeparatorChar, '/') + Path.DirectorySeparatorChar;
				if (strPath.StartsWith(strRoot, StringComparison.OrdinalIgnoreCase))
					return strPath.Substring(strRoot.Length).Replace(Path.DirectorySeparatorChar, '/');
			}
			return strPath;
		}

		private string toFullPath(string strRelPath)
		{
			if (strRelPath == null || strRelPath.Length == 0)
				return "";
			if (Path.IsPathRooted(strRelPath) || m_strRootPath.Length == 0)
				return strRelPath;
			string strPath = m_strRootPath;
			foreach (string strPart in strRelPath.Split('/'))
				strPath = Path.Combine(strPath, strPart);
			return strPath;
		}

		private static bool samePath(string strPath1, string strPath2)
		{
			if (strPath1 == null || strPath2 == null || strPath1.Length == 0 || strPath2.Length == 0)
				return false;
			return string.Compare(strPath1.Trim(), strPath2.Trim(), Path.DirectorySeparatorChar == '\\') == 0;
		}
		#endregion
	}

	/// <summary>Full paths of the user's WLAN profiles in their order (first = highest priority).</summary>
	public class ProfPriorities : CollectionBase
	{
		public string this[int index]
		{
			get { return (string)List[index]; }
		}

		public int Add(string strPath)
		{
			return List.Add(strPath);
		}

		public int IndexOf(string strPath)
		{
			return List.IndexOf(strPath);
		}
	}
}
