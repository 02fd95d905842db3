// The image trigger page (ArchiverImageTriggersCtrl) and its image server panel (ImageServerCtrl)
// under the names each uses for the other: the page is the panel's settings owner
// (garreNixSettings), the panel's readConfig/saveConfig/setGroupBoxText are what the page calls
// LoadData/ApplyChanges/SetServer.
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

namespace qualelia.UI
{
	public partial class ArchiverImageTriggersCtrl : garreNixSettings
	{
		PdaServerConnection garreNixSettings.ServerConnection
		{
			get { return server == null ? null : new PdaServerConnection(server); }
		}

		/// <summary>Folders are chosen and written as local (UNC) paths when the server runs on this computer.</summary>
		bool garreNixSettings.UsesADCredentials
		{
			get { return server != null && server.IsLocalhost(); }
		}

		/// <summary>The recorder of an image server: its camera module of the I/O configuration; null when the module is missing.</summary>
		string garreNixSettings.GetTriggerRecorderName(ImageTriggerServerConfig config)
		{
			if (config == null || ioConfig == null)
				return null;
			foreach (CModule module in ioConfig.Modules)
				if (module.ModuleNr == config.ModuleNr)
					return module.Name;
			return null;
		}
	}
}

namespace qualelia.Utility
{
	public partial class ImageServerCtrl
	{
		/// <summary>Shows the server the image servers' folders are on; without a connection the panel is read-only.</summary>
		public void SetServer(string serverName, bool connected)
		{
			setGroupBoxText(serverName, !connected);
		}

		public void LoadData(ImageTriggerServerConfig config, bool locked)
		{
			readConfig(config, locked);
		}

		public void ApplyChanges()
		{
			saveConfig();
		}
	}
}

namespace qualelia.UI
{
	public partial class ArchiverImageTriggersCtrl
	{
		/// <summary>The server connection as the data store tree hands it to the page (ibagq).</summary>
		public ibaau ibaa
		{
			get { return Server; }
			set { Server = value; }
		}
	}
}

namespace qualelia.Client.Admin
{
	partial class ArchiverLevelFilesCtrl
	{
		/// <summary>The server connection as the data store tree hands it to the page (ibagq): its paths and shares are tested through it.</summary>
		public ibaau ibaa
		{
			set { IPdaClient = value == null ? null : new PdaServerConnection(value); }
		}
	}
}
