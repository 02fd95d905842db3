using System.Collections.Generic;
using qualelia.Client.Data;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
	/// <summary>
	/// The client application as the preferences page (ClientPreferencesTab) reaches it through its
	/// client window: the I/O configuration its signal tree shows, the layouts offered for the start,
	/// and the source the views take their licences from.
	/// </summary>
	internal sealed class ClientApplication
	{
		private readonly ClientInstanceControl owner;

		public ClientApplication(ClientInstanceControl owner)
		{
			this.owner = owner;
		}

		/// <summary>The I/O configuration the item editors show: the one set here, else the connected server's.</summary>
		public CIoConfig IoConfiguration
		{
			get { return owner.ItemEditorInfo.IoConfig ?? owner._config; }
			set { owner.ItemEditorInfo.IoConfig = value; }
		}

		/// <summary>The client's layouts, by name, as the start-up layout box offers them.</summary>
		public List<FilenameValueObject> AvailableLayouts
		{
			get
			{
				List<FilenameValueObject> result = new List<FilenameValueObject>();
				foreach (qualelia.Data.qualeliaLayout layout in owner.LayoutCollection.Layouts)
					result.Add(new FilenameValueObject(layout.Name));
				return result;
			}
		}

		/// <summary>The offered layout of that name; null when the client has none.</summary>
		public FilenameValueObject GetLayoutForStartUp(string name)
		{
			return AvailableLayouts.Find(l => l.ChannelIo == name);
		}

		/// <summary>The views give back the licences of the old source and take them from the new one.</summary>
		public void SetLicenseSource(LicenseSource oldSource, LicenseSource newSource)
		{
			if (oldSource != newSource)
				owner.Views.RebuildLicenses(true);
		}
	}

	/// <summary>The channels the client window records (its archive) with their buffer sizes, for the preferences' estimate.</summary>
	internal sealed class ClientRecordings
	{
		private readonly ClientInstanceControl owner;

		public ClientRecordings(ClientInstanceControl owner)
		{
			this.owner = owner;
		}

		/// <summary>Fills the lists (when not null) with the recorded channels; stats is null when the client keeps no archive.</summary>
		public void GetRecordedChannels(List<IChannelInfo2> channels, List<IChannelInfo2> textChannels, out RecordedChannelStats stats)
		{
			stats = null;
			IArchive archive = owner.m_archive;
			if (archive == null)
				return;
			IFileInfo info;
			archive.GetChannelCount(channels, textChannels, out info);
			if (info == null)
				return;
			stats = new RecordedChannelStats
			{
				ChannelCount = info.ChannelCount + info.TextChannelCount,
				TotalSize = info.BufferSize + info.TextBufferSize
			};
		}
	}

	public partial class ClientInstanceControl
	{
		internal ClientApplication m_app
		{
			get { return new ClientApplication(this); }
		}

		internal ClientRecordings m_connectMngr
		{
			get { return new ClientRecordings(this); }
		}

		/// <summary>The layouts of the client window (ik).</summary>
		internal qualeliaLayoutCollection LayoutCollection
		{
			get { return ik; }
		}
	}
}

namespace qualelia.Client.Properties
{
	partial class Resources
	{
		/// <summary>The question before the client's settings are reset.</summary>
		internal static string ResetClient
		{
			get { return ConfirmResetClientSettings; }
		}
	}
}
