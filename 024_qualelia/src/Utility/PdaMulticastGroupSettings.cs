using System;
using System.Net;

namespace qualelia.Utility
{
    public sealed class PdaMulticastGroupSettings
    {
        /// <summary>
        /// Don't change this!! Else other versions won't see each other!!
        /// </summary>
        public static readonly Guid ServerGuid = new Guid("6730B7EF-1760-4652-9460-B09B45024B53");

        /// <summary>
        /// Servers and clients must share this group address and port to find each other.
        /// </summary>
        public static readonly IPAddress GroupAddress = IPAddress.Parse("226.254.92.220");

        public static readonly int ServerPort = 12800;
    }
}
