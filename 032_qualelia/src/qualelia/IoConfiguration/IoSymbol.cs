namespace qualelia.IoConfiguration
{
    /// <summary>An entry of a controller symbol table: a group (IoSymbolGroup) or a variable (IoDimVariable).</summary>
    public interface IoSymbol
    {
        bool IsVariable { get; }
        string GetFullSymbolName();
    }
}
