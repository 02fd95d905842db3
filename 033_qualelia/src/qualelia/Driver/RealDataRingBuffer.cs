/*
 * Stores one channel of float samples on a fixed timebase as run-length blocks, each holding a
 * value and a byte count of consecutive samples, in a circular array of allocSize blocks.
 * WriteData takes incoming blocks with their time range. It pads any gap since the last write with
 * invalid blocks from CreateInvalidData, or restarts the buffer when the data goes backwards or
 * the gap cannot fit, then passes the blocks to AppendData. AppendData merges equal runs, advances
 * firstTs over overwritten blocks and copies the bytes in. Readers map a timestamp to a block and
 * a 1-based position inside it through FindIndex, and the Get methods and the Iterator returned by
 * Read build on that. Writes and Clone take syncRoot.
 */
using System;

using qualelia.Client.Data;
using qualelia.Logging;
using qualelia.Utility.Win32;

namespace qualelia.Driver
{
    /// <summary>
    /// RingBuffer storing run-length compressed real values.
    /// </summary>
    internal class RealDataRingBuffer : RingBuffer, IInterpolatedChannelData
    {
        /// <summary>
        /// Size of one data block in bytes.
        /// </summary>
        private const int RealDataSize = 5;

        /// <summary>
        /// Maximum number of points in one data block.
        /// </summary>
        private const int MaxBlockCount = 255;

        /// <summary>
        /// Block storage indexed by slot. AppendData copies raw bytes into it, treating each
        /// RealData element as one 5-byte block, and its drop loop reads the first byte of a block
        /// as the run count.
        /// </summary>
        protected RealData[] buffer;
        /// <summary>
        /// Guards WriteData and Clone; each instance, clones included, gets its own object from
        /// this initializer.
        /// </summary>
        protected object syncRoot = new object();

        public RealDataRingBuffer(string name, int timebase, int allocSize)
            : base(name, timebase, allocSize)
        {
            // Capacity is counted in blocks, not samples; one block can cover up to 255 samples.
            this.buffer = new RealData[this.allocSize];
        }

        /// <summary>
        /// Write data blocks into the buffer, filling gaps with invalid data.
        /// </summary>
        public override void WriteData(byte[] data, qualelia.TimeRange timeRange)
        {
            lock (this.syncRoot)
            {
                int blockCount = data.Length / RealDataSize;

                // A negative currtime means nothing has been written since construction or Clear,
                // so this write fixes the start of the time axis. The log divides timebase by 10
                // to print it in microseconds.
                if (this.currtime < 0)
                {
                    qualeliaLogger.Log(Level.Debug, string.Format("Initialize ringbuffer of {0}; timebase {1} us", this.name, this.timebase / 10));
                    this.firstTs = timeRange.Begin;
                    this.currtime = this.firstTs;
                    this.dataSize = 0;
                }

                if (timeRange.Begin != this.currtime)
                {
                    // Whole samples between the end of the stored data and the new start; a
                    // remainder smaller than one timebase counts as no gap. Example: currtime
                    // 1000, Begin 1600 and timebase 100 give 6 missing points.
                    int missingPoints = (int)((timeRange.Begin - this.currtime) / this.timebase);
                    if (missingPoints == 0)
                    {
                        this.AppendData(data, timeRange);
                    }
                    else if (missingPoints > 0)
                    {
                        // Blocks needed to pad the gap, rounded up: 600 points need 255 + 255 +
                        // 90, which is 3 blocks.
                        int missingBlocks = missingPoints % MaxBlockCount == 0 ? missingPoints / MaxBlockCount : missingPoints / MaxBlockCount + 1;
                        // If the padding plus the new data would not fit, the buffer restarts at
                        // the new data instead of storing the gap.
                        if (missingBlocks < 0 || missingBlocks + blockCount > this.allocSize)
                        {
                            this.firstTs = timeRange.Begin;
                            this.currtime = this.firstTs;
                            this.dataSize = 0;
                            this.AppendData(data, timeRange);
                        }
                        else
                        {
                            // Gap blocks go in first so that timestamps stay contiguous.
                            // AppendData reads the timeRange passed with them only when the input
                            // has more blocks than the buffer holds, and the check above rules
                            // that out for the gap.
                            byte[] gap = this.CreateInvalidData(missingPoints);
                            this.AppendData(gap, timeRange);
                            this.AppendData(data, timeRange);
                        }
                    }
                    else
                    {
                        // Data starting before the current end discards everything stored and
                        // restarts the buffer at the new range.
                        this.firstTs = timeRange.Begin;
                        this.currtime = this.firstTs;
                        this.dataSize = 0;
                        this.AppendData(data, timeRange);
                    }
                }
                else
                {
                    this.AppendData(data, timeRange);
                }

                // The end of the written range becomes the end of the stored data and the
                // reference for the next gap check.
                this.currtime = timeRange.End;
            }
        }

