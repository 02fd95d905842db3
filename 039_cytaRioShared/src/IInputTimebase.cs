/*
 * Contract for objects that report the timebase of their input signal.
 */
using System.Xml.Serialization;
using qualelia.Utility;

namespace cytaRio.Shared
{
    public interface IInputTimebase
    {
        int GetInputSignalTimebase();
    }
}
