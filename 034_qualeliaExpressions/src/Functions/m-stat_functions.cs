/*
 * Computes statistical expression functions over sampled channels. These are running averages and
 * standard deviations with an optional reset, per-sample median and standard deviation across
 * several argument channels, tumbling-window median, standard deviation, skewness and kurtosis,
 * and sliding-window standard deviation, skewness and kurtosis. Each class reads its parameters in
 * OnInitialize, keeps its own accumulator fields, and in OnSample updates them from the current
 * argument values and appends one output value to the inserter. Windowed classes turn a seconds
 * argument into ticks and align it to the inserter's timebase. Many also take a mode argument
 * where 0 accumulates, 1 holds a zero result, and in some classes 3 publishes a result from the
 * partial window. The sliding-window classes split the window into a ring of per-step partial
 * sums, so each new step replaces the oldest one instead of rescanning every sample.
 */
using System;
using System.Linq;
using qualelia.Expressions.Plugin;
using qualelia.Expressions;
using qualelia.Expressions.Data;
using qualelia.Utility;

namespace qualelia.Expressions.Functions
{
    /// <summary>
    /// Moving sample standard deviation over a window of interval ticks, emitted every
    /// updateInterval ticks. Samples go into a running partial sum; each completed partial sum of
    /// samplesPerMiniSum samples is stored in a ring of ratio slots, and the ring totals give the
    /// window's sum and sum of squares. Arguments are 0 input, 1 window seconds, optional 2 update
    /// seconds, optional 3 mode.
    /// </summary>
    class MStddevFunction : ExpressionFunction
    {
        /// <summary>
        /// Inserter timebase, cached so both intervals can be realigned whenever
        /// InitializeParameters rebuilds the ring.
        /// </summary>
        int inserterXBase;
        /// <summary>
        /// interval is the window length and updateInterval the spacing between emitted results,
        /// both in ticks and both realigned by ModifyInterval.
        /// </summary>
        protected long interval, updateInterval;
        /// <summary>
        /// ratio is the ring size, count the samples in the current partial sum, and nbElementsUsed
        /// the ring slots filled so far, up to ratio.
        /// </summary>
        protected int ratio, nbElementsUsed, miniSumsNextAddIndex, samplesPerMiniSum, count;
        /// <summary>
        /// Ring slots hold per-step sums and sums of squares; the slot at miniSumsNextAddIndex
        /// holds the oldest step and is overwritten next.
        /// </summary>
        protected double[] miniSums, miniSumsOfSquare;
        /// <summary>
        /// Sum and sum of squares over the whole ring; they are only valid once nbElementsUsed has
        /// reached ratio.
        /// </summary>
        protected double totalSum, totalSumOfSquare;
        double sum, sumOfSquare;
        int totalCount;
        /// <summary>
        /// Samples since the totals were last rebuilt from the ring; compared with the inherited
        /// StabilityResetBoundary.
        /// </summary>
        int stabilityCounter;
        double prevResult;
        /// <summary>
        /// X at which the next result is emitted; it advances by updateInterval on a fixed grid.
        /// </summary>
        long nextX;
        /// <summary>
        /// Last finite input, used in place of NaN or infinite samples; it is 0 until a finite
        /// value arrives.
        /// </summary>
        protected double prevInput;
        /// <summary>
        /// Last mode value seen; any value other than 0 stops accumulation and freezes the output.
        /// </summary>
        int prevReset;
        bool bResetAvailable;
        /// <summary>
        /// While forceOutput is set, forcedOutput is emitted instead of a computed value; it is
        /// cleared once the ring has filled for the first time.
        /// </summary>
        bool forceOutput;
        double forcedOutput;

        public MStddevFunction(FunctionInfo info) : base(info) { }

        /// <summary>
        /// The intervals must be read before InitializeParameters, which aligns them to the
        /// timebase and sizes the ring from them.
        /// </summary>
        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            arguments[0].GotoX(xBegin);
            inserterXBase = inserter.xBase;
            interval = TimeSpanEx.FromSeconds(Math.Abs(GetFirstVal(1, arguments, xBegin, false))).Ticks;
            // A window shorter than one timebase could not hold a sample, so it is raised to one
            // timebase.
            interval = Math.Max(interval, inserterXBase);
            nextX = xBegin;
            if (arguments.Length > 2)
            {
                updateInterval = TimeSpanEx.FromSeconds(Math.Abs(GetFirstVal(2, arguments, xBegin, false))).Ticks;
            }
            else
            {
                // With no update argument, a result is produced at every timebase step.
                updateInterval = inserterXBase;
            }
            prevReset = 0;
            bResetAvailable = false;
            if (arguments.Length > 3)
            {
                bResetAvailable = true;
                // The mode's starting value decides whether accumulation runs from the first
                // sample.
                prevReset = (int)GetFirstVal(3, arguments, xBegin, false);
            }
            // Starts with a forced output of 0 until the ring holds a full window.
            InitializeParameters(0.0);
            base.OnInitialize(xBegin, inserter, arguments);
        }

        /// <summary>
        /// Rounds both intervals down to multiples of the timebase with a floor of one timebase,
        /// then makes interval a whole multiple of updateInterval so the ring holds whole steps.
        /// For example, with timebase 10, interval 100 and updateInterval 30, 100 % 30 is 10, so n
        /// becomes 4 and interval becomes 120.
        /// </summary>
        protected void ModifyInterval(int insertTimebase)
        {
            // make sure intervals are multiples of Timebase
            if (interval % insertTimebase != 0)
            {
                interval = interval / insertTimebase * insertTimebase;
            }
            if (updateInterval % insertTimebase != 0)
            {
                updateInterval = updateInterval / insertTimebase * insertTimebase;
            }

            // make sure intervals are >= Timebase
            interval = Math.Max(insertTimebase, interval);
            updateInterval = Math.Max(insertTimebase, updateInterval);

            // if intervals are same, we're good
            if (interval == updateInterval)
            {
                return;
            }
            // make sure interval >= updateInterval
            if (updateInterval > interval)
            {
                interval = updateInterval;
            }

            // make sure interval is multiple of updateInterval
            if (updateInterval < interval && interval % updateInterval != 0)
            {
                // The +1 rounds up, so the window is never shorter than requested after alignment.
                long n = interval / updateInterval + 1;
                interval = updateInterval * n;
            }
        }

