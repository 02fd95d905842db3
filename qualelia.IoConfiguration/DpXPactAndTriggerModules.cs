using System.Collections.Generic;
using qualelia.IoConfiguration;

// Module kinds of the configuration (iocalv) whose controls and trees need more than iocalv holds.

/// <summary>
/// A DP slave module of a PCC (ModuleType.DpmsS7Request): the S7 CPU (CPUName) reached as the DP slave SlaveNr;
/// iohc: its signals are read by S7 requests, not by operands.
/// </summary>
public class iocsn : iocaze, iocazf
{
    public int SlaveNr { get; set; }
    public bool iohc { get; set; }

    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        base.SaveSettings(w);
        w.WriteAttributeString("SlaveNr", SlaveNr.ToString());
        w.WriteAttributeString("S7Requests", iohc ? "1" : "0");
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        base.LoadSettings(e);
        SlaveNr = iocagx.Int(e, "SlaveNr");
        iohc = e.GetAttribute("S7Requests") == "1";
    }
}

/// <summary>A fibre-optic ring module: ioca holds the id of the device at each link position (the clock master and auto-detect target).</summary>
public class iocgp : iocalv, iocahf
{
    public new int[] ioca { get; set; } = new int[0];
    public List<iocalv> iodr { get; } = new List<iocalv>();
    public virtual bool iocci(iocalv module) { return SubModules.Add(this, iodr, module); }
    public virtual bool ioccj(iocalv module) { return SubModules.Remove(this, iodr, module); }
}

/// <summary>A module with 32 channel positions to which other modules (iodr) are connected.</summary>
public class iocga : iocsd
{
    private readonly Dictionary<iocalv, int> channels = new Dictionary<iocalv, int>();

    /// <summary>Connects the module to the channel; false when the channel is taken or the device is read-only.</summary>
    public bool iocc(iocalv module, int channel)
    {
        if (module == null || IsReadOnly || channel < 0 || channel >= 32 || channels.ContainsValue(channel))
            return false;
        channels[module] = channel;
        if (!iodr.Contains(module))
            iodr.Add(module);
        return true;
    }

    /// <summary>Disconnects the module; false when it was not connected.</summary>
    public override bool ioccj(iocalv module)
    {
        if (module == null || IsReadOnly || !channels.Remove(module))
            return false;
        iodr.Remove(module);
        return true;
    }

    /// <summary>Whether the module is connected to the channel.</summary>
    public bool IsSignalAssigned(iocalv module, int channel)
    {
        int connected;
        return module != null && channels.TryGetValue(module, out connected) && connected == channel;
    }

    /// <summary>Whether the module is connected to any channel.</summary>
    public bool ContainsSignal(iocalv module)
    {
        return module != null && channels.ContainsKey(module);
    }
}

/// <summary>A module built from the acquisition channel ioca of the device iodi.</summary>
public class iocbkc : iocalv
{
    public object ioca { get; set; }
    public object iodi { get; set; }
}

/// <summary>A module that reads its data from an XPact link; iocbkr is its sub-module.</summary>
/// <summary>An X-Pact link module; ioca(): the board link (CXPactLink) its link is assigned to on the X-Pact interface.</summary>
public class iocbkq : iocalv
{
    /// <summary>The board link of the interface's projects whose InterfacePos is the position the module's link has on the interface (its iocj), or null when the link is not assigned.</summary>
    public new CXPactLink ioca()
    {
        iocals link = Links.Length > 0 ? Links[0] : null;
        iocbko itf = link?.ioch?.iocax as iocbko;
        if (itf == null)
            return null;
        foreach (CXPactConfiguration configuration in itf.ioca.Configurations)
            foreach (CXPactBoard board in configuration.Boards)
                foreach (CXPactLink boardLink in board.Links)
                    if (boardLink.InterfacePos == link.iocj.Position)
                        return boardLink;
        return null;
    }

    /// <summary>The number of analog and of digital X-Pact tags a new link module's link holds (the tree names no count).</summary>
    public const int TagCount = 32;

