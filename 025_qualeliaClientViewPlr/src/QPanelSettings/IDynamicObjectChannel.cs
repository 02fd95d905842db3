/*
 * Pairs a channel id with its resolved channel info, both settable.
 */
using qualelia.Client.Data;

namespace qualelia.Client.View.Plr.QPanelSettings
{
    internal interface IDynamicObjectChannel
    {
        string ChannelId { get; set; }
        IChannelInfo2 Channel { get; set; }
    }
}
