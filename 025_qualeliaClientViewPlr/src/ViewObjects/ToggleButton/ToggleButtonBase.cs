/*
 * Base for toggle views that mirror and drive one numeric channel. The channel set in
 * ToggleButtonSettings is subscribed through a DynValueSubscriptionManager, read on every time
 * step and written as 1 or 0 through the host's IChannelDataWriter. valueWritten holds a pending
 * write: while the channel still reads otherwise, AdvanceTime repeats the write, and once the
 * value read matches, the pending state is cleared.
 */
using System.Collections.Generic;
using qualelia.Client.Data;
using qualelia.Client.View.Plr.Channel;
using qualelia.Client.View.Plr.ViewObjects.Shared;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.ToggleButton
{
    public abstract class ToggleButtonBase : ViewDetails
    {
        private readonly DynValueSubscriptionManager dynValueSubscriptionManager;
        private readonly DynValueHolder targetChannel;
        private readonly IChannelDataWriter channelDataWriter;

        /// <summary>
        /// Null when no write is pending; otherwise the value last written and not yet seen back on
        /// the channel.
        /// </summary>
        private bool? valueWritten;

        /// <summary>
        /// The host is cast to IViewHost3 and then used directly, so a host that doesn't implement
        /// it fails here.
        /// </summary>
        protected ToggleButtonBase(IViewHost viewHost)
        {
            var viewHost2 = viewHost as IViewHost3;
            dynValueSubscriptionManager = new DynValueSubscriptionManager(viewHost2);
            targetChannel = new DynValueHolder(dynValueSubscriptionManager)
            {
                DynValueSettings = new DynValueSettings(0),
            };

            channelDataWriter = viewHost2.GetService(typeof(IChannelDataWriter)) as IChannelDataWriter;
        }

        public override void ApplySettings(Settings settings)
        {
            // Subclasses must supply ToggleButtonSettings; any other Settings type makes this cast
            // throw.
            var toggleButtonSettings = (ToggleButtonSettings)settings;
            targetChannel.ChannelId = toggleButtonSettings.NumericTargetChannel.Value;
        }

        public override void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            // No channel is assigned, so nothing is read or written.
            if (targetChannel.ChannelId == ToggleButtonSettings.UnassignedChannelId)
            {
                return;
            }

            ToggleButtonSettings settings = (ToggleButtonSettings)CreateSettings();
            // Values above 0.5 count as on: 0.7 is on, while 0.5 and 0 are off.
            bool targetValue = targetChannel.ReadPrevious(advanceInfos) > 0.5f;
            // A pending write that now reads back is done. Example: after WriteValue(true), a read
            // of 0 keeps it pending and rewrites true, and a read of 1 clears it.
            if (targetValue == valueWritten)
            {
                valueWritten = null;
            }

            if (valueWritten != null)
            {
                if (targetValue != valueWritten)
                {
                    WriteValue(valueWritten.Value);
                }
            }
            else
            {
                if (settings.Checked != targetValue)
                {
                    settings.Checked = targetValue;
                }
            }
        }
        
        public override void GetChannels(List<string> channels)
        {
            dynValueSubscriptionManager.GetChannels(channels);
        }

        /// <summary>
        /// Static channels are never written, and then no pending value is recorded either.
        /// </summary>
        protected void WriteValue(bool value)
        {
            if (targetChannel.Static)
            {
                return;
            }

            valueWritten = value;
            channelDataWriter.WriteChannelValue(targetChannel.ChannelId, value ? 1 : 0);
        }

        public override void Dispose()
        {
            dynValueSubscriptionManager.Dispose();
        }	
	}
}
