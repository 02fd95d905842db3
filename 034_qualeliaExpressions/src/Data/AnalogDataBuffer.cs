using System;

namespace qualelia.Expressions.Data
{
    /// <summary>
    /// Analog data buffer implementation. This class can store a progression of double variables.
    /// </summary>
    public class AnalogDataBuffer : DataBuffer, IChannelDataInserter
    {
        /// <summary>
        /// Storage may be longer than actLength; only the first actLength items belong to the
        /// current run.
        /// </summary>
        protected double[] buffer;
        /// <summary>
        /// Number of samples in the run; both Add and the iterator end of buffer stop here.
        /// </summary>
        protected int actLength;
        /// <summary>
        /// Constructs a new analog buffer with the given ID and x interval.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="xBase"></param>
        public AnalogDataBuffer(string id, int xBase)
            : base(id, xBase)
        {
            buffer = new double[0];
            actLength = 0;
        }


        /// <summary>
        /// Initializes the buffer for the given timerange.
        /// </summary>
        /// <param name="range"></param>
        public override void Initialize(TimeRange range)
        {
            // Rounds up, so a partial last step gets its own sample; e.g. 10 ticks with xBase 4
            // gives 3. Zero xBase throws.
            int length = (int)(range.Range.Ticks / _xBase);
            if((range.Range.Ticks % _xBase) != 0 )
                ++length; // needed for possible last fractional x
            // resize buffer if needed
            if (length > buffer.Length || length < buffer.Length/2)
                buffer = new double[(int)(length*1.2)];
            actLength = length;
            // The base call must come last; it resets nextIndex and xOffset after the size is set.
            base.Initialize(range);
        }

        /// <summary>
        /// Returns false   (Analog data buffers store analogue data)
        /// </summary>
        public override bool Digital { get { return false; } }
        /// <summary>
        /// Returns false
        /// </summary>
        public override bool IsText { get { return false; } }


        /// <summary>
        /// Creates an iterator that can be used to read the data in the given time range.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public override IChannelDataIterator CreateIterator(TimeRange range)
        {
            // Every call gets its own iterator, so readers move on their own.
            return new AnalogIterator(this);
        }
        /// <summary>
        /// Creates an inserter used to write data into the buffer.
        /// </summary>
        /// <returns></returns>
        public override IChannelDataInserter CreateInserter()
        {
			// The buffer is its own inserter; there is one write position.
			return this;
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
        public virtual void Add(double val)
        {
            // Writes past the range length throw instead of growing the array.
            if (nextIndex >= actLength)
                throw new ArgumentOutOfRangeException("nextIndex", "Buffer overrun!");
           
            buffer[nextIndex++] = val;
        }

        /// <summary>
        /// Writes the value into the buffer x times starting at the next x time.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="nbTimes"></param>
        public void Add(double val, int nbTimes)
        {
            // Checks the last index that will be written; e.g. nextIndex 5, nbTimes 3, actLength 7
            // writes up to index 7 and throws.
            if (nextIndex + nbTimes - 1 >= actLength)
                throw new ArgumentOutOfRangeException("nextIndex", "Buffer overrun while adding multiple values!");

            int upperBoundary = nextIndex + nbTimes;
            //faster with a second index and while loop
			while (nextIndex < upperBoundary)
				buffer[nextIndex++] = val;
        }

        /// <summary>
        /// Writes the value into the buffer at the next x time.
        /// </summary>
        /// <param name="val"></param>
        public void Add(bool val)
        {
            if (nextIndex >= actLength)
                throw new ArgumentOutOfRangeException("nextIndex", "Buffer overrun!");

            buffer[nextIndex++] = val ? 1.0f : 0.0f;
        }

        /// <summary>
        /// Writes the value into the buffer x times starting at the next x time.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="nbTimes"></param>
        public void Add(bool val, int nbTimes)
        {
            if (nextIndex + nbTimes - 1 >= actLength)
                throw new ArgumentOutOfRangeException("nextIndex", "Buffer overrun while adding multiple values!");

			int upperBoundary = nextIndex + nbTimes;
            double doubleVal = val ? 1.0f : 0.0f;
            while (nextIndex < upperBoundary)
                buffer[nextIndex++] = doubleVal;
        }

        /// <summary>
        /// Text cannot go into an analog buffer, and nextIndex stays where it is.
        /// </summary>
        public void Add(string value, long x = -1)
        {
            // nothing
        }

        /// <summary>
        /// Gets the most recently added value.
        /// </summary>
        public virtual double LastValue
        {
            get
            {
                // Valid only after at least one Add; before that index -1 throws.
                return buffer[nextIndex - 1];
            }
        }

        public override double DiagValue
        {
            get
            {
                // Reads slot 0 whether or not it has been written this run.
                return buffer.Length > 0 ? buffer[0] : double.NaN;
            }
        }

        /// <summary>
        /// Iterator class used to iterate over the data in a AnalogDataBuffer.
        /// </summary>
        internal class AnalogIterator : IChannelDataIterator
        {
            private AnalogDataBuffer buffer;
            private int currentIndex;

            public AnalogIterator(AnalogDataBuffer buffer)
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
            public double CurrentDouble { get { return buffer.buffer[currentIndex]; } }
            /// <summary>
            /// Gets the boolean value at the current x time.
            /// </summary>
            public bool CurrentBool { get { return buffer.buffer[currentIndex] >= 0.5; } }

            /// <summary>
            /// Moves the iterator to the given x time.
            /// </summary>
            /// <param name="x"></param>
            public void GotoX(long x)
            {
                // Integer division floors toward the earlier sample; x before the start clamps to
                // 0. Indexes past the end are not clamped, so check IsEob before reading.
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
                // Fast path for the common step of one sample; any other x recomputes the index.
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
                // Uses actLength, not nextIndex, so unwritten samples still inside the range can
                // be read.
                return currentIndex >= buffer.actLength;
            }

            #endregion
            #region IChannelDataIterator Members

            /// <summary>
            /// Gets the type of the buffered data (Real)
            /// </summary>
            public DataType NativeDataType
            {
                get
                {
                    return DataType.Real;
                }
            }

            #endregion
        }
    }
}