        /// <summary>
        /// Copy the data blocks behind the last written block.
        /// </summary>
        protected unsafe void AppendData(byte[] data, qualelia.TimeRange timeRange)
        {
            int blockCount = data.Length / RealDataSize;
            // dataSize stays in [0, 2*allocSize). Below allocSize the buffer has not wrapped;
            // otherwise dataSize % allocSize is both the next write slot and the oldest block.
            int writePos = this.dataSize % this.allocSize;
            // Number of leading input blocks that are not copied.
            int skipBlocks = 0;

            fixed (RealData* bufferPtr = &this.buffer[0])
            {
                fixed (byte* dataPtr = &data[0])
                {
                    // With more blocks than the buffer holds, the oldest dropBlocks are discarded,
                    // firstTs moves past their samples using each block's count byte, and the
                    // buffer restarts empty at slot 0. Example: allocSize 4 and 6 input blocks
                    // whose first two counts are 3 and 2 give firstTs = Begin + 5 * timebase.
                    if (blockCount > this.allocSize)
                    {
                        // only the newest blocks fit into the buffer
                        int dropBlocks = blockCount - this.allocSize;
                        skipBlocks = dropBlocks;
                        long timebaseL = this.timebase;
                        this.firstTs = timeRange.Begin;
                        byte* blockPtr = dataPtr;
                        for (int i = 0; i < dropBlocks; i++)
                        {
                            this.firstTs += *blockPtr * timebaseL;
                            blockPtr += RealDataSize;
                        }
                        blockCount = this.allocSize;
                        this.dataSize = 0;
                        writePos = 0;
                    }

                    if (this.dataSize != 0)
                    {
                        // merge first new block with the last stored block if values are equal
                        int lastPos = (this.dataSize - 1) % this.allocSize;
                        float lastValue = bufferPtr[lastPos].Value;
                        int lastCount = bufferPtr[lastPos].Count;
                        RealData* firstNew = (RealData*)dataPtr;
                        // Equal values extend the last run. If the combined count fits in 255 the
                        // first new block is absorbed and skipped. Otherwise the last block is
                        // filled to 255 and the remainder is written back into the caller's array:
                        // counts 200 and 100 become 255 and 45. With == a NaN value never matches,
                        // so NaN runs are not merged.
                        if (firstNew->Value == lastValue)
                        {
                            if (firstNew->Count + lastCount <= MaxBlockCount)
                            {
                                bufferPtr[lastPos].Count += firstNew->Count;
                                blockCount--;
                                skipBlocks = 1;
                                if (blockCount == 0)
                                {
                                    // Everything merged, so there is nothing to copy and dataSize
                                    // does not change.
                                    return;
                                }
                            }
                            else
                            {
                                bufferPtr[lastPos].Count = MaxBlockCount;
                                firstNew->Count = (byte)(firstNew->Count + lastCount - MaxBlockCount);
                            }
                        }
                    }

                    if (this.dataSize + blockCount > this.allocSize)
                    {
                        // advance first timestamp over the blocks being overwritten
                        int droppedPoints = 0;
                        int overwritten = blockCount;
                        int startPos = writePos;
                        // Before the first wrap, only the part beyond capacity overwrites,
                        // starting at the oldest slot 0; once wrapped, each new block overwrites
                        // the block at its write slot. Example: allocSize 10, dataSize 8 and 4 new
                        // blocks overwrite slots 0 and 1. The counts are summed before the copy
                        // below replaces them.
                        if (this.dataSize < this.allocSize)
                        {
                            overwritten = this.dataSize + blockCount - this.allocSize;
                            startPos = 0;
                        }
                        for (int i = 0; i < overwritten; i++)
                        {
                            droppedPoints += this.buffer[(startPos + i) % this.allocSize].Count;
                        }
                        this.firstTs += (long)droppedPoints * (long)this.timebase;
                    }

                    // The copy is done in one piece when the blocks fit before the array end,
                    // otherwise in two: up to the end, then the rest from slot 0.
                    if (writePos + blockCount <= this.allocSize)
                    {
                        Kernel32.CopyMemory(new IntPtr(bufferPtr + writePos), new IntPtr(dataPtr + skipBlocks * RealDataSize), blockCount * RealDataSize);
                    }
                    else
                    {
                        Kernel32.CopyMemory(new IntPtr(bufferPtr + writePos), new IntPtr(dataPtr + skipBlocks * RealDataSize), (this.allocSize - writePos) * RealDataSize);
                        Kernel32.CopyMemory(new IntPtr(bufferPtr), new IntPtr(dataPtr + (this.allocSize - writePos + skipBlocks) * RealDataSize), (writePos + blockCount - this.allocSize) * RealDataSize);
                    }
                }
            }

            this.dataSize += blockCount;
            // Subtracting allocSize keeps dataSize bounded without changing dataSize % allocSize
            // or the wrapped state. Example: allocSize 10 and 18 + 4 = 22 becomes 12, still slot
            // 2.
            if (this.dataSize >= 2 * this.allocSize)
            {
                this.dataSize -= this.allocSize;
            }
        }

