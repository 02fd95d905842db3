using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace jallaNex
{
    /// <summary>
    /// Reads a Simadyn symbol dragged onto a request module page (a CSDisplayEntry of the symbol tree) for one kind of
    /// request (analog: word symbols, binary: bit symbols), and knows the PLCs whose symbols were loaded.
    /// </summary>
    internal interface IDropHelper
    {
        /// <summary>The symbol dragged, if it is one of this helper's kind; else null.</summary>
        CSDisplayEntry GetValue(IDataObject data);

        /// <summary>The name the requests give the PLC.</summary>
        string GetPlcId(CSDPlc plc);
    }
}
