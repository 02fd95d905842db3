using qualelia.Utility;

/// <summary>
/// The Sigmatek connections' address books of the I/O manager (ioma: the one instance): they are copied from the
/// server's Sigmatek folder (where a scan of a connection leaves its book) when they differ from the local copies.
/// </summary>
internal class iomxr : SigmatekAddressBookFolder
{
    private static iomxr instance;

    public static new iomxr ioma
    {
        get { return instance ?? (instance = new iomxr()); }
    }

    private iomxr()
    {
        iocd = ClientPath.GetAbsolutePath("Sigmatek");
    }

    protected override string ServerFolder => "%serverpath%Sigmatek";
}
