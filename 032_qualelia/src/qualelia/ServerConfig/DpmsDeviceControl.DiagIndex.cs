/*
 * Looks up a device's diagnose index by device name and device type, caching the answer in a
 * static dictionary shared by all callers. On a miss it chooses the diagnose command for the
 * device type, asks the provider, and caches either the returned index or -1. ClearDeviceCache
 * empties the cache so later lookups ask the provider again.
 */
namespace qualelia.ServerConfig
{
    using qualelia;
    using qualelia.Client.IoManager.Dpms;
    using System;
    using System.Collections.Generic;

    // The device diagnose index cache of DpmsDeviceControl, which other diagnose pages use without the page itself.
    internal partial class DpmsDeviceControl
    {
        private static Dictionary<string, int> deviceDiagCache = new Dictionary<string, int>();

        public static void ClearDeviceCache()
        {
            // to be called in case of loss of connection

            deviceDiagCache.Clear();
        }

        public static int GetDeviceDiagIndex(string deviceName, DpDiagDeviceType deviceType, IDiagnoseProvider3 provider)
        {
            int des;
            // The key is the lowercased name followed by the type's name, so "Dev1" with DP
            // becomes "dev1DP" and names differing only in case share an entry.
            string version = deviceName.ToLower() + deviceType.ToString();
            if (DpmsDeviceControl.deviceDiagCache.TryGetValue(version, out des))
                return des;

            if (provider != null)
            {
                DiagCommandType cmd;
                switch (deviceType)
                {
                    case DpDiagDeviceType.DP:
                        cmd = DiagCommandType.DeviceDiag;
                        break;
                    case DpDiagDeviceType.PN:
                        cmd = DiagCommandType.PnDeviceDiag;
                        break;
                    case DpDiagDeviceType.eCAT:
                        cmd = DiagCommandType.EcatDeviceDiag;
                        break;
                    case DpDiagDeviceType.ENIP:
                        cmd = DiagCommandType.EthernetIpDeviceDiag;
                        break;
                    default:
                        // This is thrown only when a provider is given; without one, any type
                        // yields -1.
                        throw new ArgumentOutOfRangeException("deviceType");
                }

                object res = provider.DoCommandEx(cmd, deviceName);
                if (res != null)
                {
                    // The provider's result must be a boxed int, or this cast throws.
                    des = (int)res;
                    DpmsDeviceControl.deviceDiagCache.Add(version, des);
                    return des;
                }
            }

            // The -1 is cached too, so later calls return it without asking the provider until
            // ClearDeviceCache runs.
            DpmsDeviceControl.deviceDiagCache.Add(version, -1);
            return -1;
        }
    }
}
