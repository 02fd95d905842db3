using System.Collections;
using Opc.Ua;
using qualelia.IoConfiguration;

// Modules, signals and shared lists of the I/O manager's controls.

/// <summary>A module that needs no licence: the licence check passes it whatever its type.</summary>
public class iocbr : iocalv
{
    public iocbr()
    {
        ioce = false;
    }
}

/// <summary>
/// A Modbus device module: addresses are shown counting from 1 (ShowOneBased) and the register
/// kinds the inputs (CoilType) and outputs (OutputCoilType) are read and written as.
/// </summary>
public class iocakt : iocalv
{
    public bool ShowOneBased { get; set; }
    public ModbusCoilType CoilType { get; set; } = ModbusCoilType.HoldingRegister;
    public ModbusCoilType OutputCoilType { get; set; } = ModbusCoilType.HoldingRegister;
}

/// <summary>
/// A signal of an OPC UA client module (analog or digital: its link keeps it in either list): its tag as text (DisplayName, also its Source) and the tag's
/// node (iojr), array indices (iojs) and structure members (iojt); iolq takes a tag text.
/// </summary>
public class iocanh : iocbap
{
    public string DisplayName { get; set; }
    public NodeId iojr { get; private set; } = NodeId.Null;
    public int[] iojs { get; private set; }
    public OpcUAStructMember[] iojt { get; private set; }

    public override string Source { get { return DisplayName; } set { iolq(value); } }

    /// <summary>Takes the tag of a text; a text that does not parse leaves the node null.</summary>
    public void iolq(string tag)
    {
        NodeId node = NodeId.Null;
        int[] indices = null;
        OpcUAStructMember[] members = null;
        if (!string.IsNullOrEmpty(tag))
            OpcUATag.TryParse(tag, true, true, ref node, ref indices, ref members);
        DisplayName = tag;
        iojr = node ?? NodeId.Null;
        iojs = indices;
        iojt = members;
    }
}

/// <summary>The connection module of an IEC 61850 server: the connection's settings (ioca).</summary>
public class iocacx : iocalv
{
    public new CIec61850ConnectionConfig ioca { get; set; } = new CIec61850ConnectionConfig();
}

/// <summary>The remote configuration of the I/O configuration: the tree entry for the remote configuration page;
/// Enabled: remote clients may change the configuration.</summary>
public class iocayh
{
    public bool Enabled { get; set; }
}

/// <summary>
/// The HD event stores the trigger module controls offer (List of HdStoreConnection, with the
/// "Disabled" and "AddEventStore" entries); null until the server was asked.
/// </summary>
public static class iocbjh
{
    public static IList ioca;
}
