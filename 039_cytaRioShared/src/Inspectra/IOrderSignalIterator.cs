using System;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// Used in processing to iterate over the results of calculations.
    /// </summary>
    public interface IOrderSignalIterator
    {
        /// <summary>
        /// Current value of the signal
        /// </summary>
        double GetAnalogOrderValue(Int64 x);
        /// <summary>
        /// Current state of the signal
        /// </summary>
        bool GetDigitalOrderValue(Int64 x);
        /// <summary>
        /// Moves to the next input for this signal and gives the value of the signal at that position
        /// </summary>
        double NextAnalogValue();
        /// <summary>
        /// Moves to the next input for this signal and gives the state of the signal at that position
        /// </summary>
        bool NextDigitalValue();
        /// <summary>
        /// Sample frequency
        /// </summary>
        Int32 Timebase { get; }
        /// <summary>
        /// Minimum valid value of X for this signal
        /// </summary>
        Int64 RangeBegin { get; }
        /// <summary>
        /// Maximum valid value of X for this signal
        /// </summary>
        Int64 RangeEnd { get; }
    }
}
