using System;

namespace qualelia.Expressions.Data
{
    /// <summary>
    /// Digital data buffer implementation. This class can store a progression of boolean variables.
    /// </summary>
    public class DigitalDataBuffer : DataBuffer, IChannelDataInserter
    {
        /// <summary>
        /// Same layout as AnalogDataBuffer with bool slots; only the first actLength items count.
        /// </summary>
        protected bool[] buffer;
        protected int actLength;

        /// <summary>
        /// Constructs a new digital buffer with the given ID and x interval.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="xBase"></param>
        public DigitalDataBuffer(string id, int xBase)
            : base(id, xBase)
        {
            buffer = new bool[0];
            actLength = 0;
        }

        /// <summary>
        /// Initializes the buffer for the given timerange.
        /// </summary>
        /// <param name="range"></param>
        public override void Initialize(TimeRange range)
        {
            // Rounds up for a partial last step; e.g. 10 ticks with xBase 4 gives 3 samples.
            int length = (int)(range.Range.Ticks / _xBase);
            if((range.Range.Ticks % _xBase) != 0 )
                ++length; // needed for possible last fractional x
            // resize buffer if needed
            if (length > buffer.Length || length < buffer.Length / 2)
                buffer = new bool[(int)(length*1.2)];
            actLength = length;
            // The base reset must come after sizing, as in the analog buffer.
            base.Initialize(range);
        }

		/// <summary>
		/// Returns true   (Digital data buffers store digital data)
		/// </summary>
        public override bool Digital { get { return true; } }
        public override bool IsText { get { return false; } }

        /// <summary>
        /// Creates an iterator that can be used to read the data in the given time range.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public override IChannelDataIterator CreateIterator(TimeRange range)
        {
            // Each call gets its own independent iterator.
            return new DigitalIterator(this);
        }
        /// <summary>
        /// Creates an inserter used to write data into the buffer.
        /// </summary>
        /// <returns></returns>
        public override IChannelDataInserter CreateInserter()
        {
			return this;
        }

        // for diagnose in editor
        public override double DiagValue
        {
            get
            {
                // Slot 0 as 1.0 or 0.0; NaN only when no storage has been allocated yet.
                return buffer.Length > 0 ? buffer[0] ? 1.0 : 0.0 : double.NaN;
            }
        }

        public long NextX
        {
            get
            {
                return xOffset + (long)nextIndex * _xBase;
            }
        }



        /// <summary>
        /// Writes the value into the buffer at the next x time.
        /// </summary>
        /// <param name="val"></param>
        public void Add(double val)
        {
            // Past the range length the write throws instead of growing.
            if (nextIndex >= actLength)
                throw new ArgumentOutOfRangeException("nextIndex", "Buffer overrun!");
            
            // A double becomes true at 0.5 or above, the same threshold iterators use for
            // CurrentBool.
            buffer[nextIndex++] = val >= 0.5;
        }

        /// <summary>
        /// Writes the value into the buffer x times starting at the next x time.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="nbTimes"></param>
        public void Add(double val, int nbTimes)
        {
            // Checks the last index to be written before writing any of them.
            if (nextIndex + nbTimes -1 >= actLength)
                throw new ArgumentOutOfRangeException("nextIndex", "Buffer overrun with multiple values!");

            bool bval = val >= 0.5;
            int upperBoundary = nextIndex + nbTimes;
            while (nextIndex < upperBoundary)
                buffer[nextIndex++] = bval;
        }

        /// <summary>
        /// Writes the value into the buffer at the next x time.
        /// </summary>
        /// <param name="val"></param>
        public void Add(bool val)
        {
            if (nextIndex >= actLength)
                throw new ArgumentOutOfRangeException("nextIndex", "Buffer overrun!");

            buffer[nextIndex++] = val;
        }
        
        /// <summary>
        /// Writes the value into the buffer x times starting at the next x time.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="nbTimes"></param>
        public void Add(bool val, int nbTimes)
        {
            if (nextIndex + nbTimes - 1 >= actLength)
                throw new ArgumentOutOfRangeException("nextIndex", "Buffer overrun!");

            int upperBoundary = nextIndex + nbTimes;
            while (nextIndex < upperBoundary)
                buffer[nextIndex++] = val;
        }

        /// <summary>
        /// Text is dropped and the write position does not move.
        /// </summary>
        public void Add(string value, long x = -1)
        {
			// nothing
        }

        /// <summary>
        /// Iterator class used to iterate over the data in a DigitalDataBuffer.
        /// </summary>
        internal class DigitalIterator : IChannelDataIterator
        {
            private DigitalDataBuffer buffer;
            private int currentIndex;

            public DigitalIterator(DigitalDataBuffer buffer)
            {
                this.buffer = buffer;
                currentIndex = 0;
            }

            #region IChannelDataIterator Members

            /// <summary>
            /// Gets the x interval of the buffer in ticks.
            /// </summary>
            public int xBase { get { return buffer.xBase; } }
            /// <summary>
            /// Gets the current x.
            /// </summary>
            public long CurrentX { get { return buffer.xOffset + (long)currentIndex * buffer.xBase; } }
            /// <summary>
            /// Gets the double value at the current x time.
            /// </summary>
            public double CurrentDouble { get { return buffer.buffer[currentIndex] ? 1.0f : 0.0f; } }
            /// <summary>
            /// Gets the boolean value at the current x time.
            /// </summary>
            public bool CurrentBool { get { return buffer.buffer[currentIndex]; } }


            /// <summary>
            /// Moves the iterator to the given x time.
            /// </summary>
            /// <param name="x"></param>
            public void GotoX(long x)
            {
                // Floors to the earlier sample and clamps negatives to 0; the end is not clamped.
                currentIndex = (int)((x - buffer.xOffset) / xBase);
                if (currentIndex < 0)
                    currentIndex = 0;
            }
            /// <summary>
            /// Moves the iterator to the next x time in the buffer.
            /// </summary>
            /// <param name="x"></param>
            public void NextX(long x)
            {                
                // Steps one sample when x is exactly the next one, otherwise recomputes.
                if (CurrentX + xBase == x)
                    ++currentIndex;
                else
                    GotoX(x);
            }
            /// <summary>
            /// Moves the iterator to the next x time in the buffer.
            /// </summary>
            public void Next()
            {
                ++currentIndex;
            }
            /// <summary>
            /// Returns true if the iterator has gone beyond the end of the buffer.
            /// </summary>
            /// <returns></returns>
            public bool IsEob()
            {
                // End is the run length, not the count written.
                return currentIndex >= buffer.actLength;
            }
            #endregion
            #region IChannelDataIterator Members

            /// <summary>
            /// Gets the type of the buffered data (Bool)
            /// </summary>
            public DataType NativeDataType
            {
                get { return DataType.Bool; }
            }

            #endregion
        }
    }
}
