using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia.Certificates;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using hd = qualelia.HD.Common;

namespace qualelia.Client
{
	/// <summary>
	/// Window style a user is forced into after login (UserRight.DisplayStyle, stored as style + 1 in
	/// bits 14-16 of the client rights), in the order of the client's window styles: NotSet when
	/// the user has none, Full when the two servers force different ones.
	/// </summary>
	public enum DisplayStyleFlags
	{
		NotSet = -1,
		Default = 0,
		Normal = 1,
		Full = 2,
		Kiosk = 3,
		Presenter = 4,
		FullArea = 5,
		Viewer = 6
	}

	/// <summary>
	/// The rights of the user of a client window: the combined rights of the acquisition and the
	/// archive server (UserRight), plus the acquisition server's own user record (ServerRights)
	/// where a check concerns that server alone.
	/// </summary>
	public class ClientRights : UserRight
	{
		public ServerUserRights ServerRights => new ServerUserRights(PdaUserRights, HdUserRights);
	}

	/// <summary>
	/// The user records of the servers a client right is checked against: client rights of the
	/// acquisition server's user, HD client rights and the layout folder of the HD server's user.
	/// </summary>
	public class ServerUserRights
	{
		private readonly cytaRioUser pdaUser;
		private readonly qualelia.HD.Common.PdaClientUser hdUser;

		public ServerUserRights(cytaRioUser pdaUser, qualelia.HD.Common.PdaClientUser hdUser)
		{
			this.pdaUser = pdaUser;
			this.hdUser = hdUser;
		}

		public bool HasRight(PdaClientRightsFlag right)
		{
			return pdaUser.HasRight(right);
		}

		public bool HasRight(qualelia.HD.Common.PdaClientUser.ClientFlags right)
		{
			return hdUser.HasRight(right);
		}

		public string LayoutDirectory
		{
			get { return hdUser.LayoutDirectory; }
		}
	}

	/// <summary>A property page that follows the lock of the configuration it shows.</summary>
	public interface IibaLockableCtrl
	{
		void UpdateLockState();
	}

	/// <summary>A property page of a data store: loads from a qualeliaCommonConfigurationProxyItem and saves back into it.</summary>
	public interface IibaPropertyPageCtrl
	{
		void LoadConfiguration(object data);
		void SaveConfiguration();
	}

	/// <summary>What a property page is handed: the configuration object the page edits (e.g. a Kafka time level).</summary>
	public class qualeliaCommonConfigurationProxyItem
	{
		public qualeliaCommonConfigurationProxyItem(object configuration)
		{
			Configuration = configuration;
		}

		public object Configuration { get; }
	}

	/// <summary>
	/// Copies files of the server (ServerFileInfo, reached through their UNC names) to the client:
	/// into the folder localPath, or, with toFile, a single file to the file name localPath.
	/// </summary>
	public class ServerFileDownloadDialog : FileCopyForm
	{
		readonly ServerFileInfo[] files;
		readonly string localPath;
		readonly bool toFile;

		public ServerFileDownloadDialog(ServerFileInfo[] files, string localPath, IPdaServerFiles serverFiles, bool toFile)
		{
			this.files = files;
			this.localPath = localPath;
			this.toFile = toFile;
		}

		protected override List<KeyValuePair<string, string>> GetCopies(out string error)
		{
			error = null;
			if (files.Any(f => string.IsNullOrEmpty(f.UNCFileName)))
			{
				error = localPath;
				return null;
			}
			if (toFile && files.Length == 1)
				return new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(files[0].UNCFileName, localPath) };
			return files.Select(f => new KeyValuePair<string, string>(f.UNCFileName, Path.Combine(localPath, Path.GetFileName(f.UNCFileName)))).ToList();
		}
	}

	/// <summary>
	/// The client application's part in saving a layout (qualeliaLayout.UpdateXml): while a layout is
	/// written, the files its views refer to are collected in the backup storage and afterwards
	/// recorded as referenced by that layout.
	/// </summary>
	public class PdaClientApplication
	{
		public PdaClientApplication(LayoutFileBackupStorage backupStorage)
		{
			BackupStorage = backupStorage;
		}

		public LayoutFileBackupStorage BackupStorage { get; }

		public void BeginUpdateLayoutGuids()
		{
			BackupStorage.BeginSave();
		}

		public void SaveLayoutGuids(Guid layoutId)
		{
			BackupStorage.EndSave(layoutId);
		}
	}
}

