namespace qualelia.iomanager
{
    /// <summary>The I/O manager's text lookup (iomf) under the name the MMC symbol browser calls it by.</summary>
    internal static class LocalText
    {
        public static string Get(string key) => global::iomf.ioma(key);
    }
}
