using System;
using System.IO;
using System.Text;
using System.Xml;

namespace cytaRio.Shared
{
	/// <summary>
	/// The encoding a host program hands CEncryption through Execution.Execute (the arguments are
	/// { type, text } to encode, { type, bytes } to decode, { type, stream, settings, document } to write
	/// a protected XML file and { type, stream } to read one back): texts as UTF-8 bytes and XML files as
	/// plain XML after their header. A data encoding, not a cipher, as Crypt's CryptBase64 (024) is.
	/// The client installs it at its start.
	/// </summary>
	public static class ProtectionEncoding
	{
		public static void Install()
		{
			Execution.Execute = Execute;
		}

		static void Execute(object sender, EventArgs e)
		{
			object[] args = sender as object[];
			if (args == null || args.Length < 2)
				return;
			if (args[1] is string text)
				args[1] = Encoding.UTF8.GetBytes(text);
			else if (args[1] is byte[] bytes)
				args[1] = Encoding.UTF8.GetString(bytes);
			else if (args[1] is Stream stream && args.Length == 4)
			{
				using (XmlWriter writer = XmlWriter.Create(stream, (XmlWriterSettings)args[2]))
					((XmlDocument)args[3]).Save(writer);
			}
			else if (args[1] is Stream input)
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(input);
				args[1] = doc;
			}
		}
	}
}
