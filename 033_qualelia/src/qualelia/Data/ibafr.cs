/*
 * Keeps incoming run-length records in a ring of 2-byte BoolData entries, each a float value with
 * a repeat count up to 16383, without expanding them into samples. ibaq, under m_lock, lines each
 * block up with the end time ibac, pads forward gaps with invalid runs, restarts on backward jumps
 * or oversize gaps, and passes the records to AppendData. AppendData merges a matching first
 * record into the newest one, advances ahs by the samples of any records it overwrites, and copies
 * the rest in. ibad is a running record counter kept below 2 * ibae: values under ibae mean the
 * ring has not wrapped, and ibad % ibae is the next slot. The time lookups (IndexOf,
 * SearchForward, SearchBackward) walk record counts from the nearer end and also return the
 * 1-based position inside the record found. The Iterator keeps that position to move by samples,
 * by run, or to arbitrary times.
 */
using qualelia.Client.Data;
using qualelia.Logging;
using qualelia.Utility.Win32;
using System;

namespace qualelia.Data
{
	/// <summary>
	/// Each entry spans Count samples, so the time the ring holds depends on run lengths rather
	/// than on ibae alone.
	/// </summary>
	internal class ibafr : ibafo
	{
		#region Constructors

		public ibafr(string address, int nb_pts, int flag_bits) : 
			base(address, nb_pts, flag_bits)
		{
            m_data = new BoolData[ibae];
		}

		#endregion

		#region Public methods

        /// <summary>
        /// Aligns blocks the same way as the other ring types, but gap checks compare record counts
        /// because records are stored unexpanded.
        /// </summary>
        public override void ibaq(byte[] pCompData, qualelia.TimeRange tr)
        {
            lock (m_lock)
            {
                int nb_data = pCompData.Length / 2;

                if (ibac < 0)
                {
                    qualeliaLogger.Log(Level.Debug,
                        String.Format("Initialize ringbuffer of {0}; timebase {1} us", ibaf, ahr / 10));
                    ahs = tr.Begin;
                    ibac = ahs;
                    ibad = 0;
                }

                if (tr.Begin != ibac)
                {
                    qualeliaLogger.Log(Level.Debug, String.Format("Timestamp change at server : expected {0}, received {1} for {2}", 
                        new DateTime(ibac).ToString("HH:mm:ss.ffffff"), tr, ibaf));
                    // Truncating division: an offset under one step in either direction gives 0
                    // (for example -7 with ahr = 10), and the block is then appended as if it were
                    // contiguous.
                    int nb_dummy = (int)((tr.Begin - ibac) / ahr);
                    if (nb_dummy == 0)
                        // ibac is recovered by another timestamp
                        AppendData(pCompData, tr);
                    else if (nb_dummy > 0)
                    {
                        // Padding records needed, rounded up; the check adds them to the incoming
                        // record count because each occupies one slot.
                        int nb_dummy_enc = (nb_dummy % 16383 == 0) ? (nb_dummy / 16383) : (nb_dummy / 16383 + 1);
                        if (nb_dummy_enc < 0 || nb_dummy_enc + nb_data > ibae)
                        {
                            ahs = tr.Begin;
                            ibac = ahs;
                            ibad = 0;

                            AppendData(pCompData, tr);
                        }
                        else
                        {
                            // Padding goes in first so its invalid run comes before the new data;
                            // AppendData may merge it into an invalid newest record.
                            byte[] pDummy = CreateDummyData(nb_dummy);
                            AppendData(pDummy, tr);
                            AppendData(pCompData, tr);
                        }
                    }
                    else
                    {
                        // A block that starts more than a step before ibac cannot be placed behind
                        // newer records, so the ring restarts.
                        ahs = tr.Begin;
                        ibac = ahs;
                        ibad = 0;
                        AppendData(pCompData, tr);
                    }
                }
                else
                {
                    AppendData(pCompData, tr);
                }
                // ahs is not clamped here; AppendData advances it by the samples of any records it
                // overwrites.
                ibac = tr.End;
            }
        }

