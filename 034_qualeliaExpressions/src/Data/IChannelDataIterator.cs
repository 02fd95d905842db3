namespace qualelia.Expressions.Data
{
    /// <summary>
    /// Interface to iterate over the data of a channel.
    /// </summary>
    public interface IChannelDataIterator
    {
        /// <summary>
        /// Gets the x interval of the buffer in ticks.
        /// </summary>
        int xBase { get; }
        /// <summary>
        /// Gets the current x.
        /// </summary>
        long CurrentX { get; }
        /// <summary>
        /// Gets the double value at the current x time.
        /// </summary>
		double CurrentDouble { get; }
        /// <summary>
        /// Gets the boolean value at the current x time.
        /// </summary>
        bool CurrentBool { get; }

        /// <summary>
        /// Moves the iterator to the given x time.
        /// </summary>
        /// <param name="x"></param>
        void GotoX(long x);
        /// <summary>
        /// Moves the iterator to the next x time in the buffer.
        /// </summary>
        /// <param name="x"></param>
        void NextX(long x);
        /// <summary>
        /// Moves the iterator to the next x time in the buffer.
        /// </summary>
        void Next();
        /// <summary>
        /// Returns true if the iterator has gone beyond the end of the buffer.
        /// </summary>
        /// <returns></returns>
        bool IsEob();

        DataType NativeDataType { get; }
    }
}
