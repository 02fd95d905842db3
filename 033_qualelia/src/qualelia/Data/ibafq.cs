/*
 * Keeps a fixed-size ring of float samples, one slot per timebase step, filled by expanding 5-byte
 * run-length records (a value plus a repeat count up to 255) and read back by timestamp. ibaq is
 * the writer. Under m_lock it lines each incoming block up with the end time ibac, pads short
 * forward gaps with invalid runs from CreateDummyData, restarts the ring on backward jumps or on
 * gaps too large to pad, and hands the records to AppendData. The fields ahs (oldest available
 * time), ibac (end time) and ibad (next write slot) are shared by the writer, the Get* lookups,
 * IndexOf and the nested Iterator. All of the readers map a time to a slot by counting whole steps
 * back from ibac. Iterator walks a grid-snapped range sample by sample, run by run (NextPoint) or
 * by jumps (NextX), and marks its end by setting CurrentX to the range end.
 */
using qualelia.Client.Data;
using qualelia.Logging;
using qualelia.Utility.Win32;
using System;

namespace qualelia.Data
{
	/// <summary>
	/// A slot k steps behind ibad holds the sample for [ibac - k*ahr, ibac - (k-1)*ahr). Because
	/// ahs is kept no more than ibae steps before ibac, each time in [ahs, ibac) maps to a slot
	/// that is still in the ring.
	/// </summary>
	internal class ibafq : ibafo
	{
	    #region Constructors

		public ibafq(string address, int nb_pts, int flag_bits) : 
			base(address, nb_pts, flag_bits)
		{
			// Slots wrap with & m_mask, which works as a modulo only when ibae is a power of two.
			this.m_mask = ibae - 1;
			m_values = new float[ibae];
		}

		#endregion


		#region Public methods

		/// <summary>
		/// After each block ibac becomes tr.End, so the next block is expected to start where this
		/// one ended; any other start is either padded or restarts the ring.
		/// </summary>
		public override void ibaq(byte[] pCompData, qualelia.TimeRange tr)
		{
            lock (m_lock)
            {
                // Counts 5-byte records, not samples; a single record can expand to as many as 255
                // samples.
                int nb_data = pCompData.Length / 5;

                // A negative ibac marks a ring that has not received data yet, so the first block
                // anchors ahs and ibac at its own start.
                if (ibac < 0)
                {
                    qualeliaLogger.Log(Level.Debug, string.Format("Initialize ringbuffer of {0}", ibaf));

                    ahs = tr.Begin;
                    ibac = ahs;
                    ibad = 0;
                }

                if (tr.Begin != ibac)
                {
                    if (tr.Begin > ibac)
                    {
                        // Whole missing steps, truncated: with ahr = 10, a gap of 25 gives 2
                        // padding samples and a gap under 10 gives 0.
                        int nb_dummy = (int)((tr.Begin - ibac) / ahr);

                        // Number of 255-sample invalid runs needed, rounded up; 600 missing
                        // samples need 3.
                        int nb_dummy_enc = (nb_dummy % 255 == 0) ? (nb_dummy / 255) : (nb_dummy / 255 + 1);
                        // A negative count (the cast overflowed), or padding plus new records
                        // beyond the ring's capacity, restarts the ring at tr.Begin instead of
                        // filling the gap.
                        if (nb_dummy_enc < 0 || nb_dummy_enc * 255 + nb_data > ibae)
                        {
                            ahs = tr.Begin;
                            ibac = ahs;
                            ibad = 0;

                            AppendData(pCompData);
                        }
                        else
                        {
                            // Skipped for 0, because CreateDummyData would then build an empty
                            // array and fail on &arr[0].
                            if (nb_dummy > 0)
                            {
                                byte[] dummy = CreateDummyData(nb_dummy);
                                AppendData(dummy);
                            }
                            AppendData(pCompData);
                        }
                    }
                    else
                    {
                        // A block that starts before ibac cannot be placed behind newer samples,
                        // so the ring restarts at tr.Begin.
                        ahs = tr.Begin;
                        ibac = ahs;
                        ibad = 0;
                        AppendData(pCompData);
                    }
                }
                else
                {
                    AppendData(pCompData);
                }
                ibac = tr.End;
                // Keeps ahs within the ring's reach: with ibae = 1024, ahr = 10 and ibac = 50000,
                // ahs is at least 39760.
                ahs = Math.Max(ahs, ibac - (long)ibae * ahr);
            }
		}

        /// <summary>
        /// Writes each record's Value Count times at ibad, wrapping with the mask; a block longer
        /// than the ring overwrites its own earlier samples. Callers hold m_lock.
        /// </summary>
        unsafe protected void AppendData(byte[] pRealDatas)
        {
            int nb_data = pRealDatas.Length / 5;
            fixed (byte* pRealData = &pRealDatas[0])
            {
                RealData* p1 = (RealData *) pRealData;
                int i1=0;
                while(i1 < nb_data)
                {
                    for(int i2=0;i2<(*p1).Count;i2++)
                    {
                        m_values[ibad] = (*p1).Value;
                        ibad = (ibad + 1) & m_mask;
                    }
                    i1++; p1++;
                }
    		}
        }

