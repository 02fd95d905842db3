namespace qualelia
{
    /// <summary>The I/O manager's texts by key (iomf), as the FLEX module pages read them.</summary>
    internal static class LocalizationHelper
    {
        public static string Translate(string key)
        {
            return iomf.ioma(key);
        }
    }
}
