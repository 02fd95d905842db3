using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A CPU of a Simadyn/TDC symbol file: its function blocks. Parent is the rack (BGT) object
    /// holding the CPU.
    /// </summary>
    public class CCPUObject : CSymbolObject
    {
        public object Parent { get; set; }
        public List<CFBObject> blocks = new List<CFBObject>();
        private bool blockInfoRead;

        /// <summary>
        /// Completes the blocks once after reading: each block gets this CPU as parent, and the
        /// blocks and their signals are put in name order as the browser lists them.
        /// </summary>
        public void GetBlockInfoAndCreateSignals()
        {
            if (blockInfoRead)
                return;
            foreach (CFBObject fb in blocks)
            {
                fb.Parent = this;
                foreach (CIOSigObject sig in fb.inVariableStructure)
                    sig.Parent = fb;
                fb.inVariableStructure.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
            }
            blocks.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
            blockInfoRead = true;
        }
    }

    /// <summary>A function block of a Simadyn CPU with its connections (signals) and time class.</summary>
    public class CFBObject : CSymbolObject
    {
        public object Parent { get; set; }
        public List<CIOSigObject> inVariableStructure = new List<CIOSigObject>();
        /// <summary>Time class of the block, e.g. "T1"; empty when not assigned.</summary>
        public string TimeClassString { get; set; } = "";

        /// <summary>
        /// True when one valid signal fits the data type mode (1 analog, 2 digital, any other value
        /// accepts both).
        /// </summary>
        public bool HasAllowedSignals(int dataTypeMode)
        {
            foreach (CIOSigObject sig in inVariableStructure)
                if (sig.Valid && (dataTypeMode == 1 ? !sig.IsDigital : dataTypeMode == 2 ? sig.IsDigital : true))
                    return true;
            return false;
        }

        public override string GetFullSymbolName()
        {
            CCPUObject cpu = Parent as CCPUObject;
            return cpu == null ? Name : cpu.Name + "." + Name;
        }
    }

    /// <summary>A connection of a function block usable as a signal.</summary>
    public class CIOSigObject : CSymbolObject
    {
        public object Parent { get; set; }
        /// <summary>Connection type as the symbol file names it, e.g. "BOOL", "REAL", "INT".</summary>
        public string DataTypeString { get; set; } = "";
        /// <summary>False for connections whose type cannot be measured.</summary>
        public bool Valid { get; set; }
        public string TimeClassString { get; set; } = "";

        public bool IsDigital
        {
            get { return DataTypeString == "BOOL" || DataTypeString == "BO"; }
        }

        public override string GetFullSymbolName()
        {
            CFBObject fb = Parent as CFBObject;
            return fb == null ? Name : fb.GetFullSymbolName() + "." + Name;
        }
    }
}
