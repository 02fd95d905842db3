/*
 * Hashes strings with SHA-256 over their UTF-8 bytes through a shared instance, returning the
 * 32-byte digest or its 44-character Base64 text. That text can optionally be cut to a maximum
 * length.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace cytaRio.Shared
{
	public class CSimpleStringHasher
	{
		public static CSimpleStringHasher Instance;

		protected String entropy1;

		static CSimpleStringHasher()
		{
			Instance = new CSimpleStringHasher("hey_mob_cow_low");
		}

		public CSimpleStringHasher(String entropy)
		{
			entropy1 = entropy;
		}

		public byte[] HashToByteArray(string stringToHash)
		{
			{
				var bytesToHash = Encoding.UTF8.GetBytes(stringToHash);
				var sha = SHA256.Create();
				return sha.ComputeHash(bytesToHash);
			}
		}

		public string HashToString(string stringToHash)
		{
			var res = HashToByteArray(stringToHash);

			return Convert.ToBase64String(res);
		}

		/// <summary>
		/// A limit of 8 keeps the first 8 characters and a limit above 44 returns the full text,
		/// while a negative limit makes Substring throw.
		/// </summary>
		public string HashToString(string stringToHash, int maxNrCharacters)
		{
			string res = HashToString(stringToHash);
			return res.Substring(0, Math.Min(maxNrCharacters, res.Length));
		}
	}
}
