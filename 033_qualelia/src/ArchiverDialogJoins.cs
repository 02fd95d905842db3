// The pages of the data store dialog (ibaia, HDEventsCtrl2, the Kafka topics page, the history
// server level) reach the dialog as MainForm.Instance: that is the data store dialog ibagn and its
// static Instance.
global using MainForm = ibagn;
// The data base level pages (DBTimeLevelCtrl, DBHanaConfigCtrl, the data base panels) reach the dialog as
// ArchiverServerProvider.Instance, the PostgreSQL page as ArchManager.Provider and its upload button as
// ConfigUploadHelper.
global using ArchiverServerProvider = ibagn;
global using ArchManager = ibagn;
global using ConfigUploadHelper = ibagn;
// The QDR level page and the image trigger page name it ArchiverClient (and its rights AppConfig).
global using ArchiverClient = ibagn;
global using AppConfig = ibagn;

using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

internal partial class ibagn
{
	/// <summary>The client instance the dialog edits the data stores of (ClientInstance).</summary>
	public qualelia.Client.ClientInstanceControl ClientInstanceControl
	{
		get { return ClientInstance; }
	}

	/// <summary>The signal images the pages' signal and event trees draw with.</summary>
	public ImageList SignalsImages
	{
		get { return SignalTreeImageList.List; }
	}

	/// <summary>
	/// A page starts editing a text in place (a tree label): Enter and, with includeCancel, Esc go to
	/// the editor and no longer close the dialog.
	/// </summary>
	internal void BeginTextEdit(bool includeCancel)
	{
		RemoveDefaultButtons(includeCancel);
	}

	/// <summary>The in-place edit is over: Enter and Esc close the dialog again.</summary>
	internal void EndTextEdit(bool includeCancel)
	{
		RestoreDefaultButtons(includeCancel);
	}

	/// <summary>The server whose data stores the dialog edits.</summary>
	public IPdaServerManager2 PdaServerManager
	{
		get { return Server; }
	}

	/// <summary>The archiver's diagnose provider the pages send their commands to (null without one).</summary>
	public IArchiverDiagnoseProvider GetArchiverClient()
	{
		return CreateDiagnoseProvider();
	}

	internal void DisableDefaultButton(bool includeCancel)
	{
		RemoveDefaultButtons(includeCancel);
	}

	internal void EnableDefaultButton(bool includeCancel)
	{
		RestoreDefaultButtons(includeCancel);
	}

	/// <summary>The archiver's diagnose provider the data base pages test their connection with.</summary>
	public IArchiverDiagnoseProvider GetServerHandle()
	{
		return CreateDiagnoseProvider();
	}

	public IArchiverDiagnoseProvider GetDiagnoseProvider()
	{
		return CreateDiagnoseProvider();
	}

	/// <summary>The dialog as the data base pages ask it for the user's rights (Client.Authentication.HasRight).</summary>
	public ibagn Client
	{
		get { return this; }
	}

	/// <summary>The server user editing the data stores.</summary>
	public cytaRioUser Authentication
	{
		get { return RightsProvider?.ibaa; }
	}

	/// <summary>The open data store dialog (ArchManager.Provider).</summary>
	public static ibagn Provider
	{
		get { return Instance; }
	}

	/// <summary>A page changed its level (name, active, locked): the selected node and the licence bar follow it.</summary>
	public void SetSomethingChanged()
	{
		Crownwood.DotNetMagic.Controls.Node node = tree.SelectedNode;
		ibagr data = (node?.Tag as ibajq)?.Data;
		IArchiverLevelConfiguration level = (IArchiverLevelConfiguration)data?.ibah ?? data?.ibac;
		if (level != null)
			UpdateLevelNode(node, level);
		UpdateSelectionState();
	}

	/// <summary>A page (QDR level) changed its level: the selected node and the licence bar follow it.</summary>
	public static void FireConfigChanged()
	{
		Instance?.SetSomethingChanged();
	}

	/// <summary>Whether the user may lock and unlock data stores (the QDR level page's lock box).</summary>
	public bool Right_Level2
	{
		get { return Authentication != null && Authentication.HasRight(PdaServerRightsFlag.ChangeLockedDataStores); }
	}

	/// <summary>A data base page changed its data base type: the licence bar counts the new type.</summary>
	public void InitializeCtrl()
	{
		UpdateSelectionState();
	}

	/// <summary>Upload button of a data base page: the level goes to the server with the whole configuration (as Apply does).</summary>
	public static void UploadConfiguration(DBLevelConfiguration level, IWin32Window owner)
	{
		Instance?.ApplyConfiguration(false);
	}
}

/// <summary>
/// Images of the event tree of the HD events page (ibaia) in MainForm.SignalsImages: folders use the
/// group image, events the message image; an inactive event gets the disabled overlay.
/// </summary>
internal static class TreeImageIndex
{
	public static readonly int Folder = SignalTreeImages.Group;
	public static readonly int Event = SignalTreeImages.InfoMsg;
	public static readonly int Active = -1;
	public static readonly int Inactive = SignalTreeImageList.OverlayDisabledIndex;
}
