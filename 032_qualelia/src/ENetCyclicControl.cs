using System.Text;

/// <summary>Texts of the cyclic EtherNet/IP connections that the sniffer reports.</summary>
internal static class ENetCyclicControl
{
    /// <summary>
    /// The connection path as hexadecimal bytes ("20 04 24 01"); <paramref name="separated"/> false
    /// writes the bytes without blanks. Null or empty gives an empty text.
    /// </summary>
    public static string ioca(byte[] path, bool separated)
    {
        if (path == null)
            return "";
        var text = new StringBuilder(path.Length * 3);
        foreach (byte b in path)
        {
            if (separated && text.Length > 0)
                text.Append(' ');
            text.Append(b.ToString("X2"));
        }
        return text.ToString();
    }
}
