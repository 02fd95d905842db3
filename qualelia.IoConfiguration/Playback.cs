using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// The playback interface (PcInterfaceType.Playback), as its page (qualelia/Client/PlaybackInterfaceControl.cs) edits
/// it: the .dat file it plays back (with the file's and the file server's logon), the speed and the time window
/// (100 ns ticks; zero or negative means the file's own begin or end, the sign keeps the spinner value), on the
/// configuration it belongs to (FullConfig). Active is the interface's being in use.
/// </summary>
public class csLORDERELDiagConfigItem : iocarg
{
    public csLORDERELDiagConfigItem(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs)
    {
    }

    public bool Active { get { return iogu; } set { iogu = value; } }

    public string Name { get { return ioccz; } }

    public string FileName { get; set; } = "";
    public string UserName { get; set; } = "";
    public string Password { get; set; } = "";
    public string FileServerPassword { get; set; } = "";
    public double Speed { get; set; } = 1.0;
    public long BeginTime { get; set; }
    public long EndTime { get; set; }

    /// <summary>The whole configuration the interface belongs to.</summary>
    public iocagx FullConfig { get { return ioca; } }

    /// <summary>True when the configuration has playback modules (includeDisabled: disabled ones count too).</summary>
    public bool HasPlaybackChannels(bool includeDisabled)
    {
        return ioca != null && ioca.ioccm.Exists(m => m is CPlaybackChannel && (includeDisabled || m.Enabled));
    }

    /// <summary>Puts a playback module's link on the first free input of this interface (its address follows the point).</summary>
    public void ResetFromFileName(iocals link)
    {
        if (link.ioch != null)
            link.ioch.iocad(link);
        iocac(link);
    }

    internal override void SaveSettings(XmlWriter w)
    {
        w.WriteAttributeString("FileName", FileName ?? "");
        w.WriteAttributeString("UserName", UserName ?? "");
        w.WriteAttributeString("Password", string.IsNullOrEmpty(Password) ? "" : qualelia.Utility.Crypt.Encrypt(Password));
        w.WriteAttributeString("FileServerPassword", string.IsNullOrEmpty(FileServerPassword) ? "" : qualelia.Utility.Crypt.Encrypt(FileServerPassword));
        w.WriteAttributeString("Speed", Speed.ToString(CultureInfo.InvariantCulture));
        w.WriteAttributeString("BeginTime", BeginTime.ToString(CultureInfo.InvariantCulture));
        w.WriteAttributeString("EndTime", EndTime.ToString(CultureInfo.InvariantCulture));
    }

    internal override void LoadSettings(XmlElement e)
    {
        FileName = e.GetAttribute("FileName");
        UserName = e.GetAttribute("UserName");
        string password = e.GetAttribute("Password");
        Password = password == "" ? "" : qualelia.Utility.Crypt.Decrypt(password);
        string serverPassword = e.GetAttribute("FileServerPassword");
        FileServerPassword = serverPassword == "" ? "" : qualelia.Utility.Crypt.Decrypt(serverPassword);
        if (e.HasAttribute("Speed")) Speed = double.Parse(e.GetAttribute("Speed"), CultureInfo.InvariantCulture);
        if (e.HasAttribute("BeginTime")) BeginTime = long.Parse(e.GetAttribute("BeginTime"), CultureInfo.InvariantCulture);
        if (e.HasAttribute("EndTime")) EndTime = long.Parse(e.GetAttribute("EndTime"), CultureInfo.InvariantCulture);
    }
}

/// <summary>
/// A playback module: it plays back module FileModuleNr of the playback interface's .dat file, its signals reading
/// the file signals their ctrlKey names ("dummy": an empty slot); FileMinTimebase is the file module's fastest timebase.
/// </summary>
public class CPlaybackChannel : iocalv
{
    /// <summary>File signal numbers more than this above a module's lowest number are folded down by it.</summary>
    public const int PlaybackSignalNrMask = 0x8000;

    public int FileModuleNr { get; set; }
    public int FileMinTimebase { get; set; }

    /// <summary>The number of analog signal slots of the module's link (new slots are empty).</summary>
    public int NrAnalogSignals
    {
        get { return Links.Length > 0 ? Links[0].iocag.Length : 0; }
        set { if (Links.Length > 0) Links[0].iocag = Resize(Links[0].iocag, value, false, i => NewAnalog()); }
    }

    /// <summary>The number of digital signal slots of the module's link (new slots are empty).</summary>
    public int NrDigitalSignals
    {
        get { return Links.Length > 0 ? Links[0].iocah.Length : 0; }
        set { if (Links.Length > 0) Links[0].iocah = Resize(Links[0].iocah, value, true, i => new iocbao()); }
    }

    protected virtual iocbap NewAnalog() { return new iocbap(); }

