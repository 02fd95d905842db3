using qualelia.IoConfiguration;

/// <summary>Module type classification.</summary>
public static class iocava
{
    /// <summary>True for power-quality (PQU) modules, whose signals and names the PQU calculation owns.</summary>
    public static bool ioca(ModuleType type)
    {
        return type == ModuleType.CPQU;
    }
}
