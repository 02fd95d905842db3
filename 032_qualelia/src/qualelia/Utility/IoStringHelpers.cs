using System;
using System.Collections.Generic;

namespace qualelia.Utility
{
    /// <summary>The port lists of the interface pages (e.g. "5010, 5020-5025") as the configuration's firewall handler reads and writes them.</summary>
    internal static class IoStringHelpers
    {
        /// <summary>The port ranges of the text (invalid parts left out), sorted when asked.</summary>
        public static List<Tuple<int, int>> PortNrListStringFromString(string text, bool sorted) => qualelia.IoConfiguration.FirewallsHandler.ParsePorts(text, sorted);

        /// <summary>The text of the port ranges.</summary>
        public static string PortNrListStringFromString(IEnumerable<Tuple<int, int>> ranges) => qualelia.IoConfiguration.FirewallsHandler.ParsePorts(ranges);
    }
}
