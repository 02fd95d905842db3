using System;
using qualelia.Client;

namespace cytaRio
{
    // The client's data manager (ClientInstanceControl.DriverInterface): the time sources the view container polls.
    partial class qualeliaTS
    {
        /// <summary>The time set by hand (the PDA bar, ClearTimeInfo); a source without its own estimate reports it.</summary>
        private long m_manualTime;
        /// <summary>Per handler slot: the next poll reports the manual time as new, so the views get it once.</summary>
        private readonly bool[] m_manualPending = new bool[2];
        private IMultiSource[] m_sources;

        /// <summary>The playback server the container reads the Inspectra time counter from; null without playback.</summary>
        public PlayerServer Player { get; set; }

        /// <summary>One time source per handler slot (0 PDA, 1 HD), polled by the refresh timer.</summary>
        public IMultiSource[] Sources
        {
            get
            {
                if (m_sources == null)
                    m_sources = new IMultiSource[] { new HandlerSource(this, 0), new HandlerSource(this, 1) };
                return m_sources;
            }
        }

        /// <summary>The number of handlers that deliver their own synchronised time.</summary>
        public int GetMultisourceCount()
        {
            int count = 0;
            foreach (TimeBaseHandler handler in m_baseHandlers)
            {
                if (handler != null && handler.TimeSync)
                    count++;
            }
            return count;
        }

        public void AdvanceTime(long time)
        {
            AdvanceTime(time, false);
        }

        /// <summary>Sets the time by hand; with resynchronize the handlers' estimates start over from it.</summary>
        public void AdvanceTime(long time, bool resynchronize)
        {
            m_manualTime = time;
            for (int i = 0; i < m_manualPending.Length; i++)
                m_manualPending[i] = true;
            if (resynchronize)
            {
                foreach (TimeBaseHandler handler in m_baseHandlers)
                {
                    if (handler != null)
                        handler.TimeSyncInit();
                }
            }
        }

        /// <summary>The views' channels changed: each source reports its time on the next poll; with restart the estimates start over.</summary>
        public void UpdateChannelInfo(bool restart)
        {
            AdvanceTime(m_manualTime, restart);
        }

        /// <summary>Applies each handler's synchronisation mode again to its sample offset.</summary>
        public void UpdateDataWidget()
        {
            foreach (TimeBaseHandler handler in m_baseHandlers)
            {
                if (handler != null)
                    handler.TimeSyncSet(handler.TimeSync);
            }
        }

        /// <summary>Before the references change on a connected client: the manager leaves its stand-alone mode once both handlers are set.</summary>
        public void ibaaz()
        {
            if (m_bStandAlone && m_baseHandlers[0] != null && m_baseHandlers[1] != null)
                StandAlone = false;
        }

        private sealed class HandlerSource : IMultiSource
        {
            private readonly qualeliaTS owner;
            private readonly int slot;
            private int polls;

            public HandlerSource(qualeliaTS owner, int slot)
            {
                this.owner = owner;
                this.slot = slot;
            }

            public long ibaa(DateTime localTime, int interval, out bool success, out bool discontinuous)
            {
                TimeBaseHandler handler = owner.m_baseHandlers[slot];
                discontinuous = false;
                if (handler != null)
                {
                    bool expired;
                    // the drift estimate divides by the poll count, so it starts at 1
                    long time = handler.EstimateSampleTime(localTime, ++polls, out discontinuous, out expired);
                    if (time != long.MaxValue)
                    {
                        success = expired;
                        return time;
                    }
                }
                success = owner.m_manualPending[slot];
                owner.m_manualPending[slot] = false;
                return owner.m_manualTime;
            }
        }
    }
}
