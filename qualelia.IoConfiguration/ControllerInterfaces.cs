using qualelia.IoConfiguration;

// PC interfaces with settings of their own, the B2I link's DIP settings and the texts of the
// hardware states the module controls read back.

/// <summary>
/// An interface that reads a controller's variables: clear the values when the connection is lost
/// (ioca), accept variables that can't be read (iocb) and operands that can't be reached (iocat).
/// </summary>
public class iocqo : iocarg
{
    public iocqo(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public new bool ioca { get; set; }
    public new bool iocb { get; set; }
    public bool iocat { get; set; }
}

/// <summary>The ABB MMS interface (its settings are those of iocqo).</summary>
public class iocll : iocqo
{
    public iocll(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    /// <summary>The settings as attributes of the interface's element (iocarg.Save).</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("ClearData", ioca ? "1" : "0");
        w.WriteAttributeString("AllowInaccessible", iocb ? "1" : "0");
        w.WriteAttributeString("AllowInaccessibleOperands", iocat ? "1" : "0");
    }

    /// <summary>Reads what SaveSettings wrote.</summary>
    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        ioca = e.GetAttribute("ClearData") == "1";
        iocb = e.GetAttribute("AllowInaccessible") == "1";
        iocat = e.GetAttribute("AllowInaccessibleOperands") == "1";
    }
}

/// <summary>The Sinamics/Sinumerik interface: besides iocqo's settings ioca restarts the acquisition when a drive restarts (cast to iocqo for the clear setting).</summary>
public class iocbmx : iocqo
{
    public iocbmx(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public new bool ioca { get; set; }

    /// <summary>The settings as attributes of the interface's element (iocarg.Save).</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("ClearData", ((iocqo)this).ioca ? "1" : "0");
        w.WriteAttributeString("AllowInaccessible", iocb ? "1" : "0");
        w.WriteAttributeString("AllowInaccessibleOperands", iocat ? "1" : "0");
        w.WriteAttributeString("AutoRestart", ioca ? "1" : "0");
    }

    /// <summary>Reads what SaveSettings wrote.</summary>
    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        ((iocqo)this).ioca = e.GetAttribute("ClearData") == "1";
        iocb = e.GetAttribute("AllowInaccessible") == "1";
        iocat = e.GetAttribute("AllowInaccessibleOperands") == "1";
        ioca = e.GetAttribute("AutoRestart") == "1";
    }
}

/// <summary>The MMC interface: its settings (ioca); iocb stays its address.</summary>
public class iocakh : iocarg
{
    public iocakh(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public new MmcSettings ioca { get; set; } = new MmcSettings();

    /// <summary>The MMC settings as attributes of the interface's element (the address book password encoded), each VE with its program as a child.</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("Active", ioca.Active ? "1" : "0");
        w.WriteAttributeString("Port", ioca.PortNr.ToString());
        w.WriteAttributeString("Timeout", ioca.Timeout.ToString());
        w.WriteAttributeString("AddressbookPath", ioca.AddressbookPath ?? "");
        w.WriteAttributeString("AddressbookUserName", ioca.AddressbookUserName ?? "");
        w.WriteAttributeString("AddressbookPassword", string.IsNullOrEmpty(ioca.AddressbookPassword) ? "" : qualelia.Utility.Crypt.Encrypt(ioca.AddressbookPassword));
        w.WriteAttributeString("IgnoreDeadCpus", ioca.IgnoreSignalsOnDeadCpus ? "1" : "0");
        w.WriteAttributeString("ReconnectDetection", ioca.EnableCpuReconnectDetection ? "1" : "0");
        foreach (CMmcVe ve in ioca.VEs)
        {
            w.WriteStartElement("VE");
            w.WriteAttributeString("Name", ve.Name ?? "");
            w.WriteAttributeString("Program", ve.ProgramName ?? "");
            w.WriteEndElement();
        }
    }

    /// <summary>Reads what SaveSettings wrote.</summary>
    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        ioca.Active = e.GetAttribute("Active") == "1";
        if (int.TryParse(e.GetAttribute("Port"), out int port))
            ioca.PortNr = port;
        if (int.TryParse(e.GetAttribute("Timeout"), out int timeout))
            ioca.Timeout = timeout;
        ioca.AddressbookPath = e.GetAttribute("AddressbookPath");
        ioca.AddressbookUserName = e.GetAttribute("AddressbookUserName");
        string password = e.GetAttribute("AddressbookPassword");
        ioca.AddressbookPassword = password.Length > 0 ? qualelia.Utility.Crypt.Decrypt(password) : "";
        ioca.IgnoreSignalsOnDeadCpus = e.GetAttribute("IgnoreDeadCpus") == "1";
        ioca.EnableCpuReconnectDetection = e.GetAttribute("ReconnectDetection") == "1";
        ioca.VEs.Clear();
        foreach (System.Xml.XmlElement ve in e.SelectNodes("VE"))
            ioca.VEs.Add(new CMmcVe(ve.GetAttribute("Name"), ve.GetAttribute("Program")));
    }
}

/// <summary>
/// A link of a B2I card: the setting of the DIP switch (iocj, 0..15) of the module at each of its
/// four positions (iocav), as the card reports it.
/// </summary>
public class iocaib : iocarf
{
    public iocaib(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction)
    {
        for (int i = 0; i < iocav.Length; i++)
            iocav[i] = new Slot();
    }

    public Slot[] iocav { get; } = new Slot[4];

    /// <summary>A position of the link.</summary>
    public class Slot
    {
        public int iocj { get; set; }
    }
}

/// <summary>
/// Texts of hardware states read back: ioca(byte) the mode of a B2I card (high nibble; low nibble
/// its DIP setting), ioca(uint) whether a relay's state byte reports it ok (bit 0), iocb(code) the
/// text of an S7 request error. Texts come from the text table (iocah), else are built from the values.
/// </summary>
public static class iocahw
{
    public static string ioca(byte state)
    {
        int mode = state >> 4;
        string key = "B2IMode." + mode;
        string text = iocah.ioca(key);
        return (text == key ? "Mode " + mode : text) + " (DIP " + (state & 0x0F) + ")";
    }

    public static bool ioca(uint state)
    {
        return (state & 1) != 0;
    }

    public static string iocb(uint code)
    {
        string key = "S7Error." + code;
        string text = iocah.ioca(key);
        return text == key ? string.Format("Error {0} (0x{0:X})", code) : text;
    }
}
