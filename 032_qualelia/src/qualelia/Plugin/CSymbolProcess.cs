using System.Collections.Generic;

namespace qualelia.Plugin
{
    /// <summary>
    /// A node of a TwinCAT address book's symbol tree (CSymbolConfiguration): a program or the global variable list
    /// with their variables; Kind says whether it is a global variable (CSymbolHelper.IsResourceOrGlobal), Type its
    /// members. RefillTree makes its children from its type's members.
    /// </summary>
    public class CSymbolProcess
    {
        readonly string fullName;

        public CSymbolProcess(object parent, string name, string fullName, int kind, int imageIndex, CSymbolType type)
        {
            Parent = parent;
            Name = name;
            this.fullName = fullName;
            Kind = kind;
            ImageIndex = imageIndex;
            Type = type ?? new CSymbolType();
        }

        public object Parent { get; }
        public string Name { get; }
        public int Kind { get; }
        public int ImageIndex { get; }
        public CSymbolType Type { get; }
        public List<CSymbolProcess> Children { get; } = new List<CSymbolProcess>();

        /// <summary>A task's watchdog entry (never one of an address book's programs or variables).</summary>
        public bool IsProcessWatchDog { get; set; }

        public string GetFullSymbolName()
        {
            return fullName;
        }

        public void RefillTree()
        {
            Children.Clear();
            CSymbolType type = (Type as CSymbolTypeReference)?.ReferencedType ?? Type;
            foreach (CSymbolMember member in type.Members)
                Children.Add(new CSymbolProcess(this, member.Name, fullName + "." + member.Name, member.Type.Kind, 10, member.Type));
        }
    }
}
