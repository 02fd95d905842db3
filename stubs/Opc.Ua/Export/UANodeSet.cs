// Stand-in for Opc.Ua.Export: the classes of a NodeSet2 XML file (UANodeSet schema of the
// OPC UA specification), read with XmlSerializer. NodeIds and aliases stay as the file writes them.
using System.IO;
using System.Xml.Serialization;

namespace Opc.Ua.Export
{
    /// <summary>
    /// Unlike the Opc.Ua.Export classes, these classes read only the members declared here.
    /// XmlSerializer passes over any other element or attribute of a file without error, so parts
    /// such as the Models list or a variable's Value and AccessLevel are lost on reading.
    /// </summary>
    [XmlType(Namespace = UANodeSet.Xmlns)]
    [XmlRoot("UANodeSet", Namespace = UANodeSet.Xmlns)]
    public class UANodeSet
    {
        public const string Xmlns = "http://opcfoundation.org/UA/2011/03/UANodeSet.xsd";

        [XmlArrayItem("Uri")]
        public string[] NamespaceUris;

        [XmlArrayItem("Alias")]
        public NodeIdAlias[] Aliases = new NodeIdAlias[0];

        [XmlElement("UAObject", typeof(UAObject))]
        [XmlElement("UAVariable", typeof(UAVariable))]
        [XmlElement("UAMethod", typeof(UAMethod))]
        [XmlElement("UAView", typeof(UAView))]
        [XmlElement("UAObjectType", typeof(UAObjectType))]
        [XmlElement("UAVariableType", typeof(UAVariableType))]
        [XmlElement("UADataType", typeof(UADataType))]
        [XmlElement("UAReferenceType", typeof(UAReferenceType))]
        public UANode[] Items = new UANode[0];

        public static UANodeSet Read(Stream istrm)
        {
            return (UANodeSet)new XmlSerializer(typeof(UANodeSet)).Deserialize(istrm);
        }
    }

    /// <summary>&lt;Alias Alias="Double"&gt;i=11&lt;/Alias&gt;</summary>
    [XmlType(Namespace = UANodeSet.Xmlns)]
    public class NodeIdAlias
    {
        [XmlAttribute]
        public string Alias;

        [XmlText]
        public string Value;
    }

    [XmlType(Namespace = UANodeSet.Xmlns)]
    public class LocalizedText
    {
        [XmlAttribute]
        public string Locale;

        [XmlText]
        public string Value;
    }

    /// <summary>&lt;Reference ReferenceType="Organizes" IsForward="false"&gt;i=85&lt;/Reference&gt;</summary>
    [XmlType(Namespace = UANodeSet.Xmlns)]
    public class Reference
    {
        [XmlAttribute]
        public string ReferenceType;

        [XmlAttribute]
        [System.ComponentModel.DefaultValue(true)]
        public bool IsForward = true;

        [XmlText]
        public string Value;
    }

    [XmlType(Namespace = UANodeSet.Xmlns)]
    public class UANode
    {
        [XmlAttribute]
        public string NodeId;

        [XmlAttribute]
        public string BrowseName;

        [XmlElement("DisplayName")]
        public LocalizedText[] DisplayName;

        [XmlElement("Description")]
        public LocalizedText[] Description;

        [XmlArrayItem("Reference")]
        public Reference[] References = new Reference[0];
    }

    [XmlType(Namespace = UANodeSet.Xmlns)]
    public class UAObject : UANode { }

    [XmlType(Namespace = UANodeSet.Xmlns)]
    public class UAVariable : UANode
    {
        /// <summary>An alias name or a NodeId; BaseDataType when the file gives none.</summary>
        [XmlAttribute]
        [System.ComponentModel.DefaultValue("i=24")]
        public string DataType = "i=24";

        [XmlAttribute]
        [System.ComponentModel.DefaultValue(-1)]
        public int ValueRank = -1;

        [XmlAttribute]
        public string ArrayDimensions;
    }

    [XmlType(Namespace = UANodeSet.Xmlns)]
    public class UAMethod : UANode { }

    [XmlType(Namespace = UANodeSet.Xmlns)]
    public class UAView : UANode { }

    [XmlType(Namespace = UANodeSet.Xmlns)]
    public class UAObjectType : UANode { }

    [XmlType(Namespace = UANodeSet.Xmlns)]
    public class UAVariableType : UANode { }

    [XmlType(Namespace = UANodeSet.Xmlns)]
    public class UADataType : UANode { }

    [XmlType(Namespace = UANodeSet.Xmlns)]
    public class UAReferenceType : UANode { }
}
