using qualelia.IoConfiguration;

/// <summary>Addresses of the configuration.</summary>
public static class iocbbk
{
    /// <summary>The address (PhysId) of the interface of a type and number; link and position 0.</summary>
    public static PhysId ioca(PcInterfaceType type, int interfaceNr)
    {
        return new PhysId(type, interfaceNr);
    }

    /// <summary>The address of a link of an interface; the direction is not part of it (point lookups try inputs first).</summary>
    public static PhysId ioca(PcInterfaceType type, int interfaceNr, iocahb direction, int linkNr)
    {
        return new PhysId(type, interfaceNr, linkNr);
    }

    /// <summary>The address of a link of the interface at the given address.</summary>
    public static PhysId ioca(PhysId interfaceId, iocahb direction, int linkNr)
    {
        return ioca(interfaceId.InterfaceType, interfaceId.InterfaceNr, direction, linkNr);
    }
}
