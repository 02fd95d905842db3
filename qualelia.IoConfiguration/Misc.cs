using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace qualelia.IoConfiguration
{
    /// <summary>Texts of the I/O configuration shown by the dialogs.</summary>
    public static class Global
    {
        /// <summary>The module type as the user reads it ("S7Ana" for ModuleType.S7Ana; underscores as spaces).</summary>
        public static string TextForModuleType(ModuleType type)
        {
            return type.ToString().Replace('_', ' ');
        }
    }

    /// <summary>Port lists of the Windows firewall rules the server opens ("102, 2000-2005, 4840").</summary>
    public static class FirewallsHandler
    {
        /// <summary>The valid ports (1..65535) and port ranges of the text; with sorted set they come in order without repeats.</summary>
        public static List<Tuple<int, int>> ParsePorts(string text, bool sorted)
        {
            List<Tuple<int, int>> ranges = new List<Tuple<int, int>>();
            foreach (string part in (text ?? "").Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] bounds = part.Split('-');
                int from, to;
                if (bounds.Length == 1 && int.TryParse(bounds[0], NumberStyles.None, CultureInfo.InvariantCulture, out from))
                    to = from;
                else if (bounds.Length != 2 || !int.TryParse(bounds[0], NumberStyles.None, CultureInfo.InvariantCulture, out from)
                    || !int.TryParse(bounds[1], NumberStyles.None, CultureInfo.InvariantCulture, out to))
                    continue;
                if (from < 1 || to > 65535 || from > to)
                    continue;
                ranges.Add(Tuple.Create(from, to));
            }
            if (sorted)
                ranges = ranges.Distinct().OrderBy(r => r.Item1).ToList();
            return ranges;
        }

        /// <summary>The ports as text, ranges written "from-to".</summary>
        public static string ParsePorts(IEnumerable<Tuple<int, int>> ranges)
        {
            return string.Join(", ", ranges.Select(r => r.Item1 == r.Item2
                ? r.Item1.ToString(CultureInfo.InvariantCulture)
                : r.Item1.ToString(CultureInfo.InvariantCulture) + "-" + r.Item2.ToString(CultureInfo.InvariantCulture)));
        }
    }

    /// <summary>The dialog of the interference factor editor, kept while the I/O manager is open.</summary>
    public static class CInterferenceFactorEditor
    {
        public static Form Form;
    }

    /// <summary>The editor of PQU limit profile names, kept while the I/O manager is open.</summary>
    public static class CPQULimitProfileNameEditor
    {
        public static Control Editor;
    }

    /// <summary>The slaves page (or dialog) that picks the active slaves of a bus, kept while it is open.</summary>
    public static class ActiveSlavesEditor
    {
        public static Control SlavesForm;
    }
}

namespace qualelia.IoConfiguration.Sinumerik
{
    /// <summary>Sinumerik NCU hardware families the connection presets are made for.</summary>
    public enum SinumerikNcuHardware
    {
        _840D_sl,
        _840D_pl_p4,
        _828d_2,
        _810d,
        _810di,
        _802d,
    }
}
