/*
 * Range iterators that walk a shared time-, length- or text-indexed iterator from a range's begin
 * and report the current position and value. The time and length iterators add a virtual point.
 * NextPoint captures the current value, steps with NextY and sets xVirtual, and the Current
 * properties then report the captured value at xVirtual until the next Next or NextPoint clears
 * it. The analog variants place that point from the span NextY reports, and the digital variants
 * place it at the new position. Because the wrapped iterator is shared with the channel objects,
 * other reads move these iterators too.
 */
using qualelia.HD.Client.Interfaces;
using qualelia.Client.Data;


namespace qualelia.View.GraphMan
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    #region Time Iterators

    abstract class HdTimeIterator: IChannelDataIteratorMinMax
    {
        protected IHdTimeIterator it;
        protected long xVirtual;
        /// <summary>
        /// xVirtual below zero means no virtual point is pending; otherwise yVirtual holds the
        /// value cloned before the last NextY.
        /// </summary>
        protected IHdChannelValue yVirtual;
     
        protected HdTimeIterator(IHdTimeIterator hdIterator, TimeRange reqRange)
        {
            this.it = hdIterator;

            // The end bound is found first: the iterator moves to reqRange.End and one NextY step
            // on, and that X becomes xStop. Only then is the iterator rewound to reqRange.Begin,
            // since both steps use the same iterator.
            it.GotoX(reqRange.End);
            it.NextY();
            this.xStop = it.X;

            this.xVirtual = -1;
            it.GotoX(reqRange.Begin);
        }

        
        #region IChannelDataIterator Members

        public long Timebase => it.Timebase;
        public long CurrentX => xVirtual < 0 ? it.X : xVirtual;
        public bool CurrentBool => xVirtual < 0 ? it.Y.BoolValue : yVirtual.BoolValue;
        public float CurrentValue => xVirtual < 0 ? it.Y.FloatValue : yVirtual.FloatValue;
        public float CurrentFloat => xVirtual < 0 ? it.Y.FloatValue : yVirtual.FloatValue;
        public double CurrentDouble => xVirtual < 0 ? it.Y.DoubleValue : yVirtual.DoubleValue;
        public long CurrentLong => xVirtual < 0 ? it.Y.LongValue : yVirtual.LongValue;

        public void GetMinMax(TimeRange t, out double min, out double max)
        {
            it.GetValueRange(t.Begin, t.End, out min, out max);     
        }

        public void GotoX(long x)
        {
            xVirtual = -1;
            it.GotoX(x);
        }

        public void NextX(long x)
        {
            xVirtual = -1;
            try
            {
                // Any exception from AdvanceX falls back to a GotoX to the same x. Either way, a
                // pending virtual point is dropped.
                it.AdvanceX(x);
            }
            catch
            {
                it.GotoX(x);
            }
        }

        public void Next()
        {
            // A pending virtual point is consumed first, so one Next after NextPoint exposes the
            // real sample without moving the iterator.
            if (xVirtual >= 0)
            {
                xVirtual = -1;
                return;
            }
            it.Next();
        }

        public bool IsEob()
        {
            // Passing xStop ends iteration even while a virtual point is pending. The wrapped
            // iterator's own end counts only once no virtual point is left.
            return (it.X > xStop || (it.IsEob() && xVirtual < 0));
        }

        public abstract void NextPoint();
        

        #endregion

        private long xStop;
    }



    class HdTimeAnalogIterator: HdTimeIterator
    {
        public HdTimeAnalogIterator(IHdTimeIterator hdIterator, TimeRange reqRange) : base(hdIterator, reqRange) 
        {
        }


        public override void NextPoint()
        {
            if (xVirtual >= 0)
            {
                xVirtual = -1;
                return;
            }
            this.yVirtual = it.Y.Clone();
            // Example: if NextY lands on X=500 and returns 200, the virtual point sits at 300 with
            // the old value. A negative span leaves no virtual point.
            long span = it.NextY(); //Next function returns actual distance traveled (time)
            if (span >= 0)
                xVirtual = it.X - span;
        }

    }

    class HdTimeDigitalIterator: HdTimeIterator
    {
        public HdTimeDigitalIterator(IHdTimeIterator hdIterator, TimeRange reqRange) : base(hdIterator, reqRange) 
        {
        }

        public override void NextPoint()
        {
            if (xVirtual >= 0)
            {
                xVirtual = -1;
                return;
            }
            this.yVirtual = it.Y.Clone();
            it.NextY();
            // The old value is reported at the new X, so the next Next or NextPoint shows the new
            // value at the same X, forming a vertical step.
            xVirtual = it.X;
        }
    }


    abstract class HdLengthIterator: IChannelDataIteratorMinMax
    {
        protected IHdLengthIterator it; 
        protected long xVirtual;
        protected long lVirtual;
        protected IHdChannelValue yVirtual;
     
        protected HdLengthIterator(IHdLengthIterator hdIterator, TimeRange reqRange)
        {
            this.it = hdIterator;

            it.GotoX(reqRange.End);
            long valueStart;
            long valueStop;

            // Uses the same bound search as the time iterator, but NextY here returns two spans
            // through out parameters, and they are not used.
            it.NextY(out valueStart, out valueStop);
            this.xStop = it.X;
            
            xVirtual = -1;
            it.GotoX(reqRange.Begin);
        }

        
        #region IChannelDataIteratorMinMax Members

        public long Timebase => it.Timebase;
        public long Lengthbase => it.Lengthbase;
        public long CurrentX => xVirtual < 0 ? it.X : xVirtual;
        /// <summary>
        /// CurrentLong reports the length coordinate L, not the value; the value as a long is
        /// CurrentInt64.
        /// </summary>
        public long CurrentLong => xVirtual < 0 ? it.L : lVirtual;
        public bool CurrentBool => xVirtual < 0 ? it.Y.BoolValue : yVirtual.BoolValue;
        public float CurrentValue => xVirtual < 0 ? it.Y.FloatValue : yVirtual.FloatValue;
        public float CurrentFloat => xVirtual < 0 ? it.Y.FloatValue : yVirtual.FloatValue;
        public double CurrentDouble => xVirtual < 0 ? it.Y.DoubleValue : yVirtual.DoubleValue;
        public long CurrentInt64 => xVirtual < 0 ? it.Y.LongValue : yVirtual.LongValue;

        public void GetMinMax(TimeRange t, out double min, out double max)
        {
            it.GetValueRangeX(t.Begin, t.End, out min, out max);     
        }

        public void GotoX(long x)
        {
            xVirtual = -1;
            it.GotoX(x);
        }

        public void NextX(long x)
        {
            xVirtual = -1;
            try
            {
                it.AdvanceX(x);
            }
            catch
            {
                it.GotoX(x);
            }
        }

        public void Next()
        {
            if (xVirtual >= 0)
            {
                xVirtual = -1;
                return;
            }
            it.Next();
        }

        public bool IsEob()
        {
            // Unlike the time iterator, a pending virtual point always holds off end-of-data, so
            // the last virtual point is still reported.
            return (xVirtual < 0 && ( it.X > xStop || it.IsEob()));
        }

        public abstract void NextPoint();
        


        #endregion

        private long xStop;
     }



    class HdLengthAnalogIterator: HdLengthIterator
    {
        public HdLengthAnalogIterator(IHdLengthIterator hdIterator, TimeRange reqRange) : base(hdIterator, reqRange) 
        {
        }


        public override void NextPoint()
        {
            if (xVirtual >= 0)
            {
                xVirtual = -1;
                return;
            }
            this.yVirtual = it.Y.Clone();
            long lengthSpan;
            long xSpan;
            it.NextY(out xSpan, out lengthSpan); 

            // Each span is applied on its own. A negative xSpan leaves no virtual point, and a
            // negative lengthSpan leaves lVirtual unchanged.
            if (lengthSpan >= 0)
                lVirtual = it.L - lengthSpan;
            if (xSpan >= 0)
                xVirtual = it.X - xSpan; 

        }

    }

    class HdLengthDigitalIterator : HdLengthIterator
    {
        public HdLengthDigitalIterator(IHdLengthIterator hdIterator, TimeRange reqRange): base(hdIterator, reqRange) 
        {}
        
        public override void NextPoint()
        {
            if (xVirtual >= 0)
            {
                xVirtual = -1;
                return;
            }

            this.yVirtual = it.Y.Clone();

            long xSpan, lSpan;
            it.NextY(out xSpan, out lSpan);
            // Both coordinates of the virtual point are the new position, so the old value shows
            // as a step at the new X and L.
            xVirtual = it.X;
            lVirtual = it.L;
        }
    }


    class HdTextIterator : ITextChannelDataIterator
    {
        private IHdIterator it;
        private TimeRange range;

        public HdTextIterator(IHdIterator it, TimeRange range)
        {
            this.it = it;
            this.range = range;

            // The text iterator starts at range.Begin, and its end-of-data comes only from the
            // wrapped iterator.
            it.GotoX(range.Begin);
        }

        public long CurrentX
        {
            get { return it.X; }
        }

        public string CurrentValue
        {
            get { return it.Y.StringValue; }
        }


        public void GotoX(long x)
        {
            it.GotoX(x);
        }

        public void Next()
        {
           it.Next();
        }


        public bool IsEob()
        {
            return it.IsEob();
        }
    }

    #endregion
}
