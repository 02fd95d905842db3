// The main window under the readable names the DTBox import dialog calls it by.
public partial class iomjp
{
    /// <summary>True when the server runs on this machine (iomht).</summary>
    public bool IsLocalServer() => iomht();

    /// <summary>Tests a path on the server with the given account and shows the result (iomhz).</summary>
    public bool TestNetworkPath(string root, string path, string userName, bool requestwrite) => iomhz(root, path, userName, requestwrite);
}
