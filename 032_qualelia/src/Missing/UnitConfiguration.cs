namespace qualelia.IoConfiguration
{
    /// <summary>A PADU unit's module: where the unit is on the network (LogicalLocation) and its index there (its diagnose port is 62100 plus it).</summary>
    public class UnitConfiguration : UscModule
    {
        internal UnitConfiguration(iocalv module) : base(module)
        {
            LogicalLocation = new NetworkModuleConfig { ModuleNr = module.ModuleNr, Name = module.Name, ModuleType = module.iojn };
        }

        public NetworkModuleConfig LogicalLocation { get; }
        public int UnitIndex => Module.DeviceNr;
    }
}