        /// <summary>
        /// Builds invalid records totalling nb_dummy samples: full runs of 255 plus a final run
        /// holding the remainder. So 600 gives 255, 255, 90, and 510 gives 255, 255.
        /// </summary>
        unsafe protected byte[] CreateDummyData(int nb_dummy)
        {
            int nb,size;

            if (nb_dummy % 255 == 0)
            {
                nb = nb_dummy / 255;
                size = 255;
            }
            else
            {
                nb = nb_dummy / 255 + 1;
                size = (nb_dummy % 255);
            }

            byte[] arr = new byte[nb * 5];
            
            RealData dummy = RealData.InvalidData;

            fixed (byte *pRealData = &arr[0])
            {
                RealData* p1 = (RealData*)pRealData;
                for(int i = 0;i<nb;i++)
                {
                    p1[i] = dummy;
                }
                // Every record starts as the InvalidData template; only the last one gets the
                // remainder count.
                p1[nb-1].Count = (byte)size;
            }

            return arr;
        }

        /// <summary>
        /// Clips tr in place, so the caller sees the range actually served; returns null when
        /// nothing overlaps.
        /// </summary>
        public override IChannelDataIterator Read(ref qualelia.Client.Data.TimeRange tr)
		{
            // Check if intersection of tr and AvailableTimeRange is NonEmpty
            tr.Intersect(AvailableTimeRange);
            if (tr.IsEmpty)
            {
                // No data is available
                return null;
            }
            return new Iterator(this, tr);
		}

        #region Not in IChannelData interface

        /// <summary>
        /// An x equal to ibac is moved back one step so the end of the range returns the newest
        /// sample. With ahr = 10, ibac = 1000 and ibad = 50: x = 995 gives deltax 1 and slot 49, x
        /// = 989 gives deltax 2 and slot 48, and x = 1000 reads slot 49.
        /// </summary>
        public override float GetFloat(long x)
        {
            if (x == ibac) x -= ahr;
            if (x < ahs || x >= ibac)
                return float.NaN;
            int deltax = (int)Math.Ceiling((ibac - x) / (double)ahr);
            // The mask also wraps a negative difference: ibad = 0 with deltax = 1 reads slot ibae
            // - 1.
            return m_values[(ibad - deltax) & m_mask];
        }

        public override double GetDouble(long x)
        {
            if (x == ibac) x -= ahr;
            if (x < ahs || x >= ibac)
                return double.NaN;
            int deltax = (int)Math.Ceiling((ibac - x) / (double)ahr);
            return m_values[(ibad - deltax) & m_mask];
        }

        /// <summary>
        /// NaN samples and times outside the data both return long.MinValue; other values are
        /// truncated by the cast.
        /// </summary>
        public override long GetLong(long x)
        {
            if (x == ibac) x -= ahr;
            if (x < ahs || x >= ibac)
                return long.MinValue;
            int deltax = (int)Math.Ceiling((ibac - x) / (double)ahr);
            float val = m_values[(ibad - deltax) & m_mask];
            if (!float.IsNaN(val)) return (long)val;
            return long.MinValue;
        }

        /// <summary>
        /// Returns -1 before ahs and -2 at or after ibac. Unlike the Get* methods it does not shift
        /// x = ibac back, so the end time counts as past the data.
        /// </summary>
        protected int IndexOf(long x)
        {
            if (x < ahs)
                return -1;

            if (x >= ibac)
                return -2;
            
            int deltax = (int)Math.Ceiling((ibac - x) / (double)ahr);
            return (ibad - deltax) & m_mask;
        }

        #endregion

        /// <summary>
        /// The lock keeps the copy from being taken while ibaq is in the middle of an append.
        /// </summary>
        public override object Clone()
        {
            lock(m_lock) return new ibafq(this);
        }

        /// <summary>
        /// Gives the clone its own buffer, so later appends to either object leave the other
        /// unchanged.
        /// </summary>
        protected ibafq(ibafq e) : base(e)
        {
            m_values = new float[e.m_values.Length];
            m_mask = e.m_mask;
            Array.Copy(e.m_values, m_values, m_values.Length);
        }

        #endregion

        #region Protected members

        protected float[] m_values;
        protected int m_mask;
        /// <summary>
        /// Taken only by ibaq and Clone; the lookups and the Iterator read the fields without it.
        /// </summary>
        protected object m_lock = new object();

        /// <summary>
        /// Byte size of m_values, at four bytes per float.
        /// </summary>
        internal override int ibar()
        {
            return ibae*4;
        }


        #endregion

        #region class Iterator

        internal class Iterator : IChannelDataIterator
        {
            /// <summary>
            /// Snaps the range to the sample grid measured from ahs: Begin rounds down, End rounds
            /// up, and End is then capped at the available end. With ahs = 100 and Timebase = 10,
            /// 123..157 becomes 120..160.
            /// </summary>
            public Iterator(ibafq src, qualelia.Client.Data.TimeRange tr)
            {
                m_source = src;
                m_range = tr;
                long p = m_range.Begin - src.ahs;
                p = (p/Timebase)*Timebase;
                m_range.Begin = src.ahs + p;
                p = m_range.End - src.ahs;
                p = ((p + Timebase - 1)/Timebase)*Timebase;
                m_range.End = src.ahs + p;
                m_range.End = Math.Min(m_range.End, src.AvailableTimeRange.End);
                // Starting at -1 keeps GotoX's same-position shortcut from skipping the first
                // positioning.
                m_currentX = -1;
                m_value = float.NaN;
                GotoX(m_range.Begin);
            }

