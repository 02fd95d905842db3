using System;
namespace qualelia.Utility
{
    /// <summary>
    /// Static class containing the default path and some utility functions
    /// </summary>
    public static class ClientPath
    {
        /// <summary>
        /// After the static constructor or SetRootPath runs, this always ends with a backslash, so
        /// relative paths are appended without adding a separator.
        /// </summary>
        private static String rootPath;

        /// <summary>
        /// Removes the absolutepath part of a path, if avaialable, if not available it just returns the string
        /// </summary>
        public static String GetRelativePath(String absPath)
        {
            if (absPath == null)
                return null;
            // Matches the root anywhere in the string, not only at the start, and removes the
            // first occurrence. For example, root "C:\Data\" turns "C:\Data\a.txt" into "a.txt".
            int i = absPath.IndexOf(rootPath);
            if (i > -1)
                    return absPath.Remove(i, rootPath.Length);
            return absPath;
        }

        /// <summary>
        /// Adds the absolutepath part of a path, if not available, if available it just returns the string
        /// </summary>
        public static String GetAbsolutePath(String relPath)
        {
            if (relPath == null)
                return null;
            // An empty relative path means the root folder itself.
            if (relPath.Length == 0)
                return rootPath;
            // Any colon counts as absolute, for example a drive letter. A leading backslash is
            // also kept unchanged.
            if (relPath.IndexOf(':') != -1)
                return relPath;
            if (relPath[0] == '\\')
                return relPath;
            else
                return rootPath + relPath;
        }

        /// <summary>
        /// initializes the path to the client data folder
        /// </summary>
        static ClientPath()
        {
            // Major version 6 and above is Vista or later, which uses per-user local application
            // data. Earlier versions use the machine-wide common folder.
            if (Environment.OSVersion.Version.Major < 6)
            {
                //Windows versions before Vista
                rootPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            }
            else
            {
                // The local application data folder of the current user
                rootPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
            rootPath += "\\qualelia\\cytaRio\\";
        }

        /// <summary>
        /// Used by the serverconfigManager to set the path to the server data folder. THIS SHOULD ONLY BE
        /// USED BY THAT FUNCTION, NOT BY THE CLIENT!!
        /// </summary>
        public static String SetRootPath(String path)
        {
            // A null path throws here. A trailing backslash is added only when missing.
            if (!path.EndsWith("\\"))
                rootPath = path + "\\";
            else
                rootPath = path;
            return rootPath;
        }
    }
}
