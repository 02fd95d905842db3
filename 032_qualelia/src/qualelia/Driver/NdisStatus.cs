using System;

namespace qualelia.Driver
{
    /// <summary>The network adapter of a link: its connection name, its device description and its connection state.</summary>
    [Serializable]
    public class NdisStatus
    {
        public string NetConnectionID { get; set; }
        public string Description { get; set; }
        public Ndis_net_connection_status NetConnectionStatus { get; set; }
    }
}
