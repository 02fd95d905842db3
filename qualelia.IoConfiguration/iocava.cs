using qualelia.IoConfiguration;

/// <summary>
/// Module type classification. Not static: callers (iomhs.ioim) also name it as a parameter type;
/// no instance is made.
/// </summary>
public class iocava
{
    private iocava() { }

    /// <summary>True for power-quality (PQU) modules, whose signals and names the PQU calculation owns.</summary>
    public static bool ioca(ModuleType type)
    {
        return type == ModuleType.CPQU;
    }
}