        /// <summary>
        /// Copies packed records into m_data without expanding them. tr is used only when the block
        /// on its own exceeds the ring. When the merge splits the first record, that record is
        /// written back into pPackedData.
        /// </summary>
        unsafe protected void AppendData(byte[] pPackedData, qualelia.TimeRange tr)
        {
            int nb_ushort = pPackedData.Length/2;
            // Physical slot for the first new record.
            int orig_ibad = ibad%ibae;
            int src_start = 0;

            fixed (BoolData* pDest = &m_data[0])
            {
                fixed (byte* pPacked = &pPackedData[0])
                {
                    // More records than slots: only the last ibae are kept, written from slot 0.
                    // ahs becomes tr.Begin plus the samples of the dropped records, read from the
                    // low 14 bits of each. Dropped counts of 5, 5 and 2 with ahr = 10 put ahs 120
                    // after tr.Begin.
                    if (nb_ushort > ibae)
                    {
                        int forgotten_time_count = nb_ushort - ibae;
                        src_start = forgotten_time_count;

                        long timebase = ahr;

                        ahs = tr.Begin;
                        ushort* pFBuff = (ushort*)pPacked;
                        for (int i1 = 0; i1 < forgotten_time_count; i1++)
                        {
                            ahs = ahs + ((*pFBuff & 0x3fff) * timebase);
                            ++pFBuff;
                        }

                        nb_ushort = ibae;
                        ibad = 0;
                        orig_ibad = 0;
                    }

                    // If the first incoming record repeats the newest stored value (NaN matching
                    // NaN), it is merged into it so runs stay as long as possible.
                    if (ibad != 0)
                    {
                        int last_pos = (ibad - 1)%ibae;
                        float last_val = pDest[last_pos].Value;
                        int last_nb = pDest[last_pos].Count;

                        BoolData* pData = (BoolData*)pPacked;
                        if ((*pData).Value == last_val || (Single.IsNaN((*pData).Value) && Single.IsNaN(last_val)))
                        {
                            // The merged run fits: the newest record grows, src_start skips the
                            // incoming record, and a one-record block ends here with nothing else
                            // to update.
                            if ((*pData).Count + last_nb <= 16383)
                            {
                                BoolData* pLast = &pDest[last_pos];
                                (*pLast).Count = (*pLast).Count + (*pData).Count;

                                --nb_ushort;
                                src_start = 1;
                                if (nb_ushort == 0) return;
                            }
                            else
                            {
                                // The merged run is too long: the newest record is filled to 16383
                                // and the rest stays in the incoming record, so 16000 + 1000
                                // leaves 617.
                                pDest[last_pos].Count = 16383;
                                (*pData).Count = (*pData).Count + last_nb - 16383;
                            }
                        }
                    }

                    // Records about to be overwritten leave the available range, so their counts
                    // are added to ahs before the copy replaces them.
                    if (ibad + nb_ushort > ibae)
                    {
                        // overflow -> calculate the new begin of the available data
                        int forgotten_time_count = 0;
                        int forgotten_time_amount = nb_ushort;
                        int forgotten_pos = orig_ibad;

                        // Before the first wrap the oldest record sits in slot 0 and only the
                        // overshoot is lost; after the wrap every new record replaces the oldest
                        // one at orig_ibad. With ibae = 8, ibad = 6 and 4 new records, slots 0 and
                        // 1 are lost.
                        if (ibad < ibae)
                        {
                            forgotten_time_amount = ibad + nb_ushort - ibae;
                            forgotten_pos = 0;
                        }
                        for (int i1 = 0; i1 < forgotten_time_amount; i1++)
                        {
                            forgotten_time_count += m_data[(forgotten_pos + i1) % ibae].Count;
                        }

                        ahs = ahs + ((long)forgotten_time_count*ahr);
                    }
                    // Copies 2 bytes per record, split in two at the end of the ring: orig_ibad =
                    // 6, 4 records and ibae = 8 fill slots 6 and 7, then slots 0 and 1.
                    if (orig_ibad + nb_ushort <= ibae)
                    {
                        Kernel32.CopyMemory(new IntPtr(pDest + orig_ibad), new IntPtr(pPacked + src_start*2),
                                            nb_ushort*2);
                    }
                    else
                    {
                        Kernel32.CopyMemory(new IntPtr(pDest + orig_ibad), new IntPtr(pPacked + src_start*2),
                                            (ibae - orig_ibad)*2);
                        Kernel32.CopyMemory(new IntPtr(pDest), new IntPtr(pPacked + (ibae - orig_ibad + src_start)*2),
                                            (orig_ibad + nb_ushort - ibae)*2);
                    }
                }
            }
            // Keeps ibad below 2 * ibae. Once it reaches ibae it stays at or above ibae until a
            // restart sets it to 0, so ibad >= ibae keeps meaning "wrapped" while ibad % ibae is
            // still the next slot.
            ibad += nb_ushort;
            if (ibad >= 2*ibae)
                ibad -= ibae;
        }

        /// <summary>
        /// Splits nb_dummy into invalid runs of up to 16383 samples; 20000 gives 16383 and 3617.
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

            byte[] arr = new byte[nb*2];