        /// <summary>
        /// Derives the ring geometry from the aligned intervals and clears every accumulator. For
        /// example, interval 120, updateInterval 30 and timebase 10 give ratio 4, samplesPerMiniSum
        /// 3 and totalCount 12.
        /// </summary>
        protected void InitializeParameters(double forcedValue)
        {
            ModifyInterval(inserterXBase);
            ratio = (int)(interval / updateInterval);
            // Caps the ring size, since ratio slots are allocated twice.
            if (ratio >= 100000)
            {
                throw new Exception(Localizer.Format("ErrIntervalTooLarge", "MAvg"));
            }
            miniSums = new double[ratio];
            miniSumsOfSquare = new double[ratio];
            miniSumsNextAddIndex = 0;
            samplesPerMiniSum = (int)(updateInterval / inserterXBase);
            count = 0;
            sum = 0;
            sumOfSquare = 0;
            // totalCount is the number of samples in a full window and serves as N in the variance
            // formula.
            totalCount = ratio * samplesPerMiniSum;
            stabilityCounter = 0;
            nbElementsUsed = 0;
            totalSum = 0;
            totalSumOfSquare = 0;
            forcedOutput = forcedValue;
            // The given value is emitted until the ring is full, so partial windows never produce
            // a computed result.
            forceOutput = true;
        }

