using System;
using System.Windows.Forms;
using qualelia.HD.Client.Interfaces;
using qualelia.IoConfiguration;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client
{
	// Members of ClientInstanceControl that its pieces and its helpers (ChannelIdParser, the host
	// command handler, the I/O manager and dictionary menus) name and no piece declares.
	public partial class ClientInstanceControl
	{
		/// <summary>The HD server reader under the name the readable piece .WindowMenuAndLanguage uses.</summary>
		private IHdReader hdClient
		{
			get { return m_client; }
		}

		/// <summary>The live I/O configuration of the connected server (null while not connected), as ChannelIdParser reads it.</summary>
		internal CIoConfig ibab
		{
			get { return _config; }
		}

		/// <summary>Tools → User strings: edits the user strings the views show.</summary>
		private void OnShowDictionaryMenuClicked(object sender, EventArgs e)
		{
			ibahd(sender, e);
		}

		/// <summary>Tools → I/O manager: the I/O manager window of the connected server.</summary>
		private void OnIoManagerMenuClicked(object sender, EventArgs e)
		{
			ShowIoManager();
		}

		/// <summary>
		/// Opens 032's main window (iomjp) on the connected server's I/O configuration (its server manager is the
		/// client's connection ibaa, its configuration name the server's address) as a dialog of the client. The
		/// window sets ReopenDialog while it is made when it could not load the configuration (it has said why).
		/// </summary>
		partial void ShowIoManager()
		{
			ibaau server = ibaa;
			if (server == null)
				return;
			using (iomjp ioManagerForm = new iomjp(server, clientConfiguration.ServerInfo.Address, ServiceHost, this))
			{
				KeepTopOnScreen(ioManagerForm); // its toolbar and the tree's first nodes
				if (!ioManagerForm.ReopenDialog)
					ioManagerForm.ShowDialog(this);
			}
		}

		partial void ShowIoManager();
	}
}

/// <summary>The obfuscated look-ups ChannelIdParser makes in the live I/O configuration (ClientInstanceControl.ibab).</summary>
public static class LiveIoConfigCalls
{
	/// <summary>The module with the number (GetModule).</summary>
	public static CModule ibar(this CIoConfig config, int moduleNr)
	{
		return config.GetModule(moduleNr);
	}

	/// <summary>The signal with the id or name (Search).</summary>
	public static CSignal ibao(this CIoConfig config, string name)
	{
		return config.Search(name);
	}

	/// <summary>The group with exactly this name; null when there is none.</summary>
	public static CGroup ibaq(this CIoConfig config, string name)
	{
		return config.Groups == null ? null : Array.Find(config.Groups, g => g.Name == name);
	}
}

namespace qualelia.Client
{
	/// <summary>
	/// An observer of the client's server connection (ClientInstanceControl.m_ConnectionMonitor): a host
	/// that embeds the client sets it to hear when the server connects and disconnects.
	/// </summary>
	public interface IConnectionMonitor
	{
		void OnConnected();
		void OnDisconnected();
	}

	/// <summary>Where the client's configuration came from: its configuration file, or embedded in its ActiveX host.</summary>
	public enum ConfigurationOrigin
	{
		File,
		Embedded
	}

	/// <summary>How the client was started (ClientInstanceControl.StartupSettings).</summary>
	public class ClientStartupSettings
	{
		public ClientStartupSettings(ConfigurationOrigin origin)
		{
			Origin = origin;
		}

		public ConfigurationOrigin Origin { get; }
	}

	public partial class ClientInstanceControl
	{
		/// <summary>The observer of the server connection; none unless a host sets one.</summary>
		internal IConnectionMonitor m_ConnectionMonitor;

		/// <summary>An ActiveX client takes its configuration from its host.</summary>
		private ClientStartupSettings StartupSettings
		{
			get { return new ClientStartupSettings(IsActiveX ? ConfigurationOrigin.Embedded : ConfigurationOrigin.File); }
		}

		/// <summary>The layouts offered after the layouts of the server changed: the layout tool strip is rebuilt.</summary>
		private void UpdateLayoutCenter()
		{
			UpdateWorkspaceToolStrip();
		}

		/// <summary>The main window part the signal tree's result list works with: this control.</summary>
		internal ClientInstanceControl MainForm
		{
			get { return this; }
		}

		/// <summary>A channel chosen in the signal tree's result list goes to the watch window, as a double click in the tree does.</summary>
		internal void AddToChannelList(string channelId)
		{
			if (string.IsNullOrEmpty(channelId))
				return;
			AddChannelsToWatchWindow(new System.Collections.Generic.List<string> { channelId });
		}

		/// <summary>The views hold their refresh while channels are dragged out of the signal tree.</summary>
		internal void BeginSwitchDataObject()
		{
			ht.ibaat(true);
		}

		internal void EndSwitchDataObject()
		{
			ht.ibaat(false);
		}
	}
}

/// <summary>The view preferences of the client (ViewPreferences.cs) under the name ClientInstanceControl's piece .HdServerAndDocking uses.</summary>
internal class ibabq : qualelia.Client.View.ViewPreferences
{
	public ibabq(qualelia.Client.ClientInstanceControl clientInstanceControl)
		: base(clientInstanceControl)
	{
	}
}

namespace qualelia.Client
{
	/// <summary>The diagnose commands the readable piece .MenusAndToolbars names: the multi-station setup is 024's GetMultiStationConfig.</summary>
	internal enum DiagCommandTypeEx
	{
		MsMasterConfiguration = (int)qualelia.DiagCommandType.GetMultiStationConfig
	}

