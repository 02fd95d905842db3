using System.Collections;

namespace qualelia.Data
{
    /// <summary>
    /// What the I/O manager's address book servers (TextCreator/PviAdressbookServer.cs) share: the open window's server
    /// (ServerManager, null without a connection) and the address books read, by name.
    /// </summary>
    internal class IoManagerDataLinker
    {
        public static IoManagerDataLinker Instance { get; } = new IoManagerDataLinker();

        public IPdaServerManager ServerManager
        {
            get { return iomjp.ape?.ioma; }
        }

        public IDictionary AdressBooks { get; } = new Hashtable();
    }
}
