/*
 * Stores each sample as two bits, packed sixteen to an int: bit 0 marks a valid sample and bit 1
 * holds its boolean value, in a ring of ibae samples indexed with m_mask. ibaq, under m_lock,
 * lines each block of 2-byte run-length records up with the end time ibac, pads forward gaps with
 * invalid runs, restarts on backward jumps or gaps larger than the ring, and calls AppendData.
 * AppendData takes the top two bits of each record and writes them once per repeat. ahs, ibac and
 * ibad are shared with the Get* lookups, IndexOf and the nested Iterator. These map a time to a
 * slot by counting whole steps back from ibac and decode slots through GetFloatAt.
 */
using qualelia.Client.Data;
using qualelia.Logging;
using qualelia.Utility.Win32;
using System;

namespace qualelia.Data
{
	internal class ibafs : ibafo
	{
		#region Constructors

		public ibafs(string address, int nb_pts, int flag_bits) : 
			base(address, nb_pts, flag_bits)
		{
			// Slots wrap with & m_mask, which is a modulo only when ibae is a power of two.
			m_mask = ibae - 1;
			// Two bits per sample means sixteen samples per int.
			int ii = ibae/16;
			m_bits = new int[ii];
		}

		#endregion

		#region Public methods

		public override void ibaq(byte[] pCompData, qualelia.TimeRange tr)
		{
            lock (m_lock)
            {
                // Counts 2-byte records, each of which can stand for many samples.
                int nb_data = pCompData.Length / 2;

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
                        int nb_dummy = (int)((tr.Begin - ibac) / ahr);

                        int nb_dummy_enc = (nb_dummy % 16383 == 0) ? (nb_dummy / 16383) : (nb_dummy / 16383 + 1);
                        // The padding is compared in samples, since samples are what this ring
                        // stores; padding plus new records beyond ibae restarts the ring at
                        // tr.Begin. The new records are counted once each, not by their repeat
                        // counts.
                        if (nb_dummy_enc < 0 || nb_dummy + nb_data > ibae)
                        {
                            ahs = tr.Begin;
                            ibac = ahs;
                            ibad = 0;

                            AppendData(pCompData);
                        }
                        else
                        {
                            // Skipped for 0, which would make CreateDummyData index an empty
                            // array.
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
                        // A block that starts before ibac restarts the ring.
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
            	// Keeps ahs within ibae steps of the new end time.
            	ahs = Math.Max(ahs, ibac - (long)ibae*ahr);
            }
		}

        /// <summary>
        /// Expands each record into Count 2-bit samples at ibad, wrapping with the mask. Callers
        /// hold m_lock.
        /// </summary>
        unsafe protected void AppendData(byte[] pCompData)
        {
            int nb_ushort = pCompData.Length / 2;
            fixed (byte* pBuff = &pCompData[0])
			{
				BoolData* pData = (BoolData*) pBuff;
				int i1=0;
				while(i1<nb_ushort)
				{
					// The record's top two bits are stored as they are: bit 14 becomes the valid
					// bit and bit 15 the value.
					int bits = ((*pData).data & 0xC000) >> 14;
					for(int i2=0;i2<(*pData).Count;i2++)
					{
						// For example, ibad = 37 writes bits 10 and 11 of word 2.
						int bits_pos = 2*(ibad & 0xf);
						int bits_arr_pos = ibad>>4;
						// Clears the old pair first so bits left from an earlier lap do not
						// survive the OR.
						int my_bits = m_bits[bits_arr_pos] & ~(3<<bits_pos);
						m_bits[bits_arr_pos] = my_bits | (bits << bits_pos);
						ibad = (ibad + 1) & m_mask;
					}
					i1++; pData++;

				}
			}
		}

        /// <summary>
        /// Splits runs the same way as the other rings, capped at 16383, so 20000 gives 16383 and
        /// 3617. AppendData stores InvalidData's top bits for each padded sample.
        /// </summary>
        unsafe protected byte[] CreateDummyData(int nb_dummy)
        {
            int nb, nb1;

            if (nb_dummy % 16383 == 0)
            {
                nb = nb_dummy / 16383;
                nb1 = 16383;
            }
            else
            {
                nb = nb_dummy / 16383 + 1;
                nb1 = (nb_dummy % 16383);
            }

            byte[] arr = new byte[nb * 2];

            BoolData dummy = BoolData.InvalidData;

            fixed (byte* pBoolData = &arr[0])
            {
                BoolData* p1 = (BoolData*)pBoolData;
                for (int i = 0; i < nb; i++)
                {
                    p1[i] = dummy;
                }
                p1[nb - 1].Count = nb1;
            }

            return arr;
        }

        /// <summary>
        /// Pair 3 reads 1.0, pair 1 reads 0.0, and pairs 0 and 2 read NaN.
        /// </summary>
        protected float GetFloatAt(int ind)
        {
            int bits_pos = 2*(ind & 0xf);
            int bits_arr_pos = ind>>4;
            // Higher pairs are still present in ival, but only the low two bits are tested.
            int ival = m_bits[bits_arr_pos] >> bits_pos;
            if ((ival & 1) != 0)
            {
                return ((ival & 2) != 0) ? 1.0f : 0.0f;
            }
            else
                return Single.NaN;
        }

		double GetDoubleAt(int ind)
		{
			int bits_pos = 2*(ind & 0xf);
			int bits_arr_pos = ind>>4;
			int ival = m_bits[bits_arr_pos] >> bits_pos;
			if((ival & 1) != 0)
			{
				return ((ival & 2)!=0) ? 1.0 : 0.0;
			}
			else
				return Double.NaN;
		}

		/// <summary>
		/// An invalid sample returns 0, the same as false.
		/// </summary>
		long GetLongAt(int ind)
		{
			int bits_pos = 2*(ind & 0xf);
			int bits_arr_pos = ind>>4;
			int ival = m_bits[bits_arr_pos] >> bits_pos;
			if((ival & 1) != 0)
			{
				return ((ival & 2)!=0) ? 1 : 0;
			}
			else 
				return 0;
		}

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
        /// Uses the same time mapping as the float ring: x = ibac moves back one step, times
        /// outside [ahs, ibac) give NaN, and the slot is deltax steps behind ibad.
        /// </summary>
        public override float GetFloat(long x)
        {
            if (x == ibac) x -= ahr;
            if (x < ahs || x >= ibac)
                return float.NaN;
            int deltax = (int)Math.Ceiling((ibac - x) / (double)ahr);
            return GetFloatAt((ibad - deltax) & m_mask);
        }

        public override double GetDouble(long x)
        {
            if (x == ibac) x -= ahr;
            if (x < ahs || x >= ibac)
                return double.NaN;
            int deltax = (int)Math.Ceiling((ibac - x) / (double)ahr);
            return GetDoubleAt((ibad - deltax) & m_mask);
        }

        public override long GetLong(long x)
        {
            if (x == ibac) x -= ahr;
            // Outside the data this returns 0, the same as a false or invalid sample.
            if (x < ahs || x >= ibac)
                return 0;
            int deltax = (int)Math.Ceiling((ibac - x) / (double)ahr);
            return GetLongAt((ibad - deltax) & m_mask);
        }

        /// <summary>
        /// Returns -1 before ahs and -2 at or after ibac; x = ibac counts as past the data.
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
        /// Locked so the copy is not taken during an append; the copy constructor gives the clone
        /// its own bit array.
        /// </summary>
        public override object Clone()
        {
            lock (m_lock) return new ibafs(this);
        }

        protected ibafs(ibafs e) : base(e)
        {
            m_bits = new int[e.m_bits.Length];
            m_mask = e.m_mask;
            Array.Copy(e.m_bits, m_bits, m_bits.Length);
        }

        #endregion

        #region Protected members

        protected int[] m_bits;
        protected int m_mask;
        /// <summary>
        /// Taken only by ibaq and Clone; the lookups and the Iterator read without it.
        /// </summary>
        protected object m_lock = new object();

        /// <summary>
        /// Byte size of m_bits: ibae / 16 ints of four bytes each.
        /// </summary>
        internal override int ibar()
        {
            return ibae/4;
        }

        #endregion

        #region Class Iterator

        internal class Iterator : IChannelDataIterator
        {
            /// <summary>
            /// Snaps Begin down and End up to the sample grid measured from ahs, then caps End at
            /// the available end; starting m_currentX at -1 keeps GotoX's shortcut from skipping
            /// the first positioning.
            /// </summary>
            public Iterator(ibafs src, qualelia.Client.Data.TimeRange tr)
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
                {
                    if (!float.IsNaN(m_value)) return (long)m_value;
                    return long.MinValue;
                }
            }

            public bool CurrentBool
            {
                // True only for 1.0; NaN and 0.0 are false.
                get { return m_value == 1; }
            }

            /// <summary>
            /// Positions on the sample holding x, rounded down to the grid. After the data it ends
            /// at once; before ahs it retries at the first valid time in range.
            /// </summary>
            public void GotoX(long x)
            {
                if (x == m_currentX) return;

                m_index = m_source.IndexOf(x);
                if (m_index == -2)
                {
                    m_currentX = m_range.End;
                    m_value = float.NaN;
                    return;
                }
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
                m_value = m_source.GetFloatAt(m_index);
                m_segmentValid = true;
            }

            public void NextX(long x)
            {
                if (m_index < 0)
                {
                    GotoX(x);
                    return;
                }
                // Beyond the range, GotoX(End) usually ends iteration, because End is capped at
                // the available end, which IndexOf treats as past the data.
                if (x > m_range.End)
                {
                    GotoX(m_range.End);
                    return;
                }
                // x is not snapped here; outside the data m_index goes negative, so the next NextX
                // repositions through GotoX.
                m_index = m_source.IndexOf(x);
                if (m_index < 0)
                    m_value = float.NaN;
                else
                    m_value = m_source.GetFloatAt(m_index);
                m_currentX = x;
            }

            /// <summary>
            /// Does no range check; callers test IsEob.
            /// </summary>
            public void Next()
            {
                if (m_index < 0) return;

                m_index = (m_index + 1) & m_source.m_mask;
                m_value = m_source.GetFloatAt(m_index);
                m_currentX += Timebase;
            }

            /// <summary>
            /// Reports each change in two calls. With the flag set it scans for the next differing
            /// sample (NaN matching NaN) and moves CurrentX and m_index onto it but keeps the old
            /// value; the next call loads the new value.
            /// </summary>
            public void NextPoint()
            {
                if (m_index < 0) return;

                if (m_segmentValid)
                {
                    int curr_ind = m_index;
                    // Scans at most 1000 steps and not beyond the range's last point; with no
                    // point left, the iterator ends.
                    int nb_pts = Math.Min(1000, (int)((m_range.End - m_currentX)/Timebase) - 1);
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
                        float val = m_source.GetFloatAt(curr_ind);
                        if (val != curr_val && (!isnan || !float.IsNaN(val)))
                        {
                            break;
                        }
                        ++i;
                    }
                    m_index = curr_ind;
                    if (i < nb_pts)
                    {
                        // i equal samples were skipped, so the change sits i + 1 steps ahead.
                        // Values 0, 0, 1 starting with the current sample give i = 1 and a move of
                        // 2 steps.
                        m_currentX += (i + 1) * Timebase;
                        m_segmentValid = false;
                    }
                    else
                    {
                        // No change was found within the scan, so CurrentX goes to the range's
                        // last point and the flag stays set.
                        m_currentX = m_range.End - Timebase;
                        m_segmentValid = true;
                    }
                }
                else
                {
                    m_value = m_source.GetFloatAt(m_index);
                    m_segmentValid = true;
                }
            }

            public bool IsEob()
            {
                return m_currentX >= m_range.End;
            }

            #endregion

            #region Attributes
            
            protected ibafs m_source;
            protected long m_currentX;
            protected int m_index;
            protected qualelia.Client.Data.TimeRange m_range;
            protected float m_value;
            protected bool m_segmentValid;

			#endregion
		}
		#endregion
	}
}
