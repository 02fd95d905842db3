// Driver-side tables of the I/O configuration that the driver library (027) reads: the board module codes
// and their slot in the module table, the link setup of the interfaces, and named driver settings.
using System.Collections.Generic;

/// <summary>Module codes a board reports for a fieldbus module (data size in bytes, GT series, extended).</summary>
public enum ModuleCode
{
    Standard128, Standard256, Standard512, Standard1k, Standard2k,
    Gt128, Gt256, Gt512, Gt1k, Iox2, Gt4k,
    Extended, ExtendedLarge,
}

public static class ModuleTable
{
    /// <summary>Slot of the module code in the board's module table (144 bytes per slot).</summary>
    public static int iocg(ModuleCode code)
    {
        return (int)code;
    }
}

namespace qualelia.IoConfiguration
{
    /// <summary>Link setup of the interfaces, one entry per interface number.</summary>
    public class ChannelConfig
    {
        /// <summary>Copper/optical boards: number of links in bits 0..2.</summary>
        public int[] iocf;
        /// <summary>Two-link boards: bit 1 set when the second link is present.</summary>
        public int[] iock;

        public ChannelConfig(int interfaceCount)
        {
            iocf = new int[interfaceCount];
            iock = new int[interfaceCount];
        }
    }

    /// <summary>A named driver setting; iocc is its value.</summary>
    public class IoDriverSetting
    {
        private static readonly Dictionary<string, IoDriverSetting> settings = new Dictionary<string, IoDriverSetting>();

        public readonly string Name;
        public string iocc = "";

        private IoDriverSetting(string name)
        {
            Name = name;
        }

        /// <summary>The setting of that name, created empty on first use.</summary>
        public static IoDriverSetting Find(string name)
        {
            lock (settings)
            {
                IoDriverSetting setting;
                if (!settings.TryGetValue(name, out setting))
                    settings[name] = setting = new IoDriverSetting(name);
                return setting;
            }
        }
    }
}
