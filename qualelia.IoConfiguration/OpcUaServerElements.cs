using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using Opc.Ua;
using Opc.Ua.Export;
using qualelia;
using qualelia.IoConfiguration;

// The elements of the OPC UA server's address space as the I/O manager's server tree shows them:
// the folders of the exported modules and signals (iocanw), the write tags a client writes into
// the acquisition (iocanx > iocany > iocanz > iocaoa) and the units imported from NodeSet files
// (iocaoc > iocaob), whose variables get a signal assigned.

/// <summary>What the tree may do with an element (copy, paste, remove, add).</summary>
[Flags]
public enum iocant
{
    None = 0,
    iocb = 1,
    iocc = 2,
    iocg = 4,
    iocj = 8,
    CanRenameOrDelete = iocb,
    TestReadEnabled = iocg,
}

/// <summary>How the server forms the NodeIds: from the browse names (the path) or from the numbers.</summary>
public enum iocanu
{
    BrowseNames = 0,
    NodeId = 1,
}

/// <summary>Which signal comment the server gives as the description.</summary>
public enum iocanr
{
    Comment1 = 0,
    Comment2 = 1,
    Comment1And2 = 2,
}

/// <summary>
/// An element of the server's address space: name, number within its parent, namespace index,
/// children (iocf, null for a variable) and what the tree may do with it (iocp). Its NodeId (iokc)
/// is the path of names or numbers from the root, as the mode (iocanu) says.
/// </summary>
public abstract class iocanv
{
    protected iocanv(iocanv parent, string name, uint number, ushort ns, bool folder)
    {
        Parent = parent;
        Name = name ?? "";
        Number = number;
        Namespace = ns;
        if (folder)
            iocf = new List<iocanv>();
    }

    [Browsable(false)] public iocanv Parent { get; private set; }
    public string Name { get; set; }
    public string Description { get; set; } = "";
    [Browsable(false)] public uint Number { get; set; }
    [Browsable(false)] public ushort Namespace { get; protected set; }
    [Browsable(false)] public iocanu Mode { get; private set; }

    /// <summary>Array length of a variable; 0 for a scalar.</summary>
    public int ioce { get; set; }

    [Browsable(false)] public iocant iocp { get; protected set; }
    [Browsable(false)] public List<iocanv> iocf { get; private set; }

    /// <summary>A folder (shown with the folder image), else a value.</summary>
    [Browsable(false)] public bool iocq { get { return iocf != null; } }

    /// <summary>Last value the running server reported for the node (diagnostics).</summary>
    [ReadOnly(true)] public string CurrentValue { get; set; } = "";

    /// <summary>The text the tree shows.</summary>
    [Browsable(false)] public virtual string iokb { get { return Name; } }

    [Browsable(false)] public virtual NodeId iokc
    {
        get { return Mode == iocanu.NodeId ? new NodeId(NumberPath, Namespace) : new NodeId(NamePath, Namespace); }
    }

    /// <summary>The key of the element's tree node (its NodeId, new after a rename).</summary>
    [Browsable(false)] public object iojy { get { return iokc; } }

    private string NumberPath { get { return Parent == null ? Name : Parent.NumberPath + "." + Number; } }
    private string NamePath { get { return Parent == null ? Name : Parent.NamePath + "." + Name; } }

    /// <summary>Most children a folder takes (their numbers are 0 .. capacity-1).</summary>
    protected virtual int Capacity { get { return 0; } }

    /// <summary>The lowest child number not in use, or -1 when the folder is full.</summary>
    public int ioca()
    {
        for (uint nr = 0; nr < Capacity; nr++)
            if (iocf == null || !iocf.Exists(c => c.Number == nr))
                return (int)nr;
        return -1;
    }

    public void ioca(iocanv child)
    {
        if (child.Parent != null && child.Parent != this && child.Parent.iocf != null)
            child.Parent.iocf.Remove(child);
        child.Parent = this;
        if (iocf == null)
            iocf = new List<iocanv>();
        if (!iocf.Contains(child))
            iocf.Add(child);
    }

    /// <summary>Sets how the NodeIds are formed; withChildren passes it on to the children.</summary>
    public void ioca(iocanu mode, bool withChildren)
    {
        Mode = mode;
        if (withChildren && iocf != null)
            foreach (iocanv c in iocf)
                c.ioca(mode, true);
    }

    /// <summary>Takes the element out of its parent.</summary>
    public void iolr()
    {
        if (Parent != null && Parent.iocf != null)
            Parent.iocf.Remove(this);
    }

    /// <summary>The element with its children as XML (copy, and saving with the configuration).</summary>
    public XmlElement iols(XmlDocument doc)
    {
        XmlElement e = doc.CreateElement(GetType().Name);
        Write(e);
        if (iocf != null)
            foreach (iocanv c in iocf)
                e.AppendChild(c.iols(doc));
        return e;
    }

