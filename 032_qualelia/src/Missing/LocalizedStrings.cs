/// <summary>The I/O manager's texts by key (the texts of iomf).</summary>
internal static class LocalizedStrings
{
    public static string Get(string key)
    {
        return iomf.ioma(key);
    }

    public static string GetString(string key)
    {
        return iomf.ioma(key);
    }

    public static string GetString(string key, params object[] args)
    {
        return iomf.ioma(key, args);
    }

    public static string Format(string key, params object[] args)
    {
        return iomf.ioma(key, args);
    }
}
