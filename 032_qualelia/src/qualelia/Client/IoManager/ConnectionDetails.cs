namespace qualelia.Client.IoManager
{
    /// <summary>The details a connection item shows (IConnectionItem.Details). No file calls a member of it.</summary>
    public class ConnectionDetails
    {
    }
}
