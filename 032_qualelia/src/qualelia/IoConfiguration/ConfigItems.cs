using System;
using System.Collections.Generic;
using Opc.Ua;
using cytaRio.Shared.PQU;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A signal of an XPact configuration channel. Offset is -1 for a single signal and the
    /// element offset for array elements ("Name[i]"); Addr is the signal's address text.
    /// </summary>
    public class XPactConfigSignal
    {
        public XPactConfigChannel Channel { get; set; }
        public string Name { get; set; } = "";
        public string Comment { get; set; } = "";
        public string Addr { get; set; } = "";
        public int Offset { get; set; } = -1;
        public string DatatypeName { get; set; } = "";
        public bool DatatypeDigital { get; set; }

        public string GetFullSymbolName()
        {
            return Channel == null ? Name : Channel.GetFullSymbolName() + "." + Name;
        }

        public override string ToString() { return GetFullSymbolName(); }
    }

    /// <summary>
    /// A signal of a TCNET telegram (scan block item). StartAddress counts bits; SubAddress marks
    /// a signal inside a word (shown word.bit). Supported is false for types that cannot be measured.
    /// </summary>
    public class TCNETSignalObject
    {
        public string Name { get; set; } = "";
        public string DataType { get; set; } = "";
        public int StartAddress { get; set; }
        public bool SubAddress { get; set; }
        public int Dimension { get; set; }
        public string Comment { get; set; } = "";
        public bool Supported { get; set; }
        /// <summary>The scan block item holding the signal.</summary>
        public qualelia.TCNETTransmitScanblockItemObject Parent { get; set; }

        public string GetFullSymbolName()
        {
            return Parent == null ? Name : Parent.GetFullSymbolName() + "." + Name;
        }
    }

    /// <summary>An analog signal of a PQU configuration: its function and, for harmonics, the order.</summary>
    public class PQUAnalogSignal
    {
        public PQUAnalogSignalFunction function;
        public int Order { get; set; }
    }

    /// <summary>
    /// A signal of an OPC UA client module mapped to a server node: node id, node class and data
    /// type name of the node it reads.
    /// </summary>
    public class OpcUAMapping
    {
        public NodeId NodeId { get; set; } = NodeId.Null;
        public string NodeClass { get; set; }
        public string DataType { get; set; }

        public void SetOpcUATag(OpcUATag tag)
        {
            NodeId = tag.NodeId;
            NodeClass = "Variable";
            DataType = tag.Type != null ? tag.Type.Name : null;
        }
    }

    /// <summary>
    /// A field of a text created by a text creator module: either fixed text (SignalName holds the
    /// text) or a signal's value written with Format in Length characters (DefaultText when the
    /// value is not valid).
    /// </summary>
    [Serializable]
    public class TextField
    {
        public TextFieldType Type { get; set; }
        public string SignalName { get; set; } = "";
        public SignalId SignalId { get; set; }
        public int Length { get; set; }
        public CustomTechnoFormat Format { get; set; } = new CustomTechnoFormat();
        public string DefaultText { get; set; } = "";
    }

    /// <summary>
    /// Configuration of the slaves of a Profibus server (sniffer) module: the server it belongs to
    /// and the number of digital and analog signals configured.
    /// </summary>
    public class SlavesConfig : IoModuleConfig
    {
        public ProfibusServerConfig Parent { get; set; }
        public int BusNr { get; set; }
        public int NrDigitalSignals { get; set; }
        public int NrAnalogSignals { get; set; }
    }

}

namespace qualelia.IoConfiguration.Modules
{
    /// <summary>A module parameter that is either a fixed value (NameOrValue) or read from a signal (IsSignal, Signal).</summary>
    public class DynamicSignalValue
    {
        public object NameOrValue { get; set; }
        public bool IsSignal { get; set; }
        public SignalId Signal { get; set; }

        public DynamicSignalValue(object value)
        {
            NameOrValue = value;
        }

        public override string ToString()
        {
            return IsSignal ? Signal.ToString() : NameOrValue?.ToString() ?? "";
        }
    }
}
