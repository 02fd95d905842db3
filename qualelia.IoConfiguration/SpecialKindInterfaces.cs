using System;
using System.Collections.Generic;
using System.Drawing;
using qualelia.IoConfiguration;

// PC interfaces (iocarg), their connection points (iocarf) and module links (iocals) of special kinds.

/// <summary>An SSI interface: its mode (ioca) and the size of each of its memory regions (iocb).</summary>
public class iocib : iocarg
{
    public iocib(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public new iocia ioca { get; set; }
    public new int[] iocb { get; set; } = new int[0];
}

/// <summary>A Simadyn interface: its connection settings (ioca) and for each of its links the channels known on it (iocb).</summary>
public class iocbcj : iocarg
{
    public iocbcj(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs)
    {
        iocb = new List<CSDChannel>[outputs + inputs];
        for (int i = 0; i < iocb.Length; i++)
            iocb[i] = new List<CSDChannel>();
        // its links are Simadyn links (ioczp), as the request interface page reads them by link number
        for (int i = 0; i < iocc.Count; i++)
            iocc[i] = new ioczp(this, new PhysId(id.InterfaceType, id.InterfaceNr, i), iocahb.Input);
    }

    public new SimadynSettings ioca { get; set; } = new SimadynSettings();

    public new List<CSDChannel>[] iocb { get; private set; }

    /// <summary>The connection settings as attributes of the interface's element (the password encrypted, Crypt), the channels of each link as its Channel elements.</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("Addressbook", ioca.AddressbookPath ?? "");
        w.WriteAttributeString("User", ioca.AddressbookUserName ?? "");
        w.WriteAttributeString("Password", string.IsNullOrEmpty(ioca.AddressbookPassword) ? "" : qualelia.Utility.Crypt.Encrypt(ioca.AddressbookPassword));
        w.WriteAttributeString("Timeout", ioca.Timeout.ToString());
        w.WriteAttributeString("AutoDisable", ioca.AutoDisableSignals ? "1" : "0");
        w.WriteAttributeString("LinkReconnect", ioca.EnableLinkReconnectDetection ? "1" : "0");
        w.WriteAttributeString("BgtRestart", ioca.EnableBgtRestartDetection ? "1" : "0");
        w.WriteAttributeString("AlternativeChannel", ioca.UseAlternativeChannel ? "1" : "0");
        w.WriteAttributeString("TDC", ioca.IsTDC ? "1" : "0");
        for (int link = 0; link < iocb.Length; link++)
            foreach (CSDChannel channel in iocb[link])
            {
                w.WriteStartElement("Channel");
                w.WriteAttributeString("Link", link.ToString());
                w.WriteAttributeString("ShortName", channel.ShortName ?? "");
                w.WriteAttributeString("FullName", channel.FullName ?? "");
                w.WriteAttributeString("BgtName", channel.BgtName ?? "");
                w.WriteAttributeString("ProcName", channel.ProcName ?? "");
                w.WriteAttributeString("Type", ((int)channel.ChannelType).ToString());
                w.WriteAttributeString("MaxSignals", channel.MaxSignals.ToString());
                w.WriteEndElement();
            }
    }

    /// <summary>Reads what SaveSettings wrote.</summary>
    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        ioca.AddressbookPath = e.GetAttribute("Addressbook");
        ioca.AddressbookUserName = e.GetAttribute("User");
        string password = e.GetAttribute("Password");
        ioca.AddressbookPassword = password == "" ? "" : qualelia.Utility.Crypt.Decrypt(password);
        if (int.TryParse(e.GetAttribute("Timeout"), out int timeout))
            ioca.Timeout = timeout;
        ioca.AutoDisableSignals = e.GetAttribute("AutoDisable") == "1";
        ioca.EnableLinkReconnectDetection = e.GetAttribute("LinkReconnect") == "1";
        ioca.EnableBgtRestartDetection = e.GetAttribute("BgtRestart") == "1";
        ioca.UseAlternativeChannel = e.GetAttribute("AlternativeChannel") == "1";
        ioca.IsTDC = e.GetAttribute("TDC") == "1";
        foreach (System.Xml.XmlNode n in e.ChildNodes)
        {
            System.Xml.XmlElement c = n as System.Xml.XmlElement;
            int link = c == null || c.Name != "Channel" ? -1 : iocagx.Int(c, "Link");
            if (link < 0 || link >= iocb.Length)
                continue;
            iocb[link].Add(new CSDChannel
            {
                ShortName = c.GetAttribute("ShortName"),
                FullName = c.GetAttribute("FullName"),
                BgtName = c.GetAttribute("BgtName"),
                ProcName = c.GetAttribute("ProcName"),
                ChannelType = (CSDCChannelType)iocagx.Int(c, "Type"),
                MaxSignals = iocagx.Int(c, "MaxSignals"),
            });
        }
    }
}

