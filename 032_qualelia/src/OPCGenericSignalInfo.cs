using qualelia;

/// <summary>
/// An analog signal of a generic (MQTT) message: where its value lies in the message and the raw type it is
/// read as (RawDataType; its text RawDataTypeString).
/// </summary>
public class OPCGenericSignalInfo : iocbap
{
    public int MessageOffset { get; set; }

    public DataType RawDataType { get; set; } = DataType.dtFloat;

    public string RawDataTypeString => RawDataType.ToString();
}
