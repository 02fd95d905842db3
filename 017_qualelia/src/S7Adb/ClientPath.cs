/*
 * Converts paths between absolute form and form relative to a root, initially qualelia\cytaRio
 * under local application data with a trailing separator.
 */
using System;
using System.Collections.Generic;

namespace qualelia.S7Adb
{
    class ClientPath
    {
        static string rootPath;
        static ClientPath()
        {            
            rootPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            rootPath = System.IO.Path.Combine(rootPath, "qualelia", "cytaRio") + System.IO.Path.DirectorySeparatorChar;
        }

        public static string GetRelativePath(string absPath)
        {
            if (absPath == null)
                return null;

            // Strips the first occurrence of the root anywhere in the string; paths outside it
            // come back unchanged.
            int idx = absPath.IndexOf(rootPath);
            if (idx > -1)
                return absPath.Remove(idx, rootPath.Length);
            else
                return absPath;
        }

        public static string GetAbsolutePath(string relPath)
        {
            if (relPath == null)
                return null;

            if (relPath.Length == 0)
                return rootPath;
            // A colon or leading backslash marks an absolute path, e.g. "C:\x.xml" is returned as
            // is, while "a.xml" becomes root plus "a.xml".
            if (relPath.IndexOf(':') != -1 || relPath[0] == '\\')
                return relPath;

            return rootPath + relPath;
        }

        public static string SetRootPath(string path)
        {
            if (!path.EndsWith(@"\"))
                rootPath = path + @"\";
            else
                rootPath = path;
            return rootPath;
        }
    }
}
