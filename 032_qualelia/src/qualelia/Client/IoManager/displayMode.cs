namespace qualelia.Client.IoManager
{
    /// <summary>What a PADU-SIT sub-module page shows: the module's signals, or the reset signals of its errors.</summary>
    public enum displayMode
    {
        Signals,
        Reset
    }
}
