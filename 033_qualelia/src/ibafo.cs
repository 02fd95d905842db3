using System;
using qualelia.Client.Data;

/// <summary>
/// Base of the client's ring buffers of one channel's samples (ibafq analog, ibafr run-length,
/// ibafs digital). The window covers [ahs, ibac) in steps of ahr ticks; ibad is the write position
/// and ibae the capacity, rounded up to a power of two so subclasses can wrap with a mask.
/// </summary>
internal abstract class ibafo : IChannelData, ICloneable
{
	/// <summary>Channel address, shown in log lines.</summary>
	protected internal readonly string ibaf;
	/// <summary>Capacity in samples, a power of two.</summary>
	protected internal readonly int ibae;
	/// <summary>End of the stored window (ticks); negative while nothing was received.</summary>
	protected internal long ibac;
	/// <summary>Start of the stored window (ticks).</summary>
	protected internal long ahs;
	/// <summary>Time step of one sample (ticks).</summary>
	protected internal long ahr;
	/// <summary>Next write position in the ring.</summary>
	protected internal int ibad;
	/// <summary>Flag bits of the channel's samples, as given by the creator.</summary>
	protected readonly int flagBits;

	protected ibafo(string address, int nb_pts, int flag_bits)
	{
		ibaf = address;
		flagBits = flag_bits;
		int size = 1;
		while (size < nb_pts && size < (1 << 30))
			size <<= 1;
		ibae = size;
		ahr = 1;
		ibaa();
	}

	/// <summary>Copy of the window state; subclasses copy their sample arrays.</summary>
	protected ibafo(ibafo e)
	{
		ibaf = e.ibaf;
		flagBits = e.flagBits;
		ibae = e.ibae;
		ibac = e.ibac;
		ahs = e.ahs;
		ahr = e.ahr;
		ibad = e.ibad;
	}

	/// <summary>Drops the stored samples; the next block starts the window again.</summary>
	public virtual void ibaa()
	{
		ibac = -1;
		ahs = -1;
		ibad = 0;
	}

	/// <summary>Appends one compressed block of samples covering tr.</summary>
	public abstract void ibaq(byte[] pCompData, qualelia.TimeRange tr);

	/// <summary>Bytes held by the sample store.</summary>
	internal abstract int ibar();

	public int Timebase { get { return (int)ahr; } }

	/// <summary>Sample step in ticks; set by the creator from the channel's timebase.</summary>
	public long TimebaseL
	{
		get { return ahr; }
		set { if (value > 0) ahr = value; }
	}

	/// <summary>The stored window [ahs, ibac] (a read at ibac gives the last sample); empty before the first block.</summary>
	public qualelia.Client.Data.TimeRange AvailableTimeRange
	{
		get
		{
			if (ibac < 0)
				return new qualelia.Client.Data.TimeRange(0, -1);
			return new qualelia.Client.Data.TimeRange(ahs, ibac);
		}
	}

	public abstract IChannelDataIterator Read(ref qualelia.Client.Data.TimeRange tr);
	public abstract float GetFloat(long x);
	public abstract double GetDouble(long x);
	public abstract long GetLong(long x);
	public abstract object Clone();
}
