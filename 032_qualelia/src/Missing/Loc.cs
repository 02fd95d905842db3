/// <summary>The I/O manager's texts as the capture properties panel reads them (the texts of iomf).</summary>
internal static class Loc
{
    public static string GetString(string key)
    {
        return iomf.ioma(key);
    }
}
