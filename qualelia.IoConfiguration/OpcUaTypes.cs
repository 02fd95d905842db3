using System;
using System.Collections.Generic;
using Opc.Ua;

namespace qualelia.IoConfiguration
{
    /// <summary>Data type of an OPC UA variable: the NodeId of the type (i=1 Boolean ... i=13 DateTime).</summary>
    public class OpcUATypeId : IEquatable<OpcUATypeId>
    {
        public OpcUATypeId(NodeId id)
        {
            Id = id ?? NodeId.Null;
        }

        public NodeId Id { get; private set; }

        public static readonly OpcUATypeId Boolean = new OpcUATypeId(new NodeId(1u));
        public static readonly OpcUATypeId Float = new OpcUATypeId(new NodeId(10u));

        public bool Equals(OpcUATypeId other) { return other != null && Id.Equals(other.Id); }
        public override bool Equals(object obj) { return Equals(obj as OpcUATypeId); }
        public override int GetHashCode() { return Id.GetHashCode(); }
        public override string ToString() { return Id.ToString(); }
    }

    /// <summary>An OPC UA data type: its id, name and, for a structure, its members.</summary>
    public class OpcUAType
    {
        public OpcUAType(OpcUATypeId id, string name, params OpcUATypeMember[] members)
        {
            Id = id;
            Name = name;
            Members = members;
        }

        public OpcUATypeId Id { get; private set; }
        public string Name { get; private set; }
        public OpcUATypeMember[] Members { get; private set; }
        public bool IsStructure { get { return Members.Length > 0; } }

        /// <summary>Stands for the folders (objects) of a browsed address space.</summary>
        public static readonly OpcUAType FolderType = new OpcUAType(new OpcUATypeId(new NodeId(61u)), "Folder");

        /// <summary>The built-in scalar types the acquisition can read or publish.</summary>
        public static readonly OpcUAType[] SimpleTypes = Simple("Boolean", "SByte", "Byte", "Int16", "UInt16", "Int32", "UInt32",
            "Int64", "UInt64", "Float", "Double", "String", "DateTime");

        private static OpcUAType[] Simple(params string[] names)
        {
            OpcUAType[] types = new OpcUAType[names.Length];
            for (int i = 0; i < names.Length; i++)
                types[i] = new OpcUAType(i == 0 ? OpcUATypeId.Boolean : i == 9 ? OpcUATypeId.Float : new OpcUATypeId(new NodeId((uint)i + 1)), names[i]);
            return types;
        }

        /// <summary>Supported: a simple type, or a structure whose members are all supported.</summary>
        public bool ioce()
        {
            if (!IsStructure)
                return Array.Exists(SimpleTypes, t => t.Id.Equals(Id));
            return Array.TrueForAll(Members, m => m.Type != null && m.Type.ioce());
        }

        /// <summary>The simple type with the id, or null.</summary>
        public static OpcUAType Find(OpcUATypeId id)
        {
            return id == null ? null : Array.Find(SimpleTypes, t => t.Id.Equals(id));
        }
    }

    public class OpcUATypeMember
    {
        public OpcUATypeMember(string name, OpcUAType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }
        public OpcUAType Type { get; private set; }
    }
}
