// Signal kinds of the module links: the address and scaling data the module controls' grids show.

/// <summary>A signal addressed by a symbol of the controller's address book (empty: not addressed).</summary>
public class iocbah : iocbap
{
    public string Symbol { get; set; } = "";

    /// <summary>The symbol is where the signal reads its value from (saved as the signal's source).</summary>
    public override string Source { get { return Symbol; } set { Symbol = value ?? ""; } }
}

/// <summary>A Sigmatek address that keeps the data type of its variable.</summary>
public class iocbac : iocbah
{
    public string SigmatekDataType { get; set; }
}

/// <summary>A Sigmatek address given by name; ioca is its data type (the one set last).</summary>
public class iocbad : iocbah
{
    public string SigmatekDataType { get; set; }

    public string ioca { get { return SigmatekDataType ?? ""; } }
}

/// <summary>
/// An analog signal with its linear scaling y = ScaleGain * x + ScaleOffset; X1 and X2 are the
/// raw values the scaling was entered at.
/// </summary>
public class iocbap : iocbao
{
    public double ScaleGain { get; set; } = 1;
    public double ScaleOffset { get; set; }
    public double X1 { get; set; }
    public double X2 { get; set; } = 1;
}

/// <summary>An analog variable of a controller at a logical address (byte offset).</summary>
public class iocbay : iocbap, iocbau
{
    public int Address { get; set; }
}

/// <summary>A digital variable of a controller at a logical address (byte offset).</summary>
public class iocbba : iocbao, iocbav
{
    public int Address { get; set; }
    public int BitNr { get; set; }
}

/// <summary>A digital fieldbus signal at an address and bit.</summary>
public class iocbbc : iocbao, iocbav
{
    public int Address { get; set; }
    public int BitNr { get; set; }
}

/// <summary>A signal that is computed (virtual) and has no hardware channel.</summary>
public class iocvk : iocbao { }

/// <summary>
/// A signal of a text/JSON telegram: the JSON path it is read from and the character range
/// (StartIndex..StopIndex) of its value. The text page puts the analog ones into a link's analog
/// signals (iocbap[]).
/// </summary>
public class iocbha : iocbap
{
    public string JsonPath { get; set; } = "";
    public int StartIndex { get; set; }
    public int StopIndex { get; set; }
}

/// <summary>State of a telegram channel's connection to a value of the telegram.</summary>
public enum iocqz
{
    Unconnected = 0,
    Connected = 1,
}

/// <summary>A telegram channel that can be connected to a value of the telegram (iogs).</summary>
public class iocrd : iocbha
{
    public iocqz iogs { get; set; }
}

/// <summary>An analog telegram signal; made for the link with its number.</summary>
public class iocbhb : iocrd
{
    public iocbhb(iocals link, int signalNr)
    {
        Link = link;
        SignalNr = signalNr;
    }
}

/// <summary>A digital telegram signal.</summary>
public class iocbhc : iocrd
{
    public iocbhc(iocals link, int signalNr)
    {
        Link = link;
        SignalNr = signalNr;
        Digital = true;
    }
}

/// <summary>A trigger signal: its value is the result of an expression (ioea).</summary>
public class iocbjm : iocbao
{
    public string ioea { get; set; } = "";
}

/// <summary>An analog signal with a value range (both 0: the range is not set).</summary>
public class iocbae : iocbap, qualelia.IoConfiguration.AnalogScalingInfo
{
    public double Min { get; set; }
    public double Max { get; set; }
    /// <summary>The physical range Min..Max stand for; like X1..X2 it starts as 0..1.</summary>
    public double PhysicalMin { get; set; }
    public double PhysicalMax { get; set; } = 1;
}

/// <summary>A sub-module channel with its value range; ioca is the sub-module's name.</summary>
public class iocxx : iocbap
{
    public string ioca { get; set; } = "";
    public double Min { get; set; }
    public double Max { get; set; }
}

/// <summary>An analog signal that carries an actual value of a drive.</summary>
public class iocbkk : iocbap { }

/// <summary>A digital signal that carries an actual value of a drive.</summary>
public class iocbkl : iocbao { }

/// <summary>A signal that may be shown in the flex module's list.</summary>
public class iocbkf : iocbao
{
    public bool ShowInFlexModule { get; set; }
}

/// <summary>An analog signal that may be shown in the flex module's list (the analog kind of iocbkf).</summary>
public class iocbkg : iocbap
{
    public bool ShowInFlexModule { get; set; }
}

