namespace qualelia.IoConfiguration
{
    /// <summary>A terminal on a Wago controller: its controller and its type (SetModuleType replaces the type).</summary>
    public class WagoModule : IOModuleBase
    {
        public WagoModule(WagoController controller, WagoModuleType type)
        {
            Controller = controller;
            ModuleType = type;
        }

        public WagoController Controller { get; }

        public WagoModuleType ModuleType { get; private set; }

        public void SetModuleType(WagoModuleType type)
        {
            ModuleType = type;
        }
    }
}
