/*
 * Reads float and text samples of one data channel at a time reference, or one timebase step
 * earlier, and releases the channel reference on disposal. The constructor gets a data provider
 * through the host's service lookup and adds a reference for the given channel id. It keeps the
 * first returned channel info, or null when the provider or the info array is missing. The
 * overloads that take an AdvanceInfo array index it by the channel's provider id and pass that
 * entry's advance time to the time-based readers.
 */
using qualelia.Client.Data;

namespace qualelia.Client.View.Plr.Channel
{
    internal class ChannelSubscription : DynValueSubscription
    {
        private readonly IViewHost3 viewHost;
        private readonly IChannelInfo2 channelInfo;

        public ChannelSubscription(IViewHost3 viewHost, string channelId)
        {
            this.viewHost = viewHost;
            var dataProvider = viewHost.GetService(typeof(IDataProvider2)) as IDataProvider2;

            IChannelInfo2[] infos = null;
            // Without a provider service, infos stays null, so float reads return 0 and string
            // reads return an empty string.
            dataProvider?.AddReferencesEx([channelId], out infos);
            channelInfo = infos?[0];
        }

        public float ReadFloat(long timeRef)
        {
            return channelInfo?.Data?.GetFloat(timeRef) ?? 0;
        }

        public float ReadPreviousFloat(long timeRef)
        {
            // The previous sample is one timebase earlier: with timeRef 1000 and timebase 10 the
            // sample at 990 is read. A missing timebase counts as 0, so the current sample is read
            // instead.
            var timebase = channelInfo?.Data?.Timebase ?? 0;
            return channelInfo?.Data?.GetFloat(timeRef - timebase) ?? 0;
        }

        public string ReadString(long timeRef)
        {
            ITextChannelData textData = (channelInfo as ITextChannelInfo)?.GetTextData();
            return textData?.GetValue(timeRef) ?? string.Empty;
        }

        public string ReadPreviousString(long timeRef)
        {
            ITextChannelData textData = (channelInfo as ITextChannelInfo)?.GetTextData();
            var timebase = channelInfo?.Data?.Timebase ?? 0;
            return textData?.GetValue(timeRef - timebase) ?? string.Empty;
        }

        public float ReadFloat(AdvanceInfo[] advanceInfos)
        {
            if (channelInfo == null)
            {
                return 0;
            }
            return ReadFloat(advanceInfos[channelInfo.ProviderId].AdvanceTime);
        }

        public float ReadPreviousFloat(AdvanceInfo[] advanceInfos)
        {
            if (channelInfo == null)
            {
                return 0;
            }
            return ReadPreviousFloat(advanceInfos[channelInfo.ProviderId].AdvanceTime);
        }

        public string ReadString(AdvanceInfo[] advanceInfos)
        {
            if (channelInfo == null)
            {
                return string.Empty;
            }
            return ReadString(advanceInfos[channelInfo.ProviderId].AdvanceTime);
        }

        public string ReadPreviousString(AdvanceInfo[] advanceInfos)
        {
            if (channelInfo == null)
            {
                return string.Empty;
            }
            return ReadPreviousString(advanceInfos[channelInfo.ProviderId].AdvanceTime);
        }

        /// <summary>
        /// Releases the reference through the host's DataProvider property, and only when the
        /// constructor obtained a channel.
        /// </summary>
        public void Dispose()
        {
            if (channelInfo != null)
            {
                viewHost.DataProvider.RemoveReferences([channelInfo.Id]);
            }
        }
    }
}
