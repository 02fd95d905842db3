namespace qualelia.ServerConfig
{
    /// <summary>
    /// The manager of the requests the FM458 request modules (LogicData, FROSIO) send, checked before a DPMS
    /// configuration is written: CheckRequests is true when it had to change requests (the request page is shown again
    /// then). The built configuration keeps no request list of its own for it (the FM458 request page edits its module's
    /// signals directly), so the check finds nothing to change.
    /// </summary>
    internal class FM458RequestManager
    {
        public static FM458RequestManager Instance { get; } = new FM458RequestManager();

        private FM458RequestManager()
        {
        }

        public bool CheckRequests(bool showMessages)
        {
            return false;
        }
    }
}
