/*
 * Wraps one connection diagnostic record so that a grid row can bind to it. UpdateInfo swaps the
 * record in, or clears it with null. While no record is set, every property returns a neutral
 * value: "?", 0, false or "".
 */
namespace qualelia.Client.IoManager.Sinamics
{
internal class SinamicsConnectionInfo
{
	private qualelia.IoConfiguration.CSinamicsXplorerDiag diag;

	public bool Configured => diag != null;

	public bool Connected
	{
		get
		{
			if (Configured)
			{
				return diag.Connected;
			}
			return false;
		}
	}

	public string Name
	{
		get
		{
			if (Configured)
			{
				return diag.Name;
			}
			return "?";
		}
	}

	public int NrErrors
	{
		get
		{
			if (Configured)
			{
				return diag.NrErrors;
			}
			return 0;
		}
	}

	public int UpdateTime
	{
		get
		{
			if (Configured)
			{
				return diag.UpdateTime;
			}
			return 0;
		}
	}

	public float ActUpdateTime
	{
		get
		{
			if (Configured)
			{
				return diag.ActUpdateTime;
			}
			return 0f;
		}
	}

	public float ActCycleTime
	{
		get
		{
			if (Configured)
			{
				return diag.ActCycle;
			}
			return 0f;
		}
	}

	public float AvgCycleTime
	{
		get
		{
			if (Configured)
			{
				return diag.AvgCycle;
			}
			return 0f;
		}
	}

	public float MinCycleTime
	{
		get
		{
			// A MinCycle of float.MaxValue is reported as 0 rather than as a huge number.
			if (Configured && diag.MinCycle < float.MaxValue)
			{
				return diag.MinCycle;
			}
			return 0f;
		}
	}

	public float MaxCycleTime
	{
		get
		{
			if (Configured)
			{
				return diag.MaxCycle;
			}
			return 0f;
		}
	}

	public bool IsOverload
	{
		get
		{
			if (Configured)
			{
				// A row counts as overloaded when the configured update time is below the measured
				// average cycle; e.g. UpdateTime 10 and AvgCycle 12.5 gives true.
				return (float)diag.UpdateTime < diag.AvgCycle;
			}
			return false;
		}
	}

	public string DataSize
	{
		get
		{
			if (Configured)
			{
				// Combines size and command count; e.g. DataSize 512 and NrCommands 4 gives "512
				// (4)".
				return diag.DataSize.ToString() + " (" + diag.NrCommands + ")";
			}
			return "";
		}
	}

	public void UpdateInfo(qualelia.IoConfiguration.CSinamicsXplorerDiag diag)
	{
		this.diag = diag;
	}
}
}
