/*
 * Contract for objects that expose the teach limit mode they use.
 */
using System.Xml.Serialization;
using qualelia.Utility;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared
{
    public interface ILimitModeGetter
    {
        TeachLimitMode LimitMode { get; }
    }
}
