using System;
using System.IO;

namespace qualelia.Utility
{
    /// <summary>Paths of the program's own files and folder housekeeping.</summary>
    public static class CPath
    {
        /// <summary>A path relative to the program folder; Windows separators are accepted.</summary>
        public static string GetAbsolutePath(string relative)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (relative ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar));
        }

        /// <summary>Deletes every file and sub folder of <paramref name="path"/>; the folder itself stays.</summary>
        public static void ClearDirectory(string path)
        {
            var dir = new DirectoryInfo(path);
            if (!dir.Exists) return;
            foreach (FileInfo f in dir.GetFiles())
            {
                f.Attributes = FileAttributes.Normal;
                f.Delete();
            }
            foreach (DirectoryInfo d in dir.GetDirectories())
            {
                ClearDirectory(d.FullName);
                d.Delete(true);
            }
        }
    }
}
