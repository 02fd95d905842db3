namespace qualelia.Plugin
{
    /// <summary>A type that names another type (the node's members are those of the referenced type).</summary>
    public class CSymbolTypeReference : CSymbolType
    {
        public CSymbolType ReferencedType { get; set; }
    }
}