    /// <summary>Takes name, number, settings and children from the XML that iols wrote.</summary>
    public void iolt(XmlElement e)
    {
        Read(e);
        if (iocf == null)
            return;
        iocf.Clear();
        foreach (XmlNode n in e.ChildNodes)
        {
            iocanv c = n is XmlElement ? CreateChild((XmlElement)n) : null;
            if (c != null)
            {
                c.Mode = Mode;
                c.iolt((XmlElement)n);
                ioca(c);
            }
        }
    }

    protected virtual iocanv CreateChild(XmlElement e) { return null; }

    protected virtual void Write(XmlElement e)
    {
        e.SetAttribute("Name", Name);
        e.SetAttribute("Nr", Number.ToString());
        if (Description.Length > 0) e.SetAttribute("Description", Description);
        if (ioce != 0) e.SetAttribute("Length", ioce.ToString());
    }

    protected virtual void Read(XmlElement e)
    {
        Name = e.GetAttribute("Name");
        Number = (uint)iocagx.Int(e, "Nr");
        Description = e.GetAttribute("Description");
        ioce = iocagx.Int(e, "Length");
    }
}

/// <summary>A folder or variable of the server: the root, the exported modules, their signals and the write tags.</summary>
public class iocanw : iocanv
{
    /// <summary>The root folder of the server's namespace.</summary>
    public iocanw(string rootName) : base(null, rootName, 0, 3, true) { }

    public iocanw(iocanw parent, string name, uint number, string description, ushort ns) : base(parent, name, number, ns, true)
    {
        Description = description ?? "";
    }

    /// <summary>A variable of the data type (of the variable type, e.g. DataItemType).</summary>
    public iocanw(iocanw parent, string name, OpcUATypeId dataType, uint number, string description, object value, ushort ns, NodeId variableType)
        : base(parent, name, number, ns, false)
    {
        Description = description ?? "";
        DataType = dataType;
        Value = value;
        VariableType = variableType;
    }

    [Browsable(false)] public OpcUATypeId DataType { get; set; }
    [Browsable(false)] public object Value { get; set; }
    [Browsable(false)] public NodeId VariableType { get; set; }

    /// <summary>The browse names of a module, connector and signal: their names, a number when they have none.</summary>
    public static string ioca(CModule module) { return string.IsNullOrEmpty(module.Name) ? "Module " + module.ModuleNr : module.Name; }
    public static string ioca(CConnector connector) { return string.IsNullOrEmpty(connector.Name) ? "Connector " + connector.BaseId.SignalNr : connector.Name; }
    public static string ioca(CSignal signal) { return string.IsNullOrEmpty(signal.Name) ? signal.Id.ToString() : signal.Name; }

    public void ioca(iocanu mode, CModule module) { ioca(mode, false); }
    public void ioca(iocanu mode, CConnector connector) { ioca(mode, false); }

    /// <summary>Sets the NodeId mode and takes the signal's comments as the description.</summary>
    public void ioca(iocanu mode, CSignal signal)
    {
        ioca(mode, false);
        Description = string.IsNullOrEmpty(signal.Comment2) ? signal.Comment1 ?? "" : (signal.Comment1 + " " + signal.Comment2).Trim();
    }
}

/// <summary>The folder of the write tags.</summary>
public class iocanx : iocanw
{
    public const int MaxWriteTags = 256;

    public iocanx(iocanw root) : base(root, "WriteTags", 4, "", 3)
    {
        iocp = iocant.iocc | iocant.iocj;
    }

    protected override int Capacity { get { return MaxWriteTags; } }
}

/// <summary>
/// A write tag: a set of analog and digital tags (iocanz groups) that clients write; the I/O
/// manager maps it to a virtual module (iocb, -1 while unassigned) whose signals read the tags.
/// </summary>
public class iocany : iocanw
{
    public iocany(iocagx config, iocanw parent, string name, uint number) : base(parent, name, number, "", 3)
    {
        base.iocp = iocant.iocb | iocant.iocg;
    }

    /// <summary>The write tag's number.</summary>
    public new uint iocp { get { return Number; } set { Number = value; } }

    /// <summary>Number of the module the tag is mapped to; -1 when there is none.</summary>
    [Browsable(false)] public int iocb { get; set; } = -1;

    /// <summary>Makes the analog and the digital group, each taking up to the given number of tags.</summary>
    public void ioca(int analogTags, int digitalTags)
    {
        iocf.Clear();
        ioca(new iocanz(this, false, analogTags));
        ioca(new iocanz(this, true, digitalTags));
    }

