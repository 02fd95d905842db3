/*
 * Wraps a result buffer as channel data that holds Inspectra result objects rather than numbers.
 * Lookups return the latest result at or before a position, Read hands out an iterator over a time
 * range, and the numeric getters and timebase throw NotSupportedException.
 */
using qualelia.Client.Data;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Client.View;

internal class InspectraChannelData : IInspectraChannelData, IChannelData
{
	public ResultBuffer<InspectraResult> _data;

	public InspectraChannelData(ResultBuffer<InspectraResult> data)
	{
		_data = data;
	}

	public IChannelDataIterator Read(ref TimeRange tr)
	{
		// Returns null instead of an iterator for an empty buffer or empty range, so the iterator
		// never indexes into an empty buffer.
		if (_data._count == 0 || tr.IsEmpty)
		{
			return null;
		}
		return new InspectraChannelDataIterator(this, tr);
	}

	public void addObject(object o)
	{
		InspectraResult v = (InspectraResult)o;
		if (v != null && _data != null)
		{
			_data.Add(v);
		}
		if (_data == null)
		{
			throw new System.Exception("InspectraChannelData buffer is null when adding result");
		}
	}

	public object GetObjectValue(long x)
	{
		if (_data._count == 0)
		{
			return null;
		}
		// Step-hold lookup that relies on ascending X: with X values 10, 20, 30, x = 25 yields the
		// result at 20, x = 5 yields null and x = 40 yields the one at 30.
		InspectraResult lastRes = _data[_data._count - 1];
		if (lastRes.X <= x)
		{
			return lastRes;
		}
		InspectraResult firstRes = _data[0];
		if (firstRes.X > x)
		{
			return null;
		}
		foreach (InspectraResult r in _data.Reversed)
		{
			if (r.X <= x)
			{
				return r;
			}
		}
		return null;
	}

	public float GetFloat(long x)
	{
		throw new System.NotSupportedException();
	}

	public double GetDouble(long x)
	{
		throw new System.NotSupportedException();
	}

	public long GetLong(long x)
	{
		throw new System.NotSupportedException();
	}

	public int Timebase => throw new System.NotSupportedException();

	public long TimebaseL => throw new System.NotSupportedException();

	public TimeRange AvailableTimeRange
	{
		get
		{
			if (_data != null && _data._count > 0)
			{
				long start = _data[0].X;
				long end = _data[_data._count - 1].X;
				// End is exclusive, so results at X 100 through 250 give the range [100, 251); an
				// empty or missing buffer gives (0, 0).
				return new TimeRange(start, end + 1);
			}
			return new TimeRange(0L, 0L);
		}
	}
}
