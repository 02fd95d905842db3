namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A power measurement terminal whose signals carry the units of its settings: RefreshSignals
    /// takes the power and energy units again from the terminal's scalings.
    /// </summary>
    public class WagoSignalModule : WagoModule
    {
        public WagoSignalModule(WagoController controller, WagoModuleType type)
            : base(controller, type)
        {
            RefreshSignals();
        }

        /// <summary>Unit of the active power signals ("mW", "W" or "kW").</summary>
        public string PowerUnit { get; private set; } = "W";

        /// <summary>Unit of the active energy signals ("mWs", "Ws" or "kWs").</summary>
        public string EnergyUnit { get; private set; } = "Ws";

        public void RefreshSignals()
        {
            WagoMeasuringTerminalInfo info = ModuleType?.TerminalInfo;
            if (info == null)
                return;
            string[] prefixes = { "m", "", "k" };
            PowerUnit = prefixes[(int)info.PowerScaling] + "W";
            EnergyUnit = prefixes[(int)info.EnergyScaling] + "Ws";
        }
    }
}
