/*
 * Turns a configured pause channel into pause and resume events for the live view. ApplySettings
 * picks the channel, but only when pausing is enabled and a channel is named, and builds a
 * DynValueRetriever for it. AdvanceTime passes each advance to the retriever, averages the channel
 * over the span since its previous evaluation, and compares the result with the remembered paused
 * state, so callers get Pause or Resume once per change. GetChannels adds the channel to a
 * caller's list, and Dispose releases the retriever.
 */
using System;
using System.Collections.Generic;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Pauses the live view while the configured pause signal is non-zero (general settings
    /// pauseEnable/pauseChannel). AdvanceTime reports only the changes: Pause when the signal turns
    /// on, Resume when it turns off, Unknown otherwise.
    /// </summary>
    public class PauseManager : IDisposable
    {
        private readonly DelayProvider provider;
        private readonly Manager manager;
        private DynValueRetriever retriever;
        private string channelId = string.Empty;
        private bool paused;
        private long lastTimeRef = -1;

        public PauseManager(DelayProvider provider, Manager manager)
        {
            this.provider = provider;
            this.manager = manager;
        }

        public void ApplySettings(GeneralSettings settings, SettingsActions actions)
        {
            // A disabled setting is reduced to an empty id as well, so the comparison below treats
            // turning pausing on or off like a change of channel.
            string newChannel = settings.pauseEnable && !string.IsNullOrEmpty(settings.pauseChannel) ? settings.pauseChannel : string.Empty;
            // Same channel as before: the retriever and lastTimeRef are kept, so applying
            // unchanged settings does not restart the averaging span.
            if (newChannel == channelId)
                return;
            // paused is not reset here, so after the channel is removed the next AdvanceTime can
            // still report Resume.
            Release();
            channelId = newChannel;
            // Only a non-empty channel gets a retriever; otherwise retriever stays null and
            // AdvanceTime takes its no-signal branch.
            if (channelId.Length > 0)
                retriever = new DynValueRetriever(new DynValueSettings(0.0) { ChannelId = channelId }, provider, manager);
        }

        public PauseResult AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            if (retriever == null)
            {
                // A pause signal removed while paused lets the view run again.
                if (!paused) return PauseResult.Unknown;
                paused = false;
                return PauseResult.Resume;
            }
            // The retriever is advanced on every call, even when the time reference below turns
            // out unchanged.
            retriever.AdvanceTime(advanceInfos);
            long timeRef = GetTimeRef(advanceInfos);
            // -1 means no advance info; an unchanged time leaves nothing new to evaluate.
            if (timeRef < 0 || timeRef == lastTimeRef)
                return PauseResult.Unknown;
            // The first evaluation after Release averages a zero-length range at timeRef; later
            // ones cover the span since the last time, e.g. lastTimeRef 1000 and timeRef 1500 give
            // 1000..1500.
            long begin = lastTimeRef < 0 ? timeRef : lastTimeRef;
            lastTimeRef = timeRef;

            bool ok;
            double value = retriever.GetAveragedValue(new TimeRange(begin, timeRef), out ok);
            // lastTimeRef has already moved on, so a span without a usable value is not retried
            // and the state stays.
            if (!ok)
                return PauseResult.Unknown;
            // Any non-zero average, including a negative or tiny one, counts as pause.
            bool pause = value != 0.0;
            if (pause == paused)
                return PauseResult.Unknown;
            paused = pause;
            return pause ? PauseResult.Pause : PauseResult.Resume;
        }

        private long GetTimeRef(AdvanceInfo[] advanceInfos)
        {
            // Starting at -1 makes a null or empty array return -1; otherwise the latest advance
            // time of all infos wins.
            long timeRef = -1;
            if (advanceInfos != null)
                foreach (AdvanceInfo info in advanceInfos)
                    timeRef = Math.Max(timeRef, info.AdvanceTime);
            return timeRef;
        }

        public void GetChannels(List<string> channels)
        {
            // Skips an empty channel and one already listed, so a shared list gets no duplicates.
            if (channelId.Length > 0 && !channels.Contains(channelId))
                channels.Add(channelId);
        }

        private void Release()
        {
            if (retriever != null)
                retriever.Dispose(provider);
            retriever = null;
            lastTimeRef = -1;
        }

        public void Dispose()
        {
            Release();
            // Unlike Release, also clears the channel, so a later ApplySettings with the same
            // channel builds a new retriever.
            channelId = string.Empty;
        }
    }
}
