namespace qualelia.Expressions.Data
{
    /// <summary>
    /// Interface to insert data into a channel data buffer.
    /// </summary>
    public interface IChannelDataInserter
    {
        /// <summary>
        /// Gets the x interval of the buffer in ticks.
        /// </summary>
        int xBase { get; }
        /// <summary>
        /// Gets the x where a given value will be stored next time.
        /// (this means that the next added value will be at the returned x time!)
        /// (E.g. add(...) stores the given value at this time, if NextX = 12 and xBase = 4 the next values will be written to x: 12, 16, 20, ...)
        /// </summary>
        long NextX { get; }

        /// <summary>
        /// Adds one double value to the output.
        /// NextX will determine at what x the value will be written.
        /// </summary>
        /// <param name="val"></param>
        void Add(double val);
        /// <summary>
        /// Adds one boolean value to the output.
        /// NextX will determine at what x the value will be written.
		/// </summary>
		/// <param name="val"></param>
        void Add(bool val);
		/// <summary>
		/// Adds a textual value at the position pointed at by x or (if no x provided) at the position indicated by NextX
		/// </summary>
        void Add(string val, long x = -1);
    }
}
