using System;
using System.Collections.Generic;
using System.IO;
using qualelia.IoConfiguration;

namespace qualelia.iomanager
{
    /// <summary>
    /// The symbol tables of the MMC VEs the browser shows, one per program (a VE runs the program
    /// its settings name; the program's address books are its folder of the local MMC folder).
    /// SetVes takes the VEs of the connection, GetTable gives a VE's table (null: unknown VE),
    /// Reset forgets the tables (true: the local address books are first checked against the server's).
    /// </summary>
    internal class MmcSymbolCache
    {
        public static MmcSymbolCache Instance { get; } = new MmcSymbolCache();

        readonly Dictionary<string, CMmcsymTable> tables = new Dictionary<string, CMmcsymTable>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> programs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void Reset(bool checkServer)
        {
            if (checkServer)
                iomwn.ioma.iokt(true);
            tables.Clear();
        }

        public void SetVes(List<CMmcVe> ves)
        {
            programs.Clear();
            foreach (CMmcVe ve in ves)
                if (ve.Name != null)
                    programs[ve.Name] = ve.ProgramName ?? "";
        }

        public CMmcsymTable GetTable(string veName)
        {
            string program;
            if (veName == null || !programs.TryGetValue(veName, out program))
                return null;
            CMmcsymTable table;
            if (!tables.TryGetValue(program, out table))
                tables[program] = table = new CMmcsymTable(Path.Combine(iomwn.ioma.iocd, program));
            return table;
        }
    }
}
