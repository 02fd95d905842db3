namespace qualelia.Client.IoManager
{
    /// <summary>The source a status view takes its rows from (IStatusView.SetStatusSource). No file calls a member of it.</summary>
    public class StatusSource
    {
    }
}
