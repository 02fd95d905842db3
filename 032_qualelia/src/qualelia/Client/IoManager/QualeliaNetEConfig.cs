using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>The qualeliaNetE configuration's calls of the device diagnostics panel: the fixed address (iocbbk) of an interface.</summary>
    internal static class QualeliaNetEConfig
    {
        public static PhysId GetFixedIdentifier(PcInterfaceType type, int interfaceNr)
        {
            return iocbbk.ioca(type, interfaceNr);
        }
    }
}