/// <summary>A database interface (the X-Pact interface): its project (ioca) with the X-Pact configurations read from it.</summary>
public class iocbko : iocarg
{
    public iocbko(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs)
    {
        // Its input points are X-Pact points (iocbkp): the tree shows the project's configurations, boards and links there.
        for (int i = 0; i < iocc.Count; i++)
            iocc[i] = new iocbkp(this, iocc[i].ioca, iocahb.Input);
    }

    public new CXPactProject ioca { get; } = new CXPactProject();

    /// <summary>The database settings as attributes of the interface's element (the password encrypted, Crypt); the configurations are loaded from the project.</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("HardwareDb", ioca.HardwareDb ?? "");
        w.WriteAttributeString("ProjectDb", ioca.ProjectDb ?? "");
        w.WriteAttributeString("UserName", ioca.UserName ?? "");
        w.WriteAttributeString("Password", string.IsNullOrEmpty(ioca.Password) ? "" : qualelia.Utility.Crypt.Encrypt(ioca.Password));
        w.WriteAttributeString("IgnoreDisconnected", ioca.IgnoreDisconnected ? "1" : "0");
        w.WriteAttributeString("ExtraLanguage", ioca.ExtraLanguage ?? "");
    }

    /// <summary>Reads what SaveSettings wrote.</summary>
    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        ioca.HardwareDb = e.GetAttribute("HardwareDb");
        ioca.ProjectDb = e.GetAttribute("ProjectDb");
        ioca.UserName = e.GetAttribute("UserName");
        string password = e.GetAttribute("Password");
        ioca.Password = password == "" ? "" : qualelia.Utility.Crypt.Decrypt(password);
        ioca.IgnoreDisconnected = e.GetAttribute("IgnoreDisconnected") == "1";
        ioca.ExtraLanguage = e.GetAttribute("ExtraLanguage");
    }
}

/// <summary>iocbko.ioca(project): takes the configurations of a project loaded from the database (an extension, as the interface's ioca is its project).</summary>
public static class iocbkoCalls
{
    public static void ioca(this iocbko itf, object project)
    {
        CXPactProject loaded = project as CXPactProject;
        if (loaded != null)
            itf.ioca.Configurations = loaded.Configurations;
    }
}

/// <summary>A rack interface; ioca makes the configuration's racks match their address book modules.</summary>
public class ioccf : iocarg
{
    public ioccf(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    /// <summary>Shows the rack interfaces in the tree that have modules assigned.</summary>
    public static void ioca(iocagx config)
    {
        if (config == null)
            return;
        foreach (iocarg itf in config.iocd)
            if (itf is ioccf)
                itf.iocg = itf.iocc.Exists(p => p.iocac.Count > 0) || itf.ioce.Exists(p => p.iocac.Count > 0);
    }
}

/// <summary>Base of iocxe: ioca() selects the board's first variant (iocj true), iocb() the second.</summary>
public class FibreBoardVariants : iocarl
{
    public FibreBoardVariants(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public bool iocj { get; private set; } = true;

    public new void ioca() { iocj = true; }

    public new void iocb() { iocj = false; }
}

/// <summary>A fibre-optic board of two variants; ioca tells whether it is the first (a call finds the base's selection method).</summary>
public class iocxe : FibreBoardVariants
{
    public iocxe(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public new bool ioca { get { return iocj; } }
}

/// <summary>A PCI board with a memory of ioca bytes shown in the hex view.</summary>
public class iocrr : iocarl
{
    public iocrr(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public new int ioca { get; set; }
}

/// <summary>
/// A qualeliaNet interface: clear values when no data comes (iocad), stop on a broken connection
/// (iocae), the network adapters it uses (iocaf), its debug channels (iocag) and the clock master (iocb).
/// </summary>
public class iocig : iocarg
{
    public iocig(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs)
    {
        iocag = new iocgi[16];
        for (int i = 0; i < iocag.Length; i++)
            iocag[i] = new iocgi();
    }

    public bool iocad { get; set; }
    public bool iocae { get; set; }
    public List<string> iocaf { get; } = new List<string>();
    public iocgi[] iocag { get; private set; }
    public new iocih iocb { get; } = new iocih();

    /// <summary>The settings of the interface's clock drift calculation (its debug tab's drift dialog edits them).</summary>
    public new iocbnx ioca { get; } = new iocbnx();