    protected override iocanv CreateChild(XmlElement e)
    {
        return e.Name == "iocanz" ? new iocanz(this, e.GetAttribute("Digital") == "1", iocagx.Int(e, "Capacity")) : null;
    }

    protected override void Write(XmlElement e)
    {
        base.Write(e);
        e.SetAttribute("Module", iocb.ToString());
    }

    protected override void Read(XmlElement e)
    {
        base.Read(e);
        iocb = e.HasAttribute("Module") ? iocagx.Int(e, "Module") : -1;
    }
}

/// <summary>The analog or digital (ioca) tags of a write tag, up to a number of tags.</summary>
public class iocanz : iocanw
{
    private readonly int capacity;

    public iocanz(iocany parent, bool digital, int capacity) : base(parent, digital ? "Digital" : "Analog", digital ? 1u : 0u, "", 3)
    {
        ioca = digital;
        this.capacity = capacity;
        iocp = iocant.iocc | iocant.iocj;
    }

    public new bool ioca { get; private set; }

    protected override int Capacity { get { return capacity; } }

    protected override iocanv CreateChild(XmlElement e)
    {
        return e.Name == "iocaoa" ? new iocaoa(this, "", 0, ioca) : null;
    }

    protected override void Write(XmlElement e)
    {
        base.Write(e);
        e.SetAttribute("Digital", ioca ? "1" : "0");
        e.SetAttribute("Capacity", capacity.ToString());
    }
}

/// <summary>A tag of a write tag group: its number (iocp), data type and whether it is in use (iocr).</summary>
public class iocaoa : iocanw
{
    private readonly bool digital;

    public iocaoa(iocanw parent, string name, uint number, bool digital)
        : base(parent, name, digital ? OpcUATypeId.Boolean : OpcUATypeId.Float, number, "", null, 3, VariableTypeIds.DataItemType)
    {
        this.digital = digital;
        base.iocp = iocant.iocb | iocant.iocg;
    }

    public new uint iocp { get { return Number; } set { Number = value; } }

