using System;
using System.Collections.Generic;
using System.Text;
using qualelia.IoConfiguration;

namespace qualelia.Client.Data
{
	/// <summary>The side of a channel info the PDA client feeds: signal changes and received data blocks.</summary>
	internal interface IChannelInfoInternal
	{
		SignalId SignalId { get; }
		void SetInvalid(CSignal signal);
		void ChangedToValidChannel(CSignal signal);
		void AddData(byte[] data, TimeRange timeRange);
	}

	/// <summary>
	/// A basic signal channel the client generates for a signal of the I/O configuration (e.g. a member
	/// of a vector group); ID is the signal id the server is asked for.
	/// </summary>
	internal class qualeliaGeneratedSignalAlive : ChannelInfo
	{
		public qualeliaGeneratedSignalAlive(SignalId signalId, string id)
			: base(signalId, id)
		{
		}

		public SignalId ID => _signalId;
	}

	/// <summary>Channel of a camera signal: the camera and video server it records from.</summary>
	internal class CameraChannel : Channel, ICameraChannel
	{
		public CameraChannel(CCameraSignal signal)
			: base(signal)
		{
		}

		public string Camera => ((CCameraSignal)Signal).Camera;

		public string VideoServer => ((CCameraSignal)Signal).VideoServer;
	}

	/// <summary>
	/// Buffered samples of one channel as the server sends them: run-length blocks (a count and a value).
	/// The newest runs are kept, at least minBlockSize of them; a pause of the data source is stored as
	/// an invalid (NaN) run, data older than the buffer end restarts the buffer.
	/// </summary>
	internal abstract class ChannelData : IChannelData, ICloneable
	{
		protected readonly string id;
		protected readonly int timebase;
		private int[] counts;
		private double[] values;
		private int first;
		private int used;
		private long begin;
		private long end = -1;
		protected readonly object sync = new object();

		protected ChannelData(string id, int timebase, int minBlockSize)
		{
			this.id = id;
			this.timebase = Math.Max(1, timebase);
			counts = new int[Math.Max(16, minBlockSize)];
			values = new double[counts.Length];
		}

		protected ChannelData(ChannelData from)
		{
			lock (from.sync)
			{
				id = from.id;
				timebase = from.timebase;
				counts = (int[])from.counts.Clone();
				values = (double[])from.values.Clone();
				first = from.first;
				used = from.used;
				begin = from.begin;
				end = from.end;
			}
		}

		/// <summary>Bytes of one run block in the received data.</summary>
		protected abstract int BlockSize { get; }

		protected abstract void Decode(byte[] data, int offset, out int count, out double value);

		public abstract object Clone();

		public int Timebase => timebase;

		public long TimebaseL => timebase;

		public TimeRange AvailableTimeRange => end < 0 ? new TimeRange(0, -1) : new TimeRange(begin, end);

		/// <summary>Numeric data carry no text.</summary>
		public virtual int StringLength()
		{
			return 0;
		}

		public void Add(byte[] data, TimeRange range)
		{
			if (data == null)
				return;
			lock (sync)
			{
				if (end < 0 || range.Begin < end)
				{
					first = used = 0;
					begin = range.Begin;
				}
				else if (range.Begin > end)
				{
					long missing = (range.Begin - end) / timebase;
					if (missing > counts.Length * 255L)
					{
						first = used = 0;
						begin = range.Begin;
					}
					else if (missing > 0)
						AddRun((int)missing, double.NaN);
				}
				int size = BlockSize;
				for (int offset = 0; offset + size <= data.Length; offset += size)
				{
					Decode(data, offset, out int count, out double value);
					if (count > 0)
						AddRun(count, value);
				}
				end = begin + SampleCount() * timebase;
			}
		}

		private long SampleCount()
		{
			long n = 0;
			for (int i = 0; i < used; i++)
				n += counts[(first + i) % counts.Length];
			return n;
		}

		private void AddRun(int count, double value)
		{
			if (used > 0)
			{
				int last = (first + used - 1) % counts.Length;
				if (values[last] == value || (double.IsNaN(values[last]) && double.IsNaN(value)))
				{
					counts[last] += count;
					return;
				}
			}
			if (used == counts.Length)
			{
				// the oldest run leaves the buffer
				begin += (long)counts[first] * timebase;
				first = (first + 1) % counts.Length;
				used--;
			}
			int slot = (first + used) % counts.Length;
			counts[slot] = count;
			values[slot] = value;
			used++;
		}

		/// <summary>Run (0 = oldest) holding the sample at time, -1 outside the buffer; runStart is its first sample time.</summary>
		private int FindRun(long time, out long runStart)
		{
			runStart = begin;
			if (end < 0 || time < begin || time >= end)
				return -1;
			for (int i = 0; i < used; i++)
			{
				long runEnd = runStart + (long)counts[(first + i) % counts.Length] * timebase;
				if (time < runEnd)
					return i;
				runStart = runEnd;
			}
			return -1;
		}

