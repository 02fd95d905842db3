using System.Diagnostics;

namespace qualelia.Client
{
	partial class ClientConfiguration
	{
		/// <summary>
		/// The desktop link CreateShortcut writes: the properties it sets, saved through the shell link
		/// object of ShellShortcut. ShowWindow is the show command of the started client (0: the link's default).
		/// </summary>
		private class Shortcut
		{
			private readonly string path;

			public Shortcut(string path)
			{
				this.path = path;
			}

			public string TargetPath { get; set; }
			public string Arguments { get; set; }
			public string WorkingDirectory { get; set; }
			public string IconLocation { get; set; }
			public int ShowWindow { get; set; }

			public void Save()
			{
				using (ShellShortcut link = new ShellShortcut(path))
				{
					link.Target = TargetPath;
					link.Arguments = Arguments;
					link.WorkingDirectory = WorkingDirectory;
					link.IconPath = IconLocation;
					if (ShowWindow == 1 || ShowWindow == 2 || ShowWindow == 3 || ShowWindow == 7)
						link.WindowStyle = ShowWindow == 1 ? ProcessWindowStyle.Normal : ShowWindow == 3 ? ProcessWindowStyle.Maximized : ProcessWindowStyle.Minimized;
					link.Save();
				}
			}
		}
	}
}
