using System.Collections.Generic;

/// <summary>A fieldbus signal at an address (byte) and bit.</summary>
public interface iocbav
{
    int Address { get; set; }
    int BitNr { get; set; }
}

/// <summary>A fieldbus signal at an address.</summary>
public interface iocbau
{
    int Address { get; set; }
}

/// <summary>A property editor that drops a tree down under the property (ioog edits the value).</summary>
public interface iocbbl
{
    void iooi(ulong a, string b, int c, bool d);
    object ioog(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value);
    void iooh(bool a, bool b, bool c);
}

/// <summary>Shows the error messages of the address book manager.</summary>
public interface iocblw
{
    void iopy(string a);
}

/// <summary>A folder tree dialog of the symbol managers.</summary>
public interface iocbjg { }

/// <summary>A module control that edits link timeouts.</summary>
public interface iocboe { }

/// <summary>Asks for the EtherNet/IP connection paths (iocei) between an originator and a target IP address of a device.</summary>
public delegate void iocej(string deviceName, List<iocei> paths, uint originIp, uint targetIp);

/// <summary>Where the EtherNet/IP connection paths are asked for: the open diagnostics answer.</summary>
public static class iocek
{
    public static event iocej ioca;
}

/// <summary>An EtherNet/IP connection path (the bytes of the CIP path); sorted by its bytes.</summary>
public class iocei : System.IComparable<iocei>
{
    public iocei(byte[] path)
    {
        ioca = path ?? new byte[0];
    }

    public byte[] ioca { get; private set; }

    public int CompareTo(iocei other)
    {
        if (other == null) return 1;
        for (int i = 0; i < ioca.Length && i < other.ioca.Length; i++)
            if (ioca[i] != other.ioca[i])
                return ioca[i].CompareTo(other.ioca[i]);
        return ioca.Length.CompareTo(other.ioca.Length);
    }

    public override string ToString()
    {
        return System.BitConverter.ToString(ioca).Replace('-', ' ');
    }
}
