/*
 * Holds a number that comes either from a fixed default or from a channel registered through
 * ChannelRef and read at a position. ApplyConfiguration registers or releases the channel to match
 * the configuration, then calls UpdateValue to refresh the number. Both methods return whether the
 * number changed. Remove must be called to unregister the channel when the value is dropped.
 * SpecialDynamicValue simply holds an id, a text and an image.
 */
namespace qualelia.View.GraphMan
{
    using System.Data;
    using qualelia.Client.Data;

    public class DynamicValue
    {
        double currentValue;
        double defaultValue;

        internal IChannelInfo2 channel;

        public DynamicValue()
        {
        }

        public bool ApplyConfiguration(PrefDynamicValue newConfig, long x, IDataProvider2 dataProvider)
        {
            double prevVal = currentValue;
            defaultValue = newConfig.DefaultValue;
            if (newConfig.UseChannel)
            {
                // A channel is registered again only when none is held or the configured id
                // differs, so an unchanged id keeps its registration.
                if ((channel == null) || (channel.Id != newConfig.ChannelId))
                {
                    ClearChannel(dataProvider);
                    channel = (IChannelInfo2)ChannelRef.RegisterData(newConfig.ChannelId, dataProvider);
                }
            }
            else //no channel, clear channel if necessary
            {
                ClearChannel(dataProvider);
            }

            UpdateValue(x);
            // Comparing with the value from before the call also catches a change made by
            // ClearChannel falling back to the default.
            return (currentValue != prevVal);
        }

        public bool UpdateValue(long x)
        {
            double oldVal = currentValue;
            if (channel == null)
                currentValue = defaultValue;
            else
            {
                IChannelData cd = channel.Data;
                if (cd != null)
                {
                    // A positive x is read relative to the channel timebase. When x is zero or
                    // negative, the end of the available range is read instead. For example, with
                    // x = 1500 and TimebaseL = 1000, position 500 is read.
                    currentValue = cd.GetDouble((x > 0 ? x - cd.TimebaseL : cd.AvailableTimeRange.End - cd.TimebaseL));
                    // A NaN or infinite reading keeps the previous number, so the method reports
                    // no change for it.
                    if (qualelia.View.Utility.DoubleEx.IsNaNOrInfinity(currentValue))
                        currentValue = oldVal;
                }
            }
            return (currentValue != oldVal);
        }

        public double CurrentValue
        {
            get { return currentValue; }
        }


        private void ClearChannel(IDataProvider2 dataProvider)
        {
            if (channel == null)
                return;
            ChannelRef.UnregisterData(channel.Id, dataProvider);
            // The number falls back to the default at once, before the next UpdateValue.
            currentValue = defaultValue;
            channel = null;
        }

        public void Remove(IDataProvider2 dataProvider)
        {
            ClearChannel(dataProvider);
        }


        public string GetChannelId()
        {
            return channel?.Id;
        }

    }

    public class SpecialDynamicValue
    {
        public string Id;
        public string Text;
        public System.Drawing.Image Image;

        public SpecialDynamicValue(string id, string text, System.Drawing.Image image)
        {
            Id = id;
            Text = text;
            Image = image;
        }
    }
}
