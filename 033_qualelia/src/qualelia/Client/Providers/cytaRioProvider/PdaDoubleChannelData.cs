using System;
using qualelia.Utility;
using qualelia.Logging;
using Win32 = qualelia.Utility.Win32;
using qualelia.Client.Data;

namespace qualelia.Client.Providers.cytaRioProvider
{
	/// <summary>
	/// Supports bidirectional access to double channel data.
	/// </summary>
	internal class PdaDoubleChannelData : PdaChannelDataBase, IInterpolatedChannelData
	{
		/// <summary>
		/// Runs of a double value and a one-byte count, 9 bytes per element like the integer
		/// variant.
		/// </summary>
		protected DoubleData[] data;
		/// <summary>
		/// Guards ring state in AddData and Clone only; iterators read without it.
		/// </summary>
		protected object valueLock = new object();

		/// <summary>
		/// Main constructor
		/// </summary>
		/// <param name="id">signal id</param>
		/// <param name="len">ring buffer length</param>
		/// <param name="timebase">timebase</param>
		public PdaDoubleChannelData(string id, int len, int timebase)
			: base(id, len, timebase)
		{
			data = new DoubleData[RLength];
		}

		/// <summary>
		/// Adds data to the ringbuffer
		/// </summary>
		/// <param name="s">rle compressed</param>
		/// <param name="r">time range</param>
		public override void AddData(byte[] s, TimeRange r)
		{
			lock (valueLock)
			{
				// Number of 9-byte run elements received.
				int si = s.Length / 9;
				// A negative buffEnd marks an empty buffer; the first block sets begin.
				if (buffEnd < 0)
				{
					qualeliaLogger.Log(Level.Debug, string.Format("Initialize ringbuffer of {0}", sId));
					begin = r.Begin;
					buffEnd = begin;
					buffPos = 0;
				}

				if (r.Begin != buffEnd)
				{
					if (r.Begin > buffEnd)
					{
						// Missing samples across a pause, e.g. 50 ms at timebase 10 gives 5.
						int miss = (int)((r.Begin - buffEnd) / timebase);
						// Fill runs rounded up to 255 samples each; a negative result signals int
						// overflow.
						int emnr = ((miss % 255) == 0) ? (miss / 255) : (miss / 255 + 1);
						// If the gap plus new data exceed the ring, the history is discarded and
						// the buffer restarts at the new block.
						if (emnr < 0 || emnr + si > RLength)
						{
							begin = r.Begin;
							buffEnd = begin;
							buffPos = 0;
							AddRle1(s, r);
						}
						else
						{
							if (miss > 0)
							{
								byte[] fill = FillBuffer(miss);
								AddRle1(fill, r);
							}
							AddRle1(s, r);
						}
					}
					else
					{
						// Data older than the buffer end cannot be inserted, so the buffer
						// restarts.
						begin = r.Begin;
						buffEnd = begin;
						buffPos = 0;
						AddRle1(s, r);
					}
				}
				else
				{
					AddRle1(s, r);
				}

				// safe new write position
				buffEnd = r.End;
			}
		}

		/// <summary>
		/// Check if count of elements between starting element and time position 
		/// fits the number of time points
		/// </summary>
		/// <param name="start">start element</param>
		/// <param name="endTime"></param>
		/// <returns></returns>
		private bool CheckCount(int start, long endTime)
		{
			// Sums run counts of the physical slots before start; this matches time only before
			// the ring has wrapped.
			int c = 0;
			for (int i = 0; i < start; i++)
				c += data[i].Count;

			int psum = (int)((endTime - begin) / timebase);
			if (psum == c)
				return true;
				
			return false;
		}

		#region buffer handling

