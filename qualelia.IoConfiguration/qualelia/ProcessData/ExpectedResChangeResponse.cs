namespace qualelia.ProcessData
{
    /// <summary>What the DTBox request driver does when a DTBox reports changed resources (a new checksum).</summary>
    public enum ExpectedResChangeResponse
    {
        AlwaysAbort,
        ReloadAdb,
        ReloadAdbIfPossibleOtherwiseAbort
    }
}
