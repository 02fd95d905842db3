using System.Collections.Generic;

namespace qualelia.Plugin
{
    /// <summary>The type of a symbol tree node: its kind and its members (the fields of a struct; none for others).</summary>
    public class CSymbolType
    {
        public int Kind { get; set; }
        public List<CSymbolMember> Members { get; } = new List<CSymbolMember>();
    }
}
