namespace qualelia.IoConfiguration
{
    /// <summary>
    /// The type of a Wago terminal: its full type number ("750-495/000-002") and category, and for a
    /// power measurement terminal its settings (TerminalInfo, made for that type number). Made from a
    /// catalogue type under a full type number; without a catalogue type it is not valid.
    /// </summary>
    public class WagoModuleType
    {
        public WagoModuleType(string baseTypeNumber, WagoModuleCategory category)
        {
            TypeNumber = baseTypeNumber;
            Category = category;
            IsValid = true;
            if (category == WagoModuleCategory.MeasuringTerminal)
            {
                TerminalInfo = new WagoMeasuringTerminalInfo();
                TerminalInfo.ApplyTypeNumber(baseTypeNumber);
            }
        }

        public WagoModuleType(WagoModuleType catalogType, string fullTypeNumber)
        {
            if (catalogType == null)
                return;
            TypeNumber = fullTypeNumber;
            Category = catalogType.Category;
            IsValid = catalogType.IsValid;
            if (catalogType.TerminalInfo != null)
            {
                TerminalInfo = new WagoMeasuringTerminalInfo();
                TerminalInfo.ApplyTypeNumber(fullTypeNumber);
            }
        }

        public string TypeNumber { get; set; } = "";

        public WagoModuleCategory Category { get; }

        public bool IsValid { get; }

        public WagoMeasuringTerminalInfo TerminalInfo { get; }
    }
}
