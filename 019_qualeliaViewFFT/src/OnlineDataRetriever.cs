using System;
using System.Collections.Generic;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.Logging;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    /// <summary>
    /// This class retrieves data from in online mode.
    /// It uses the low and high x value(representing a duration of time) 
    /// to average over the stored values in the buffers.
    /// </summary>
    public class OnlineDataRetriever : IDataBuffer, IDataRetriever
    {
        /// <summary>
        /// Number of cascaded averaging levels; each level holds averages of numberToAverage
        /// entries of the level below.
        /// </summary>
        public static int NumberOfBuffers = 5;
        /// <summary>
        /// Static, so it is shared by all instances and never reset by Reset.
        /// </summary>
        private static long firstTimeStamp = 0;
        List<RingBuffer<double>> speedBuffers;
        List<RingBufferExtended> timeStampBuffers;
        List<int> bufferCounters;

        /// <summary>
        /// Per level the time base grows by this factor: with 5 levels and base step T, the last
        /// level holds points about 625·T apart.
        /// </summary>
        int numberToAverage = 5; //>The number of values to average
        int bufferSize = 100; //>The size of the buffers
        long previousTimebase = -1; //>Indicates the previous timebase that was read

        //so that we know up to when (timestampwise) we have retrieved the signal values
        public long LastTimeRef { get; set; }

        //the ischanneldata in the offline case
        public IChannelInfo info { get; set; }

        /// <summary>
        /// Constructor of the OnlineDataRetriever.
        /// Takes the parameter i to initialize the info field.
        /// This class also sets the timestamp of the previously read item to -1.
        /// </summary>
        /// <param name="info">The <see cref="IChannelInfo"/> holding the data.</param>
        public OnlineDataRetriever(IChannelInfo info)
        {
            this.info = info;
            LastTimeRef = -1;

            //we set up the buffers
            speedBuffers = new List<RingBuffer<double>>();
            timeStampBuffers = new List<RingBufferExtended>();
            bufferCounters = new List<int>();
            for (int i = 0; i < NumberOfBuffers; i++)
            {
                speedBuffers.Add(new RingBuffer<double>(bufferSize));
                timeStampBuffers.Add(new RingBufferExtended(bufferSize));
                bufferCounters.Add(0);
            }

        }
        /// <summary>
        /// Inherited method of the interface IDataBuffer.
        /// Advances the data with a certain value x. The data inside the info is read,
        /// and the values are added to the buffers in the class.
        /// </summary>
        /// <param name="x">The value to advance in time.</param>
        public void Advance(long x)
        {
            // destination time
            TimeRange destRange = new TimeRange(LastTimeRef, x);
            // An empty range means no time has passed since the last read, so nothing is added.
            if (destRange.IsEmpty)
            {
                // we're busy seeking, or waiting for a next analog read    
                return;
            }

            TimeRange range = destRange;

            if (info.Data != null && info.Valid && info.Data != null)
            {
                // make sure to advance only within the available time range
                range.Intersect(info.Data.AvailableTimeRange);

                // Nothing of the requested span is available yet; LastTimeRef stays put so it is
                // retried next time.
                if (range.IsEmpty)
                    return;

                // read in the available range
                IChannelDataIterator iterator = info.Data.Read(ref range);

                if (iterator != null)
                {
                    // Locking keeps buffers and LastTimeRef consistent for readers that also lock
                    // on this instance.
                    lock (this)
                    {
                        while (!iterator.IsEob())
                        {
                            Add(iterator.CurrentX, iterator.CurrentFloat);
                            iterator.Next();
                        }
                        //here we know we have advanced to the last point of the iterator
                        LastTimeRef = iterator.CurrentX;
                    }
                }
            }
        }
        /// <summary>
        /// Reset the buffers and other fields.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < NumberOfBuffers; i++)
            {
                speedBuffers[i].Reset();
                timeStampBuffers[i].Reset();
                bufferCounters[i] = 0;
            }
            previousTimebase = -1;
            LastTimeRef = -1;
        }
        /// <summary>
        /// Counts samples since the last time-base reset; used only in the log line.
        /// </summary>
        private int i = 0;
        /// <summary>
        /// Adds the value and x-dimension from GetDouble.
        /// The value to add to the buffer and the time are then averaged.
        /// The average is added to the next buffer, and the result is averaged again, and
        /// so on.
        /// </summary>
        /// <param name="timeStamp">The given timeStamp to add.</param>
        /// <param name="value">The given value to add.</param>
        public void Add(long timeStamp, double value)
        {
            long processTimeStamp = -1;

            //actual time, initialise the first timestamp
            if (firstTimeStamp == 0)
                firstTimeStamp = timeStamp;

            // Difference to the previous raw timestamp, i.e. the current sample spacing; -1 when
            // level 0 is empty.
            if (timeStampBuffers[0].GetMostRecentIndex() >= 0)
            {
                processTimeStamp = timeStamp - timeStampBuffers[0].GetMostRecent();
            }

            // A change in sample spacing makes the levels mix time bases, so everything is cleared
            // and rebuilt from this sample.
            if ( (processTimeStamp >= 0) && (processTimeStamp != previousTimebase)
                && previousTimebase >= 0)
            {
                qualelia.Logging.qualeliaLogger.DebugFormat("Compact history buffer, time base change of " + previousTimebase.ToString() + " -> " + processTimeStamp.ToString() + " -> buffers are reset + (" + i + ")");
                Reset();
                i = 0;
            }
            else
            {
                i++;
                previousTimebase = processTimeStamp;
            }

            double d1 = value;
            long l1 = timeStamp;

            // Cascade: a value enters level i; only every numberToAverage-th entry produces an
            // average that is passed to level i+1.
            for (int i = 0; i < speedBuffers.Count; i++)
            {
                RingBuffer<double> speedBuffer = speedBuffers[i];
                RingBufferExtended timeStampBuffer = timeStampBuffers[i];
                //update counter
                bufferCounters[i]++;
                //add to buffers
                timeStampBuffer.Add(l1);
                speedBuffer.Add(d1);
                //have we reached our number of averages
                if (bufferCounters[i] != numberToAverage)
                {
                    //skip to next iteration
                    break;
                }
                else
                {
                    //nullify counter
                    bufferCounters[i] = 0;
                    d1 = 0;
                    l1 = 0;
                    //compute average: beware of negative timestamps
                    int mostRecent = speedBuffer.GetMostRecentIndex();

                    // Averages the last numberToAverage entries, e.g. timestamps 10,20,30,40,50
                    // give 30 on the next level. Integer division truncates the timestamp average.
                    for (int j = mostRecent; j > mostRecent - numberToAverage; j--)
                    {
                        d1 += speedBuffer.Get(j);
                        l1 += timeStampBuffer.Get(j);
                    }
                    d1 = d1 / numberToAverage;
                    l1 = l1 / numberToAverage;
                    //loop back to second while iteration, but we don't need to compute
                    //d and l anymore
                }
            }
        }

        /// <summary>
        /// Inherited method of the interface IDataBuffer.
        /// Get the average of the signal over a certain time.
        /// The value is calculated as following.
        /// The most accurate result is obtained if we find the buffer with the
        /// mod 1 timestamps
        /// </summary>
        /// <param name="low">The low part of the time.</param>
        /// <param name="high">The high part of the time.</param>
        /// <param name="ok">The out-variable indication if the calculateion was successfull.</param>
        /// <returns>The average of the signal over a certain time.</returns>
        public double GetAverage(long low, long high, out bool ok)
        {
            try
            {
                ok = false;

                int bufferTimebase = -1;

                // A reversed interval is reported as failure with the MinValue sentinel.
                if (low > high)
                {
                    //error for now, since fractional values not yet supported
                    return double.MinValue;
                }

                //IS BASE TIME null?
                if (speedBuffers[0].GetMostRecentIndex() <= 0)
                {
                    return double.MinValue;
                }

                // Spacing of the base level; multiplied by numberToAverage per level while
                // searching upward.
                bufferTimebase = (int)(timeStampBuffers[0].Get(1) - timeStampBuffers[0].Get(0));
                if (bufferTimebase <= 0)
                {
                    return double.MinValue;
                }

                int startIndex = -1;
                int stopIndex = -1;
				int bufferIndex = 0;

				//determine buffer and corresponding indices
				for (int i = 0; i < speedBuffers.Count; i++)
                {
					// Picks the finest level whose oldest entry is not after low, so the requested
					// span is covered with the best resolution.
					if (timeStampBuffers[i].ContainsSpeedBetween(low))
                    {
						timeStampBuffers[i].GetAverageIndices(bufferTimebase, low, high, out startIndex, out stopIndex);
						ok = true;
						bufferIndex = i;
						break;
					}
					else
					{
						bufferTimebase *= numberToAverage;
					}
				}

                //buffer could NOT be found -> take last buffer -> if that buffer is not accurate, something weird happend
                if (!ok)
                {
					// Fallback walks from the coarsest to the finest level; since it does not
					// break, the finest non-empty level wins, averaging from its first entry to
					// high.
					for (int i = speedBuffers.Count - 1; i >= 0; i--)
					{
						if (timeStampBuffers[i].GetMostRecentIndex() >= 0)
						{
							long firstTs = timeStampBuffers[i].Get(0);
							timeStampBuffers[i].GetAverageIndices(0, firstTs, high, out startIndex, out stopIndex);
							ok = true;
							bufferIndex = i;
						}
					}
				}

                //compute average using found indices
                double avgValue = 0;
                if (ok)
                {
                    for (int i = startIndex; i <= stopIndex; i++)
                    {
                        avgValue += speedBuffers[bufferIndex].Get(i);
                    }

                    // Mean over the inclusive index range, so one index gives a count of 1 and no
                    // division by zero.
                    avgValue /= (stopIndex - startIndex + 1);
                }
                //buffer could still not be found-> if both ts (low and high) are bracketed -> take avg of both
                else
                {
                    bool okLow = false;
                    bool okHigh = false;
                    int lowIndex = -1;
                    int highIndex = -1;
                    int lowBufferIndex = -1;
                    int highBufferIndex = -1;

                    //look low
                    for (int i = 0; i < speedBuffers.Count; i++)
                    {
                        long l;
                        int index;
                        int mostRecent = timeStampBuffers[i].GetMostRecentIndex();

                        // Only levels whose content brackets both low and high are used for the
                        // nearest-point fallback.
                        if (mostRecent >= 0 && low >= timeStampBuffers[i].Get(0) && high <= timeStampBuffers[i].Get(mostRecent))
                        {
                            timeStampBuffers[i].GetClosestTimeStampInaccurate(low, out l, out index, out okLow);
                            if (okLow)
                            {
                                ok = true;
                                lowBufferIndex = i;
                                lowIndex = index;
                                break;
                            }
                        }
                    }

                    //also look high
                    for (int i = 0; i < speedBuffers.Count; i++)
                    {
                        long l;
                        int index;
                        int mostRecent = timeStampBuffers[i].GetMostRecentIndex();

                        if (mostRecent >= 0 && low >= timeStampBuffers[i].Get(0) && high <= timeStampBuffers[i].Get(mostRecent))
                        {
                            timeStampBuffers[i].GetClosestTimeStampInaccurate(high, out l, out index, out okHigh);
                            if (okHigh)
                            {
                                ok = true;
                                highBufferIndex = i;
                                highIndex = index;
                                break;
                            }
                        }
                    }

                    //compute average
                    int countAvg = 0;
                    if (okLow)
                    {
                        avgValue += speedBuffers[lowBufferIndex].Get(lowIndex);
                        countAvg++;
                    }

                    if (okHigh)
                    {
                        avgValue += speedBuffers[highBufferIndex].Get(highIndex);
                        countAvg++;
                    }

                    // The average of the nearest points to low and high; MinValue when neither was
                    // found.
                    avgValue = (countAvg > 0) ? avgValue / (countAvg) : double.MinValue;
                }
                // Callers must check ok; MinValue marks failure in all paths.
                return avgValue;
            }
			catch (Exception exc)
			{
                qualeliaLogger.Log(exc);
				ok = false;
				return double.MinValue;
			}
        }
    }

    /// <summary>
    /// This class also implements a ring buffer buffer, but with some additional methods.
    /// It also takes a parameter size during its construction.
    /// </summary>
    public class RingBufferExtended : RingBuffer<long>
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="size">The size of the RingBufferExtended.</param>
        public RingBufferExtended(int size)
            : base(size)
        {
        }

        /// <summary>
        /// Indicates the closest timestamp with a high index in this RingBufferExtended.
        /// </summary>
        /// <param name="timeStamp">The desired timeStamp (passed by value).</param>
        /// <param name="realTimeStamp">The closes timeStamp (passed by out-value).</param>
        /// <param name="realIndex">The index of the timeStamp (passed by out-value).</param>
        /// <param name="ok">Indication if method invocation was successfull(passed by out-value).</param>
        public void GetClosestTimeStampInaccurate(long timeStamp, out long realTimeStamp, out int realIndex, out bool ok)
        {
            ok = false;
            realIndex = -1;
            realTimeStamp = -1;

            if (GetMostRecentIndex() < 0)
            {
                //no data in this buffer
                return;
            }

            ok = true;

            int lowBinIndex = 0;
            int highBinIndex = GetMostRecentIndex();

            // The search narrows lowBinIndex near timeStamp; the neighbours are then checked
            // because it may stop one off.
            BinarySearch(ref lowBinIndex, ref highBinIndex, timeStamp);

            // Distances are cast to int, so gaps above int range wrap and corrupt the comparison.
            int absSmallest = (int)Math.Abs(Get(lowBinIndex) - timeStamp);

            realTimeStamp = Get(lowBinIndex);
            realIndex = lowBinIndex;

            if (lowBinIndex + 1 <= GetMostRecentIndex() && (int)Math.Abs(Get(lowBinIndex + 1) - timeStamp) < absSmallest)
            {
                absSmallest = (int)Math.Abs(Get(lowBinIndex + 1) - timeStamp);
                realTimeStamp = Get(lowBinIndex + 1);
                realIndex = lowBinIndex + 1;
            }

            if (lowBinIndex - 1 >= 0 && (int)Math.Abs(Get(lowBinIndex - 1) - timeStamp) < absSmallest)
            {
                absSmallest = (int)Math.Abs(Get(lowBinIndex - 1) - timeStamp);
                realTimeStamp = Get(lowBinIndex - 1);
                realIndex = lowBinIndex - 1;
            }
        }
        /// <summary>
        /// Indicates if this buffer contains speed values beyond the low value.
        /// </summary>
        /// <param name="low">The low value.</param>
        /// <returns>Returns true if High value of bucket t is lower than high and the first value in the bucket is smaller than low.</returns>
        public bool ContainsSpeedBetween(long low)
        {
            int mostRecentIndexT = GetMostRecentIndex();

            if (mostRecentIndexT < 0)
            {
                //no data in this buffer at all
                return false;
            }
            else
            {
                // A single entry on this level is not trusted for averaging, as the comment
                // example below shows.
                if (mostRecentIndexT == 0)
                {
                    // Hmm, perhaps we can do better here, but avoids the following edge situation:
                    // example with numberToAverage = 5 and the start = 0, Assume we have approached the end of a cycle and the only value we have now is 1130,
                    // so we fill the first bucket with value 1130, than the second with (1157+1129+1181+1180+1130)/5 = 1155.4, than the third with (1000+1050+995+978+1155.4)/5 = 1035.68,
                    // than the 4th with (990 + 1005 + 995 +999 + 1035.6)/5 = 1004.9.  => this means with the given calculation that the bucket [1 , 2] and [3,4] can not contribute to the average
                    return false;
                }
            }
            long valueT = Get(0);
            // Only the lower bound is checked; high is handled by the index search later.
            return (low >= valueT);
        }

        /// <summary>
        /// Gets the indices of the points that are the best approximation of the average between low and high.
        /// </summary>
        /// <param name="bufferTimebase">The number timestep in this buffer.</param>
        /// <param name="low">The low timestamp.</param>
        /// <param name="high">The high timestamp.</param>
        /// <param name="lowOutputIndex">The index of the output.</param>
        /// <param name="highOutputIndex">The index of the high output.</param>
        public void GetAverageIndices(int bufferTimebase, long low, long high, out int lowOutputIndex, out int highOutputIndex)
        {
            //fast/slow log analysis
            int lowIndex = -1;
            int highIndex = -1;
            // Half a bucket width is added to low and subtracted from high so only buckets centred
            // inside the interval are chosen.
            int correction = bufferTimebase / 2;

			int lowBinIndex = 0;
			int highBinIndex = GetMostRecentIndex();
			BinarySearch(ref lowBinIndex, ref highBinIndex, low + correction);
			// The search may leave the index outside 0..mostRecent; it is clamped to stay valid.
			if (lowBinIndex < 0)
				lowBinIndex = 0;
			while (lowBinIndex > GetMostRecentIndex())
				lowBinIndex--;

            lowIndex = lowBinIndex;

            //add (scaled) half of time factor to be in bucket closest to our low
            if (lowIndex < GetMostRecentIndex() && Get(lowBinIndex) < low + correction)
                lowIndex = lowIndex + 1;

            lowBinIndex = 0;
            highBinIndex = GetMostRecentIndex();
            BinarySearch(ref lowBinIndex, ref highBinIndex, high - correction);
            if (lowBinIndex < 0)
                lowBinIndex = 0;
			while (lowBinIndex > GetMostRecentIndex())
				lowBinIndex--;

            highIndex = lowBinIndex;

            // Steps back until the entry is not later than high minus the correction; stops at
            // index 0.
            for (; highIndex > 0; highIndex--)
            {
                if (Get(highIndex) <= high - correction)
                    break;
            }

            // When no bucket lies inside the interval, a single bucket at lowIndex is used.
            if (lowIndex > highIndex)
            {
                //first bucket is not in range
                highIndex = lowIndex;
            }

            lowOutputIndex = lowIndex;
            highOutputIndex = highIndex;
        }

        /// <summary>
        /// Expects ascending timestamps between the indices; on a miss lowIndex is left near the
        /// insertion point, possibly one past it.
        /// </summary>
        private void BinarySearch(ref int lowIndex, ref int highIndex, long value)
        {
            while (lowIndex < highIndex)
            {
                // The midpoint of the new search area
                int midIndex = (lowIndex + highIndex) / 2;
                long midVal = Get(midIndex);

                if (midVal < value)
                {
                    // Repeat the search in the upper half
                    lowIndex = midIndex + 1;
                }
                else if (midVal == value)
                {
                    // The value has been found.
                    lowIndex = midIndex;
                    highIndex = midIndex;
                    return;
                }
                else
                {
                    // Repeat the search in the lower half
                    highIndex = midIndex - 1;
                }
            }
        }
    }
}
