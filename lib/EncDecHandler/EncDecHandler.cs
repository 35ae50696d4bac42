// EncDecHandler: the key of the program's encryption. Until Open finds a key file the built-in program key is
// used, so data written before Open (the data layer loads before GUIContext calls Open) stays readable afterwards.
using System;
using System.IO;
using System.Text;

namespace CyreZo
{
	public class EncDecHandler
	{
		/// <summary>Name of the key file Open looks for in its folder.</summary>
		public const string KEY_FILE_NAME = "ZMKey.dat";

		private static EncDecHandler instance;
		private static readonly object syncRoot = new object();

		// Built-in program key (32 bytes, AES-256).
		private static readonly byte[] defaultKey = Encoding.ASCII.GetBytes("CyreZo-ZM-EncDec-Key-2007-v2.7.0");

		private byte[] key = defaultKey;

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
		/// Opens the handler on a folder: uses the key in its key file (ZMKey.dat) when there is one,
		/// else keeps the built-in key. Returns false when the key file cannot be read.
		/// </summary>
		public bool Open(string folder, bool createKey)
		{
			lock (syncRoot)
			{
				try
				{
					string path = Path.Combine(folder, KEY_FILE_NAME);
					if (File.Exists(path))
					{
						byte[] stored = Convert.FromBase64String(File.ReadAllText(path).Trim());
						if (stored.Length != 32)
							return false;
						key = stored;
					}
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
