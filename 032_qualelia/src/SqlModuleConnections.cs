using System.Collections.Generic;
using qualelia.Server.Archiver;

/// <summary>
/// The database connections of an SQL database module (iocbmn) as its page (iomabz) reads them: all of
/// them for the editor's connection list, and the one the module's statement runs on (iocd).
/// </summary>
internal static class SqlModuleConnections
{
    /// <summary>The connections the module can choose from (its ioce, in order).</summary>
    internal static IEnumerable<BaseDbSpecificConfiguration> SqlConnections(this iocbmn module)
    {
        if (module.ioce == null)
            yield break;
        for (int i = 0; module.ioce.ioca(i) != null; i++)
            yield return module.ioce.ioca(i);
    }

    /// <summary>The connection the statement runs on; null when none is chosen or it is gone.</summary>
    internal static BaseDbSpecificConfiguration SelectedSqlConnection(this iocbmn module)
    {
        return module.ioce?.ioca(module.iocd);
    }
}
