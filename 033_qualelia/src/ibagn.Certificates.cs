// The host of the certificate checks (UserManagementFormManager) calls the data store dialog ibagn as ServerSettingsForm.
global using ServerSettingsForm = ibagn;
using System;
using System.Windows.Forms;
using qualelia;
using qualelia.Server.Archiver;

// The members of the data store dialog that the certificate checks of its levels use (UserManagementFormManager):
// whether its server is connected or changed, its tree's menu, and the pages a certificate finding opens.
internal partial class ibagn
{
	internal bool IsConnected
	{
		get { return Server != null && Server.Connected; }
	}

	/// <summary>The certificates are part of the data store configuration: they changed when it did.</summary>
	internal bool CertificatesChanged
	{
		get { return IsConfigurationModified(); }
	}

	/// <summary>The data store dialog keeps no audit trail.</summary>
	internal bool AuditTrailChanged
	{
		get { return false; }
	}

	internal ContextMenuStrip CertificatesMenu
	{
		get { return TreeContextMenu; }
	}

	/// <summary>Selects the tree node of that name (its text in the current language).</summary>
	internal void OpenTab(string name)
	{
		SelectNodeByText(ibalm.ibaa(name));
	}

	/// <summary>
	/// Selects the level's node, so that its page (TControl, whose level levelOf gives) shows the level's
	/// connection and certificate settings.
	/// </summary>
	internal void EditLevel<TLevel, TControl>(TLevel level, Func<TControl, TLevel> levelOf) where TLevel : class where TControl : Control
	{
		SelectNode<TLevel, ibajq>(level, m => (m.ibal as TLevel) ?? (m.ibaj as TLevel));
	}

	/// <summary>Selects the node of the licence (store) the certificate finding names.</summary>
	internal void EditServerLicence(string name)
	{
		SelectNodeByText(name);
	}
}

/// <summary>Where a server runs.</summary>
internal static class ServerDiagnose
{
	/// <summary>True when the name is this computer (localhost, a loopback address, its name or one of its addresses).</summary>
	public static bool IsLocalServerName(string name)
	{
		return iocaEndPoint.IsLocal(name);
	}
}
