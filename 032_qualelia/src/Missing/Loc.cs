/// <summary>The I/O manager's texts as the capture properties panel reads them (the texts of iomf).</summary>
internal static class Loc
{
    public static string GetString(string key)
    {
        return iomf.ioma(key);
    }

    /// <summary>The same texts as the MMC VE panel (MmcVeControl) reads them.</summary>
    public static string LoadString(string key, params object[] args)
    {
        return iomf.ioma(key, args);
    }
}
