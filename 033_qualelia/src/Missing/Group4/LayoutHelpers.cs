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
	/// Backups of the files a layout refers to (LayoutFileBackupStorage). A stored backup is kept
	/// in memory for quick access and on disk in the client's "LayoutBackups" folder, so it is
	/// still there after a restart. Files are told apart by their full path.
	/// </summary>
	public class LayoutBackupCache
	{
		readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		readonly string folder;

		public LayoutBackupCache()
			: this(ClientPath.GetAbsolutePath("LayoutBackups"))
		{
		}

		public LayoutBackupCache(string folder)
		{
			this.folder = folder;
		}

		/// <summary>The backup from memory, or else from disk; null when there is none.</summary>
		public Stream LoadBackup(string fileName)
		{
			return LoadCachedBackup(fileName) ?? LoadStoredBackup(fileName);
		}

		public Stream LoadCachedBackup(string fileName)
		{
			byte[] content;
			lock (cache)
			{
				if (!cache.TryGetValue(Key(fileName), out content))
					return null;
			}
			return new MemoryStream(content, false);
		}

		/// <summary>Reads the backup from disk (and keeps it in memory); null when there is none.</summary>
		public Stream LoadStoredBackup(string fileName)
		{
			string path = StoragePath(fileName);
			if (!File.Exists(path))
				return null;
			byte[] content = File.ReadAllBytes(path);
			lock (cache)
				cache[Key(fileName)] = content;
			return new MemoryStream(content, false);
		}

		public void StoreBackup(string fileName, byte[] content)
		{
			if (string.IsNullOrEmpty(fileName) || content == null)
				return;
			lock (cache)
				cache[Key(fileName)] = content;
			Directory.CreateDirectory(folder);
			File.WriteAllBytes(StoragePath(fileName), content);
		}

		static string Key(string fileName)
		{
			return Path.GetFullPath(fileName);
		}

		/// <summary>The original name, prefixed with a hash of the full path so equal names in different folders do not collide.</summary>
		string StoragePath(string fileName)
		{
			using (SHA1 sha = SHA1.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Key(fileName).ToLowerInvariant()));
				return Path.Combine(folder, BitConverter.ToString(hash, 0, 8).Replace("-", "") + "_" + Path.GetFileName(fileName));
			}
		}
	}

	/// <summary>User strings per language code: each code maps the string keys to their texts.</summary>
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
