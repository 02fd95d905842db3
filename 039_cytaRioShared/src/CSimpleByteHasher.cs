/*
 * Hashes byte arrays with SHA-256 through a shared instance and returns the 32-byte digest or its
 * 44-character Base64 text, optionally cut to a maximum length.
 */
using System;
using System.Security.Cryptography;

namespace cytaRio.Shared
{
	public class CSimpleByteHasher
	{
		public static CSimpleByteHasher Instance;

		protected String entropy1;

		static CSimpleByteHasher()
		{
			Instance = new CSimpleByteHasher("jos_kip_jae_pvb");
		}

		public CSimpleByteHasher(String entropy)
		{
			entropy1 = entropy;
		}

		public byte[] HashToByteArray(byte[] bytes)
		{
			{
				var sha = SHA256.Create();
				return sha.ComputeHash(bytes);
			}
		}

		public string HashToString(byte[] bytes)
		{
			var res = HashToByteArray(bytes);

			return Convert.ToBase64String(res);
		}

		/// <summary>
		/// A limit of 10 returns the first 10 Base64 characters, a limit above 44 returns the full
		/// text, and a negative limit makes Substring throw.
		/// </summary>
		public string HashToString(byte[] bytes, int maxNrCharacters)
		{
			string res = HashToString(bytes);
			return res.Substring(0, Math.Min(maxNrCharacters, res.Length));
		}
	}
}