        /// <summary>
        /// Create blocks of invalid data covering the given number of points.
        /// </summary>
        protected unsafe byte[] CreateInvalidData(int pointCount)
        {
            int blockCount;
            byte lastCount;
            // Runs of 255 are used, with the remainder in the last block; an exact multiple keeps
            // 255 in the last block. Example: 600 points give counts 255, 255, 90.
            if (pointCount % MaxBlockCount == 0)
            {
                blockCount = pointCount / MaxBlockCount;
                lastCount = MaxBlockCount;
            }
            else
            {
                blockCount = pointCount / MaxBlockCount + 1;
                lastCount = (byte)(pointCount % MaxBlockCount);
            }

            byte[] result = new byte[blockCount * RealDataSize];
            RealData invalid = RealData.InvalidData;
            fixed (byte* resultPtr = &result[0])
            {
                RealData* blocks = (RealData*)resultPtr;
                for (int i = 0; i < blockCount; i++)
                {
                    blocks[i] = invalid;
                }
                // Every block starts as the invalid block, and then only the last count is
                // trimmed.
                blocks[blockCount - 1].Count = lastCount;
            }
            return result;
        }

        public override IChannelDataIterator Read(ref qualelia.Client.Data.TimeRange timeRange)
        {
            // The caller's range is clipped in place to the stored data, so the caller sees the
            // range actually served; an empty result returns null instead of an iterator.
            timeRange.Intersect(this.AvailableTimeRange);
            if (timeRange.IsEmpty)
            {
                return null;
            }
            return new Iterator(this, timeRange);
        }

        public override float GetFloat(long address)
        {
            int positionInBlock = 0;
            // includeEnd lets a timestamp equal to currtime read the last block; a negative index
            // means the address is outside the stored range.
            int index = this.FindIndex(address, true, ref positionInBlock);
            if (index < 0)
            {
                return float.NaN;
            }
            return this.buffer[index].Value;
        }

        public override double GetDouble(long address)
        {
            int positionInBlock = 0;
            int index = this.FindIndex(address, true, ref positionInBlock);
            if (index < 0)
            {
                return double.NaN;
            }
            return this.buffer[index].Value;
        }

        public override long GetLong(long address)
        {
            int positionInBlock = 0;
            int index = this.FindIndex(address, true, ref positionInBlock);
            if (index < 0)
            {
                return long.MinValue;
            }
            // NaN maps to long.MinValue; any other value is truncated toward zero by the cast.
            float value = this.buffer[index].Value;
            if (!float.IsNaN(value))
            {
                return (long)value;
            }
            return long.MinValue;
        }

        public double GetInterpolatedDouble(long address)
        {
            int positionInBlock = 0;
            int index = this.FindIndex(address, true, ref positionInBlock);
            if (index < 0)
            {
                return double.NaN;
            }

            long offset = address - this.firstTs;
            // Snaps down to the sample at or before the address. Values only change at a run's
            // last sample, so interpolation happens only when the address lies strictly between
            // samples, a next sample exists before currtime and the position is the run's end.
            // Example: timebase 10, firstTs 0, address 25 and values 4 then 8 give 4 + 4 * 0.5 =
            // 6.
            offset = offset / this.timebase * this.timebase;
            long sampleTime = this.firstTs + offset;
            if (address - sampleTime > 0 && sampleTime + this.timebase < this.currtime && positionInBlock == this.buffer[index].Count)
            {
                double value = this.buffer[index].Value;
                index++;
                if (index == this.allocSize)
                {
                    index = 0;
                }
                double nextValue = this.buffer[index].Value;
                return value + (nextValue - value) * ((double)(address - sampleTime) / (double)this.timebase);
            }
            return this.buffer[index].Value;
        }

