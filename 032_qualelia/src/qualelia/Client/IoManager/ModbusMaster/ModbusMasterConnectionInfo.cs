/*
 * Wraps one connection's diagnostic record so a grid can bind to it even when no record exists.
 * UpdateInfo swaps the record in or out, and every property reads through it. While the record is
 * null, the properties fall back to "?" or 0. Active is the null test that the other getters
 * share.
 */
using System;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.ModbusMaster
{
	class ModbusMasterConnectionInfo
	{
		CModbusMasterConnectionDiag diag;

		public ModbusMasterConnectionInfo()
		{
		}

		public void UpdateInfo(CModbusMasterConnectionDiag diag)
		{
			this.diag = diag;
		}

		public bool Active
		{
			get { return diag != null; }
		}

		public bool Connected
		{
			// Short-circuits on Active, so diag is never dereferenced while it is null.
			get{ return Active && diag.Connected;}
		}

		public string Name
		{
			get
			{
				if (Active)
					return diag.Name;
				else
					return "?"; 
			}
		}

		public UInt32 ReadErrors
		{
			get
			{
				if (Active)
					return diag.ReadErrors;
				else
					return 0;
			}
		}

		public int MsgPerCycle
		{
			get
			{
				if (Active)
					return diag.MsgPerCycle;
				else
					return 0;
			}
		}

		public int UpdateTime
		{
			get
			{
				if (Active)
					return diag.UpdateTime;
				else
					return 0;
			}
		}

		public int ActCycleTime
		{
			get
			{
				if (Active)
					return diag.ActCycle;
				else
					return 0;
			}
		}

		public int AvgCycleTime
		{
			get
			{
				if (Active)
					return diag.AvgCycle;
				else
					return 0;
			}
		}

		public int MinCycleTime
		{
			get
			{
				// A MinCycle equal to int.MinValue is shown as 0 rather than as that extreme
				// value.
				if (Active && diag.MinCycle > int.MinValue)
					return diag.MinCycle;
				else
					return 0;
			}
		}

		public int MaxCycleTime
		{
			get
			{
				if (Active)
					return diag.MaxCycle;
				else
					return 0;
			}
		}
	}
}
