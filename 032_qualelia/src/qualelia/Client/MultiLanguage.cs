namespace qualelia.Client
{
    /// <summary>The I/O manager's texts by key, as its IEC 61850 and S7 analyzer pages ask for them (see iomf).</summary>
    internal static class MultiLanguage
    {
        public static string TranslateString(string key)
        {
            return global::iomf.ioma(key);
        }

        public static string Translate(string key, params object[] args)
        {
            return global::iomf.ioma(key, args);
        }
    }
}
