/*
 * Holds a text channel as time-stamped strings in a circular buffer and answers step-hold lookups
 * and range reads over it. AddData decodes a binary packet into samples appended in arrival order,
 * and the lookups assume those times rise.
 */
using System;
using System.IO;
using System.Text;
using qualelia.Client.Data;
using qualelia.Logging;

namespace cytaRio.Client.View;

internal class TextChannelData : ITextChannelData
{
	private CircularBuffer<TextSample> _circular;

	private long _lastX;

	public long LastX => _lastX;

	public TextChannelData(CircularBuffer<TextSample> circularBuffer)
	{
		_circular = circularBuffer;
		_lastX = -1L;
	}

	public ITextChannelDataIterator Read(TimeRange tr)
	{
		if (_circular._count == 0)
		{
			return null;
		}
		return new TextChannelDataIterator(this, tr);
	}

	public string GetValue(long x)
	{
		if (_circular._count == 0)
		{
			return null;
		}
		TextSample lastItem = _circular[_circular._count - 1];
		// With values at 10, 20, 30, x = 25 returns the value at 20, x = 5 returns null and x = 40
		// returns the one at 30.
		if (lastItem._time <= x)
		{
			return lastItem._value;
		}
		TextSample firstItem = _circular[0];
		if (firstItem._time > x)
		{
			return null;
		}
		foreach (TextSample item in _circular.Reversed)
		{
			if (item._time <= x)
			{
				return item._value;
			}
		}
		return null;
	}

	/// <summary>
	/// Each record is a 64-bit position followed by a length-prefixed UTF-16 string. The loop reads
	/// at least one record, so an empty or truncated packet throws after any complete records are
	/// already added; the exception is logged and rethrown.
	/// </summary>
	public void AddData(byte[] inbuf)
	{
		try
		{
			MemoryStream raw = new MemoryStream(inbuf);
			BinaryReader BR = new BinaryReader(raw, Encoding.Unicode);
			do
			{
				long xpos = BR.ReadInt64();
				string value = BR.ReadString();
				AddValue(xpos, value);
			}
			while (raw.Position < inbuf.Length);
		}
		catch (Exception ex)
		{
			qualeliaLogger.DebugFormat(ex.ToString());
			throw;
		}
	}

	public void AddValue(long x, string y)
	{
		_lastX = x;
		_circular.Add(new TextSample(x, y));
	}

	/// <summary>
	/// Estimates memory as 8 bytes per timestamp plus 2 per character: samples holding "ab" and
	/// null give 8 + 4 + 8 = 20.
	/// </summary>
	public int Size()
	{
		int result = 0;
		for (int i = 0; i < _circular._count; i++)
		{
			result += 8;
			if (_circular[i]._value != null)
			{
				result += _circular[i]._value.Length * 2;
			}
		}
		return result;
	}

	private class TextChannelDataIterator : ITextChannelDataIterator
	{
		private TextChannelData _owner;

		private long _end;

		private int _index;

		/// <summary>
		/// Reads the live buffer rather than a copy. GotoX starts at the last sample at or before
		/// the range begin, so the value in effect there is included; a position before the first
		/// sample starts at index 0, one after the last starts at the last.
		/// </summary>
		public TextChannelDataIterator(TextChannelData owner, TimeRange tr)
		{
			_owner = owner;
			_end = tr.End;
			GotoX(tr.Begin);
		}

		public long CurrentX => _owner._circular[_index]._time;

		public string CurrentValue => _owner._circular[_index]._value;

		public void GotoX(long x)
		{
			CircularBuffer<TextSample> buffer = _owner._circular;
			if (buffer._count == 0 || x < buffer[0]._time)
			{
				_index = 0;
				return;
			}
			int last = buffer._count - 1;
			if (x > buffer[last]._time)
			{
				_index = last;
				return;
			}
			for (int i = last; i >= 0; i--)
			{
				if (buffer[i]._time <= x)
				{
					_index = i;
					return;
				}
			}
		}

		public void Next()
		{
			_index++;
		}

		public bool IsEob()
		{
			if (_index >= _owner._circular._count)
			{
				return true;
			}
			return _owner._circular[_index]._time >= _end;
		}
	}
}
