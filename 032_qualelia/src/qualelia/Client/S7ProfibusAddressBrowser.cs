using qualelia.Client.IoManager.Dpms;

namespace qualelia.Client
{
    /// <summary>The diagnose id the server gives the table of a bus device at an address (the DPMS pages' GetDeviceDiagIndex, which keeps the ids).</summary>
    internal static class S7ProfibusAddressBrowser
    {
        public static int GetDiagnoseTableIdForProvider(string ipAddress, DpDiagDeviceType deviceType, IDiagnoseProvider3 provider)
        {
            return qualelia.ServerConfig.DpmsDeviceControl.GetDeviceDiagIndex(ipAddress ?? "", deviceType, provider);
        }
    }
}