    /// <summary>The tags of a new link of the module (iocagx.iocab): TagCount empty X-Pact tags, numbered from 0, the digital ones when digital.</summary>
    internal static iocbks[] Tags(iocals link, bool digital)
    {
        iocbks[] tags = new iocbks[TagCount];
        for (int i = 0; i < tags.Length; i++)
            tags[i] = new iocbks { Link = link, SignalNr = i, Digital = digital };
        return tags;
    }
}

public class iocbkr : iocbkq { }

/// <summary>A module with a number (iocar) other modules refer to.</summary>
public class iocbj : iocalv
{
    public int iocar { get; set; }
}

/// <summary>A module that is the first (iocyo) or second (iocgr) of a module pair; ioca: the pair is complete.</summary>
public class iocyo : iocalv
{
    public iocalv Partner { get; set; }
    public bool ioca() { return Partner != null && Partner.Enabled; }
}

public class iocgr : iocalv
{
    public iocalv Partner { get; set; }
    public bool ioca() { return Partner != null && Partner.Enabled; }
}

/// <summary>
/// A trigger module (ModuleType.TriggerModule): its digital signals are triggers (iocbjm); HDStore is
/// the HD event store it writes the trigger events to, chosen among the stores the page lists
/// (iocbjh.ioca); none, or one of the list's own entries (port int.MaxValue), writes to no store.
/// </summary>
public class iocbje : iocalv
{
    [System.ComponentModel.TypeConverter(typeof(HdStoreListConverter))]
    public qualelia.HD.Common.HdStoreConnection HDStore { get; set; }

    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        qualelia.HD.Common.HdStoreId id = HDStore?.HdStoreId;
        if (id == null || id.ServerPort == int.MaxValue)
            return;
        w.WriteAttributeString("HdServer", id.ServerHost ?? "");
        w.WriteAttributeString("HdPort", id.ServerPort.ToString());
        w.WriteAttributeString("HdStore", id.StoreName ?? "");
        w.WriteAttributeString("HdUser", HDStore.Username);
        if (HDStore.Password.Length > 0)
            w.WriteAttributeString("HdPassword", qualelia.Utility.Crypt.Encrypt(HDStore.Password));
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        if (!e.HasAttribute("HdStore"))
            return;
        string password = e.GetAttribute("HdPassword");
        HDStore = new qualelia.HD.Common.HdStoreConnection(e.GetAttribute("HdServer"), iocagx.Int(e, "HdPort"), e.GetAttribute("HdStore"), e.GetAttribute("HdUser"),
            password.Length > 0 ? qualelia.Utility.Crypt.Decrypt(password) : "");
    }

    /// <summary>Offers the stores of iocbjh.ioca in the property grid, shown by their names.</summary>
    public class HdStoreListConverter : System.ComponentModel.TypeConverter
    {
        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context) => true;
        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context) => true;
        public override StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
            => new StandardValuesCollection(iocbjh.ioca != null ? new List<object>(System.Linq.Enumerable.Cast<object>(iocbjh.ioca)) : new List<object>());
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (!(value is string name))
                return base.ConvertFrom(context, culture, value);
            if (iocbjh.ioca != null)
                foreach (object store in iocbjh.ioca)
                    if (store != null && store.ToString() == name)
                        return store;
            return null;
        }
    }
}

/// <summary>A sub-module with a value its outputs take on a timeout (DefaultValueOnTimeout) and its slot (ioca).</summary>
public class iocqw : iocalv
{
    /// <summary>The driver data of the DDCS device the sub-module reads.</summary>
    public iocqu ioca { get; set; }
    public float DefaultValueOnTimeout { get; set; }
}

/// <summary>A controller module whose dynamic addressing can be refreshed (ioca: re-reads the addresses of its signals).</summary>
public class iocnp : iocbmv
{
    public void ioca()
    {
        if (!DynamicAddressing)
            return;
        foreach (iocals link in Links)
            foreach (iocbao s in link.iocag)
                s.Active = s.Valid;
    }
}
