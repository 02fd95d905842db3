/*
 * Steps through Inspectra results in a time range over a private clone of the buffer, so results
 * added later do not shift its indices. GotoX moves to the first result with X at or above the
 * target, Next advances by one, and IsEob ends at the buffer end or the range end.
 */
using qualelia.Client.Data;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Client.View;

internal class InspectraChannelDataIterator : IInspectraChannelDataIterator, IChannelDataIterator
{
	private ResultBuffer<InspectraResult> _data;

	private long _end;

	private long _start;

	private int _i;

	public long CurrentX => _data[_i].X;

	public object CurrentResultValue => _data[_i];

	public InspectraChannelDataIterator(InspectraChannelData chd, TimeRange tr)
	{
		_data = chd._data.Clone() as ResultBuffer<InspectraResult>;
		_end = tr.End;
		_start = tr.Begin;
		GotoX(tr.Begin);
	}

	public void GotoX(long x)
	{
		if (x < _start || x < _data[0].X)
		{
			// A large negative index marks an out-of-range position; IsEob treats any negative
			// index as the end.
			_i = -2147483647;
		}
		if (x >= _end || x > _data[_data._count - 1].X)
		{
			_i = -2147483647;
		}
		else
		{
			// For X values 10, 20, 30 and range [15, 35), GotoX(15) stops at index 1; two Next
			// calls reach index 3, where IsEob reports the end.
			for (int i = 0; i < _data._count; i++)
			{
				if (_data[i].X >= x)
				{
					_i = i;
					break;
				}
			}
		}
	}

	public void Next()
	{
		_i++;
	}

	public bool IsEob()
	{
		if (_i >= _data._count || _i < 0)
		{
			return true;
		}
		return _data[_i].X >= _end;
	}

	public long Timebase => throw new System.NotSupportedException();

	public float CurrentValue => throw new System.NotSupportedException();

	public float CurrentFloat => throw new System.NotSupportedException();

	public double CurrentDouble => throw new System.NotSupportedException();

	public long CurrentLong => throw new System.NotSupportedException();

	public bool CurrentBool => throw new System.NotSupportedException();

	public void NextX(long x)
	{
		GotoX(x);
	}

	public void NextPoint()
	{
		throw new System.NotSupportedException();
	}
}
