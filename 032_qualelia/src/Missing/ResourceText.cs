/// <summary>The I/O manager's texts by key (the texts of iomf).</summary>
internal static class ResourceText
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
}
