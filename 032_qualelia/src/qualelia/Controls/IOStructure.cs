namespace qualelia.Controls
{
    /// <summary>
    /// The PROFINET structure a TAP page shows: the PN master whose TAP (X42) sees the devices, reached at the master's
    /// address. It cannot be asked while the master is not set up (no address yet).
    /// </summary>
    internal class IOStructure
    {
        public IOStructure(IocashPNInet master)
        {
            Master = master;
        }

        public IocashPNInet Master { get; private set; }

        public string IpAddress => Master.IpAddress;

        public bool IsAcquiring() => Master.IsUninitialized();
    }
}
