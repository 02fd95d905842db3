using System.Collections;

namespace qualelia.IO.Diagnostics
{
    /// <summary>The diagnose panels' store: the detail panels of the diagnose tree nodes, one per kind, by name (ctrlStorage).</summary>
    public static class Main
    {
        public static readonly Hashtable ctrlStorage = new Hashtable();
    }
}