            BoolData dummy = BoolData.InvalidData;

            fixed (byte* pBoolData = &arr[0])
            {
                BoolData* p1 = (BoolData*) pBoolData;
                for (int i = 0; i < nb; i++)
                {
                    p1[i] = dummy;
                }
                p1[nb - 1].Count = nb1;
            }

            return arr;
        }

        /// <summary>
        /// Clips tr in place and returns null when it misses the available range.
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
        /// Passes true so that x = ibac reads the newest record; times outside [ahs, ibac] return
        /// NaN.
        /// </summary>
        public override float GetFloat(long x)
        {
            int ret_pos = 0;
            int ind = IndexOf(x, true, ref ret_pos);
            if (ind < 0)
                return float.NaN;
            return m_data[ind].Value;
        }

        public override double GetDouble(long x)
        {
            int ret_pos = 0;
            int ind = IndexOf(x, true, ref ret_pos);
            if (ind < 0)
                return double.NaN;
            return m_data[ind].Value;
        }

        public override long GetLong(long x)
        {
            int ret_pos = 0;
            int ind = IndexOf(x, true, ref ret_pos);
            if (ind < 0)
            {
                // Out-of-range times and NaN values both return long.MinValue.
                return Int64.MinValue;
            }
            float val = m_data[ind].Value;
            if (!float.IsNaN(val)) return (long)val;
            return long.MinValue;
        }

        /// <summary>
        /// Returns the slot of the record that holds x, -1 before ahs, and -2 after ibac. At ibac
        /// itself it returns the newest record only when current_interval_ok is true, which the
        /// Get* methods pass and the Iterator does not. ret_pos receives the 1-based sample
        /// position inside that record.
        /// </summary>
        protected int IndexOf(long x, bool current_interval_ok, ref int ret_pos)
        {
            // Translates the timestamp into the index in m_data
            if (x < ahs) 
                return -1;

            if (x > ibac)
                return -2;

            if (x == ibac)
            {
                if (!current_interval_ok)
                    return -2;
                else
                    return (ibad - 1) % ibae;
            }

            // Walks from whichever end of the data is nearer to x.
            if (x - ahs < ibac - x)
                return SearchForward(x, ref ret_pos);
            else
                return SearchBackward(x, ref ret_pos);
        }

        /// <summary>
        /// deltax is the 0-based sample number of x counted from ahs, and counts are subtracted
        /// starting at the oldest record. With counts 3 and 2: deltax 2 ends at -1 in the first
        /// record, giving ret_pos 3; deltax 3 ends exactly at 0, so the walk moves to the second
        /// record with ret_pos 1.
        /// </summary>
        protected int SearchForward(long x, ref int ret_pos)
        {
            // The oldest record is slot 0 before the first wrap and the next write slot after it.
            int curr_ind = ibad < ibae ? 0 : ibad % ibae;
            int deltax = (int)((x - ahs) / ahr);
            ret_pos = 1;
            while (deltax > 0)
            {
                deltax -= m_data[curr_ind].Count;
                if (deltax <= 0)
                {
                    if (deltax == 0)
                    {
                        if (curr_ind == ibae - 1)
                            curr_ind = 0;
                        else
                            ++curr_ind;
                        ret_pos = 1;
                    }
                    else
                        ret_pos = m_data[curr_ind].Count + deltax + 1;
                    break;
                }
                ++curr_ind;
                if (curr_ind == ibae) curr_ind = 0;
            }
            return curr_ind;
        }

        /// <summary>
        /// Counts the samples after the one holding x and walks back from the newest record. With
        /// ahr = 10 and ibac = 1000, x = 990 gives nb_pos 0 (the newest record's last sample) and x
        /// = 985 gives 1. With a newest count of 3, that ends at -2, so ret_pos is 2.
        /// </summary>
        protected int SearchBackward(long x, ref int ret_pos)
        {
            long deltax = ibac - x;
            int nb_pos;
            // An exact multiple lands on a sample start, which is the sample itself, so one fewer
            // sample remains after it.
            if ((deltax % ahr) == 0)
                nb_pos = (int)(deltax / ahr) - 1;
            else
                nb_pos = (int)(deltax / ahr);
            int curr_ind = (ibad - 1) % ibae;
            ret_pos = m_data[curr_ind].Count;
            while (nb_pos > 0)
            {
                nb_pos -= m_data[curr_ind].Count;
                if (nb_pos <= 0)
                {
                    if (nb_pos == 0)
                    {
                        // Reaching 0 means x is the last sample of the previous record.
                        if (curr_ind == 0)
                            curr_ind = ibae - 1;
                        else
                            --curr_ind;
                        ret_pos = m_data[curr_ind].Count;
                    }
                    else
                        ret_pos = -nb_pos;
                    break;
                }
                if (curr_ind == 0)
                    curr_ind = ibae - 1;
                else
                    --curr_ind;
            }
            return curr_ind;
        }
        #endregion

