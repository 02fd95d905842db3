/// <summary>Text of a MAC address: its bytes as two hex digits each, separated by ':' (empty for none).</summary>
public static class iocas
{
    public static string ioca(byte[] mac)
    {
        if (mac == null)
            return "";
        return string.Join(":", System.Array.ConvertAll(mac, b => b.ToString("X2")));
    }
}
