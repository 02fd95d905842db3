namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A settings page that edits data of the configuration: it takes the data (and the I/O
    /// configuration it belongs to) to show, and writes the edits back into it at the end.
    /// </summary>
    public interface IDealWithConfigData
    {
        void handleStartConfigDataExchange(object dataToDeal, object ioConfig);
        void handleEndConfigDataExchange();
    }
}
