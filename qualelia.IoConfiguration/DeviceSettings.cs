using System.Collections.Generic;
using System.Net;

/// <summary>
/// Network settings of a MicroSigma: the addresses and net masks of its X1 (iocu, iocv) and F1
/// (iocw, iocx) ports, the Ethernet adapter (ioct), its own address (iocy) and configuration port (iocz).
/// </summary>
public class iocdl
{
    public string ioct { get; set; } = "";
    public string iocu { get; set; } = "";
    public string iocv { get; set; } = "";
    public string iocw { get; set; } = "";
    public string iocx { get; set; } = "";
    public string iocy { get; set; } = "";
    public int iocz { get; set; }

    /// <summary>Replaces missing (null) addresses and adapter names by empty text before they are shown.</summary>
    public void ioca()
    {
        ioct = ioct ?? ""; iocu = iocu ?? ""; iocv = iocv ?? ""; iocw = iocw ?? ""; iocx = iocx ?? ""; iocy = iocy ?? "";
    }

    /// <summary>The first local address in the subnet of the X1 or F1 port, or null.</summary>
    public string ioca(List<string> localIps)
    {
        foreach (string ip in localIps ?? new List<string>())
            if (SameSubnet(ip, iocu, iocv) || SameSubnet(ip, iocw, iocx))
                return ip;
        return null;
    }

    private static bool SameSubnet(string ip, string portIp, string mask)
    {
        IPAddress a, b, m;
        if (!IPAddress.TryParse(ip ?? "", out a) || !IPAddress.TryParse(portIp ?? "", out b) || !IPAddress.TryParse(mask ?? "", out m))
            return false;
        byte[] x = a.GetAddressBytes(), y = b.GetAddressBytes(), z = m.GetAddressBytes();
        if (x.Length != z.Length || y.Length != z.Length)
            return false;
        for (int i = 0; i < z.Length; i++)
            if ((x[i] & z[i]) != (y[i] & z[i]))
                return false;
        return true;
    }
}

/// <summary>
/// Drift filter settings of the time synchronisation of a qualeliaNet-E: filter coefficients of the
/// offset (ioca) and ppb (iocb), frames for the initial filter (iocc), times to the first
/// calculation (iocd), first (ioce) and ongoing switch (iocf), ppb cap (iocg), frames ignored at most
/// (ioch), expected read jitter in ns (ioci), use of the receive time (iocj) and feedback (iock) filters.
/// </summary>
public class iocbnx
{
    public sbyte ioca { get; set; }
    public sbyte iocb { get; set; }
    public uint iocc { get; set; }
    public long iocd { get; set; }
    public long ioce { get; set; }
    public long iocf { get; set; }
    public long iocg { get; set; }
    public uint ioch { get; set; }
    public uint ioci { get; set; }
    public bool iocj { get; set; }
    public bool iock { get; set; }
}

/// <summary>
/// A memory resource of an IKS controller read by one request: its name (iocj), area (iocc),
/// block number (iocd), start address (ioce) and size in bytes (iocf, at most 4096), and the
/// internal module number (ioca) it is read into.
/// </summary>
public partial class iocdz
{
    public string iocj { get; set; } = "";
    public int iocc { get; set; }
    public int iocd { get; set; }
    public uint ioce { get; set; }
    public uint iocf { get; set; }
    public ushort ioca { get; set; }
}
