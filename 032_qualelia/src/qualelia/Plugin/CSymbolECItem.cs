using System.Collections.Generic;

namespace qualelia.Plugin
{
    /// <summary>
    /// An item of an EtherCAT configuration's symbol file (ECSymbolIecTasks): the master, a process data container
    /// (CSymbolECProcess) or a mapped variable, with its image and its items; a symbol of the TwinCAT request's
    /// EtherCAT slot (iocuh). Its full name is its path from the master, separated by dots.
    /// </summary>
    public class CSymbolECItem : iocuh
    {
        public CSymbolECItem Parent { get; set; }
        public int ImageIndex { get; set; }
        public List<CSymbolECItem> Children { get; } = new List<CSymbolECItem>();

        public override string GetFullSymbolName()
        {
            return Parent == null ? Name : Parent.GetFullSymbolName() + "." + Name;
        }
    }
}
