using System;
using System.Collections.Generic;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.Plugin;
// The TwinCAT address book; the TCnet symbol file of the same name is qualelia.Client.IoManager's.
using CSymbolConfiguration = qualelia.Plugin.CSymbolConfiguration;

/// <summary>
/// The TwinCAT address books as the TwinCAT request page's communication variable list shows them: ioca(name) is the
/// book of a connection (CTwinCATConfig.AddressbookName) as a symbol configuration, one per book; iopk(force) fetches
/// the server's books again (TwinCATSymbolFileManager, once unless forced), after which the books are read anew.
/// </summary>
internal class iomzs
{
    static iomzs instance;

    public static iomzs ioma
    {
        get { return instance ?? (instance = new iomzs()); }
    }

    readonly Dictionary<string, CSymbolConfiguration> configurations = new Dictionary<string, CSymbolConfiguration>(StringComparer.OrdinalIgnoreCase);

    public CSymbolConfiguration ioca(string addressbookName)
    {
        CSymbolConfiguration configuration;
        iopk(false);
        if (!configurations.TryGetValue(addressbookName ?? "", out configuration))
            configurations[addressbookName ?? ""] = configuration = new CSymbolConfiguration(TwinCATSymbolProvider.Instance.GetSymbolTable(addressbookName ?? ""));
        return configuration;
    }

    public void iopk(bool force)
    {
        if (TwinCATSymbolFileManager.Instance.DownloadFiles(force))
            TwinCATSymbolProvider.Instance.InvalidateSymbolTables(true);
    }
}
