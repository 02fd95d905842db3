// The file level's "Level", "Advanced" and "Cleanup" pages (cytaRio/Client/Controls/ArchiverConfig)
// reach the data store dialog as ArchiverLevelPage.instance, their texts by PdaStringTable keys and
// their signal box images as Icons and StyleId (indices of the signal tree images).
global using ArchiverLevelPage = ibagn;

using System.IO;
using qualelia;
using qualelia.IoConfiguration;
using cytaRio.Client.Controls.ArchiverConfig;

/// <summary>Images of the fixed entries of the level pages' signal boxes.</summary>
public enum Icons
{
	Boolean = SignalTreeImages.Digital,
	Signal = SignalTreeImages.Analog
}

/// <summary>Images of the enable entries of the ML pages' signal boxes: always (running) and never (stopped).</summary>
public enum StyleId
{
	EnableAlways = SignalTreeImages.Running,
	EnableNever = SignalTreeImages.Stopped
}

/// <summary>The ML wizard's type pictures (Helper.Instance.Icons): the ML images of the data store tree.</summary>
internal static class HdViewImages
{
	public const int MLAdd = ibai.ibaak;
	public const int MLOffsetAdd = ibai.ibaam;
	public const int MLPreWelderAdd = ibai.ibaao;
	public const int MLRevAdd = ibai.ibaap;
	public const int MLDivAdd = ibai.ibaaq;
}

internal partial class ibagn
{
	public static ibagn instance => Instance;

	/// <summary>The tree's images (the ML wizard shows the ML type pictures from them).</summary>
	public System.Windows.Forms.ImageList Icons => TreeImages;

	/// <summary>A level page changed its level: its tree node follows it.</summary>
	public void LevelDataChanged() => SetSomethingChanged();

	/// <summary>The user's rights on the server (the lock box of the level page).</summary>
	public cytaRioUser serverRights => Authentication;

	/// <summary>The server connection of the cleanup page (its disk space query).</summary>
	public ServerConnector m_serverConnector => new ServerConnector(Server);

	public sealed class ServerConnector
	{
		private readonly ibaau server;

		public ServerConnector(ibaau server)
		{
			this.server = server;
		}

		/// <summary>The client side of the connection; null without a server.</summary>
		public ClientSide Client => server == null ? null : new ClientSide(server);
	}
}

namespace cytaRio.Client.Controls.ArchiverConfig
{
	/// <summary>Keys of the level pages' texts (looked up by Localizer).</summary>
	internal static class PdaStringTable
	{
		public const string FilePasswordTooltip = "FilePasswordTooltip";
		public const string Inactive = "Inactive";
		public const string FreeSpaceOnDisk = "FreeSpaceOnDisk";
		public const string TotalSpaceOnDisk = "TotalSpaceOnDisk";
	}

	/// <summary>The disk space of a level's folder (the cleanup page).</summary>
	internal static class ServerFilesDiskSpace
	{
		/// <summary>
		/// Free and total bytes of the drive holding path, as this computer reaches it (a folder of a
		/// server on this computer, or a share); false when the drive can't be read from here.
		/// </summary>
		public static bool GetFreeSpace(this IPdaServerFiles files, string path, string userName, string password, ref ulong freeSpace, ref ulong totalSpace)
		{
			if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
				return false;
			DriveInfo drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path)));
			if (!drive.IsReady)
				return false;
			freeSpace = (ulong)drive.AvailableFreeSpace;
			totalSpace = (ulong)drive.TotalSize;
			return true;
		}
	}
}

namespace qualelia.Client.Properties
{
	partial class Resources
	{
		/// <summary>Texts of the level page: the file password rule and the flush question.</summary>
		internal static string FilePassword => ResourceManager.GetString("FilePassword", resourceCulture);
		internal static string FlushWarning => ResourceManager.GetString("FlushWarning", resourceCulture);
	}
}
