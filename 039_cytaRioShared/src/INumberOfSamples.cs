/*
 * Contract for objects that report a number of samples.
 */
using System.Xml.Serialization;
using qualelia.Utility;

namespace cytaRio.Shared
{
    public interface INumberOfSamples
    {
        int NumberOfSamples { get; }
    }
}