		private double RunValue(int run)
		{
			return values[(first + run) % counts.Length];
		}

		private int RunCount(int run)
		{
			return counts[(first + run) % counts.Length];
		}

		public double GetDouble(long time)
		{
			lock (sync)
			{
				int run = FindRun(time, out _);
				return run < 0 ? double.NaN : RunValue(run);
			}
		}

		public float GetFloat(long time)
		{
			return (float)GetDouble(time);
		}

		public long GetLong(long time)
		{
			double v = GetDouble(time);
			return double.IsNaN(v) ? long.MinValue : (long)v;
		}

		public IChannelDataIterator Read(ref TimeRange range)
		{
			range.Intersect(AvailableTimeRange);
			if (range.IsEmpty)
				return null;
			return new Iterator((ChannelData)Clone(), range);
		}

		/// <summary>Walks a snapshot of the buffer sample by sample (Next) or run by run (NextPoint).</summary>
		private class Iterator : IChannelDataIterator
		{
			private readonly ChannelData data;
			private readonly TimeRange range;
			private int run;
			private long runStart;
			private long x;

			public Iterator(ChannelData data, TimeRange range)
			{
				this.data = data;
				this.range = range;
				GotoX(range.Begin);
			}

			public long Timebase => data.timebase;
			public long CurrentX => x;
			public double CurrentDouble => run < 0 ? double.NaN : data.RunValue(run);
			public float CurrentValue => (float)CurrentDouble;
			public float CurrentFloat => (float)CurrentDouble;
			public long CurrentLong => double.IsNaN(CurrentDouble) ? long.MinValue : (long)CurrentDouble;
			public bool CurrentBool => !double.IsNaN(CurrentDouble) && CurrentDouble >= 0.5;

			public void GotoX(long time)
			{
				if (time < range.Begin)
					time = range.Begin;
				// snap to the sample grid of the buffer
				time = data.begin + (time - data.begin) / data.timebase * data.timebase;
				run = data.FindRun(time, out runStart);
				x = run < 0 ? range.End : time;
			}

			public void NextX(long time)
			{
				GotoX(time);
			}

			public void Next()
			{
				if (run < 0)
					return;
				x += data.timebase;
				if (x >= runStart + (long)data.RunCount(run) * data.timebase)
					NextRun();
			}

			public void NextPoint()
			{
				if (run < 0)
					return;
				long last = runStart + (long)(data.RunCount(run) - 1) * data.timebase;
				if (x < last)
					x = Math.Min(last, range.End);
				else
				{
					x += data.timebase;
					NextRun();
				}
			}

			private void NextRun()
			{
				runStart += (long)data.RunCount(run) * data.timebase;
				run++;
				if (run >= data.used || x >= range.End)
				{
					run = -1;
					x = range.End;
				}
			}

			public bool IsEob()
			{
				return x >= range.End;
			}
		}
	}

	/// <summary>Digital samples: 16 bit BoolData blocks (count and state bits).</summary>
	internal class DigitalChannelData : ChannelData
	{
		public DigitalChannelData(string id, int timebase, int minBlockSize) : base(id, timebase, minBlockSize) { }
		private DigitalChannelData(DigitalChannelData from) : base(from) { }

		protected override int BlockSize => 2;

		protected override void Decode(byte[] data, int offset, out int count, out double value)
		{
			BoolData b = new BoolData(BitConverter.ToInt16(data, offset));
			count = b.Count;
			value = b.Value;
		}

		public override object Clone() { return new DigitalChannelData(this); }
	}

	/// <summary>Analog samples of signals that need double precision: DoubleData blocks (count byte, double).</summary>
	internal class FloatChannelData : ChannelData
	{
		public FloatChannelData(string id, int timebase, int minBlockSize) : base(id, timebase, minBlockSize) { }
		private FloatChannelData(FloatChannelData from) : base(from) { }

		protected override int BlockSize => 9;

		protected override void Decode(byte[] data, int offset, out int count, out double value)
		{
			count = data[offset];
			value = BitConverter.ToDouble(data, offset + 1);
		}

		public override object Clone() { return new FloatChannelData(this); }
	}

	/// <summary>Analog samples in single precision: RealData blocks (count byte, float).</summary>
	internal class StdFloatChannelData : ChannelData
	{
		public StdFloatChannelData(string id, int timebase, int minBlockSize) : base(id, timebase, minBlockSize) { }
		private StdFloatChannelData(StdFloatChannelData from) : base(from) { }

		protected override int BlockSize => 5;

		protected override void Decode(byte[] data, int offset, out int count, out double value)
		{
			count = data[offset];
			value = BitConverter.ToSingle(data, offset + 1);
		}