            #region IChannelDataIterator Members

            public long Timebase
            {
                get { return m_source.Timebase; }
            }

            public long CurrentX
            {
                get { return m_currentX; }
            }

            public float CurrentValue
            {
                get { return m_value; }
            }

            public float CurrentFloat
            {
                get { return m_value; }
            }

            public double CurrentDouble
            {
                get { return m_value; }
            }

            public long CurrentLong
            {
                get 
                    {if (!float.IsNaN(m_value)) return (long)m_value;
                    return long.MinValue;}
            }

            public bool CurrentBool
            {
                // Any valid value of 0.5 or more counts as true.
                get { return !float.IsNaN(m_value) && m_value >= 0.5f; }
            }

            /// <summary>
            /// Positions on the sample that contains x, snapped down to the grid. A time outside
            /// the data falls back to the first valid time in range. If that also fails, the
            /// iterator is put at the range end with NaN, which makes IsEob true.
            /// </summary>
            public void GotoX(long x)
            {
                if (x == m_currentX) return;

                m_index = m_source.IndexOf(x);
                if (m_index < 0)
                {
                    // try with valid x
                    x = Math.Max(m_range.Begin, m_source.AvailableTimeRange.Begin);
                    m_index = m_source.IndexOf(x);
                    if (m_index < 0)
                    {
                        m_currentX = m_range.End;
                        m_value = float.NaN;
                        return;
                    }
                }
                long p = x - m_source.ahs;
                p = (p/Timebase)*Timebase;
                m_currentX = m_source.ahs + p;
                m_value = m_source.m_values[m_index];
            }

            public void NextX(long x)
            {
                if (m_index < 0)
                {
                    GotoX(x);
                    return;
                }
                // Past the range: when End is not a readable time (it usually equals ibac after
                // the constructor's cap) the iterator ends; otherwise it moves to End.
                if (x > m_range.End)
                {
                    if (m_source.IndexOf(m_range.End) < 0)
                    {
                        m_currentX = m_range.End;
                        m_value = float.NaN;
                        return;
                    }
                    GotoX(m_range.End);
                    return;
                }
                // Unlike GotoX, x is kept unsnapped here. A time outside the data leaves m_index
                // negative, so the next NextX repositions through GotoX.
                m_index = m_source.IndexOf(x);
                if (m_index < 0)
                    m_value = float.NaN;
                else
                    m_value = m_source.m_values[m_index];
                m_currentX = x;
            }

            /// <summary>
            /// Does no range check; callers test IsEob.
            /// </summary>
            public void Next()
            {
                if (m_index < 0) return;

                m_index = (m_index + 1) & m_source.m_mask;
                m_value = m_source.m_values[m_index];
                m_currentX += Timebase;
            }

            /// <summary>
            /// Skips a run of equal values, with NaN matching NaN. From a change point it lands on
            /// the last sample of the run; the following call moves one step onto the new value, so
            /// both ends of each run are visited.
            /// </summary>
            public void NextPoint()
            {
                if (m_index < 0) return;

                int curr_ind = m_index;
                // Moves at most 255 steps and never past the range's last point, End - Timebase;
                // with no further point left, the iterator ends.
                int nb_pts = Math.Min(255, (int)((m_range.End - m_currentX)/Timebase) - 1);
                if (nb_pts == 0)
                {
                    m_currentX = m_range.End;
                    m_value = float.NaN;
                    return;
                }

                float curr_val = m_value;
                bool isnan = float.IsNaN(curr_val);

                int i = 0;
                while (i < nb_pts)
                {
                    curr_ind = (curr_ind + 1) & m_source.m_mask;
                    float val = m_source.m_values[curr_ind];
                    if (val != curr_val && (!isnan || !float.IsNaN(val)))
                    {
                        // Example with values 5, 5, 5, 7 starting at the current slot: the 7 is
                        // met at i = 2, the index steps back onto the third 5, and CurrentX
                        // advances 2 steps. A change found at i = 0 moves one step onto it.
                        if (i > 0)
                        {
                            --curr_ind;
                            if (curr_ind < 0)
                                curr_ind = m_source.ibae - 1;
                        }
                        else
                            i = 1;
                        break;
                    }
                    ++i;
                }
                m_index = curr_ind;
                m_value = m_source.m_values[m_index];
                m_currentX += i * Timebase;
            }

            public bool IsEob()
            {
                return m_currentX >= m_range.End;
            }

            #endregion

            #region Attributes
            
            protected ibafq m_source;
            protected long m_currentX;
            protected int m_index;
            protected qualelia.Client.Data.TimeRange m_range;
            protected float m_value;

            #endregion
        }
        #endregion
    }
}
