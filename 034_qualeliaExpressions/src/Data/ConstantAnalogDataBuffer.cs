/*
 * Supplies a channel that returns one fixed double at every x, with no end and no way to write.
 * Its single iterator, created together with the buffer, only tracks a position; reads ignore that
 * position and always return the constant.
 */
namespace qualelia.Expressions.Data
{
    public class ConstantAnalogDataBuffer : IChannelData
    {

        int timebase;
        double constant;
        /// <summary>
        /// The one iterator handed out by every CreateIterator call, so all readers share its
        /// position.
        /// </summary>
        ConstantAnalogIterator iterator;

        public ConstantAnalogDataBuffer(double cte)
        {
            // Default interval, kept until xBase is assigned; Next steps by whatever value xBase
            // holds at that moment.
            timebase = 1000000000;
            constant = cte;
            iterator = new ConstantAnalogIterator(this);
        }


        #region IChannelData Members

        public string Id
        {
            get
            {
                // The Id is the constant's text from double.ToString, which follows the current
                // culture.
                return constant.ToString();
            }
            set
            {
                // Assignments are discarded, so the Id always follows the constant.
                return;
            }
        }

        public int xBase
        {
            get
            {
                return timebase;
            }
            set
            {
                timebase = value;
            }
        }

        public bool Digital
        {
            get { return false; }
        }
        public bool IsText
        {
            get { return false; }
        }
        public TimeRange AvailableTime
        {
            get
            {
                return new TimeRange(0, long.MaxValue);
            }
        }

        public IChannelDataIterator CreateIterator(TimeRange range)
        {
            return iterator;
        }

        public IChannelDataInserter CreateInserter()
        {
            return null;
        }

        #endregion

        internal class ConstantAnalogIterator : IChannelDataIterator, IConstantChannelDataIterator
        {
            ConstantAnalogDataBuffer buffer;
            long currentX;
            public ConstantAnalogIterator(ConstantAnalogDataBuffer buffer)
            {
                this.buffer = buffer;
                currentX = 0;
            }
            #region IChannelDataIterator Members

            public int xBase
            {
                get { return buffer.xBase; }
            }

            public long CurrentX
            {
                get { return currentX; }
            }

            public double CurrentDouble
            {
                get { return buffer.constant; }
            }

            public bool CurrentBool
            {
                // Same 0.5 threshold as the analog buffer iterator: 0.5 gives true, 0.49 gives
                // false.
                get { return buffer.constant >= 0.5; }
            }

            public void GotoX(long x)
            {
                currentX = x;
            }

            public void NextX(long x)
            {
                // Jumps straight to x; there is no index to step, unlike the buffer-backed
                // iterators.
                currentX = x;
            }

            public void Next()
            {
                currentX += xBase;
            }

            public bool IsEob()
            {
                // Never reports an end, so a loop that waits on IsEob alone does not stop.
                return false;
            }


            #endregion
            #region IChannelDataIterator Members

            public DataType NativeDataType
            {
                get { return DataType.Real; }
            }

            #endregion
            #region IConstantChannelDataIterator Members

            public bool IsConstant
            {
                get { return true; }
            }

            #endregion
        }
    }
}
