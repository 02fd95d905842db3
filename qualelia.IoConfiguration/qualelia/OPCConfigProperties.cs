namespace qualelia
{
    /// <summary>
    /// Settings of the server's OPC server as its page (OPCServerControl) edits them: the server is
    /// enabled, shows warnings, and takes at most MaxConnections client connections (the page offers 4 to 256).
    /// </summary>
    public class OPCConfigProperties
    {
        public bool Enabled { get; set; }
        public bool ShowWarnings { get; set; }
        public int MaxConnections { get; set; } = 4;
    }
}