/// <summary>A cell of a read table (row, column); its value as text for the grid.</summary>
public class iocbmi : iocbap
{
    public int RowNumber { get; set; }
    public int ColumnNumber { get; set; }
    public string CurrentTextValue { get; set; } = "";
}

public class iocbmj : iocbao
{
    public int RowNumber { get; set; }
    public int ColumnNumber { get; set; }
}

/// <summary>A signal of an SSI slave: slave.group.signal.bit.</summary>
public class iocqy : iocbao
{
    public int SlaveNr { get; set; }
    public int GroupNr { get; set; }
    public int BitNr { get; set; }
}

/// <summary>A signal of a DDCS slave: slave.group.signal.</summary>
public class iocqx : iocbao
{
    public int SlaveNr { get; set; }
    public int GroupNr { get; set; }
}

// EtherCAT process data entries: the logical address in the process image and texts of the
// address type, direction and raw data type for the tooltip; ioca: the entry is an output.

/// <summary>An analog EtherCAT entry; iocc is the entry's index in the telegram.</summary>
public class ioctz : iocbah
{
    public uint LogicalAddress { get; set; }
    public bool ioca { get; set; }
    public int iocc { get; set; }
    public string AddressTypeString { get { return ioca ? "Output" : "Input"; } }
    public string DirectionAsString { get { return ioca ? "Out" : "In"; } }
    public string RawDataTypeString { get; set; } = "";
}

/// <summary>A digital EtherCAT entry (bit BitNr of the byte at LogicalAddress); iocb is the entry's index.</summary>
public class iocua : iocbah
{
    public uint LogicalAddress { get; set; }
    public bool ioca { get; set; }
    public int iocb { get; set; }
    public int BitNr { get; set; }
    public string AddressTypeString { get { return ioca ? "Output" : "Input"; } }
    public string DirectionAsString { get { return ioca ? "Out" : "In"; } }
}

/// <summary>
/// A signal of an XPact controller addressed by a variable of the XPact project (Symbol: its full
/// name). The copies take the variable's name, or its description when useComment is set, as the
/// signal's name (setName) and its description as comment.
/// </summary>
public class iocbls : iocbap
{
    public string Symbol { get; set; } = "";

    public void CopyValues(qualelia.IoConfiguration.CXPAdvVar variable, bool setName, bool useComment)
    {
        Symbol = variable.GetFullSymbolName();
        string description = variable.Description ?? "";
        if (setName)
            Name = useComment && description.Length > 0 ? description : variable.Name;
        Comment1 = useComment ? variable.Name : description;
    }

    public void CopyRFMValues(qualelia.IoConfiguration.CXPAdvRfmVar variable, bool setName, bool useComment)
    {
        CopyValues(variable, setName, useComment);
        Comment2 = variable.Description2;
    }
}

/// <summary>A signal of a data box request, addressed by a symbol of the box (empty: free).</summary>
public class iocck : iocbap
{
    public string Symbol { get; set; } = "";

    /// <summary>Addresses the signal by the symbol's name; setName names the signal after it.</summary>
    public void iodw(string symbol, bool setName, bool useComment)
    {
        Symbol = symbol ?? "";
        if (setName)
            Name = Symbol;
    }
}

/// <summary>
/// A resource of an X-Pact address book (its section "[name]") that tags are read from: its name, which the tags'
/// Resource column shows and the configuration keeps, and the comments of its tags (by tag, the third value of
/// "tag=DataType,Address,Comment").
/// </summary>
public class iocblg
{
    public string Name { get; set; } = "";
    public System.Collections.Generic.Dictionary<string, string> Comments { get; } = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

    public override string ToString() { return Name; }
}

/// <summary>
/// An OPC tag signal: the resource and symbol it reads, its update time in ms; iomj marks rows
/// that may not be edited from the symbol browser.
/// </summary>
public class iocbks : iocbap
{
    public iocblg Resource { get; set; }
    public string Symbol { get; set; } = "";
    /// <summary>The symbol is what the configuration file keeps of the tag (its Source attribute).</summary>
    public override string Source { get { return Symbol; } set { Symbol = value ?? ""; } }
    public int UpdateTime { get; set; }
    public bool iomj { get; set; }

    /// <summary>Reads the tag from the resource; setName names the signal after the symbol, or after its comment in the resource with useComment.</summary>
    public void iopu(iocblg resource, string symbol, bool setName, bool useComment)
    {
        Resource = resource;
        Symbol = symbol ?? "";
        string comment;
        if (setName)
            Name = useComment && resource != null && resource.Comments.TryGetValue(Symbol, out comment) && comment.Length > 0 ? comment : Symbol;
    }
}