        /// <summary>
        /// Handles mode changes first. Then, in mode 0, it flushes a completed partial sum and
        /// either accumulates the sample or emits a result at nextX. The current prevResult is
        /// appended on every call.
        /// </summary>
        protected override void OnSample()
        {
            double input = args[0].CurrentDouble;
            bool bIsNaN = DoubleEx.IsNaNOrInfinity(input);
            if (bResetAvailable)
            {
                int n = (int)args[3].CurrentDouble;
                // Only a change of the mode value acts; a mode held steady has no further effect
                // here.
                if (n != prevReset)
                {
                    if (n == 0)// reset
                    {
                        // Setting nextX to the current x makes this same sample emit a result and
                        // start a fresh partial sum in the accumulation step below.
                        nextX = args[0].CurrentX;
                        // The window is re-read from the current value of argument 1, so a reset
                        // can change its length at runtime.
                        interval = Math.Max(TimeSpanEx.FromSeconds(Math.Abs(args[1].CurrentDouble)).Ticks, ins.xBase);
                        if (args.Length > 2)
                        {
                            updateInterval = Math.Max(TimeSpanEx.FromSeconds(Math.Abs(args[2].CurrentDouble)).Ticks, ins.xBase);
                        }
                        else
                        {
                            updateInterval = interval;
                        }
                        // Leaving mode 1 emits 0 while the ring refills; leaving any other mode
                        // keeps emitting the last result until the ring is full.
                        InitializeParameters(prevReset == 1 ? 0.0 : prevResult);
                    }
                    else if (n == 1)//result only = res 0
                    {
                        // Mode 1 clears all sums and holds the output at 0 until the mode changes.
                        InitializeParameters(0.0);
                        prevResult = 0.0;
                    }
                    prevReset = n;
                }
            }

            if (prevReset == 0)
            {
                // A partial sum is complete once it holds samplesPerMiniSum samples. The check
                // runs before the current sample is added, so the completed sum is stored on the
                // following sample.
                if (count > 0 && count % samplesPerMiniSum == 0)
                {
                    double oldminisum = miniSums[miniSumsNextAddIndex];
                    double smin = count > 0 ? sum : 0.0;
                    double oldminisumsq = miniSumsOfSquare[miniSumsNextAddIndex];
                    double sminsq = count > 0 ? sumOfSquare : 0.0;
                    miniSums[miniSumsNextAddIndex] = smin;
                    miniSumsOfSquare[miniSumsNextAddIndex] = sminsq;
                    miniSumsNextAddIndex = (miniSumsNextAddIndex + 1) % ratio;
                    count = 0;
                    sum = 0;
                    sumOfSquare = 0;

                    // Once the ring is full, the oldest slot's contribution is swapped out of the
                    // totals for the new one.
                    if (nbElementsUsed >= ratio)
                    {
                        // Below the boundary, the totals are updated by subtracting and adding.
                        // Past it, they are rebuilt from the ring, so rounding error from repeated
                        // add and subtract does not build up.
                        if (stabilityCounter < StabilityResetBoundary)
                        {
                            totalSum -= oldminisum;
                            totalSum += smin;
                            totalSumOfSquare -= oldminisumsq;
                            totalSumOfSquare += sminsq;
                        }
                        else
                        {
                            totalSum = 0;
                            for (int i = 0; i < ratio; ++i)
                            {
                                totalSum += miniSums[i];
                            }
                            totalSumOfSquare = 0;
                            for (int i = 0; i < ratio; ++i)
                            {
                                totalSumOfSquare += miniSumsOfSquare[i];
                            }
                            stabilityCounter = 0;
                        }
                    }
                    else
                    {
                        // While the ring fills, the totals are not maintained. They are summed
                        // once when the last slot is written, and from then on computed results
                        // replace the forced output.
                        ++nbElementsUsed;
                        if (nbElementsUsed >= ratio)
                        {
                            totalSum = 0;
                            for (int i = 0; i < ratio; ++i)
                            {
                                totalSum += miniSums[i];
                            }
                            totalSumOfSquare = 0;
                            for (int i = 0; i < ratio; ++i)
                            {
                                totalSumOfSquare += miniSumsOfSquare[i];
                            }
                            forceOutput = false;
                        }
                    }
                }

                // A NaN or infinite sample is replaced by the last finite input, so it still
                // counts toward the window size.
                double input2 = bIsNaN ? prevInput : input;
                // Before nextX, the sample joins the current partial sum; at or after nextX, a
                // result is emitted and this sample opens a new partial sum.
                if (args[0].CurrentX < nextX)
                {
                    sum += input2;
                    sumOfSquare += input2 * input2;
                    ++count;
                }
                else
                {
                    // The result is sqrt((SS - S*S/N)/(N-1)) with N = totalCount. For example, 1,
                    // 2, 3 give S 6, SS 14, then (14 - 12)/2 = 1, so the result is 1. Math.Max
                    // keeps a slightly negative rounding result from reaching Sqrt.
                    if (forceOutput)
                        prevResult = forcedOutput;
                    else
                        prevResult = Math.Sqrt(Math.Max(0.0, (totalSumOfSquare - totalSum * totalSum / totalCount) / (totalCount - 1)));
                    sum = input2;
                    sumOfSquare = input2 * input2;
                    count = 1;
                    // nextX advances from its previous value rather than from the current x,
                    // keeping results on a fixed grid.
                    nextX += updateInterval;
                }
            }

            // Only finite inputs update the substitute used for later NaN samples.
            if (!bIsNaN)
                prevInput = input;
            ins.Add(prevResult);
            ++stabilityCounter;
        }
    }

    /// <summary>
    /// Running mean since the start or since argument 1 was last true. The optional boolean
    /// restarts the mean from the current value. Through IRetentiveFunction, a stored mean can seed
    /// the state.
    /// </summary>
    class AvgFunction : ExpressionFunction, IRetentiveFunction
    {
        private double avg;
        private int n;
        public AvgFunction(FunctionInfo info) : base(info) { }

        protected override void OnSample()
        {
            // A reset makes the current value the whole history, with a count of one.
            if (args.Length == 2 && args[1].CurrentBool)
            {
                avg = args[0].CurrentDouble;
                n = 1;
            }
            else
            {
                ++n;
                // Incremental mean: with avg 2 and n 1, an input of 4 makes n 2 and avg 2 +
                // (4-2)/2 = 3.
                avg += (args[0].CurrentDouble - avg) / n;
            }
            ins.Add(avg);
        }

        #region IRetentiveFunction Members

        /// <summary>
        /// The getter exposes the mean. The setter seeds it, and a nonzero value counts as one
        /// sample. A retained 0 leaves n unchanged, so on fresh state the next sample gets n = 1
        /// and avg becomes that sample.
        /// </summary>
        public double RetentiveValue
        {
            get { return avg; }
            set
            {
                avg = value;
                if (value != 0)  ++n;
            }
        }

        #endregion
    }

    /// <summary>
    /// Median over consecutive non-overlapping windows of interval ticks. Samples of a window are
    /// collected in a buffer; at the window end the buffer is sorted and its median is emitted and
    /// held until the next window ends. Arguments are 0 input, 1 window seconds, optional 2 mode.
    /// </summary>
    class MedianInTimeFunction : ExpressionFunction
    {
        /// <summary>
        /// Upper bound on the samples a window may hold, and therefore on the buffer length.
        /// </summary>
        private const int kMaxElements = 10000;
        private double prevMedian;
        /// <summary>
        /// Samples of the current window; nextToAddindex is how many are filled.
        /// </summary>
        private double[] elements;
        private int nextToAddindex;
        private long nextX, interval;
        private int prevReset;
        private bool bResetAvailable;

        public MedianInTimeFunction(FunctionInfo info) : base(info) { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            interval = TimeSpanEx.FromSeconds(Math.Abs(GetFirstVal(1, arguments, xBegin, false))).Ticks;
            // Fails when the window holds fewer than 2 or more than kMaxElements timebase steps.
            if (!InitializeInterval(interval, inserter.xBase))
            {
                // interval too large
                throw new Exception(Localizer.Format("ErrMedianTooManyValuesInWindow", kMaxElements));
            }
            arguments[0].GotoX(xBegin);
            // The first value seeds the buffer, with NaN stored as 0.
            elements[0] = arguments[0].CurrentDouble;
            if (double.IsNaN(elements[0]))
                elements[0] = 0.0;
            nextToAddindex = 1;
            nextX = xBegin;
            prevReset = 0;
            bResetAvailable = false;
            if (arguments.Length > 2)
            {
                bResetAvailable = true;
                prevReset = (int)GetFirstVal(2, arguments, xBegin, false);
            }

            base.OnInitialize(xBegin, inserter, arguments);
        }

        /// <summary>
        /// Raises the interval to at least one timebase and derives the sample capacity n. It
        /// accepts only 2 to kMaxElements and rounds the interval down to n timebases. For example,
        /// interval 55 with timebase 10 gives n 5 and interval 50. A rejected interval leaves the
        /// buffer and interval unchanged, which is what a runtime reset keeps since it ignores the
        /// return value.
        /// </summary>
        protected bool InitializeInterval(long newInterval, int xBase)
        {
            newInterval = Math.Max(newInterval, xBase); // at least 1 less new value arrives!
            int n = (int)(newInterval / xBase);
            bool bOk = (n >= 2) && (n <= kMaxElements);
            if (!bOk)
                return false;

            elements = new double[n];
            interval = n * xBase;
            nextToAddindex = 0; // avoid calculation with inconsistent state -> caused crash ticket #724
            return bOk;
        }

        protected override void OnSample()
        {
            // NaN inputs are counted as 0 from here on.
            double dCurrentInput = args[0].CurrentDouble;
            if (double.IsNaN(dCurrentInput))
                dCurrentInput = 0.0;

            if (bResetAvailable)
            {
                int n = (int)args[2].CurrentDouble;
                if (n != prevReset)
                {
                    if (n == 0)// reset
                    {
                        long newinterval = Math.Max(TimeSpanEx.FromSeconds(Math.Abs(args[1].CurrentDouble)).Ticks, ins.xBase);
                        if (newinterval != interval)
                        {
                            InitializeInterval(newinterval, ins.xBase);
                        }
                        // Coming from mode 1, the buffer restarts with this sample and nextX is
                        // the current x. The same sample then closes this one-element window
                        // below, so the output jumps to the current input and a full window
                        // begins.
                        if (prevReset == 1)
                        {
                            elements[0] = dCurrentInput;
                            nextToAddindex = 1;
                            nextX = args[0].CurrentX;
                        }
                        else
                        {
                            // Otherwise the buffer is emptied and the window ends one interval
                            // ahead; this sample is then added below as its first element.
                            nextToAddindex = 0;
                            nextX = args[0].CurrentX + interval;
                        }
                    }
                    else if (n == 1)//result only = res 0
                    {
                        // Mode 1 holds the output at 0 while nothing is collected.
                        prevMedian = 0.0;
                    }
                    else if (n == 3)//update result
                    {
                        // Mode 3 publishes the median of the partial window without closing it.
                        // Sorting in place is harmless because the buffer is sorted again before
                        // each median.
                        int size = Math.Min(nextToAddindex, elements.Length);
                        if (size > 0)
                        {
                            Array.Sort(elements, 0, size);
                            int nbElemMedian = size / 2;
                            if (size % 2 == 1)
                                prevMedian = elements[nbElemMedian];
                            else
                                prevMedian = (elements[nbElemMedian] + elements[nbElemMedian - 1]) / 2.0;
                        }
                        else
                        {
                            prevMedian = 0.0;
                        }
                    }
                    prevReset = n;
                }
            }

            if (prevReset == 0)
            {
                if (args[0].CurrentX < nextX)
                {
                    // Once the buffer is full, further samples of the window are dropped.
                    if (!double.IsNaN(dCurrentInput) && nextToAddindex < elements.Length)
                    {
                        elements[nextToAddindex++] = dCurrentInput;
                    }
                }
                else
                {
                    // The median of an odd count is the middle element, and of an even count the
                    // mean of the two middle ones. For example, sorted 1, 3, 5, 7 gives index 2
                    // and (5 + 3)/2 = 4.
                    int size = Math.Min(nextToAddindex, elements.Length);
                    if (size > 0)
                    {
                        Array.Sort(elements, 0, size);
                        int nbElemMedian = size / 2;
                        if (size % 2 == 1)
                            prevMedian = elements[nbElemMedian];
                        else
                            prevMedian = (elements[nbElemMedian] + elements[nbElemMedian - 1]) / 2.0;
                    }
                    else
                    {
                        prevMedian = 0.0;
                    }

                    // The sample at the boundary opens the next window, and nextX moves on a fixed
                    // grid.
                    elements[0] = dCurrentInput;
                    nextToAddindex = 1;
                    nextX += interval;
                }
            }
            ins.Add(prevMedian);
        }
    }

    /// <summary>
    /// Median across all argument channels at each sample, with no state kept between samples.
    /// </summary>
    class MedianNFunction : ExpressionFunction
    {
        private double[] values;
        private bool bOdd;
        private int medianIndex;

        public MedianNFunction(FunctionInfo info) : base(info) { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            values = new double[arguments.Length];
            medianIndex = arguments.Length / 2;
            // The argument count's parity decides between one middle value and the mean of two.
            bOdd = (arguments.Length & 1) == 1;
            base.OnInitialize(xBegin, inserter, arguments);
        }

        protected override void OnSample()
        {
            // sample inputs into values
            for (int i = 0; i < values.Length; ++i)
            {
                values[i] = args[i].CurrentDouble;
            }
            // Sorting the copied values leaves the channels untouched. With four arguments,
            // medianIndex is 2 and the result averages sorted elements 1 and 2.
            Array.Sort(values);

            if (bOdd)
                ins.Add(values[medianIndex]);
            else
                ins.Add((values[medianIndex - 1] + values[medianIndex]) / 2.0);
        }
    }

    /// <summary>
    /// Sample standard deviation over consecutive non-overlapping windows of interval ticks, held
    /// until the next window ends. Each value is stored as its deviation from refVal, the window's
    /// first value, so the sums stay small and sum2 - sum*sum/count loses less precision. Arguments
    /// are 0 input, 1 window seconds, optional 2 mode.
    /// </summary>
    class StddevInTimeFunction : ExpressionFunction
    {
        double prevStd;
        double refVal;
        double sum, sum2, count;
        long nextX, interval;
        private int prevReset;
        private bool bResetAvailable;

        public StddevInTimeFunction(FunctionInfo info) : base(info) { }

        /// <summary>
        /// Starts a window with val as reference. The reference sample counts as one (count 1) with
        /// zero deviation, so it adds nothing to the sums. For example, 10, 12, 14 give deviations
        /// 0, 2, 4, with sum 6, sum2 20 and count 3. Then (20 - 12)/2 = 4, so the result is 2.
        /// </summary>
        void Init(double val)
        {
            // A NaN reference becomes 0.
            if (double.IsNaN(val)) val = 0.0;
            refVal = val;
            sum = 0.0;
            sum2 = 0.0;
            count = 1.0;
        }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            arguments[0].GotoX(xBegin);
            Init(arguments[0].CurrentDouble);
            interval = TimeSpanEx.FromSeconds(Math.Abs(GetFirstVal(1, arguments, xBegin, false))).Ticks;
            interval = Math.Max(interval, inserter.xBase);
            nextX = xBegin;
            prevReset = 0;
            bResetAvailable = false;
            if (arguments.Length > 2)
            {
                bResetAvailable = true;
                prevReset = (int)GetFirstVal(2, arguments, xBegin, false);
            }
            base.OnInitialize(xBegin, inserter, arguments);
        }

        protected override void OnSample()
        {
            if (bResetAvailable)
            {
                int n = (int)args[2].CurrentDouble;
                if (n != prevReset)
                {
                    if (n == 0)// reset
                    {
                        // Coming from mode 1, the window starts at this sample. The step below
                        // closes it at once with count 1, giving 0, and restarts with this sample
                        // as reference.
                        if (prevReset == 1)
                        {
                            Init(args[0].CurrentDouble);
                            nextX = args[0].CurrentX;
                            interval = Math.Max(TimeSpanEx.FromSeconds(Math.Abs(args[1].CurrentDouble)).Ticks, ins.xBase);
                        }
                        else
                        {
                            // count is 0 because the accumulation step below adds this same sample
                            // as a zero deviation, so it is counted exactly once.
                            Init(args[0].CurrentDouble);
                            count = 0;
                            interval = Math.Max(TimeSpanEx.FromSeconds(Math.Abs(args[1].CurrentDouble)).Ticks, ins.xBase);
                            nextX = args[0].CurrentX + interval;
                        }

                    }
                    else if (n == 1)//result only = res 0
                    {
                        prevStd = 0.0;
                    }
                    else if (n == 3)//update result
                    {
                        // Mode 3 publishes the deviation of the partial window, or 0 with fewer
                        // than two samples.
                        if (count > 1.0)
                            prevStd = Math.Sqrt((sum2 - sum * sum / count) / (count - 1.0));
                        else
                            prevStd = 0.0;
                    }
                    prevReset = n;
                }
            }

            if (prevReset == 0)
            {
                double input = args[0].CurrentDouble;
                // A NaN sample counts as a zero deviation, as if it equalled the reference.
                if (double.IsNaN(input))
                    input = 0;
                else
                    input = input - refVal;
                if (args[0].CurrentX < nextX)
                {
                    sum += input;
                    sum2 += input * input;
                    ++count;
                }
                else
                {
                    // With one sample or fewer, 0 is emitted instead of dividing by zero.
                    if (count > 1)
                        prevStd = Math.Sqrt((sum2 - sum * sum / count) / (count - 1.0));
                    else
                        prevStd = 0.0;
                    // The sample at the boundary becomes the next window's reference and first
                    // member.
                    Init(args[0].CurrentDouble);
                    nextX += interval;
                }
            }
            ins.Add(prevStd);
        }
    }

    /// <summary>
    /// Running sample standard deviation since the start or since argument 1 was last true,
    /// computed with Welford's update so no large sums are subtracted. Through IRetentiveFunction,
    /// a stored deviation can seed the state.
    /// </summary>
    class StddevFunction : ExpressionFunction, IRetentiveFunction
    {
        private double stddev;
        private double avg;
        private double m2;         /* second central moment * count */
        private int n;
        public StddevFunction(FunctionInfo info) : base(info) { }

        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            // Make sure that we are up-to-date even at the first sample, so that we don't get a zerodiv
            // in case a reset comes as first sample...
            avg = GetFirstVal(0, arguments, xBegin, false);
            base.OnInitialize(xBegin, inserter, arguments);
        }

        protected override void OnSample()
        {
            double input = args[0].CurrentDouble;
            if (args.Length == 2 && args[1].CurrentBool)
            {
                // A reset makes the current sample the only one, with deviation 0.
                stddev = 0;
                avg = input;
                m2 = 0.0;
                n = 1;
            }
            else
            {
                // Numerically stable stddev, see
                // Knuth, The Art of Computer Programming, Vol. 2, p 232
                // drumroll..."Note the wisdom of adding the small numbers first."
                ++n;

                // Welford step: from n 1, avg 2 and m2 0, an input of 4 gives n 2, delta 2, avg 3,
                // delta2 1 and m2 2. The deviation is then sqrt(2/1), about 1.414.
                var delta = input - avg;
                avg += delta / n;
                var delta2 = input - avg; // note that this is NOT delta!
                m2 += delta * delta2;

                // With fewer than two samples, the previous deviation is kept.
                if (n >= 2)
                {
                    stddev = Math.Sqrt(m2 / (n - 1));
                }
            }

            ins.Add(stddev);
        }

        #region IRetentiveFunction Members

        /// <summary>
        /// The setter seeds the deviation, sets m2 to its square, and counts a nonzero value as one
        /// sample.
        /// </summary>
        public double RetentiveValue
        {
            get { return stddev; }
            set
            {
                stddev = value;
                m2 = stddev * stddev;
                if (value != 0)  ++n;
            }
        }

        #endregion
    }

    /// <summary>
    /// Sample standard deviation across all argument channels at each sample, using Welford's
    /// update over the channels in argument order.
    /// </summary>
    class StddevNFunction : ExpressionFunction
    {
        public StddevNFunction(FunctionInfo info) : base(info) { }

        protected override void OnSample()
        {
            // Knuth, The Art of Computer Programming, Vol. 2, p 232
            double mean = args[0].CurrentDouble;
            double var = 0.0;
            for (int i = 1; i < args.Length; ++i)
            {
                double val = args[i].CurrentDouble;
                // oldmean holds the deviation from the mean before this channel is folded in. For
                // example, 2, 4, 6 give var 2 then 8, and sqrt(8/2) is 2. A single argument gives
                // 0/0, which is NaN.
                double oldmean = val - mean;
                mean += oldmean / (i + 1);
                var += oldmean * (val - mean);
            }
            double stdev = Math.Sqrt(var / (args.Length - 1));
            ins.Add(stdev);
        }
    }

    /// <summary>
    /// Base for statistics over consecutive non-overlapping windows of interval ticks. The raw
    /// finite values of a window are stored, and at each window end the subclass's Calc computes
    /// the result from them; the result is held until the next window end. Arguments are 0 input, 1
    /// window seconds, optional 2 mode.
    /// </summary>
    abstract class AdvancedStatisticsInTimeFunction : ExpressionFunction
    {
        protected double[] values;
        protected double sum;
        public AdvancedStatisticsInTimeFunction(FunctionInfo info) : base(info) { }
        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            // The window is at least one timebase before the buffer is sized from it.
            interval = TimeSpanEx.FromSeconds(Math.Abs(GetFirstVal(1, arguments, xBegin, false))).Ticks;
            interval = Math.Max(interval, inserter.xBase);
            
            // The buffer is sized from the inserter's timebase, the same timebase the interval is
            // clamped to.
            if (!InitializeInterval(interval, inserter.xBase))
            {
                // interval too large
                throw new Exception(Localizer.Format("ErrIntervalTooLarge", Info.Name));
            }
            // result starts at 0 and stays there until the first window closes.
            count = 0;
            sum = 0;
            result = 0;
            nextX = xBegin;
            prevReset = 0;
            bResetAvailable = false;
            if (arguments.Length > 2)
            {
                bResetAvailable = true;
                prevReset = (int)GetFirstVal(2, arguments, xBegin, false);
            }
            base.OnInitialize(xBegin, inserter, arguments);
        }
        /// <summary>
        /// Sizes the value buffer from the window. An interval that isn't a whole number of
        /// timebases gets one extra slot. Too-short windows are raised to RequiredSamples
        /// timebases, and 100000 steps or more are rejected. For example, with timebase 10, 95
        /// gives n 9 and 10 slots, 90 gives 9 slots, and 20 with four required samples becomes 40
        /// with 4 slots.
        /// </summary>
        protected bool InitializeInterval(long newInterval, int xBase)
        {
            int n = (int)(newInterval / xBase);
            bool bOk = newInterval > n * xBase;

            int nMinSamples = RequiredSamples();
            // bOk is cleared here so the raised window gets exactly n slots.
            if (n < RequiredSamples())
            {
                n = nMinSamples;
                newInterval = n * xBase;
                bOk = false;
            }
            else if (n >= 100000)
                return false;

            interval = newInterval;
            values = new double[bOk ? (n + 1) : n];
            return true;
        }

        /// <summary>
        /// Handles mode changes, then in mode 0 closes the window when due and stores the sample.
        /// The held result is appended on every call.
        /// </summary>
        protected override void OnSample()
        {
            if (bResetAvailable)
            {
                int n = (int)args[2].CurrentDouble;
                if (n != prevReset)
                {
                    if (n == 0)// reset
                    {
                        long newinterval = Math.Max(TimeSpanEx.FromSeconds(Math.Abs(args[1].CurrentDouble)).Ticks, ins.xBase);
                        if (newinterval != interval)
                        {
                            InitializeInterval(newinterval, ins.xBase);
                        }
                        // Coming from mode 1, the window end is set to this sample, so it closes
                        // at once below with an empty window and a fresh one starts.
                        if (prevReset == 1)
                        {
                            sum = 0;
                            count = 0;

                            nextX = args[0].CurrentX;
                        }
                        else
                        {
                            sum = 0;
                            count = 0;
                            nextX = args[0].CurrentX + interval;
                        }
                    }
                    else if (n == 1)//result only = res 0
                    {
                        result = 0.0;
                    }
                    else if (n == 3)//update result
                    {
                        // Mode 3 computes the result from the partial window without clearing it.
                        Calc();
                    }
                    prevReset = n;
                }
            }

            if (prevReset == 0)
            {
                // The window end is handled before the current sample is stored, so the boundary
                // sample becomes the first value of the next window.
                if (args[0].CurrentX >= nextX)
                {
                    Calc();
                    sum = 0;
                    count = 0;
                    nextX += interval;
                }
                double input = args[0].CurrentDouble;
                // Non-finite inputs are skipped and do not count toward the window.
                if (!DoubleEx.IsNaNOrInfinity(input))
                {
                    values[count++] = input;
                    sum += input;
                }
            }

            ins.Add(result);
        }

        protected abstract void Calc();

        /// <summary>
        /// Requires count &gt; 0; the subclasses call it only after checking their minimum sample
        /// count.
        /// </summary>
        protected double Avg()
        {
            return sum / count;
        }
        /// <summary>
        /// Raises to integer powers 0 to 4 by repeated multiplication; any other exponent gives 0.
        /// </summary>
        static protected double ipow(double arg, int p)
        {
            switch (p)
            {
                case 0:
                    return (double)1.0;
                case 1:
                    return arg;
                case 2:
                    return arg * arg;
                case 3:
                    return arg * arg * arg;
                case 4:
                    arg = arg * arg; // arg²
                    arg = arg * arg; // arg^4
                    return arg;
            }
            return 0.0;
        }

        /// <summary>
        /// Returns the sum, not the mean, of the k-th powers of the deviations from avg. For
        /// example, 1, 2, 3 with avg 2 and k 2 give 1 + 0 + 1 = 2.
        /// </summary>
        protected double Moment(int k, double avg)
        {
            double moment = 0.0;

            for (int i = 0; i < count; ++i)
            {
                double val = values[i] - avg;
                moment += ipow(val, k);
            }

            return moment;
        }
        /// <summary>
        /// result is the held output, and count is both the number of stored values and the next
        /// free buffer index.
        /// </summary>
        protected double result;
        protected int count;
        long nextX, interval;
        private int prevReset;
        private bool bResetAvailable;
        /// <summary>
        /// Minimum samples a window needs; it also sets the shortest window InitializeInterval
        /// allows.
        /// </summary>
        protected abstract int RequiredSamples();
    }

    /// <summary>
    /// Sample excess kurtosis of each window. x is the population excess kurtosis n*m4/m2² - 3, and
    /// the last step applies the small-sample correction. Its denominator (n-2)(n-3) requires at
    /// least four samples. For example, 1, 2, 3, 4 give m2 5, m4 10.25 and x -1.36, then 3*(5*-1.36
    /// + 6)/2 = -1.2.
    /// </summary>
    class KurtosisInTimeFunction : AdvancedStatisticsInTimeFunction
    {
        public KurtosisInTimeFunction(FunctionInfo info) : base(info) { }
        public static int ReqSamples = 4;

        protected override void Calc()
        {
            if (count < ReqSamples)
            {
                result = 0;
                return;
            }
            
            double avg = Avg();
            double moment4 = Moment(4, avg);
            double moment2 = Moment(2, avg);
            double n = count;

            // A constant window has m2 0 and yields 0 instead of a division by zero.
            if (moment2 == 0)
            {
                result = 0;
                return;
            }

            double x = n * moment4 / (moment2 * moment2) - 3.0;

            result = ((n - 1.0) * ((n + 1) * x + 6.0) / ((n - 2) * (n - 3)));
        }
        protected override int RequiredSamples()
        {
            return ReqSamples;
        }
    }

    /// <summary>
    /// Adjusted sample skewness of each window, n*sqrt(n-1)*m3/(m2^1.5*(n-2)), which needs at least
    /// three samples. For example, 1, 2, 6 give avg 3, m2 14 and m3 18. The result is then
    /// 3*sqrt(2)*18/14^1.5, about 1.458, while a symmetric window such as 1, 2, 3 gives 0.
    /// </summary>
    class SkewnessInTimeFunction : AdvancedStatisticsInTimeFunction
    {
        public SkewnessInTimeFunction(FunctionInfo info) : base(info) { }
        public static int ReqSamples = 3;

        protected override void Calc()
        {
            if (count < ReqSamples)
            {
                result = 0.0;
                return;
            }
            double avg = Avg();
            double moment3 = Moment(3, avg);
            double moment2 = Moment(2, avg);
            double n = count;

            if (moment2 == 0)
            {
                result = 0.0;
                return;
            }

            result = n * Math.Sqrt(n - 1.0) * moment3 / (Math.Pow(moment2, 1.5) * (n - 2.0));
        }
        protected override int RequiredSamples()
        {
            return ReqSamples;
        }
    }

    /// <summary>
    /// Base for sliding-window higher moments: a window of interval ticks stepped by
    /// updateInterval. Rings of per-step sums of x, x², x³ and x⁴ are kept, so central moments can
    /// be expanded from power sums without storing samples. Calc runs at each step. Arguments are 0
    /// input, 1 window seconds, optional 2 update seconds, optional 3 mode.
    /// </summary>
    abstract class AdvancedStatisticsInTimeFunction2 : ExpressionFunction
    {
        protected int inserterXBase;
        protected double result;
        protected long nextX;
        protected int prevReset;
        protected bool bResetAvailable;
        //inserter timebase
        protected long interval, updateInterval;
        // holds the update steps
        protected int ratio;
        /// <summary>
        /// Each ring has ratio slots, and the slot at miniSumNextAddIndex is overwritten next.
        /// </summary>
        protected double[] miniSum1, miniSum2, miniSum3, miniSum4;
        protected int nbElementsUsed;
        protected int miniSumNextAddIndex;
        /// <summary>
        /// Totals of the four rings are updated at every flush, even while filling, because
        /// unfilled slots still hold 0.
        /// </summary>
        protected double totalSum1, totalSum2, totalSum3, totalSum4;
        protected int samplesPerMini;
        protected int count;
        protected double sum1, sum2, sum3, sum4;
        /// <summary>
        /// totalSamples is the sample count of a full window and is used as N by the subclasses.
        /// </summary>
        protected int totalSamples;
        protected double prevInput;
        protected int stabilityCounter;
        protected abstract int RequiredSamples();
        protected abstract void Calc();

        public AdvancedStatisticsInTimeFunction2(FunctionInfo info) : base(info) { }
        protected override void OnInitialize(long xBegin, IChannelDataInserter inserter, IChannelDataIterator[] arguments)
        {
            inserterXBase = inserter.xBase;
            interval = TimeSpanEx.FromSeconds(Math.Abs(GetFirstVal(1, arguments, xBegin, false))).Ticks;
            if (arguments.Length > 2)
            {
                updateInterval = TimeSpanEx.FromSeconds(Math.Abs(GetFirstVal(2, arguments, xBegin, false))).Ticks;
            }
            else
            {
                updateInterval = inserterXBase;
            }
            prevReset = 0;
            bResetAvailable = false;
            if (arguments.Length > 3)
            {
                bResetAvailable = true;
                prevReset = (int)GetFirstVal(3, arguments, xBegin, false);
            }
            double first = arguments[0].CurrentDouble;
            if (DoubleEx.IsNaNOrInfinity(first))
                first = 0.0;
            // Throws when the aligned window cannot be set up.
            if (!InitializeParameters(first))
            {
                throw new Exception(Localizer.Format("ErrIntervalTooLarge", Info.Name));
            }

            nextX = xBegin;

            base.OnInitialize(xBegin, inserter, arguments);
        }

        /// <summary>
        /// Aligns the intervals, derives the ring geometry and clears all sums.
        /// </summary>
        protected bool InitializeParameters(double firstValue)
        {
            if (!InitializeInterval(inserterXBase))
                return false;
            ratio = (int)(interval / updateInterval);
            if (ratio >= 100000)
            {
                throw new Exception(Localizer.Format("ErrIntervalTooLarge", "MAvg"));
            }

            miniSum1 = new double[ratio];
            miniSum2 = new double[ratio];
            miniSum3 = new double[ratio];
            miniSum4 = new double[ratio];

            miniSumNextAddIndex = 0;
            samplesPerMini = (int)(updateInterval / inserterXBase);
            count = 0;
            sum1 = 0;
            sum2 = 0;
            sum3 = 0;
            sum4 = 0;
            stabilityCounter = 0;
            totalSum1 = 0;
            totalSum2 = 0;
            totalSum3 = 0;
            totalSum4 = 0;
            totalSamples = ratio * samplesPerMini;
            nbElementsUsed = 0;
            return true;
        }

        /// <summary>
        /// Works like the moving standard deviation's alignment. The window is also raised to at
        /// least RequiredSamples timebases, and made a whole multiple of updateInterval. For
        /// example, timebase 10, RequiredSamples 4, interval 25 and update 10 become interval 40
        /// with four one-step slots.
        /// </summary>
        protected bool InitializeInterval(int insertTimebase)
        {
            // make sure intervals are multiples of insertTimebase
            if (interval % insertTimebase != 0)
            {
                interval = interval / insertTimebase * insertTimebase;
            }
            if (updateInterval % insertTimebase != 0)
            {
                updateInterval = updateInterval / insertTimebase * insertTimebase;
            }

            // make sure intervals >= required size * insertTimebase > insertTimebase
            int req = RequiredSamples();
            interval = Math.Max(req * insertTimebase, interval);
            updateInterval = Math.Max(insertTimebase, updateInterval);

            // if intervals are same, we're good
            if (interval == updateInterval)
            {
                return true;
            }

            // make sure interval >= updateInterval
            if (updateInterval > interval)
            {
                interval = updateInterval;
            }

            // make sure interval is multiple of updateInterval
            if (updateInterval < interval && interval % updateInterval != 0)
            {
                // The +1 rounds the window up to the next multiple of updateInterval.
                long n = interval / updateInterval + 1;
                interval = updateInterval * n;
            }

            return true;
        }

        /// <summary>
        /// Handles mode changes, then in mode 0 flushes a completed step, and either accumulates
        /// the sample or calls Calc at nextX. The held result is appended on every call.
        /// </summary>
        protected override void OnSample()
        {
            double input = args[0].CurrentDouble;
            bool bIsNaN = DoubleEx.IsNaNOrInfinity(input);

            if (bResetAvailable)
            {
                int n = (int)args[3].CurrentDouble;
                if (n != prevReset)
                {
                    if (n == 0)// reset
                    {
                        // A reset re-reads both intervals from the current argument values and
                        // rebuilds the rings, discarding all sums.
                        interval = TimeSpanEx.FromSeconds(Math.Abs(args[1].CurrentDouble)).Ticks;
                        if (args.Length > 2)
                        {
                            updateInterval = TimeSpanEx.FromSeconds(Math.Abs(args[2].CurrentDouble)).Ticks;
                        }
                        else
                        {
                            updateInterval = inserterXBase;
                        }
                        InitializeParameters(inserterXBase);
                        // Coming from mode 1, nextX is this sample, so this sample already
                        // triggers Calc below, which yields 0 until the ring is full.
                        if (prevReset == 1)
                        {
                            nextX = args[0].CurrentX;
                            result = 0.0;
                        }
                        else
                        {
                            nextX = args[0].CurrentX + interval;
                        }
                    }
                    else if (n == 1)//result only = res 0
                    {
                        result = 0.0;
                    }
                    prevReset = n;
                }
            }

            if (prevReset == 0)
            {
                // A step is complete once it holds samplesPerMini samples. It is stored on the
                // next sample, before that sample is added.
                if (count > 0 && count % samplesPerMini == 0)
                {
                    // new miniSums
                    double old1 = miniSum1[miniSumNextAddIndex];
                    double old2 = miniSum2[miniSumNextAddIndex];
                    double old3 = miniSum3[miniSumNextAddIndex];
                    double old4 = miniSum4[miniSumNextAddIndex];
                    double s1 = sum1;
                    double s2 = sum2;
                    double s3 = sum3;
                    double s4 = sum4;

                    miniSum1[miniSumNextAddIndex] = s1;
                    miniSum2[miniSumNextAddIndex] = s2;
                    miniSum3[miniSumNextAddIndex] = s3;
                    miniSum4[miniSumNextAddIndex] = s4;
                    miniSumNextAddIndex = (miniSumNextAddIndex + 1) % ratio;
                    count = 0;
                    sum1 = 0;
                    sum2 = 0;
                    sum3 = 0;
                    sum4 = 0;
                    // nbElementsUsed counts filled slots and stops at ratio.
                    if (nbElementsUsed < ratio)
                        ++nbElementsUsed;

                    if (stabilityCounter < StabilityResetBoundary)
                    {
                        totalSum1 -= old1;
                        totalSum1 += s1;
                        totalSum2 -= old2;
                        totalSum2 += s2;
                        totalSum3 -= old3;
                        totalSum3 += s3;
                        totalSum4 -= old4;
                        totalSum4 += s4;
                    }
                    else
                    {
                        // The rebuild sums only filled slots; while filling, these are slots 0 to
                        // nbElementsUsed-1 because writing starts at slot 0.
                        totalSum1 = 0;
                        for (int i = 0; i < nbElementsUsed; ++i)
                        {
                            totalSum1 += miniSum1[i];
                        }
                        totalSum2 = 0;
                        for (int i = 0; i < nbElementsUsed; ++i)
                        {
                            totalSum2 += miniSum2[i];
                        }
                        totalSum3 = 0;
                        for (int i = 0; i < nbElementsUsed; ++i)
                        {
                            totalSum3 += miniSum3[i];
                        }
                        totalSum4 = 0;
                        for (int i = 0; i < nbElementsUsed; ++i)
                        {
                            totalSum4 += miniSum4[i];
                        }
                        stabilityCounter = 0;
                    }
                }

                // A NaN or infinite sample is replaced by the last finite input, so every step
                // keeps its sample count.
                double input2 = bIsNaN ? prevInput : input;

                double input2pow2 = input2 * input2;

                // Before nextX, the sample's powers join the current step; at or after nextX, Calc
                // runs and this sample starts new step sums.
                if (args[0].CurrentX < nextX)
                {
                    sum1 += input2;
                    sum2 += input2pow2;
                    sum3 += input2 * input2pow2;
                    sum4 += input2pow2 * input2pow2;
                    ++count;
                }
                else
                {
                    Calc();

                    sum1 = input2;
                    sum2 = input2pow2;
                    sum3 = input2 * input2pow2;
                    sum4 = input2pow2 * input2pow2;
                    count = 1;
                    nextX += updateInterval;
                }
            }

            if (!bIsNaN)
                prevInput = input;
            ins.Add(result);
            ++stabilityCounter;
        }

        /// <summary>
        /// The mean over the filled slots assumes each slot holds samplesPerMini samples; with a
        /// full ring it is totalSum1/totalSamples.
        /// </summary>
        protected double Avg()
        {
            if (nbElementsUsed == ratio)
                return totalSum1 / totalSamples;
            return totalSum1 / ((totalSamples * nbElementsUsed) / ratio);
        }

        /// <summary>
        /// Expands the sum of (x - avg)^k binomially from the power sums. Each m1 times a power of
        /// avg stands for N times one higher power, because avg is totalSum1/N with a full ring.
        /// For example, 1, 2, 3 give 6*2 + 14 - 2*2*6 = 2 for k 2.
        /// </summary>
        protected double Moment(int k, double avg)
        {
            // k == 0 => 1
            if (k == 0)
                return 1.0;
            if (k == 1) //2nd Term = 0
                return 0.0;
            double m1 = totalSum1;

            // k == 2
            if (k == 2)
                return m1 * avg + totalSum2 - 2 * avg * totalSum1;

            double avg2 = avg * avg;
            //k == 3
            if (k == 3)
                return totalSum3 - 3 * totalSum2 * avg + 3 * totalSum1 * avg2 - m1 * avg2;

            // k == 4
            if (k == 4)
                return totalSum4 - 4 * totalSum3 * avg + 6 * totalSum2 * avg2 - 4 * totalSum1 * avg2 * avg + avg2 * avg * m1;

            //error
            return 0.0;
        }
    }

    /// <summary>
    /// Sliding-window sample excess kurtosis using the same formula as the windowed version. N is
    /// totalSamples, and the result is 0 until the ring holds a full window.
    /// </summary>
    class MKurtosis : AdvancedStatisticsInTimeFunction2
    {
        public MKurtosis(FunctionInfo info) : base(info) { }

        protected override void Calc()
        {
            if (nbElementsUsed != ratio)
            {
                result = 0;
                return;

            }
            double avg = Avg();
            double moment4 = Moment(4, avg);
            double moment2 = Moment(2, avg);
            double n = totalSamples;

            // Power-sum expansion leaves small nonzero values for near-constant input. Zeroing
            // them yields 0 instead of a ratio of rounding noise.
            if(Math.Abs(moment4) < 1E-9)//filter for division by rounding error
                moment4 = 0;
            if(Math.Abs(moment2) < 1E-9)
                moment2 = 0;

            if(moment2 == 0)
            {
                result = 0;
                return;
            }

            double x = n * moment4 / (moment2* moment2) - 3.0;

            result = ((n - 1.0) * ((n + 1) * x + 6.0) / ((n - 2) * (n - 3)));
        }
        protected override int RequiredSamples()
        {
            return KurtosisInTimeFunction.ReqSamples;
        }
    }

    /// <summary>
    /// Sliding-window adjusted sample skewness with the same formula as the windowed version, using
    /// totalSamples as N and giving 0 until the ring is full.
    /// </summary>
    class MSkewness : AdvancedStatisticsInTimeFunction2
    {
        public MSkewness(FunctionInfo info) : base(info) { }

        protected override void Calc()
        {
            if (nbElementsUsed != ratio)
            {
                result = 0;
                return;
            }
            double avg = Avg();
            double moment3 = Moment(3, avg);
            double moment2 = Moment(2, avg);

            // Moments below the threshold are treated as 0, so a near-constant input gives 0
            // rather than noise divided by noise.
            if (Math.Abs(moment3) < 1E-9)//filter for division by rounding error
                moment3 = 0;
            if (Math.Abs(moment2) < 1E-9)
                moment2 = 0;

            double n = totalSamples;

            if(moment2 == 0)
            {
                result = 0;
                return;
            }

                result = n * Math.Sqrt((double)n - 1.0) * moment3 / (Math.Pow(moment2, 1.5) * (n - 2.0));
        }
        protected override int RequiredSamples()
        {
            return SkewnessInTimeFunction.ReqSamples;
        }
    }
}
