/*
 * Supplies a text channel holding one fixed string for all time, with no end and no writer. Its
 * single shared iterator tracks a position and the x where the text is taken to start, which the
 * first GotoX to a nonzero x fixes; numeric reads give NaN and false.
 */
namespace qualelia.Expressions.Data
{
    public class ConstantTextDataBuffer : IChannelData
    {

        int timebase;
        string text;
        /// <summary>
        /// One instance for all readers, so its position and start x are shared.
        /// </summary>
        ConstantTextIterator iterator;

        public ConstantTextDataBuffer(string cte)
        {
            timebase = 1000000000;
            text = cte;
            iterator = new ConstantTextIterator(this);
        }


        #region IChannelData Members

        public string Id
        {
            get
            {
                // The Id is the text itself.
                return text.ToString();
            }
            set
            {
                // Assignments are dropped.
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
            get { return true; }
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

        internal class ConstantTextIterator : ITextChannelDataIterator, IChannelDataIterator, IConstantChannelDataIterator
        {
            ConstantTextDataBuffer buffer;
            long currentX;
            long currentStringX;
            public ConstantTextIterator(ConstantTextDataBuffer buffer)
            {
                this.buffer = buffer;
                currentX = 0;
                currentStringX = 0;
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
                // Text has no numeric value here, so NaN is returned; CurrentBool likewise gives
                // false.
                get { return double.NaN; }
            }

            public bool CurrentBool
            {
                get { return false; }
            }

            public string CurrentString
            {
                get { return buffer.text; }
            }

            public long CurrentStringX
            {
                get { return currentStringX; }
            }

            /// <summary>
            /// There is never a following text, so the next change lies at long.MaxValue.
            /// </summary>
            public long NextStringX
            {
                get { return long.MaxValue; }
            }

            public void GotoX(long x)
            {
                currentX = x;
                // Only the first GotoX to a nonzero x sets the start: GotoX(500) then GotoX(900)
                // leaves CurrentStringX at 500, while GotoX(0) leaves it at 0 and lets a later
                // call set it.
                if (currentStringX == 0)
                    currentStringX = x;
            }

            public void NextX(long x)
            {
                // Unlike GotoX, this never touches the start x.
                currentX = x;
            }

            public void Next()
            {
                currentX += xBase;
            }

            public bool IsEob()
            {
                // The constant never runs out, so this is always false.
                return false;
            }


            #endregion
            #region IChannelDataIterator Members

            public DataType NativeDataType
            {
                get { return DataType.Text; }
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
