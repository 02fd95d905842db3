// Names the data store pages use for classes the client holds under others: the data store dialog
// (ibagn), the client's text lookup (ibalm), the status message texts (iocbq) and the spinner helper
// (iomao). Each is joined to that class.
global using PerformanceObjectDialog = ibagn;   // the file level page asks the open dialog for its diagnose provider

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