		/// <summary>
		/// Appends runs at buffPos, merging equal values with the last run and moving begin forward
		/// by overwritten samples. buffPos stays below 2 * RLength so values below RLength mean
		/// "not wrapped yet".
		/// </summary>
		protected unsafe void AddRle1(byte[] s, TimeRange r)
		{
			// add data
			int si = s.Length / 9;
			int p = buffPos % RLength;
			int isStart = 0;

			// copy (fixed) data from byte array (from network)
			// to DoubleData array (internal buffer)
			fixed (DoubleData* d = &data[0])
			{
				fixed (byte* sp = &s[0])
				{
					// Only the newest RLength runs are kept; begin skips the samples of the
					// dropped ones.
					if (si > RLength)
					{
						int startOffset = si - RLength;
						isStart = startOffset * 9;
						long time = timebase;
						begin = r.Begin;
						byte* spx = sp;
						for (int i = 0; i < startOffset; i++)
						{
							// The first byte of each 9-byte element is taken as its count.
							begin += (*spx) * time;
							spx += 9;
						}
						si = RLength;
						buffPos = 0; // reset position if too much data in buffer
						p = 0;
					}
					if (buffPos != 0) // only if not first value
					{
						// compare last value in buffer with first value in
						// new compressed array
						// and merge if possible
						int lastIndex = (buffPos - 1) % RLength;
						double ringVal = d[lastIndex].Value;
						int ringCount = d[lastIndex].Count;
						DoubleData* newComp = (DoubleData*)sp;
						// Exact equality: runs whose values are both NaN never merge, since NaN
						// compares unequal.
						if (newComp->Value == ringVal)
						{
							// Counts are one byte, so merging is limited to 255 samples per run.
							if (((int)newComp->Count + ringCount) <= 255)
							{
								d[lastIndex].Count += (*newComp).Count;
								si--;

								// set data start pointer to next element
								isStart = 9;

								// return if there was just one element anyway
								if (si == 0)
									return;
							}
							else
							{
								// Saturates the old run and leaves the remainder in the incoming
								// element, e.g. 200 + 100 gives 255 and 45.
								d[lastIndex].Count = 255;
								(*newComp).Count = ((byte)((*newComp).Count + ringCount - (byte)255));
							}
						}
					}

					// overflow of buffer
					if ((buffPos + si) > RLength)
					{
						// Samples in the slots about to be overwritten, added to begin so it stays
						// the oldest time.
						int moveTimePos = 0;
						int si1 = si;
						int buffPosTmp = p;
						// Before the first wrap only the elements beyond RLength overwrite, from
						// slot 0.
						if (buffPos < RLength)
						{
							si1 = buffPos + si - RLength;
							buffPosTmp = 0;
						}

						for (int i = 0; i < si1; i++)
						{
							moveTimePos += data[(buffPosTmp + i) % RLength].Count;
						}

						begin += (long)moveTimePos * timebase;
					}

					if ((p + si) <= RLength)
					{
						Win32.Kernel32.CopyMemory(new IntPtr(d + (long)p), new IntPtr(sp + isStart), si * 9);
					}
					else
					{
						// Split copy: up to the array end, then the rest from slot 0.
						Win32.Kernel32.CopyMemory(new IntPtr(d + (long)p), new IntPtr(sp + isStart), (RLength - p) * 9);
						Win32.Kernel32.CopyMemory(new IntPtr(d), new IntPtr(sp + ((RLength - p + isStart / 9) * 9)), (p + si - RLength) * 9);
					}
				}
			}

			// new write position
			buffPos += si;
			// Keeps buffPos in range RLength to 2*RLength-1 once wrapped.
			if (buffPos >= (RLength * 2))
				buffPos -= RLength;
		}


		/// <summary>
		/// Fills missing values into the ringbuffer when data source has been paused
		/// </summary>
		protected unsafe byte[] FillBuffer(int missing)
		{
			// number of RLE-compressed items we have to create
			int len;
			// Count of the last fill run; a multiple of 255 leaves it full.
			byte rest;
			if ((missing % 255) == 0)
			{
				len = (missing / 255);
				rest = 255;
			}
			else
			{
				len = (missing / 255 + 1);
				rest = ((byte)(missing % 255));
			}

			// missing must be at least 1, else the array is empty and &fill[0] fails.
			byte[] fill = new byte[len * 9];
			DoubleData invalid = DoubleData.InvalidData;
			fixed (byte* f = &fill[0])
			{
				DoubleData* fp = ((DoubleData*)f);
				for (int i = 0; i < len; i++)
				{
					fp[i] = invalid;
				}
				// Remainder goes into the last run, e.g. 300 gives 255 and 45.
				fp[len - 1].Count = rest;
			}

			return fill;
		}

		#endregion


		/// <summary>
		/// Reads from the ringbuffer and returns an iterator.
		/// </summary>
		/// <param name="range">Time range to read.</param>
		/// <returns></returns>
		public override IChannelDataIterator Read(ref qualelia.Client.Data.TimeRange range)
		{
			// Narrows the caller's range in place to what is buffered.
			range.Intersect(AvailableTimeRange);

			if (range.IsEmpty)
				return null;

			return new DoubleDataIterator(this, range);
		}
        public override float GetFloat(long msec)
		{
			int tmp = 0;
			int index = GetDataPosition(msec, true, ref tmp);
			if (index < 0)
				return float.NaN;

			return (float)data[index].Value;
		}

        public override double GetDouble(long msec)
		{
			int tmp = 0;
			int index = GetDataPosition(msec, true, ref tmp);
			if (index < 0)
				return double.NaN;

			return data[index].Value;
		}

