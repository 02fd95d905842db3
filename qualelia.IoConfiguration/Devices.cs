using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using qualelia.IoConfiguration;

/// <summary>
/// A network link of an interface: the adapter it uses (ioca, "\Device\" and the adapter id; empty:
/// none), its port (iocc) and whether it is active (iocf). Hides iocarf's ioca and iocc.
/// </summary>
public class iocbv : iocarf
{
    public iocbv(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction) { }

    public new string ioca { get; set; } = "";
    public new int iocc { get; set; }
    public bool iocf { get; set; }
}

/// <summary>
/// A Modbus module (also the EtherCAT module page's module): its signals are picked from the symbol browser
/// (UseSymbolBrowser) or from telegrams; ioca: where its symbol file comes from, ioed: its driver settings,
/// ByteOrder: the byte order of its data.
/// </summary>
public class ioctw : iocalv
{
    public bool UseSymbolBrowser { get; set; }
    public new CEthercatSymbolSettings ioca { get; set; } = new CEthercatSymbolSettings();
    public CEthercatDriverSettings ioed { get; set; } = new CEthercatDriverSettings();
    public ByteOrderEnum ByteOrder { get; set; }
}

/// <summary>
/// The address books the address book selectors offer and their version (iocd, counted up when
/// the list changes); ioca edits an address book, iocb gives an address book's image.
/// </summary>
public static class iocmt
{
    public static int iocd;
    /// <summary>The S7 address books known to the I/O manager (name, TIA project).</summary>
    public static iocayv[] iocc;
    public static event Func<ITypeDescriptorContext, IServiceProvider, object, object> ioca;
    public static event Func<object, Image> iocb;
}

/// <summary>A sub-module type of a Padu16M: its name, unit and range (Max; Max2: the second range of a dual scale, 0: none).</summary>
public class iocxv
{
    public iocxv(string name, string unit, float max, float max2)
    {
        Name = name ?? "";
        Unit = unit ?? "";
        Max = max;
        Max2 = max2;
    }

    public string Name { get; private set; }
    public string Unit { get; private set; }
    public float Max { get; private set; }
    public float Max2 { get; private set; }
}

/// <summary>A Padu16M module: its links hold sub-module channels (iocxx) of the standard or own types.</summary>
public class iocxw : iocalv
{
    public static readonly iocxv[] StandardAnalogs =
    {
        new iocxv("+-10 V", "V", 10, 0),
        new iocxv("+-1 V", "V", 1, 0),
        new iocxv("+-100 mV", "mV", 100, 0),
        new iocxv("0-20 mA", "mA", 20, 0),
    };

    /// <summary>Appends count channels of the sub-module type to the link.</summary>
    public void AddAnalogs(int linkNr, iocxv analog, int count)
    {
        iocals link = Links[linkNr];
        List<iocbap> channels = new List<iocbap>(link.iocag);
        for (int i = 0; i < count; i++)
        {
            iocxx c = new iocxx { Link = link };
            Set(c, analog);
            c.Name = analog.Name + " " + (channels.Count + 1);
            channels.Add(c);
        }
        Store(link, channels);
    }

    /// <summary>Gives the channel the sub-module type.</summary>
    public void ReplaceAnalog(iocxx channel, iocxv analog)
    {
        if (channel != null && analog != null)
            Set(channel, analog);
    }

    /// <summary>Removes the channel from its link.</summary>
    public void ioca(iocxx channel)
    {
        iocals link = channel == null ? null : channel.Link;
        if (link == null || Array.IndexOf(Links, link) < 0)
            return;
        List<iocbap> channels = new List<iocbap>(link.iocag);
        channels.Remove(channel);
        Store(link, channels);
    }

    /// <summary>Moves the channel to the position (signal number) in its link.</summary>
    public void ioca(iocxx channel, int position)
    {
        iocals link = channel == null ? null : channel.Link;
        if (link == null || Array.IndexOf(Links, link) < 0)
            return;
        List<iocbap> channels = new List<iocbap>(link.iocag);
        if (!channels.Remove(channel))
            return;
        channels.Insert(Math.Max(0, Math.Min(position, channels.Count)), channel);
        Store(link, channels);
    }

    private static void Set(iocxx c, iocxv analog)
    {
        c.ioca = analog.Name;
        c.Max = analog.Max;
        c.Min = -analog.Max;
    }

    private static void Store(iocals link, List<iocbap> channels)
    {
        for (int i = 0; i < channels.Count; i++)
            channels[i].SignalNr = i;
        link.iocag = channels.ToArray();
    }
}
