namespace qualelia.ServerConfig
{
    /// <summary>
    /// The manager of the requests the network DPM modules send, checked before a DPMS configuration is written:
    /// CheckRequests is true when it had to change requests. The built configuration keeps no request list of its own
    /// for it, so the check finds nothing to change.
    /// </summary>
    internal class NetDpmRequestManager
    {
        public static NetDpmRequestManager Instance { get; } = new NetDpmRequestManager();

        private NetDpmRequestManager()
        {
        }

        public bool CheckRequests(bool showMessages)
        {
            return false;
        }
    }
}
