using System;
using qualelia.Client.View.Plr.Channel;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.Dynamics.Evaluate
{
    /// <summary>
    /// Every AdvanceTime the DynamicInstance reads the value of a channel
    /// using the DynValueHolder. After that it interpolates the
    /// in-between values using the DynamicEvaluator
    /// </summary>
    public class DynamicInstance : IDisposable
    {
        private readonly DynamicEvaluator dynamicEvaluator;
        private readonly DynValueSubscriptionManager subscriptionManager;
        private readonly DynValueHolder holder;

        public DynamicInstance(IViewHost3 viewHost3, DynamicEvaluator dynamicEvaluator, ChannelId channelId)
        {
            subscriptionManager = new DynValueSubscriptionManager(viewHost3);
            holder = new DynValueHolder(subscriptionManager)
            {
                ChannelId = channelId.Value
            };
            this.dynamicEvaluator = dynamicEvaluator;
        }

        /// <summary>
        /// Only the subscription manager is disposed; the evaluator holds no unmanaged state.
        /// </summary>
        public void Dispose()
        {
            subscriptionManager.Dispose();
        }

        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            // Reads the channel value for this tick and feeds it straight into the evaluator,
            // which turns it into frame index and progress.
            float inputValue = holder.ReadPrevious(advanceInfos);
            dynamicEvaluator.Evaluate(inputValue);
        }
    }

}