namespace qualelia
{
	/// <summary>
	/// Signal box of the HD event trigger page (HDEventTriggerCtrl): the signal tree of an I/O
	/// configuration as drop-down, holding the chosen signal id.
	/// </summary>
	public class SignalComboBox : cytaRio.Gui.SignalComboBase
	{
		public static SignalComboBox Create(Control placeholder, cytaRio.Shared.Gui.Controls.Tree.SignalTreeFilter filter, bool addUnassigned, string unassignedText, int unassignedImageIndex)
		{
			return Replace(new SignalComboBox(), placeholder, filter, addUnassigned, unassignedText, unassignedImageIndex);
		}

		public CIoConfig IoConfig
		{
			get { return CurrentConfig; }
			set { CurrentConfig = value; }
		}

		public SignalId Signal
		{
			get { return CurrentId; }
			set { CurrentId = value; }
		}
	}

	/// <summary>
	/// Certificate choice of a settings page that is applied only when the page is stored: the box
	/// (the I/O manager's CertificateComboBox) edits a pending copy of the certificate reference,
	/// Apply writes its thumbprint into the configuration.
	/// </summary>
	public class CertificateComboHandler
	{
		readonly qualelia.Client.CertificateComboBox box;
		PendingCertificate pending;

		CertificateComboHandler(qualelia.Client.CertificateComboBox box)
		{
			this.box = box;
		}

		/// <summary>Puts the box in the place of the designer's combo box; suffix tells its remembered choice apart.</summary>
		public static CertificateComboHandler Create(ComboBox placeholder, string suffix)
		{
			return new CertificateComboHandler(qualelia.Client.CertificateComboBox.ReplaceComboBox(placeholder, suffix));
		}

		public bool Enabled
		{
			get { return box.Enabled; }
			set { box.Enabled = value; }
		}

		/// <summary>Shows the certificates the context offers, with the configured one selected.</summary>
		public void Initialize(qualelia.Client.ConfigurationContext context, ICertificateInfo certificate)
		{
			pending = certificate == null ? null : new PendingCertificate(certificate);
			box.Unbind();
			box.Bind(context, pending);
		}

		/// <summary>Writes the chosen certificate into the configuration.</summary>
		public void Apply()
		{
			if (pending != null)
				pending.Target.Thumbprint = pending.Thumbprint;
		}

		sealed class PendingCertificate : ICertificateInfo
		{
			public PendingCertificate(ICertificateInfo target)
			{
				Target = target;
				Thumbprint = target.Thumbprint;
			}

			public ICertificateInfo Target { get; }

			public string Thumbprint { get; set; }

			public CertificateRequirement CertificateRequirements => Target.CertificateRequirements;

			public string DisplayName => Target.DisplayName;
		}
	}
}

namespace qualelia.Driver
{
	/// <summary>An item of a data request of the client's OPC driver; it takes the samples the server sends for it.</summary>
	internal abstract class DriverItem
	{
		/// <summary>Only valid items are requested (ReferencedArray leaves the others out).</summary>
		public bool Valid { get; set; }

		public abstract void HandleNewData(byte[] data, TimeRange range);
	}

	/// <summary>An OPC item of the client's OPC server; DataHandlingThread hands it each data message in the background.</summary>
	internal abstract class OPCItem
	{
		public abstract void HandleNewData(IoDataMessage message, DateTime processTime, DateTime addTimestampTime);
	}
}

namespace qualelia.Client.View
{
	/// <summary>What the HD events page (ibaia) edits: the I/O configuration and the HD event level.</summary>
	public class HDEventsConfiguration
	{
		public HDEventsConfiguration(CIoConfig ioConfig, HDArchiverLevelConfiguration archiveConfig)
		{
			IoConfig = ioConfig;
			ArchiveConfig = archiveConfig;
		}

		public CIoConfig IoConfig { get; }

		public HDArchiverLevelConfiguration ArchiveConfig { get; }
	}

	/// <summary>A configuration page: SetConfiguration shows a configuration, GetConfiguration stores the edits back.</summary>
	public interface ConfigurationElement
	{
		void SetConfiguration(object configuration);
		void GetConfiguration();
	}

	/// <summary>A page that depends on the user's authorization on the server (a non-empty token means not authorized).</summary>
	public interface AdvancedViewElement
	{
		void SetAuthorized(string aToken);
		void UpdateEnabling();
	}

