using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace jallaNex
{
    /// <summary>The drop helper of one request kind (analog or binary); a symbol browser loads the PLCs' symbols.</summary>
    internal abstract class SDDropHelper : IDropHelper
    {
        readonly bool binary;

        protected SDDropHelper(bool binary) { this.binary = binary; }

        /// <summary>A symbol browser has loaded the PLCs' symbols (reset: they are to be loaded again). No page of the built
        /// window loads them (the Simadyn symbol browser is left out), so the request page checks no symbols yet.</summary>
        public bool IsInitialized(bool reset)
        {
            if (reset)
                loaded = false;
            return loaded;
        }
        bool loaded;

        /// <summary>Checks the request's symbols against the loaded PLCs' symbols (called only once they are loaded).</summary>
        public void VerifySDSymbols(CSDRequest request)
        {
        }

        public CSDisplayEntry GetValue(IDataObject data)
        {
            CSDisplayEntry entry = data?.GetData(typeof(CSDisplayEntry)) as CSDisplayEntry;
            return entry != null && entry.IsBinary == binary ? entry : null;
        }

        public string GetPlcId(CSDPlc plc) => plc?.Name ?? "";
    }
}
