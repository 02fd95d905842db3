namespace qualelia
{
    /// <summary>The I/O manager's texts by name (the texts of iomf), as the PcLink page reads them.</summary>
    internal static class Txt
    {
        public static string S(string key) => iomf.ioma(key);
        public static string Translate(string key) => iomf.ioma(key);
    }
}
