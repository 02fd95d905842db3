namespace qualelia.Utility
{
    /// <summary>The Codesys analyzer page's name for the I/O manager's text lookup (iomf).</summary>
    public static class Utility
    {
        /// <summary>The text of the key with the arguments filled in.</summary>
        public static string GetLangString(string key, params object[] args)
        {
            return global::iomf.ioma(key, args);
        }
    }
}
