namespace qualelia.Views.WebBrowser
{
    /// <summary>
    /// Where the shown address comes from: the address typed in the settings, whose "{n}" are filled
    /// with placeholder signal values, or the newest file of a monitored folder.
    /// </summary>
    public enum MonitoringType
    {
        DynamicAddress = 0,
        Dynamic = DynamicAddress,
        Placeholder = DynamicAddress,
        MonitoredFolder = 1,
        Monitored = MonitoredFolder,
    }

    /// <summary>When the address is loaded again; the numbers are stored in layouts (2 = on a trigger signal).</summary>
    public enum BrowserRefreshType
    {
        NoRefresh = 0,
        Periodically = 1,
        Trigger = 2,
        New = 3,
    }
}
