using System.Globalization;

namespace qualelia.Client
{
    // The rest of the DP sniffer browser (qualelia/Client/DPSnifferBrowser.cs): the types its file names inside the
    // class, and the answer of its slave table poll.
    partial class DPSnifferBrowser
    {
        /// <summary>
        /// A signal of a slave's I/O module as the address book gives it: the slot it sits in (HardwareId), its symbol
        /// (SymbolicAddress) and comment, its I/O address ("I 0.1", "IW 256", German "E"/"A" as well) and the number
        /// the sniffer's slave table is asked by (ModuleType: the slave's DP address, the same for all signals of a slave).
        /// </summary>
        internal class Module
        {
            public Module(string hardwareId, string symbolicAddress, string comment, string ioAddress, int moduleType)
            {
                HardwareId = hardwareId ?? "";
                SymbolicAddress = symbolicAddress ?? "";
                Comment = comment ?? "";
                IoAddress = ioAddress ?? "";
                ModuleType = moduleType;
            }

            public string HardwareId { get; private set; }
            public string SymbolicAddress { get; private set; }
            public string Comment { get; private set; }
            public string IoAddress { get; private set; }
            public int ModuleType { get; private set; }
        }

        /// <summary>The I/O manager's text lookup (ResourceHelper): inside qualelia.* the namespace qualelia.LocalizedStrings would hide the global alias.</summary>
        private sealed class LocalizedStrings : global::ResourceHelper
        {
        }

        /// <summary>
        /// Shows the slave table polled for the grid's slave: answers[0] the table, the bytes of the slave's I/O area
        /// as the sniffer read them, byte n at index n. A row shows its bit ("I 0.1") or word ("IW 2", two bytes, high
        /// byte first) when the table holds it, else "not connected"; the grid is drawn again only when a row changed.
        /// </summary>
        public void PerformResponse(object[] answers)
        {
            byte[] table = answers != null && answers.Length > 0 ? answers[0] as byte[] : null;
            bool changed = false;
            foreach (DPSignalViewModel row in m_GridItemList)
            {
                string value = ReadValue(table, row.Source.IoAddress);
                changed |= value == null
                    ? row.UpdateCurrentValue(LocalizedStrings.Get("NotConnected"), false)
                    : row.UpdateCurrentValue(value, true);
            }
            if (changed)
                m_Grid.RefreshDataSource();
        }

        /// <summary>The value at an I/O address ("I 3.5", "QW 4", "EB 2") in the table; null when the table does not hold it.</summary>
        private static string ReadValue(byte[] table, string ioAddress)
        {
            if (table == null || string.IsNullOrEmpty(ioAddress))
                return null;
            string address = ioAddress.Trim().ToUpperInvariant();
            int i = 0;
            while (i < address.Length && char.IsLetter(address[i]))
                i++;
            string area = address.Substring(0, i);
            string[] parts = address.Substring(i).Trim().Split('.');
            int byteNr, bitNr = 0;
            if (!int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out byteNr))
                return null;
            if (area.Length == 1)
            {
                if (parts.Length != 2 || !int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out bitNr) || bitNr > 7 || byteNr >= table.Length)
                    return null;
                return ((table[byteNr] >> bitNr) & 1).ToString(CultureInfo.InvariantCulture);
            }
            switch (area.Substring(1))
            {
                case "B":
                    return byteNr < table.Length ? table[byteNr].ToString(CultureInfo.InvariantCulture) : null;
                case "W":
                    return byteNr + 1 < table.Length ? ((table[byteNr] << 8) | table[byteNr + 1]).ToString(CultureInfo.InvariantCulture) : null;
                default:
                    return null;
            }
        }
    }
}
