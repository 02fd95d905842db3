using System;

namespace qualelia.Utility
{
	/// <summary>
	/// Class for all qualelia Client file dir
	/// </summary>
	internal class ClientPath
	{
		static private String rootPath;
		
		/// <summary>
		/// Takes an absolute path and returns the relative one
		/// </summary>
		static public String GetRelativePath(String absPath)
		{
			if (absPath == null)
				return null;

			// This removes the first occurrence of the root anywhere in the string, not only as a
			// prefix. The match is case-sensitive.
			int pos = absPath.IndexOf(rootPath);
			if (pos > -1)
				return absPath.Remove(pos, rootPath.Length);
			return absPath;
		}

		/// <summary>
		/// Takes a relative path and returns the absolute one
		/// </summary>
		static public String GetAbsolutePath(String relPath)
		{
			if (relPath == null)
				return null;

			if (relPath.Length == 0)
				return rootPath;
			
			// Paths containing a colon or starting with a backslash are returned unchanged.
			if (relPath.IndexOf(':') != -1 || relPath[0] == '\\') //if there is a ':' or '\' means that there is already a root path in the string
				return relPath;
			
			return rootPath + relPath;
		}

		static public String SetRootPath(String path)
		{
			// A trailing backslash is ensured so that rootPath + relPath forms a path.
			if (!path.EndsWith("\\"))
				rootPath = path + "\\";
			else
				rootPath = path;
			return rootPath;
		}

		static ClientPath()
		{
			// Major versions below 6 use common application data. Later ones use local application
			// data.
			if (System.Environment.OSVersion.Version.Major < 6) //XP
				rootPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\qualelia\\cytaRio\\";
			else
				rootPath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\qualelia\\cytaRio\\";
		}
	}
}
