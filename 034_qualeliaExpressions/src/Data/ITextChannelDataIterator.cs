namespace qualelia.Expressions.Data
{
    /// <summary>
    /// Interface to iterate over the data of a text channel.
    /// </summary>
    public interface ITextChannelDataIterator : IChannelDataIterator
    {
        /// <summary>
        /// Gets the text at the current x time.
        /// </summary>
        string CurrentString { get; }
        /// <summary>
        /// Gets the x time where the current text starts.
        /// </summary>
        long CurrentStringX { get; }
        /// <summary>
        /// Gets the x time where the next text is available.
        /// </summary>
        long NextStringX { get; }
    }
}
