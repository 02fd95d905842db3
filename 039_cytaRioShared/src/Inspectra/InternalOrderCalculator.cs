/*
 * Turns a speed signal into x positions spaced by a fixed fraction of a revolution, so that input
 * values can be read at equal angle steps instead of equal time steps. Each CalculateSamplePoints
 * call integrates speed from the previous end x to the new one and refills spArray with that
 * batch. It then adds the batch to the running sampleCounter. Blocks of numberOfSamples points,
 * advancing by numberOfSamples minus nbSamplesOverlap, are tracked through two dictionaries of
 * start and end real x values. GetRequiredXValues and GetCurrentRanges expose completed blocks,
 * GetOldestX gives the earliest x still needed, and ApplyOrderCalculations reads the input at the
 * batch positions.
 */
using System;
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
    public class InternalOrderCalculator
    {
        #region constructor

        /// <summary>
        /// The start x is both where resampling begins and the real x recorded for the first
        /// block's start, since no computed point exists for sample index 0.
        /// </summary>
        public InternalOrderCalculator(
                                long startX,
                                OrderCalculationProperties properties, 
                                InspectraSpeedType speedType,
                                InspectraUnit speedSignalUnit, 
                                int numberOfSamples,
                                int nbSamplesOverlap,
                                IOrderSignalIterator orderSignalIterator 
                                )
        {
            //in order to resample from startX
            this.startX = startX;
            this.lastX = startX;

            this.properties = properties;
            this.speedType = speedType;

            this.speedSignalUnit = speedSignalUnit;
            this.numberOfSamples = numberOfSamples;

            this.nbSamplesOverlap = nbSamplesOverlap;
            // Distance in points between consecutive block ends, e.g. 1024 samples with 512
            // overlap gives 512.
            this.nbSamplesPeriod = numberOfSamples - nbSamplesOverlap;

            this.orderSignalIterator = orderSignalIterator;

            this.spArray = new long[spInitialLength];
            this.spUsedLength = spInitialLength;
            this.sampleCounter = 0;

            this.requiredEndSyncStamps = new List<SynchrTimestamp>();
            this.requiredStartRealStamps_syncKey = new Dictionary<long, long>();
            this.requiredStartRealStamps_realKey = new SortedDictionary<long, long>();

            // -1 means no point has been placed yet, so the first multi-point interpolation
            // spreads from the interval start.
            this.lastSampleX = -1;
            this.remainder = 0;

            // Threshold for the speed sum: adding a speed in revolutions per second once per
            // Timebase step and comparing with OrderResolution*1e7/Timebase matches the 1e7 scale
            // of the pulse speed formula. E.g. OrderResolution 1 and Timebase 1000 give 10000.
            this.timebasedResolution = this.properties.OrderResolution * 10000000 / orderSignalIterator.Timebase;

            // Number of steps since the pulse count last changed; starting at 1 makes the first
            // speed use a single step.
            integrationCount = 1;

            this.InitMaxValues();
        }


        #endregion

        #region private methods
        protected long startX;
        protected long lastX;
        protected OrderCalculationProperties properties;
        protected InspectraUnit speedSignalUnit;
        protected InspectraSpeedType speedType;
        protected static int spInitialLength = 100;
        protected int numberOfSamples;
        protected int nbSamplesOverlap;
        protected int nbSamplesPeriod;
        protected IOrderSignalIterator orderSignalIterator;
        protected long[] spArray;
        protected int spUsedLength;
        /// <summary>
        /// Maps a block's end sync stamp (zero-based index of its last point) to the real x of its
        /// first point.
        /// </summary>
        protected Dictionary<long, long> requiredStartRealStamps_syncKey;

        //only remember the startStamp of the last order, to make sure that no orders are given twice (e.g. at overlapping calculationintervals)
        //there is no need for a full dictionary since the orders are added in increasing order
        private long lastStartSyncStamp;


        /// <summary>
        /// Maps a completed block's end real x to its start real x, searched by value in
        /// GetEndRealStampFromStartRealStamp.
        /// </summary>
        protected SortedDictionary<long, long> requiredStartRealStamps_realKey;
        /// <summary>
        /// Holds only the blocks completed by the latest calculation; cleared each time
        /// UpdateRequiredEndXValues runs.
        /// </summary>
        protected List<SynchrTimestamp> requiredEndSyncStamps;
        /// <summary>
        /// Latest completed block; stays null until one completes, which also keeps
        /// ShrinkStartXValues from removing anything.
        /// </summary>
        private SynchrTimestamp lastRequiredXValues;
        /// <summary>
        /// Total points produced before the current batch, and including it once
        /// UpdateSampleCounter has run.
        /// </summary>
        protected long sampleCounter;
        protected long oldestX;
        private double maxSpeed;
        private double timebasedResolution;
        /// <summary>
        /// Speed sum not yet turned into points; kept across calls so a partial step carries into
        /// the next interval.
        /// </summary>
        private double remainder;
        /// <summary>
        /// x of the latest point or standstill, the left end when several points are interpolated
        /// at once.
        /// </summary>
        private long lastSampleX;
        /// <summary>
        /// The count and digital level of the previous step persist across calls, so edges and
        /// count changes spanning two calls are still seen.
        /// </summary>
        private int previousPulseCounter;
        private bool bLastValue;
        private long integrationCount;


        /// <summary>
        /// Caps speed so that speed divided by OrderResolution, the points made per second, stays
        /// at or below MaxSamplesPerSecond.
        /// </summary>
        private void InitMaxValues()
        {
            //HW in [Hz], properties.OrderResolution in [rev]
            this.maxSpeed = StaticInspectraValues.MaxSamplesPerSecond *
                                 this.properties.OrderResolution;
        }

        #endregion


        #region public methods

        /// <summary>
        /// The same end x as before returns at once and leaves the previous batch, ranges and
        /// oldest x untouched. A lower end x yields an empty batch, because both loops run from the
        /// old end to the new one.
        /// </summary>
        public void CalculateSamplePoints(long lastX)
        {
            if (this.lastX == lastX)
            {
                return;
            }
            else
            {
                //in iterator endXary = last processed x, forward is not inclusive end
                long prevLastX = this.lastX;
                this.lastX = lastX;

                //do calculations

                //save prevOldestX before to make sure that raw data isn't removed until there is a result
                CalculateSamplePointsInternal(prevLastX, lastX);
                // Start stamps must be added first: they index spArray with sampleCounter still
                // excluding this batch. UpdateRequiredEndXValues then advances sampleCounter and
                // looks up starts that this same batch may have added.
                UpdateRequiredStartXValues();
                UpdateRequiredEndXValues();

                // The oldest x is taken over all start stamps before removal and then reapplied as
                // a bound. A removal therefore raises the reported oldest x only from the next
                // call on, keeping raw data of just-removed blocks available until then.
                this.UpdateOldestX(long.MaxValue);
                long prevOldestX = GetOldestX();
                // Passing the previous end x removes only blocks whose end x lies before this
                // call's interval.
                ShrinkStartXValues(prevLastX);
                // Runs after all spArray lookups of this call and keeps the batch's points for
                // ApplyOrderCalculations.
                ShrinkSamplepointArray();
                this.UpdateOldestX(prevOldestX);
            }
        }


        /// <summary>
        /// spArray is refilled from index 0, so it only holds this interval's points, while
        /// remainder, lastSampleX, integrationCount and the pulse state carry over.
        /// </summary>
        private void CalculateSamplePointsInternal(long start, long end)
        {
            int timebase = orderSignalIterator.Timebase;
            int samplepointCounter = 0; //point to next element in sp array

            if (speedType == InspectraSpeedType.AnalogSpeedSignal)
            {
                long currentCounter;
                for (currentCounter = start;
                        currentCounter < end;
                        currentCounter += timebase)
                {
                    // One speed value per Timebase step; NaN or infinite readings add nothing.
                    double currentX = orderSignalIterator.GetAnalogOrderValue(currentCounter);
                    if (!DoubleEx.IsNaNOrInfinity(currentX))
                    {
                        //for rpm, need 1/60. rev/s
                        currentX = (ScaleSpeedValue(currentX));
                        currentX = Math.Min(currentX, maxSpeed);

                        // A zero speed moves the interpolation anchor here, so points after a
                        // standstill are not spread back over it.
                        if (currentX == 0)
                        {
                            lastSampleX = currentCounter;
                        }

                        remainder = remainder + currentX;

                        // E.g. with threshold 10000 and speed 4000 per step, remainder goes 4000,
                        // 8000, 12000. At the third step one point is placed there and 2000 is
                        // carried.
                        if (remainder >= this.timebasedResolution)
                        {
                            //number of timestamps to be added
                            int add = (int)(remainder / this.timebasedResolution);

                            if (add > 0)
                            {
                                if (add == 1)
                                {
                                    //1 new timestamp
                                    if (samplepointCounter + 1 > spArray.Length)
                                    {
                                        // Grows to four times the needed count, copying existing
                                        // entries, so growth is rare.
                                        this.IncreaseSamplepointArray((samplepointCounter + 1) * 4);
                                    }
                                    remainder = remainder - this.timebasedResolution;
                                    spArray[samplepointCounter++] = currentCounter;
                                    lastSampleX = currentCounter;
                                }
                                else
                                {
                                    //more than 1 new timestamp
                                    if (samplepointCounter + add > spArray.Length)
                                    {
                                        this.IncreaseSamplepointArray((samplepointCounter + add) * 4);
                                    }

                                    remainder = remainder - add * this.timebasedResolution;

                                    // This local lastX shadows the field. Several points in one
                                    // step are spread evenly from the anchor to this step: anchor
                                    // 1000, current 1300 and add 3 give 1100, 1200, 1300, with
                                    // integer division truncating uneven spacing.
                                    long lastX = 0;
                                    if (lastSampleX < 0)
                                    {
                                        lastX = start;
                                    }
                                    else
                                    {
                                        lastX = lastSampleX;
                                    }
                                    long perSamplePoint = currentCounter - lastX;


                                    // i = 0 => lastX (not readded)
                                    // i = add => currentCounter (not readded)
                                    for (int i = 1; i <= add; i++)
                                    {
                                        spArray[samplepointCounter++] = lastX + i * perSamplePoint / add;
                                    }
                                    lastSampleX = spArray[samplepointCounter - 1];
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                //pulse counter
                long currentCounter = start;
                int curValue = 0;

                // Values at the interval start are read once; afterwards the Next calls run once
                // per step except on the last, keeping the iterator within the interval.
                bool dLastValue = orderSignalIterator.GetDigitalOrderValue(currentCounter);
                int analogValue = (int)orderSignalIterator.GetAnalogOrderValue(currentCounter);

                // For SpeedPulseCounter the analog channel carries a running pulse count; other
                // non-analog types count rising edges on the digital channel.
                bool useAnalogCounter = (this.speedType == InspectraSpeedType.SpeedPulseCounter);

                int numberOfCycles = (int)((end - start) / timebase);
                for (int cycleCounter = 0; cycleCounter < numberOfCycles; cycleCounter++)
                {
                    bool lastValue = (cycleCounter == (numberOfCycles - 1));

                    if (useAnalogCounter)
                    {
                        curValue = analogValue;
                        if (!lastValue)
                        {
                            analogValue = (int)orderSignalIterator.NextAnalogValue();
                        }
                    }
                    else
                    {
                        //check pulseflank
                        if (dLastValue && !this.bLastValue)
                        {
                            curValue = previousPulseCounter + 1;
                        }
                        else
                        {
                            curValue = previousPulseCounter; //if no flank
                        }

                        bLastValue = dLastValue;

                        //next element
                        if (lastValue == false)
                        {
                            dLastValue = orderSignalIterator.NextDigitalValue();
                        }
                    }

                    // Only a count change produces speed; steps without change increase
                    // integrationCount, so the next change is averaged over all of them.
                    if (curValue != previousPulseCounter && !DoubleEx.IsNaNOrInfinity(curValue))
                    {
                        //new value differs from previous one -> calculate speed
                        double pulseDifference = (curValue - previousPulseCounter);

                        // A falling count is counted as one pulse.
                        if (pulseDifference < 0)
                        {
                            //counter overflow
                            pulseDifference = 1;//since counter overflow cannot be determined
                        }

                        // d1 is the mean speed in revolutions per second over integrationCount
                        // steps, and multiplying the capped value adds it once per step. E.g. 60
                        // pulses per revolution, Timebase 1000 and one pulse after 5 steps give d1
                        // ≈ 33.3 and d2 ≈ 166.7.
                        double d1 = (pulseDifference / this.properties.OrderPulsesPerRevolution) / (this.integrationCount * timebase) * 1e7;
                        double d2 = Math.Min(d1, maxSpeed);
                        d2 = d2 * this.integrationCount;

                        // Below 0.1 revolutions per second counts as standstill: nothing is added
                        // and the anchor moves here.
                        if ((d1 < 0.1))
                        {
                            d2 = 0;
                            this.integrationCount = 1;
                            lastSampleX = currentCounter;
                        }

                        remainder = remainder + d2;

                        if (remainder >= this.timebasedResolution)
                        {
                            //number of timestamps to be added
                            int add = (int)(remainder / this.timebasedResolution);

                            if (add > 0)
                            {
                                if (add == 1)
                                {
                                    //1 new timestamp
                                    if (samplepointCounter + 1 > spArray.Length)
                                    {
                                        this.IncreaseSamplepointArray((samplepointCounter + 1) * 4);
                                    }
                                    remainder = remainder - this.timebasedResolution;
                                    spArray[samplepointCounter++] = currentCounter;
                                    lastSampleX = currentCounter;
                                }
                                else
                                {
                                    //more than 1 new timestamp
                                    if (samplepointCounter + add > spArray.Length)
                                    {
                                        this.IncreaseSamplepointArray((samplepointCounter + add) * 4);
                                    }

                                    remainder = remainder - add * this.timebasedResolution;

                                    long lastX = 0;
                                    if (lastSampleX < 0)
                                    {
                                        lastX = start;
                                    }
                                    else
                                    {
                                        lastX = lastSampleX;
                                    }
                                    long perSamplePoint = currentCounter - lastX;


                                    // i = 0 => lastX (not readded)
                                    // i = add => currentCounter (not readded)
                                    for (int i = 1; i <= add; i++)
                                    {
                                        spArray[samplepointCounter++] = lastX + i * perSamplePoint / add;
                                    }
                                    lastSampleX = spArray[samplepointCounter - 1];
                                }
                            }
                        }

                        previousPulseCounter = curValue;
                        this.integrationCount = 1;
                    }
                    else
                    {
                        this.integrationCount++;
                    }

                    currentCounter = currentCounter + timebase;
                }
            }

            // Later steps of CalculateSamplePoints and ApplyOrderCalculations read exactly these
            // spUsedLength entries.
            this.spUsedLength = samplepointCounter; //last used element in sp array
        }

        private double ScaleSpeedValue(double speed)
        {
            //for rpm, need 1/60. rev/s
            if (this.speedSignalUnit == InspectraUnit.rpm)
            {
                return speed / 60;
            }

            return speed;
        }

        /// <summary>
        /// Block k starts at point k*period and ends at k*period+numberOfSamples-1. E.g. with 1024
        /// samples and 512 overlap, block 0 is keyed 1023 with startX and block 1 is keyed 1535
        /// with spArray[512 - sampleCounter].
        /// </summary>
        private void UpdateRequiredStartXValues()
        {
            // first cycle
            if (lastStartSyncStamp == 0)
            {
                //actually startsamplenr numberofsamples - 1
                long syncStampKey = numberOfSamples - 1;
                // lastStartSyncStamp stays 0 until a second block starts, so this check keeps the
                // first block from being added again.
                if (!this.requiredStartRealStamps_syncKey.ContainsKey(syncStampKey))
                {
                    this.requiredStartRealStamps_syncKey.Add(syncStampKey, this.startX);
                }
            }

            //find new samples
            int realSamplePeriod = numberOfSamples - nbSamplesOverlap;

            // Since sampleCounter excludes this batch, lastStartSyncStamp - sampleCounter stays
            // within 0 to spUsedLength-1.
            while (lastStartSyncStamp + realSamplePeriod < sampleCounter + spUsedLength)
            {
                this.lastStartSyncStamp += realSamplePeriod;
                int count = (int)(lastStartSyncStamp - sampleCounter);
                long s = this.spArray[count];

                long syncStampKey = lastStartSyncStamp + numberOfSamples - 1;
                // Add throws on a duplicate key; keys grow by period each time.
                this.requiredStartRealStamps_syncKey.Add(syncStampKey, s);
            }
        }


        private void ShrinkStartXValues(long cycleStart)
        {
            // Nothing can be removed before the first block completes.
            if (lastRequiredXValues == null)
            {
                return;
            }

            List<long> keysToRemove = new List<long>();
            List<long> startStampsToRemove = new List<long>();
            foreach (var pair in this.requiredStartRealStamps_syncKey)
            {
                long updateSyncStamp = pair.Key;
                // -1 means the block has no recorded end yet, so its start is kept.
                long endRealStamp = GetEndRealStampFromStartRealStamp(pair.Value);
                if (endRealStamp >= 0)
                {
                    //is not in fully inspectrastate
                    if (updateSyncStamp <= lastRequiredXValues.EndSyncStamp && endRealStamp < cycleStart)
                    {
                        //can be removed
                        keysToRemove.Add(updateSyncStamp);
                        // These are end real x values, the keys of
                        // requiredStartRealStamps_realKey.
                        startStampsToRemove.Add(endRealStamp);
                    }
                }
            }

            // Removal happens after the loop because a Dictionary cannot change while it is
            // enumerated.
            foreach (long stamp in keysToRemove)
            {
                this.requiredStartRealStamps_syncKey.Remove(stamp);
            }
            foreach (long stamp in startStampsToRemove)
            {
                this.requiredStartRealStamps_realKey.Remove(stamp);
            }
        }

        /// <summary>
        /// Linear reverse lookup over completed blocks, returning the first end x whose start x
        /// matches, or -1.
        /// </summary>
        private long GetEndRealStampFromStartRealStamp(long startRealStamp)
        {
            foreach (var pair in this.requiredStartRealStamps_realKey)
            {
                if (pair.Value == startRealStamp)
                {
                    return pair.Key;
                }
            }

            return -1;
        }

        /// <summary>
        /// Smallest start x still held, bounded by prevOldestX; with no entries and long.MaxValue
        /// passed it reports -1.
        /// </summary>
        public void UpdateOldestX(long prevOldestX)
        {
            long next = prevOldestX;

            foreach (var pair in this.requiredStartRealStamps_syncKey)
            {
                next = Math.Min(next, pair.Value);
            }

            this.oldestX = next == long.MaxValue ? -1 : next;
        }

        public long GetOldestX()
        {
            return oldestX;
        }

        public List<InspectraAverageRange> GetCurrentRanges(long cycleStart, long cycleEnd)
        {
            List<InspectraAverageRange> ranges = new List<InspectraAverageRange>();
            // One range per block completed by the latest calculation.
            foreach (var pair in this.requiredEndSyncStamps)
            {
                ranges.Add(pair.GetRange());
            }

            return ranges;
        }

        /// <summary>
        /// count is the one-based count at which the next block ends: numberOfSamples for the
        /// first, otherwise the last end sync stamp plus 1 plus period.
        /// </summary>
        private void UpdateRequiredEndXValues()
        {
            long count;
            if (this.lastRequiredXValues != null)
            {
                count = lastRequiredXValues.EndSyncStamp + 1 + nbSamplesPeriod;
            }
            else
            {
                count = numberOfSamples;
            }

            this.requiredEndSyncStamps.Clear();
            long prevUpdateCount = sampleCounter;

            //find new samples
            this.UpdateSampleCounter(); //after!

            // E.g. 1024 samples, period 512, first batch of 1500 points: count 1024 gives index
            // 1023 and sync stamp 1023, then 1536 stops the loop. A next batch of 600
            // (sampleCounter 2100) gives index 1536-1500-1 = 35 and sync stamp 1535.
            while (count <= this.sampleCounter) 
            {
                int totalcount = (int)(count - prevUpdateCount) - 1; //count could be lower than prevUpdateCount
                if (totalcount < 0 || totalcount >= spArray.Length)
                {
                    break;
                }

                long s = this.spArray[totalcount];
                long updateSyncStamp = count - 1;
                long startRealStamp;
                // A missing start leaves startRealStamp at 0, the default that TryGetValue writes.
                this.requiredStartRealStamps_syncKey.TryGetValue(updateSyncStamp, out startRealStamp);

                SynchrTimestamp add = new SynchrTimestamp(updateSyncStamp, s, startRealStamp);
                this.requiredEndSyncStamps.Add(add);
                // Add throws if two blocks end at the same x.
                this.requiredStartRealStamps_realKey.Add(s, startRealStamp);

                count = count + nbSamplesPeriod;
                this.lastRequiredXValues = add;
            }
        }

        private void UpdateSampleCounter()
        {
            this.sampleCounter = this.sampleCounter + spUsedLength;
        }

        /// <summary>
        /// Returns the list itself, which the next calculation clears and refills.
        /// </summary>
        public List<SynchrTimestamp> GetRequiredXValues()
        {
            return this.requiredEndSyncStamps;
        }

        /// <summary>
        /// Called only when the needed count exceeds the current length, so the new array is always
        /// larger.
        /// </summary>
        private void IncreaseSamplepointArray(int requiredSize)
        {
            long[] sparray = new long[requiredSize];

            for (int i = 0; i < spArray.Length; i++)
            {
                sparray[i] = spArray[i];
            }
            this.spArray = sparray;
        }

        private void ShrinkSamplepointArray()
        {
            // Below a quarter used, the array is cut to twice the used count, e.g. 10 used of 100
            // gives 20; zero used gives an empty array, which later growth still handles.
            if (this.spUsedLength * 4 < this.spArray.Length)
            {
                long[] sparray = new long[2 * this.spUsedLength];

                for (int i = 0; i < this.spUsedLength; i++)
                {
                    sparray[i] = spArray[i];
                }
                this.spArray = sparray;
            }
        }

        /// <summary>
        /// sampleCounter already includes the batch, so subtracting spUsedLength gives the overall
        /// index of its first value.
        /// </summary>
        public double[] ApplyOrderCalculations(IOrderInputIterator orderInputIterator, ref long sampleCounterOfFirstValue)
        {
            double[] resultArray = new double[this.spUsedLength];

            for (int count = 0; count < this.spUsedLength; count++)
            {
                resultArray[count] = orderInputIterator.GetValue(this.spArray[count]);
            }

            //init time information
            sampleCounterOfFirstValue = this.sampleCounter - this.spUsedLength;

            return resultArray;
        }

        #endregion
    }
}
