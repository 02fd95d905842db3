/// <summary>The I/O manager's texts by key, filled with their arguments (the texts of iomf).</summary>
internal static class TextResources
{
    public static string GetText(string key, params object[] args)
    {
        return iomf.ioma(key, args);
    }

    public static string Format(string key, params object[] args)
    {
        return iomf.ioma(key, args);
    }
}
