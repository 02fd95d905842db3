namespace qualelia.Languages
{
    /// <summary>Texts of the I/O manager's resources by key; the arguments fill the text's placeholders.</summary>
    public static class ExternalResStr
    {
        public static string Resolve(string key, params object[] args)
        {
            return args.Length == 0 ? global::iomf.ioma(key) : global::iomf.ioma(key, args);
        }
    }
}
