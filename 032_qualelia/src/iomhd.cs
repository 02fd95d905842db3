using qualelia.IoConfiguration;

/// <summary>
/// The local copies of the EtherCAT configurations' symbol files (folder "Ethercat" of the client), one per
/// configuration name, made on first use (ioca(settings), as the EtherCAT and TwinCAT pages and the device
/// check ask for them). ioma is the one instance; iocb() forgets them, so the next use checks them against the
/// server again (the I/O manager's window does it when it opens).
/// </summary>
internal partial class iomhd : EthercatSymbolFiles
{
    private static iomhd instance;

    public static iomhd ioma
    {
        get { return instance ?? (instance = new iomhd()); }
    }

    private readonly string folder = qualelia.Utility.ClientPath.GetAbsolutePath("Ethercat");

    protected override iocud ioia(CEthercatSymbolSettings info)
    {
        return new iocud(info, folder);
    }
}
