/*
 * Holds one dynamic value setting and the subscription that serves its reads, and swaps the
 * subscription whenever the setting changes. A static setting becomes a constant taken from its
 * default value. Otherwise the manager creates a channel subscription, and the manager has tracked
 * this holder since construction. Every Read method just forwards to the current subscription.
 */
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.Channel
{
    internal class DynValueHolder
    {
        private readonly DynValueSubscriptionManager dynValueSubscriptionManager;

        public bool Static
        {
            get { return dynValueSettings.IsStatic(); }
        }

        /// <summary>
        /// Starts as a constant 0, so reads made before any setting is assigned return 0 instead of
        /// hitting a null subscription.
        /// </summary>
        private DynValueSubscription subscription = new StaticValueSubscription(0);

        public DynValueHolder(DynValueSubscriptionManager dynValueSubscriptionManager)
        {
            this.dynValueSubscriptionManager = dynValueSubscriptionManager;
            dynValueSubscriptionManager.Register(this);
        }


        private DynValueSettings dynValueSettings = new DynValueSettings(0);

        public DynValueSettings DynValueSettings
        {
            get
            {
                return dynValueSettings;
            }
            set
            {
                // The old subscription is kept and disposed only after the new one is assigned, so
                // the field always refers to a subscription that has not been disposed.
                DynValueSubscription oldSub = subscription;

                //Set new
                dynValueSettings = value;
                if (dynValueSettings.IsStatic())
                {
                    subscription = new StaticValueSubscription((float)dynValueSettings.DefaultValue);
                }
                else
                {
                    subscription = dynValueSubscriptionManager.CreateChannelSubscription(dynValueSettings.ChannelId);
                }

                 //Remove old
                 oldSub.Dispose();
            }
        }

        public string ChannelId
        {
            get
            {
                return dynValueSettings.ChannelId;
            }
            set
            {
                // Builds fresh settings from 0 and the given id, so nothing from the earlier
                // settings except the id carries over. The setter above then rebuilds the
                // subscription.
                DynValueSettings = new DynValueSettings(0)
                {
                    ChannelId = value
                };
            }
        }

        public float Read(long timeRef)
        {
            return subscription.ReadFloat(timeRef);
        }

        public float Read(AdvanceInfo[] advanceInfos)
        {
            return subscription.ReadFloat(advanceInfos);
        }

        public float ReadPrevious(AdvanceInfo[] advanceInfos)
        {
            return subscription.ReadPreviousFloat(advanceInfos);
        }

        public string ReadString(AdvanceInfo[] advanceInfos)
        {
            return subscription.ReadString(advanceInfos);
        }

        public string ReadPreviousString(AdvanceInfo[] advanceInfos)
        {
            return subscription.ReadPreviousString(advanceInfos);
        }

        /// <summary>
        /// Releases only the current subscription. Removing the holder from the manager takes a
        /// separate Unregister call.
        /// </summary>
        public void Dispose()
        {
            subscription.Dispose();
        }
    }
}