    // Kept as attributes of the interface's element: the two options, the adapters (';'-separated) and the
    // active debug channels (a bit each).
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("ClearOnNoData", iocad ? "1" : "0");
        w.WriteAttributeString("StopOnBrokenConnection", iocae ? "1" : "0");
        w.WriteAttributeString("Adapters", string.Join(";", iocaf));
        int channels = 0;
        for (int i = 0; i < iocag.Length; i++)
            if (iocag[i].iocb) channels |= 1 << i;
        w.WriteAttributeString("DebugChannels", channels.ToString());
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        iocad = e.GetAttribute("ClearOnNoData") == "1";
        iocae = e.GetAttribute("StopOnBrokenConnection") == "1";
        iocaf.Clear();
        iocaf.AddRange(e.GetAttribute("Adapters").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
        int.TryParse(e.GetAttribute("DebugChannels"), out int channels);
        for (int i = 0; i < iocag.Length; i++)
            iocag[i].iocb = (channels & (1 << i)) != 0;
    }
}

/// <summary>A debug channel of a qualeliaNet interface: active (iocb) and the colour it is shown in (ioca).</summary>
public class iocgi
{
    public Color ioca { get; set; } = SystemColors.ControlText;
    public bool iocb { get; set; }
}

/// <summary>The clock master of a qualeliaNet interface: ioca makes the device with the id the master and gives the command argument.</summary>
public class iocih
{
    public int Device { get; private set; } = -1;

    public object ioca(int deviceId)
    {
        Device = deviceId;
        return deviceId;
    }
}

/// <summary>A connection point of a module interface: its type (iocr).</summary>
public class iocwv : iocarf
{
    public iocwv(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction) { }

    public iocwp iocr { get; set; }
}

/// <summary>A link on a fibre-optic ring: the links of the devices at its positions (ioca).</summary>
public class iocgn : iocals
{
    public iocgl[] ioca { get; set; } = new iocgl[0];
}

/// <summary>A module link on a ring position (iocaa) of the link iocq; iocg tries to select it (true: tried).</summary>
public class iocgl
{
    public object iocq { get; set; }
    public int iocaa { get; set; }
    public bool Selected { get; private set; }

    public bool iocg(bool select)
    {
        if (!(iocq is iocals))
            return false;
        Selected = select;
        return true;
    }
}

/// <summary>A fibre-optic link: its protocol (iojh sets it) and iocar, which re-reads it from its module.</summary>
public class iocyb : iocals
{
    public int Protocol { get; private set; }

    /// <summary>The link's data mode (Free: the module's own layout); it hides the module (iocals.ioca) for callers of iocyb.</summary>
    public new FobLinkModeEnum ioca { get; set; }

    public void iojh(int protocol) { Protocol = protocol; }

    public void iocar()
    {
        iocxh module = ioch as iocxh;
        if (module != null)
            Protocol = module.ioeq;
    }
}

/// <summary>A slot of a module hub: present (iodg) and its time base (iodl, 0: none).</summary>
public class iocvj : iocals
{
    public bool iodg { get; set; } = true;
    public int iodl { get; set; }
}

/// <summary>A slot at an address with its size (iodk).</summary>
public class iocwy : iocvj
{
    public iocwy(int address) { Address = address; }

    public int Address { get; private set; }
    public int iodk { get; set; }
}

/// <summary>A scaling link of a Padu16M: minimum and maximum of each channel.</summary>
public class iocxq : iocals
{
    public float[] MinValues { get; private set; } = new float[0];
    public float[] MaxValues { get; private set; } = new float[0];

    /// <summary>Takes the ranges read from the device: [channel] = { min, max }.</summary>
    public void SetScaling(float[][] ranges)
    {
        if (ranges == null)
            return;
        MinValues = new float[ranges.Length];
        MaxValues = new float[ranges.Length];
        for (int i = 0; i < ranges.Length; i++)
            if (ranges[i] != null && ranges[i].Length >= 2)
            {
                MinValues[i] = ranges[i][0];
                MaxValues[i] = ranges[i][1];
            }
    }
}

/// <summary>
/// The module type an order number names (None when it names none), called as iocig.ioca(orderNumber): a static
/// extension, since the qualeliaNet interface's instance ioca is its drift calculation settings.
/// </summary>
public static class iocigOrderNumbers
{
    extension(iocig)
    {
        public static ModuleType ioca(string orderNumber)
        {
            ModuleType type;
            string name = (orderNumber ?? "").Replace("-", "_").Replace(" ", "");
            return Enum.TryParse(name, true, out type) && Enum.IsDefined(typeof(ModuleType), type) ? type : ModuleType.None;
        }
    }
}
