namespace qualelia.Controls
{
    /// <summary>The I/O manager's main window as the pages of qualelia.Controls reach it (the open iomjp).</summary>
    internal static class IOManager
    {
        public static iomjp Instance => iomjp.Instance;
    }
}
