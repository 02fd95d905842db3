using System;
using System.Collections.Generic;
using qualelia;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A symbol of a Sigmatek controller as the symbol browser lists it: name, type name and data
    /// type; structures and arrays carry their members or elements in Composite.
    /// </summary>
    public class OItemSymbol
    {
        public OItemSymbol(string name, string type, DataType datatype)
        {
            Name = name;
            Type = type;
            Datatype = datatype;
        }

        public string Name { get; }
        /// <summary>Type name as the controller gives it.</summary>
        public string Type { get; }
        public DataType Datatype { get; }
        /// <summary>The I/O manager can read the symbol.</summary>
        public bool Supported { get; set; } = true;
        public bool IsArray { get; set; }
        /// <summary>Members of a structure or elements of an array; null for a simple symbol.</summary>
        public CompositeData Composite { get; set; }

        public bool IsStruct { get { return Composite != null; } }
        public bool IsBool { get { return Datatype == DataType.dtBool; } }

        /// <summary>The members or elements of a composite symbol.</summary>
        public class CompositeData
        {
            public List<OItemSymbol> Children { get; } = new List<OItemSymbol>();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A symbol of an MMC controller: a variable (Items null) or a structure of symbols; an array
    /// has Count elements of Size bytes, Index picks the element the full name and the address
    /// refer to. It is the symbol the browser hands over to the MMC module page (iocakf).
    /// </summary>
    public class CMmcsym : iocakf
    {
        public CMmcsym(CMmcsym parent, string name, int address, int size, int count, int varTypeId)
        {
            Parent = parent;
            Name = name;
            Address = address;
            Size = size;
            Count = Math.Max(1, count);
            VarTypeId = varTypeId;
        }

        public CMmcsym Parent { get; }
        public string Name { get; }
        /// <summary>Address of the first element.</summary>
        public int Address { get; }
        /// <summary>Size of one element in bytes.</summary>
        public int Size { get; }
        public int Count { get; }
        /// <summary>Index into the MMC variable types (0: no readable type).</summary>
        public int VarTypeId { get; }
        /// <summary>Members of a structure; null for a variable.</summary>
        public List<CMmcsym> Items { get; set; }

        private int index;

        public int Index
        {
            get { return index; }
            set { index = Math.Max(0, Math.Min(Count - 1, value)); }
        }

        /// <summary>Address of the chosen element.</summary>
        public int GetAddress()
        {
            return Address + Index * Size;
        }

        /// <summary>Dotted path from the outermost structure, with "[i]" after arrays.</summary>
        public string GetFullSymbolName()
        {
            string name = Count > 1 ? Name + "[" + Index + "]" : Name;
            return Parent != null ? Parent.GetFullSymbolName() + "." + name : name;
        }

        public override string ToString()
        {
            return GetFullSymbolName();
        }
    }
}
