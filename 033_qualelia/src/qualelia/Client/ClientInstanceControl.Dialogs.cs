using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using qualelia.Logging;

namespace qualelia.Client
{
	// Members of ClientInstanceControl that the user, login and out-of-memory dialogs call
	// (PdaClientUserManager, ADHelperImplementation, OutOfMemoryForm) and none of its pieces declares.
	public partial class ClientInstanceControl
	{
		/// <summary>The number of this client instance in the process (counted from 0 as they are made).</summary>
		internal int ID
		{
			get { return m_id; }
		}

		/// <summary>The archive of the channel data this instance received (its data manager, when it keeps one).</summary>
		internal Data.IArchive m_archive
		{
			get { return DriverInterface as Data.IArchive; }
		}

		/// <summary>After a new login the rights, menus and status bar follow the server's user.</summary>
		internal void LoadServerConfiguration()
		{
			OnUserChanged();
		}

		/// <summary>True when the server keeps a layout in the user's layout folder (Users\&lt;folder&gt;).</summary>
		internal bool CheckLayoutSubdirInLayoutPath(string layoutDirectory)
		{
			return !string.IsNullOrEmpty(layoutDirectory) && HasLayoutOnPdaServer(layoutDirectory);
		}

		/// <summary>Deletes the layout the server keeps in the user's layout folder; autofix tells whether it was deleted.</summary>
		internal void CheckAndFixRepositorySubdir(ibaau server, string layoutDirectory, out bool autofix)
		{
			autofix = DeleteUserLayout(server, layoutDirectory);
		}

		/// <summary>Deletes the layout the server keeps in the user's layout folder; removed tells whether there was one.</summary>
		internal void RemoveLayoutsOfUser(string layoutDirectory, out bool removed)
		{
			removed = DeleteUserLayout(ibaa, layoutDirectory);
		}

		/// <summary>Makes sure the client's template folder exists, so the user's templates can be listed and saved.</summary>
		internal void EnsureTemplateSubdir()
		{
			Directory.CreateDirectory(qualelia.Utility.ClientPath.GetAbsolutePath("Templates"));
		}

		private bool DeleteUserLayout(ibaau server, string layoutDirectory)
		{
			if (server == null || string.IsNullOrEmpty(layoutDirectory))
				return false;
			try
			{
				IPdaServerFiles2 files = server.GetServerSideFileHandler() as IPdaServerFiles2;
				if (files == null || !HasLayoutOnPdaServer(layoutDirectory))
					return false;
				files.DeleteFiles("%serverpath%Users\\" + layoutDirectory, "currentlayout.lay");
				return true;
			}
			catch (Exception e)
			{
				qualeliaLogger.DebugFormat("Error deleting the layout of {0} on the server: {1}", layoutDirectory, e.Message);
				return false;
			}
		}
	}

	/// <summary>The client instances of this process (the client controls on its open forms).</summary>
	internal static class qualeliaClient
	{
		public static readonly ClientInstances ClientInstanceProvider = new ClientInstances();

		internal sealed class ClientInstances
		{
			public List<ClientInstance> GetClientInstances()
			{
				List<ClientInstance> instances = new List<ClientInstance>();
				foreach (Form form in Application.OpenForms)
					Collect(form, instances);
				return instances;
			}

			private static void Collect(Control parent, List<ClientInstance> instances)
			{
				foreach (Control control in parent.Controls)
				{
					ClientInstanceControl instance = control as ClientInstanceControl;
					if (instance != null)
						instances.Add(new ClientInstance(instance.ID, instance.m_archive));
					else
						Collect(control, instances);
				}
			}
		}

		internal sealed class ClientInstance
		{
			public readonly int Id;
			public readonly Data.IArchive ArchiveObject;

			public ClientInstance(int id, Data.IArchive archive)
			{
				Id = id;
				ArchiveObject = archive;
			}
		}
	}
}