        /// <summary>
        /// Find the block holding the given timestamp.
        /// Returns -1 before the available data and -2 after it.
        /// </summary>
        protected int FindIndex(long timestamp, bool includeEnd, ref int positionInBlock)
        {
            if (timestamp < this.firstTs)
            {
                return -1;
            }
            if (timestamp > this.currtime)
            {
                return -2;
            }
            // currtime is the end of the data, not a stored sample. With includeEnd the last block
            // answers for it, and positionInBlock is left unchanged.
            if (timestamp == this.currtime)
            {
                if (!includeEnd)
                {
                    return -2;
                }
                return (this.dataSize - 1) % this.allocSize;
            }
            // Walks from whichever end is nearer to the timestamp.
            if (timestamp - this.firstTs < this.currtime - timestamp)
            {
                return this.FindIndexFromStart(timestamp, ref positionInBlock);
            }
            return this.FindIndexFromEnd(timestamp, ref positionInBlock);
        }

        protected int FindIndexFromStart(long timestamp, ref int positionInBlock)
        {
            // The oldest block is slot 0 before the first wrap and dataSize % allocSize after it.
            int index = this.dataSize < this.allocSize ? 0 : this.dataSize % this.allocSize;
            // 0-based sample number counted from firstTs; positionInBlock is 1-based.
            int points = (int)((timestamp - this.firstTs) / this.timebase);
            positionInBlock = 1;
            while (points > 0)
            {
                points -= this.buffer[index].Count;
                if (points <= 0)
                {
                    if (points == 0)
                    {
                        if (index == this.allocSize - 1)
                        {
                            index = 0;
                        }
                        else
                        {
                            index++;
                        }
                        positionInBlock = 1;
                        break;
                    }
                    // Example: counts 3 then 5 and points 4 give 4 - 3 = 1, then 1 - 5 = -4, so
                    // the second block at position 5 - 4 + 1 = 2. With points 3 the walk reaches
                    // exactly 0 and lands on the first sample of the next block.
                    positionInBlock = this.buffer[index].Count + points + 1;
                    break;
                }
                index++;
                if (index == this.allocSize)
                {
                    index = 0;
                }
            }
            return index;
        }

        protected int FindIndexFromEnd(long timestamp, ref int positionInBlock)
        {
            long distance = this.currtime - timestamp;
            int points;
            // points is the number of samples before the last one, which starts one timebase
            // before currtime; a timestamp between grid points belongs to the sample before it.
            // Example: with timebase 10, a distance of 10 gives 0 and a distance of 15 gives 1.
            if (distance % this.timebase == 0L)
            {
                points = (int)(distance / this.timebase) - 1;
            }
            else
            {
                points = (int)(distance / this.timebase);
            }

            // The walk starts at the newest block, on its last sample.
            int index = (this.dataSize - 1) % this.allocSize;
            positionInBlock = this.buffer[index].Count;
            while (points > 0)
            {
                points -= this.buffer[index].Count;
                if (points <= 0)
                {
                    if (points == 0)
                    {
                        if (index == 0)
                        {
                            index = this.allocSize - 1;
                        }
                        else
                        {
                            index--;
                        }
                        positionInBlock = this.buffer[index].Count;
                        break;
                    }
                    // Example: a last block of count 3 and points 1 give 1 - 3 = -2, so position
                    // 2; points 3 reaches 0 and lands on the previous block's last sample.
                    positionInBlock = -points;
                    break;
                }
                if (index == 0)
                {
                    index = this.allocSize - 1;
                }
                else
                {
                    index--;
                }
            }
            return index;
        }

        public override object Clone()
        {
            lock (this.syncRoot)
            {
                // Copying under the lock makes the blocks and counters come from the same state
                // between writes.
                return new RealDataRingBuffer(this);
            }
        }

        protected RealDataRingBuffer(RealDataRingBuffer other)
            : base(other)
        {
            this.buffer = new RealData[other.buffer.Length];
            Array.Copy(other.buffer, this.buffer, this.buffer.Length);
        }

        internal override int GetBufferSize()
        {
            // Footprint in bytes: allocSize blocks of 5 bytes each.
            return this.allocSize * RealDataSize;
        }

