using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using qualelia.Utility;

namespace qualelia.Client.View
{
	/// <summary>
	/// Backups of the files a layout refers to (LayoutFileBackupStorage): the copies the loaded and
	/// saved layouts carry (the client's layout file backup storage, the cached backup), and the file
	/// itself on disk (the stored one, which LayoutFileBackupStorage.LoadAsync reports as coming
	/// from the file).
	/// </summary>
	public class LayoutBackupCache
	{
		global::LayoutFileBackupStorage storage = new global::LayoutFileBackupStorage(null);

		/// <summary>Reads and keeps the backups in the client's storage from now on.</summary>
		internal void Use(global::LayoutFileBackupStorage clientStorage)
		{
			storage = clientStorage;
		}

		/// <summary>The file when it is there, else the backup; null when there is neither.</summary>
		public Stream LoadBackup(string fileName)
		{
			return storage.Load(fileName);
		}

		public Stream LoadCachedBackup(string fileName)
		{
			return storage.LoadFromBackup(fileName);
		}

		/// <summary>The file itself; null when it is not there (or cannot be read).</summary>
		public Stream LoadStoredBackup(string fileName)
		{
			return storage.LoadFromFile(fileName);
		}

		public void StoreBackup(string fileName, byte[] content)
		{
			if (!string.IsNullOrEmpty(fileName) && content != null)
				storage.SetBackup(fileName, content);
		}
	}

	public class CultureStringDictionary : Dictionary<string, Dictionary<string, string>>
	{
	}

	/// <summary>
	/// Reads and writes the user strings inside the layout's UserStringDictionary element:
	/// &lt;Culture Code="en"&gt;&lt;String Key="..."&gt;text&lt;/String&gt;...&lt;/Culture&gt;...
	/// </summary>
	public class UserStringDictionarySerializer
	{
		/// <summary>
		/// Reads the content of the element the reader stands on; the reader is left on its end
		/// (or on the empty element itself).
		/// </summary>
		public CultureStringDictionary Load(XmlTextReader reader)
		{
			CultureStringDictionary result = new CultureStringDictionary();
			if (reader.IsEmptyElement)
				return result;
			using (XmlReader sub = reader.ReadSubtree())
			{
				sub.Read();
				Dictionary<string, string> culture = null;
				bool read = sub.Read();
				while (read)
				{
					if (sub.NodeType == XmlNodeType.Element && sub.Name == "Culture")
					{
						culture = new Dictionary<string, string>();
						result[sub.GetAttribute("Code") ?? ""] = culture;
					}
					else if (sub.NodeType == XmlNodeType.Element && sub.Name == "String" && culture != null)
					{
						string key = sub.GetAttribute("Key");
						// ReadElementContentAsString moves to the node after the element.
						string text = sub.ReadElementContentAsString();
						if (key != null)
							culture[key] = text;
						continue;
					}
					read = sub.Read();
				}
			}
			return result;
		}

		public void Save(CultureStringDictionary cultures, XmlTextWriter writer)
		{
			foreach (KeyValuePair<string, Dictionary<string, string>> culture in cultures)
			{
				writer.WriteStartElement("Culture");
				writer.WriteAttributeString("Code", culture.Key);
				foreach (KeyValuePair<string, string> text in culture.Value)
				{
					writer.WriteStartElement("String");
					writer.WriteAttributeString("Key", text.Key);
					writer.WriteString(text.Value ?? "");
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}
	}
}
