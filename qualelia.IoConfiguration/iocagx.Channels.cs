using qualelia;
using qualelia.IoConfiguration;

// The configuration as the module pages' channel pickers name it (IoConfigurationClass).
public partial class iocagx
{
    /// <summary>
    /// Gives the channels a picker of the configuration lists for a module (block); nonAvailable also
    /// asks for channels not available now. A page hands its own list in place of the module's.
    /// </summary>
    public delegate IoSignalBase[] ChannelsRequestHandler(iocagx configuration, IoModule block, bool nonAvailable, ChannelListMode mode, bool includeMemOnly);
}
