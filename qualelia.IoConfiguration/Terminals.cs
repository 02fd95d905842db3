using System.Collections.Generic;
using qualelia.IoConfiguration;

// Bus terminals of the terminal bus couplers: the terminal types of the catalogue (iocbgn,
// iocbgo), the terminals placed in a module (iocbgp) and the modules holding them (iocbgq).

/// <summary>
/// A terminal type: its kind (ioca), number (iocc), description (iocd, lines separated by ';'),
/// direction (ioce: Input, iocez output, iocey combined), input (iocf) and output (iocg) channels;
/// iocl: configurable, each use gets its own copy; iocm: listed with the configurable terminals;
/// iocy: its channels are acquisition modules of their own.
/// </summary>
public partial class iocbgn
{
    public iocbgn(iocbgg kind, string number, string description, iocahb direction, int inputs, int outputs)
    {
        ioca = kind;
        iocc = number;
        iocd = description;
        ioce = direction;
        iocf = inputs;
        iocg = outputs;
    }

    /// <summary>A copy of a (configurable) terminal type under the number.</summary>
    public iocbgn(iocbgn template, string number)
        : this(template.ioca, number, template.iocd, template.ioce, template.iocf, template.iocg)
    {
        iocm = template.iocm;
        iocy = template.iocy;
    }

    public iocbgg ioca { get; private set; }
    public string iocc { get; private set; }
    public string iocd { get; private set; }
    public iocahb ioce { get; private set; }
    public int iocf { get; private set; }
    public int iocg { get; private set; }
    public bool iocl { get; internal set; }
    public bool iocm { get; internal set; }
    public bool iocy { get; internal set; }
}

/// <summary>The terminal catalogue: analog (iocg), digital (ioch) and special terminals (ioca(ecoMode)).</summary>
public static class iocbgo
{
    private static iocbgn A(string nr, string text, iocahb dir, int inputs, int outputs)
    {
        return new iocbgn(iocbgg.iocj, nr, text, dir, inputs, outputs);
    }

    private static iocbgn D(string nr, string text, iocahb dir, int inputs, int outputs)
    {
        return new iocbgn(iocbgg.iock, nr, text, dir, inputs, outputs);
    }

    private static iocbgn S(string nr, string text, int inputs, int outputs, bool configurable)
    {
        return new iocbgn(iocbgg.Special, nr, text, iocahb.iocey, inputs, outputs) { iocl = configurable, iocm = configurable, iocy = configurable };
    }

    public static readonly iocbgn[] iocg =
    {
        A("750-454", "2 AI;4-20 mA", iocahb.Input, 2, 0),
        A("750-455", "4 AI;4-20 mA", iocahb.Input, 4, 0),
        A("750-456", "2 AI;+-10 V differential", iocahb.Input, 2, 0),
        A("750-467", "2 AI;0-10 V", iocahb.Input, 2, 0),
        A("750-468", "4 AI;0-10 V", iocahb.Input, 4, 0),
        A("750-550", "2 AO;0-10 V", iocahb.iocez, 0, 2),
        A("750-552", "2 AO;0-20 mA", iocahb.iocez, 0, 2),
        A("750-559", "4 AO;0-10 V", iocahb.iocez, 0, 4),
    };

    public static readonly iocbgn[] ioch =
    {
        D("750-400", "2 DI;24 V DC", iocahb.Input, 2, 0),
        D("750-402", "4 DI;24 V DC", iocahb.Input, 4, 0),
        D("750-430", "8 DI;24 V DC", iocahb.Input, 8, 0),
        D("750-1405", "16 DI;24 V DC", iocahb.Input, 16, 0),
        D("750-501", "2 DO;24 V DC", iocahb.iocez, 0, 2),
        D("750-504", "4 DO;24 V DC", iocahb.iocez, 0, 4),
        D("750-530", "8 DO;24 V DC", iocahb.iocez, 0, 8),
        D("750-1504", "16 DO;24 V DC", iocahb.iocez, 0, 16),
    };

    private static readonly iocbgn[] special =
    {
        S("750-404", "Up/down counter", 1, 1, true),
        S("750-650", "Serial interface RS-232", 1, 1, true),
        S("750-630", "SSI encoder interface", 1, 0, false),
    };

    // The reduced set: the same indices, configurable terminals fixed.
    private static readonly iocbgn[] specialEco = System.Array.ConvertAll(special, t => new iocbgn(t, t.iocc) { iocl = false });