        /// <summary>
        /// Locked so the copy is not taken while an append is in progress.
        /// </summary>
        public override object Clone()
        {
            lock (m_lock) return new ibafr(this);
        }

        /// <summary>
        /// The clone gets its own record array.
        /// </summary>
        protected ibafr(ibafr e) : base(e)
        {
            m_data = new BoolData[e.m_data.Length];
            Array.Copy(e.m_data, m_data, m_data.Length);
        }

        #endregion

        #region Protected members

        protected BoolData[] m_data;
        /// <summary>
        /// Taken only by ibaq and Clone; the lookups and the Iterator read without it.
        /// </summary>
        protected object m_lock = new object();

        /// <summary>
        /// Byte size of m_data, at two bytes per record as the copies in AppendData assume.
        /// </summary>
        internal override int ibar()
        {
            return ibae * 2;
        }
        #endregion

        #region Class Iterator

        internal class Iterator : IChannelDataIterator
        {
            /// <summary>
            /// Snaps Begin down and End up to the grid measured from ahs, then caps End at the
            /// available end.
            /// </summary>
            public Iterator(ibafr src, qualelia.Client.Data.TimeRange tr)
            {
                m_source = src;

                m_range = tr;
                long p = m_range.Begin - src.ahs;
                p = (p / Timebase) * Timebase;
                m_range.Begin = src.ahs + p;
                p = m_range.End - src.ahs;
                p = ((p + Timebase - 1) / Timebase) * Timebase;
                m_range.End = src.ahs + p;
                m_range.End = Math.Min(m_range.End, src.AvailableTimeRange.End);
                m_value = float.NaN;

                GotoX(m_range.Begin);
            }

            #region Attributes

            protected ibafr m_source;
            /// <summary>
            /// 1-based position of the current sample inside record m_index.
            /// </summary>
            protected int m_posInSegment;
            protected int m_index;
            protected qualelia.Client.Data.TimeRange m_range;
            protected float m_value;
            /// <summary>
            /// Set when the next NextPoint call should jump to the end of the current run; cleared
            /// when it should load the following record.
            /// </summary>
            protected bool m_segmentValid;
            /// <summary>
            /// Starting at -1 keeps GotoX's same-position shortcut from skipping the first
            /// positioning.
            /// </summary>
            protected long m_currentX = -1;

            #endregion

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
                // Only a value of exactly 1 counts as true.
                get { return m_value==1; }
            }

            public void GotoX(long x)
            {
                if (x == m_currentX) return;

                // Passing false makes time ibac count as past the data, so reaching it ends
                // iteration.
                m_index = m_source.IndexOf(x, false, ref m_posInSegment);
                // -2 means x is after the data; the iterator ends at the range end with NaN.
                if (m_index == -2)
                {
                    m_currentX = m_range.End;
                    m_value = float.NaN;
                    return;
                }

                // -1 means x is before ahs, which can happen once older records have been
                // overwritten; the call retries at the first valid time in range.
                if (m_index < 0)
                {
                    // try with valid x
                    x = Math.Max(m_range.Begin, m_source.AvailableTimeRange.Begin);
                    m_index = m_source.IndexOf(x, false, ref m_posInSegment);
                    if (m_index < 0)
                    {
                        m_currentX = m_range.End;
                        m_value = float.NaN;
                        return;
                    }
                }

                long p = x - m_source.ahs;
                p = (p / Timebase) * Timebase;
                m_currentX = m_source.ahs + p;
                m_value = m_source.m_data[m_index].Value;
                m_segmentValid = true;
            }

