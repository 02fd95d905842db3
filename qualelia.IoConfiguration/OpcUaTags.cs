using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Opc.Ua;

// The OPC UA client's tag model: the variables and folders of a server's address space as browsed
// online or read from an address book, with array elements and structure members. A tag is written
// as its parameters "nodeid[1,2]#member[3]#member" (node id, element indexes, member path).
namespace qualelia.IoConfiguration
{
    /// <summary>A step into a structure: the member's name and, for an array member, the element indexes.</summary>
    [Serializable]
    public class OpcUAStructMember
    {
        public OpcUAStructMember(string name, int[] arrayIndexes = null)
        {
            Name = name ?? "";
            ArrayIndexes = arrayIndexes;
        }

        public OpcUAStructMember(OpcUAStructMember other) : this(other.Name, (int[])other.ArrayIndexes?.Clone()) { }

        public string Name { get; set; }
        public int[] ArrayIndexes { get; set; }

        public override string ToString() { return Name + OpcUATag.FormatIndexes(ArrayIndexes); }
    }

    [Serializable]
    public class OpcUATag : IComparable<OpcUATag>
    {
        private const char MemberSeparator = '#';

        public string Name { get; set; } = "";
        public string Comment { get; set; } = "";
        public NodeId NodeId { get; set; } = NodeId.Null;
        /// <summary>The data type; FolderType for folders, null when unknown.</summary>
        public OpcUAType Type { get; set; }
        public OpcUATag Parent { get; set; }
        public List<OpcUATag> SubTags { get; } = new List<OpcUATag>();
        /// <summary>Set on a tag that stands for a member of its parent's structure.</summary>
        public OpcUAStructMember StructMember { get; set; }
        /// <summary>The element of an array tag this tag currently stands for; null: the whole tag.</summary>
        public int[] Indexes { get; set; }

        public virtual int Dimension { get { return 0; } }
        public bool HasChildren { get { return SubTags.Count > 0; } }
        public bool IsStructure { get { return Type != null && Type.IsStructure; } }
        public bool IsDigital { get { return Type != null && Type.Name == "Boolean"; } }

        public void AddChild(OpcUATag tag)
        {
            tag.Parent = this;
            SubTags.Add(tag);
        }

        public void ClearIndex() { Indexes = null; }

        /// <summary>The members of a structure tag as tags of their own.</summary>
        public OpcUATag[] Expand()
        {
            if (!IsStructure)
                return new OpcUATag[0];
            return Type.Members.Select(m => new OpcUATag
            {
                Name = m.Name,
                Type = m.Type,
                NodeId = NodeId,
                Parent = this,
                StructMember = new OpcUAStructMember(m.Name),
            }).ToArray();
        }

        /// <summary>Node id of the variable, element indexes and member path of this tag.</summary>
        public void GetTagParameters(out NodeId nodeId, out int[] indexes, out OpcUAStructMember[] members)
        {
            List<OpcUAStructMember> path = new List<OpcUAStructMember>();
            OpcUATag t = this;
            while (t.StructMember != null && t.Parent != null)
            {
                path.Insert(0, new OpcUAStructMember(t.StructMember.Name, (int[])t.Indexes?.Clone()));
                t = t.Parent;
            }
            nodeId = t.NodeId;
            indexes = (int[])t.Indexes?.Clone();
            members = path.Count > 0 ? path.ToArray() : null;
        }

        public string GetFullNodeId()
        {
            GetTagParameters(out NodeId id, out int[] indexes, out OpcUAStructMember[] members);
            return FormatTagParameters(id, indexes, members);
        }

        /// <summary>The names from the top folder down, '.' separated, with element indexes.</summary>
        public string GetFullSymbolName()
        {
            string own = Name + FormatIndexes(Indexes);
            return Parent == null ? own : Parent.GetFullSymbolName() + "." + own;
        }

        /// <summary>The index ranges of an array, e.g. "[0..9]" or "[1..3,0..4]".</summary>
        public virtual string GetDimensionsSuffix() { return ""; }

        public bool ContainsSupported(bool extended, bool forDisplay) { return Contains(t => IsSupported(t, extended), forDisplay); }
        public bool ContainsAnalog(bool extended, bool forDisplay) { return Contains(t => IsSupported(t, extended) && t.Name != "Boolean" && t.Name != "String", forDisplay); }
        public bool ContainsDigital(bool extended, bool forDisplay) { return Contains(t => t.Name == "Boolean", forDisplay); }
        public bool ContainsText(bool extended, bool forDisplay) { return Contains(t => t.Name == "String", forDisplay); }

