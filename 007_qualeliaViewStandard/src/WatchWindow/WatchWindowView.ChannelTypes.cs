using qualelia.Client.Data;

namespace qualelia.View.Standard.WatchWindow
{
    internal partial class WatchWindowView
    {
        /// <summary>Channels a drop may bring into the list: numbers, digital and text values, and vectors (split into their sub channels).</summary>
        private static ChannelType[] GetSupportedChannelTypes()
        {
            return new[] { ChannelType.Analog, ChannelType.Digital, ChannelType.Text, ChannelType.Vector };
        }
    }
}
