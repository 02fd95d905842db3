/*
 * Holds a curve's most recent samples in a fixed-size ring, read newest first through the indexer,
 * and keeps a running minimum and maximum. Callers bracket each batch with StartAdvancing, then
 * Add calls, then StopAdvancing. Samples overwritten during a batch go to a side list, so Count
 * and the indexer still reach them until the next batch starts. Clone gives a separate copy for
 * drawing while the original keeps advancing.
 */
using System;
using System.Collections.Generic;
using qualelia.View.Utility;

namespace qualelia.View.selleTro
{
	internal class SampleBuffer
	{
		public SampleBuffer(int capacity)
			: this()
		{
			buffer = new double[capacity];
		}
		private SampleBuffer()
		{
			advanceBuffer = new List<double>();
			min = Double.MaxValue;
			max = Double.MinValue;
		}


		/// <summary>
		/// Call this when a series of Add calls is about to happen.
		/// </summary>
		/// <param name="timeRef"></param>
		public void StartAdvancing(long timeRef)
		{
			// Samples evicted by the previous batch are dropped here, so they stay readable only
			// until the next batch begins.
			advanceBuffer.Clear();
			this.timeRef = timeRef;
			addCounter = 0;
			minAdded = maxAdded = false;
		}

		public void Add(double v)
		{
			// A NaN or infinite value is replaced by the newest stored sample, so gaps repeat the
			// last value; with nothing stored yet it is dropped.
			if (DoubleEx.IsNaNOrInfinity(v))
			{
				if (count == 0)
					return;
				int j = addIndex - 1;
				if (j < 0)
					j += count;
				v = buffer[j];
			}
			// When the ring is full, the oldest value at addIndex is about to be overwritten, so
			// it is saved to advanceBuffer first.
			if (count == buffer.Length)
			{
				advanceBuffer.Add(buffer[addIndex]);
			}
			else
				count++;

			buffer[addIndex] = v;

			addIndex = (addIndex + 1) % buffer.Length;

			if (v >= max)
			{
				max = v;
				maxAdded = true;
				iMax = addCounter;
			}
			else if (v <= min)
			{
				min = v;
				minAdded = true;
				iMin = addCounter;
			}
			addCounter++;
		}
		public void StopAdvancing()
		{
			// Turns the extreme's batch position into a distance from the end of the batch, or
			// ages an older extreme by the batch size; e.g. a max added at position 1 of 5 gives 5
			// - 1 = 4.
			if (maxAdded)
				iMax = addCounter - iMax;
			else
				iMax += addCounter;
			if (minAdded)
				iMin = addCounter - iMin;
			else
				iMin += addCounter;
			// An extreme whose age reaches Count may have been overwritten, so it is rebuilt by
			// scanning every readable sample.
			if (iMin >= Count)
			{
				min = Double.MaxValue;
				for (int i = 0; i < Count; i++)
				{
					if (this[i] < min)
					{
						iMin = i;
						min = this[i];
					}
				}
			}
			if (iMax >= Count)
			{
				max = Double.MinValue;
				for (int i = 0; i < Count; i++)
				{
					if (this[i] > max)
					{
						iMax = i;
						max = this[i];
					}
				}
			}
		}
		/// <summary>
		/// Used to see when the last sample was advanced.
		/// </summary>
		public long TimeRef
		{
			get { return timeRef; }
		}
		/// <summary>
		/// Used by <see cref="CurveBase.DrawTimeRefOffset"/>, please see the documentation for this property.
		/// </summary>
		public int TimeRefOffset
		{
			get { return timeRefOffset; }
			set { timeRefOffset = value; }
		}
		public int Count
		{
			get { return count + advanceBuffer.Count; }
		}

		public double this[int i]
		{
			get
			{
				// Index 0 is the newest sample; indexes past the ring's length read advanceBuffer,
				// youngest evicted value first, and anything further returns NaN.
				if (i >= buffer.Length)
				{
					if (i < buffer.Length + advanceBuffer.Count)
						return advanceBuffer[advanceBuffer.Count - i + buffer.Length - 1];
					else
					{
						return Double.NaN;
					}
				}
				else
				{
					return buffer[(addIndex + buffer.Length - 1 - i) % buffer.Length];
				}
			}
		}
		public double Max
		{
			get { return max; }
		}

		public double Min
		{
			get { return min; }
		}
		public int Capacity
		{
			get
			{
				return buffer.Length;
			}
			set
			{
				if (value == buffer.Length)
					return;
				double[] newbuffer = new double[value];
				// Shrinking keeps only the newest samples, oldest first from index 0; e.g. a full
				// ring of 4 with addIndex 1 shrunk to 3 copies slots 2 and 3, then slot 0.
				if (value < buffer.Length)
				{
					if (count < buffer.Length)
					{
						int nrToCopy = value < addIndex ? value : addIndex;
						Array.Copy(buffer, addIndex - nrToCopy, newbuffer, 0, nrToCopy);
						count = nrToCopy;
					}
					else
					{
						if (addIndex >= value)
						{
							Array.Copy(buffer, addIndex - value, newbuffer, 0, value);
							count = value;
						}
						else
						{
							Array.Copy(buffer, (addIndex + buffer.Length - value) % buffer.Length, newbuffer, 0, value - addIndex);
							Array.Copy(buffer, 0, newbuffer, value - addIndex, addIndex);
							count = value;
						}
					}
					addIndex = count % value;
				}
				else
				{
					// Growing unrolls the ring so the oldest sample lands at index 0 and the next
					// Add goes right after the newest.
					if (count < buffer.Length || addIndex == 0)						
						Array.Copy(buffer, 0, newbuffer, 0, count);
					else
					{
						Array.Copy(buffer, addIndex, newbuffer, 0, buffer.Length - addIndex);
						Array.Copy(buffer, 0, newbuffer, buffer.Length - addIndex, addIndex);
					}
					addIndex = count;
				}
				buffer = newbuffer;
				// Evicted samples are discarded on any resize, which lowers Count.
				advanceBuffer.Clear();
			}
		}
		public void Clear()
		{
			count = addIndex = 0;
			iMin = iMax = 0;
			min = Double.MaxValue;
			max = Double.MinValue;
			advanceBuffer.Clear();
		}


		public SampleBuffer Clone()
		{
			SampleBuffer sb = new SampleBuffer();
			sb.count = count;
			sb.addIndex = addIndex;
			// The arrays are copied so later Adds to this buffer leave the copy unchanged.
			sb.buffer = (double[])buffer.Clone();
			sb.advanceBuffer = new List<double>(advanceBuffer);
			sb.timeRef = timeRef;
			sb.timeRefOffset = timeRefOffset;
			sb.min = min;
			sb.iMin = iMin;
			sb.max = max;
			sb.iMax = iMax;
			return sb;
		}
		#region Fields
		/// <summary>
		/// Number of elements incl advancing
		/// </summary>
		int count;
		/// <summary>
		/// Slot the next Add writes; once the ring is full it also holds the oldest sample.
		/// </summary>
		int addIndex;
		double[] buffer;
		List<double> advanceBuffer;
		long timeRef;
		int timeRefOffset;
		/// <summary>
		/// iMin and iMax are batch positions while advancing and ages after StopAdvancing.
		/// </summary>
		double min, max;
		int iMin, iMax;

		// for use when calculating min and max in StopAdvance
		int addCounter;
		bool minAdded, maxAdded;
		#endregion //Fields
	}
}
