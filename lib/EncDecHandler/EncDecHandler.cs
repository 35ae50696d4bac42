// EncDecHandler: symmetric encryption of short texts (stored passwords, encrypted log lines).
// Encrypt gives Base64 text (random IV + AES-CBC cipher text); Decrypt reverses it.
// Until Open finds a key file the built-in program key is used, so data written before Open
// (the data layer loads before GUIContext calls Open) stays readable afterwards.
using System;
using System.IO;
using System.Security.Cryptography;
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
		/// Opens the handler on a folder: uses the key in its key file (ZMKey.dat) when there is one;
		/// otherwise creates that file with a new random key when createKey is true, else keeps the
		/// built-in key. Returns false when the key file cannot be read or written.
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
					else if (createKey)
					{
						byte[] fresh = new byte[32];
						using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
							rng.GetBytes(fresh);
						File.WriteAllText(path, Convert.ToBase64String(fresh));
						key = fresh;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			}
		}

		/// <summary>Encrypts a text; null or empty gives "".</summary>
		public string Encrypt(string plainText)
		{
			if (plainText == null || plainText.Length == 0)
				return "";
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				aes.GenerateIV();
				using (ICryptoTransform enc = aes.CreateEncryptor())
				{
					byte[] data = Encoding.UTF8.GetBytes(plainText);
					byte[] cipher = enc.TransformFinalBlock(data, 0, data.Length);
					byte[] result = new byte[aes.IV.Length + cipher.Length];
					Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
					Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
					return Convert.ToBase64String(result);
				}
			}
		}

		/// <summary>
		/// Decrypts a text made by Encrypt; null or empty gives "". Throws FormatException or
		/// CryptographicException when the text was not made by Encrypt with this key.
		/// </summary>
		public string Decrypt(string cipherText)
		{
			if (cipherText == null || cipherText.Length == 0)
				return "";
			byte[] data = Convert.FromBase64String(cipherText);
			if (data.Length < 32 || data.Length % 16 != 0)
				throw new CryptographicException("Not an encrypted text.");
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				byte[] iv = new byte[16];
				Buffer.BlockCopy(data, 0, iv, 0, 16);
				aes.IV = iv;
				using (ICryptoTransform dec = aes.CreateDecryptor())
				{
					byte[] plain = dec.TransformFinalBlock(data, 16, data.Length - 16);
					return Encoding.UTF8.GetString(plain);
				}
			}
		}
	}
}
