namespace qualelia.Client.IoManager
{
    /// <summary>Where a time synchronisation view reads and stores its settings (ITimeSyncView). No file calls a member of it.</summary>
    public class TimeSyncSource
    {
    }
}
