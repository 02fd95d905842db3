namespace qualelia.Driver
{
    /// <summary>The connection state of a network adapter, numbered as the adapter's connection status is.</summary>
    public enum Ndis_net_connection_status
    {
        NET_CONNECTED = 2,
    }
}
