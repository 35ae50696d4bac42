// SkinResources: the images, icons, fonts and colours of the screens, read from a skin folder
// (<app>/Skins/<CriticalDetails.SkinName>/Skin.xml). ReadSkin loads a skin completely or not at
// all; GetSkin gives the loaded skin (null when none could be read, which GUIContext treats as
// "ZMSKN"). The members themselves are in SkinResources.Members.cs.
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace CyreZo
{
	public partial class SkinResources
	{
		/// <summary>Name of the skin file inside a skin folder.</summary>
		public const string SKIN_FILE_NAME = "Skin.xml";

		private static SkinResources currentSkin;
		private static readonly object syncRoot = new object();

		// member name -> Image, Icon, Font or Color
		private Hashtable items = new Hashtable();

		private SkinResources()
		{
		}

		/// <summary>
		/// Reads the skin in the given folder and makes it the current skin. When the skin cannot
		/// be read completely the reason is logged and there is no current skin.
		/// </summary>
		public static void ReadSkin(string skinFolder)
		{
			SkinResources skin = new SkinResources();
			try
			{
				skin.load(skinFolder);
			}
			catch (Exception ex)
			{
				skin.DisposeSkin();
				skin = null;
				BugsHandler.Instance.Log(LogInfoLevel.Error, "Skin " + skinFolder + " cannot be read: " + ex.Message, "SkinResources");
			}
			lock (syncRoot)
			{
				if (currentSkin != null && currentSkin != skin)
					currentSkin.DisposeSkin();
				currentSkin = skin;
			}
		}

		/// <summary>The skin read by ReadSkin, or null.</summary>
		public static SkinResources GetSkin()
		{
			lock (syncRoot)
			{
				return currentSkin;
			}
		}

		/// <summary>Releases the images, icons and fonts of this skin.</summary>
		public void DisposeSkin()
		{
			foreach (object item in items.Values)
			{
				IDisposable disposable = item as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}
			items.Clear();
			lock (syncRoot)
			{
				if (currentSkin == this)
					currentSkin = null;
			}
		}

		#region Loading
		private void load(string skinFolder)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(skinFolder, SKIN_FILE_NAME));

			foreach (XmlElement node in doc.SelectNodes("/Skin/Images/Image"))
				items[node.GetAttribute("name")] = loadImage(Path.Combine(skinFolder, node.GetAttribute("file")));
			foreach (XmlElement node in doc.SelectNodes("/Skin/Icons/Icon"))
				items[node.GetAttribute("name")] = loadIcon(Path.Combine(skinFolder, node.GetAttribute("file")));
			foreach (XmlElement node in doc.SelectNodes("/Skin/Fonts/Font"))
			{
				FontStyle style = (FontStyle)Enum.Parse(typeof(FontStyle), node.GetAttribute("style"), true);
				float size = Single.Parse(node.GetAttribute("size"), CultureInfo.InvariantCulture);
				items[node.GetAttribute("name")] = new Font(node.GetAttribute("family"), size, style, GraphicsUnit.Point);
			}
			foreach (XmlElement node in doc.SelectNodes("/Skin/Colors/Color"))
				items[node.GetAttribute("name")] = ColorTranslator.FromHtml(node.GetAttribute("value"));

			// Every member must be given by the skin, with the right kind of value.
			foreach (PropertyInfo prop in typeof(SkinResources).GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				object item = items[prop.Name];
				if (item == null)
					throw new ApplicationException(prop.Name + " is missing in " + SKIN_FILE_NAME + ".");
				if (!prop.PropertyType.IsInstanceOfType(item))
					throw new ApplicationException(prop.Name + " must be a " + prop.PropertyType.Name + ".");
			}
		}

		// Loads an image into memory so that the file is not kept open.
		private static Image loadImage(string path)
		{
			using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(path)))
			using (Image img = Image.FromStream(ms))
			{
				return new Bitmap(img);
			}
		}

		private static Icon loadIcon(string path)
		{
			using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(path)))
			{
				return new Icon(ms);
			}
		}
		#endregion Loading
	}
}
