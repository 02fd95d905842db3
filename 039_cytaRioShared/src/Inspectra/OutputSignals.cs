/*
 * Provides a constant-valued channel and a fixed-capacity ring buffer. CDynamicConstant exposes a
 * settable number as channel data covering all time, and its iterator returns that number at any
 * position. RingBuffer<T> keeps the newest Size values, overwriting the oldest once full, and Get
 * addresses entries relative to the oldest. Compress and Decompress rebuild the buffer by keeping
 * every factor-th entry or by repeating each entry factor times.
 */
using System;
using System.Linq;
using qualelia;
using qualelia.Expressions.Data;
using System.Diagnostics;

namespace cytaRio.Shared.Inspectra
{
	public class CDynamicConstant : qualelia.Expressions.Data.IChannelData
	{
		private string id;
		private double v;
		private DynamicConstantType type;
		object source;
		public static int Timebase = 10000000; //10^7 = 100ns
		public CDynamicConstant(string id, DynamicConstantType type, object source)
		{
			this.id = id;
			this.type = type;
			this.source = source;
		}


		public double Value
		{
			get
			{
				return v;
			}
			set
			{
				v = value;
			}
		}

		#region IChannelData Members

		public string Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		public int xBase
		{
			get
			{
				return Timebase;
			}
			set
			{
			}
		}

		public DynamicConstantType Type
		{
			get
			{
				return type;
			}
		}

		public object Source
		{
			get
			{
				return source;
			}
		}

		public bool Digital
		{
			get { return false; }
		}

		public bool IsText
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Covers the whole non-negative range, so the constant is available at any time.
		/// </summary>
		public TimeRange AvailableTime
		{
			get
			{
				return new TimeRange(0L, long.MaxValue);
			}
		}

		/// <summary>
		/// The iterator gets a copy of the current value, so later Value changes reach only
		/// iterators created afterwards; range is ignored.
		/// </summary>
		public IChannelDataIterator CreateIterator(TimeRange range)
		{
			return new DynamicConstantIterator(v);
		}

		public IChannelDataInserter CreateInserter()
		{
			return null;
		}

		#endregion
	}

	/// <summary>
	/// Yields the same value at every position and IsEob is always false, so callers must bound
	/// iteration themselves.
	/// </summary>
	public class DynamicConstantIterator : qualelia.Expressions.Data.IChannelDataIterator
	{
		protected double v;
		protected long currentX;
		
		public DynamicConstantIterator(double value)
		{
			v = value;
		}

		#region IChannelDataIterator Members

		public int xBase
		{
			get
			{
				return 1000000000;
			}
		}

		public long CurrentX
		{
			get
			{
				return currentX;
			}
		}

		public double CurrentDouble
		{
			get
			{
				return v;
			}
		}

		public bool CurrentBool
		{
			get
			{
				// Threshold at 0.5: 0.5 gives true, 0.49 gives false.
				return v >= 0.5 ? true : false;
			}
		}

		public void GotoX(long x)
		{
			currentX = x;
		}

		public void NextX(long x)
		{
			currentX = x;
		}

		public void Next()
		{
			currentX += xBase;
		}

		public bool IsEob()
		{
			return false;
		}

		public DataType NativeDataType
		{
			get
			{
				return DataType.Float;
			}
		}
		#endregion
	}

	/// <summary>
	/// oldestPosition is -1 while empty, nextToAddPosition is the slot written next, and
	/// highestIndexFilled is the number of stored values minus one, capped at Size-1.
	/// </summary>
	public class RingBuffer<T>
	{
		protected T[] values;

		protected int oldestPosition;
		protected int nextToAddPosition;
		protected int highestIndexFilled;
		
		public RingBuffer(int size)
		{
			values = new T[size];
			oldestPosition = -1;
			nextToAddPosition = 0;
			highestIndexFilled = -1;
		}

		public virtual void Reset()
		{
			oldestPosition = -1;
			nextToAddPosition = 0;
			highestIndexFilled = -1;
			// Slots of non-primitive element types are cleared so they release references;
			// primitive slots keep old data, which Get cannot reach once oldestPosition is -1.
			if (!values.GetType().GetElementType().IsPrimitive)
			{
				Array.Clear(values, 0, values.Length);
			}
		}

		/// <summary>
		/// Example with Size 3: after a, b, c the next slot wraps to 0 and equals oldestPosition,
		/// so adding d moves oldestPosition to 1 and overwrites a; Get(0) then returns b.
		/// </summary>
		public void Add(T value)
		{
			if (oldestPosition == -1)
			{
				oldestPosition = 0;
			}
			else if (nextToAddPosition == oldestPosition)
			{
				oldestPosition = (oldestPosition + 1) % Size;
			}
			try
			{
				values[nextToAddPosition] = value;
			}
			catch (Exception ex)
			{
				qualelia.Logging.qualeliaLogger.DebugFormat("Inspectra: Exception in ring buffer - add nextToAddPosition=" + nextToAddPosition + "  Message=" + ex.Message + " stack trace " + ex.StackTrace);
			}
			nextToAddPosition++;
			if (nextToAddPosition >= Size)
			{
				nextToAddPosition = 0;
			}

			if (highestIndexFilled < Size - 1)
			{
				highestIndexFilled++;
			}
		}

