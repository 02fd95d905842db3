// Stand-in for the acquisition server's server-side files (IPdaServerFiles3, GetServerSideFileHandler): the
// files below "%serverpath%", which is the stand-in's own folder. Server paths may use '\' and are matched to
// existing folders and files regardless of case, as on the server's Windows file system.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace qualelia.Server.Host
{
	public class ServerFiles : MarshalByRefObject, IPdaServerFiles3
	{
		const string Root = "%serverpath%";

		/// <summary>The local path of a server path; create makes the folder it names.</summary>
		public static string Resolve(string path, bool create = false)
		{
			string rest = path ?? "";
			string result = AppDomain.CurrentDomain.BaseDirectory;
			if (rest.StartsWith(Root, StringComparison.OrdinalIgnoreCase))
				rest = rest.Substring(Root.Length);
			else if (rest.StartsWith("/"))
				result = "/";
			foreach (string part in rest.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string match = Directory.Exists(result)
					? Directory.EnumerateFileSystemEntries(result).Select(Path.GetFileName).FirstOrDefault(n => string.Equals(n, part, StringComparison.OrdinalIgnoreCase))
					: null;
				result = Path.Combine(result, match ?? part);
			}
			if (create)
				Directory.CreateDirectory(result);
			return result;
		}

		public ServerFileInfo[] GetFilesInfo(string path, string pattern)
		{
			string folder = Resolve(path);
			if (!Directory.Exists(folder))
				return new ServerFileInfo[0];
			// several patterns are separated by ';' (e.g. "toc.ini;*.tsv", the address book files the I/O manager tracks)
			return (pattern ?? "*").Split(';').Where(p => p.Trim().Length > 0).SelectMany(p => Directory.GetFiles(folder, p.Trim()))
				.Distinct().Select(f => new ServerFileInfo(f)).ToArray();
		}

		public FileSystemEntry[] Browse(string path, bool bFilesOnly)
		{
			return Browse(path, bFilesOnly, "*");
		}

		public FileSystemEntry[] Browse(string path, bool bFilesOnly, string pattern)
		{
			string folder = Resolve(path);
			if (!Directory.Exists(folder))
				return new FileSystemEntry[0];
			IEnumerable<FileSystemEntry> folders = bFilesOnly ? Enumerable.Empty<FileSystemEntry>()
				: Directory.GetDirectories(folder).Select(d => new FileSystemEntry(Path.GetFileName(d), false));
			return folders.Concat(Directory.GetFiles(folder, pattern ?? "*").Select(f => new FileSystemEntry(Path.GetFileName(f), true))).ToArray();
		}

		public bool TestPath(string root, string path, string userName, bool requestWrite, out string errorMessage)
		{
			return TestPath(Path.Combine(root ?? "", path ?? ""), userName, "", false, requestWrite, out errorMessage);
		}

		/// <summary>Checks (and with bCreatePath makes) the folder; with bWriteAccess a file is written there and removed.</summary>
		public bool TestPath(string path, string username, string password, bool bCreatePath, bool bWriteAccess, out string errorMsg)
		{
			errorMsg = null;
			try
			{
				string folder = Resolve(path, bCreatePath);
				if (!Directory.Exists(folder))
				{
					errorMsg = "The folder " + path + " does not exist on the server.";
					return false;
				}
				if (bWriteAccess)
				{
					string probe = Path.Combine(folder, Guid.NewGuid().ToString("N"));
					File.WriteAllText(probe, "");
					File.Delete(probe);
				}
				return true;
			}
			catch (Exception ex)
			{
				errorMsg = ex.Message;
				return false;
			}
		}

		public void DeleteFiles(string[] files)
		{
			foreach (string file in files ?? new string[0])
			{
				string local = Resolve(file);
				if (File.Exists(local))
					File.Delete(local);
			}
		}

		public void DeleteFiles(string path, string filter)
		{
			string folder = Resolve(path);
			if (Directory.Exists(folder))
				foreach (string file in Directory.GetFiles(folder, filter ?? "*"))
					File.Delete(file);
		}
	}
}
