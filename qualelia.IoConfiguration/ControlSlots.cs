using qualelia.IoConfiguration;

// Shared slots and small helpers the I/O manager's controls keep between uses.

/// <summary>Shared object of the I/O manager (disposed and cleared when the manager closes).</summary>
public static class iocbbm
{
    public static object ioca;
}

/// <summary>Shared object of the I/O manager, cleared when the manager closes.</summary>
public static class iocjz
{
    public static object ioca;
}

/// <summary>The flex module control that is shown right now (null while none is).</summary>
public static class iocbof
{
    public static object ioca;
}

/// <summary>The shared HD reader of the trigger module controls (null: none opened yet).</summary>
public static class iocbji
{
    public static object ioca;
}

/// <summary>The configuration the debug diagnostics module control shows (null while none is).</summary>
public static class iocrj
{
    public static iocagx ioca;
}

/// <summary>Module types that hold other modules: an import must not replace them by a module of another type.</summary>
public static class iocgc
{
    public static bool ioca(ModuleType type)
    {
        return type == ModuleType.Device || type == ModuleType.DeviceGeneric || type == ModuleType.CompactNetworkDevice || type == ModuleType.FlexNetworkDevice;
    }
}

/// <summary>ADS addresses: ioca gives "IndexGroup:IndexOffset" in hex.</summary>
public static class iocbhz
{
    public static string ioca(uint indexGroup, uint indexOffset)
    {
        return "0x" + indexGroup.ToString("X") + ":0x" + indexOffset.ToString("X");
    }
}

/// <summary>Size of the memory views of the link diagnostics, in bytes (ioccc).</summary>
public static class iocbqt
{
    public const int ioccc = 0x1000;
}
