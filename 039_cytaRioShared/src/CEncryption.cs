/*
 * Packs an encryption type (as an int) and its inputs into an object array, passes it to
 * Execute.Invoke, and reads any result back from slot 1 with an as-cast. This covers strings, byte
 * arrays and XML documents. The invoked handler must therefore write its result into that same
 * array.
 */
using System;
using System.Xml;
using System.IO;
using static cytaRio.Shared.Execution;

namespace cytaRio.Shared
{
	internal class CEncryption
	{
		internal static byte[] Encrypt(EncryptionType encryptionType, string str)
		{
			object[] myobject = new object[] { (int)encryptionType, str };
			Execute.Invoke(myobject, EventArgs.Empty);

			// If slot 1 still holds the input string, or anything other than a byte array, the
			// as-cast returns null rather than throwing.
			return myobject[1] as byte[];
		}

		internal static string Decrypt(EncryptionType encryptionType, byte[] bytes)
		{
			object[] myobject = new object[] { (int)encryptionType, bytes };
			Execute.Invoke(myobject, EventArgs.Empty);

			return myobject[1] as string;
		}

		internal static void EncryptXml(EncryptionType encryptionType, FileStream fileStream, XmlWriterSettings xmlSettings, XmlDocument pDoc)
		{
			object[] myobject = new object[] { (int)encryptionType, fileStream, xmlSettings, pDoc };
			Execute.Invoke(myobject, EventArgs.Empty);
		}

		internal static XmlDocument DecryptXml(EncryptionType encryptionType, FileStream fileStream)
		{
			object[] myobject = new object[] { (int)encryptionType, fileStream };
			Execute.Invoke(myobject, EventArgs.Empty);

			return myobject[1] as XmlDocument;
		}
	}
}
