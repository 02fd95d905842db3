using System;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// Used in processing to iterate over input
    /// </summary>
    public interface IOrderInputIterator
    {
        /// <summary>
        /// Gets the value at the specified index
        /// </summary>
        /// <param name="x">An index between <see cref="RangeBegin"/> and <see cref="RangeEnd"/></param>
        /// <returns></returns>
        double GetValue(long x);
        /// <summary>
        /// Sample frequency
        /// </summary>
        Int32 Timebase { get; }
        /// <summary>
        /// Minimum valid value of X for this input
        /// </summary>
        Int64 RangeBegin { get; }
        /// <summary>
        /// Maximum valid value of X for this input
        /// </summary>
        Int64 RangeEnd { get; }
    }
}
