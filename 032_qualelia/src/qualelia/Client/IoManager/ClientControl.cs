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

        /// <summary>A page changed a module outside Apply (its name or enabled state): the window rebuilds the nodes of its links, keeping the selection.</summary>
        public static void ChangeMadeExternally(iocalv module)
        {
            foreach (iocals link in module.Links)
                if (iomjp.ape != null && link.ioch != null)
                    iomjp.ape.iomci(link.ioch, true);
        }
    }
}