        public override long GetLong(long msec)
		{
			int tmp = 0;
			int index = GetDataPosition(msec, true, ref tmp);
			// Out of range yields 0 here, while a stored NaN yields Int64.MinValue.
			if (index < 0)
				return 0L;

			double val = data[index].Value;
			if (!double.IsNaN(val))
				return (long)val;

			return Int64.MinValue;
		}

        public double GetInterpolatedDouble(long msec)
		{
			int tmp = 0;
			int index = GetDataPosition(msec, true, ref tmp);
			if (index < 0)
				return double.NaN;

            // round to sample time to get correct interpolation values 
            long execTime = msec - this.begin;
            // Floors msec onto the sample grid; remaining is the offset past that sample, e.g.
            // begin 1000, timebase 10, msec 1027 gives 1020 and 7.
            execTime = (execTime / this.timebase) * this.timebase;
            long actualTime = this.begin + execTime;
            long remaining = (msec - actualTime);

			// Interpolates only when msec is between samples, the next sample lies before buffEnd,
			// and the found sample is the last of its run; inside a run the value is constant.
			if ((remaining > 0) && 
                (actualTime + this.timebase) < this.buffEnd &&
				(tmp == data[index].Count))
			{
                // interpolation needed, max up to value before possible gap
				double v = data[index].Value;
				++index;
				if (index == RLength)
					index = 0;
				double n = data[index].Value;

				// Linear blend, e.g. v 2, n 4, remaining 7 of 10 gives 3.4.
				return v + ((n - v) * ((double)(remaining) / this.timebase));
			}

			return data[index].Value;
		}


		/// <summary>
		/// Returns the current ringbuffer pointer position (index).
		/// </summary>
		/// <param name="msec">Time.</param>
		/// <param name="returnLastValue">True if also time points not in ring buffer should return
		/// the last value in the ring buffer.</param>
		/// <param name="countInIndex">Count within the element at the returned index</param>
		/// <returns></returns>
		protected int GetDataPosition(long msec, bool returnLastValue, ref int countInIndex)
		{
			// -1 before the oldest sample, -2 after the newest or at the end when the last value
			// is not wanted.
			if (msec < this.begin)
				return -1;

			if (msec > this.buffEnd)
				return -2;

			if (msec == this.buffEnd)
			{
				if (!returnLastValue)
					return -2;
				// At exactly buffEnd the last written run is returned.
				int index = (this.buffPos - 1) % this.RLength;
				return index;
			}

			long execTimeLeft = msec - this.begin;
			long execTimeRight = this.buffEnd - msec;

			// Scans from the nearer end to shorten the linear walk.
			if (execTimeLeft < execTimeRight)
				return GetDataPositionFromLeft(msec, ref countInIndex);
			else
				return GetDataPositionFromRight(msec, ref countInIndex);
		}

		/// <summary>
		/// Find data position in ringbuffer by searching from left (older data to newer datat). 
		/// </summary>
		/// <param name="msec"></param>
		/// <param name="countInIndex"></param>
		/// <returns></returns>
		protected int GetDataPositionFromLeft(long msec, ref int countInIndex)
		{
			// Before the first wrap the oldest run is at slot 0, afterwards at the write position.
			int currentIndex = (buffPos < RLength) ? 0: (buffPos % RLength);
			int msecToSearch = (int)((msec - this.begin) / this.timebase);

			countInIndex = 1;

			while (msecToSearch > 0)
			{
				msecToSearch -= data[currentIndex].Count;
				if (msecToSearch <= 0)
				{
					// The sample is the first one of the next run.
					if (msecToSearch == 0)
					{
						if (currentIndex == RLength - 1)
							currentIndex = 0;
						else
							currentIndex++;

						countInIndex = 1;
						break;
					}

					// One-based position in the run, e.g. count 10 and remainder -3 gives 8.
					countInIndex = (data[currentIndex].Count + msecToSearch) + 1;

					break;
				}
				else
				{
					currentIndex++;
					if (currentIndex == RLength)
						currentIndex = 0;
				}

			} // while (msecToSearch > 0)

			return currentIndex;
		}

