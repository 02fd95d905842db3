using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.Processing
{
    /// <summary>
    /// Describes the channels of a module: ChannelList lists them (each link's analog, then digital
    /// signals, numbered from 0 in that order); GetTypeText names a channel's kind.
    /// </summary>
    public class ModuleChannelDescriptor
    {
        public enum ChannelKind
        {
            Analog,
            Digital,
        }

        /// <summary>The channels of the module.</summary>
        public class Channels
        {
            readonly IoModule module;

            public Channels(IoModule module)
            {
                this.module = module;
            }

            /// <summary>The module's channels; includeMemOnly adds those kept in memory only (the configuration keeps none).</summary>
            public List<ChannelInfo> GetChannels(bool includeMemOnly)
            {
                List<ChannelInfo> list = new List<ChannelInfo>();
                foreach (IoLink link in module.Links)
                {
                    foreach (IoSignalBase signal in link.AnalogSignals)
                        list.Add(new ChannelInfo { Channel = list.Count, Name = signal.Name, Type = ChannelKind.Analog });
                    foreach (IoSignalBase signal in link.DigitalSignals)
                        list.Add(new ChannelInfo { Channel = list.Count, Name = signal.Name, Type = ChannelKind.Digital });
                }
                return list;
            }
        }

        public ModuleChannelDescriptor(IoModule module)
        {
            if (module != null)
                ChannelList = new Channels(module);
        }

        /// <summary>The module's channels (null without a module).</summary>
        public Channels ChannelList { get; }

        /// <summary>The text of a channel kind: the I/O manager's text when localized, else the kind's name.</summary>
        public static string GetTypeText(ChannelKind type, bool localized)
        {
            return localized ? global::iomf.ioma(type.ToString()) : type.ToString();
        }
    }
}
