using qualelia.IoConfiguration;

/// <summary>The physical ids of the configuration's interfaces.</summary>
public static class IocConfigId
{
    /// <summary>The physical id of the interface with the type and number (link and position 0).</summary>
    public static PhysId GetPhysId(PcInterfaceType type, int interfaceNr)
    {
        return new PhysId(type, interfaceNr);
    }
}
