using System.Collections.Generic;

namespace qualelia.Client
{
    /// <summary>What the DP sniffer browser's owner does for it.</summary>
    internal interface DPSnifferBrowserCallbacks
    {
        /// <summary>Adds the chosen signals to the sniffer (bus busNr, the comment as the signal name when useComment); false when none was added.</summary>
        bool AddSignals(List<DPSnifferBrowser.Module> signals, int busNr, bool useComment);

        /// <summary>The browser shows another slave: its grid was filled again.</summary>
        void OnUpdateTreeAndGrid();
    }
}
