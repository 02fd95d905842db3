using System;
using System.IO;
using System.Linq;

namespace qualelia.Utility
{
    /// <summary>Moves a file (a log) into a backup folder before it is written anew.</summary>
    internal static class FileBackup
    {
        /// <summary>
        /// Moves file to backupDir as prefix_yyyyMMdd_HHmmss with its extension, then keeps at most maxBackups
        /// backups of that prefix, none older than maxAgeDays.
        /// </summary>
        public static void Backup(string file, string backupDir, string prefix, int maxBackups, int maxAgeDays)
        {
            Directory.CreateDirectory(backupDir);
            if (File.Exists(file))
            {
                string ext = Path.GetExtension(file);
                string target = Path.Combine(backupDir, prefix + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ext);
                if (File.Exists(target))
                    File.Delete(target);
                File.Move(file, target);
            }
            DateTime oldest = DateTime.Now.AddDays(-maxAgeDays);
            FileInfo[] backups = new DirectoryInfo(backupDir).GetFiles(prefix + "_*")
                .OrderByDescending(f => f.LastWriteTime).ToArray();
            for (int i = 0; i < backups.Length; i++)
                if (i >= maxBackups || backups[i].LastWriteTime < oldest)
                    backups[i].Delete();
        }
    }
}
