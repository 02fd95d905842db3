/*
 * Turns a numeric signal into a boolean trigger, adding one bool through ins per OnSample call.
 * Each function fires on a different condition: crossing a level in a chosen direction, staying
 * past a level, staying within epsilon of a value, or changing by at least a given amount within a
 * time window. Parameters are read once at initialization with GetFirstVal. A deadtime in seconds
 * becomes a sample count by converting it to ticks with TimeSpanEx and dividing by the inserter's
 * xBase, truncated, and a trigger fires only after that many further qualifying samples.
 */
using qualelia.Utility;
using System;

namespace qualelia.Expressions.Functions
{
    // fn trigedge(x: float, level: float = 0.5, type: float = -1, deadtime: float = 0) -> bool;
    class TriggerEdgeFunction : ExpressionFunction
    {
        double level;
        double edgeType;
        int deadNrSamples;
        int nrSamples;
        bool bArmed;
        bool bCheckRising;
        bool bStartCounting;

        public TriggerEdgeFunction(FunctionInfo info) : base(info)
        { }

        protected override void OnInitialize(long xBegin, Data.IChannelDataInserter inserter, Data.IChannelDataIterator[] arguments)
        {
            // A digital input always uses level 0.5, and the level argument is then ignored.
            level = arguments[0].NativeDataType == DataType.Digital ? 0.5 : GetFirstVal(1, arguments, xBegin);
            edgeType = GetFirstVal(2, arguments, xBegin);
            double deadtime = GetFirstVal(3, arguments, xBegin);
            // A negative deadtime is rejected as an error on argument 3.
            if (deadtime < 0) throw new ExpressionArgumentException(Info.type, 3);
            deadNrSamples = (int)(TimeSpanEx.FromSeconds(deadtime).Ticks / inserter.xBase);
            nrSamples = 0;
            // The trigger starts disarmed: a sample before the level (below it for a rising edge)
            // must arm it first, so a signal already past the level at the start does not fire.
            bArmed = false;
            bStartCounting = false;
            // A type below 0 watches falling edges and above 0 rising ones; 0 watches both,
            // starting with rising when the first value lies below the level and flipping
            // direction after each edge.
            if (edgeType < 0)
                bCheckRising = false;
            else if (edgeType > 0)
                bCheckRising = true;
            else
            {
                // check the first value to see if we should be rising or falling
                arguments[0].GotoX(xBegin);
                bCheckRising = arguments[0].CurrentDouble < level;
            }
            base.OnInitialize(xBegin, inserter, arguments);
        }

        protected override void OnSample()
        {
            double val = args[0].CurrentDouble;
            if (double.IsNaN(val))
            {
                this.ins.Add(false);
                return;
            }

            // delta is positive once the signal has passed the level in the watched direction,
            // whichever direction that is.
            double delta = bCheckRising ? val - level : level - val;
            if(bStartCounting)
            {
                if (delta  > 0)
                {
                    // With deadNrSamples 2, a rising edge, level 0.5 and samples 0, 1, 1, 1: the 0
                    // arms, the first 1 starts the count, the second reaches 1, and the third
                    // reaches 2 and outputs true, after which the trigger must be armed again.
                    if (++nrSamples >= deadNrSamples)
                    // sufficient number of samples above level, signal trigged 
                    {
                        this.ins.Add(true);
                        nrSamples = 0;
                        bStartCounting = false;
                        bArmed = false;
                        if (edgeType == 0)  
                            bCheckRising = !bCheckRising;  // next edge will be calculated with the opposite value
                        return;
                    }
                }
                else if (delta == 0)
                {
                    // A sample exactly at the level holds the count back: -1 becomes 0 on the next
                    // positive sample.
                    nrSamples = -1;
                }
                else
                {
                    // Falling back before the level cancels the count and re-arms; in both-edges
                    // mode the direction flips and counting continues against the new direction.
                    bArmed = true;
                    bStartCounting = false;
                    nrSamples = 0;
                    if (edgeType == 0)
                    {
                        bCheckRising = !bCheckRising;  // next edge will be calculated with the opposite value
                        bStartCounting = true;         // change back to start counting on the next edge  
                    }
                }                
            }
            else if (bArmed)  // waiting for edge
            {
                if (delta > 0)
                {
                    // Without deadtime the crossing sample itself outputs true.
                    if (deadNrSamples == 0)
                    {
                        this.ins.Add(true);
                        // no deadtime: trigger right away and start checking for next edge
                        bArmed = false;
                        if (edgeType == 0)
                        {
                            bCheckRising = !bCheckRising;  // next edge will be calculated with the opposite value
                            bArmed = true;                 // continue checking for next edge
                        }
                        return;
                    }
                    nrSamples = 0;              // start counting how many samples the signal stays above level
                    bStartCounting = true;
                }
            }
            else
            {
                if (delta < 0)
                    bArmed = true;   // arm the trigger
            }

            this.ins.Add(false);
        }
    }

    // fn triglevel(x: float, level: float = 0.5, above: bool = true, deadtime: float = 0) -> bool;
    class TriggerLevelFunction : ExpressionFunction
    {
        double level;
        int deadNrSamples;
        int nrSamples;
        bool bCheckAbove;

        public TriggerLevelFunction(FunctionInfo info) : base(info)
        { }

