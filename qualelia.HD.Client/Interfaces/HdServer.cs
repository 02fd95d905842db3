using System;
using System.Collections.Generic;
using qualelia.HD.Common;

namespace qualelia.HD.Client.Interfaces
{
    /// <summary>
    /// The HD server's object the reader talks to over .NET Remoting, at "tcp://host:port/" + ObjectUri:
    /// its stores with their signals and their values, the events of its event stores, its users and their layouts.
    /// </summary>
    public interface IHdServer
    {
        /// <summary>Logs userName in and returns the user with its rights; throws UnauthorizedAccessException when refused.</summary>
        PdaClientUser Login(string userName, string password, string clientInfo);
        bool VerifyUser(string userName, string password);
        List<HdUser> GetUsers();
        /// <summary>The stores with their signals; a signal's Id is its id within the store.</summary>
        List<HdReaderStore> GetStores();
        /// <summary>The layout file kept for a user's layout directory; null when there is none.</summary>
        byte[] GetLayout(string layoutDirectory);
        void SetLayout(string layoutDirectory, byte[] layout);
        /// <summary>
        /// The values of a store's signal from begin up to end, one each step from first (at most maxCount; the step
        /// grows by whole timebases to keep within it); throws ArgumentException for a signal the store lacks.
        /// </summary>
        float[] GetValues(string storeName, string signalId, long begin, long end, int maxCount, out long first, out long step);
        /// <summary>The events an event store writes (one definition each, with its fields); throws ArgumentException for a store that holds no events.</summary>
        List<EventWriterSignal> GetEventSignals(string storeName);
        /// <summary>
        /// The events of an event store stamped after range's start up to its stop whose ids are among eventIds
        /// (every event for null or "*"): the newest maxCount, oldest first.
        /// </summary>
        List<EventReaderData> ReadEvents(string storeName, List<string> eventIds, TimeRangeUtc range, int maxCount);
        /// <summary>The events each query of a saved query selects in its range (the newest maxCount of each), oldest first.</summary>
        List<EventReaderData> QueryEvents(MultiEventQuery query, int maxCount);
        /// <summary>Acknowledges the events of the request; the report of those the store holds.</summary>
        EventAckResponse Acknowledge(EventAckRequest request);
        /// <summary>Writes a note event into an event store; false when the server has no such store.</summary>
        bool Annotate(EventNoteRequest request);
        /// <summary>The saved event queries the users share.</summary>
        List<MultiEventQuery> GetQueries();
        /// <summary>Replaces the saved queries: 1 when they are no longer oldQueries (changed by another client) and force is not set, else 2.</summary>
        int SetQueries(List<MultiEventQuery> oldQueries, List<MultiEventQuery> newQueries, bool force);
    }

    public static class HdServerUri
    {
        public const string ObjectUri = "qualeliaHD";

        public static string Create(string host, int port)
        {
            return "tcp://" + host + ":" + port + "/" + ObjectUri;
        }
    }
}
