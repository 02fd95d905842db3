using System.Collections.Generic;

namespace qualelia.Client
{
    /// <summary>
    /// A Profibus slave of a DP master system as the address book lists it ("(address) name"): its DP address and
    /// the signals of its slots (Modules).
    /// </summary>
    internal class Slave
    {
        public Slave(string name, int address)
        {
            Name = name ?? "";
            Address = address;
        }

        public string Name { get; private set; }

        /// <summary>The slave's address on the bus (0-126).</summary>
        public int Address { get; private set; }

        public List<DPSnifferBrowser.Module> Modules { get; } = new List<DPSnifferBrowser.Module>();

        public override string ToString()
        {
            return Name;
        }
    }
}