        protected override void OnInitialize(long xBegin, Data.IChannelDataInserter inserter, Data.IChannelDataIterator[] arguments)
        {
            level = arguments[0].NativeDataType == DataType.Digital ? 0.5 : GetFirstVal(1, arguments, xBegin);
            // Checks above only when the argument equals exactly 1; any other value checks below.
            bCheckAbove = GetFirstVal(2, arguments, xBegin) == 1;
            double deadtime = GetFirstVal(3, arguments, xBegin);
            if (deadtime < 0) throw new ExpressionArgumentException(Info.type, 3);
            deadNrSamples = (int)(TimeSpanEx.FromSeconds(deadtime).Ticks / inserter.xBase);
            nrSamples = 0;
            base.OnInitialize(xBegin, inserter, arguments);
        }

        protected override void OnSample()
        {
            double val = args[0].CurrentDouble;
            if (double.IsNaN(val))
            {
                this.ins.Add(false);
                return;
            }

            double delta = bCheckAbove ? val - level : level - val;
            // A value equal to the level counts as not passed and resets the count.
            if (delta > 0) // the value has passed the level
            {
                // Post-increment: with deadNrSamples 0 the first sample past the level is true,
                // and with 2 the third consecutive one is. Clamping to deadNrSamples keeps later
                // samples true without the counter growing.
                if (nrSamples++ >= deadNrSamples)
                {
                    this.ins.Add(true);
                    nrSamples = deadNrSamples;
                    return; // don't include false-statement ... nrsamples never wraps around
                }
            }
            else
            {
                nrSamples = 0;
            }
            this.ins.Add(false);
        }
    }
    // fn trigconst(x: float, value: float, epsilon: float = 0.0001, deadtime: float = 0) -> bool;
    class TriggerConstantFunction : ExpressionFunction
    {
        double level;
        int deadNrSamples;
        int nrSamples;
        double epsilon;

        public TriggerConstantFunction(FunctionInfo info) : base(info)
        { }

        protected override void OnInitialize(long xBegin, Data.IChannelDataInserter inserter, Data.IChannelDataIterator[] arguments)
        {
            level = GetFirstVal(1, arguments, xBegin);
            epsilon = GetFirstVal(2, arguments, xBegin);
            double deadtime = GetFirstVal(3, arguments, xBegin);
            if (deadtime < 0) throw new ExpressionArgumentException(Info.type, 3);
            deadNrSamples = (int)(TimeSpanEx.FromSeconds(deadtime).Ticks / inserter.xBase);

            nrSamples = 0;
            base.OnInitialize(xBegin, inserter, arguments);
        }

        protected override void OnSample()
        {
            double val = args[0].CurrentDouble;
            if (double.IsNaN(val))
            {
                this.ins.Add(false);
                return;
            }

            // Within epsilon of the target, inclusive; a negative epsilon never matches.
            if (Math.Abs(val - level) <= epsilon)
            {
                if (nrSamples++ >= deadNrSamples) // value within epsilon for deadtime seconds
                {
                    nrSamples = deadNrSamples;    // don't allow to overflow if signal remains constant
                                                  // when deadTime = 0, this allows to see which sample is the first to be a constant
                    this.ins.Add(true);
                    return;
                }
            }
            else
            {
                nrSamples = 0;
            }
            this.ins.Add(false);
        }
    }

    // fn trigchangerate(x: float, deltaY: float, deltaT: float, deadtime: float = 0) -> bool;
    class TriggerChangeRateFunction : ExpressionFunction
    {
        int index;
        double[] buffer;
        double deltaYLimit;
        int nrSamples;
        int deadNrSamples;

        public TriggerChangeRateFunction(FunctionInfo info) : base(info)
        { }

        protected override void OnInitialize(long xBegin, Data.IChannelDataInserter inserter, Data.IChannelDataIterator[] arguments)
        {
            deltaYLimit = GetFirstVal(1, arguments, xBegin);

            // Window length is deltaT converted to ticks and divided by xBase; it must come to 1
            // through 1000000 samples, otherwise argument 2 is rejected.
            int size = (int)(TimeSpanEx.FromSeconds(GetFirstVal(2, arguments, xBegin)).Ticks / inserter.xBase);
            if (size < 1 || size > 1000000) throw new ExpressionArgumentException(Info.type, 2);
            double deadTime = GetFirstVal(3, arguments, xBegin);
            if (deadTime < 0) throw new ExpressionArgumentException(Info.type, 3);
            deadNrSamples = (int)(TimeSpanEx.FromSeconds(deadTime).Ticks / inserter.xBase);

            buffer = new double[size];
            index = 0;
            // The window is filled with the value at xBegin, so early samples are compared against
            // the starting value instead of missing history.
            arguments[0].GotoX(xBegin);
            double val = arguments[0].CurrentDouble;
            for (int i = 0; i < buffer.Length; ++i)
                buffer[i] = val;
            base.OnInitialize(xBegin, inserter, arguments);
        }

        protected override void OnSample()
        {
            // index points at the oldest stored value, so deltaY is the change over the last
            // window length of samples.
            double deltaY = args[0].CurrentDouble - buffer[index];
            // Fires when the change reaches the limit's size with the same sign: a limit of 2
            // needs a rise of at least 2, -2 needs a fall of at least 2, and 0 accepts any change,
            // including none.
            if (Math.Abs(deltaY) >= Math.Abs(deltaYLimit) && deltaY * deltaYLimit >= 0)
            {
                if (nrSamples++ >= deadNrSamples) // change rate exceeded for deadtime seconds
                {
                    nrSamples = deadNrSamples;
                    ins.Add(true);
                }
                else
                {
                    ins.Add(false);
                }
            }
            else
            {
                nrSamples = 0;
                ins.Add(false);
            }
            // Storing after the check and then advancing makes this value the one compared after
            // buffer.Length more samples.
            buffer[index] = args[0].CurrentDouble;
            index = (index + 1) % buffer.Length;
        }
    }
}
