// Names the data store pages use for classes the client holds under others: the data store dialog
// (ibagn), the client's text lookup (ibalm), the status message texts (iocbq) and the spinner helper
// (iomao). Each is joined to that class.
global using PerformanceObjectDialog = ibagn;   // the file level page asks the open dialog for its diagnose provider
global using Helper = ibagn;                     // the ML pages hand a changed enable state on through the open dialog (Helper.Instance)
global using GuiKernel = ibagn;                  // the ML property pages report their edits to the open dialog (GuiKernel.Instance)

using System.Windows.Forms;
using qualelia;

/// <summary>The texts of the file level page by resource name (a missing text is its name).</summary>
internal static class ResourceLookup
{
	public static string GetString(string name) => ibalm.ibaa(name);
}

/// <summary>The texts of the HD event trigger page by resource name.</summary>
internal static class LanguageStrings
{
	public static string GetString(string name) => ibalm.ibaa(name);
}

/// <summary>The texts of the image trigger page by resource name.</summary>
internal static class Texts
{
	public static string Get(string name) => ibalm.ibaa(name);
}

/// <summary>The text of a server status message (MQTT level page).</summary>
internal static class StatusMessageHelper
{
	public static string GetText(StatusMessage message) => iocbq.ioca(message);
}

/// <summary>Shows a stored value in a spinner, clamped into its range (DB time level mode page).</summary>
internal static class NumericControlHelper
{
	public static void SetNumericdControl_Value(NumericUpDown spinner, double value) => iomao.ioma(spinner, value);
}

/// <summary>The open data store dialog as the MindSphere level page reaches it (ClientGlobals.MainForm).</summary>
internal static class ClientGlobals
{
	public static ibagn MainForm => ibagn.Instance;
}

/// <summary>The open data store dialog as the HD level page reaches it (ClientMain.m_documentmanager).</summary>
internal static class ClientMain
{
	public static ibagn m_documentmanager => ibagn.Instance;
}

internal partial class ibagn
{
	/// <summary>The dialog as the MindSphere and HD level pages ask it for the user's rights (Connection.UserRights / PdaClient).</summary>
	public ibagn Connection => this;

	public cytaRioUser UserRights => Authentication;

	public cytaRioUser PdaClient => Authentication;

	/// <summary>The server whose folders the file level page browses.</summary>
	public IPdaServerManager2 ServerManager => Server;

	/// <summary>A level page changed its level: its tree node follows it.</summary>
	public void UpdateArchiverTree() => SetSomethingChanged();

	public void MarkAsChanged() => SetSomethingChanged();

	// The client's data store menu entry (ClientInstanceControl.ShowServerDialog) drops the dialog when
	// loading failed (ibab), hands it its help (ald) and shows it only while connected with a
	// configuration read (ibaa).
	public bool ibab => LoadFailed;

	public HelpProvider ald
	{
		get { return HelpProvider; }
		set { HelpProvider = value; }
	}

	private bool clientConnected;

	public bool ibaa
	{
		get { return clientConnected && IsConfigAvailable; }
		set { clientConnected = value; }
	}

	/// <summary>An ML page changed the enable state of its location: the offset locations after it follow.</summary>
	/// <summary>An ML property page changed its location: its tree node follows it.</summary>
	public void ConfigurationModified(object configuration) => SetSomethingChanged();

	public void ConfigurationChanged() => SetSomethingChanged();

	public void PropageMLConfigurationChanges(qualelia.Server.Archiver.MLConfiguration ml) => ApplyEnableToOffsets(ml);
}

public partial class ibaau
{
	/// <summary>The server user of this connection (the MQTT level page checks its rights).</summary>
	public cytaRioUser CurrentUser => PropertyStore?.ibaa;
}

/// <summary>Strips the characters a file (or folder) name may not hold (the image trigger page): the file level page's rule.</summary>
internal static class FileNameHelper
{
	public static void CheckFileName(TextBox box, bool isDirectory, ref bool eventBlocker)
		=> qualelia.Client.Admin.ArchiverLevelFilesCtrl.removeInvalidFilenameChars(box, isDirectory, ref eventBlocker);
}

/// <summary>The kind of a dragged channel id (HD event trigger page): the client's channel id parser decides.</summary>
internal static class ChannelHelper
{
	public static qualelia.Client.Data.ChannelType GetChannelType(string id) => cytaRio.Data.ChannelIdParser.ParseChannelType(id);
}

/// <summary>The checked nodes of a tree, depth first (the techno fields page stores the checked signals).</summary>
internal static class TreeControlChecks
{
	public static System.Collections.Generic.IEnumerable<Crownwood.DotNetMagic.Controls.Node> EnumerateCheckedNodes(this Crownwood.DotNetMagic.Controls.TreeControl tree)
	{
		var pending = new System.Collections.Generic.Stack<Crownwood.DotNetMagic.Controls.Node>();
		for (int i = tree.Nodes.Count - 1; i >= 0; i--)
			pending.Push(tree.Nodes[i]);
		while (pending.Count > 0)
		{
			Crownwood.DotNetMagic.Controls.Node node = pending.Pop();
			if (node.Checked)
				yield return node;
			for (int i = node.Nodes.Count - 1; i >= 0; i--)
				pending.Push(node.Nodes[i]);
		}
	}
}

namespace cytaRio
{
	/// <summary>The texts of the HD events page by name (LanguageHelper.Translate): the client's texts (ibalm).</summary>
	internal static class LanguageHelper
	{
		public static string Translate(string key) => ibalm.ibaa(key);
	}
}

namespace qualelia.Client
{
	partial class ClientResources
	{
		/// <summary>Texts of the ML property pages by name (the name itself while the resources hold none).</summary>
		internal static string MLActiveToolTip => GetResString("MLActiveToolTip");
		internal static string MLActiveToolTip2 => GetResString("MLActiveToolTip2");
		internal static string lbModName2 => GetResString("lbModName2");
	}

	public partial class ClientInstanceControl
	{
		/// <summary>The client's help, handed to the data store dialog.</summary>
		private HelpProvider jc => GetHelpProvider();

		/// <summary>The I/O manager of the connected server (the HD events page takes the I/O configuration from it); null without a connection.</summary>
		public ServerIoManager IoManager => hj?.IoManager == null ? null : new ServerIoManager(hj.IoManager);

		/// <summary>The server's I/O manager as the HD events page reads it: its configuration.</summary>
		public sealed class ServerIoManager
		{
			private readonly IIoManager manager;

			public ServerIoManager(IIoManager manager)
			{
				this.manager = manager;
			}

			/// <summary>The server's I/O configuration; null while the server holds none.</summary>
			public IOManagerConfiguration Configuration
			{
				get
				{
					var ioConfig = manager.IoConfiguration;
					return ioConfig == null ? null : new IOManagerConfiguration(ioConfig, null);
				}
			}
		}
	}
}

/// <summary>The states of the archiver's performance report (ArchiverPerformanceDiag.Status) the performance page tells apart.</summary>
internal static class ArchiverDiagnoseStatus
{
	/// <summary>The archiver has not measured its load yet (no acquisition running): the page shows dashes.</summary>
	public const int NoData = 1;
}
