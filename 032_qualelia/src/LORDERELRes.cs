/// <summary>The link pages' texts by key from the I/O manager's string resources (an unknown key comes back as it is).</summary>
internal static class LORDERELRes
{
    public static string GetString(string key) => iomf.ioma(key);

    public static string GetString(string key, params object[] args) => iomf.ioma(key, args);
}
