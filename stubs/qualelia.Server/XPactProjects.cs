// Stand-in for the acquisition server's X-Pact project load (DiagCommandType.XPactLoadProject, sent by the X-Pact
// interface page's "Load project" with the interface's CXPactProject: its hardware and project databases, logon,
// extra language). The real server reads the project's configurations, boards and board links from the X-Pact
// hardware and project databases; their tables are in no file here, and the stand-in has no database driver for
// them. It reads instead the file named as project database (a server path, "%serverpath%..." being its own folder):
// the project as XML in the members of CXPactProject (Configurations of CXPactConfiguration: Name, Boards of
// CXPactBoard: Name, SlotNr, IsRfm, Links of CXPactLink: LinkNr, InterfacePos). It reports its progress and hands the
// configurations back through the load's progress reporter (Completed), or the error that stopped the read.
using System;
using System.IO;
using System.Xml.Serialization;
using qualelia.IoConfiguration;

namespace qualelia.Server.Host
{
	public partial class DiagnoseProvider
	{
		static bool LoadXPactProject(XPactLoadProjectArgs args)
		{
			CXPactProject settings = args?.Project as CXPactProject;
			if (settings == null || args.Progress == null)
				return false;
			CXPactProject project;
			try
			{
				string file = ServerFiles.Resolve(settings.ProjectDb);
				args.Progress.ReportProgress(0, "Reading " + settings.ProjectDb);
				using (FileStream stream = File.OpenRead(file))
					project = (CXPactProject)new XmlSerializer(typeof(CXPactProject)).Deserialize(stream);
			}
			catch (Exception ex)
			{
				args.Progress.Completed(null, new InvalidOperationException("The project database " + settings.ProjectDb + " could not be read: " + (ex.InnerException ?? ex).Message));
				return true;
			}
			foreach (CXPactConfiguration configuration in project.Configurations)
				foreach (CXPactBoard board in configuration.Boards)
				{
					board.Configuration = configuration;
					foreach (CXPactLink link in board.Links)
						link.Board = board;
				}
			args.Progress.ReportProgress(100, project.Configurations.Count + " configurations read");
			args.Progress.Completed(project, null);
			return true;
		}
	}
}
