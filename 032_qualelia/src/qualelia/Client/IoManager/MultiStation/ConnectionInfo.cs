/*
 * Holds one multi-station connection diagnostic snapshot and exposes its fields, with a fallback
 * for each when the snapshot is null. Update replaces the snapshot and reports whether any
 * compared field differs from the previous one.
 */
namespace qualelia.Client.IoManager.MultiStation
{
	class ConnectionInfo
	{
		qualelia.IoConfiguration.CMultiStationConnectionDiag diag;

		public ConnectionInfo(qualelia.IoConfiguration.CMultiStationConnectionDiag diag)
		{
			this.diag = diag;
		}

		/// <summary>
		/// Returns false for the same reference, including both null. A switch between null and
		/// non-null counts as a change without comparing fields.
		/// </summary>
		public bool Update(qualelia.IoConfiguration.CMultiStationConnectionDiag newDiag)
		{
			if (diag == newDiag)
				return false;

			if ((diag == null) != (newDiag == null))
			{
				diag = newDiag;
				return true;
			}

			// Only these eight fields are compared. The new snapshot is stored whatever the
			// result.
			bool bChanged = (
				diag.Connected != newDiag.Connected
					|| diag.IsData != newDiag.IsData
					|| diag.IsUnSynchronized != newDiag.IsUnSynchronized
					|| diag.IsMeasuring != newDiag.IsMeasuring
					|| diag.Name != newDiag.Name
					|| diag.EndPoint != newDiag.EndPoint
					|| diag.MsgRecv != newDiag.MsgRecv
					|| diag.MsgSent != newDiag.MsgSent);
			diag = newDiag;
			return bChanged;

		}

		public bool IsConnected
		{
			get { return (diag != null) && diag.Connected; }
		}

		public int Mode
		{
			get
			{
				// Returns 0 for no snapshot or neither flag set. IsData is checked first, so a
				// snapshot with both flags set yields 1.
				if (diag == null)
					return 0;
				if (diag.IsData)
					return 1;
				if (diag.IsUnSynchronized)
					return 2;
				return 0;
			}
		}

		public bool IsMeasuring
		{
			get
			{
				return (diag != null) && diag.IsMeasuring;
			}
		}

		
		public string Name
		{
			get { return (diag == null) ? "" : diag.Name; }
		}

		public string EndPoint
		{
			get { return (diag == null) ? "" : diag.EndPoint; }
		}

		public uint MsgRecv
		{
			get
			{
				return (diag == null) ? 0 : diag.MsgRecv;
			}
		}

		public uint MsgSent
		{
			get
			{
				return (diag == null) ? 0 : diag.MsgSent;
			}
		}
	}
}
