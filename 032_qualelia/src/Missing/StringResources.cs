/// <summary>The I/O manager's texts by key, as its controls name the lookup (the texts of iomf).</summary>
internal static class StringResources
{
    public static string GetString(string key)
    {
        return iomf.ioma(key);
    }
}
