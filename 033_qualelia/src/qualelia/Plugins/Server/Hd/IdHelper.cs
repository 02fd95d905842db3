using qualelia.Client.Data;
using cytaRio.Data;

namespace qualelia.Plugins.Server.Hd
{
    /// <summary>
    /// Channel id tests of the channel handlers; the same as the static parsers of
    /// <see cref="ChannelIdParser"/>, which this hands on to.
    /// </summary>
    public static class IdHelper
    {
        /// <summary>0 = acquisition server (PDA), 1 = history server (HD).</summary>
        public static int GetProviderId(string id)
        {
            return ChannelIdParser.ParseProviderId(id);
        }

        /// <summary>The kind of channel the id stands for.</summary>
        public static ChannelType GetBaseType(string id)
        {
            return ChannelIdParser.ParseChannelType(id);
        }
    }
}
