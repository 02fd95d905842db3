using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>The configuration of the I/O explorer's modules (hardware nodes): Add puts a module in it, Of finds a module's.</summary>
    public class IoHardwareConfig
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<IoModule, IoHardwareConfig> configs =
            new System.Runtime.CompilerServices.ConditionalWeakTable<IoModule, IoHardwareConfig>();

        private readonly List<IoModule> modules = new List<IoModule>();

        public IReadOnlyList<IoModule> Modules => modules;

        public void Add(IoModule module)
        {
            modules.Add(module);
            configs.Remove(module);
            configs.Add(module, this);
        }

        /// <summary>The configuration the module was added to, or null.</summary>
        public static IoHardwareConfig Of(IoModule module)
        {
            IoHardwareConfig config;
            return module != null && configs.TryGetValue(module, out config) ? config : null;
        }
    }

    /// <summary>An option board with DP buses: in redundancy mode it offers no taps; DpiBusTaps are its tap modules.</summary>
    public abstract class IoOptionNode : IoModule
    {
        public bool RedundancyMode { get; set; }

        public List<IoDpModule> DpiBusTaps { get; } = new List<IoDpModule>();
    }

    /// <summary>A hardware node reached over the network at IpAddress.</summary>
    public abstract class IoNetworkNode : IoModule
    {
        public string IpAddress { get; set; }
    }

    /// <summary>A PROFINET master (its buses; bus 2 is its tap).</summary>
    public abstract class PNHardwareNode : IoNetworkNode
    {
    }

    /// <summary>A PROFIBUS DP module: the adapter it is bound to (null: none yet) and its bus number.</summary>
    public abstract class IoDpModule : IoModule
    {
        public IoNode NetworkAdapter { get; set; }

        public int BusNr { get; set; }
    }

    /// <summary>A PROFINET module: the adapter it is bound to (null: none yet) and its bus number.</summary>
    public abstract class IoPnModule : IoModule
    {
        public IoNode NetworkAdapter { get; set; }

        public int BusNr { get; set; }
    }

    /// <summary>A PROFINET slave request module that decodes the requests (its page is the decoder's).</summary>
    public abstract class IoModuleProfinetRequestDecoder : IoModule
    {
    }
}
