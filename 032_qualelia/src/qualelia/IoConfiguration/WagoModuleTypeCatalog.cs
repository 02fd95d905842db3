using System.Linq;

namespace qualelia.IoConfiguration
{
    /// <summary>The Wago terminal types known by base type number and category: the power measurement terminals 750-494 and 750-495.</summary>
    public static class WagoModuleTypeCatalog
    {
        static readonly WagoModuleType[] types =
        {
            new WagoModuleType("750-494", WagoModuleCategory.MeasuringTerminal),
            new WagoModuleType("750-495", WagoModuleCategory.MeasuringTerminal),
        };

        /// <summary>The catalogue type of the base type number in the category, or null when there is none.</summary>
        public static WagoModuleType GetModuleType(string baseTypeNumber, WagoModuleCategory category)
        {
            return types.FirstOrDefault(t => t.Category == category && t.TypeNumber == baseTypeNumber);
        }
    }
}
