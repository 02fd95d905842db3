// The TCnet symbol tree (SymbolTreeControl) reads its strip of symbol images as ImageResources.
global using ImageResources = ResourceHelper;
using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A node of a TCnet symbol file that a symbol tree reports when selected: it names itself by its full
    /// (dot separated) symbol name.
    /// </summary>
    public interface CSymbolNode
    {
        string GetFullSymbolName();
    }

    /// <summary>
    /// A TCnet symbol file (the symbol tree's model): its symbols (stations), each with its symbol items (blocks),
    /// each block's I/O structures by byte width. (The TwinCAT address book of the same name is qualelia.Plugin's.)
    /// </summary>
    public class CSymbolConfiguration
    {
        public List<CSymbol> Symbols { get; } = new List<CSymbol>();
    }

    /// <summary>A symbol of a TCnet symbol file with its items.</summary>
    public class CSymbol : CSymbolNode
    {
        public string Name { get; set; }
        public List<CSymbolItem> Items { get; } = new List<CSymbolItem>();

        public CSymbol(string name)
        {
            Name = name ?? "";
        }

        public string GetFullSymbolName()
        {
            return Name;
        }
    }

    /// <summary>An item of a symbol: its I/O structures (SubItems), one per byte width.</summary>
    public class CSymbolItem : CSymbolNode
    {
        public string Name { get; set; }
        public CSymbol Parent { get; }
        public List<IoConfigurationSubItem> SubItems { get; } = new List<IoConfigurationSubItem>();

        public CSymbolItem(CSymbol parent, string name)
        {
            Parent = parent;
            Name = name ?? "";
        }

        public string GetFullSymbolName()
        {
            if (Parent == null || string.IsNullOrEmpty(Parent.GetFullSymbolName()))
                return Name;
            return Parent.GetFullSymbolName() + "." + Name;
        }
    }

    /// <summary>The I/O structure (IoTop) of a symbol item for one byte width.</summary>
    public class IoConfigurationSubItem
    {
        public int ByteWidth { get; set; }
        public CSymbolIOConfigurationTop IoTop { get; set; }
    }
}