		/// <summary>
		/// Find data position in ringbuffer by searching from right (newer data to older data). 
		/// </summary>
		/// <param name="msec"></param>
		/// <param name="countInIndex"></param>
		/// <returns></returns>
		protected int GetDataPositionFromRight(long msec, ref int countInIndex)
		{
			long rightTimeSpan = buffEnd - msec;
			int msecToSearch;
			// A span of exactly n timebases is n-1 samples back from the newest.
			if ((rightTimeSpan % timebase) == 0)
				msecToSearch = (int)(rightTimeSpan / timebase) - 1;
			else
				msecToSearch = (int)(rightTimeSpan / timebase);

			int currentIndex = (buffPos - 1) % RLength;
			countInIndex = data[currentIndex].Count;

			while (msecToSearch > 0)
			{
				msecToSearch -= data[currentIndex].Count;
				if (msecToSearch <= 0)
				{
					if (msecToSearch == 0)
					{
						if (currentIndex == 0)
							currentIndex = this.RLength - 1;
						else
							currentIndex--;

						countInIndex = data[currentIndex].Count;
						break;
					}

					countInIndex = -(msecToSearch);
					break;
				}
				else
				{
					if (currentIndex == 0)
						currentIndex = this.RLength - 1;
					else
						currentIndex--;
				}
			}

			return currentIndex;
		}

		public override object Clone()
		{
			lock (valueLock)
			{
				// Snapshot under the lock so AddData cannot tear the copy.
				return new PdaDoubleChannelData(this);
			}
		}

		protected PdaDoubleChannelData(PdaDoubleChannelData from)
			: base(from)
		{
			data = new DoubleData[from.data.Length];
			Array.Copy(from.data, data, data.Length);
		}

		/// <summary>
		/// What is the size in bytes necessary for one complete wrap around
		/// of the ringbuffer? Is used for determination of the optimal block size.
		/// </summary>
		internal override int GetFillSize()
		{
			// Bytes to fill the ring once at 9 bytes per element.
			return RLength * 9;
		}

		/// <summary>
		/// cytaRio4 Datasource channel data iterator.
		/// </summary>
		internal class DoubleDataIterator : IChannelDataIterator
		{
			protected PdaDoubleChannelData data;
			protected long curX;
			protected int curCount;
			protected int curIndex;
			protected qualelia.Client.Data.TimeRange range;
			/// <summary>
			/// NaN stands for "no value" in this iterator.
			/// </summary>
			protected double curValue;

			public DoubleDataIterator(PdaDoubleChannelData data, qualelia.Client.Data.TimeRange range)
			{
				this.data = data;
				this.range = range;

				// Begin floored and end rounded up onto the grid anchored at data.begin, end
				// capped at the available end.
				long roundTime = range.Begin - data.begin;
				roundTime = (roundTime / this.Timebase) * this.Timebase;
				this.range.Begin = data.begin + roundTime;

				roundTime = this.range.End - data.begin;
				roundTime = ((roundTime + this.Timebase - 1) / this.Timebase) * this.Timebase;
				this.range.End = data.begin + roundTime;

				this.range.End = Math.Min(this.range.End, this.data.AvailableTimeRange.End);
				this.curValue = double.NaN;

				GotoX(this.range.Begin);
			}

			public long Timebase
			{
				get { return this.data.Timebase; }
			}

			public long CurrentX
			{
				get { return this.curX; }
			}

			public float CurrentValue
			{
				get { return (float) this.curValue; }
			}

			public float CurrentFloat
			{
				get { return (float) this.curValue; }
			}

			public double CurrentDouble
			{
				get { return this.curValue; }
			}

			public long CurrentLong
			{
				get
				{
					if (!double.IsNaN(this.curValue))
						return (long)this.curValue;
					// NaN maps to int.MinValue here, widened to long.
					return int.MinValue;
				}
			}

			public bool CurrentBool
			{
				get
				{
					// NaN reads as false; other values are true from 0.5 upward.
					return (double.IsNaN(this.curValue)) ? false : (this.curValue >= 0.5);
				}
			}


			public void GotoX(long x)
			{
				if (x == this.curX)
					return;

				this.curIndex = this.data.GetDataPosition(x, false, ref this.curCount);

				// After the newest sample the iterator is placed at end; before the oldest it retries
				// at the later of range and buffer begin, and on failure is placed at end.
				if (this.curIndex == -2)
				{
					this.curX = this.range.End;
					this.curValue = double.NaN;
					return;
				}
				if (this.curIndex < 0)
				{
					x = Math.Max(this.range.Begin, this.data.AvailableTimeRange.Begin);
					this.curIndex = this.data.GetDataPosition(x, false, ref this.curCount);
					if (this.curIndex < 0)
					{
						this.curX = this.range.End;
						this.curValue = double.NaN;
						return;
					}
				}

				long roundTime = x - this.data.begin;
				roundTime = (roundTime / this.Timebase) * this.Timebase;
				this.curX = this.data.begin + roundTime;
				this.curValue = (this.curIndex >= 0) ? this.data.data[this.curIndex].Value : double.NaN;
			}