    [Editor(typeof(OpcUAServerTag_DataTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public new OpcUATypeId DataType { get { return base.DataType; } set { base.DataType = value; } }

    /// <summary>The tag is mapped to a signal when its write tag is assigned.</summary>
    public bool iocr { get; set; } = true;

    /// <summary>Fits the data type to the group: Boolean in a digital group, no Boolean in an analog one.</summary>
    public new void ioca()
    {
        if (digital)
            DataType = OpcUATypeId.Boolean;
        else if (DataType == null || DataType.Equals(OpcUATypeId.Boolean))
            DataType = OpcUATypeId.Float;
    }

    /// <summary>The NodeId the signal reads (at the path when one is given) and the tag's type from the types.</summary>
    public Tuple<NodeId, OpcUAType> ioca(string path, Dictionary<OpcUATypeId, OpcUAType> types)
    {
        OpcUAType type;
        if (DataType == null || types == null || !types.TryGetValue(DataType, out type))
            type = null;
        return Tuple.Create(path == null ? iokc : new NodeId(path, Namespace), type);
    }

    protected override void Write(XmlElement e)
    {
        base.Write(e);
        e.SetAttribute("DataType", (DataType ?? OpcUATypeId.Float).ToString());
        e.SetAttribute("Used", iocr ? "1" : "0");
    }

    protected override void Read(XmlElement e)
    {
        base.Read(e);
        DataType = new OpcUATypeId(NodeId.Parse(e.GetAttribute("DataType")));
        iocr = e.GetAttribute("Used") != "0";
        ioca();
    }
}

/// <summary>
/// A node of an imported NodeSet: the acquisition signal assigned to it (iocz) feeds a variable;
/// only variables with a known data type can be assigned (iocb). Its NodeId is the file's, with
/// the namespace moved to the index its unit (iocaoc) got.
/// </summary>
public class iocaob : iocanv
{
    private readonly string fileNodeId;

    public iocaob(UANode node, OpcUATypeId dataType)
        : base(null, NodeName(node), 0, 0, !(node is UAVariable))
    {
        fileNodeId = node.NodeId;
        DataType = dataType;
        UAVariable v = node as UAVariable;
        int length;
        if (v != null && v.ValueRank >= 1 && int.TryParse((v.ArrayDimensions ?? "").Split(',')[0], out length))
            ioce = length;
        if (node.Description != null && node.Description.Length > 0)
            Description = node.Description[0].Value ?? "";
        iocb = v != null && dataType != null;
    }

    private static string NodeName(UANode node)
    {
        if (node.DisplayName != null && node.DisplayName.Length > 0 && !string.IsNullOrEmpty(node.DisplayName[0].Value))
            return node.DisplayName[0].Value;
        string name = node.BrowseName ?? "";
        int colon = name.IndexOf(':');
        return colon >= 0 ? name.Substring(colon + 1) : name;
    }

    [Browsable(false)] public OpcUATypeId DataType { get; private set; }

    /// <summary>A signal can be assigned (a variable of a known type).</summary>
    [Browsable(false)] public bool iocb { get; private set; }

    /// <summary>The assigned signal; Unassigned when none.</summary>
    [Editor(typeof(iocaog), typeof(System.Drawing.Design.UITypeEditor))]
    public SignalId iocz { get; set; } = SignalId.Unassigned;

    public override NodeId iokc
    {
        get
        {
            NodeId id = NodeId.Parse(fileNodeId);
            iocanv unit = this;
            while (unit != null && !(unit is iocaoc))
                unit = unit.Parent;
            ushort first = unit == null ? (ushort)0 : ((iocaoc)unit).FirstNamespace;
            if (id.NamespaceIndex == 0 || first == 0)
                return id;
            ushort ns = (ushort)(first + id.NamespaceIndex - 1);
            switch (id.IdType)
            {
                case IdType.Numeric: return new NodeId((uint)id.Identifier, ns);
                case IdType.String: return new NodeId((string)id.Identifier, ns);
                case IdType.Guid: return new NodeId((Guid)id.Identifier, ns);
                default: return new NodeId((byte[])id.Identifier, ns);
            }
        }
    }

    protected override iocanv CreateChild(XmlElement e)
    {
        return e.Name == "iocaob" ? Load(e) : null;
    }

    protected override void Write(XmlElement e)
    {
        base.Write(e);
        e.SetAttribute("NodeId", fileNodeId);
        if (!iocq) e.SetAttribute("Variable", "1");
        if (DataType != null) e.SetAttribute("DataType", DataType.ToString());
        if (iocz != SignalId.Unassigned) e.SetAttribute("Signal", iocz.ToString());
    }

    protected override void Read(XmlElement e)
    {
        base.Read(e);
        iocz = e.HasAttribute("Signal") ? SignalId.Parse(e.GetAttribute("Signal")) : SignalId.Unassigned;
    }

    /// <summary>The node iols wrote, with its children.</summary>
    internal static iocaob Load(XmlElement e)
    {
        UANode node = e.GetAttribute("Variable") == "1" ? new UAVariable() : new UANode();
        node.NodeId = e.GetAttribute("NodeId");
        node.DisplayName = new[] { new LocalizedText { Value = e.GetAttribute("Name") } };
        OpcUATypeId type = e.HasAttribute("DataType") ? new OpcUATypeId(NodeId.Parse(e.GetAttribute("DataType"))) : null;
        iocaob n = e.Name == "iocaoc" ? new iocaoc(node, type, (e.GetAttribute("Uris") ?? "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)) : new iocaob(node, type);
        n.iolt(e);
        return n;
    }
}

/// <summary>The root of an imported NodeSet (a unit): its namespace URIs (iocac) and the first namespace index they get.</summary>
public class iocaoc : iocaob
{
    public iocaoc(UANode node, OpcUATypeId dataType, string[] namespaceUris) : base(node, dataType)
    {
        iocac = namespaceUris;
        iocp = iocant.iocb;
    }

    [Browsable(false)] public string[] iocac { get; private set; }

    [Browsable(false)] public ushort FirstNamespace { get; private set; }

    /// <summary>Sets the server's namespace index of the file's namespace 1.</summary>
    public void ioca(ushort firstNamespace)
    {
        FirstNamespace = firstNamespace;
    }

    protected override void Write(XmlElement e)
    {
        base.Write(e);
        if (iocac != null) e.SetAttribute("Uris", string.Join("\n", iocac));
    }
}

/// <summary>Editor hook of the signal assigned to an imported node: the I/O manager sets the editor (ioca) while it edits.</summary>
public class iocaog : System.Drawing.Design.UITypeEditor
{
    public static System.Drawing.Design.UITypeEditor ioca { get; set; }

    public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        return ioca == null ? base.GetEditStyle(context) : ioca.GetEditStyle(context);
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        return ioca == null ? value : ioca.EditValue(context, provider, value);
    }
}

namespace qualelia.IoConfiguration
{
    /// <summary>Editor hook of a write tag's data type: the I/O manager sets ClientEditor while it edits.</summary>
    public class OpcUAServerTag_DataTypeEditor : System.Drawing.Design.UITypeEditor
    {
        public static System.Drawing.Design.UITypeEditor ClientEditor { get; set; }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return ClientEditor == null ? base.GetEditStyle(context) : ClientEditor.GetEditStyle(context);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return ClientEditor == null ? value : ClientEditor.EditValue(context, provider, value);
        }
    }
}
