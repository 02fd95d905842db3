using qualelia.IoConfiguration;

namespace jallaNex
{
    /// <summary>The page a symbol dialog hands the symbols it picks to (the Simadyn request module page).</summary>
    internal interface ISDSymbolReceiver
    {
        /// <summary>Puts the symbol into the focused or the first free signal of its kind; false: nowhere to put it.</summary>
        bool AddSymbol(string symbol, CSDisplayEntry display);

        ModuleType GetInterfaceType();
    }
}
