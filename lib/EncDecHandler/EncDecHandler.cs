// EncDecHandler: the program's key file (GUIContext opens it on the program's folder at start). Nothing in the
// program encrypts with it: Open only checks that a key file, when there is one, holds a readable key.
using System;
using System.IO;

namespace CyreZo
{
	public class EncDecHandler
	{
		/// <summary>Name of the key file Open looks for in its folder.</summary>
		public const string KEY_FILE_NAME = "ZMKey.dat";

		private static EncDecHandler instance;
		private static readonly object syncRoot = new object();

		private EncDecHandler()
		{
		}

		public static EncDecHandler Instance
		{
			get
			{
				lock (syncRoot)
				{
					if (instance == null)
						instance = new EncDecHandler();
					return instance;
				}
			}
		}

		/// <summary>
		/// Opens the handler on a folder: false when its key file (ZMKey.dat) is there but holds no readable
		/// 32-byte key; true otherwise.
		/// </summary>
		public bool Open(string folder, bool createKey)
		{
			lock (syncRoot)
			{
				try
				{
					string path = Path.Combine(folder, KEY_FILE_NAME);
					if (File.Exists(path))
						return Convert.FromBase64String(File.ReadAllText(path).Trim()).Length == 32;
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			}
		}
	}
}
