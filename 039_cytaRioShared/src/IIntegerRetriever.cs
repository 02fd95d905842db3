/*
 * Contract for objects that hand out an array of integers.
 */
using System.Xml.Serialization;
using qualelia.Utility;

namespace cytaRio.Shared
{
    public interface IIntegerRetriever
    {
        int[] GetIntegers();
    }
}
