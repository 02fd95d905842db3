using System.Collections.Generic;
using qualelia.IoConfiguration;

/// <summary>The page that owns the HPCi symbol browser: it takes the signals added there and reloads the address book.</summary>
internal interface IoManagerHost
{
    /// <summary>Puts the signals picked in the browser into the page's signals (their comments too when useComment).</summary>
    void AddSignals(List<CHPCiSignal> signals, bool useComment);

    /// <summary>Brings the address book up to date; false when nothing was reloaded.</summary>
    bool ReloadSymbols();
}
