// LanguageHandler: gives the texts of the screens. Reads the string table
// <program folder>/Language/<culture>.xml for SelectedCulture (then its neutral culture), over the
// English table en-US.xml, so a key the selected table lacks reads in English. A key that no table
// holds comes back as the key itself.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;

namespace CyreZo
{
	public class LanguageHandler
	{
		/// <summary>Folder of the string tables, beside the program.</summary>
		public const string LANGUAGE_FOLDER = "Language";
		/// <summary>Culture of the table every other table falls back to.</summary>
		public const string DEFAULT_CULTURE = "en-US";

		private static LanguageHandler instance;
		private static readonly object syncRoot = new object();

		private Hashtable strings = new Hashtable();
		private CultureInfo selectedCulture;

		private LanguageHandler()
		{
			SelectedCulture = new CultureInfo(DEFAULT_CULTURE);
		}

		public static LanguageHandler Instance
		{
			get
			{
				lock (syncRoot)
				{
					if (instance == null)
						instance = new LanguageHandler();
					return instance;
				}
			}
		}

		/// <summary>Culture of the texts; setting it loads its string table.</summary>
		public CultureInfo SelectedCulture
		{
			get { return selectedCulture; }
			set
			{
				CultureInfo culture = (value == null) ? new CultureInfo(DEFAULT_CULTURE) : value;
				Hashtable table = new Hashtable();
				string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LANGUAGE_FOLDER);
				loadTable(table, Path.Combine(folder, DEFAULT_CULTURE + ".xml"));
				if (!culture.IsNeutralCulture && culture.Parent != null && culture.Parent.Name.Length > 0
					&& culture.Parent.Name != DEFAULT_CULTURE)
					loadTable(table, Path.Combine(folder, culture.Parent.Name + ".xml"));
				if (culture.Name.Length > 0 && culture.Name != DEFAULT_CULTURE)
					loadTable(table, Path.Combine(folder, culture.Name + ".xml"));
				lock (syncRoot)
				{
					strings = table;
					selectedCulture = culture;
				}
			}
		}

		/// <summary>The text of a key in the selected culture.</summary>
		public string getString(string key)
		{
			if (key == null)
				return "";
			string text = strings[key] as string;
			return (text == null) ? key : text;
		}

		// Adds (or overrides) the <String key="...">text</String> entries of one table file.
		private static void loadTable(Hashtable table, string path)
		{
			if (!File.Exists(path))
				return;
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(path);
				foreach (XmlNode node in doc.SelectNodes("/Strings/String"))
				{
					XmlAttribute key = node.Attributes["key"];
					if (key != null)
						table[key.Value] = node.InnerText;
				}
			}
			catch (Exception ex)
			{
				BugsHandler.Instance.Log(ex, "LanguageHandler");
			}
		}
	}
}
