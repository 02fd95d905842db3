/*
 * Keeps in-memory copies of files that layouts refer to, keyed by file name, so a layout can still
 * load a file after it is gone from disk, and saves those copies to XML. BeginSave and EndSave
 * bracket a layout save through ILayoutFileBackupSaving. EndSave first removes the layout from
 * every backup's references, then caches each file reported for that save and marks it as
 * referenced by the layout. Write emits only backups referenced by the given layouts, and Read
 * replaces the whole dictionary from that XML.
 */
using qualelia.Client.View;
using qualelia.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class LayoutFileBackupStorage
{
	public LayoutFileBackupStorage(ILayoutFileBackupSaving backupSaving)
	{
		this.backupSaving = backupSaving;
	}

	/// <summary>
	/// Prefers the disk file, opened as a file stream that the caller must dispose, and falls back
	/// to the cached bytes. It returns null for a null name, when neither source exists, or after a
	/// logged exception.
	/// </summary>
	public Stream Load(string fileName)
	{
		if (fileName == null)
		{
			return null;
		}
		try
		{
			if (File.Exists(fileName))
			{
				return File.OpenRead(fileName);
			}
			LayoutFileBackup backup;
			if (this.backups.TryGetValue(fileName, out backup))
			{
				return new MemoryStream(backup.Content);
			}
		}
		catch (Exception ex)
		{
			qualeliaLogger.Log(Level.Warning, string.Concat(new string[]
			{
				"LayoutFileBackupStorage.Load() Failed to open file ",
				fileName,
				" (trying backup): ",
				ex.Message
			}));
		}
		return null;
	}

	public Stream LoadFromBackup(string fileName)
	{
		if (fileName == null)
		{
			return null;
		}
		try
		{
			LayoutFileBackup backup;
			if (this.backups.TryGetValue(fileName, out backup))
			{
				return new MemoryStream(backup.Content);
			}
		}
		catch (Exception ex)
		{
			qualeliaLogger.Log(Level.Warning, string.Concat(new string[]
			{
				"LayoutFileBackupStorage.LoadFromBackup() Failed to open file ",
				fileName,
				": ",
				ex.Message
			}));
		}
		return null;
	}

	public Stream LoadFromFile(string fileName)
	{
		if (fileName == null)
		{
			return null;
		}
		try
		{
			if (File.Exists(fileName))
			{
				// The whole file is read into memory, so the returned stream holds no open file
				// handle.
				byte[] array = File.ReadAllBytes(fileName);
				return new MemoryStream(array);
			}
		}
		catch (Exception ex)
		{
			qualeliaLogger.Log(Level.Warning, "LayoutFileBackupStorage.LoadFromFile() Failed to open file " + fileName + ": " + ex.Message);
		}
		return null;
	}

	/// <summary>
	/// Adds a new backup, or replaces only the content of an existing one and keeps its referencing
	/// layouts.
	/// </summary>
	public void SetBackup(string fileName, byte[] content)
	{
		if (!this.backups.ContainsKey(fileName))
		{
			LayoutFileBackup value = new LayoutFileBackup();
			value.Content = content;
			this.backups.Add(fileName, value);
			return;
		}
		this.backups[fileName].Content = content;
	}

	public void BeginSave()
	{
		this.backupSaving.BeginSaveLayout();
	}

	public void EndSave(Guid layoutId)
	{
		// Removing the layout everywhere first means that files no longer used by this save lose
		// the reference, while files used again get it back below.
		foreach (LayoutFileBackup backup in this.backups.Values)
		{
			backup.ReferencingLayouts.Remove(layoutId);
		}
		List<string> list = this.backupSaving.EndSaveLayout();
		foreach (string current in list)
		{
			// CacheFile refreshes the bytes from disk. If the file is missing or unreadable and no
			// earlier backup exists, no reference is recorded.
			this.CacheFile(current);
			if (this.backups.ContainsKey(current))
			{
				this.backups[current].ReferencingLayouts.Add(layoutId);
			}
		}
	}

	public void Write(XmlTextWriter writer, ISet<Guid> layoutIds)
	{
		foreach (KeyValuePair<string, LayoutFileBackup> keyValuePair in this.backups)
		{
			// Only references that also appear in layoutIds are written, in sorted order. A backup
			// with an empty intersection is skipped, so it drops out of the saved XML. For
			// example, references {A,B} with layoutIds {B,C} write only B.
			SortedSet<Guid> sortedSet = new SortedSet<Guid>(keyValuePair.Value.ReferencingLayouts);
			sortedSet.IntersectWith(layoutIds);
			if (sortedSet.Count != 0)
			{
				writer.WriteStartElement("Backup");
				writer.WriteElementString("FileName", keyValuePair.Key);
				writer.WriteStartElement("ReferencingLayouts");
				foreach (Guid current in sortedSet)
				{
					writer.WriteElementString("ReferencingLayout", current.ToString());
				}
				writer.WriteEndElement();
				string value = Convert.ToBase64String(keyValuePair.Value.Content, 0, keyValuePair.Value.Content.Length);
				writer.WriteElementString("Content", value);
				writer.WriteEndElement();
			}
		}
	}

	public void Read(XmlTextReader reader)
	{
		// Existing backups are discarded even when the element is empty; in both paths the reader
		// ends up past the closing element.
		this.backups.Clear();
		if (reader.IsEmptyElement)
		{
			reader.Read();
			return;
		}
		// ReadBackup stops on its own Backup end tag and the next Read moves past it, so an end
		// element seen here is the container's closing tag.
		while (reader.Read())
		{
			if (reader.NodeType == XmlNodeType.EndElement)
			{
				reader.Read();
				return;
			}
			if (reader.NodeType == XmlNodeType.Element && reader.Name == "Backup")
			{
				this.ReadBackup(reader);
			}
		}
	}

	private void CacheFile(string fileName)
	{
		// A missing file leaves any older backup untouched, and read failures are only logged at
		// debug level.
		try
		{
			if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
			{
				return;
			}
			if (this.backups.ContainsKey(fileName))
			{
				this.backups[fileName].Content = File.ReadAllBytes(fileName);
			}
			else
			{
				LayoutFileBackup value = new LayoutFileBackup();
				value.Content = File.ReadAllBytes(fileName);
				this.backups.Add(fileName, value);
			}
		}
		catch
		{
			qualeliaLogger.DebugFormat("Failed to load {0} for caching", fileName);
		}
	}

	private void ReadBackup(XmlTextReader reader)
	{
		LayoutFileBackup backup = new LayoutFileBackup();
		string fileName = null;
		while (reader.Read())
		{
			if (reader.NodeType == XmlNodeType.EndElement)
			{
				break;
			}
			if (reader.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			switch (reader.Name)
			{
			case "Content":
				backup.Content = Convert.FromBase64String(reader.ReadString());
				break;
			case "ReferencingLayouts":
				// Replaces the default set with a sorted set of the GUIDs that were read.
				backup.ReferencingLayouts = this.ReadReferencingLayouts(reader);
				break;
			case "FileName":
				fileName = reader.ReadString();
				break;
			}
		}
		// A Backup without a file name is dropped, and a repeated name overwrites the earlier
		// entry.
		if (!string.IsNullOrEmpty(fileName))
		{
			this.backups[fileName] = backup;
		}
	}

	private ISet<Guid> ReadReferencingLayouts(XmlReader reader)
	{
		if (reader.IsEmptyElement)
		{
			return new SortedSet<Guid>();
		}
		SortedSet<Guid> sortedSet = new SortedSet<Guid>();
		while (reader.Read())
		{
			if (reader.NodeType == XmlNodeType.EndElement)
			{
				break;
			}
			if (reader.NodeType == XmlNodeType.Element && reader.Name == "ReferencingLayout")
			{
				// new Guid throws on malformed text, and that exception propagates out of Read.
				sortedSet.Add(new Guid(reader.ReadString()));
			}
			else
			{
				// Any other node is skipped together with its subtree.
				reader.Skip();
			}
		}
		return sortedSet;
	}

	private readonly ILayoutFileBackupSaving backupSaving;

	/// <summary>
	/// Uses the default string comparer, which is case-sensitive, so paths that differ only in case
	/// become separate backups.
	/// </summary>
	private readonly Dictionary<string, LayoutFileBackup> backups = new Dictionary<string, LayoutFileBackup>();
}
