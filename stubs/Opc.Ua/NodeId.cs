// Stand-in for Opc.Ua.NodeId: an OPC UA node identifier (namespace index + numeric, string,
// GUID or opaque identifier) in the standard text form "ns=<index>;<i|s|g|b>=<value>",
// where "ns=0;" is left out. The null NodeId is namespace 0 with the identifier 0 ("i=0").
using System;
using System.Globalization;
using System.Linq;

namespace Opc.Ua
{
    public enum IdType
    {
        Numeric = 0,
        String = 1,
        Guid = 2,
        Opaque = 3,
    }

    [Serializable]
    public class NodeId : IEquatable<NodeId>
    {
        public static readonly NodeId Null = new NodeId(0u);

        public NodeId(uint value) : this(value, 0) { }

        public NodeId(uint value, ushort namespaceIndex)
        {
            IdType = IdType.Numeric;
            Identifier = value;
            NamespaceIndex = namespaceIndex;
        }

        public NodeId(string value, ushort namespaceIndex)
        {
            IdType = IdType.String;
            Identifier = value ?? string.Empty;
            NamespaceIndex = namespaceIndex;
        }

        public NodeId(Guid value, ushort namespaceIndex)
        {
            IdType = IdType.Guid;
            Identifier = value;
            NamespaceIndex = namespaceIndex;
        }

        public NodeId(byte[] value, ushort namespaceIndex)
        {
            IdType = IdType.Opaque;
            Identifier = value ?? new byte[0];
            NamespaceIndex = namespaceIndex;
        }

        public NodeId(NodeId value)
        {
            // In this stub a null argument gives a copy of the null NodeId, whereas Opc.Ua's copy
            // constructor throws ArgumentNullException.
            value = value ?? Null;
            IdType = value.IdType;
            Identifier = value.IdType == IdType.Opaque ? ((byte[])value.Identifier).Clone() : value.Identifier;
            NamespaceIndex = value.NamespaceIndex;
        }

        public ushort NamespaceIndex { get; private set; }
        public IdType IdType { get; private set; }

        /// <summary>uint, string, Guid or byte[] by IdType.</summary>
        public object Identifier { get; private set; }

        public bool IsNullNodeId
        {
            get
            {
                if (NamespaceIndex != 0) return false;
                switch (IdType)
                {
                    case IdType.Numeric: return (uint)Identifier == 0;
                    case IdType.String: return ((string)Identifier).Length == 0;
                    case IdType.Guid: return (Guid)Identifier == Guid.Empty;
                    default: return ((byte[])Identifier).Length == 0;
                }
            }
        }

        /// <summary>Reads the text form; null or empty text gives the null NodeId.</summary>
        public static NodeId Parse(string text)
        {
            // In this stub, bad text throws FormatException, or the exception of the Guid or
            // Base64 parser. Opc.Ua's Parse catches any such failure and throws a
            // ServiceResultException with BadNodeIdInvalid instead.
            if (string.IsNullOrEmpty(text)) return Null;
            ushort ns = 0;
            string rest = text;
            if (rest.StartsWith("ns=", StringComparison.Ordinal))
            {
                int semi = rest.IndexOf(';');
                if (semi < 0 || !ushort.TryParse(rest.Substring(3, semi - 3), NumberStyles.None, CultureInfo.InvariantCulture, out ns))
                    throw new FormatException("Invalid NodeId namespace: " + text);
                rest = rest.Substring(semi + 1);
            }
            if (rest.Length < 2 || rest[1] != '=')
                throw new FormatException("Invalid NodeId: " + text);
            string value = rest.Substring(2);
            switch (rest[0])
            {
                case 'i':
                    uint number;
                    if (!uint.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out number))
                        throw new FormatException("Invalid numeric NodeId: " + text);
                    return new NodeId(number, ns);
                case 's':
                    return new NodeId(value, ns);
                case 'g':
                    return new NodeId(Guid.Parse(value), ns);
                case 'b':
                    return new NodeId(Convert.FromBase64String(value), ns);
                default:
                    throw new FormatException("Invalid NodeId type: " + text);
            }
        }

        public static implicit operator NodeId(string text)
        {
            return Parse(text);
        }

        public override string ToString()
        {
            string prefix = NamespaceIndex != 0 ? "ns=" + NamespaceIndex.ToString(CultureInfo.InvariantCulture) + ";" : string.Empty;
            switch (IdType)
            {
                case IdType.Numeric: return prefix + "i=" + ((uint)Identifier).ToString(CultureInfo.InvariantCulture);
                case IdType.String: return prefix + "s=" + (string)Identifier;
                case IdType.Guid: return prefix + "g=" + ((Guid)Identifier).ToString("D");
                default: return prefix + "b=" + Convert.ToBase64String((byte[])Identifier);
            }
        }

        public bool Equals(NodeId other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (NamespaceIndex != other.NamespaceIndex || IdType != other.IdType) return false;
            if (IdType == IdType.Opaque) return ((byte[])Identifier).SequenceEqual((byte[])other.Identifier);
            return Identifier.Equals(other.Identifier);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as NodeId);
        }

        public override int GetHashCode()
        {
            int hash = IdType == IdType.Opaque
                ? ((byte[])Identifier).Aggregate(17, (h, b) => h * 31 + b)
                : Identifier.GetHashCode();
            return hash ^ (NamespaceIndex << 16) ^ (int)IdType;
        }

        public static bool operator ==(NodeId a, NodeId b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(NodeId a, NodeId b)
        {
            return !(a == b);
        }
    }

    /// <summary>NodeIds of standard objects (OPC UA namespace 0).</summary>
    public static class ObjectIds
    {
        public static readonly NodeId ObjectsFolder = new NodeId(85u);
    }

    /// <summary>NodeIds of standard variable types (OPC UA namespace 0).</summary>
    public static class VariableTypeIds
    {
        public static readonly NodeId DataItemType = new NodeId(2365u);
    }
}
