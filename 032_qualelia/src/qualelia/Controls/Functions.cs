using qualelia.Client.IoManager.Dpms;

namespace qualelia.Controls
{
    /// <summary>Helpers of the diagnose panels.</summary>
    internal static class Functions
    {
        /// <summary>The diagnose id the server gives the device at this address (-1: none), as the DPMS device page asks for it.</summary>
        public static int GetDiagDeviceId(string ipAddress, DpDiagDeviceType deviceType, IDiagnoseProvider3 provider)
        {
            return qualelia.ServerConfig.DpmsDeviceControl.GetDeviceDiagIndex(ipAddress ?? "", deviceType, provider);
        }
    }
}
