using System;

namespace qualelia.Utility
{
    public static class Network
    {
        /// <summary>True for a DNS host name (letters, digits and hyphens in dot-separated labels).</summary>
        public static bool IsValidHostname(string name)
        {
            return !string.IsNullOrEmpty(name) && Uri.CheckHostName(name) == UriHostNameType.Dns;
        }
    }
}
