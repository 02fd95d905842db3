using System;
using System.Security.Cryptography;
using System.Text;

namespace qualelia.Utility
{
	/// <summary>
	/// Encrypts a saved password with the Windows data protection API, bound to this machine or to
	/// the current user; only the same machine (or user) can decrypt it again.
	/// </summary>
	internal static class DPAPI
	{
		public enum KeyType
		{
			UserKey = 1,
			LocalMachine = 2
		}

		// the key type travels with the data, so Decrypt needs no argument for it
		static readonly byte[] Entropy = Encoding.UTF8.GetBytes("qualelia.ServerInfo");

		public static string Encrypt(KeyType keyType, string text)
		{
			if (string.IsNullOrEmpty(text))
				return "";
			DataProtectionScope scope = keyType == KeyType.LocalMachine ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser;
			byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(text), Entropy, scope);
			return (int)keyType + ":" + Convert.ToBase64String(data);
		}

		public static string Decrypt(string encrypted)
		{
			if (string.IsNullOrEmpty(encrypted))
				return "";
			int colon = encrypted.IndexOf(':');
			var keyType = (KeyType)int.Parse(encrypted.Substring(0, colon));
			DataProtectionScope scope = keyType == KeyType.LocalMachine ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser;
			byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(encrypted.Substring(colon + 1)), Entropy, scope);
			return Encoding.UTF8.GetString(data);
		}
	}
}