    public static iocbgn[] ioca(bool ecoMode)
    {
        return ecoMode ? specialEco : special;
    }

    /// <summary>Indices in ioch of the digital terminals that may replace the terminal type (same direction and channels).</summary>
    public static List<int> ioca(iocbgn type)
    {
        List<int> result = new List<int>();
        for (int i = 0; i < ioch.Length; i++)
            if (ioch[i].iocc != type.iocc && ioch[i].ioce == type.ioce && ioch[i].iocf == type.iocf && ioch[i].iocg == type.iocg)
                result.Add(i);
        return result;
    }
}

/// <summary>Indices of the terminal types that may be added: analog (ioca), digital (iocb), special (iocc).</summary>
public class iocbgj
{
    public int[] ioca { get; set; }
    public int[] iocb { get; set; }
    public int[] iocc { get; set; }
}

/// <summary>
/// A terminal of a module (ioca): its type (iocg, replaced by iocb), the direction its node shows
/// (iocl), its position on the bus (iocj, ushort.MaxValue: not shown), text (iocf) and image (iock).
/// </summary>
public partial class iocbgp
{
    public iocbgp(iocbgq module, iocbgn type)
    {
        ioca = module;
        iocg = type;
    }

    public iocbgq ioca { get; internal set; }
    public iocbgn iocg { get; private set; }
    public iocahb iocl { get; set; }
    public ushort iocj { get; internal set; }
    public string iocf { get { return iocg.iocc + " : " + iocg.iocd.Replace(';', ' '); } }

    public int iock
    {
        get
        {
            int image = iocg.ioca == iocbgg.iocj ? 158 : iocg.ioca == iocbgg.iock ? 160 : 162;
            return image != 162 && iocg.ioce == iocahb.iocez ? image + 1 : image;
        }
    }

    public void iocb(iocbgn type)
    {
        if (type != null)
            iocg = type;
    }
}

/// <summary>
/// A module holding bus terminals (iolu, in bus order): 64 terminals, up to 250 with bus extensions.
/// </summary>
public class iocbgq : iocalv
{
    public const int MaxTerminals = 64, MaxExtended = 250;

    public List<iocbgp> iolu { get; } = new List<iocbgp>();

    /// <summary>The coupler is reached over Ethernet: one of its links sits on an Ethernet interface.</summary>
    public bool IsEthernetMode()
    {
        foreach (iocals link in Links)
            if (link.iocj.InterfaceType == PcInterfaceType.Ethernet)
                return true;
        return false;
    }

    /// <summary>The analog signals of the coupler's terminals (inactive ones included).</summary>
    public iocbap[] GetAnalogIoTags(ModuleType type, bool ethernetMode)
    {
        return iocj(iocahb.All, true);
    }

    /// <summary>The digital signals of the coupler's terminals (inactive ones included).</summary>
    public iocbao[] GetDigitalIoTags(ModuleType type, bool ethernetMode)
    {
        return iocl(iocahb.Digital, true);
    }

    /// <summary>The links' state changed (e.g. a link was enabled): the coupler is checked again.</summary>
    public void UpdateLinkPropertiesStatus()
    {
        iocar();
    }

    /// <summary>The terminal types that may be added; null when the module is full (extended: up to 250).</summary>
    public iocbgj iopa(bool extended)
    {
        if (iolu.Count >= (extended ? MaxExtended : MaxTerminals))
            return null;
        object self = this;
        bool eco = self is iocbkb && ((iocbkb)self).EcoMode;
        return new iocbgj { ioca = Indices(iocbgo.iocg.Length), iocb = Indices(iocbgo.ioch.Length), iocc = Indices(iocbgo.ioca(eco).Length) };
    }

    private static int[] Indices(int n)
    {
        int[] a = new int[n];
        for (int i = 0; i < n; i++)
            a[i] = i;
        return a;
    }

    /// <summary>True while another analog or digital terminal fits.</summary>
    public bool iopf(bool analog)
    {
        return iolu.Count < MaxTerminals;
    }

    /// <summary>Appends a terminal of the type; false when the module is full.</summary>
    public bool iopb(iocbgn type)
    {
        if (type == null || iolu.Count >= MaxExtended || IsReadOnly)
            return false;
        iolu.Add(new iocbgp(this, type));
        Renumber();
        object self = this;
        if (self is iocbkb)
            AddChannels(iolu[iolu.Count - 1]);
        return true;
    }

