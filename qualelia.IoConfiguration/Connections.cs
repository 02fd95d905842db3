using qualelia.IoConfiguration;

// Modules connected to a controller by their own connection settings (iocb/ioca: the settings).

/// <summary>A module that reads an MMS server (iocb: its connection).</summary>
public class ioclo : iocalv
{
    public new CAbbMmsConnectionConfig iocb { get; set; } = new CAbbMmsConnectionConfig();

    /// <summary>The connection's address, timeout and objects per read are attributes of the module's element.</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("IpAddress", iocb.IpAddress);
        w.WriteAttributeString("Timeout", iocb.Timeout.ToString());
        w.WriteAttributeString("MaxObjectsPerRead", iocb.MaxObjectsPerRead.ToString());
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        iocb.IpAddress = e.GetAttribute("IpAddress");
        iocb.Timeout = iocagx.Int(e, "Timeout");
        iocb.MaxObjectsPerRead = iocagx.Int(e, "MaxObjectsPerRead");
    }
}

/// <summary>A module connected to a Sigmatek controller (ioca: the connection).</summary>
public interface iocbab
{
    CSigmatekConnectionConfig ioca { get; }
}

/// <summary>
/// A Codesys request module: the instance it requests (ReqInstance) or its address and port
/// (UseAddress), symbols not found may be kept (ioca), whether the instance allows address requests
/// (iogj), its name (iogi) and connection (ioce); ioha takes over what was edited.
/// </summary>
public interface iocps
{
    string ReqInstance { get; set; }
    string ReqAddress { get; set; }
    int ReqPortNr { get; set; }
    bool UseAddress { get; set; }
    bool AutoEnableDisable { get; set; }
    bool ioca { get; set; }
    bool iogj { get; set; }
    string iogi { get; }
    CCodesysConfig ioce { get; }
    void ioha();
}

/// <summary>The driver data of a DDCS device its sub-modules read: the speed of its data sets and of its parameter
/// scans.</summary>
public interface iocqu
{
    int DataSetSpeed { get; }
    int ParameterSpeed { get; }
}

/// <summary>An S7 request entry whose value is shown as a decimal, hex or binary number.</summary>
public interface iocna
{
    S7DisplayTypeEnum S7DisplayType { get; set; }
}
