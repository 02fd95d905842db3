using qualelia.IoConfiguration;

// Choices and module kinds of the import, MELSEC, OPC UA and S7 pages.

/// <summary>What an import does with a module that exists already (Ask: ask the user each time).</summary>
public enum iocagv
{
    Ask,
    Replace,
    Skip,
    AddWithNew,
    AddWithOld,
    Cancel,
}

/// <summary>The number base MELSEC operands are shown in (stored as an int in the profile).</summary>
public enum iocaju
{
    Octal,
    Decimal,
    Hexadecimal,
}

/// <summary>How the OPC UA browser names new signals: iod keep the name, ioe the full browse path, iof the tag name (the default, 2).</summary>
public enum iocang
{
    iod = 0,
    ioe = 1,
    iof = 2,
}

/// <summary>
/// An S7 module addressed through a CPU's address book: CPUName, iogz its signals are given by
/// symbols of that address book, ioha only TIA address books may be chosen; IsRedundant, iohd and iohe: the
/// connections of its S7 request modules (iocazf).
/// </summary>
public class iocaze : iocalv
{
    public string CPUName { get; set; } = "";
    public bool iogz { get; set; }
    public bool ioha { get; set; }

    /// <summary>A redundant CPU: the module has two connections (iohd, iohe 0 and 1).</summary>
    public bool IsRedundant { get; set; }

    /// <summary>The request settings of the module's two connections (the second one used when IsRedundant).</summary>
    [System.ComponentModel.Browsable(false)]
    public S7RequestConnectionSettings[] iohd { get; } = { new S7RequestConnectionSettings(), new S7RequestConnectionSettings() };

    /// <summary>The names of the module's two connections.</summary>
    [System.ComponentModel.Browsable(false)]
    public string[] iohe { get; } = { "", "" };

    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("CPUName", CPUName ?? "");
        w.WriteAttributeString("Symbolic", iogz ? "1" : "0");
        w.WriteAttributeString("TiaOnly", ioha ? "1" : "0");
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        CPUName = e.GetAttribute("CPUName");
        iogz = e.GetAttribute("Symbolic") == "1";
        ioha = e.GetAttribute("TiaOnly") == "1";
    }
}

/// <summary>An S7 module reached through a CPU in a slot of its rack (DeviceSlot).</summary>
public class iocasn : iocaze, iocazf
{
    public int DeviceSlot { get; set; }

    /// <summary>The signals are read by S7 requests, not by operands.</summary>
    [System.ComponentModel.Browsable(false)]
    public bool iohc { get; set; }
}

/// <summary>The server's network adapters (iocc), fetched once and kept for the pages that list them.</summary>
public static class iocbmc
{
    public static NdisAdaptersList iocc;
}
