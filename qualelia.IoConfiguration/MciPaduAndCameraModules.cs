using System;
using System.Collections.Generic;
using System.Net;
using cytaRio.Shared;
using qualelia;
using qualelia.IoConfiguration;

// Modules, links and signals of the I/O configuration that the I/O manager's pages tell apart.

/// <summary>A module that holds sub-modules (iodr) on its links and can give one up (ioccj).</summary>
public interface iocahf
{
    List<iocalv> iodr { get; }
    iocals[] Links { get; }
    bool ioccj(iocalv module);
    /// <summary>Takes the module on (gives it its place); false when it can't.</summary>
    bool iocci(iocalv module);
}

/// <summary>The sub-module list handling the iocahf modules share.</summary>
public static class SubModules
{
    public static bool Add(iocalv owner, List<iocalv> list, iocalv module)
    {
        if (module == null || module == owner || owner.IsReadOnly)
            return false;
        if (!list.Contains(module))
            list.Add(module);
        return true;
    }

    public static bool Remove(iocalv owner, List<iocalv> list, iocalv module)
    {
        return module != null && !owner.IsReadOnly && list.Remove(module);
    }

    /// <summary>Once the configuration's modules are read: adds to the list the modules of type T whose numbers a device kept ("1,3").</summary>
    public static void Take<T>(iocagx config, string moduleNrs, List<iocalv> list) where T : iocalv
    {
        foreach (string nr in moduleNrs.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            if (config.ioca(int.Parse(nr)) is T module && !list.Contains(module))
                list.Add(module);
    }
}

/// <summary>A module of an M1 controller: iocar its object id on the controller, ioce the controller's connection.</summary>
public class iocli : iocalv
{
    public new int iocar { get; set; }
    public new CM1TechnoSettings ioce { get; set; } = new CM1TechnoSettings();
}

/// <summary>An EtherCAT driver module; ioca: the settings its symbol file is found by.</summary>
public class ioctt : iocalv
{
    public new CEthercatSymbolSettings ioca { get; set; } = new CEthercatSymbolSettings();
}

/// <summary>A Logix variable-parameter module; iocf: the address book its symbols come from.</summary>
public partial class iocaji : iocalv
{
    public string iocf { get; set; } = "";
}

/// <summary>An Inspectra interface module, as the Inspectra device panel configures it.</summary>
public class iocjb : iocalv { }

/// <summary>The parameter set of a QualeliaClip 110x device the panel shows.</summary>
public class iocags { }

/// <summary>
/// The connection point of an MCI interface: the links assigned to it (iocac) are its slots, each an
/// iocvj taking part in the cycle when active.
/// </summary>
public class iocare : iocwt
{
    public iocare(iocarg owner, PhysId id, iocahb direction) : base(owner, id, direction) { }
}

/// <summary>
/// The link of a PADU device's channels: which module types can be connected to a channel (ioca) and
/// whether a module link can be (iocab, else the reason).
/// </summary>
public class iocaov : iocals
{
    private static readonly ModuleType[] types = { ModuleType.PADU8, ModuleType.PADU4, ModuleType.PADU4A4, ModuleType.PADU24 };

    /// <summary>Whether modules of the type are connected to PADU channels.</summary>
    public static bool ioca(ModuleType type)
    {
        return Array.IndexOf(types, type) >= 0;
    }

    public ModuleType[] ioca()
    {
        return (ModuleType[])types.Clone();
    }

    public bool iocab(iocals data, ref string strError)
    {
        if (data == null || data.ioca == null)
        {
            strError = "No module";
            return false;
        }
        if (!ioca(data.ioca.iojn))
        {
            strError = data.ioca.iojn + " cannot be connected to a PADU channel";
            return false;
        }
        if (data.iock)
        {
            strError = data.ioca.Name + " is connected already";
            return false;
        }
        return true;
    }
}

/// <summary>An ANX device's addresses: ioca gives the drop number, the last byte of its IP address (0 if none).</summary>
public static class iocoj
{
    public static int ioca(string ipAddress)
    {
        IPAddress ip;
        if (ipAddress == null || !IPAddress.TryParse(ipAddress.Trim(), out ip))
            return 0;
        byte[] b = ip.GetAddressBytes();
        return b[b.Length - 1];
    }
}

/// <summary>PADU SIT device: ioctt is the number of digital states its diagnosis reports.</summary>
public static class iocape
{
    public const int ioctt = 32;
}

/// <summary>The server's network adapters (loopback left out) the device pages offer, as last read (ioca).</summary>
public static class iocboh
{
    public static NetworkAdapter[] ioca = new NetworkAdapter[0];
}

/// <summary>
/// The settings of a capture camera server: address (iocnc), port (iocnd), protocol version (iocng) and
/// ioca: the older protocol (versions up to 2) is used.
/// </summary>
public class iocaca
{
    public string iocnc { get; set; } = "";
    public int iocnd { get; set; } = 3000;
    public int iocng { get; set; } = 4;
    public bool ioca { get; set; }
}

/// <summary>An analog PcLink signal at a drop and register, addressed by a symbol of the PcLink address book.</summary>
public class iocarv : iocbap
{
    public string Symbol { get; set; } = "";
    public override string Source { get { return Symbol; } set { Symbol = value ?? ""; } }
    public int DropNr { get; set; }
    public int RegisterNr { get; set; }

    /// <summary>Addresses the signal by the symbol's name.</summary>
    public void ioca(string symbol)
    {
        Symbol = symbol ?? "";
    }

    /// <summary>Takes the address book symbol: its name, drop and register.</summary>
    public void ioca(CPcLinkSymbol symbol)
    {
        Symbol = symbol.Name;
        DropNr = symbol.DropNr;
        RegisterNr = symbol.RegisterNr;
    }
}

/// <summary>A digital PcLink signal at a drop, register and bit, addressed by a symbol of the PcLink address book.</summary>
public class iocarw : iocbao
{
    public iocarw()
    {
        Digital = true;
    }

    public string Symbol { get; set; } = "";
    public override string Source { get { return Symbol; } set { Symbol = value ?? ""; } }
    public int DropNr { get; set; }
    public int RegisterNr { get; set; }
    public int BitNr { get; set; }

    public void ioca(string symbol)
    {
        Symbol = symbol ?? "";
    }

    public void ioca(CPcLinkSymbol symbol)
    {
        Symbol = symbol.Name;
        DropNr = symbol.DropNr;
        RegisterNr = symbol.RegisterNr;
        BitNr = symbol.BitNr;
    }
}

/// <summary>A digital input of a PADU SIT device; its signal number indexes the device's state array.</summary>
public class iocaqm : iocbao
{
    public iocaqm()
    {
        Digital = true;
    }
}

/// <summary>A calculated signal: its value is the expression in Info.</summary>
public class iocbjk : iocbao
{
    public ExpressionInfo Info { get; set; } = new ExpressionInfo(null, "");
}

/// <summary>A symbol of an MMS server's symbol table, as the MMS symbol browser returns it.</summary>
public abstract class ioclv : CSymbolObject { }
