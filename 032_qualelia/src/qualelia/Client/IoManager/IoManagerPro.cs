namespace qualelia.Client.IoManager
{
    /// <summary>The I/O manager application as the limit profile dialog asks for it: its open main window (null when none is open).</summary>
    internal static class IoManagerPro
    {
        public static iomjp App => iomjp.ape;
    }
}
