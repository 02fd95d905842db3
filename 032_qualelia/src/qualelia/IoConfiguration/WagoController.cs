using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>A Wago controller on the network: where it is reached (Connection), its number and its modules in slot order.</summary>
    public class WagoController
    {
        public WagoConnection Connection { get; set; }

        public int ControllerNumber { get; set; }

        public List<IOModuleBase> Modules { get; } = new List<IOModuleBase>();
    }
}
