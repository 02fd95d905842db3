/// <summary>Calls of the module pages on the module they edit that the module holds under other names.</summary>
public static class ModuleDiagnoseCalls
{
    /// <summary>Whether the module has links of the page's direction, whose signals its Diagnostics tab shows.</summary>
    public static bool ioct(this iocalv module, iocahb direction)
    {
        return module.iocb(direction) > 0;
    }
}