    private T[] Resize<T>(T[] signals, int count, bool digital, Func<int, T> create) where T : iocbao
    {
        T[] result = new T[Math.Max(0, count)];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = i < signals.Length ? signals[i] : create(i);
            result[i].SignalNr = i;
            result[i].Digital = digital;
            result[i].Link = Links[0];
            if (i >= signals.Length)
            {
                result[i].Name = "";
                result[i].ctrlKey = "dummy";
            }
        }
        return result;
    }

    internal override void SaveSettings(XmlWriter w)
    {
        w.WriteAttributeString("FileModuleNr", FileModuleNr.ToString(CultureInfo.InvariantCulture));
        w.WriteAttributeString("FileMinTimebase", FileMinTimebase.ToString(CultureInfo.InvariantCulture));
    }

    internal override void LoadSettings(XmlElement e)
    {
        FileModuleNr = iocagx.Int(e, "FileModuleNr");
        FileMinTimebase = iocagx.Int(e, "FileMinTimebase");
    }
}

/// <summary>A playback module of a camera (structured) file module: its digital signals come in connectors of 16, its analog signals name their camera.</summary>
public class CPlaybackCameraChannel : CPlaybackChannel
{
    private readonly List<CDig512Connector> connectors = new List<CDig512Connector>();

    /// <summary>The number of digital connectors (16 digital signals each).</summary>
    public int NrConnectors
    {
        get { return connectors.Count; }
        set
        {
            NrDigitalSignals = value * 16;
            while (connectors.Count > value)
                connectors.RemoveAt(connectors.Count - 1);
            while (connectors.Count < value)
                connectors.Add(new CDig512Connector { ConnectorIndex = connectors.Count, Name = "" });
        }
    }

    /// <summary>The connectors (their names are kept).</summary>
    public CDig512Connector[] GetConnectors()
    {
        return connectors.ToArray();
    }

    protected override iocbap NewAnalog() { return new CPlaybackCameraAnalogSignalDescr(); }

    internal override void SaveSettings(XmlWriter w)
    {
        base.SaveSettings(w);
        w.WriteAttributeString("Connectors", string.Join("|", connectors.Select(c => (c.Name ?? "").Replace("|", ""))));
    }

    internal override void LoadSettings(XmlElement e)
    {
        base.LoadSettings(e);
        connectors.Clear();
        if (e.HasAttribute("Connectors"))
            foreach (string name in e.GetAttribute("Connectors").Split('|'))
                connectors.Add(new CDig512Connector { ConnectorIndex = connectors.Count, Name = name });
    }
}

/// <summary>An analog signal of a camera playback module: the video server and camera its pictures come from.</summary>
public class CPlaybackCameraAnalogSignalDescr : iocbap
{
    public string VideoServer { get; set; }
    public string CameraNumber { get; set; }
}

public partial class iocalv
{
    /// <summary>True when the module's first link is an input link.</summary>
    [System.ComponentModel.Browsable(false)]
    public bool IsInput { get { return Links.Length > 0 && Links[0].iocc == iocahb.Input; } }

    /// <summary>The number of the module's links of the kind.</summary>
    public int GetLinkCount(LinkType type) { return Links.Count(l => l.LinkType == type); }
}

public partial class iocals
{
    /// <summary>The link's analog (Data) and digital (Data2) signals.</summary>
    [System.ComponentModel.Browsable(false)]
    public object Data { get { return iocag; } }
    [System.ComponentModel.Browsable(false)]
    public object Data2 { get { return iocah; } }
}

public partial class iocbao
{
    /// <summary>The key of what the signal reads (a playback signal's file signal id): its Source.</summary>
    [System.ComponentModel.Browsable(false)]
    public string ctrlKey { get { return Source; } set { Source = value; } }

    [System.ComponentModel.Browsable(false)]
    public DataType DataType { get { return iogt; } set { iogt = value; } }
}

public partial class iocagx
{
    /// <summary>The modules (a playback interface's page calls them channels).</summary>
    [System.ComponentModel.Browsable(false)]
    public List<iocalv> Channels { get { return modules; } }

    public iocalv CreateChannel(ModuleType type) { return NewModule(type); }

    public void AddChannel(iocalv module) { AddNewModule(module); }

    public void RemoveChannel(iocalv module) { this.iocaa(module); }

    public iocalv GetModule(int moduleNr) { return ioca(moduleNr); }

    /// <summary>The fastest time base allowed.</summary>
    [System.ComponentModel.Browsable(false)]
    public int MinTimebase { get { return ioccr; } }

    /// <summary>
    /// Ends a change made on the configuration: its links are checked again; true when it differs from the
    /// snapshot taken before the change (WriteTo).
    /// </summary>
    public bool SaveCurrentConfiguration(XmlDocument before)
    {
        ioci(false);
        return before.DocumentElement == null || before.DocumentElement.OuterXml != iocbp(true).DocumentElement.OuterXml;
    }

    /// <summary>The configuration as an element of the document.</summary>
    public XmlNode WriteTo(XmlDocument doc) { return doc.ImportNode(iocbp(true).DocumentElement, true); }
}
