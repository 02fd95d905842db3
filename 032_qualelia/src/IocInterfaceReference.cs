using qualelia.IoConfiguration;

/// <summary>The reference data of the interface types that the module tree's nodes ask for.</summary>
public static class IocInterfaceReference
{
    /// <summary>The help page of the interface type (the configuration's help topic of the type, iocarc.iocc).</summary>
    public static string GetInterfaceHelpFilename(PcInterfaceType type)
    {
        return iocarc.iocc(type);
    }
}
