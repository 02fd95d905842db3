namespace qualelia.Profinet
{
    /// <summary>Texts of the PROFINET pages, read from the I/O manager's string resources (an unknown key shows as itself).</summary>
    internal static class Res
    {
        public static string Get(string key) => iomf.ioma(key);
    }
}