        /// <summary>64 bit integers and time stamps only with extended support.</summary>
        private static bool IsSupported(OpcUAType t, bool extended)
        {
            if (!t.ioce())
                return false;
            return extended || (t.Name != "Int64" && t.Name != "UInt64" && t.Name != "DateTime");
        }

        /// <summary>The tag's type, a member of its structure or (for display) one of its subtags passes the test.</summary>
        private bool Contains(Func<OpcUAType, bool> test, bool forDisplay)
        {
            if (Type != null && Contains(Type, test))
                return true;
            return forDisplay && SubTags.Exists(s => s.Contains(test, true));
        }

        private static bool Contains(OpcUAType type, Func<OpcUAType, bool> test)
        {
            if (type.IsStructure)
                return type.Members.Any(m => m.Type != null && Contains(m.Type, test));
            return test(type);
        }

        public int CompareTo(OpcUATag other)
        {
            return other == null ? 1 : string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString() { return Name; }

        internal static string FormatIndexes(int[] indexes)
        {
            if (indexes == null || indexes.Length == 0)
                return "";
            return "[" + string.Join(",", indexes.Select(i => i.ToString(CultureInfo.InvariantCulture))) + "]";
        }

        public static string FormatTagParameters(NodeId nodeId, int[] indexes, OpcUAStructMember[] members)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(nodeId == null ? "" : nodeId.ToString());
            sb.Append(FormatIndexes(indexes));
            if (members != null)
                foreach (OpcUAStructMember m in members)
                    sb.Append(MemberSeparator).Append(m);
            return sb.ToString();
        }

        /// <summary>
        /// Reads text written by FormatTagParameters. Indexes and members are taken only where
        /// allowed; on failure the references are left as they were and false is returned.
        /// </summary>
        public static bool TryParse(string text, bool allowIndexes, bool allowMembers, ref NodeId nodeId, ref int[] indexes, ref OpcUAStructMember[] members)
        {
            if (string.IsNullOrWhiteSpace(text))
                return false;
            string[] parts = text.Trim().Split(MemberSeparator);
            if (parts.Length > 1 && !allowMembers)
                return false;
            int[] idx;
            string idText = SplitIndexes(parts[0], out idx);
            if (idText == null || (idx != null && !allowIndexes))
                return false;
            NodeId id;
            try { id = NodeId.Parse(idText); }
            catch (FormatException) { return false; }
            List<OpcUAStructMember> list = new List<OpcUAStructMember>();
            for (int i = 1; i < parts.Length; i++)
            {
                int[] memberIdx;
                string name = SplitIndexes(parts[i], out memberIdx);
                if (string.IsNullOrEmpty(name) || (memberIdx != null && !allowIndexes))
                    return false;
                list.Add(new OpcUAStructMember(name, memberIdx));
            }
            nodeId = id;
            indexes = idx;
            members = list.Count > 0 ? list.ToArray() : null;
            return true;
        }

        /// <summary>"name[1,2]" gives "name" and {1, 2}; text without brackets has no indexes; null when malformed.</summary>
        private static string SplitIndexes(string text, out int[] indexes)
        {
            indexes = null;
            if (!text.EndsWith("]"))
                return text;
            int open = text.LastIndexOf('[');
            if (open < 0)
                return null;
            List<int> list = new List<int>();
            foreach (string p in text.Substring(open + 1, text.Length - open - 2).Split(','))
            {
                int v;
                if (!int.TryParse(p.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                    return null;
                list.Add(v);
            }
            indexes = list.ToArray();
            return text.Substring(0, open);
        }
    }

    /// <summary>An array variable: the index range of each dimension (inclusive bounds).</summary>
    [Serializable]
    public class OpcUAArrayTag : OpcUATag
    {
        public OpcUAArrayTag(int[] firstIndex, int[] lastIndex)
        {
            FirstIndex = firstIndex ?? new int[0];
            LastIndex = lastIndex ?? new int[0];
        }

        /// <summary>The element of the array at the indexes (a copy of the tag standing for it).</summary>
        public OpcUAArrayTag(OpcUAArrayTag array, int[] indexes) : this(array.FirstIndex, array.LastIndex)
        {
            Name = array.Name;
            Comment = array.Comment;
            NodeId = array.NodeId;
            Type = array.Type;
            Parent = array.Parent;
            StructMember = array.StructMember;
            Indexes = (int[])indexes?.Clone();
        }

        public int[] FirstIndex { get; private set; }
        public int[] LastIndex { get; private set; }

        public override int Dimension { get { return FirstIndex.Length; } }

        public override string GetDimensionsSuffix()
        {
            return "[" + string.Join(",", FirstIndex.Select((f, i) => f + ".." + LastIndex[i])) + "]";
        }
    }
}