		public override object Clone() { return new StdFloatChannelData(this); }
	}

	/// <summary>Camera signals: Int64Data blocks (count byte, frame stamp); Int64.MinValue marks no frame.</summary>
	internal class CameraChannelData : ChannelData
	{
		public CameraChannelData(string id, int timebase, int minBlockSize) : base(id, timebase, minBlockSize) { }
		private CameraChannelData(CameraChannelData from) : base(from) { }

		protected override int BlockSize => 9;

		protected override void Decode(byte[] data, int offset, out int count, out double value)
		{
			count = data[offset];
			long frame = BitConverter.ToInt64(data, offset + 1);
			value = frame == long.MinValue ? double.NaN : frame;
		}

		public override object Clone() { return new CameraChannelData(this); }
	}

	/// <summary>One text sample: the time it became valid and the text.</summary>
	internal struct TextData
	{
		public long Time;
		public string Text;

		public TextData(long time, string text)
		{
			Time = time;
			Text = text;
		}
	}

	/// <summary>
	/// The newest entries of a buffer in time order. It grows to twice the minimum size and then drops
	/// the oldest entries in one block, so at least the minimum number is always kept.
	/// </summary>
	internal class MinBlockSize<T>
	{
		private readonly List<T> items = new List<T>();
		private readonly int minSize;

		public MinBlockSize(int minSize)
		{
			this.minSize = Math.Max(1, minSize);
		}

		public MinBlockSize(MinBlockSize<T> from)
		{
			minSize = from.minSize;
			items.AddRange(from.items);
		}

		public int Count => items.Count;

		public T this[int index] => items[index];

		public void Add(T item)
		{
			items.Add(item);
			if (items.Count >= 2 * minSize)
				items.RemoveRange(0, items.Count - minSize);
		}
	}

	/// <summary>
	/// Text samples of a text signal. A received block holds records of an 8 byte time, a 4 byte length
	/// and that many UTF-8 bytes; each text is valid from its time to the next one.
	/// </summary>
	internal class TextChannelData : ITextChannelData, ICloneable
	{
		private readonly MinBlockSize<TextData> buffer;
		private int maxEntryLength;

		public TextChannelData(MinBlockSize<TextData> buffer)
		{
			this.buffer = buffer;
		}

		public void Add(byte[] data)
		{
			if (data == null)
				return;
			lock (buffer)
			{
				int offset = 0;
				while (offset + 12 <= data.Length)
				{
					long time = BitConverter.ToInt64(data, offset);
					int length = BitConverter.ToInt32(data, offset + 8);
					offset += 12;
					if (length < 0 || offset + length > data.Length)
						break;
					string text = Encoding.UTF8.GetString(data, offset, length);
					offset += length;
					buffer.Add(new TextData(time, text));
					maxEntryLength = Math.Max(maxEntryLength, text.Length);
				}
			}
		}

		/// <summary>Length of the longest text received.</summary>
		public int MaxEntryLength()
		{
			return maxEntryLength;
		}

		public string GetValue(long time)
		{
			lock (buffer)
			{
				int i = IndexAt(time);
				return i < 0 ? null : buffer[i].Text;
			}
		}

		/// <summary>Entry valid at time: the last one not later than it, -1 before the first.</summary>
		private int IndexAt(long time)
		{
			int found = -1;
			for (int i = 0; i < buffer.Count && buffer[i].Time <= time; i++)
				found = i;
			return found;
		}

		public ITextChannelDataIterator Read(TimeRange range)
		{
			return new Iterator((TextChannelData)Clone(), range);
		}

		public object Clone()
		{
			lock (buffer)
			{
				TextChannelData copy = new TextChannelData(new MinBlockSize<TextData>(buffer));
				copy.maxEntryLength = maxEntryLength;
				return copy;
			}
		}

		private class Iterator : ITextChannelDataIterator
		{
			private readonly TextChannelData data;
			private readonly TimeRange range;
			private int index;

			public Iterator(TextChannelData data, TimeRange range)
			{
				this.data = data;
				this.range = range;
				GotoX(range.Begin);
			}

			public long CurrentX => index < 0 || index >= data.buffer.Count ? range.End : Math.Max(range.Begin, data.buffer[index].Time);

			public string CurrentValue => index < 0 || index >= data.buffer.Count ? null : data.buffer[index].Text;

			public void GotoX(long x)
			{
				index = data.IndexAt(x);
				if (index < 0 && data.buffer.Count > 0 && data.buffer[0].Time <= range.End)
					index = 0;
				if (index < 0)
					index = data.buffer.Count;
			}

			public void Next()
			{
				if (index < data.buffer.Count)
					index++;
			}

			public bool IsEob()
			{
				return index >= data.buffer.Count || data.buffer[index].Time > range.End;
			}
		}
	}
}
