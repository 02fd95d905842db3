using System;

// Read-back of configured signals for the diagnose grids: one entry per signal with its current
// value as the server read it (Value holds the number, the grid formats it by Type).
namespace qualelia.IoConfiguration
{
    [Serializable]
    public abstract class CDiagSignalInfo
    {
        public bool Active { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public qualelia.DataType Type { get; set; }
        public float Value { get; set; }
    }

    [Serializable]
    public class CABEthSignalInfo : CDiagSignalInfo
    {
        public string Address { get; set; }
    }

    [Serializable]
    public class CAbbMmsSignalInfo : CDiagSignalInfo
    {
        public string Symbol { get; set; }
        /// <summary>Read error of the signal (empty when read).</summary>
        public string Error { get; set; }
        /// <summary>Value of a text signal.</summary>
        public string TextValue { get; set; }
    }

    [Serializable]
    public class CMelsecSignalInfo : CDiagSignalInfo
    {
        /// <summary>Bit of a bit signal in its word, -1 for a word signal.</summary>
        public int BitNr { get; set; } = -1;
        /// <summary>The operand the signal reads, as stored (the device number in decimal, e.g. "D100").</summary>
        public string OperandName { get; set; }
    }

    [Serializable]
    public class CModbusMasterSignalInfo : CDiagSignalInfo
    {
        public int SlaveNr { get; set; }
        public int Address { get; set; }
        /// <summary>Bit in the register; -2 low byte, -3 high byte, -1 the whole register.</summary>
        public int BitNr { get; set; } = -1;
    }

    [Serializable]
    public class CTwinCATSignalInfo : CDiagSignalInfo
    {
        public string Symbol { get; set; }
        public uint IndexGroup { get; set; }
        public uint IndexOffset { get; set; }
    }

    /// <summary>A signal of a Sigmatek request: the variable (symbol) read, its memory address and type name.</summary>
    [Serializable]
    public class CSigmatekSignalInfo : CDiagSignalInfo
    {
        public string Symbol { get; set; }
        public uint Address { get; set; }
        /// <summary>The controller's name of the variable's type.</summary>
        public string DType { get; set; }
    }

    /// <summary>A signal of a Logix controller request: the tag (symbol) it reads.</summary>
    [Serializable]
    public class CLogixSignalInfo : CDiagSignalInfo
    {
        public string Symbol { get; set; }
    }

    /// <summary>A Logix text signal (string tag) with its text.</summary>
    [Serializable]
    public class CLogixTextSignalInfo : CLogixSignalInfo
    {
        public string TextValue { get; set; }
    }

    [Serializable]
    public class CTwinCATTextSignalInfo : CTwinCATSignalInfo
    {
        public string TextValue { get; set; }
    }

    /// <summary>Current value of an M1 signal, or the error that stopped its read.</summary>
    [Serializable]
    public class CM1XplorerDynamicSignalInfo
    {
        public int Error { get; set; }
        public string ErrorMsg { get; set; }
        public float Value { get; set; }
    }

    [Serializable]
    public class CM1XplorerDynamicTextSignalInfo : CM1XplorerDynamicSignalInfo
    {
        public string TextValue { get; set; }
    }

    [Serializable]
    public class CM1XplorerSignalInfo
    {
        public bool Active { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public qualelia.DataType Type { get; set; }
        /// <summary>The M1 variable (symbol) read.</summary>
        public string Parameter { get; set; }
        public CM1XplorerDynamicSignalInfo Dynamic { get; set; } = new CM1XplorerDynamicSignalInfo();
    }

    [Serializable]
    public class CSinamicsSignalInfo : CDiagSignalInfo
    {
        /// <summary>The drive parameter the signal reads (e.g. "r21").</summary>
        public string Parameter { get; set; }
        /// <summary>Bit of a bit signal in the parameter, -1 for the whole parameter.</summary>
        public int BitNr { get; set; } = -1;
        /// <summary>Read error code, 0 when read.</summary>
        public int Error { get; set; }
        public string ErrorMsg { get; set; }
    }

    /// <summary>A signal of an OPC UA client module: the node it reads (shown as its symbol), its read error.</summary>
    [Serializable]
    public class COpcUAClientSignalInfo : CDiagSignalInfo
    {
        /// <summary>The node id of the tag the signal reads.</summary>
        public string NodeId { get; set; }
        /// <summary>Read error code, 0 when read.</summary>
        public int Error { get; set; }
        public string ErrorMsg { get; set; }

        public override string ToString() => NodeId;
    }

    /// <summary>An OPC UA client text signal with its text.</summary>
    [Serializable]
    public class COpcUAClientTextSignalInfo : COpcUAClientSignalInfo
    {
        public string TextValue { get; set; }
    }

    /// <summary>A signal of a Codesys module: the PLC variable (symbol) it reads.</summary>
    [Serializable]
    public class CCodesysSignalInfo : CDiagSignalInfo
    {
        public string Symbol { get; set; }
    }

    /// <summary>A Codesys text signal (STRING variable) with its text.</summary>
    [Serializable]
    public class CCodesysTextSignalInfo : CCodesysSignalInfo
    {
        public string TextValue { get; set; }
    }

    /// <summary>A signal of a PVI module: the PLC variable (symbol) it reads.</summary>
    [Serializable]
    public class CPVISignalInfo : CDiagSignalInfo
    {
        public string Symbol { get; set; }
    }

    /// <summary>A PVI text signal (string variable) with its text.</summary>
    [Serializable]
    public class CPVITextSignalInfo : CPVISignalInfo
    {
        public string TextValue { get; set; }
    }

    /// <summary>A signal an MQTT module publishes: its topic (symbol), when it was last written and how many messages a write takes (-1: unknown).</summary>
    [Serializable]
    public class CMqttSignalInfo : CDiagSignalInfo
    {
        public string Symbol { get; set; }
        public DateTime LastWrite { get; set; } = DateTime.MinValue;
        public int MessagesPerWrite { get; set; } = -1;
    }

    /// <summary>An MQTT text signal with its text.</summary>
    [Serializable]
    public class CMqttTextSignalInfo : CMqttSignalInfo
    {
        public string TextValue { get; set; }
    }
}
