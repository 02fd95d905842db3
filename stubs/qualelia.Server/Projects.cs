// Stand-in for the acquisition server's projects (IPdaProjectManager5): a project is a zip in the server's
// Projects folder holding its I/O configuration and the layouts the client put into Projects/temp before
// saving; opening one applies its I/O configuration and puts its layouts back into Projects/temp, where the
// client fetches them. User management, server access (SAC), plug-ins, address books and retentive values are
// not held by this stand-in: its projects carry none of them. The project name is kept while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using qualelia.IoConfiguration;

namespace qualelia.Server.Host
{
	public partial class ServerManager : IPdaProjectManager5
	{
		const string IoConfigEntry = "IoConfig.xml";
		static string s_projectName = "";
		static string s_lastSavedFile;

		public string GetProjectName()
		{
			return s_projectName;
		}

		public void OpenProject(string projectName)
		{
			OpenProject(projectName, new PdaProjectOptions());
		}

		public void SaveProject(string projectName)
		{
			SaveProject(projectName, new PdaProjectOptions());
		}

		public string[] GetUsersInProject(string projectName, out bool userManagementIncluded, out bool sacIncluded)
		{
			PdaProjectInformation info = GetProjectInformation(projectName);
			userManagementIncluded = info.UserManagementIncluded;
			sacIncluded = info.SACIncluded;
			return info.Users.ToArray();
		}

		public void OpenProject(string projectName, string[] userLayouts, bool loadUserManagement, bool loadSac)
		{
			OpenProject(projectName, new PdaProjectOptions { UserLayoutsToLoad = userLayouts?.ToList(), UserManagement = loadUserManagement, SAC = loadSac });
		}

		public void SaveProject(string projectName, bool includeUserLayouts, bool includeUserManagement, bool includeSac)
		{
			SaveProject(projectName, new PdaProjectOptions { UserLayouts = includeUserLayouts, UserManagement = includeUserManagement, SAC = includeSac });
		}

		/// <summary>The server starts a project without a name; its I/O configuration stays.</summary>
		public void NewProject(bool clearUserLayouts, bool clearUserManagement, bool clearSac)
		{
			SetProject("", null);
		}

		/// <summary>What the project holds besides its I/O configuration and layouts: nothing here.</summary>
		public PdaProjectInformation GetProjectInformation(string projectName)
		{
			using (ZipArchive zip = OpenZip(projectName))
				if (zip.GetEntry(IoConfigEntry) == null)
					throw new InvalidDataException(projectName + " is no project: it holds no I/O configuration.");
			return new PdaProjectInformation
			{
				Users = new List<string>(),
				ServerPlugins = new List<ProjectServerPluginInfo>(),
				RetentiveModules = new List<string>(),
				AddressBooks = new List<ProjectAddressBookInfo>()
			};
		}

		/// <summary>Stops the acquisition, applies the project's I/O configuration and puts its layouts into Projects/temp.</summary>
		public void OpenProject(string projectName, PdaProjectOptions options)
		{
			string temp = ServerFiles.Resolve(@"%serverpath%Projects\temp", true);
			foreach (string file in Directory.GetFiles(temp))
				File.Delete(file);
			using (ZipArchive zip = OpenZip(projectName))
			{
				if (zip.GetEntry(IoConfigEntry) == null)
					throw new InvalidDataException(projectName + " is no project: it holds no I/O configuration.");
				foreach (ZipArchiveEntry entry in zip.Entries)
					using (Stream source = entry.Open())
					using (FileStream target = File.Create(Path.Combine(temp, Path.GetFileName(entry.FullName))))
						source.CopyTo(target);
			}
			string ioFile = Path.Combine(temp, IoConfigEntry);
			iocagx document = iocagx.iocbu(ioFile);
			File.Delete(ioFile);
			m_state.SetRunning(false, Info.ClientName);
			m_state.ApplyIoConfig(document, Info.ClientName + " (project " + projectName + ")");
			SetProject(projectName, s_lastSavedFile);
		}

		/// <summary>Writes Projects/name.zip from the server's I/O configuration and the layouts in Projects/temp.</summary>
		public void SaveProject(string projectName, PdaProjectOptions options)
		{
			if (string.IsNullOrWhiteSpace(projectName) || projectName.IndexOfAny(Path.GetInvalidFileNameChars().Concat(new[] { '\\' }).ToArray()) >= 0)
				throw new ArgumentException("'" + projectName + "' is no valid project name.");
			string temp = ServerFiles.Resolve(@"%serverpath%Projects\temp", true);
			string file = Path.Combine(ServerFiles.Resolve("%serverpath%Projects"), projectName + ".zip");
			using (FileStream stream = File.Create(file))
			using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create))
			{
				foreach (string source in new[] { ServerState.IoConfigPath }.Concat(Directory.GetFiles(temp, "*.lay")))
					using (Stream target = zip.CreateEntry(source == ServerState.IoConfigPath ? IoConfigEntry : Path.GetFileName(source)).Open())
					using (FileStream input = File.OpenRead(source))
						input.CopyTo(target);
			}
			m_state.Log("Project " + projectName + " saved by " + Info.ClientName, qualeliaMessageType.Info);
			SetProject(projectName, options?.ProjectSettings?.LastSavedFile);
		}

		public PdaProjectSettings GetCurrentProjectSettings()
		{
			return new PdaProjectSettings(s_lastSavedFile);
		}

		static ZipArchive OpenZip(string projectName)
		{
			string file = Path.Combine(ServerFiles.Resolve("%serverpath%Projects"), (projectName ?? "") + ".zip");
			if (!File.Exists(file))
				throw new FileNotFoundException("The server has no project " + projectName + ".");
			return new ZipArchive(File.OpenRead(file), ZipArchiveMode.Read);
		}

		void SetProject(string projectName, string lastSavedFile)
		{
			s_projectName = projectName;
			s_lastSavedFile = lastSavedFile;
			m_state.Notify(PdaServerManagerEventFlag.ProjectChanged, h => (h as IPdaServerManagerEventHandler2)?.OnProjectNameChanged(m_state.ServerName, projectName));
		}
	}
}
