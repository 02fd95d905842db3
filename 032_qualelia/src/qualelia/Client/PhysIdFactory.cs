using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>Makes the physical id of an interface (PhysId, link and position 0).</summary>
    internal static class PhysIdFactory
    {
        public static PhysId Create(PcInterfaceType type, int interfaceNr)
        {
            return PhysId.GetAddressbook(type, interfaceNr);
        }
    }
}