    /// <summary>
    /// A coupler's signals are its terminals' channels in bus order (iocbao.WagoModule): the appended terminal's
    /// channels are appended to each link, as many as it has in the link's direction, not yet in use.
    /// </summary>
    private void AddChannels(iocbgp terminal)
    {
        // An output terminal on a coupler without an output link: the link is made (the window takes the coupler's
        // Links[1] as its outputs, PdaForm.OpenDigital), on its input link's interface, else on the one of the
        // unmapped links (as the window places a new module's link, iomjp.5.cs).
        if (terminal.iocg.iocg > 0 && !System.Array.Exists(Links, l => l.Direction == LinkDirection.DataOut))
        {
            iocals output = new iocals { ioca = this, iocb = Links.Length, iocc = iocahb.Output, iocd = iojn, Name = Name };
            Links = new List<iocals>(Links) { output }.ToArray();
            string message = "";
            iocarg bus = Links[0].ioch != null ? Links[0].ioch.iocax : null;
            if (bus != null && bus.iocab(output, ref message))
                bus.iocac(output);
            else if (iocc != null)
                iocc.ioce.iocac(output);
        }
        foreach (iocals link in Links)
        {
            int count = link.Direction == LinkDirection.DataOut ? terminal.iocg.iocg : terminal.iocg.iocf;
            if (terminal.iocg.ioca != iocbgg.iock)
                link.iocag = Append(link, link.iocag, count, false);
            if (terminal.iocg.ioca != iocbgg.iocj)
                link.iocah = Append(link, link.iocah, count, true);
        }
    }

    private static T[] Append<T>(iocals link, T[] signals, int count, bool digital) where T : iocbao, new()
    {
        List<T> list = new List<T>(signals);
        int nr = 0;
        foreach (T s in signals)
            nr = System.Math.Max(nr, s.SignalNr + 1);
        for (int i = 0; i < count; i++)
            list.Add(new T { Link = link, SignalNr = nr + i, Digital = digital, Active = false });
        return list.ToArray();
    }

    /// <summary>The removed terminal's channels leave each link: those after the channels of the terminals before it.</summary>
    private void RemoveChannels(iocbgp terminal)
    {
        foreach (iocals link in Links)
        {
            bool output = link.Direction == LinkDirection.DataOut;
            int count = output ? terminal.iocg.iocg : terminal.iocg.iocf;
            if (terminal.iocg.ioca != iocbgg.iock)
                link.iocag = Remove(link.iocag, Start(terminal, output, false), count);
            if (terminal.iocg.ioca != iocbgg.iocj)
                link.iocah = Remove(link.iocah, Start(terminal, output, true), count);
        }
    }

    private int Start(iocbgp terminal, bool output, bool digital)
    {
        int start = 0;
        for (int i = 0; iolu[i] != terminal; i++)
            if ((iolu[i].iocg.ioca == iocbgg.iock) == digital || iolu[i].iocg.ioca == iocbgg.Special)
                start += output ? iolu[i].iocg.iocg : iolu[i].iocg.iocf;
        return start;
    }

    private static T[] Remove<T>(T[] signals, int start, int count)
    {
        List<T> list = new List<T>(signals);
        if (start < list.Count)
            list.RemoveRange(start, System.Math.Min(count, list.Count - start));
        return list.ToArray();
    }

    /// <summary>Moves the terminal to the index; a coupler's channels of the terminal go with it (taken out at its old place, put in at its new one).</summary>
    public void iopc(iocbgp terminal, int index)
    {
        object self = this;
        int[] from = self is iocbkb && iolu.Contains(terminal) ? Starts(terminal) : null;
        if (!iolu.Remove(terminal))
            return;
        iolu.Insert(System.Math.Max(0, System.Math.Min(index, iolu.Count)), terminal);
        Renumber();
        if (from == null)
            return;
        int[] to = Starts(terminal);
        for (int i = 0; i < Links.Length; i++)
        {
            iocals link = Links[i];
            int count = link.Direction == LinkDirection.DataOut ? terminal.iocg.iocg : terminal.iocg.iocf;
            if (terminal.iocg.ioca != iocbgg.iock)
                link.iocag = Move(link.iocag, from[2 * i], to[2 * i], count);
            if (terminal.iocg.ioca != iocbgg.iocj)
                link.iocah = Move(link.iocah, from[2 * i + 1], to[2 * i + 1], count);
        }
    }

