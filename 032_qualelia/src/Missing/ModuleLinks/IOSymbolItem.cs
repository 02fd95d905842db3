namespace qualelia
{
    /// <summary>A symbol of a controller offered to a symbol based module's signals (IOSignalGridRow.SetSymbol): its name.</summary>
    public class IOSymbolItem
    {
        public string Name { get; set; } = "";
    }
}
