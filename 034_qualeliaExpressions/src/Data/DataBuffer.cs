using System;

namespace qualelia.Expressions.Data
{
    /// <summary>
    /// Abstract base class for data buffers.
    /// </summary>
    public abstract class DataBuffer : IChannelData
    {
        /// <summary>
        /// Channel ID; DataBuffer does not check it for null.
        /// </summary>
        protected string id;
        protected int _xBase;
        /// <summary>
        /// Time of index 0, set from the range begin by Initialize.
        /// </summary>
        protected long xOffset;
        /// <summary>
        /// Count of samples written; index n lies at xOffset + n * _xBase.
        /// </summary>
        protected int nextIndex;
        protected IExpressionItem exprItem;

        /// <summary>
        /// Gets if the buffer contains digital data.
        /// </summary>
        public abstract bool Digital { get; }
        /// <summary>
        /// Gets if the buffer contains text data.
        /// </summary>
        public abstract bool IsText { get; }

        /// <summary>
        /// Creates an iterator that can be used to read the data in the given time range.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public abstract IChannelDataIterator CreateIterator(TimeRange range);
        /// <summary>
        /// Creates an inserter used to write data into the buffer.
        /// </summary>
        /// <returns></returns>
        public abstract IChannelDataInserter CreateInserter();

        /// <summary>
        /// Constructs a new base buffer with the given ID and x interval.
        /// </summary>
        /// <param name="id">the id of the buffer</param>
        /// <param name="xBase">the x interval in ticks</param>
        public DataBuffer(string id, int xBase)
        {
            this.id = id;
            _xBase = xBase;
            xOffset = 0;
            nextIndex = 0;
            exprItem = null;
        }

        /// <summary>
        /// Prepares the buffer for a run of the expression.
        /// </summary>
        /// <param name="range">The time range that the expression will be evaluated with.</param>
        public virtual void Initialize(TimeRange range)
        {
            // Rewinds the write position so a new run overwrites from the range begin.
            xOffset = range.Begin;
            nextIndex = 0;
        }

        /// <summary>
        /// Gets or sets the expression item that uses the channel.
        /// </summary>
        public IExpressionItem ExprItem
        {
            get
            {
                return exprItem;
            }
            set
            {
                exprItem = value;
            }
        }

        /// <summary>
        /// Gets the x where the last data value is available.
        /// </summary>
        public virtual long LastX
        {
            get
            {
                // Casting to long before multiplying keeps the product from overflowing int; e.g.
                // 3000000 * 1000 is past int.MaxValue.
                return xOffset + (long)nextIndex * _xBase;
            }
        }

        #region IChannelData Members

        /// <summary>
        /// Gets or sets the ID of the buffer.
        /// </summary>
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// Gets or sets the x interval of the buffer in ticks.
        /// </summary>
        public int xBase
        {
            get
            {
                return _xBase;
            }
            set
            {
                _xBase = value;
            }
        }


        public virtual TimeRange AvailableTime
        {
            get
            {
                // Covers only the samples written so far: from xOffset, nextIndex * _xBase ticks
                // long.
                return new TimeRange(xOffset, TimeSpan.FromTicks((long)nextIndex * _xBase));
            }
        }

        #endregion

        // for diagnose in editor
        public virtual double DiagValue { get { return double.NaN; } }
    }
}