        /// <summary>
        /// Iterates over the points of a RealDataRingBuffer.
        /// </summary>
        internal class Iterator : IChannelDataIterator
        {
            protected RealDataRingBuffer owner;
            protected long currentX;
            protected int positionInBlock;
            /// <summary>
            /// index and positionInBlock locate currentX in the owner's blocks; while index is
            /// negative, Next and NextPoint do nothing.
            /// </summary>
            protected int index;
            protected qualelia.Client.Data.TimeRange range;
            protected float currentValue;

            public Iterator(RealDataRingBuffer ringBuffer, qualelia.Client.Data.TimeRange timeRange)
            {
                this.owner = ringBuffer;
                this.range = timeRange;

                // Begin snaps down and End up to the owner's sample grid, and End is then capped
                // at the stored end. Example: firstTs 0, timebase 10 and range 23..47 become
                // 20..50.
                long offset = this.range.Begin - ringBuffer.firstTs;
                offset = offset / this.Timebase * this.Timebase;
                this.range.Begin = ringBuffer.firstTs + offset;

                offset = this.range.End - ringBuffer.firstTs;
                offset = (offset + this.Timebase - 1L) / this.Timebase * this.Timebase;
                this.range.End = ringBuffer.firstTs + offset;
                this.range.End = Math.Min(this.range.End, ringBuffer.AvailableTimeRange.End);

                this.currentValue = float.NaN;
                this.GotoX(this.range.Begin);
            }

            public long Timebase
            {
                get { return this.owner.Timebase; }
            }

            public long CurrentX
            {
                get { return this.currentX; }
            }

            public float CurrentValue
            {
                get { return this.currentValue; }
            }

            public float CurrentFloat
            {
                get { return this.currentValue; }
            }

            public double CurrentDouble
            {
                get { return this.currentValue; }
            }

            public long CurrentLong
            {
                get
                {
                    if (!float.IsNaN(this.currentValue))
                    {
                        return (long)this.currentValue;
                    }
                    return long.MinValue;
                }
            }

            public bool CurrentBool
            {
                // Values of 0.5 and above are true; NaN, which stands for no data, is false.
                get { return !float.IsNaN(this.currentValue) && this.currentValue >= 0.5f; }
            }

            public void GotoX(long x)
            {
                if (x == this.currentX)
                {
                    return;
                }

                // With includeEnd false, a timestamp at currtime counts as past the data and
                // returns -2.
                this.index = this.owner.FindIndex(x, false, ref this.positionInBlock);
                if (this.index < 0)
                {
                    // Past the data: the iterator parks at range.End, so IsEob reports true.
                    if (this.index == -2)
                    {
                        this.currentX = this.range.End;
                        this.currentValue = float.NaN;
                        return;
                    }
                    // Before the data: the lookup is retried at the first timestamp that is both
                    // in range and stored.
                    x = Math.Max(this.range.Begin, this.owner.AvailableTimeRange.Begin);
                    this.index = this.owner.FindIndex(x, false, ref this.positionInBlock);
                    if (this.index < 0)
                    {
                        this.currentX = this.range.End;
                        this.currentValue = float.NaN;
                        return;
                    }
                }

                long offset = x - this.owner.firstTs;
                offset = offset / this.Timebase * this.Timebase;
                this.currentX = this.owner.firstTs + offset;
                this.currentValue = this.index >= 0 ? this.owner.buffer[this.index].Value : float.NaN;
            }

