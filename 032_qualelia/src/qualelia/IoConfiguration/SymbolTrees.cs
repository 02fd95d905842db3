using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A group (unit, structure) of a controller's symbol table (IoSymbolTable): its symbols in
    /// Children, groups and variables. Parent is the group above it (null at the root).
    /// </summary>
    public class IoSymbolGroup : IoSymbol
    {
        public string Name { get; set; }
        public object Parent { get; set; }
        public List<IoSymbol> Children { get; } = new List<IoSymbol>();
        public bool IsVariable { get { return false; } }

        public IoSymbolGroup(IoSymbolGroup parent, string name)
        {
            Parent = parent;
            Name = name ?? "";
        }

        /// <summary>The names from the root group down, dot separated; the root itself has no name.</summary>
        public string GetFullSymbolName()
        {
            IoSymbolGroup parent = Parent as IoSymbolGroup;
            if (parent == null || string.IsNullOrEmpty(parent.GetFullSymbolName()))
                return Name;
            return parent.GetFullSymbolName() + "." + Name;
        }

        public bool HasAnalogVariables()
        {
            foreach (IoSymbol symbol in Children)
            {
                IoDimVariable v = symbol as IoDimVariable;
                if (v != null ? v.IsSupported && !v.IsDigital : (symbol as IoSymbolGroup)?.HasAnalogVariables() == true)
                    return true;
            }
            return false;
        }

        public bool HasDigitalVariables()
        {
            foreach (IoSymbol symbol in Children)
            {
                IoDimVariable v = symbol as IoDimVariable;
                if (v != null ? v.IsSupported && v.IsDigital : (symbol as IoSymbolGroup)?.HasDigitalVariables() == true)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// A variable of a symbol table: the address book data point (iocbdc: readable flag iocc,
    /// type index iocep into iocbcx.ioca, access ioceq) seen as a symbol with a full name.
    /// Dimension above 0 marks an array; Index is the element chosen (-1: none).
    /// </summary>
    public class IoDimVariable : iocbdc, IoSymbol
    {
        public int Index { get; set; } = -1;
        public bool IsVariable { get { return true; } }

        public bool IsSupported { get { return iocc; } }
        public iocbcw AccessRights { get { return ioceq; } }

        public bool IsDigital
        {
            get { return iocep >= 0 && iocep < iocbcx.ioca.Length && iocbcx.ioca[iocep].ioce == "BOOL"; }
        }

        public void ResetIndex()
        {
            Index = -1;
        }

        public string GetFullSymbolName()
        {
            IoSymbolGroup group = Parent as IoSymbolGroup;
            string groupName = group == null ? "" : group.GetFullSymbolName();
            string name = string.IsNullOrEmpty(groupName) ? Name : groupName + "." + Name;
            return Index >= 0 ? name + "[" + Index + "]" : name;
        }
    }

    /// <summary>
    /// A structure of a symbol file (global data or a block) with its items, bits and
    /// sub-structures. DataType is the structure type as the file names it ("ARRAY OF ..." for
    /// the synthesized array parents), ByteWidth its size in bytes.
    /// </summary>
    public class CSymbolIOConfigurationTop : CSymbolIOConfigurationItem, qualelia.Client.IoManager.CSymbolNode
    {
        public string Name { get; set; }
        public object Parent { get; set; }
        public string DataType { get; set; }
        public int ByteWidth { get; set; }
        public List<CSymbolIOConfigurationItem> IOItems { get; } = new List<CSymbolIOConfigurationItem>();

        public CSymbolIOConfigurationTop(CSymbolIOConfigurationTop parent, string name, string dataType, int byteWidth)
        {
            Parent = parent;
            Name = name ?? "";
            DataType = dataType ?? "";
            ByteWidth = byteWidth;
        }

        public string GetFullSymbolName()
        {
            CSymbolIOConfigurationTop parent = Parent as CSymbolIOConfigurationTop;
            if (parent == null || string.IsNullOrEmpty(parent.GetFullSymbolName()))
                return Name;
            return parent.GetFullSymbolName() + "." + Name;
        }

        /// <summary>True when a writable non-Boolean bit lies somewhere below.</summary>
        public bool UseAsAnalog()
        {
            foreach (CSymbolIOConfigurationItem item in IOItems)
            {
                CSymbolIOConfigurationBit bit = item as CSymbolIOConfigurationBit;
                if (bit != null ? bit.Write && !bit.Boolean : (item as CSymbolIOConfigurationTop)?.UseAsAnalog() == true)
                    return true;
            }
            return false;
        }

        /// <summary>True when a writable Boolean bit lies somewhere below.</summary>
        public bool UseAsDigital()
        {
            foreach (CSymbolIOConfigurationItem item in IOItems)
            {
                CSymbolIOConfigurationBit bit = item as CSymbolIOConfigurationBit;
                if (bit != null ? bit.Write && bit.Boolean : (item as CSymbolIOConfigurationTop)?.UseAsDigital() == true)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// A value of a symbol structure. Write: the value can be assigned to a signal; Boolean: its
    /// type is BOOL; Dimension above 0 for arrays. UpdateDataType derives Boolean from DataType.
    /// </summary>
    public class CSymbolIOConfigurationBit : CSymbolIOConfigurationItem, qualelia.Client.IoManager.CSymbolNode
    {
        public override bool IsBit { get { return true; } }
        string dataType = "";

        public string Name { get; set; } = "";
        public object Parent { get; set; }
        /// <summary>Setting it sets Boolean too: a tree asks a bit's type before it refreshes it.</summary>
        public string DataType { get { return dataType; } set { dataType = value ?? ""; UpdateDataType(); } }
        public int Dimension { get; set; }
        public bool Write { get; set; }
        public bool Boolean { get; private set; }

        public void UpdateDataType()
        {
            Boolean = string.Equals(DataType, "BOOL", System.StringComparison.OrdinalIgnoreCase);
        }

        public virtual string GetFullSymbolName()
        {
            CSymbolIOConfigurationTop parent = Parent as CSymbolIOConfigurationTop;
            if (parent == null || string.IsNullOrEmpty(parent.GetFullSymbolName()))
                return Name;
            return parent.GetFullSymbolName() + "." + Name;
        }
    }
}
