using qualelia.IoConfiguration;

/// <summary>Addresses of the configuration.</summary>
public static class iocbbk
{
    /// <summary>The address (PhysId) of the interface of a type and number; link and position 0.</summary>
    public static PhysId ioca(PcInterfaceType type, int interfaceNr)
    {
        return new PhysId(type, interfaceNr);
    }
}
