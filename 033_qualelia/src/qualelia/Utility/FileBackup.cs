using System;
using System.IO;
using System.Linq;

namespace qualelia.Utility
{
	/// <summary>
	/// Keeps older copies of a file (log, layout) in a backup folder before it is rewritten. Each
	/// backup is named prefix_yyyyMMdd_HHmmss plus the file's extension; only the newest maxBackups
	/// copies younger than maxAgeDays days are kept.
	/// </summary>
	public static class FileBackup
	{
		public static void Backup(string fileName, string backupFolder, string prefix, int maxBackups, int maxAgeDays)
		{
			Backup(fileName, backupFolder, prefix, maxBackups, maxAgeDays, false);
		}

		/// <summary>keepFile copies the file (a layout still in use); otherwise it is moved away (a log that is started anew).</summary>
		public static void Backup(string fileName, string backupFolder, string prefix, int maxBackups, int maxAgeDays, bool keepFile)
		{
			if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
				return;
			if (!Directory.Exists(backupFolder))
				Directory.CreateDirectory(backupFolder);
			string ext = Path.GetExtension(fileName);
			string target = Path.Combine(backupFolder, prefix + "_" + File.GetLastWriteTime(fileName).ToString("yyyyMMdd_HHmmss") + ext);
			// Two backups within one second share the name; the newer one replaces the older.
			if (File.Exists(target))
				File.Delete(target);
			if (keepFile)
				File.Copy(fileName, target);
			else
				File.Move(fileName, target);

			DateTime oldest = DateTime.Now.AddDays(-maxAgeDays);
			FileInfo[] backups = new DirectoryInfo(backupFolder).GetFiles(prefix + "_*" + ext)
				.OrderByDescending(f => f.LastWriteTime).ToArray();
			for (int i = 0; i < backups.Length; i++)
			{
				if (i >= maxBackups || backups[i].LastWriteTime < oldest)
				{
					try { backups[i].Delete(); }
					catch (IOException) { }
				}
			}
		}
	}
}
