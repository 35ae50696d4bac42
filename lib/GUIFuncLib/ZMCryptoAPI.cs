// ZMCryptoAPI: certificate look-ups in the system stores (MY, ROOT) for the 802.1x dialogs,
// through X509Store. "userStore" picks the current user's store, otherwise the machine's.
using System;
using System.Collections;
using System.Security.Cryptography.X509Certificates;

namespace CyreZo
{
	public class ZMCryptoAPI
	{
		// 65537 = X509_ASN_ENCODING | PKCS_7_ASN_ENCODING, the only encoding the callers pass.
		public const uint DefaultEncoding = 0x00010001;

		public static X509Certificate FindInCertificatesHash(byte[] hash, string storeName, uint encodingType)
		{
			return FindInCertificatesHash(hash, storeName, encodingType, false);
		}

		// The certificate whose SHA-1 hash (thumbprint) is the given one, or null.
		public static X509Certificate FindInCertificatesHash(byte[] hash, string storeName, uint encodingType, bool userStore)
		{
			if (hash == null || hash.Length == 0)
				return null;
			foreach (X509Certificate2 cert in ReadStore(storeName, userStore ? StoreLocation.CurrentUser : StoreLocation.LocalMachine))
			{
				if (SameHash(cert.GetCertHash(), hash))
					return cert;
			}
			return null;
		}

		// The first certificate that carries the given enhanced key usage (OID), or null.
		public static X509Certificate FindInCertificatesEku(string eku, string storeName, bool userStore)
		{
			if (eku == null || eku.Trim().Length == 0)
				return null;
			eku = eku.Trim();
			foreach (X509Certificate2 cert in ReadStore(storeName, userStore ? StoreLocation.CurrentUser : StoreLocation.LocalMachine))
			{
				foreach (X509Extension ext in cert.Extensions)
				{
					X509EnhancedKeyUsageExtension ekuExt = ext as X509EnhancedKeyUsageExtension;
					if (ekuExt == null)
						continue;
					foreach (System.Security.Cryptography.Oid oid in ekuExt.EnhancedKeyUsages)
					{
						if (oid.Value == eku)
							return cert;
					}
				}
			}
			return null;
		}

		// The certificates of the store (current user's and machine's), keyed by their display name
		// (the CN of the subject, as the dialogs compare it with an issuer's CN); value: the certificate.
		public static Hashtable EnumerateCAsInHashTable(string storeName)
		{
			Hashtable ht = new Hashtable();
			ArrayList certs = ReadStore(storeName, StoreLocation.CurrentUser);
			certs.AddRange(ReadStore(storeName, StoreLocation.LocalMachine));
			foreach (X509Certificate2 cert in certs)
			{
				string name = DisplayName(cert);
				if (name.Length > 0 && !ht.ContainsKey(name))
					ht.Add(name, cert);
			}
			return ht;
		}

		internal static string DisplayName(X509Certificate2 cert)
		{
			string name = cert.GetNameInfo(X509NameType.SimpleName, false);
			if (name == null || name.Length == 0)
				name = cert.FriendlyName;
			if (name == null || name.Length == 0)
				name = cert.Subject;
			return name == null ? "" : name.Trim();
		}

		private static ArrayList ReadStore(string storeName, StoreLocation location)
		{
			ArrayList list = new ArrayList();
			X509Store store = OpenableStore(storeName, location);
			try
			{
				store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
				foreach (X509Certificate2 cert in store.Certificates)
					list.Add(cert);
			}
			catch (System.Security.Cryptography.CryptographicException)
			{
				// the store does not exist here: no certificates
			}
			finally
			{
				store.Close();
			}
			return list;
		}

		private static X509Store OpenableStore(string storeName, StoreLocation location)
		{
			switch ((storeName == null ? "" : storeName).ToUpper())
			{
				case "MY":
					return new X509Store(StoreName.My, location);
				case "ROOT":
					return new X509Store(StoreName.Root, location);
				case "CA":
					return new X509Store(StoreName.CertificateAuthority, location);
				default:
					return new X509Store(storeName, location);
			}
		}

		private static bool SameHash(byte[] a, byte[] b)
		{
			if (a == null || b == null || a.Length != b.Length)
				return false;
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] != b[i])
					return false;
			}
			return true;
		}
	}
}
