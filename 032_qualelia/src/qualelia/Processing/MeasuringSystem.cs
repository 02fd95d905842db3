using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.Processing
{
    /// <summary>
    /// The modules of a measuring system. Its channels are numbered through the modules in order
    /// (each module's channels as ModuleChannelDescriptor lists them); GetModule gives a channel's module.
    /// </summary>
    public class MeasuringSystem
    {
        public List<IoModule> Modules { get; } = new List<IoModule>();

        /// <summary>The module holding the channel, or null when no module does.</summary>
        public IoModule GetModule(int channel)
        {
            if (channel < 0)
                return null;
            foreach (IoModule module in Modules)
            {
                int count = new ModuleChannelDescriptor(module).ChannelList.GetChannels(false).Count;
                if (channel < count)
                    return module;
                channel -= count;
            }
            return null;
        }
    }
}
