namespace qualelia.IoConfiguration
{
    /// <summary>A controller's symbol table as the TCnet symbol tree (SymbolTree, iomad.cs) shows it: its root group.</summary>
    public class IoSymbolTable
    {
        public IoSymbolGroup Root { get; } = new IoSymbolGroup(null, "");
    }
}
