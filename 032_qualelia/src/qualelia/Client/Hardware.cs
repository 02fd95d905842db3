using System.Collections.Generic;

namespace qualelia.Client
{
    /// <summary>
    /// A DP master system of an S7 CPU (a Profibus port of the CPU) as its address book lists it: the book's
    /// top-level block "(n) name" with the slaves of that system. The DP sniffer browser offers it by its Name.
    /// </summary>
    internal class Hardware
    {
        public Hardware(string name)
        {
            Name = name ?? "";
        }

        public string Name { get; private set; }

        public List<Slave> Slaves { get; } = new List<Slave>();

        public override string ToString()
        {
            return Name;
        }
    }
}
