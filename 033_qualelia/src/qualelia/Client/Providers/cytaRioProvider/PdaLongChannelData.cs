using System;
using qualelia.Utility;
using qualelia.Logging;
using Win32 = qualelia.Utility.Win32;
using qualelia.Client.Data;

namespace qualelia.Client.Providers.cytaRioProvider
{
	/// <summary>
	/// Long channel for cytaRio. 
	/// </summary>
	internal class PdaLongChannelData : PdaChannelDataBase, IChannelData, IChannelData2
	{                     
		

		/// <summary>
		/// Each element is one run of the RLE stream: a value and a repeat count of 1 to 255
		/// samples, 9 bytes per element as copied from the wire.
		/// </summary>
		protected Int64Data[] data;
		/// <summary>
		/// Guards the ring buffer state in AddData and Clone; the iterators read the buffer without
		/// taking this lock.
		/// </summary>
		protected object valueLock = new object();

		/// <summary>
		/// Main constructor
		/// </summary>
		/// <param name="id">signal id</param>
		/// <param name="len">ring buffer length</param>
		/// <param name="timebase">timebase</param>
		public PdaLongChannelData(string id, int len, int timebase)
			: base(id, len, timebase)
		{
			data = new Int64Data[RLength];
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
				// Number of run elements in the incoming stream, 9 bytes each.
				int si = s.Length / 9;
				// A negative buffEnd marks a buffer that has never received data; the first block
				// anchors begin at its start time.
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
						// Missing samples between the last written time and the new block, e.g. a
						// 50 ms gap at a 10 ms timebase gives 5.
						int miss = (int)((r.Begin - buffEnd) / timebase);
						// Fill runs needed at 255 samples each, rounded up: 510 missing gives 2,
						// 511 gives 3.
						int emnr = ((miss % 255) == 0) ? (miss / 255) : (miss / 255 + 1);
						// A negative count means the int cast overflowed; if the fill plus the new
						// data would not fit, the history is dropped and the buffer restarts at
						// the new block.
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
						// A block starting before the current end cannot be merged, so the buffer
						// restarts at the new block's time.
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

		#region buffer handling

		/// <summary>
		/// Appends RLE elements at buffPos, merging with the last run when values match and
		/// advancing begin by the samples overwritten on wrap. buffPos runs from 0 up to below 2 *
		/// RLength so that values below RLength mean the buffer has not yet wrapped.
		/// </summary>
		protected unsafe void AddRle1(byte[] s, TimeRange r)
		{
			// add data
			int si = s.Length / 9;
			// Physical slot for the next write.
			int p = buffPos % RLength;

			// Byte offset into s where copying starts; moves past elements that are skipped or
			// merged.
			int isStart = 0;

			// copy (fixed) data from byte array (from network)
			// to int64data array (internal buffer)
			fixed (Int64Data* d = &data[0])
			{
				fixed (byte* sp = &s[0])
				{
					// More elements than the ring holds: only the newest RLength are kept, and
					// begin moves forward by the sample counts of the dropped ones.
					if (si > RLength)
					{
						int startOffset = si - RLength;
						isStart = startOffset * 9;
						long time = timebase;
						begin = r.Begin;
						byte* spx = sp;
						for (int i = 0; i < startOffset; i++)
						{
							// The first byte of each 9-byte element is read as its count, so the
							// dropped runs' samples are summed into begin.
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
						long ringVal = d[lastIndex].Value;
						int ringCount = d[lastIndex].Count;

						// The incoming bytes are viewed in place as elements, so the split below
						// writes the reduced count back into s.
						Int64Data* newCompVal = (Int64Data*)sp;
						if (newCompVal->Value == ringVal)
						{
							// A count is one byte, so a merge can only take place while the
							// combined run stays at most 255.
							if (((int)newCompVal->Count + ringCount) <= 255)
							{
								d[lastIndex].Count += newCompVal->Count;
								si--;

								// set data start pointer to next element
								isStart = 9;

								// return if there was just one element anyway
								if (si == 0)
									return;
							}
							else
							{
								// Fills the last run to 255 and keeps the remainder in the first
								// new element, e.g. 200 + 100 gives 255 and 45.
								d[lastIndex].Count = 255;
								newCompVal->Count = ((byte)(newCompVal->Count + ringCount - (byte)255));
							}
						}
					}

					// overflow of buffer
					if ((buffPos + si) > RLength)
					{
						// Sum of samples in the elements about to be overwritten, by which begin
						// advances to stay the time of the oldest run.
						int moveTimePos = 0;
						int si1 = si;
						int buffPosTmp = p;
						// Before the first wrap only the part beyond RLength overwrites, starting
						// at physical slot 0; e.g. buffPos 8, si 5, RLength 10 overwrites slots 0
						// to 2.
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

					// copy content into ring buffer
					if ((p + si) <= RLength)
					{
						Win32.Kernel32.CopyMemory(new IntPtr(d + (long)p), new IntPtr(sp + isStart), si * 9);
					}
					else
					{
						// The write wraps: the first part fills up to the array end, the rest
						// continues at slot 0.
						Win32.Kernel32.CopyMemory(new IntPtr(d + (long)p), new IntPtr(sp + isStart), (RLength - p) * 9);
						Win32.Kernel32.CopyMemory(new IntPtr(d), new IntPtr(sp + ((RLength - p + isStart / 9) * 9)), (p + si - RLength) * 9);
					}
				}
			}

			// new write position
			buffPos += si;
			// Keeps buffPos in range RLength to 2*RLength-1 once wrapped, so buffPos < RLength
			// still means "not yet full".
			if (buffPos >= (RLength * 2))
				buffPos -= RLength;

		}


		/// <summary>
		/// Fills missing values into the ringbuffer when data source has been paused
		/// </summary>
		/// <param name="missing"></param>
		/// <returns></returns>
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
				rest = (byte)(missing % 255);
			}

			// At least one element is always needed since missing is at least 1 on the calling
			// path; missing 0 would yield an empty array and fail on &fill[0].
			byte[] fill = new byte[len * 9];
			Int64Data invalid = Int64Data.InvalidData;
			fixed (byte* f = &fill[0])
			{
				Int64Data* fp = ((Int64Data*)f);
				for (int i = 0; i < len; i++)
				{
					fp[i] = invalid;
				}
				// Only the last run carries the remainder, e.g. 300 missing gives runs of 255 and
				// 45.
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
			// Clamps the caller's range in place, so the caller sees the range actually served.
			range.Intersect(AvailableTimeRange);

			if (range.IsEmpty)
				return null;

			return new LongDataIterator(this, range);
		}

        public override float GetFloat(long msec)
		{
			// A long channel has no floating representation; callers get NaN.
			return float.NaN;
		}

        public override double GetDouble(long msec)
		{
			return double.NaN;
		}

        public override long GetLong(long msec)
		{
			int tmp = 0;
			int index = GetDataPosition(msec, true, ref tmp);
			// Times outside the buffered range give Int64.MinValue as a no-value marker.
			if (index < 0)
				return Int64.MinValue;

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
			// -1 means before the oldest sample, -2 after the newest or exactly at the end when
			// the last value is not wanted.
			if (msec < this.begin)
				return -1;

			if (msec > this.buffEnd)
				return -2;

			if (msec == this.buffEnd)
			{
				if (!returnLastValue)
					return -2;
				// At the end time the last written run is returned; countInIndex is left unchanged
				// here.
				int index = (this.buffPos - 1) % this.RLength;
				return index;
			}

			long execTimeLeft = msec - this.begin;
			long execTimeRight = this.buffEnd - msec;

			// Walks from the nearer end to shorten the linear scan over runs.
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
			// Before the first wrap the oldest run is at slot 0, afterwards at the next write
			// position.
			int currentIndex = (buffPos < RLength) ? 0: (buffPos % RLength);
			// Zero-based sample index from begin, truncated toward the earlier sample.
			int msecToSearch = (int)((msec - this.begin) / this.timebase);

			countInIndex = 1;

			while (msecToSearch > 0)
			{
				msecToSearch -= data[currentIndex].Count;
				if (msecToSearch <= 0)
				{
					// The sample falls exactly after this run, so it is the first sample of the
					// next run.
					if (msecToSearch == 0)
					{
						if (currentIndex == RLength - 1)
							currentIndex = 0;
						else
							currentIndex++;

						countInIndex = 1;
						break;
					}

					// One-based position within the run, e.g. run count 10 with remainder -3 gives
					// 8.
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
			// Converts the distance from buffEnd into samples before the last one; a span of
			// exactly 3 timebases is 2 samples back from the newest.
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

					// Position counted from the run start when the search stops inside it.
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
				// Copy is taken under the lock so a concurrent AddData cannot tear the snapshot.
				return new PdaLongChannelData(this);
			}
		}

		protected PdaLongChannelData(PdaLongChannelData from)
			: base(from)
		{
			data = new Int64Data[from.data.Length];
			Array.Copy(from.data, data, data.Length);
		}

		/// <summary>
		/// Get the size of the ring buffer
		/// </summary>
		/// <returns></returns>
		internal override int GetFillSize()
		{
			// Bytes needed to fill the ring once, at 9 bytes per element.
			return RLength * 9;
		}

        public long GetInt64(long msec)
        {
            return this.GetLong(msec);
        }

        /// <summary>
        /// Long channel: Channel data iterator implementation for cytaRio
        /// </summary>
		internal class LongDataIterator : IChannelDataIterator
		{
			protected PdaLongChannelData data;
			protected long curX;
			protected int curCount;
			protected int curIndex;
			protected qualelia.Client.Data.TimeRange range;
			/// <summary>
			/// Int64.MinValue stands for "no value" throughout the iterator.
			/// </summary>
			protected long curValue = Int64.MinValue;

			/// <summary>
			/// Main constructor
			/// </summary>
			/// <param name="data">The cytaRio channel data</param>
			/// <param name="range">Time range</param>
			public LongDataIterator(PdaLongChannelData data, qualelia.Client.Data.TimeRange range)
			{
				this.data = data;
				this.range = range;

				// Begin is floored onto the sample grid anchored at data.begin, e.g. begin 1000,
				// timebase 10, requested 1027 becomes 1020.
				long roundTime = range.Begin - this.data.begin;
				roundTime = (roundTime / this.Timebase) * this.Timebase;
				this.range.Begin = this.data.begin + roundTime;

				roundTime = this.range.End - this.data.begin;
				// End is rounded up to the grid and then capped at the available end.
				roundTime = ((roundTime + this.Timebase - 1) / this.Timebase) * this.Timebase;
				this.range.End = this.data.begin + roundTime;

				this.range.End = Math.Min(this.range.End, this.data.AvailableTimeRange.End);

				GotoX(this.range.Begin);
			}

            /// <summary>
            /// Gets the time base of the iterator.
            /// </summary>
            public long Timebase
			{
				get { return this.data.Timebase; }
			}

            /// <summary>
            /// Gets the current absolute time of the iterator.
            /// </summary>
            public long CurrentX
			{
				get { return this.curX; }
			}

            /// <summary>
            /// Gets the current value of the iterator 
            /// </summary>
            public float CurrentValue
			{
				get { return float.NaN; }
			}

            /// <summary>
            /// Gets the value of the iterator as <see cref="long"/> 
            /// </summary> 
            public long CurrentLong
			{
				get { return this.curValue; }
			}

            /// <summary>
            /// Gets the value of the iterator as <see cref="float"/> 
            /// </summary>
            public float CurrentFloat
			{
				get { return float.NaN; }
			}

            /// <summary>
            /// Gets the value of the iterator as <see cref="double"/> 
            /// </summary>
            public double CurrentDouble
			{
				get { return double.NaN; }
			}

            /// <summary>
            /// Gets the value of the iterator as <see cref="bool"/> 
            /// </summary>
            public bool CurrentBool
			{
				get { return false; }
			}

            /// <summary>
            /// Moves position of iterator to absolute time.
            /// </summary>
            /// <param name="x">Time</param>
            public void GotoX(long x)
			{
				if (x == this.curX)
					return;

				this.curIndex = this.data.GetDataPosition(x, false, ref this.curCount);

				// A position after the newest sample places the iterator at end; one before the oldest
				// retries at the later of range begin and buffer begin; if that also fails it is placed at end.
				if (this.curIndex == -2)
				{
					this.curX = this.range.End;
					this.curValue = long.MinValue;
					return;
				}
				if (this.curIndex < 0)
				{
					x = Math.Max(this.range.Begin, this.data.AvailableTimeRange.Begin);
					this.curIndex = this.data.GetDataPosition(x, false, ref this.curCount);
					if (this.curIndex < 0)
					{
						this.curX = this.range.End;
						this.curValue = long.MinValue;
						return;
					}
				}

				long roundTime = x - this.data.begin;
				roundTime = (roundTime / this.Timebase) * this.Timebase;
				this.curX = this.data.begin + roundTime;
				// curX is snapped to the sample grid, matching the position found.
				this.curValue = (this.curIndex >= 0) ? this.data.data[this.curIndex].Value : long.MinValue;
			}

            /// <summary>
            /// Moves to next data value.
            /// </summary>
            /// <param name="msec">Time</param>
            public void NextX(long msec)
			{
				// An iterator without a valid position retries from scratch.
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
					// Whole samples to move forward; part of a timebase is dropped.
					nextmsec = (int)((msec - this.curX) / this.Timebase);
					this.curX += nextmsec * this.Timebase;
					// Subtracts the samples left in the current run; a result of zero or below
					// stays inside it.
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
					this.curValue = (this.curIndex >= 0) ? this.data.data[this.curIndex].Value : long.MinValue;
					return;
				}

				// Backward move: a step below zero stays in the current run, counting back from
				// curCount.
				nextmsec = (int)((this.curX - msec) / this.Timebase);
				this.curX -= nextmsec * this.Timebase;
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
				if (nextmsec == 0) // on the last sample of the current index position
					this.curCount = this.data.data[this.curIndex].Count;
				this.curValue = (this.curIndex >= 0) ? this.data.data[this.curIndex].Value : long.MinValue;
			}

            /// <summary>
            /// Moves to next data value.
            /// </summary>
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
				// Reaching the write position means no newer data; the iterator is moved to end.
				if (this.curIndex == (this.data.buffPos % this.data.RLength))
				{
					// end of queue
					this.curX = this.range.End;
					this.curValue = long.MinValue;
					return;
				}

				this.curValue = this.data.data[this.curIndex].Value;
			}

            /// <summary>
            /// Moves iterator to the next point where the value changes.
            /// </summary>
            public void NextPoint()
			{
				if (this.curIndex < 0)
					return;

				int cnt = this.data.data[this.curIndex].Count;
				if (this.curCount < cnt)
				{
					long x = this.curX + (cnt - this.curCount) * this.Timebase;
					// On the last sample before end, the jump to the run end is taken without
					// clamping.
					if (this.curX == this.range.End - this.Timebase)
					{
						this.curX = x;
						this.curCount = cnt;
						return;
					}

					// A run reaching beyond the range stops at the last sample before end.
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
					// At the end of data the index stays on the last written run instead of the
					// write slot.
					this.curIndex = (this.data.buffPos - 1) % this.data.RLength;
					this.curX = this.range.End;
					this.curValue = long.MinValue;
				}
				else
					this.curValue = this.data.data[this.curIndex].Value;

				this.curCount = 1;
			}

            /// <summary>
            /// Gets a value indicating whether the iterator has reached the last point.
            /// </summary>
            ///<returns><see langword="true"/> End of block reached, otherwise <see langword="false"/></returns> 
            public bool IsEob()
			{
				return (this.curX >= this.range.End);
			}
		}
	}
}
