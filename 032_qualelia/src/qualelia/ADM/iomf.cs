namespace qualelia.ADM
{
    /// <summary>The I/O manager's text lookup (the global iomf) under the name the address book brands of qualelia.ADM call it by.</summary>
    internal static class iomf
    {
        public static string ioma(string key) => global::iomf.ioma(key);

        public static string ioma(string key, params object[] args) => global::iomf.ioma(key, args);
    }
}
