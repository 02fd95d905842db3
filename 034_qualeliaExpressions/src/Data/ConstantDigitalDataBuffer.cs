/*
 * Supplies a digital channel that yields one fixed boolean at every x, read as 1 or 0 when taken
 * as a double. It has no end and accepts no writes, and one iterator created with the buffer
 * serves every reader, carrying only a position.
 */
namespace qualelia.Expressions.Data
{
    public class ConstantDigitalDataBuffer : IChannelData
    {

        int timebase;
        bool constant;
        /// <summary>
        /// Shared by all CreateIterator calls, so moving it for one reader moves it for all.
        /// </summary>
        ConstantDigitalIterator iterator;

        public ConstantDigitalDataBuffer(bool cte)
        {
            // Starting interval until xBase is set; Next advances by the current xBase.
            timebase = 1000000000;
            constant = cte;
            iterator = new ConstantDigitalIterator(this);
        }


        #region IChannelData Members

        public string Id
        {
            get
            {
                // bool.ToString gives "True" or "False", and that string is the Id.
                return constant.ToString();
            }
            set
            {
                // Writes to Id are ignored.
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
            get { return true; }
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
            // The constant cannot be written, so no inserter is returned.
            return null;
        }

        #endregion

        internal class ConstantDigitalIterator : IChannelDataIterator, IConstantChannelDataIterator
        {
            ConstantDigitalDataBuffer buffer;
            long currentX;
            public ConstantDigitalIterator(ConstantDigitalDataBuffer buffer)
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
                // true reads as 1 and false as 0, which the 0.5 threshold of analog iterators maps
                // back to the same boolean.
                get { return buffer.constant ? 1 : 0; }
            }

            public bool CurrentBool
            {
                get { return buffer.constant; }
            }

            public void GotoX(long x)
            {
                currentX = x;
            }

            public void NextX(long x)
            {
                currentX = x;
            }

            public void Next()
            {
                // Adds xBase to the position without any bound.
                currentX += xBase;
            }

            public bool IsEob()
            {
                // Always false: the constant lasts forever, so only the caller's range can end a
                // loop over it.
                return false;
            }


            #endregion
            #region IChannelDataIterator Members

            public DataType NativeDataType
            {
                get { return DataType.Bool; }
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
