/// <summary>The I/O manager's texts by key, as these pages name the lookup (the texts of iomf).</summary>
internal static class ResourceStrings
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

    public static string FormatString(string key, params object[] args)
    {
        return iomf.ioma(key, args);
    }
}
