/*
 * Normalizes a live value against a live minimum and maximum, each its own DynValue that is
 * started, stopped and advanced together with the base value.
 */
using System.Collections.Generic;
using qualelia.Client.Data;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.ShapeDescription
{
    class ScaledComputedValue : DynamicComputedValue
    {
        private readonly DynValueSettings minimumSettings;
        private readonly DynValue minimum;
        private readonly DynValueSettings maximumSettings;
        private readonly DynValue maximum;

        public ScaledComputedValue(DynValueSettings dynValueSettings, DynValueSettings minimumSettings, DynValueSettings maximumSettings, object defaultValue) : base(dynValueSettings, defaultValue)
        {
            this.minimumSettings = minimumSettings;
            minimum = new DynValue();
            this.maximumSettings = maximumSettings;
            maximum = new DynValue();
        }

        /// <summary>
        /// base.Start calls the virtual Stop, which dispatches to the override below, so minimum
        /// and maximum are removed before they are configured again.
        /// </summary>
        public override void Start(IDataProvider2 dataProvider)
        {
            base.Start(dataProvider);
            minimum.ApplyConfiguration(minimumSettings, dataProvider, null);
            maximum.ApplyConfiguration(maximumSettings, dataProvider, null);
        }

        public override void Stop()
        {
            base.Stop();
            minimum.Remove(dataProvider);
            maximum.Remove(dataProvider);
        }

        public override bool AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            // All three updates run before the results are combined, so none is skipped by
            // short-circuiting, and the result is true if any UpdateValue returned true.
            bool bMin = minimum.UpdateValue(advanceInfos);
            bool bMax = maximum.UpdateValue(advanceInfos);
            bool bBase = base.AdvanceTime(advanceInfos);
            return bMin || bMax || bBase;
        }

        public override void GetChannels(List<string> channels)
        {
            base.GetChannels(channels);

            if (!minimumSettings.IsStatic())
            {
                channels.Add(minimumSettings.ChannelId);
            }

            if (!maximumSettings.IsStatic())
            {
                channels.Add(maximumSettings.ChannelId);
            }
        }

        public override object Compute()
        {
            if (useDefault)
                return defaultValue;
            
            float value = (float) base.Compute();
            float min = (float) minimum.CurrentValue;
            float max = (float) maximum.CurrentValue;
            // Maps min to 0 and max to 1: value 30, min 10, max 50 gives (30 - 10) / (50 - 10) =
            // 0.5. Values outside the range give results below 0 or above 1. Equal min and max
            // make the float division yield infinity or NaN.
            return (value - min) / (max - min);
        }
    }
}
