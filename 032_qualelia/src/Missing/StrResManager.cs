/// <summary>The I/O manager's texts by key, filled with their arguments (the texts of iomf).</summary>
internal static class StrResManager
{
    public static string GetString(string key)
    {
        return iomf.ioma(key);
    }

    public static string GetString(string key, params object[] args)
    {
        return iomf.ioma(key, args);
    }
}
