using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>A SIT sub-module reached on the network: the unit's address (IpLicense) and the instance whose diagnose port is 62100 plus it.</summary>
    public interface IoSitGlobalLic
    {
        NetworkModuleConfig IpLicense { get; }
        int Instance { get; }
    }
}