		// for repetitive calculator, do not add to calculation ring buffer until the rawcyclering buffer is full
		// in that case remove first of ringbuffer
		public void DummyAdd(int numberOfAdds)
		{
			if (numberOfAdds > 0 && oldestPosition == -1)
			{
				oldestPosition = 0;
			}
			// Only the overflow beyond capacity moves oldestPosition: Size 4, SizeFilled 3 and
			// numberOfAdds 2 advance it by 1, move nextToAddPosition by 2 and cap
			// highestIndexFilled at 3.
			oldestPosition = (oldestPosition + Math.Max(0, SizeFilled + numberOfAdds - Size)) % Size;
			nextToAddPosition = (nextToAddPosition + numberOfAdds) % Size;
			highestIndexFilled = highestIndexFilled + numberOfAdds;
			highestIndexFilled = System.Math.Min(Size - 1 , highestIndexFilled);
		}

		public T Get(int index)
		{
			if (index >= Size)
			{
				throw new Exception("Index out of bounds, index = " + index + " size = " + Size + " oldestPosition = " + oldestPosition + " highestindexfilled = " + highestIndexFilled);
			}
			int n;
			if (oldestPosition == -1)
			{
				throw new Exception("Buffer does not contain elements yet = " + index + " size = " + Size + " oldestPosition = " + oldestPosition + " highestindexfilled = " + highestIndexFilled);
			}
			// Until the buffer wraps, oldestPosition is 0, so n equals index and is checked
			// against the filled count; once full, highestIndexFilled is Size-1 and this check
			// always passes.
			n = (oldestPosition + index) % Size;
			if (n > highestIndexFilled)
			{
				throw new Exception("Buffer does not contain enough elements yet = " + index + " size = " + Size + " oldestPosition = " + oldestPosition + " highestindexfilled = " + highestIndexFilled);
			}
			return values[n];
		}

		private int GetMostRecentIndexInternal()
		{
			if (highestIndexFilled < 0)
			{
				return -1;
			}
			// Physical slot of the latest Add, the one before nextToAddPosition, wrapping to the
			// last slot.
			int n = nextToAddPosition - 1;
			if (n < 0)
			{
				n = values.Length - 1;
			}
			return n;
		}

		// potentially dangerous if not all previous positions have been filled...
		public int GetMostRecentIndex()
		{
			return Math.Min(highestIndexFilled, values.Length - 1);
		}

		public T GetMostRecent()
		{
			// On an empty buffer the index is -1 and the array access throws
			// IndexOutOfRangeException.
			return values[GetMostRecentIndexInternal()];
		}


		public int Size
		{
			get
			{
				return values.Length;
			}
		}

		public int SizeFilled
		{
			get
			{
				if (highestIndexFilled < 0)
				{
					return 0;
				}
				else
				{
					return highestIndexFilled + 1;
				}
			}
		}
		public bool IsEmpty()
		{
			return GetMostRecentIndexInternal() < 0;
		}

		public bool IsFull()
		{
			return GetMostRecentIndex() == values.Length - 1;
		}

		public void Compress(int factor)
		{
			if (factor <= 1)
			{
				return;
			}
			if (SizeFilled == 0)
			{
				return;
			}
			// Keeps every factor-th logical entry, rounding up: SizeFilled 10 and factor 3 give 4
			// entries, taken from indices 0, 3, 6 and 9 and stored from slot 0 with capacity
			// unchanged.
			int newsize = (SizeFilled + factor - 1)/ factor;
			T[] newdata = new T[values.Length];
			for (int i = 0; i < newsize; i++)
			{
				newdata[i] = Get(i*factor);
			}
			values = newdata;
			oldestPosition = 0;
			highestIndexFilled = newsize - 1;
			nextToAddPosition = (highestIndexFilled + 1) % values.Length;
		}

		public void Decompress(int factor)
		{
			if (factor <= 1)
			{
				return;
			}
			if (SizeFilled == 0)
			{
				return;
			}
			int sizefilled = Math.Min(values.Length, factor * SizeFilled);
			T[] newdata = new T[values.Length];
			int index = 0;
			T x = Get(index);
			int count = 0;
			for (int i = 0; i < sizefilled; i++)
			{
				newdata[i] = x;
				count++;
				// The i < sizefilled - 1 guard stops a read past the last entry: with SizeFilled
				// 2, factor 3 and Size 8 the result is a a a b b b, and Get(2) is never called.
				if (count == factor && i < sizefilled - 1)
				{
					count = 0;
					x = Get(++index);
				}
			}
			values = newdata;
			oldestPosition = 0;
			highestIndexFilled = sizefilled - 1;
			nextToAddPosition = (highestIndexFilled + 1) % values.Length;
		}
	}
}
