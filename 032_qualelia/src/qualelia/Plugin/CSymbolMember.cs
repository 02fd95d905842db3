namespace qualelia.Plugin
{
    /// <summary>A member (field) of a symbol type.</summary>
    public class CSymbolMember
    {
        public CSymbolMember(string name, CSymbolType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }
        public CSymbolType Type { get; }
    }
}
