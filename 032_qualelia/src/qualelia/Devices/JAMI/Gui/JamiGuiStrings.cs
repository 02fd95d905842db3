namespace qualelia.Devices.JAMI.Gui
{
    /// <summary>The I/O manager's text lookup (iomf) under the name the JAMI page calls it by.</summary>
    internal static class JamiGuiStrings
    {
        public static string GetString(string key) => iomf.ioma(key);
    }
}
