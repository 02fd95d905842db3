using qualelia.IoConfiguration;

namespace qualelia.iomanager
{
    /// <summary>
    /// The owner of the MMC symbol browser (the MMC module page): the MMC connection's settings
    /// (their VEs are the browser's roots) and, in add mode, the place each picked symbol goes to
    /// (false: it could not be placed, the browser stops adding).
    /// </summary>
    internal interface IMmcSymbolBrowser
    {
        MmcSettings GetConfiguration();

        bool AddSymbol(CMmcsym symbol, string name);
    }
}
