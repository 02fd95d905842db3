/*
 * Tracks every registered DynValueHolder, creates channel subscriptions for them against the
 * shared view host, and collects their channel ids. On disposal it switches each holder to a
 * static 0 setting, which releases any channel subscription, and then forgets all holders.
 */
using qualelia.View.Utility;
using System;
using System.Collections.Generic;

namespace qualelia.Client.View.Plr.Channel
{
    internal class DynValueSubscriptionManager : IDisposable
    {
        private readonly IViewHost3 viewHost;
        private readonly List<DynValueHolder> dynValueHolders = new List<DynValueHolder>();

        public DynValueSubscriptionManager(IViewHost3 viewHost)
        {
            this.viewHost = viewHost;
        }

        public void Register(DynValueHolder dynValueHolder)
        {
            dynValueHolders.Add(dynValueHolder);
        }

        public void Unregister(DynValueHolder dynValueHolder)
        {
            dynValueHolders.Remove(dynValueHolder);
        }

        public DynValueSubscription CreateChannelSubscription(string channelId)
        {
            return new ChannelSubscription(viewHost, channelId);
        }

        /// <summary>
        /// Appends to the caller's list without clearing it first. Holders with a null or empty id
        /// are skipped, and a shared id is added once for each holder that uses it.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            foreach (var dynValueHolder in dynValueHolders)
            {
                if (!string.IsNullOrEmpty(dynValueHolder.ChannelId))
                {
                    channels.Add(dynValueHolder.ChannelId);
                }
            }
        }

        public void Dispose()
        {
            foreach (var dynValueHolder in dynValueHolders)
            {
                dynValueHolder.DynValueSettings = new DynValueSettings(0.0);
            }

            dynValueHolders.Clear();
        }
    }
}
