namespace qualelia.Expressions.Data
{
    /// <summary>
    /// Represents data from a single channel.
    /// </summary>
    public interface IChannelData
    {
        /// <summary>
        /// Gets or sets the ID of the channel.
        /// </summary>
        string Id { get; set; }
        /// <summary>
        /// Gets or sets the x interval of the buffer in ticks.
        /// </summary>
        int xBase { get; set; }
        /// <summary>
        /// Gets if the buffer contains digital data.
        /// </summary>
        bool Digital { get; }
        /// <summary>
        /// Gets if the buffer contains text data.
        /// </summary>
        bool IsText { get; }

        /// <summary>
        /// Gets the time for which this buffer contains data.
        /// </summary>
        TimeRange AvailableTime { get; }

        /// <summary>
        /// Creates an iterator that can be used to read the data in the given time range.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        IChannelDataIterator CreateIterator(TimeRange range);
        /// <summary>
        /// Creates an inserter used to write data into the buffer.
        /// </summary>
        /// <returns></returns>
        IChannelDataInserter CreateInserter();
    }
}
