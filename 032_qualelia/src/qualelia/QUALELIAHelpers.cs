using System.Collections.Generic;
using qualelia.Client;

namespace qualelia
{
    internal static class QUALELIAHelpers
    {
        /// <summary>
        /// The message groups of a GCOM link: its message grouping setting (the link <paramref name="device"/>
        /// of the interface's settings) lists groups separated by ';', each a ','-list of message numbers
        /// (0-255) or ranges "a-b". Numbers out of range or not numbers are left out; no settings: no groups.
        /// </summary>
        public static byte[][] GetNrOfGcom(iocaaa descriptors, int device)
        {
            List<byte[]> groups = new List<byte[]>();
            string grouping = descriptors == null ? null : (string)descriptors.iocb(device);
            if (string.IsNullOrWhiteSpace(grouping))
                return groups.ToArray();
            foreach (string group in grouping.Split(';'))
            {
                if (group.Trim().Length == 0)
                    continue;
                List<byte> numbers = new List<byte>();
                foreach (string part in group.Split(','))
                {
                    string[] range = part.Split('-');
                    int first, last;
                    if (!int.TryParse(range[0].Trim(), out first))
                        continue;
                    last = first;
                    if (range.Length == 2 && !int.TryParse(range[1].Trim(), out last))
                        continue;
                    for (int n = first; n <= last; n++)
                        if (n >= 0 && n <= 255)
                            numbers.Add((byte)n);
                }
                groups.Add(numbers.ToArray());
            }
            return groups.ToArray();
        }
    }
}
