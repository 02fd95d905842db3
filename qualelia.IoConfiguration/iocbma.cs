using Opc.Ua;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>OPC UA data type helpers of the I/O manager's OPC UA server.</summary>
public static class iocbma
{
    /// <summary>The OPC UA built-in type a signal of the data type is published as.</summary>
    public static OpcUATypeId ioca(DataType type)
    {
        if (type.IsText())
            return new OpcUATypeId(new NodeId(12u));
        switch (type.ConvertToLittleEndian())
        {
            case DataType.dtBool: return OpcUATypeId.Boolean;
            case DataType.dtSInt8: return new OpcUATypeId(new NodeId(2u));
            case DataType.dtByte: return new OpcUATypeId(new NodeId(3u));
            case DataType.dtInt16: return new OpcUATypeId(new NodeId(4u));
            case DataType.dtUInt16: return new OpcUATypeId(new NodeId(5u));
            case DataType.dtInt32: case DataType.dtInt24: return new OpcUATypeId(new NodeId(6u));
            case DataType.dtUInt32: case DataType.dtUInt20: return new OpcUATypeId(new NodeId(7u));
            case DataType.dtInt64: return new OpcUATypeId(new NodeId(8u));
            case DataType.dtDouble: return new OpcUATypeId(new NodeId(11u));
            default: return OpcUATypeId.Float;
        }
    }

    /// <summary>Converts a NodeId text (a node set's alias value such as "i=11"); false when it is none.</summary>
    public static bool ioca(string text, ref NodeId id)
    {
        try
        {
            NodeId parsed = NodeId.Parse(text);
            if (parsed.IsNullNodeId)
                return false;
            id = parsed;
            return true;
        }
        catch (System.FormatException)
        {
            return false;
        }
    }
}
