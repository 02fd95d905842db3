/*
 * Follows one DynValue configured from DynValueSettings. Start registers it with a data provider,
 * AdvanceTime feeds it time updates, and Compute reads its current value as a float. SetUseDefault
 * switches Compute to the fixed default instead.
 */
using System.Collections.Generic;
using qualelia.Client.Data;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.ShapeDescription
{
    public class DynamicComputedValue : ComputedValue
    {
        private readonly DynValueSettings dynValueSettings;
        private readonly DynValue dynValue;
        protected bool useDefault;
        protected readonly object defaultValue;
        protected IDataProvider2 dataProvider;

        public DynamicComputedValue(DynValueSettings dynValueSettings, object defaultValue)
        {
            this.dynValueSettings = dynValueSettings;
            dynValue = new DynValue();
            this.defaultValue = defaultValue;
        }

        public override void Start(IDataProvider2 dataProvider)
        {
            // Stop runs first, with the provider from the previous Start or null before any, so
            // restarting drops the earlier registration; the call is virtual, so subclass
            // overrides of Stop also run.
            Stop();
            this.dataProvider = dataProvider;
            dynValue.ApplyConfiguration(dynValueSettings, this.dataProvider, null);
        }

        public override void Stop()
        {
            dynValue?.Remove(dataProvider);
        }

        public override void GetChannels(List<string> channels)
        {
            // Static settings need no channel, so only live ones are reported.
            if (!dynValueSettings.IsStatic())
            {
                channels.Add(dynValueSettings.ChannelId);
            }
        }

        public override bool AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            return dynValue.UpdateValue(advanceInfos);
        }

        public override object Compute()
        {
            if (useDefault)
                return defaultValue;
            else
                return (float) dynValue.CurrentValue;
        }

        public override void SetUseDefault(bool useDefault)
        {
            this.useDefault = useDefault;
        }
    }
}
