using System.Collections.Generic;
using qualelia.Plugins;

namespace qualelia.Client
{
    /// <summary>
    /// The S7 address books as the DP sniffer browser reads them: the S7 address book client (S7AdbClientBase), whose
    /// refresh count is the number of the books' state (ViewModelNr). The books read are also the ones the S7 address
    /// book combos (iomadr) offer.
    /// </summary>
    internal class S7ProfibusAdbManager
    {
        public static S7ProfibusAdbManager Instance { get; } = new S7ProfibusAdbManager();

        /// <summary>The client and its refresh count whose books the address book combos offer.</summary>
        private S7AdbClientBase publishedClient;
        private int published = -1;

        private S7ProfibusAdbManager()
        {
        }

        /// <summary>Changes each time the address books have been read.</summary>
        public int ViewModelNr
        {
            get { return S7AdbClientBase.S7Instance.Counter; }
        }

        /// <summary>Reads the address books from the server when forced or not read yet, and offers them in the address book combos.</summary>
        public void ReadAdbFiles(bool force)
        {
            S7AdbClientBase client = S7AdbClientBase.S7Instance;
            if (force || client.Counter == 0)
                client.Refresh(true);
            if (publishedClient == client && published == client.Counter)
                return;
            publishedClient = client;
            published = client.Counter;
            List<iocayv> books = client.iocq.ConvertAll(cpu => new iocayv(cpu.Name, cpu.IsTia));
            iocmt.iocc = books.ToArray();
            iocmt.iocd++;
        }

        /// <summary>The CPU of the address book of that name, or null.</summary>
        public S7Cpu GetAdbCpu(string cpuName)
        {
            return S7AdbClientBase.S7Instance.GetCpu(cpuName);
        }

        /// <summary>Lets the user make the address book of a CPU from its project (the address book combos' "create").</summary>
        public void BrowseForAdb()
        {
            S7AdbClientBase.S7Instance.CreateAddressbook22();
        }
    }
}
