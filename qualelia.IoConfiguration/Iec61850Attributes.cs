using qualelia;
using qualelia.IoConfiguration;

// The attributes of an IEC 61850 server's address book as the symbol browser lists them.

/// <summary>An attribute of a data object (or the object itself): its name, functional constraint (ioir) and parent.</summary>
public class iocadn : iocadj
{
    public string Name { get; set; } = "";
    public Iec61850FC ioir { get; set; }
    public iocadn Parent { get; set; }

    /// <summary>The path from the logical device down to this attribute, with "[FC]" when withFC.</summary>
    public string GetFullSymbolName(bool withFC = false)
    {
        string name = Parent == null ? Name : Parent.GetFullSymbolName(false) + (Parent is iocadk ? "/" : ".") + Name;
        return withFC ? name + " [" + ioir + "]" : name;
    }
}

/// <summary>
/// A leaf attribute with its basic type (iocy, e.g. "FLOAT32"): iocc whether a signal can read it,
/// ioca digital, iocb a time stamp, iocz the signal data type it gives.
/// </summary>
public class iocado : iocadn
{
    public string iocy { get; set; } = "";
    public bool iocc { get { return iocz != DataType.Unassigned; } }
    public bool ioca { get { return iocy == "BOOLEAN"; } }
    public bool iocb { get { return iocy == "Timestamp"; } }

    public DataType iocz
    {
        get
        {
            switch (iocy)
            {
                case "BOOLEAN": return DataType.dtBool;
                case "INT8": return DataType.dtSInt8;
                case "INT16": return DataType.dtInt16;
                case "INT32": case "Enum": case "Dbpos": case "Tcmd": return DataType.dtInt32;
                case "INT64": return DataType.dtInt64;
                case "INT8U": return DataType.dtByte;
                case "INT16U": case "Quality": return DataType.dtUInt16;
                case "INT32U": return DataType.dtUInt32;
                case "FLOAT32": return DataType.dtFloat;
                case "FLOAT64": case "Timestamp": return DataType.dtDouble;
                default: return DataType.Unassigned;
            }
        }
    }
}
