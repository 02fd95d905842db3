namespace qualelia.Diagnostics
{
    /// <summary>The main window's tree of the configuration's data: RefreshTree shows a device's modules anew (a sniffer module added to it).</summary>
    internal class DataSelTree
    {
        public static readonly DataSelTree Instance = new DataSelTree();

        public void RefreshTree(ENIPDeviceInfo device)
        {
            if (iomjp.ape != null && !iomjp.ape.IsDisposed)
                iomjp.ape.iomcl();
        }
    }
}
