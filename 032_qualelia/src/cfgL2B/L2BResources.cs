namespace cfgL2B
{
    /// <summary>Texts of the L2B slave status page, read from the I/O manager's string resources (an unknown key shows as itself).</summary>
    internal static class L2BResources
    {
        public static string GetString(string key) => iomf.ioma(key);
    }
}