            public void NextX(long x)
            {
                if (this.index < 0)
                {
                    this.GotoX(x);
                    return;
                }
                // Targets outside the range are clamped to its ends through GotoX.
                if (x > this.range.End)
                {
                    this.GotoX(this.range.End);
                    return;
                }
                if (x < this.range.Begin)
                {
                    this.GotoX(this.range.Begin);
                    return;
                }
                if (x == this.currentX)
                {
                    return;
                }

                if (x > this.currentX)
                {
                    // If the steps stay inside the current run only the position moves and the
                    // value is unchanged. Example: count 5, position 2 and 2 steps give 2 - 3 =
                    // -1, so position 4.
                    int steps = (int)((x - this.currentX) / this.Timebase);
                    this.currentX += steps * this.Timebase;
                    steps -= this.owner.buffer[this.index].Count - this.positionInBlock;
                    if (steps <= 0)
                    {
                        this.positionInBlock = this.owner.buffer[this.index].Count + steps;
                        return;
                    }

                    // Otherwise the following runs are walked, each using up its count, until the
                    // steps run out inside one.
                    this.positionInBlock = 1;
                    this.index++;
                    if (this.index == this.owner.allocSize)
                    {
                        this.index = 0;
                    }
                    while (steps > 0)
                    {
                        steps -= this.owner.buffer[this.index].Count;
                        if (steps <= 0)
                        {
                            this.positionInBlock = this.owner.buffer[this.index].Count + steps;
                            break;
                        }
                        this.index++;
                        if (this.index == this.owner.allocSize)
                        {
                            this.index = 0;
                        }
                    }
                    this.currentValue = this.index >= 0 ? this.owner.buffer[this.index].Value : float.NaN;
                    return;
                }

                int backSteps = (int)((this.currentX - x) / this.Timebase);
                this.currentX -= backSteps * this.Timebase;
                // Example: position 4 and 2 steps back give 2 - 4 = -2, so position 2; 4 steps
                // back reach 0 and land on the previous run's last sample.
                backSteps -= this.positionInBlock;
                if (backSteps < 0)
                {
                    this.positionInBlock = -backSteps;
                    return;
                }

                this.positionInBlock = 1;
                this.index--;
                if (this.index < 0)
                {
                    this.index = this.owner.allocSize - 1;
                }
                while (backSteps >= 0)
                {
                    backSteps -= this.owner.buffer[this.index].Count;
                    if (backSteps < 0)
                    {
                        this.positionInBlock = -backSteps;
                        break;
                    }
                    this.index--;
                    if (this.index < 0)
                    {
                        this.index = this.owner.allocSize - 1;
                    }
                }
                this.currentValue = this.index >= 0 ? this.owner.buffer[this.index].Value : float.NaN;
            }

            public void Next()
            {
                if (this.index < 0)
                {
                    return;
                }

                this.currentX += this.Timebase;
                // Inside a run only the position moves; the value stays the same.
                if (this.positionInBlock != this.owner.buffer[this.index].Count)
                {
                    this.positionInBlock++;
                    return;
                }

                this.index++;
                if (this.index == this.owner.allocSize)
                {
                    this.index = 0;
                }
                this.positionInBlock = 1;
                // dataSize % allocSize is the slot after the newest block whether or not the
                // buffer has wrapped, so reaching it ends the iteration.
                if (this.index == this.owner.dataSize % this.owner.allocSize)
                {
                    this.currentX = this.range.End;
                    this.currentValue = float.NaN;
                    return;
                }
                this.currentValue = this.owner.buffer[this.index].Value;
            }

            public void NextPoint()
            {
                if (this.index < 0)
                {
                    return;
                }

                // Jumps to the next place the value can change: from inside a run to its last
                // sample, or from a run's last sample to the first sample of the next run.
                int blockCount = this.owner.buffer[this.index].Count;
                if (this.positionInBlock < blockCount)
                {
                    long nextX = this.currentX + (blockCount - this.positionInBlock) * this.Timebase;
                    // Already on the last sample in range: moving to the run end reaches or passes
                    // range.End, which ends the iteration.
                    if (this.currentX == this.range.End - this.Timebase)
                    {
                        this.currentX = nextX;
                        this.positionInBlock = blockCount;
                        return;
                    }
                    // If the run ends beyond the range, the iterator stops on the last sample
                    // inside it, range.End - timebase.
                    if (nextX >= this.range.End)
                    {
                        nextX = this.range.End - this.Timebase;
                        int steps = (int)((nextX - this.currentX) / this.Timebase);
                        this.positionInBlock += steps;
                        this.currentX = nextX;
                        return;
                    }
                    this.currentX = nextX;
                    this.positionInBlock = blockCount;
                    return;
                }

                this.index++;
                if (this.index == this.owner.allocSize)
                {
                    this.index = 0;
                }
                this.currentX += this.Timebase;
                // No next block: the iterator stays on the newest block and ends at range.End.
                if (this.index == this.owner.dataSize % this.owner.allocSize)
                {
                    this.index = (this.owner.dataSize - 1) % this.owner.allocSize;
                    this.currentX = this.range.End;
                    this.currentValue = float.NaN;
                }
                else
                {
                    this.currentValue = this.owner.buffer[this.index].Value;
                }
                this.positionInBlock = 1;
            }

            public bool IsEob()
            {
                // True once currentX reaches the snapped range end, which the stepping methods
                // also set when the data runs out.
                return this.currentX >= this.range.End;
            }
        }
    }
}
