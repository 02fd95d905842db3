using System.Collections.Generic;
using System.Globalization;

namespace qualelia.Client
{
    /// <summary>
    /// The DP master systems an S7 CPU's address book holds. The address book generator (part 026) writes each DP
    /// system of the hardware configuration as a top-level block "(system number) name", each slave as a block
    /// "(DP address) name" of it and each slot as a block "(slot) name" of the slave, holding the slot's signals;
    /// the S7 client (S7Client) reads a top-level block as a folder and the blocks below it as the folder's blocks,
    /// a slot under the name "slave.slot".
    /// </summary>
    internal static class S7CpuDpSystems
    {
        /// <summary>The CPU's Profibus ports (its DP master systems) with their slaves and the slaves' signals.</summary>
        public static List<Hardware> GetPortsWOSubnets(this S7Cpu cpu)
        {
            List<Hardware> ports = new List<Hardware>();
            foreach (iocayx folder in cpu.iocda)
            {
                if (NumberInFront(folder.Name) < 0)
                    continue;
                Hardware system = new Hardware(folder.Name);
                Dictionary<string, Slave> slaves = new Dictionary<string, Slave>();
                foreach (iocayy block in folder.iocdu)
                {
                    Slave slave = null;
                    string slot = null;
                    int dot = block.Name.IndexOf('.');
                    while (dot > 0 && slave == null)
                    {
                        if (slaves.TryGetValue(block.Name.Substring(0, dot), out slave))
                            slot = block.Name.Substring(dot + 1);
                        else
                            dot = block.Name.IndexOf('.', dot + 1);
                    }
                    if (slave == null)
                    {
                        // a block named "(address) name" of the system is a slave; other blocks are no slaves
                        int address = NumberInFront(block.Name);
                        if (address < 0)
                            continue;
                        slave = new Slave(block.Name, address);
                        slaves[block.Name] = slave;
                        system.Slaves.Add(slave);
                        slot = "";
                    }
                    foreach (iocayz signal in block.iocdw)
                        slave.Modules.Add(new DPSnifferBrowser.Module(slot, signal.Name, signal.iocb, signal.iokz, slave.Address));
                }
                ports.Add(system);
            }
            return ports;
        }

        /// <summary>The number n of a name "(n) text"; -1 when the name does not start so.</summary>
        private static int NumberInFront(string name)
        {
            int close = name.IndexOf(')');
            int number;
            if (!name.StartsWith("(") || close < 2
                || !int.TryParse(name.Substring(1, close - 1), NumberStyles.None, CultureInfo.InvariantCulture, out number))
                return -1;
            return number;
        }
    }
}
