using System.Collections.Generic;

namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu
{
    /// <summary>
    /// The information a PQU module's values are based on (what iocawm.BasedOnInformation holds):
    /// the module, and the settings of its signals and signal groups (such as the cellular monitor's
    /// bridge and frequency) by the name of the property that shows them (PQUSignalDescriptor).
    /// </summary>
    public class CPQUBasedOnInformation
    {
        public iocawm Module { get; set; }

        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();
    }
}
