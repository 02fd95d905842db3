using System;
using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A signal row of an S7 module that reads an S7 operand: the operand, its name as shown, the
    /// PLC symbol it was taken from ("" when entered by address) and its data type. SetS7Connector
    /// takes over a PLC symbol's operand (and, when asked, its name as the operand name).
    /// </summary>
    public interface IS7Connector
    {
        S7Operand Operand { get; }
        string S7OperandName { get; set; }
        string S7Symbol { get; set; }
        S7DataTypeEnum S7DataType { get; }
        void SetS7Connector(PlcSymbol symbol, bool setName);
    }

    /// <summary>
    /// A symbol of an S7 symbol table or data block: name, operand (null for a structure) and device
    /// type (0: a bit; else the size of the value in bytes). Structures hold their members as
    /// children.
    /// </summary>
    public class PlcSymbol
    {
        public PlcSymbol(PlcSymbol parent, string name, S7Operand operand, int deviceType)
        {
            Parent = parent;
            Name = name;
            Operand = operand;
            DeviceType = deviceType;
            if (parent != null)
                parent.Children.Add(this);
        }

        public PlcSymbol Parent { get; }
        public string Name { get; }
        public S7Operand Operand { get; }
        public int DeviceType { get; }
        public List<PlcSymbol> Children { get; } = new List<PlcSymbol>();

        /// <summary>
        /// A variable with a valid operand can be read; in symbol-only mode every variable can, as
        /// it is read by its name.
        /// </summary>
        public bool IsSupported(bool symbolOnly)
        {
            if (Children.Count > 0)
                return false;
            return symbolOnly || (Operand != null && Operand.GetError() == 0);
        }

        /// <summary>Finds the symbol (this one or a member) that has the operand <paramref name="operand"/>.</summary>
        public bool MatchesOperand(S7Operand operand, ref PlcSymbol found)
        {
            if (operand == null)
                return false;
            if (Operand != null && Operand.GetError() == 0 && string.Equals(Operand.Text, operand.Text, StringComparison.OrdinalIgnoreCase))
            {
                found = this;
                return true;
            }
            foreach (PlcSymbol child in Children)
            {
                if (child.MatchesOperand(operand, ref found))
                    return true;
            }
            return false;
        }

        /// <summary>Dotted path from the outermost symbol.</summary>
        public string GetFullSymbolName()
        {
            return Parent != null ? Parent.GetFullSymbolName() + "." + Name : Name;
        }

        public override string ToString()
        {
            return GetFullSymbolName();
        }
    }

    /// <summary>
    /// Settings of an S7 TCP/IP module: the CPU whose symbols are used (symbolic addressing when
    /// one is set), whether signals are read by symbol only, and whether the extended operands are
    /// offered.
    /// </summary>
    [Serializable]
    public class CModObjTS7
    {
        public string CPUName { get; set; } = "";
        public bool Symbolic { get { return !string.IsNullOrEmpty(CPUName); } }
        public bool SymbolOnly { get; set; }
        public bool ExtendedOperands { get; set; }
    }
}
