using System;
using System.Collections.Generic;
using qualelia;
using qualelia.Client.Data;
using qualelia.HD.Client.Interfaces;
using qualelia.Plugins;
using DataRange = qualelia.Client.Data.TimeRange;

/// <summary>
/// Base of the client's live data sources (the server's data store ibafi and the HD live source).
/// It keeps the timing state they share: the update interval afi, the newest data time afg
/// (sample ticks), the offset afl from sample time to the local receive time, the minimum
/// timebase afj, the delay factor afm (multiples of afi the live display trails the data) and
/// the validity aff of the source. Subclasses hand out channels by id (ibabn), release them
/// (ibabo), tell which ids they serve (ibabp) and refresh the validity (ibabm). As a time source of
/// the client's data manager (qualeliaTS.Sources) it gives the views' live time (ibaa).
/// </summary>
internal abstract class ibaef : IDisposable, qualelia.Client.IMultiSource
{
	/// <summary>Options shared by all sources; ibab switches reference counting of the channels on.</summary>
	internal class Options
	{
		public bool ibab = true;
	}

	protected readonly Options afd = new Options();
	protected double afm = 1.0;
	protected TimeSpan afi = TimeSpan.FromMilliseconds(200);
	protected long afg;
	protected long afl;
	protected int afj;
	protected bool aff;

	protected ibaef(qualelia.Client.View.DataProviderType type)
	{
		ProviderType = type;
	}

	public qualelia.Client.View.DataProviderType ProviderType { get; private set; }

	/// <summary>Local receive time of a sample time.</summary>
	public long ibab(long sampleTime)
	{
		return sampleTime + afl;
	}

	private long shownTime;

	/// <summary>
	/// The sample time the live views show at a refresh tick's local time: that time as a sample time
	/// (afl), trailing the data by afm update intervals and never past the newest data (afg); 0 before
	/// any data. success: it moved on since the last tick; discontinuous: it jumped by over a second.
	/// </summary>
	public long ibaa(DateTime localTime, int interval, out bool success, out bool discontinuous)
	{
		long time = afg == 0 ? 0 : Math.Min(afg, localTime.Ticks - afl - (long)(afm * afi.Ticks));
		discontinuous = Math.Abs(time - shownTime) > TimeSpan.TicksPerSecond;
		success = time > shownTime || discontinuous;
		if (success)
			shownTime = time;
		return shownTime;
	}

	public abstract qualelia.TimeRange SystemToSample(qualelia.TimeRange range);
	public abstract long SystemToSample(long time);
	public abstract qualelia.TimeRange SampleToSystem(qualelia.TimeRange range);
	public abstract long SampleToSystem(long time);

	public abstract IChannelInfo2[] ibabn(string[] ids);
	public abstract void ibabo(string[] ids);
	public abstract bool ibabp(string id);
	public abstract void ibabm();

	public virtual void Dispose()
	{
	}
}

/// <summary>
/// A channel of the HD live source. It is bound to the HD server's channel (ibag: the server
/// reported it invalid, ibah: valid) through a request wrapper (ibac), keeps the received samples
/// in its buffer (ibad) and asks the server for a time range with ibaj; ibab counts the
/// references handed out.
/// </summary>
internal class ibaeg : IChannelInfo2
{
	/// <summary>Result of one request: the newest sample time received (0 when none) and the channel wrapper that answered.</summary>
	internal class bx
	{
		public readonly long ibaa;
		public readonly HdChannelWrapper ibab;

		public bx(long lastTime, HdChannelWrapper wrapper)
		{
			ibaa = lastTime;
			ibab = wrapper;
		}
	}

	/// <summary>
	/// The compiled client has two getters named ibaa on this class, one bool (the channel has a
	/// server channel to ask) and one long (newest sample time received), differing only in their
	/// return type, which C# cannot declare. This value carries both and converts to either.
	/// </summary>
	internal struct RequestState
	{
		private readonly bool canRequest;
		private readonly long lastTime;

		public RequestState(bool canRequest, long lastTime)
		{
			this.canRequest = canRequest;
			this.lastTime = lastTime;
		}

		public static implicit operator bool(RequestState s) { return s.canRequest; }
		public static implicit operator long(RequestState s) { return s.lastTime; }
	}

	protected string afn;
	protected IHdTimeSynchronizer ibaf;
	protected HdChannelWrapper ibac;
	protected HdChannelBuffer ibad;
	protected bool ibae;
	private IHdChannel serverChannel;
	private bool valid;
	private long lastTime;

	/// <summary>References handed out for this id; the first one is the creation.</summary>
	public int ibab = 1;

	public ibaeg(string id, IHdTimeSynchronizer synchronizer)
	{
		afn = id;
		ibaf = synchronizer;
	}

	public RequestState ibaa
	{
		get { return new RequestState(ibac != null, lastTime); }
	}

	public string Id { get { return afn; } }

	public IChannel Channel { get { return ibac; } }

	public bool Valid { get { return valid; } set { valid = value; } }

	public virtual IChannelData Data { get { return ibad; } }

	public virtual IChannelData CloneData()
	{
		return ibad == null ? null : ibad.Clone();
	}

	/// <summary>Slot 1 of the data manager, the HD time source: views read the channel at that source's time.</summary>
	public int ProviderId { get { return 1; } }

	/// <summary>Binds the channel the server reported as not valid: requests can go out, the data stays empty.</summary>
	public virtual void ibag(IHdChannel channel)
	{
		ibac = channel == null ? null : HdChannelWrapper.Create(channel);
		ibad = null;
		ibae = false;
		ibai(channel);
	}

