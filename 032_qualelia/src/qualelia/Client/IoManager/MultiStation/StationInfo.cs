/*
 * Wraps an iocamd record and exposes its fields under readable property names. Every setter writes
 * directly into the wrapped record. Synced is fixed at construction.
 */
namespace qualelia.Client.IoManager.MultiStation
{
	internal class StationInfo
	{
		private iocamd info;

		public bool Active
		{
			get
			{
				return info.ioce;
			}
			set
			{
				info.ioce = value;
			}
		}

		public string Name
		{
			get
			{
				return info.ioca;
			}
			set
			{
				info.ioca = value;
			}
		}

		public string Address
		{
			get
			{
				return info.iocb;
			}
			set
			{
				info.iocb = value;
			}
		}

		public int PortNr
		{
			get
			{
				return info.iocc;
			}
			set
			{
				info.iocc = value;
			}
		}

		public int SyncLink
		{
			get
			{
				return info.iocd;
			}
			set
			{
				info.iocd = value;
			}
		}

		/// <summary>
		/// The button editor reads this to limit port choice and to decide on a master reset.
		/// </summary>
		public bool Synced { get; private set; }
		
		public StationInfo(iocamd info, bool bSynced)
		{
			this.info = info;
			this.Synced = bSynced;
		}
	}
}
