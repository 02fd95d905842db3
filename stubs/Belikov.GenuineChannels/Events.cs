// Stand-in for Belikov.GenuineChannels' global channel events and thread pool settings.
using System;
using System.Threading;
using Belikov.GenuineChannels.TransportContext;

namespace Belikov.GenuineChannels.DotNetRemotingLayer
{
    public enum GenuineEventType
    {
        ConnectionSucceeded,
        HostIsUnreachable,
        HostFailed,
        TransportProblem,
        ReconnectionProblem,
        ReconnectionSucceeded,
    }

    public class GenuineEventArgs : EventArgs
    {
        public GenuineEventArgs(GenuineEventType eventType, Exception sourceException, HostInformation hostInformation)
        {
            EventType = eventType;
            SourceException = sourceException;
            HostInformation = hostInformation;
        }

        public GenuineEventType EventType { get; private set; }
        public Exception SourceException { get; private set; }
        public HostInformation HostInformation { get; private set; }
    }

    public delegate void GenuineChannelsGlobalEventHandler(object sender, GenuineEventArgs e);

    public static class GenuineGlobalEventProvider
    {
        public static event GenuineChannelsGlobalEventHandler GenuineChannelsGlobalEvent;

        /// <summary>Raised on a pool thread, never inside the remote call that caused it.</summary>
        internal static void Fire(GenuineEventArgs args)
        {
            GenuineChannelsGlobalEventHandler handler = GenuineChannelsGlobalEvent;
            if (handler != null)
                GenuineThreadPool.QueueUserWorkItem(delegate { handler(null, args); });
        }
    }
}

namespace Belikov.GenuineChannels
{
    public enum GenuineThreadPoolStrategy
    {
        /// <summary>Work goes to the .NET thread pool.</summary>
        Optimal,
    }

    public static class GenuineThreadPool
    {
        public static GenuineThreadPoolStrategy GenuineThreadPoolStrategy { get; set; }

        /// <summary>Queue work without handing on the caller's security context.</summary>
        public static bool UnsafeQueuing { get; set; }

        internal static void QueueUserWorkItem(WaitCallback work)
        {
            if (UnsafeQueuing)
                ThreadPool.UnsafeQueueUserWorkItem(work, null);
            else
                ThreadPool.QueueUserWorkItem(work, null);
        }
    }
}
