using System.Collections.Generic;

namespace qualelia.View.GraphMan
{
    /// <summary>An x axis showing HD data: it advances the channels and says whether it is paused.</summary>
    public interface IHdAxis
    {
        bool IsPaused();
        /// <summary>Last reference at which the axis was running; the manager catches up to it after a pause.</summary>
        long PrevRefUnpaused { get; set; }
        bool OnChannelDataUpdated(HdChannel chan);
        void AdvanceChannels(long timeRef);
        void AddLiveChannels(ICollection<HdChannel> channels);
        void AdvanceLiveChannels(long timeRef);
    }

    /// <summary>A channel reference drawing HD channels.</summary>
    internal interface IHdChannelRef
    {
        void AddChannels(List<HdChannel> channels, bool addVisualizationChannels);
        void OnChannelDataUpdated(HdChannel.CallbackInfo callbackInfo);
    }
}
