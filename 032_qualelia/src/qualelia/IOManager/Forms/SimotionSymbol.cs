namespace qualelia.IoManager.Forms
{
    /// <summary>A data point of a Simotion address book: its dotted name (unit.point) and its data type's name.</summary>
    public class SimotionSymbol
    {
        public SimotionSymbol(string name, string dataType)
        {
            Name = name;
            DataType = dataType;
        }

        public string Name { get; }

        public string DataType { get; }

        /// <summary>A BOOL data point goes to a digital signal, the others to analog ones.</summary>
        public bool IsDigital => SimotionSymbolHelper.IsDigitalType(DataType);

        /// <summary>The name a signal keeps as its symbol.</summary>
        public string GetFullSymbolName() => Name;
    }
}
