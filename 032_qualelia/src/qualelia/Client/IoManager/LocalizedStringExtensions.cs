namespace qualelia.Client.IoManager
{
    /// <summary>A text key translated by the I/O manager's texts ("NoProfile".Localized()).</summary>
    internal static class LocalizedStringExtensions
    {
        public static string Localized(this string key)
        {
            return iomf.ioma(key);
        }
    }
}
