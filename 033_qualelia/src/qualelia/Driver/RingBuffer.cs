using System;

using qualelia.Client.Data;

namespace qualelia.Driver
{
	/// <summary>
	/// RingBuffer that store all data received.
	/// </summary>
	internal abstract class RingBuffer : IChannelData, ICloneable
	{
		/// <summary>
		/// Timebase of the buffered data.
		/// </summary>
		protected int timebase;
		/// <summary>
		/// FirstTimestamp of data available.
		/// </summary>
		protected long firstTs;
		/// <summary>
		/// current Timestamp(last one).
		/// </summary>
		protected long currtime;
		/// <summary>
		/// allocated space of the RingBuffer.
		/// </summary>
		protected int allocSize;
		/// <summary>
		/// Number of blocks written into the buffer.
		/// </summary>
		protected int dataSize;
		/// <summary>
		/// Name of the buffer.
		/// </summary>
		protected string name;

        /// <summary>
        /// The buffer starts empty with currtime at -1, which WriteData takes as the signal to
        /// reinitialise the time origin from the first block it receives.
        /// </summary>
        public RingBuffer(string name, int timebase, int allocSize)
        {
            this.name = name;
            this.timebase = timebase;
            this.firstTs = 0;
            this.currtime = -1;
            this.dataSize = 0;
            this.allocSize = allocSize;
        }

        /// <summary>
        /// Clearing resets the same state as construction, so the next write starts a new time
        /// origin; the allocated storage is kept.
        /// </summary>
        public void Clear()
        {
            this.firstTs = 0;
            this.currtime = -1;
            this.dataSize = 0;
        }

        #region Routines implement the IChannelData interface

        /// <summary>
        /// Return the timebase.
        /// </summary>
        public int Timebase
        {
            get { return this.timebase; }
        }

        public long TimebaseL
        {
            get { return (long)this.timebase; }
        }

        /// <summary>
        /// Time range of the data available in the buffer.
        /// </summary>
        public qualelia.Client.Data.TimeRange AvailableTimeRange
        {
            // The range runs from the oldest kept sample to the end of the last write; before any
            // write it is (0, -1).
            get { return new qualelia.Client.Data.TimeRange(this.firstTs, this.currtime); }
        }

        /// <summary>
        /// Return a range of data.
        /// </summary>
        /// <param name="timeRange"></param>
        public abstract IChannelDataIterator Read(ref qualelia.Client.Data.TimeRange timeRange);

        /// <summary>
        /// Write data into the buffer
        /// </summary>
        ///	<param name="data">The bytes contain the data blocks</param>
        /// <param name="timeRange">time range covered by the data</param>
        public abstract void WriteData(byte[] data, qualelia.TimeRange timeRange);

        /// <summary>
        /// Return a Single Float value at certain Address
        /// </summary>
        /// <param name="address">The Address index corresponding to a Certain Channel.</param>
        public abstract float GetFloat(long address);
        /// <summary>
        /// Return a Double (64 bit Float) value at certain Address
        /// </summary>
        /// <param name="address">index corresponding to a Exact Address</param>
        public abstract double GetDouble(long address);
        /// <summary>
        /// Get a Long Value at certain Address
        /// </summary>
        /// <param name="address">The Address index corresponding to a Exact Address.</param>
        public abstract long GetLong(long address);


        /// <summary>
        /// Get a Clone from this RingBuffer
        /// </summary>
        /// <returns></returns>
        public abstract object Clone();
        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="other"></param>
        protected RingBuffer(RingBuffer other)
        {
            // Only the header fields are copied here; each subclass copies its own storage.
            this.name = other.name;

            // Buffer information
            this.timebase = other.timebase;
            this.firstTs = other.firstTs;
            this.currtime = other.currtime;
            this.dataSize = other.dataSize;
            this.allocSize = other.allocSize;
        }

        /// <summary>
        /// Return the consumed memory by the Buffer.
        /// </summary>
        /// <returns></returns>
        internal abstract int GetBufferSize();

        #endregion
    }
}
