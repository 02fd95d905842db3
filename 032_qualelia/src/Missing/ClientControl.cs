namespace qualelia.Client.IOManager
{
    /// <summary>
    /// The I/O manager's main window (iomjp.ape) under the readable name its dialogs call it by
    /// (IOManager.ClientControl): IsRunningInService is its iomht (the server runs on this computer).
    /// </summary>
    internal static class ClientControl
    {
        public static bool IsRunningInService()
        {
            return iomjp.ape != null && iomjp.ape.iomht();
        }
    }
}
