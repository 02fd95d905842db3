using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace qualelia
{
    /// <summary>Diagnose requests to flex devices that the server passes on by the device's address.</summary>
    internal static class DiagHelper
    {
        static readonly ConditionalWeakTable<object, HashSet<string>> registered = new ConditionalWeakTable<object, HashSet<string>>();

        /// <summary>
        /// Enters the device's address into the server's flex routing (once per server connection),
        /// so that the XML requests sent to that address reach the device.
        /// </summary>
        public static void RegisterAddress(IDiagnoseProvider3 provider, string address)
        {
            HashSet<string> addresses = registered.GetOrCreateValue(provider);
            lock (addresses)
            {
                if (!addresses.Add(address))
                    return;
            }
            provider.DoCommandEx(DiagCommandType.qualeliaNetEUpdateFlexRoutingEntry, address);
        }
    }
}
