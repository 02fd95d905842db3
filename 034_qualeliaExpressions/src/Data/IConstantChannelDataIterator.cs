namespace qualelia.Expressions.Data
{
    /// <summary>
    /// Lets readers find inputs that never change, so per-sample work can be skipped.
    /// </summary>
    public interface IConstantChannelDataIterator
    {
        /// <summary>
        /// gets wether this Iterator always returns the same value
        /// </summary>
        bool IsConstant { get; }
    }
}
