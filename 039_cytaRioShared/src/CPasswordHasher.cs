/*
 * Hashes passwords as the plain SHA-256 digest of their UTF-8 bytes, through one shared instance
 * that GetHasher hands out only for the Sha256 hash type.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace cytaRio.Shared
{
	public class CPasswordHasher
	{

		public static CPasswordHasher DefaultHasher;

		protected String entropy1;

		public
		CPasswordHasher(String entropy)
		{
			entropy1 = entropy;
		}

		static CPasswordHasher()
		{
			DefaultHasher = new CPasswordHasher("1234_ff_entropy");
		}

		public byte[] HashPassword(string password)
		{
			var bytesToHash = Encoding.UTF8.GetBytes(password);
			var sha = new SHA256Managed();
			return sha.ComputeHash(bytesToHash);
		}

		public static CPasswordHasher GetHasher(ProtectionHashType protectionHashType)
		{
			if (protectionHashType == ProtectionHashType.Sha256)
				return DefaultHasher;
			// Every other hash type yields null, so callers must check the result.
			return null;
		}
	}
}