			public void NextX(long msec)
			{
				if (this.curIndex < 0)
				{
					GotoX(msec);
					return;
				}

				if (msec > this.range.End)
				{
					GotoX(this.range.End);
					return;
				}

				if (msec < this.range.Begin)
				{
					GotoX(this.range.Begin);
					return;
				}

				if (msec == this.curX)
					return;

				int nextmsec;
				if (msec > this.curX)
				{
					nextmsec = (int)((msec - this.curX) / this.Timebase);
					this.curX += nextmsec * this.Timebase;
					// Subtracts samples left in the current run; zero or below stays inside it.
					nextmsec -= (this.data.data[this.curIndex].Count - this.curCount);
					if (nextmsec <= 0) // inside current index position
					{
						this.curCount = this.data.data[this.curIndex].Count + nextmsec;
						return;
					}
					this.curCount = 1;
					++this.curIndex;
					if (this.curIndex == this.data.RLength)
						this.curIndex = 0;
					while (nextmsec > 0)
					{
						nextmsec -= this.data.data[this.curIndex].Count;
						if (nextmsec <= 0) // inside current index position
						{
							this.curCount = this.data.data[this.curIndex].Count + nextmsec;
							break;
						}

						++this.curIndex;
						if (this.curIndex == this.data.RLength)
							this.curIndex = 0;
					}
					this.curValue = (this.curIndex >= 0) ? this.data.data[this.curIndex].Value : double.NaN;
					return;
				}

				nextmsec = (int)((this.curX - msec) / this.Timebase);
				this.curX -= nextmsec * this.Timebase;
				// Backward step: below zero stays within the current run.
				nextmsec -= this.curCount;
				if (nextmsec < 0) // inside current index position
				{
					this.curCount = -nextmsec;
					return;
				}
				this.curCount = 1;
				--this.curIndex;
				if (this.curIndex < 0)
					this.curIndex = this.data.RLength - 1;
				while (nextmsec > 0)
				{
					nextmsec -= this.data.data[this.curIndex].Count;
					if (nextmsec < 0) // inside current index position
					{
						this.curCount = -nextmsec;
						break;
					}

					--this.curIndex;
					if (this.curIndex < 0)
						this.curIndex = this.data.RLength - 1;
				}
				// Landing exactly on the end of an earlier run means its last sample.
				if (nextmsec == 0)
					this.curCount = this.data.data[this.curIndex].Count;
				this.curValue = (this.curIndex >= 0) ? this.data.data[this.curIndex].Value : double.NaN;
			}

			public void Next()
			{
				if (this.curIndex < 0)
					return;

				this.curX += this.Timebase;
				if (this.curCount != this.data.data[curIndex].Count)
				{
					++this.curCount;
					return;
				}

				this.curIndex++;
				if (this.curIndex == this.data.RLength)
					this.curIndex = 0;

				this.curCount = 1;
				// Reaching the write slot means no newer data; the iterator ends.
				if (this.curIndex == (this.data.buffPos % this.data.RLength))
				{
					// end of queue
					this.curX = this.range.End;
					this.curValue = double.NaN;
					return;
				}

				this.curValue = this.data.data[this.curIndex].Value;
			}

			public void NextPoint()
			{
				if (this.curIndex < 0)
					return;

				int cnt = this.data.data[this.curIndex].Count;
				if (this.curCount < cnt)
				{
					long x = this.curX + (cnt - this.curCount) * this.Timebase;
					// On the last sample before end the jump to the run end is not clamped.
					if (this.curX == this.range.End - this.Timebase)
					{
						this.curX = x;
						this.curCount = cnt;
						return;
					}

					// A run reaching past the range stops on the last sample before end.
					if (x >= this.range.End)
					{
						x = this.range.End - this.Timebase;
						int dif = (int)((x - this.curX) / this.Timebase);
						this.curCount += dif;
						this.curX = x;
						return;
					}

					this.curX = x;
					this.curCount = cnt;
					return;
				}

				++this.curIndex;
				if (this.curIndex == this.data.RLength)
					this.curIndex = 0;

				this.curX += this.Timebase;
				if (this.curIndex == (this.data.buffPos % this.data.RLength))
				{
					// Keeps the index on the last written run instead of the write slot.
					this.curIndex = (this.data.buffPos - 1) % this.data.RLength;
					this.curX = this.range.End;
					this.curValue = double.NaN;
				}
				else
					this.curValue = this.data.data[this.curIndex].Value;

				this.curCount = 1;
			}

			public bool IsEob()
			{
				return (this.curX >= this.range.End);
			}
		}
	}
}