	/// <summary>
	/// Channel id parser of the HD events page: resolves I/O signal ids against the configuration
	/// being edited rather than the connected server's.
	/// </summary>
	public class IONameParserWithSlicePrefix : cytaRio.Data.ChannelIdParser
	{
		public IONameParserWithSlicePrefix(ClientInstanceControl client, CIoConfig ioConfig)
			: base(client, ioConfig)
		{
		}

		public void SetIoConfiguration(CIoConfig ioConfig)
		{
			SetIoConfig(ioConfig);
		}
	}
}

namespace Qualelia.PDA.Views
{
	/// <summary>
	/// The destination a layout is imported into (qualeliaLayout.MakeFromStream): it knows which of
	/// its own technostrings stands for a technostring of the imported layout.
	/// </summary>
	public class View
	{
		readonly Dictionary<string, string> techStrings;

		public View(IDictionary<string, string> techStrings)
		{
			this.techStrings = new Dictionary<string, string>(techStrings, StringComparer.OrdinalIgnoreCase);
		}

		public bool FindTechString(string techString, out string replacement)
		{
			return techStrings.TryGetValue(techString, out replacement);
		}
	}
}

namespace Qualelia.Client.Properties
{
	/// <summary>Images of the layout list (qualeliaLayout): the focus marker drawn in the gutter of the selected entry.</summary>
	internal static class Resources
	{
		static Bitmap focusGutterIndicator;

		public static Bitmap focus_gutter_indicator
		{
			get
			{
				if (focusGutterIndicator == null)
				{
					Bitmap bitmap = new Bitmap(16, 16);
					using (Graphics g = Graphics.FromImage(bitmap))
					{
						g.Clear(Color.Transparent);
						g.FillPolygon(Brushes.DarkOrange, new[] { new Point(4, 3), new Point(12, 8), new Point(4, 13) });
					}
					focusGutterIndicator = bitmap;
				}
				return focusGutterIndicator;
			}
		}
	}
}

namespace qualeliaChannelTreeView
{
	/// <summary>
	/// The acquisition server's channel tree of a client window (ibacs): the signal tree of the I/O
	/// configuration, channels named by their channel ids ("full names").
	/// </summary>
	public class ChannelTreeViewPda : cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx
	{
		qualelia.Client.View.ChannelTreeFilter filter;

		/// <summary>The tree of a client window; the window's adapter (ibacs) hands it the I/O configuration.</summary>
		public ChannelTreeViewPda(qualelia.Client.ClientInstanceControl client)
		{
		}

		/// <summary>This tree shows no I/O configuration buttons of its own; the flag records the caller's wish for views that ask.</summary>
		public bool HideIOConfigButtons { get; set; }

		/// <summary>The channel kinds shown, as the view API names them.</summary>
		public new qualelia.Client.View.ChannelTreeFilter Filter
		{
			get { return filter; }
			set
			{
				filter = value;
				var f = cytaRio.Shared.Gui.Controls.Tree.SignalTreeFilter.None;
				if ((value & qualelia.Client.View.ChannelTreeFilter.Analog) != 0)
					f |= cytaRio.Shared.Gui.Controls.Tree.SignalTreeFilter.Analog;
				if ((value & qualelia.Client.View.ChannelTreeFilter.Digital) != 0)
					f |= cytaRio.Shared.Gui.Controls.Tree.SignalTreeFilter.Digital;
				if ((value & qualelia.Client.View.ChannelTreeFilter.Text) != 0)
					f |= cytaRio.Shared.Gui.Controls.Tree.SignalTreeFilter.Technostring;
				if ((value & qualelia.Client.View.ChannelTreeFilter.Vector) != 0)
					f |= cytaRio.Shared.Gui.Controls.Tree.SignalTreeFilter.Vector;
				base.Filter = f;
			}
		}

		/// <summary>The channel id of a signal or special node; null for modules and groups.</summary>
		public string GetFullName(Crownwood.DotNetMagic.Controls.Node node)
		{
			if (node == null)
				return null;
			CSignal signal = node.Tag as CSignal;
			if (signal != null)
				return cytaRio.Shared.Gui.Data.PdaId.CreateId(signal);
			if (node.Tag is ulong nr)
				return new qualelia.SignalId(nr).ToString();
			return null;
		}

		public Crownwood.DotNetMagic.Controls.Node GetNodeForFullName(string fullName)
		{
			qualelia.SignalId id;
			if (string.IsNullOrEmpty(fullName) || !cytaRio.Shared.Gui.Data.PdaId.ParseSignalId(fullName, out id))
				return null;
			return GetSpecialNode(id) ?? GetSignalNode(id);
		}
	}
}