    /// <summary>Where the terminal's channels start on each link: analog (2 * link index) and digital (2 * link index + 1).</summary>
    private int[] Starts(iocbgp terminal)
    {
        int[] starts = new int[2 * Links.Length];
        for (int i = 0; i < Links.Length; i++)
        {
            bool output = Links[i].Direction == LinkDirection.DataOut;
            starts[2 * i] = Start(terminal, output, false);
            starts[2 * i + 1] = Start(terminal, output, true);
        }
        return starts;
    }

    private static T[] Move<T>(T[] signals, int from, int to, int count)
    {
        if (from >= signals.Length)
            return signals;
        List<T> list = new List<T>(signals);
        List<T> block = list.GetRange(from, System.Math.Min(count, list.Count - from));
        list.RemoveRange(from, block.Count);
        list.InsertRange(System.Math.Min(to, list.Count), block);
        return list.ToArray();
    }

    /// <summary>Removes the terminal; false when it is not in the module.</summary>
    public bool iopd(iocbgp terminal)
    {
        object self = this;
        if (self is iocbkb && iolu.Contains(terminal))
            RemoveChannels(terminal);
        if (!iolu.Remove(terminal))
            return false;
        Renumber();
        return true;
    }

    /// <summary>Writes the terminals in bus order, by their type's number (elements of the module's element).</summary>
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        foreach (iocbgp terminal in iolu)
        {
            w.WriteStartElement("Terminal");
            w.WriteAttributeString("Nr", terminal.iocg.iocc);
            w.WriteEndElement();
        }
    }

    /// <summary>Reads the terminals back from the catalogue by number; a configurable one gets its own copy.</summary>
    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        foreach (System.Xml.XmlElement t in e.SelectNodes("Terminal"))
        {
            string nr = t.GetAttribute("Nr");
            iocbgn type = System.Array.Find(iocbgo.iocg, k => k.iocc == nr) ?? System.Array.Find(iocbgo.ioch, k => k.iocc == nr) ?? System.Array.Find(iocbgo.ioca(false), k => k.iocc == nr);
            if (type != null)
                iolu.Add(new iocbgp(this, type.iocl ? new iocbgn(type, nr) : type));
        }
        Renumber();
    }

    private void Renumber()
    {
        for (int i = 0; i < iolu.Count; i++)
            iolu[i].iocj = (ushort)i;
    }
}

/// <summary>A terminal module whose terminals' channels are acquisition modules of their own (iodr).</summary>
public class iocbgr : iocbgq
{
    public List<iocalv> iodr { get; } = new List<iocalv>();
}

/// <summary>A signal of a flex terminal module: the terminal type it comes from ("K-Bus": the bus itself) and its position ("-1;-1": none).</summary>
public interface iocbke
{
    string TerminalTypeNr { get; }
    string iomf { get; }
}

/// <summary>
/// The terminal module of a flex device: the actual value entries of its signals (rebuilt by
/// ioca()) and the properties its device reported.
/// </summary>
public class iocbjy : iocbgq
{
    private readonly Dictionary<iocbao, iocbao> entries = new Dictionary<iocbao, iocbao>();

    public Dictionary<string, string> Properties { get; private set; } = new Dictionary<string, string>();

    /// <summary>Rebuilds the actual value entries after the terminals changed: one per signal of the links.</summary>
    public void ioca()
    {
        entries.Clear();
        foreach (iocals link in Links)
        {
            foreach (iocbao s in link.iocag)
                entries[s] = new iocbkk { Link = link, SignalNr = s.SignalNr, Name = s.Name };
            foreach (iocbao s in link.iocah)
                entries[s] = new iocbkl { Link = link, SignalNr = s.SignalNr, Name = s.Name, Digital = true };
        }
    }

    /// <summary>The actual value entry of an analog signal, or null.</summary>
    public iocbkk ioca(iocbap signal)
    {
        iocbao e;
        return signal != null && entries.TryGetValue(signal, out e) ? e as iocbkk : null;
    }

    /// <summary>The actual value entry of a digital signal, or null.</summary>
    public iocbkl ioca(iocbao signal)
    {
        iocbao e;
        return signal != null && entries.TryGetValue(signal, out e) ? e as iocbkl : null;
    }

    /// <summary>Takes the properties (name, value) the device reported.</summary>
    public void ioca(Dictionary<string, string> properties)
    {
        Properties = new Dictionary<string, string>(properties ?? new Dictionary<string, string>());
    }
}
