using System.Collections.Generic;

namespace qualelia.IoManager.Forms
{
    /// <summary>A module page that takes the symbols picked in its add symbols dialog into its signals.</summary>
    public interface IVariableSignalsModuleHandler
    {
        void AddSymbols(List<SimotionSymbol> symbols);
    }
}
