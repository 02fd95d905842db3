using System;
using System.Security.Cryptography;
using System.Text;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;

namespace qualelia.HD.Client
{
    /// <summary>Creates HD readers.</summary>
    public static class HdClient
    {
        public static IHdReader CreateReader(HdUserType userType)
        {
            return new HdReader(userType);
        }
    }

    /// <summary>Answers the reader's authentication challenge.</summary>
    public static class HdReaderAuthenticator
    {
        /// <summary>The answer to a challenge: the SHA-256 of its bytes; null when there is no challenge.</summary>
        public static object GetInfo(object challenge)
        {
            byte[] bytes = challenge as byte[];
            if (bytes == null && challenge is string) bytes = Encoding.UTF8.GetBytes((string)challenge);
            if (bytes == null) return null;
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(bytes);
        }
    }

    /// <summary>Server and client clocks; the offset is the server's lead in ticks.</summary>
    public class HdTimeSynchronizer : IHdTimeSynchronizer
    {
        public long OffsetTicks;

        public long LocalToServer(long localTicks) { return localTicks + OffsetTicks; }

        public long ServerToLocal(long serverTicks) { return serverTicks - OffsetTicks; }
    }
}
