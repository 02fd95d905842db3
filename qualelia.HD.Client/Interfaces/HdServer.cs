using System;
using System.Collections.Generic;
using qualelia.HD.Common;

namespace qualelia.HD.Client.Interfaces
{
    /// <summary>
    /// The HD server's object the reader talks to over .NET Remoting, at "tcp://host:port/" + ObjectUri:
    /// its stores with their signals and their values, its users and their layouts.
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