            /// <summary>
            /// Moves to x by walking run counts from the current record rather than doing a fresh
            /// search; x is rounded down to whole steps from CurrentX.
            /// </summary>
            public void NextX(long x)
            {
                if (m_index < 0)
                {
                    GotoX(x);
                    return;
                }

                if (x > m_range.End)
                {
                    GotoX(m_range.End);
                    return;
                }

                if (x < m_range.Begin)
                {
                    GotoX(m_range.Begin);
                    return;
                }

                if (x == m_currentX)
                    return;

                int val;
                // Forward: Count - m_posInSegment samples remain after the current one. With Count
                // 5, position 2 and 2 steps, 2 - 3 = -1 gives position 4. With 6 steps and
                // following counts 2 and 4: 6 - 3 = 3, 3 - 2 = 1, 1 - 4 = -3, so the iterator
                // lands on sample 1 of the third record.
                if (x > m_currentX)
                {
                    val = (int)((x - m_currentX) / Timebase);

                    m_currentX += val * Timebase;
                    val -= m_source.m_data[m_index].Count - m_posInSegment;
                    if (val <= 0)
                    {
                        m_posInSegment = m_source.m_data[m_index].Count + val;
                        m_value = m_source.m_data[m_index].Value;
                        return;
                    }

                    m_posInSegment = 1;
                    if (++m_index == m_source.ibae) m_index = 0;

                    while (val > 0)
                    {
                        val -= m_source.m_data[m_index].Count;
                        if (val <= 0)
                        {
                            m_posInSegment = m_source.m_data[m_index].Count + val;
                            break;
                        }
                        if (++m_index == m_source.ibae) m_index = 0;
                    }
                    m_value = m_source.m_data[m_index].Value;
                    return;
                }

                // Backward: m_posInSegment - 1 samples come before the current one in its record.
                // From position 4, moving 2 back gives -2, which becomes position 2; moving
                // exactly 4 back leaves 0 and lands on the last sample of the previous record.
                val = (int)((m_currentX - x) / Timebase);
                m_currentX -= val * Timebase;
                val -= m_posInSegment;
                if (val < 0)
                {
                    m_posInSegment = -val;
                    return;
                }

                m_posInSegment = 1;
                if (--m_index < 0) m_index = m_source.ibae - 1;

                while (val > 0)
                {
                    val -= m_source.m_data[m_index].Count;
                    if (val < 0)
                    {
                        m_posInSegment = -val;
                        break;
                    }
                    if (--m_index < 0) m_index = m_source.ibae - 1;
                }

                // A remainder of 0 means the target is the last sample of the record now indexed.
                if (val == 0)
                    m_posInSegment = m_source.m_data[m_index].Count;

                m_value = m_index>=0 ? m_source.m_data[m_index].Value : float.NaN;
            }

            /// <summary>
            /// Steps one sample. Leaving the newest record, detected when the next slot is the
            /// write slot, ends iteration.
            /// </summary>
            public void Next()
            {
                if (m_index < 0) return;

                m_currentX += Timebase;
                if (m_posInSegment != m_source.m_data[m_index].Count)
                {
                    ++m_posInSegment;
                    return;
                }
                if (++m_index == m_source.ibae) m_index = 0;
                m_posInSegment = 1;
                if (m_index == m_source.ibad%m_source.ibae)
                {
                    // Time range is over
                    m_currentX = m_range.End;
                    m_value = float.NaN;
                    return;
                }
                m_value = m_source.m_data[m_index].Value;
            }

            /// <summary>
            /// Visits runs in two calls. With the flag set, CurrentX moves to the first time of the
            /// next record while the current value is kept. The next call loads that record's value
            /// at the same time, so each change appears as the old value and then the new value at
            /// one x.
            /// </summary>
            public void NextPoint()
            {
                if (m_index < 0) return;

                int size = m_source.m_data[m_index].Count;
                if (m_segmentValid)
                {
                    // segment valid 
                    long next_x = m_currentX + (size - m_posInSegment + 1) * Timebase;
                    // Already on the range's last point: move past it so IsEob becomes true.
                    if (m_currentX == m_range.End - Timebase)
                    {
                        m_currentX = next_x;
                        m_posInSegment = size;
                    }
                    else if (next_x >= m_range.End)
                    {
                        // EOB
                        next_x = m_range.End - Timebase;
                        int nb_pos = (int)((next_x - m_currentX) / Timebase);
                        m_posInSegment += nb_pos;
                        m_currentX = next_x;
                    }
                    else
                    {
                        m_currentX = next_x;
                        m_posInSegment = size;
                        m_segmentValid = false;
                    }
                }
                else
                {
                    // segment not valid
                    m_posInSegment = 1;
                    if (++m_index == m_source.ibae) m_index = 0;
                    // The next slot is the write slot, so no newer record exists: point back at
                    // the newest record and end.
                    if (m_index == m_source.ibad % m_source.ibae)
                    {
                        // Time range is over
                        m_index = (m_source.ibad - 1)%m_source.ibae;
                        m_currentX = m_range.End;
                        m_value = float.NaN;
                    }
                    else
                    {
                        m_value = m_source.m_data[m_index].Value;
                    }
                    m_segmentValid = true;
                }
            }

            public bool IsEob()
            {
                return m_currentX >= m_range.End;
            }
        }
        #endregion
    }
}