	/// <summary>Binds the channel the server reported as valid, with a new empty buffer.</summary>
	public virtual void ibah(IHdChannel channel)
	{
		ibac = channel == null ? null : HdChannelWrapper.Create(channel);
		ibad = ibac == null ? null : new HdChannelBuffer(ibac);
		ibae = ibac != null;
		ibai(channel);
	}

	/// <summary>Keeps the server channel this object is bound to.</summary>
	protected void ibai(IHdChannel channel)
	{
		serverChannel = channel;
		lastTime = 0;
	}

	/// <summary>Asks the server for the range; the samples go into the buffer and the callback gets the newest sample time.</summary>
	public virtual void ibaj(qualelia.TimeRange range, bool live, Action<bx> callback)
	{
		HdChannelWrapper wrapper = ibac;
		if (wrapper == null)
		{
			callback(new bx(0, null));
			return;
		}
		wrapper.RequestData(range, live, result =>
		{
			long newest = ibad == null ? 0 : ibad.Add(result.Iterator, range.Begin, range.End);
			if (newest > lastTime)
				lastTime = newest;
			callback(new bx(newest, wrapper));
		}, null);
	}
}

/// <summary>A channel of the HD live source holding events or XML values (not sampled in a fixed timebase).</summary>
internal class ibaeh : ibaeg
{
	public ibaeh(string id, IHdTimeSynchronizer synchronizer)
		: base(id, synchronizer)
	{
	}
}

/// <summary>
/// Samples of an HD live channel (sample time, value), kept in time order and limited to the
/// newest MaxSamples; reads give the last value at or before a time.
/// </summary>
internal class HdChannelBuffer : IChannelData
{
	private const int MaxSamples = 200000;
	private readonly HdChannelWrapper channel;
	private readonly List<long> times;
	private readonly List<double> values;
	private readonly object sync = new object();

	public HdChannelBuffer(HdChannelWrapper channel)
	{
		this.channel = channel;
		times = new List<long>();
		values = new List<double>();
	}

	private HdChannelBuffer(HdChannelWrapper channel, List<long> times, List<double> values)
	{
		this.channel = channel;
		this.times = times;
		this.values = values;
	}

	public HdChannelBuffer Clone()
	{
		lock (sync)
			return new HdChannelBuffer(channel, new List<long>(times), new List<double>(values));
	}

	/// <summary>Appends the iterator's samples in [begin, end] that are newer than the buffer; returns the newest sample time (0 when none).</summary>
	public long Add(IHdIterator iterator, long begin, long end)
	{
		lock (sync)
		{
			if (iterator != null)
			{
				iterator.GotoX(begin);
				while (!iterator.IsEob() && iterator.X <= end)
				{
					IHdChannelValue y = iterator.Y;
					if (y != null && y.Valid && (times.Count == 0 || iterator.X > times[times.Count - 1]))
					{
						times.Add(iterator.X);
						values.Add(y.DoubleValue);
					}
					iterator.Next();
				}
				int excess = times.Count - MaxSamples;
				if (excess > 0)
				{
					times.RemoveRange(0, excess);
					values.RemoveRange(0, excess);
				}
			}
			return times.Count == 0 ? 0 : times[times.Count - 1];
		}
	}

	public int Timebase { get { return channel.Timebase; } }
	public long TimebaseL { get { return channel.TimebaseL; } }

	public DataRange AvailableTimeRange
	{
		get
		{
			lock (sync)
				return times.Count == 0 ? new DataRange(0, 0) : new DataRange(times[0], times[times.Count - 1]);
		}
	}

	/// <summary>Index of the last sample at or before the time, -1 when there is none.</summary>
	private int IndexAt(long time)
	{
		int i = times.BinarySearch(time);
		return i >= 0 ? i : ~i - 1;
	}

	public IChannelDataIterator Read(ref DataRange range)
	{
		HdChannelBuffer copy = Clone();
		if (copy.times.Count > 0)
		{
			range.Begin = Math.Max(range.Begin, copy.times[0]);
			range.End = Math.Min(range.End, copy.times[copy.times.Count - 1]);
		}
		return new Iterator(copy, range);
	}

	public double GetDouble(long time)
	{
		lock (sync)
		{
			int i = IndexAt(time);
			return i < 0 ? double.NaN : values[i];
		}
	}

	public float GetFloat(long time) { return (float)GetDouble(time); }

	public long GetLong(long time)
	{
		double v = GetDouble(time);
		return double.IsNaN(v) ? 0 : (long)v;
	}

	private class Iterator : IChannelDataIterator
	{
		private readonly HdChannelBuffer data;
		private readonly long end;
		private int index;

		public Iterator(HdChannelBuffer data, DataRange range)
		{
			this.data = data;
			end = range.End;
			GotoX(range.Begin);
		}

		public long Timebase { get { return data.TimebaseL; } }
		public long CurrentX { get { return IsEob() ? end : data.times[index]; } }
		public double CurrentDouble { get { return IsEob() ? double.NaN : data.values[index]; } }
		public float CurrentValue { get { return (float)CurrentDouble; } }
		public float CurrentFloat { get { return (float)CurrentDouble; } }
		public long CurrentLong { get { return IsEob() ? 0 : (long)data.values[index]; } }
		public bool CurrentBool { get { return !IsEob() && data.values[index] != 0; } }

		public void GotoX(long x)
		{
			// Starts at the sample valid at x, i.e. the last one at or before it.
			index = Math.Max(0, data.IndexAt(x));
		}

		public void NextX(long x)
		{
			while (!IsEob() && index + 1 < data.times.Count && data.times[index + 1] <= x)
				index++;
		}

		public void Next() { index++; }
		public void NextPoint() { index++; }

		public bool IsEob()
		{
			return index >= data.times.Count || data.times[index] > end;
		}
	}
}