	/// <summary>
	/// The byte counters of the HD connection that the status bar shows as down and up rates. The HD
	/// reader of this tree has no transport to an HD server (qualelia.HD.Client), so there are no
	/// counters: GetTotals reports them invalid and the status bar shows no rate.
	/// </summary>
	internal static class HdTrafficCounter
	{
		public static bool GetTotals(out long received, out long sent)
		{
			received = 0;
			sent = 0;
			return false;
		}
	}

	public partial class ClientInstanceControl
	{
		/// <summary>The docked connection windows of the ActiveX client (client and server connection, HD client); an ActiveX host shows none of them.</summary>
		private Crownwood.DotNetMagic.Docking.Content m_contentConnClient, m_contentConnServer, m_contentHdClient;
		private Control conn_client { get { return m_contentConnClient?.Control; } }
		private Control conn_server { get { return m_contentConnServer?.Control; } }
		private Control hd_client { get { return m_contentHdClient?.Control; } }

		/// <summary>Refreshes the title after a project was opened.</summary>
		private void UpdateTitle(bool projectOpened)
		{
			UpdateTitle();
		}

		/// <summary>Puts the display combo box (owner drawn by VirtualComboBoxToolStrip_DrawItem) into the display tool strip.</summary>
		private void VirtualComboBoxToolStrip()
		{
			if (m_cmbDisplayCombo != null)
				return;
			m_cmbDisplayCombo = new ToolStripComboBox("displayCombo");
			if (m_toolStripDisplay != null)
				m_toolStripDisplay.Items.Add(m_cmbDisplayCombo);
		}

		/// <summary>Applies the rights of the logged on user to the menus and tool bars.</summary>
		private void UserHandling()
		{
			UpdateRights();
		}

		/// <summary>The tool strips take their images from the client's image list.</summary>
		private void LoadToolStripImages()
		{
			foreach (ToolStrip strip in new ToolStrip[] { m_toolStripStandard, m_toolStripActiveX, m_toolStripDisplay, m_toolStripLayouts, m_toolStripTools })
			{
				if (strip != null)
					strip.ImageList = m_ImageViewer;
			}
		}
	}
}

/// <summary>The signal look-up the client's view host (ClientViewHost.IsDigital) makes on the server connection.</summary>
public partial class ibaau
{
	/// <summary>
	/// True when the signal is digital: as the connected server's I/O configuration declares it, else
	/// as its id says; an id that does not parse counts as not digital.
	/// </summary>
	public bool IsDigital(string id)
	{
		CSignal signal = ClientCallBack?.IoConfiguration?.Search(id);
		if (signal != null)
			return signal.Digital;
		bool ok;
		qualelia.SignalId signalId = qualelia.SignalId.Parse(id, out ok);
		return ok && signalId.Digital;
	}
}

namespace qualelia.Client
{
	// The host commands MergeConfigurations, CleanupLayouts and TableConfiguration (HostCommandHandler)
	// under the names the handler calls.
	public partial class ClientInstanceControl
	{
		/// <summary>Merges the layouts of a layout file into the client's layouts (the import of the layout menu).</summary>
		internal void ibafz(object sender, EventArgs e)
		{
			ImportWorkspaceMenu(sender, e);
		}

		/// <summary>Lets the user clean up the client's layouts (the manage layouts dialog).</summary>
		internal void ibacw(object sender, EventArgs e)
		{
			EditWorkspaces_Click(sender, e);
		}

		/// <summary>Shows the table of the client's channels.</summary>
		internal void ibady(object sender, EventArgs e)
		{
			using (cytaRio.Dialogs.Monitor.ChannelsOverview overview = new cytaRio.Dialogs.Monitor.ChannelsOverview(this))
			{
				KeepTopOnScreen(overview); // its tab header
				overview.ShowDialog(this);
			}
		}

		/// <summary>
		/// CenterParent over a client window lower than the dialog puts its top above the screen: once shown it is kept
		/// inside it, as Windows places a centred dialog.
		/// </summary>
		static void KeepTopOnScreen(Form dialog)
		{
			dialog.Shown += (s, a) => dialog.Top = Math.Max(dialog.Top, Screen.FromControl(dialog).WorkingArea.Top);
		}
	}
}

namespace qualelia.Client
{
	// The signal pane of the client window (ic) under the names the readable piece .WindowMenuAndLanguage and the PDA signal
	// tree control (cytaRio/PdaSignalTreeControl.cs) use.
	public partial class ClientInstanceControl
	{
		internal ClientTreeControl _clientControl
		{
			get { return ic; }
		}

		private ClientTreeControl signalTree
		{
			get { return ic; }
		}

		/// <summary>The views take over the signal names of the new name mode.</summary>
		private void RefreshSignalNames(string eventOrigin, string eventCreator, qualelia.IoConfiguration.SignalNameMode mode)
		{
			ht.OnChannelsUpdated();
		}
	}

	public partial class ClientTreeControl
	{
		/// <summary>Fills the signal tree (the PDA signal tree control's host part).</summary>
		internal void OnFillSignalTree()
		{
			Fill();
		}

		/// <summary>Redraws the signal tree before a drop is processed.</summary>
		internal void OnUpdateSignalTree()
		{
			Refresh();
		}

		/// <summary>Labels the signals again in the current name mode.</summary>
		internal void UpdateHierarchyName()
		{
			Fill();
		}

		/// <summary>The name mode the tree shows its signals in.</summary>
		internal qualelia.IoConfiguration.SignalNameMode DisplayName
		{
			get { return cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx.SignalNameMode; }
		}
	}
}

public partial class ibaau
{
	/// <summary>
	/// The name of the data store configuration this client applied on the server last (empty until it
	/// applies one): a configuration change the server reports under another name came from elsewhere,
	/// and the client tells the user (ClientInstanceControl.OnArchiverConfigChanged).
	/// </summary>
	public string ibae { get; set; } = "";
}
