namespace qualelia.Client.IoManager
{
    /// <summary>Kind of a status row of a status view (IStatusView.AddStatusEntry); no file names a kind.</summary>
    public enum StatusKind
    {
    }
}
