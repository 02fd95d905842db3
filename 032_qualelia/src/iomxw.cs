using qualelia.IoConfiguration;

/// <summary>
/// The multi-station page as its station address editor sees it: the role the page configures (iomxw.MasterMode,
/// which the server browser compares the found servers with) and what it does when the chosen server is
/// not yet a slave (ResetMaster).
/// </summary>
internal interface iomxw
{
    MultiStationMode MasterMode { get; }

    void ResetMaster();
}
